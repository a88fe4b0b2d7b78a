/*
 * Caches the text's renderer and TextMesh, then, one frame later, tints the renderer's material
 * with textColor.
 */
using UnityEngine;
using System.Collections;

[RequireComponent ( typeof(MeshRenderer) )]
[RequireComponent ( typeof(TextMesh) )]
[System.Serializable]
public class showGUIWithString : MonoBehaviour {
	public showValueKind kind;
	public Color textColor;
	public string content;
	private string tempValue = "-";
	private MeshRenderer mesh;
	private TextMesh textMesh;
	private int index;
	private int nextAreaIndex;
	
	public virtual IEnumerator Start () {
		mesh = this.gameObject.GetComponent<MeshRenderer>();
		textMesh = this.gameObject.GetComponent<TextMesh>();
		yield return new WaitForEndOfFrame();
		// Waiting a frame means any color set on the material during the first frame is
		// overwritten.
		mesh.material.color = textColor;
	}
	
	public virtual void Main () {} // for UnityScript
}
