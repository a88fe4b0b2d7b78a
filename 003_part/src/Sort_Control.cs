/*
 * Lets the player drag vertically over this object's own mesh collider to scroll a value held by a
 * Sort component, and closes the view on a press outside it. The Start coroutine waits one frame,
 * polls for the "Sort Selection" Sort component and the "Board Camera" camera, fetches a
 * Unit_Generator, then sets flag. Only after that does Update raycast the mouse each frame.
 * Pressing over the collider in sort view records a start point and raises movingFlag, later held
 * frames scroll through sliderWindow, and release clears movingFlag.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshCollider))]
[RequireComponent(typeof(MeshRenderer))]

public class Sort_Control:MonoBehaviour{
	
	/// <summary>
	/// Found at runtime; this script writes its movingFlag and moveValue.
	/// </summary>
	private Sort controlObj;
	private Camera sortCamera;
	/// <summary>
	/// Vertical limits that sliderWindow clamps moveValue to; setBound can replace them.
	/// </summary>
	public float topBound=32;
	public float bottomBound=-32;
	public float leftBound;
	public float rightBound;
	
	private Vector2 startPoint=new Vector2(0,0);
	private Vector2 mousePos;
	private Vector2 tempMousePos=new Vector2(0,0);
	/// <summary>
	/// While true, the next press over the collider only records its position and does not scroll.
	/// </summary>
	private bool firstTime=true;

	/// <summary>
	/// Scales pixels of mouse travel into units of moveValue.
	/// </summary>
	private float moveSpeed=0.1f;

	/// <summary>
	/// Stays false until Start has found every reference, so Update does nothing before then.
	/// </summary>
	private bool flag;

	private Unit_Generator info;

	public IEnumerator Start(){

		//wait for all game object be initialize complete
		yield return new WaitForEndOfFrame();
		
		//find object
		while(!controlObj)
		{
			// Polls every frame because the object may be created after this one.
			GameObject sortObj = GameObject.Find("Sort Selection");
			if(sortObj) controlObj = sortObj.GetComponent<Sort>();
			yield return null;
		}
		while(!sortCamera)
		{
			sortCamera =  GameObject.Find("Board Camera").GetComponent<Camera>();
			if(!sortCamera) yield return null;
		}

		info = GameObject.Find("Grid Window").GetComponent<Unit_Generator>();

		flag = true;
	}
	
	public virtual void Update(){

		if(flag == true)
		{
			mousePos = Input.mousePosition;

			Ray ray = sortCamera.ScreenPointToRay (mousePos);

		
			RaycastHit hit;
			// The ray only hits this object's collider within 20 units.
			if(collider.Raycast(ray, out hit, 20.0f )&&Input.GetMouseButton (0))
			{
				
				if(GlobalVariable.state == stateType.sortview)
				if(firstTime)
				{
					firstTime = false;
					tempMousePos = mousePos;
					controlObj.movingFlag = true;
					
				}else{
					sliderWindow(mousePos,tempMousePos);
					tempMousePos = mousePos;
					
				}
			}else if(Input.GetMouseButtonUp(0)){
				firstTime = true;
				controlObj.movingFlag = false;
			}else if (!collider.Raycast(ray, out hit, 20.0f )&&Input.GetMouseButton (0))
			{
				// A press held outside the collider leaves sort view and removes this whole
				// hierarchy.
				GlobalVariable.state = stateType.mainview;
				
				//trigger the button was initialization
				GameObject.Find("Sort").renderer.enabled = true;
				Destroy(transform.root.gameObject);
			}
		}
	
	}
	
	public virtual void sliderWindow(Vector2 newPos,Vector2 tempPos)
	{
		Vector3 pos;
		
		pos.y = controlObj.moveValue;
		
		// Example: the mouse moves from y 300 to 320, so moveValue rises by 2 and is clamped to
		// [-32, 32] under the default bounds.
		controlObj.moveValue = Mathf.Clamp (pos.y+(newPos.y-tempPos.y)*moveSpeed,bottomBound,topBound);
		
		
	}
	
	public virtual void setBound(float top,float bottom,float left,float right)
	{
		topBound = top;
		bottomBound = bottom;
		leftBound =  left;
		rightBound = right;
	}
	

	public virtual void Main(){}
}
