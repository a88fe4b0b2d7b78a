/*
 * Moves the object upward every frame and never stops, with a small step along z as well.
 */
using UnityEngine;
using System;

[Serializable]
public class BattleGUI_MoveUpwards : MonoBehaviour
{
	
	public float distance = 15;
	public float MaxD = 120f;
	
	////////////////////////////////////////////////////////////////
	//  FUNC
	
	public virtual void Update() {
		// MoveTowards from 0 caps the step at the smaller of distance and MaxD times the frame
		// time. At 60 frames per second that is 2 units a frame.
		float move_y = gameObject.transform.localPosition.y + Mathf.MoveTowards(0, distance, MaxD * Time.deltaTime);
		Vector3 newLocalPosition = gameObject.transform.localPosition;
		newLocalPosition.y = move_y;
		gameObject.transform.localPosition = newLocalPosition;
		
		float move_z = gameObject.transform.localPosition.z + Mathf.MoveTowards(0, 0.01f, MaxD * Time.deltaTime);
		newLocalPosition = gameObject.transform.localPosition;
		newLocalPosition.z = move_z;
		gameObject.transform.localPosition = newLocalPosition;
	}
	
	public virtual void Main (){}
}
