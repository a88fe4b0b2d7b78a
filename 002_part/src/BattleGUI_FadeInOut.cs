/*
 * Fades the material's alpha from from_Alpha to to_Alpha over playTime seconds, then removes this
 * component. SetInfo supplies the range and the duration.
 */
using UnityEngine;

[System.Serializable]
public class BattleGUI_FadeInOut : MonoBehaviour
{
	public float from_Alpha;
	public float to_Alpha;
	
	public float playTime;
	public float timer;
	
	public BattleGUI_FadeInOut()
	{}
	
	public virtual void Start()
	{
		Color tmpColor =gameObject.renderer.material.color;
		tmpColor.a =from_Alpha;
		gameObject.renderer.material.color =tmpColor;
	}
	
	public virtual void Update()
	{
		Color tmpColor =gameObject.renderer.material.color;
		tmpColor.a =Mathf.Lerp(from_Alpha,to_Alpha,timer);
		gameObject.renderer.material.color =tmpColor;
		if(timer <1)
			timer+=Time.deltaTime * (playTime==0? 1: 1/playTime);
		else
			Destroy(this);
	}
	
	public virtual void SetInfo(float _from, float _to, float _time)
	{
		from_Alpha	=_from;
		to_Alpha	=_to;
		playTime	=_time;
	}
}
