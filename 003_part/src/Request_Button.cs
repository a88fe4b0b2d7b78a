/*
 * An empty component whose Start, Update and Main all do nothing.
 */
using System;
using UnityEngine;

[Serializable]
public class Request_Button : MonoBehaviour
{
	public virtual void Start()
	{
	}

    public virtual void Update()
    {
    }

	public virtual void Main()
	{
	}
}
