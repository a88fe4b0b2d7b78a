/*
 * Colours and layers one dialogue portrait by focus. Awake keeps the starting z; SetInfo stores
 * whether the speaker is unknown and its side and puts z back. SetFocusInfo paints unknown
 * speakers black, others white on the focused side and grey otherwise, and sets z+1 for the
 * unfocused side, z for the focused one.
 */
using UnityEngine;

[System.Serializable]
public class DialogObject : MonoBehaviour {

	public bool unknown = true ;
	public bool isLeftSide ;
	
	public Color fouces_on = Color.white ;
	public Color fouces_off = Color.gray ;
	public Color fouces_black = Color.black ;
	
	
	public  float z ;                 
	
	// Use this for initialization
	public virtual void Awake () {		
		z = gameObject.transform.localPosition.z ;
	}
	
	public virtual void SetInfo(bool _unknown, bool _isLeft){
	
		unknown = _unknown ;
		isLeftSide = _isLeft ;
		
		var b = z;
		var a = gameObject.transform.localPosition;
		a.z = b;
		gameObject.transform.localPosition = a;
	}
	
	public virtual void SetFocusInfo(bool _focus){
		
		if(unknown)
			gameObject.GetComponent<Renderer>().material.color = fouces_black ;
		else
			gameObject.GetComponent<Renderer>().material.color = 
				(_focus != isLeftSide) ? fouces_off : fouces_on ;
		
		if(_focus != isLeftSide){
		var b = z+1;
		var a = gameObject.transform.localPosition;
		a.z = b;
		gameObject.transform.localPosition = a;
		}else{
		var b = z;
		var a = gameObject.transform.localPosition;
		a.z = b;
		gameObject.transform.localPosition = a;
		}
		
	}
	
	public virtual void Main () {
	
	}
}
