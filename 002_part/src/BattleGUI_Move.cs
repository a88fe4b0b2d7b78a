/*
 * Slides the object's local x and y from original_Position to finish_Position over playTime
 * seconds, keeping its z, then removes this component. SetInfo sets both ends and the duration.
 */
using UnityEngine;

[System.Serializable]
public class BattleGUI_Move : MonoBehaviour
{
	public Vector2	original_TextureSize;
	public Vector2	original_Position;
	public Vector2 	finish_Position;
	
	public float 	playTime;
	public Vector2	v2Lerp;
	public float 	timer;
	
	public BattleGUI_Move()
	{}
	
	public virtual void Start()
	{}
	
	public virtual void Update()
	{
		v2Lerp = Vector2.Lerp(original_Position, finish_Position,timer);
		
		gameObject.transform.localPosition =new Vector3(v2Lerp.x,v2Lerp.y,gameObject.transform.localPosition.z);
		
		// Using <= lets one more frame run once timer passes 1. Lerp clamps at 1, so the object
		// lands exactly on finish_Position before Destroy. A playTime of 0 gives one second.
		if(timer <=1)
			timer +=Time.deltaTime* (playTime==0 ?1 : 1/playTime );
		else
			Destroy(this);
	}
	
	public virtual void SetInfo(Vector2 _from, Vector2 _to, float _time)
	{
		original_Position 	=_from;
		finish_Position 	=_to;
		playTime	 		=_time;
	}
}
