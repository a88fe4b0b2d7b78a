/*
 * Draws description as a GUI label in a fixed 254 by 133 box under ScreenAspectAdjust's matrix;
 * Start clears the text, then after one frame sets the font size to 22.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ItemDescription : MonoBehaviour
{
	public string description = default(string);
	public GUIStyle style = default(GUIStyle);
	private Rect range = default(Rect);
	
	public ItemDescription()
	{
		range = new Rect(42, 364, 254, 133);
	}
	
	public virtual IEnumerator Start()
	{
		description = string.Empty;
		yield return new WaitForEndOfFrame();
		style.fontSize = 22;
	}
	
	public virtual void OnGUI()
	{
		GUI.matrix = ScreenAspectAdjust.GetGUINewMartix();
		GUI.Label(range, description, style);
	}
}
