/*
 * Waits three seconds after start, then loads the scene named OP.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class TutorialSkip : MonoBehaviour
{

	// Use this for initialization
	public virtual IEnumerator Start ()
	{
		yield return new WaitForSeconds(3);
		Application.LoadLevel("OP");
	}

	public virtual void Main ()
	{
	
	}
}
