/*
 * Drags a horizontal strip to pick a bazaar category. setBound must be called first, to set
 * controlObj, controlObj2 and activity, or Update does nothing. While the left button is held over
 * this collider inside the active area, controlObj moves by a tenth of the mouse travel, clamped
 * to the bounds, and controlObj2 mirrors it at the negated x. The other Slider is paused during
 * the drag. On release, locate eases controlObj to an anchor chosen with the drag direction, sets
 * the matching bazaar type, refreshing only on a change, and then re-enables the other slider.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable, RequireComponent(typeof(MeshCollider)), RequireComponent(typeof(MeshRenderer)), RequireComponent(typeof(MeshFilter))]
public class Slider_Classification : MonoBehaviour
{
	private GameObject controlObj;
	
	private GameObject controlObj2;
	
	private Camera usingCamera;
	
	private Slider anotherSlider;
	
	public float topBound;
	
	public float bottomBound;
	
	public float leftBound;
	
	public float rightBound;
	
	private Vector2 startPoint;
	
	private bool positive;
	
	private Vector2 mousePos;
	
	private Vector2 tempMousePos;
	
	private bool firstTime;
	
	private float moveSpeed;
	
	private Bazaar_Generator bazaar;
	
	private Rect activeArea;
	
	private float[] anchorPoint;
	
	private bool activity;
	
	public Slider_Classification()
	{
		// Only top and right are defaulted here; setBound overwrites all four bounds.
		topBound = 42;
		rightBound = 95;
		startPoint = new Vector2((float) 0, (float) 0);
		positive = true;
		tempMousePos = new Vector2((float) 0, (float) 0);
		firstTime = true;
		moveSpeed = 0.1f;
		// The area is given in 960×530 reference units, which Start scales by
		// GlobalVariable.scale.
		activeArea = new Rect((float) 0, (float) 0, (float) 960, (float) 530);
		// Anchors are 88.7 apart, and in order they map to fairy, prop, ring and armor in locate.
		anchorPoint = new float[]{-177.4f, -88.7f, 0, 88.7f};
	}
	
	public virtual void Start()
	{
		usingCamera = Camera.main;
		// For example, a scale of (2,2) turns the area into 1920×1060 screen pixels.
		activeArea = new Rect(activeArea.x * GlobalVariable.scale.x, activeArea.y * GlobalVariable.scale.y, activeArea.width * GlobalVariable.scale.x, activeArea.height * GlobalVariable.scale.y);
		bazaar = GameObject.Find("Bazaar Generator").GetComponent<Bazaar_Generator>();
		anotherSlider = GameObject.Find("Slider").GetComponent<Slider>();
	}
	
	public virtual void Update()
	{
		if (!activity)
			return ;
		
		mousePos = Input.mousePosition;
		Ray ray = usingCamera.ScreenPointToRay(mousePos);
		RaycastHit hit = new RaycastHit();
		// Raycasts only against this object's own collider, within a distance of 20.
		if (collider.Raycast(ray, out hit, 20f) && Input.GetMouseButton(0) && activeArea.Contains(mousePos))
		{
			// The first frame of a press only records a reference point and does not move
			// anything.
			if (firstTime)
			{
				firstTime = false;
				tempMousePos = mousePos;
			}
			else
			{
				sliderWindow(mousePos, tempMousePos);
				// sliderWindow ignores moves of 20 px or less, so the reference resets only after
				// a move is applied. For example, with the reference at 100 and the mouse at 125,
				// the strip moves 2.5 and the reference becomes 125.
				if (Mathf.Abs(mousePos.x - tempMousePos.x) > 20)
					tempMousePos = mousePos;
			}
		}
		else if (Input.GetMouseButtonUp(0))
		{
			// This branch runs on the release frame because GetMouseButton is already false, so
			// locate starts even when nothing was dragged.
			firstTime = true;
			StartCoroutine_Auto(locate());
		}
	}
	
	public virtual void Main()
	{
	}
	
	public virtual void sliderWindow(Vector2 newPos, Vector2 tempPos)
	{
		Vector3 localPos = new Vector3();
		float accelerationFactor = 20;
		float difference = 0;
		localPos = controlObj.transform.localPosition;
		//set the range between mouse move and the amount of window moves;
		if (Mathf.Abs(newPos.x - tempPos.x) <= accelerationFactor)
			return ;
		
		// The drag direction is stored for closestPoint's bias when snapping.
		positive = ((newPos.x < tempPos.x) ? false : true);
		anotherSlider.activity = false;
		float newX = Mathf.Clamp(localPos.x + (newPos.x - tempPos.x) * moveSpeed, leftBound, rightBound);
		Vector3 temp = controlObj.transform.localPosition;
		temp.x = newX;
		controlObj.transform.localPosition = temp;
		// controlObj2 is kept at the negative of controlObj's x.
		difference = 0 - controlObj.transform.localPosition.x;
		Vector3 temp2 = controlObj2.transform.localPosition;
		temp2.x = difference;
		controlObj2.transform.localPosition = temp2;
	}
	
	public virtual void setBound(float top, float bottom, float left, float right, GameObject controlObj)
	{
		topBound = top;
		bottomBound = bottom;
		leftBound = left;
		rightBound = right;
		this.controlObj = controlObj;
		activity = true;
	}
	
	public virtual void setBound(float top, float bottom, float left, float right, GameObject controlObj, GameObject controlObj2)
	{
		setBound(top, bottom, left, right, controlObj);
		this.controlObj2 = controlObj2;
	}
	
	public virtual IEnumerator locate()
	{
		yield return StartCoroutine_Auto(moveToLocate());
		float value = 0;
		value = controlObj.transform.localPosition.x;
		// Exact float comparison works here because moveToLocate ends by writing the chosen anchor
		// value itself.
		if (value == anchorPoint[0])
		{
			if (bazaar.bazaarType != BazaarType.fairy)
			{
				bazaar.bazaarType = BazaarType.fairy;
				bazaar.bazaarRefresh();
			}
		}
		else if (value == anchorPoint[1])
		{
			if (bazaar.bazaarType != BazaarType.prop)
			{
				bazaar.bazaarType = BazaarType.prop;
				bazaar.bazaarRefresh();
			}
		}
		else if (value == anchorPoint[2])
		{
			if (bazaar.bazaarType != BazaarType.ring)
			{
				bazaar.bazaarType = BazaarType.ring;
				bazaar.bazaarRefresh();
			}
		}
		else if (value == anchorPoint[3])
		{
			if (bazaar.bazaarType != BazaarType.armor)
			{
				bazaar.bazaarType = BazaarType.armor;
				bazaar.bazaarRefresh();
			}
		}
		else
		{
			Debug.Log("No anchor point is matched.");
		}
		anotherSlider.activity = true;
	}
	
	public virtual IEnumerator moveToLocate()
	{
		float startPoint = controlObj.transform.localPosition.x;
		float target = 0;
		float percent = 0;
		float speed = 2;
		// find the nearest point of the anchor point;
		target = closestPoint(anchorPoint, startPoint, positive);
		while (percent < 1)
		{
			percent += Time.deltaTime * speed;
			float temX = 0;
			temX = Move.easeOutBack(startPoint, target, percent);
			Vector3 position = controlObj.transform.localPosition;
			position.x = temX;
			controlObj.transform.localPosition = position;
			float temDif = 0;
			temDif = 0 - controlObj.transform.localPosition.x;
			Vector3 position2 = controlObj2.transform.localPosition;
			position2.x = temDif;
			controlObj2.transform.localPosition = position2;
			yield return null;
		}
		float finalX = target;
		Vector3 finalPosition = controlObj.transform.localPosition;
		finalPosition.x = finalX;
		controlObj.transform.localPosition = finalPosition;
		float finalX2 = 0 - target;
		Vector3 finalPosition2 = controlObj2.transform.localPosition;
		finalPosition2.x = finalX2;
		controlObj2.transform.localPosition = finalPosition2;
	}
	
	public virtual float closestPoint(float[] point, float target, bool positive)
	{
		// A bias of 22.175, a quarter of the anchor spacing, favours anchors ahead in the drag
		// direction. For example, at -50 moving right, -88.7 scores 60.875 and 0 scores 27.825, so
		// 0 wins. Moving left, -88.7 scores 16.525 and 0 scores 72.175, so -88.7 wins.
		float temDistance = 9999;
		float distance = 0;
		float closestPoint = target;
		float stepDistant = 22.175f;
		float result;
		// A null array returns the input unchanged. The starting value 9999 lets any real distance
		// win, and ties keep the earlier anchor.
		if (point == null)
			result = target;
		else
		{
			for (int i = 0; i < UnityScript.Lang.Extensions.get_length((point as System.Array)); i++)
			{
				if (target >= point[i])
					distance = target - point[i] + stepDistant * ((positive) ? 1 : -1);
				else
					distance = point[i] - target + stepDistant * ((positive) ? -1 : 1);
				if (distance < temDistance)
				{
					temDistance = distance;
					closestPoint = point[i];
				}
			}
			result = closestPoint;
		}
		return result;
	}
}
