using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The sort wheel of the "Sort Selection" panel (prefabs Sort Fairy, Sort Eq, Sort Props). Its
/// choices are the children named after a SortKind member ("levelDes", "orderAsc", ...); the
/// other children (background, camera, confirm button) are left alone. Sort_Control writes the
/// drag into moveValue and movingFlag; when the wheel settles, the choice in the anchor slot
/// becomes sortKind, which the confirm button (ButtonFunction.checkSort) hands to the grid. Mail
/// Filter's wheel works the same way with the mail types.
/// </summary>
[System.Serializable]
public class Sort : MonoBehaviour {
	public List<Transform> sortObjects = new List<Transform>();

	private Vector3[] bufferSortPos;
	private float startPos = 25.3f;
	private float endPos;
	private float interval = 8.3f;
	private int sortCount;

	// Set by ButtonFunction.openSort right after the panel is made, before Start reads it.
	public SortKind sortKind = SortKind.orderAsc;
	private int anchorPoint = 0;
	private int fixPoint = 1;

	public float moveValue;
	public bool movingFlag;
	private float moveSpeed = 10;
	private bool checkPosFlag = true;

	private float sliderLength;
	private bool flag;
	private float cycleDeviation;

	public virtual void Start () {
		sortSetting();

		sortCount = sortObjects.Count;
		sliderLength = interval * sortCount;
		endPos = startPos - interval * (sortCount - 1);

		// The wheel opens on the grid's current kind.
		initAnchor();
		initPos();

		flag = true;
	}

	public virtual void Update () {
		// Nothing moves until Start has built the list and the positions.
		if(flag == true) {
			if(moveValue != 0) {
				checkPosFlag = true;
				move();
			}
			if(movingFlag == false && checkPosFlag == true)
				checkPos();
		}
	}

	public virtual void sortSetting() {
		Transform[] subObjects;

		subObjects = gameObject.GetComponentsInChildren<Transform>();

		foreach(Transform subObject in subObjects) {
			if (subObject.name != gameObject.name && System.Enum.IsDefined(typeof(SortKind), subObject.name))
				sortObjects.Add(subObject);
		}

		// The wheel runs in SortKind order, the order of the select_ icons.
		sortObjects.Sort(CompareByKind);
	}

	public virtual void initAnchor() {
		anchorPoint = 0;
		for(int i = 0;i<sortObjects.Count;i++) {
			if(getSortKind(i) == sortKind)
				anchorPoint = i;
		}
	}

	public virtual void initPos() {
		bufferSortPos = new Vector3[sortCount];

		for(int i = 0;i<bufferSortPos.Length;i++) {
			// Choice i sits interval*(sortCount-i-1+anchor), wrapped into the wheel; the anchor
			// choice lands at interval*(sortCount-1).
			bufferSortPos[i].y = Mathf.Repeat(interval * (sortCount - i - fixPoint + anchorPoint), sliderLength + cycleDeviation);
			Vector3 position = sortObjects[i].localPosition;
			position.y = endPos + bufferSortPos[i].y;
			sortObjects[i].localPosition = position;
		}
	}

	public virtual void move() {
		for(int i = 0;i<sortObjects.Count;i++) {
			// Mathf.Repeat wraps a choice that leaves one end back to the other end.
			bufferSortPos[i].y = Mathf.Repeat(bufferSortPos[i].y + moveValue, sliderLength + cycleDeviation);
			Vector3 position = sortObjects[i].localPosition;
			position.y = endPos + bufferSortPos[i].y;
			sortObjects[i].localPosition = position;
		}

		// moveValue is used once and reset, so each frame of drag or snap sets a new step.
		moveValue = 0;
	}

	public virtual void checkPos() {
		float tempTime = 99;
		float tempT = 99;

		for (int i = 0; i < bufferSortPos.Length; i++) {
			// Distance of choice i from the anchor slot; the closest one becomes the anchor.
			tempTime = bufferSortPos[i].y - interval * (sortCount - fixPoint);
			if (Mathf.Abs(tempT) > Mathf.Abs(tempTime)) {
				tempT = tempTime;
				anchorPoint = i;
			}
		}

		if (Mathf.Abs(bufferSortPos[anchorPoint].y - interval * (sortCount - fixPoint)) > 0.01f) {
			// Steps toward the slot by moveSpeed units per second, cut to the remaining distance so
			// it never overshoots.
			moveValue = Time.deltaTime * moveSpeed * (tempT < 0 ? 1 : -1);
			if (Mathf.Abs(moveValue) > Mathf.Abs(tempT)) {
				moveValue = -tempT;
			}
		}
		else {
			// Within 0.01 the wheel counts as settled and the kind is read from the anchor.
			checkPosFlag = false;
			sortKind = getSortKind(anchorPoint);
		}
	}

	public virtual int CompareByKind(Transform x, Transform y) {
		return ((int)(SortKind)System.Enum.Parse(typeof(SortKind), x.name)).CompareTo((int)(SortKind)System.Enum.Parse(typeof(SortKind), y.name));
	}

	public virtual SortKind getSortKind(int anchor) {
		return (SortKind)System.Enum.Parse(typeof(SortKind), sortObjects[anchor].name);
	}
}
