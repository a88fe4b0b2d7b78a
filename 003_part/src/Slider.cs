using UnityEngine;
using System.Collections;

/// <summary>
/// The drag area behind a list (mail, tasks, shop, units) or a map. Dragging over it moves
/// controlObj, a camera, against the pointer and within the bounds, so the content follows the
/// finger. The lists and the zone selection scroll their "Unit Camera"; the world map sets
/// controlObj to its "Second Camera" itself.
/// </summary>
[System.Serializable]
[RequireComponent(typeof(MeshCollider))]
[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(MeshFilter))]
public class Slider : MonoBehaviour{
	public GameObject controlObj;
	public Camera usingCamera;
	public SliderType direction = SliderType.plane;
	// Cleared while another control owns the pointer (the shop's class slider, a zone's
	// introduction).
	public bool activity = true;
	public delegate void SlideHandler();
	// Called after every step that moves controlObj.
	public SlideHandler doSomething;

	public float topBound = 0;
	public float bottomBound = 0;
	public float leftBound = 0;
	public float rightBound = 0;

	private Vector2 mousePos = new Vector2(0,0);
	private Vector2 tempMousePos = new Vector2(0,0);
	private bool firstTime = true;
	private float moveSpeed = 0.1f;
	private bool startFlag = false;

	/// <summary>
	/// The list generators create "Unit Camera" in their own Start, so it is looked for frame by
	/// frame until it exists, unless controlObj was given. Update ignores input until then.
	/// </summary>
	public IEnumerator Start(){
		yield return new WaitForEndOfFrame();
		while(!controlObj)
		{
			controlObj = GameObject.Find("Unit Camera");
			yield return null;
		}
		// The slider lies in front of the camera it moves, so that camera's ray finds it.
		usingCamera = controlObj.camera;
		startFlag = true;
	}

	public void setBound(float top, float bottom, float left, float right){
		topBound = top;
		bottomBound = bottom;
		leftBound = left;
		rightBound = right;
	}

	public void setBound(float top, float bottom, float left, float right, SliderType type){
		setBound(top, bottom, left, right);
		direction = type;
	}

	public void Update(){
		if(!startFlag)
			return;
		// A release missed while paused must not leave a drag half open.
		if(!activity){
			firstTime = true;
			return;
		}
		mousePos = Input.mousePosition;
		Ray ray = usingCamera.ScreenPointToRay(mousePos);
		RaycastHit hit;
		// Only drags while the button is held over this collider, within 20 units of the camera.
		if(collider.Raycast(ray, out hit, 20) && Input.GetMouseButton(0))
		{
			// The first frame of a press only records the pointer, so the first move has a real
			// previous position and the view does not jump.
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
	/// Moves controlObj against the pointer, scaled by moveSpeed: a 50 pixel drag up moves it 5
	/// units down, clamped to bottomBound..topBound. vertical moves only y, horizontal only x,
	/// plane both.
	/// </summary>
	public void sliderWindow(Vector2 newPos, Vector2 tempPos){
		Vector3 position = controlObj.transform.localPosition;
		switch(direction){
		case SliderType.plane:
			position.x = Mathf.Clamp(position.x - (newPos.x - tempPos.x) * moveSpeed, leftBound, rightBound);
			position.y = Mathf.Clamp(position.y - (newPos.y - tempPos.y) * moveSpeed, bottomBound, topBound);
			break;
		case SliderType.vertical:
			position.y = Mathf.Clamp(position.y - (newPos.y - tempPos.y) * moveSpeed, bottomBound, topBound);
			break;
		case SliderType.horizontal:
			position.x = Mathf.Clamp(position.x - (newPos.x - tempPos.x) * moveSpeed, leftBound, rightBound);
			break;
		default:
			Debug.Log("Don't allow the type, " + direction + ".");
			return;
		}
		controlObj.transform.localPosition = position;
		if(doSomething != null)
			doSomething();
	}
}
