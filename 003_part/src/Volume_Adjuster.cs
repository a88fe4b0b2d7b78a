/*
 * Lets the user drag a volume mark left and right while holding the mouse button over the
 * adjuster's child collider. The mark follows the cursor's world x and is then clamped in local
 * space to the bounds from setBound.
 */
using UnityEngine;

[System.Serializable]
public class Volume_Adjuster : MonoBehaviour {
	
	//VOLUME
	public GameObject markObj;
	/// <summary>
	/// Both bounds are 0 until setBound is called, which pins the mark at local x 0.
	/// </summary>
	private float boundLeft;						//hard setting
	private float boundRight;						//hard setting
	private Vector3 mousePos;
	private Collider colliderAdjuster;
	
	private bool activity;
	
	public virtual void Start () {
		colliderAdjuster = gameObject.GetComponentInChildren<Collider>();
		
		activity = true;
	}
	
	public virtual void Update () {
		if(!activity)
			return;
		
		mousePos = Input.mousePosition;
		
		Ray ray = Camera.main.ScreenPointToRay(mousePos);
		RaycastHit hit = new RaycastHit();
		
		// The ray only counts hits within 20 units of the camera.
		if(colliderAdjuster.Raycast(ray, out hit, 20) && Input.GetMouseButton(0))
		{
			Vector3 markPos = markObj.transform.position;
			markPos.x = Camera.main.ScreenToWorldPoint(mousePos).x;
			markObj.transform.position = markPos;
			
			Vector3 markLocalPos = markObj.transform.localPosition;
			// Clamping happens in local space after the world-space move, so the bounds are
			// relative to the mark's parent.
			markLocalPos.x = Mathf.Clamp(markLocalPos.x, boundLeft, boundRight);
			markObj.transform.localPosition = markLocalPos;
		}
	}
	
	public virtual void setBound (float left, float right) {
		boundLeft = left;
		boundRight = right;
	}
	
	public virtual void Main () {} // for UnityScript
}
