/*
 * Pulses local scale on a triangle wave: with lifeCycle 2 the scale is 0.8 at time 0, 1.2 at time
 * 2 and 0.8 again at time 4.
 */
using System;
using UnityEngine;

[Serializable]
public class GIF_Breathing : MonoBehaviour
{
	private Vector3 startScale = new Vector3(1.2f, 1.2f, 1f);
	private Vector3 endScale = new Vector3(0.8f, 0.8f, 1f);
	
	public float lifeCycle = 2;
	
	public virtual void Start()
	{
	}
	
	public virtual void Update()
	{
		transform.localScale = Vector3.Lerp(startScale, endScale, Mathf.Abs(Mathf.Repeat(Time.time,(lifeCycle*2))-lifeCycle) / lifeCycle); 
	}
}
