/*
 * Makes the material blink in a 1.5-second cycle. During the first half second alpha drops
 * linearly from 1 to 0.5, because PingPong(timer, 0.5) equals timer there. For the next second it
 * eases back toward 1 with SmoothDamp.
 */
using UnityEngine;

[System.Serializable]
public class BattleGUI_Flicker : MonoBehaviour
{
	public float timer;
	public float smoothTime =0.3f;
	private float alphaVelocity;
	
	public virtual void Update()
	{
		Color tmpColor =gameObject.renderer.material.color;
		if(timer< 0.5f)
		{
			tmpColor.a =1- Mathf.PingPong(timer, 0.5f) ;
			gameObject.renderer.material.color =tmpColor;
		}
		else
		{
			float tmpVal=Mathf.SmoothDamp(gameObject.renderer.material.color.a,1,ref alphaVelocity,smoothTime);
			tmpColor.a =tmpVal;
			gameObject.renderer.material.color =tmpColor;
			
			// Resetting timer to 0 starts the next cycle. The deltaTime added below then moves it
			// just past zero.
			if(timer>=1.5f)
				timer =0;
		}
		
		timer += Time.deltaTime;
		
	}
}
