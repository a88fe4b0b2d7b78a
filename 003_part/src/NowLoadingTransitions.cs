/*
 * Slides the loading panel along x from -123 toward stopPoint on an eased curve over about one
 * second of fixed-step time, then raises flag, which NowLoading.mapUpdate waits on.
 */
using System;
using UnityEngine;

[Serializable]
public class NowLoadingTransitions : MonoBehaviour
{
	private int speed = 400;
	private int startPoint = -123;
	public int stopPoint = default(int);
	private int endPoint = 123;
	private float percent = default(float);
	public bool flag = default(bool);
	
	public virtual void Start()
	{
		flag = false;
		var tmp = startPoint;
		var tmp1 = transform.position;
		tmp1.x = tmp;
		transform.position = tmp1;
	}
	
	public virtual void FixedUpdate()
	{
		// The exact comparison works because Clamp returns exactly 1 once percent would pass it.
		if (percent!=1) {
			var tmp = Move.easeInOutCubic(startPoint, stopPoint, percent);
			var tmp1 = transform.position;
			tmp1.x = tmp;
			transform.position = tmp1;
			percent = Mathf.Clamp(percent + Time.deltaTime, 0, 1);
		}
		else flag = true;
	}
}
