/*
 * Shows message on this object's white TextMesh and on the black ErrorMessageBase TextMesh,
 * refreshed every frame. Half a second after Start, a left mouse release loads the OP scene for
 * four fixed messages, or else runs doSomething and destroys this object.
 */
using UnityEngine;
using System.Collections;
using System;

[RequireComponent (typeof(TextMesh))]
[Serializable]
public class errorMessage : MonoBehaviour
{
	public string message;
	
	public Color textColor;
	
	public bool canPress;
	
	public System.Action doSomething;
	
	TextMesh mesh = null;
	
	TextMesh meshBase = null;
	
	public virtual IEnumerator Start ()
	{
		gameObject.name = "ErrorMessage";
		
		mesh = (GetComponent (typeof(TextMesh)) as TextMesh);
		
		renderer.material.color = Color.white;
		
		GameObject.Find ("ErrorMessageBase").renderer.material.color = Color.black;
		
		meshBase = GameObject.Find ("ErrorMessageBase").GetComponent<TextMesh>();
		
		// This code sets canPress only after this wait, so earlier clicks are ignored.
		yield return new WaitForSeconds (0.5f);
		
		canPress = true;
		
		// Falls back to the empty nothing method so the default case never calls a null delegate.
		if (doSomething == null) {
			doSomething = new System.Action (nothing);
		}
	}
	
	public virtual void Update ()
	{
		mesh.text = message;
		
		meshBase.text = message;
		
		if (canPress && Input.GetMouseButtonUp (0)) {
			switch (message) {
			case "Game Version Change":
				
				Application.LoadLevel ("OP");
				
				break;
			case "Network Error":
				
				Application.LoadLevel ("OP");
				
				break;
			case "伺服器連線錯誤":
				
				Application.LoadLevel ("OP");
				
				break;
			case "連線發生錯誤，請至網路訊號良好的地方再試一次。\nConnection error occurred.\nTry again where signal is strong.":
				
				Application.LoadLevel ("OP");
				
				break;
			default:
				
				doSomething ();
				
				Destroy ((gameObject));
				
				break;
			}
			
		}
		
	}
	
	public virtual void nothing ()
	{
	}
	
}
