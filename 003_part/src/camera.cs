/*
 * Waits for the end of the first frame, then forces the camera's aspect to the native resolution
 * and lets ScreenAspectAdjust fit its viewport rect; for example, 960x640 gives aspect 1.5.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class camera : MonoBehaviour {
	public virtual IEnumerator Start () {
		yield return new WaitForEndOfFrame(); // DO NOT DELETEしないように
		Vector2 native_Resolution = GlobalVariable.nativeResolution;
		this.camera.aspect = native_Resolution.x/native_Resolution.y;
		this.camera.rect = ScreenAspectAdjust.AdjustCameraRect(this.camera.rect, native_Resolution);
	}
	
	
	public virtual void Main () {} // for UnityScript
}
