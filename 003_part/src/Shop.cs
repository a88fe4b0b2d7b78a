/*
 * Renames its object to "Shop", caches the required UpdateData, and sets GUIOnOff to true after
 * the first frame ends. OnGUI and Update are empty, so the layout fields are only set in the
 * constructor and read nowhere here.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable, RequireComponent(typeof(UpdateData))]
public class Shop : MonoBehaviour
{
	
	private UpdateData update;
	
	private Rect baseRectA;
	
	private Vector2 interval;
	
	private Rect newRect;
	
	private Rect displaceRect;
	
	public bool GUIOnOff;
	
	private int i;
	
	private int j;
	
	private int count;
	
	private int numberOfLayer;
	
	public Shop()
	{
		baseRectA = new Rect((float) 30, (float) 50, (float) 80, (float) 30);
		interval = new Vector2((float) 80, (float) 40);
		displaceRect = new Rect((float) 65, (float) 13, (float) 0, (float) 0);
		numberOfLayer = 6;
	}
	
	public virtual IEnumerator Start()
	{
		gameObject.name = "Shop";
		update = gameObject.GetComponent(typeof(UpdateData)) as UpdateData;
		yield return new WaitForEndOfFrame();
		GUIOnOff = true;
	}
	
	public virtual void Update()
	{
	}
	
	public virtual void OnGUI()
	{
	}
	
	public virtual void Main()
	{
	}
	
	/// <summary>
	/// Adds the two rects field by field. For example, (30,50,80,30) plus (65,13,0,0) gives
	/// (95,63,80,30).
	/// </summary>
	public virtual Rect AddRect(Rect rectA, Rect rectB)
	{
		Rect tempRect = new Rect();
		tempRect.x = rectA.x + rectB.x;
		tempRect.y = rectA.y + rectB.y;
		tempRect.width = rectA.width + rectB.width;
		tempRect.height = rectA.height + rectB.height;
		return tempRect;
	}
}
