/*
 * Waits until the end of the first frame, then tints this object's MeshRenderer material with the
 * inspector-set color.
 */
using UnityEngine;
using System.Collections;


[System.Serializable]
public class TextMesh_Color : MonoBehaviour {

	public Color color;
	public virtual IEnumerator Start()
	{
		yield return new WaitForEndOfFrame();		
		this.gameObject.GetComponent<MeshRenderer>().material.color = color;
	}

	// Update is called once per frame
	public virtual void Update () {
	}
}
