/*
 * Scales an object over playTime seconds, from from_Scale to to_Scale times the scale it had at
 * Start, then removes itself. A playTime of 0 is treated as one second.
 */
using UnityEngine;
using System;

[Serializable]
public class BattleGUI_MoveInOut : MonoBehaviour
{
	public Vector3 original_Scale;
	public float from_Scale;
	public float to_Scale;
	public float playTime;
	
	public float timer = 0;
	
	////////////////////////////////////////////////////////////////
	//  FUNC
	
	public virtual void Start() {
		original_Scale = gameObject.transform.localScale;
	}
	
	//================================================================
	
	public virtual void Update() {
		gameObject.transform.localScale = original_Scale * Mathf.Lerp(from_Scale, to_Scale, timer);
		// On the frame where timer reaches 1, the clamped end scale is applied before the
		// component is destroyed.
		if (timer < 1) timer += Time.deltaTime * (playTime == 0 ? 1 : 1 / playTime);
		else Destroy(this);
	}
	
	//================================================================
	
	public virtual void SetInfo(float _from, float _to, float _time){
		from_Scale = _from;
		to_Scale = _to;
		playTime = _time;
	}
	
	public virtual void Main (){}
}
