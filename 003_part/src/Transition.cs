/*
 * Slides the object horizontally: Start places it at startPosX, then the transitionsMove coroutine
 * eases its x toward endPosX and snaps it there.
 */
using System;
using UnityEngine;

[Serializable]
public class Transition : MonoBehaviour
{
	private float startPosX;

	private float endPosX;

	public float percent;

	private Initialization init;

	public Transition()
	{
		// Default start x; setStartPosX changes it, and it only affects Start if called before
		// Start runs.
		startPosX = -96f;
	}

	public virtual void Start()
	{
		Vector3 vector = this.transform.position;
		float x = startPosX;
		Vector3 vector2 = vector;
		float num = x;
		vector2.x = num;
		Vector3 vector3 = vector2;
		this.transform.position = vector3;
	}

	public virtual System.Collections.IEnumerator transitionsMove()
	{
		while (percent < 1f)
		{
			float x = Move.easeInOutCubic(startPosX, endPosX, percent);
			Vector3 vector = this.transform.localPosition;
			float x2 = x;
			Vector3 vector2 = vector;
			float num = x2;
			vector2.x = num;
			Vector3 vector3 = vector2;
			this.transform.localPosition = vector3;
			// Starting from 0, percent reaches 1 after about one second of frame time. It is never
			// reset, so a later run ends at once.
			percent = Mathf.Clamp(percent + Time.deltaTime, 0f, 1f);
			yield return null;
		}
		// The loop eased the local x, but this final snap sets the world x.
		Vector3 vector4 = this.transform.position;
		float x3 = endPosX;
		Vector3 vector5 = vector4;
		float num2 = x3;
		vector5.x = num2;
		Vector3 vector6 = vector5;
		this.transform.position = vector6;
	}

	public virtual void setStartPosX(float x)
	{
		startPosX = x;
	}

	public virtual void Main()
	{
	}
}
