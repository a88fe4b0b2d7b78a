/*
 * Writes GlobalVariable.version into this object's TextMesh when the scene starts.
 */
using UnityEngine;

[System.Serializable]
public class showVersion : MonoBehaviour {
	
	public virtual void Start () {
		this.gameObject.GetComponent<TextMesh>().text = GlobalVariable.version;
	}
	
	public virtual void Update () {
		
	}
	
	public virtual void Main () {} // for UnityScript
}
