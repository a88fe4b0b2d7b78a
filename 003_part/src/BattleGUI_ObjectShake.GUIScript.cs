/*
 * Shakes an object sideways around the position captured by Shake for half a second, then puts it
 * back and removes itself. Call Shake right after adding the component so that origin holds the
 * real position.
 */
using UnityEngine;
using System;

[Serializable]
public class BattleGUI_ObjectShake : MonoBehaviour
{
	
	public float commonTimer = 0f;
	private float _shakeTime;
	
	public Vector3 origin;
	public float intensity;
	
	////////////////////////////////////////////////////////////////
	//  FUNC
	
	public BattleGUI_ObjectShake(){
		_shakeTime = 0.5f;
	}
	
	//================================================================
	
	public virtual void Update() {
		commonTimer += Time.deltaTime;
		const float shakeAmount = 5;
		// intensity is oscillations per second and the amplitude is 5 units; an intensity of 10
		// gives five full swings over the half second.
		float x = origin.x + shakeAmount * Mathf.Sin(commonTimer * intensity * 2 * Mathf.PI);
		Vector3 newLocalPosition = gameObject.transform.localPosition;
		newLocalPosition.x = x;
		gameObject.transform.localPosition = newLocalPosition;
		
		if (commonTimer >= _shakeTime){
			gameObject.transform.localPosition = origin;
			Destroy(this);
		}
	}
	
	//================================================================
	
	public virtual void Shake(float _intensity){
		origin = gameObject.transform.localPosition;
		commonTimer = 0;
		intensity = _intensity;
	}
	
	public virtual void Main (){}
}
