/*
 * Each frame, places this object just to the right of the anger number, using the text's character
 * count as its x position.
 */
using UnityEngine;
using System;

[Serializable]
public class BattleGUI_TM_Percent : MonoBehaviour
{
	public TextMesh text;
	
	////////////////////////////////////////////////////////////////
	//  FUNC
	
	public virtual void Start() {
		text = GameObject.Find("gui_player_Anger_number").GetComponent(typeof(TextMesh)) as TextMesh;
	}
	
	//================================================================
	
	public virtual void Update() {
		// x is the character count plus half this object's own width; "45" with a width of 4 gives
		// 4.
		float move_y = text.text.Length + gameObject.transform.localScale.x * 0.5f;
		Vector3 newLocalPosition = gameObject.transform.localPosition;
		newLocalPosition.x = move_y;
		gameObject.transform.localPosition = newLocalPosition;
	}
	
	public virtual void Main (){}
}
