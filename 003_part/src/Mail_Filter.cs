/*
 * Drives a looping vertical selector of mail filters. Start collects the Filter children named in
 * mailFilterSetting, sorted by name, and places them so that the item for filterType sits in the
 * top slot. Whatever sets moveValue scrolls every item by that amount, wrapping around the loop.
 * While movingFlag is false, checkPos eases the nearest item into the top slot and then sets
 * filterType from its index. The sorted order All, Armor, Fairy, Message, Prop, Ring matches the
 * index mapping in getAnchorPointFilter and getFilterType.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class Mail_Filter : MonoBehaviour {
	public List<Transform> filterObjects = new List<Transform>();

	/// <summary>
	/// Each item's offset above endPos, kept in [0, sliderLength + cycleDeviation) by Mathf.Repeat;
	/// cycleDeviation is never assigned here, so it stays 0.
	/// </summary>
	private Vector3[] bufferSortPos;
	private float startPos = 25.3f;
	private float endPos;
	private float interval = 8.3f;
	private int sortCount;

	public MailType filterType = MailType.mailNone;
	private int anchorPoint = 0;
	private int fixPoint = 1;

	public float moveValue;
	public float bufferMoveValue;
	public bool movingFlag;
	private float moveSpeed = 10;
	private bool checkPosFlag = true;
	
	private float sliderLength;
	private bool flag;
	private float cycleDeviation;

	private Mail_Generator mailbox; 

	public virtual void Start () {
		mailbox = GameObject.Find("MailBox Generator").GetComponent<Mail_Generator>();

		// The anchor needs only filterType, but the layout values below need the list that
		// mailFilterSetting fills. With six items, sliderLength is 49.8 and endPos is 25.3 - 41.5
		// = -16.2.
		initAnchor();
		mailFilterSetting();
	
		sortCount = filterObjects.Count;
		sliderLength = interval * sortCount;
		endPos = startPos - interval * (sortCount - 1);

		initPos();

		flag = true;
	}
	
	public virtual void Update () {
		if(flag == true) {		
			if(moveValue != 0) {
				checkPosFlag = true;
				move();
			}
			if(movingFlag == false && checkPosFlag == true)
				checkPos();
		}
	}
	
	public virtual void mailFilterSetting() {
		Transform[] subObjects;

		subObjects = gameObject.GetComponentsInChildren<Transform>();

		foreach(Transform subObject in subObjects) {
			if (subObject.name != gameObject.name) {
				switch(subObject.name) {
					case "Background":
						continue;
					case "Board Camera":
						continue;
					case "Cover":
						continue;
					case "Filter All":
						filterObjects.Add(subObject);
						break;
					case "Filter Armor":
						filterObjects.Add(subObject);
						break;
					case "Filter Confirm":
						continue;
					case "Filter Fairy":
						filterObjects.Add(subObject);
						break;
					case "Filter Message":
						filterObjects.Add(subObject);
						break;
					case "Filter Prop":
						filterObjects.Add(subObject);
						break;
					case "Filter Ring":
						filterObjects.Add(subObject);
						break;
					default:
						Debug.Log(subObject.name + " is not existence.");
						break;
				}
			}
		}

		filterObjects.Sort(CompareByName);
	}

	public virtual void initAnchor() {
		anchorPoint = getAnchorPointFilter(filterType);
	}

	public virtual void initPos() {
		bufferSortPos = new Vector3[sortCount];

		for(int i = 0;i<bufferSortPos.Length;i++) {
			// Item i gets the offset interval × (sortCount - 1 - i + anchorPoint), wrapped. The
			// anchor item gets 41.5 and so sits at startPos 25.3. With anchor 2, for example, item
			// 0 gets 58.1, which wraps to 8.3.
			bufferSortPos[i].y = Mathf.Repeat(interval * (sortCount - i - fixPoint + anchorPoint), sliderLength + cycleDeviation);
			Vector3 position = filterObjects[i].localPosition;
			position.y = endPos + bufferSortPos[i].y;
			filterObjects[i].localPosition = position;
		}
	}

	public virtual void move() {
		for(int i = 0;i<filterObjects.Count;i++) {
			// An item passing one end of the loop reappears at the other. moveValue is then
			// cleared so that each value is applied only once.
			bufferSortPos[i].y = Mathf.Repeat(bufferSortPos[i].y + moveValue, sliderLength + cycleDeviation);
			Vector3 position = filterObjects[i].localPosition;
			position.y = endPos + bufferSortPos[i].y;
			filterObjects[i].localPosition = position;
		}

		moveValue = 0;
	}

	public virtual void checkPos() {
		float tempTime = 99;
		float tempT = 99;

		for (int i = 0; i < bufferSortPos.Length; i++) {
			// tempT ends as the signed distance of the chosen anchor from the top offset 41.5.
			// Offsets lie in [0, 49.8), so the first item always beats the initial 99.
			tempTime = bufferSortPos[i].y - interval * (sortCount - fixPoint);
			if (Mathf.Abs(tempT) > Mathf.Abs(tempTime)) {
				tempT = tempTime;
				anchorPoint = i;
			}
		}

		if (Mathf.Abs(bufferSortPos[anchorPoint].y - interval * (sortCount - fixPoint)) > 0.01f) {
			// Steps toward the slot at moveSpeed units per second, for example 0.2 at a deltaTime
			// of 0.02. The step is capped at the remaining distance so it never overshoots, and
			// the next Update applies it.
			moveValue = Time.deltaTime * moveSpeed * (tempT < 0 ? 1 : -1);
			if (Mathf.Abs(moveValue) > Mathf.Abs(tempT)) {
				moveValue = -tempT;
			}
		}
		else {
			// Once within 0.01, snapping stops until moveValue changes again.
			checkPosFlag = false;
			filterType = getFilterType(anchorPoint);
		}
	}

	/// <summary>
	/// Null transforms sort before all others, and names compare with string.CompareTo.
	/// </summary>
	public virtual int CompareByName(Transform x, Transform y) {
		if (x == null) { 
			if (y == null) { 
				return 0;
			} else { 
				return -1;
			}
		} else { 
			if (y == null) { 
				return 1;
			}
			else {	
				return x.name.CompareTo(y.name);
			}
		}
	}

	public virtual int getAnchorPointFilter(MailType type) {
		int index = 0;

		// mailOverTime has no slot, so it is logged and falls back to 0.
		switch(type) {
			case MailType.mailNone:
				index = 0;
				break;
			case MailType.mailArmor:
				index = 1;
				break;
			case MailType.mailFairy:
				index = 2;
				break;
			case MailType.mailSystem:
				index = 3;
				break;
			case MailType.mailProp:
				index = 4;
				break;
			case MailType.mailRing:
				index = 5;
				break;
			default:
				Debug.Log("sort kind error");
				break;
		}

		return index;
	}

	public virtual MailType getFilterType(int anchor){
		MailType buffer = MailType.mailNone;

		// Reverses getAnchorPointFilter; an index outside 0 to 5 gives mailNone.
		switch(anchor) {
			case 0:
				buffer = MailType.mailNone;
				break;
			case 1:
				buffer = MailType.mailArmor;
				break;
			case 2:
				buffer = MailType.mailFairy;
				break;
			case 3:
				buffer = MailType.mailSystem;
				break;
			case 4:
				buffer = MailType.mailProp;
				break;
			case 5:
				buffer = MailType.mailRing;
				break;
		}

		return buffer;
	}
}
