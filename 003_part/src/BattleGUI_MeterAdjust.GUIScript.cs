/*
 * Animates a horizontal battle meter toward a value read from the battle data, choosing player HP,
 * player anger or enemy HP by this object's name. While idle, Update calls dateJudge to read the
 * target and decide whether a change is pending. While adjusting, it feeds meterAdjust an
 * interpolated value for half a second. meterAdjust resizes the bar and keeps one edge fixed: the
 * right edge for the enemy bar and the left edge for the player bars.
 */
using UnityEngine;
using System;

[Serializable]
public class BattleGUI_MeterAdjust : MonoBehaviour
{
	
	public BattleController mBattleContorl;
	
	public Vector2 original_position;
	public float original_scale_x;
	
	public bool needAdjust = false;
	
	public float meterPercent = 0;
	public float meterBuffer = 0;
	
	public float meterTimer = 0;
	
	public int _angerCount;
	public int _angerCountBuffer;
		
	////////////////////////////////////////////////////////////////
	//  FUNC
	
	public virtual void Start() {
		mBattleContorl = GameObject.Find("BattleSystem").GetComponent(typeof(BattleController)) as BattleController;
		
		
		original_scale_x = gameObject.transform.localScale.x;
		if (gameObject.name == "gui_enemy_HpMeter"){
			// original_position holds the fixed edge, not the center. For example, x 0 and width
			// 200 give an anchor of 100 here and -100 in the player branch.
			original_position = new Vector2(gameObject.transform.localPosition.x + original_scale_x * 0.5f, gameObject.transform.localPosition.y);
		} else {
			if (gameObject.name == "gui_player_Anger") _angerCountBuffer = (int)(mBattleContorl.playerScript.GetPlayer_Anger() * 0.01f);
			original_position = new Vector2(gameObject.transform.localPosition.x - original_scale_x * 0.5f, gameObject.transform.localPosition.y);
		}
		
		// Starting below zero gives the first fill a negative width, which keeps the renderer
		// disabled early on. Toward a target of 1, the width turns positive only after a third of
		// the animation.
		meterBuffer = -0.5f;
	}
	
	
	//================================================================
	
	public virtual void Update() {
		if (needAdjust){
			meterAdjust(Mathf.Lerp(meterBuffer, meterPercent, meterTimer));
			if (meterTimer < 1) {
				// Doubling the frame time makes the interpolation from meterBuffer to meterPercent
				// take half a second.
				meterTimer += Time.deltaTime * 2;
			} else {
				meterBuffer = meterPercent;
				meterAdjust(meterPercent);	
				meterTimer = 0;
				needAdjust = false;
				if (gameObject.name == "gui_player_Anger") _angerCountBuffer = (int)(mBattleContorl.playerScript.GetPlayer_Anger() * 0.01f);
			}
		} else {
			dateJudge();
			// Comparing the texture scale as well forces one adjust on the first idle frame even
			// if meterBuffer already matches.
			needAdjust = !(meterBuffer == meterPercent) || !(gameObject.renderer.material.mainTextureScale.x == meterPercent);
		}
	}
	//================================================================
	
	public virtual void dateJudge() {
		string tg = gameObject.name;
		if (tg == "gui_player_HpMeter"){
			meterPercent = mBattleContorl.playerScript.GetPlayer_DummyHpPercent();
		
		} else if (tg == "gui_player_Anger"){
			int newAnger = mBattleContorl.playerScript.GetPlayer_Anger();
			// Integer division counts full bars, and the meter shows only the remainder; an anger
			// of 230 gives a count of 2 and a fill of 0.3.
			_angerCount = newAnger / 100;
			// If a new full bar was earned since the last adjust, restarting from 0 refills the
			// bar from empty instead of shrinking it. Going from 180 to 230 animates 0 to 0.3.
			if (_angerCount > _angerCountBuffer) {
				meterBuffer = 0;
			}
			meterPercent = Mathf.InverseLerp(0, 100, Mathf.Repeat(newAnger, 100));
		
		} else if (tg == "gui_enemy_HpMeter"){
			meterPercent = mBattleContorl.enemyScript.GetEnemy_HpPercent();
		}
	}
	
	//================================================================
	
	public virtual void meterAdjust(float _percent) {
		string tg = gameObject.name;
		if (tg == "gui_enemy_HpMeter"){
			float value_scale = original_scale_x * _percent;
			Vector3 buffer_scale = gameObject.transform.localScale;
			buffer_scale.x = value_scale;
			gameObject.transform.localScale = buffer_scale;
			
			gameObject.renderer.enabled = gameObject.transform.localScale.x > 0;
			
			// Subtracting half the new width keeps the right edge in place: anchor 100 and width
			// 50 put the center at 75.
			float value_position = original_position.x - gameObject.transform.localScale.x * 0.5f;
			Vector3 buffer_position = gameObject.transform.localPosition;
			buffer_position.x = value_position;
			gameObject.transform.localPosition = buffer_position;
			
			float v1 = _percent;
			Vector2 v2 = gameObject.renderer.material.mainTextureScale;
			v2.x = v1;
			
			gameObject.renderer.material.mainTextureScale = v2;
			
			
			// Offsetting the texture by 1 - percent shows its right-hand part, which matches a bar
			// that shrinks toward its right edge.
			float vv1 = 1 - _percent;
			Vector2 vv2 = gameObject.renderer.material.mainTextureOffset;
			vv2.x = vv1;
			
			gameObject.renderer.material.mainTextureOffset = vv2;
		} else {
			float value_scale = original_scale_x * _percent;
			Vector3 buffer_scale = gameObject.transform.localScale;
			buffer_scale.x = value_scale;
			gameObject.transform.localScale = buffer_scale;
			
			gameObject.renderer.enabled = gameObject.transform.localScale.x > 0;
			
			float value_position = original_position.x + gameObject.transform.localScale.x * 0.5f;
			Vector3 buffer_position = gameObject.transform.localPosition;
			buffer_position.x = value_position;
			gameObject.transform.localPosition = buffer_position;
			
			float v1 = _percent;
			Vector2 v2 = gameObject.renderer.material.mainTextureScale;
			v2.x = v1;
			
			gameObject.renderer.material.mainTextureScale = v2;
		}
	}
	
	//================================================================
	
	public virtual void ReCount(){
		// Resyncs the full-bar count with the current anger, so the next rise is not treated as a
		// newly earned bar.
		if (gameObject.name == "gui_player_Anger") _angerCountBuffer = (int)(mBattleContorl.playerScript.GetPlayer_Anger() * 0.01f);
	}
	
	public virtual void Main (){}
}
