/*
 * Slides this object in along x from -23.5 to endPosX when it starts. optionOut runs the same ease
 * in reverse and then destroys the "Option Button" object.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class OP_SelectLoginMode : MonoBehaviour {
	
	private float startPosX = -23.5f;
	/// <summary>
	/// endPosX is never assigned here, so it holds zero.
	/// </summary>
	private float endPosX;
	
	
	private float speed = 0.1f;
	
	IEnumerator  Start () {
		Vector3 startPosition = transform.localPosition;
		startPosition.x = -23.5f;
		transform.localPosition = startPosition;
		
		yield return StartCoroutine( optionIn() );
	}
	
	void Update () {
		
	}
	
	/** transform */
	public IEnumerator optionIn(){
		// percent rises by deltaTime and is clamped to 1, so the slide-in lasts about one second.
		float percent = 0;
		while(transform.localPosition.x < endPosX){
			float value = Move.easeInOutCubic( startPosX, endPosX, percent );
			Vector3 temp = transform.localPosition;
			temp.x = value;
			transform.localPosition = temp;
			percent = Mathf.Clamp( percent + Time.deltaTime, 0, 1);
			yield return null;
		}
	}
	
	/** transform */
	public IEnumerator optionOut(){
		// Starting at 1 and decreasing runs the same curve backwards, so the slide-out mirrors the
		// slide-in.
		float percent = 1f;
		while(transform.localPosition.x > startPosX){
			float value = Move.easeInOutCubic( startPosX, endPosX, percent );
			Vector3 temp = transform.localPosition;
			temp.x = value;
			transform.localPosition = temp;
			percent = Mathf.Clamp( percent - Time.deltaTime, 0, 1);
			yield return null;
		}
		
		Destroy (GameObject.Find("Option Button"));
	}
	
	public void Main()
	{
		
	}
	
}
