/*
 * Scrolls the horizontal texture offset of two child renderers in opposite directions at different
 * speeds. Indexes 1 and 2 are used, so this object needs at least three renderers among itself and
 * its children.
 */
using UnityEngine;
using System;

[Serializable]
public class BattleGUI_MaterialFlow : MonoBehaviour
{
	
	public bool direction;
	
	public float timer1 = 0;
	public float timer2 = 0;
	
	public Renderer[] allRenderer;
	
	////////////////////////////////////////////////////////////////
	//  FUNC
	
	public virtual void Start (){
		allRenderer = gameObject.GetComponentsInChildren<Renderer>();
	}
	
	//================================================================
	
	public virtual void Update (){
		// timer1 advances half a unit per second and timer2 a quarter, so after wrapping into 0..1
		// the first layer repeats every 2 seconds and the second every 4.
		timer1 += Time.deltaTime * 0.5f;
		timer2 += Time.deltaTime * 0.25f;
		
		float v1 = Mathf.Repeat(timer1, 1f) * (direction ? 1 : -1);
		
		Vector2 v2 = allRenderer[1].material.mainTextureOffset;
		v2.x = v1;
		
		allRenderer[1].material.mainTextureOffset = v2;
		
		float v3 = Mathf.Repeat(timer2, 1f) * (direction ? -1 : 1);
		
		Vector2 v4 = allRenderer[2].material.mainTextureOffset;
		v4.x = v3;
		
		allRenderer[2].material.mainTextureOffset = v4;
		
	}
	
	//================================================================
	
	public virtual void SetDirection (bool _bool){
		direction = _bool;
	}
	
	public virtual void Main (){}
}
