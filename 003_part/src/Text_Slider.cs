/*
 * Lets the player drag `controlObj` around inside a rectangle in its local space by dragging the
 * mouse over this object's own collider. `Start` waits until the end of the first frame, then
 * picks a move handler from `direction`. It takes the main camera, places `controlObj` at
 * `startPoint` and only then sets `startFlag`, which lets `Update` run. Each frame while the left
 * button is held over the collider, `Update` passes the mouse delta since the last frame to the
 * chosen handler, which scales it and clamps each axis to the bounds.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(MeshCollider))]
[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(MeshFilter))]
public class Text_Slider : MonoBehaviour{
	public GameObject controlObj;
	public Camera usingCamera;
	public SliderType direction;
	public delegate void SliderWindowHandler(Vector2 newPos, Vector2 tempPos);
	/// <summary>
	/// Set in `Start` to `sliderUpToDown` or `sliderDownToUp`; for any other `direction` it stays
	/// unassigned.
	/// </summary>
	public SliderWindowHandler sliderWindow;
	public IEnumerator Start(){
		yield return new WaitForEndOfFrame();
		if(direction == SliderType.upToDown)
			sliderWindow = sliderUpToDown;
		else if(direction == SliderType.downToUp)
			sliderWindow = sliderDownToUp;
		else
			Debug.Log("Don't allow the type, "+direction+".");
		usingCamera = Camera.main;
		Vector3 position = controlObj.transform.localPosition;
		position.x = startPoint.x;
		controlObj.transform.localPosition = position;
		position = controlObj.transform.localPosition;
		position.y = startPoint.y;
		controlObj.transform.localPosition = position;
		startFlag = true;
	}
	/// <summary>
	/// Limits on `controlObj`'s local position: y is kept in [`bottomBound`, `topBound`] and x in
	/// [`leftBound`, `rightBound`].
	/// </summary>
	public float topBound = 42;
	public float bottomBound = 0;
	public float leftBound = 0;
	public float rightBound = 95;
	public void setBound(float top, float bottom, float left, float right){
		topBound = top; 
		bottomBound = bottom;
		leftBound = left;
		rightBound = right;
	}
	private Vector2 startPoint = new Vector2(0,0);
	private Vector2 mousePos = new Vector2(0,0);
	private Vector2 tempMousePos = new Vector2(0,0);

	/// <summary>
	/// True until a drag has a reference position, so the first held frame only records the mouse
	/// and moves nothing.
	/// </summary>
	private bool firstTime = true;
	/// <summary>
	/// Converts screen pixels to local units: a 30 px mouse move shifts the object by 3.
	/// </summary>
	private float moveSpeed = 0.1f;
	public void Update(){
		if(!startFlag)
			return;
		mousePos = Input.mousePosition;
		Ray ray = usingCamera.ScreenPointToRay(mousePos);
		RaycastHit hit;
		// The ray only hits this object's collider, out to a distance of 20, so a drag that leaves
		// the collider stops moving the object.
		if(collider.Raycast(ray, out hit,20) && Input.GetMouseButton(0))
		{
			if(firstTime){
				firstTime = false;
				tempMousePos = mousePos;
			}
			else{
				sliderWindow(mousePos, tempMousePos);
				tempMousePos = mousePos;
			}
		}
		else if(Input.GetMouseButtonUp(0))
			firstTime = true;
	}
	/// <summary>
	/// Moves against the mouse: dragging 30 px right with x at 10 gives 10 - 3 = 7, clamped to [0,
	/// 95].
	/// </summary>
	public void sliderUpToDown(Vector2 newPos, Vector2 tempPos){
		Vector3 tempPosition;
		tempPosition = controlObj.transform.localPosition;
		float tempX = Mathf.Clamp(tempPosition.x -(newPos.x-tempPos.x)*moveSpeed, leftBound, rightBound);
		Vector3 newPosition = controlObj.transform.localPosition;
		newPosition.x = tempX;
		controlObj.transform.localPosition = newPosition;
		float tempY = Mathf.Clamp(tempPosition.y -(newPos.y-tempPos.y)*moveSpeed, bottomBound, topBound);
		newPosition = controlObj.transform.localPosition;
		newPosition.y = tempY;
		controlObj.transform.localPosition = newPosition;
	}
	/// <summary>
	/// Follows the mouse: the same 30 px drag takes x from 10 to 13, and y is clamped to [0, 42].
	/// </summary>
	public void sliderDownToUp(Vector2 newPos, Vector2 tempPos){
		Vector3 tempPosition;
		tempPosition = controlObj.transform.localPosition;
		float tempX = Mathf.Clamp(tempPosition.x +(newPos.x-tempPos.x)*moveSpeed, leftBound, rightBound);
		Vector3 newPosition = controlObj.transform.localPosition;
		newPosition.x = tempX;
		controlObj.transform.localPosition = newPosition;
		float tempY = Mathf.Clamp(tempPosition.y +(newPos.y-tempPos.y)*moveSpeed, bottomBound, topBound);
		newPosition = controlObj.transform.localPosition;
		newPosition.y = tempY;
		controlObj.transform.localPosition = newPosition;
	}
	private bool startFlag = false;
}
