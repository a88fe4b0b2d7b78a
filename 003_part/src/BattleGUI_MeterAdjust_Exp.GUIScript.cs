/*
 * Grows a vertical meter once, from slightly below empty up to the value given to SetInitial, over
 * half a second, and then removes itself. The bottom edge stays fixed while the height changes.
 * The texture's vertical scale follows the fill, so the texture is cropped rather than stretched.
 */
using UnityEngine;
using System;

[Serializable]
public class BattleGUI_MeterAdjust_Exp : MonoBehaviour
{
	
	public Vector2 original_position;
	public float original_scale_y;
	
	public float meterPercent = 0;
	public float meterBuffer = 0;
	
	public float meterTimer = 0;
	
	////////////////////////////////////////////////////////////////
	//  FUNC
	
	public virtual void Start() {
		original_scale_y = gameObject.transform.localScale.y;
		// Stores the bottom edge: y 0 and height 100 give -50, so a fill of 0.4 yields height 40
		// centered at -30.
		original_position = new Vector2(gameObject.transform.localPosition.x, gameObject.transform.localPosition.y - original_scale_y * 0.5f);
		
		meterBuffer = -0.1f;
	}
	
	
	//================================================================
	
	public virtual void Update() {
		meterAdjust(Mathf.Lerp(meterBuffer, meterPercent, meterTimer));
		if (meterTimer < 1) {
			meterTimer += Time.deltaTime * 2;
		} else {
			meterAdjust(meterPercent);	
			// Only this component is destroyed; the meter keeps its final size.
			Destroy(this);
		}
	}
	//================================================================
	
	public virtual void meterAdjust(float _percent) {
		float value_scale = original_scale_y * _percent;
		Vector3 buffer_scale = gameObject.transform.localScale;
		buffer_scale.y = value_scale;
		gameObject.transform.localScale = buffer_scale;
		
		gameObject.renderer.enabled = gameObject.transform.localScale.y > 0;
		
		float value_position = original_position.y + gameObject.transform.localScale.y * 0.5f;
		Vector3 buffer_position = gameObject.transform.localPosition;
		buffer_position.y = value_position;
		gameObject.transform.localPosition = buffer_position;
		
		float v1 = _percent;
		Vector2 v2 = gameObject.renderer.material.mainTextureScale;
		v2.y = v1;
		
		gameObject.renderer.material.mainTextureScale = v2;
	}
	
	//================================================================
	
	public virtual void SetInitial(float _percent){
		// The target is read every frame until the component removes itself, so a value set after
		// that has no effect.
		meterPercent = _percent;
	}
	
	public virtual void Main (){}
}
