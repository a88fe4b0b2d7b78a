/*
 * Draws an adventure-map road around the player's current area. Start loads the prefabs from
 * Resources under prePath and reads the current area and the stage for the player's map. It then
 * waits for the transitions coroutine to slide this object in, and only after that calls roadMap.
 * roadMap places a point for each area from queryStart up to four areas past the current one, then
 * joins them with lines. Each created object is parented to this transform, at a position from
 * calculatePos measured from the current area's layer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public partial class RoadMap : MonoBehaviour
{
	private GameObject line_1_1;
	private GameObject line_1_3;
	private GameObject line_3_1;
	private GameObject pointUnknow;
	private GameObject pointPass;
	private GameObject pointPassFlicker;
	private GameObject pointNoPass;
	private GameObject pointNoPassFlicker;
	private GameObject head;
	private GameObject startText;
	private Vector3 headPos;
	/// <summary>
	/// d_p_l lifts a line above its area, d_p_p is one layer's step, d_p_s puts the start text
	/// below its point, and d_L and d_R shift branches A and C sideways.
	/// </summary>
	private Vector3 d_p_l;
	private Vector3 d_p_p;
	private Vector3 d_p_s;
	private Vector3 d_L;
	private Vector3 d_R;
	private int nowZone;
	private int mapIndex;
	private Stage stage;
	private int startIndex;
	private int endIndex;
	private string prePath;
	
	public RoadMap()
	{
		headPos = new Vector3(23.8f, -1.8f, -5.1f);
		d_p_l = new Vector3((float)0, (float)4, 0.1f);
		d_p_p = new Vector3((float)0, (float)8, (float)0);
		d_p_s = new Vector3((float)0, -3.8f, (float)0);
		d_L = new Vector3(-6.5f, (float)0, (float)0);
		d_R = new Vector3(6.5f, (float)0, (float)0);
		prePath = "Prefab/Adventure Map/";
	}
	
	public virtual IEnumerator Start()
	{
		line_1_1 = loadObj("line_1_1");
		line_1_3 = loadObj("Line_1_3");
		line_3_1 = loadObj("Line_3_1");
		pointUnknow = loadObj("unknow");
		pointPass = loadObj("pass");
		pointPassFlicker = loadObj("passFlicker");
		pointNoPass = loadObj("noPass");
		pointNoPassFlicker = loadObj("noPassFlicker");
		head = loadObj("head");
		startText = loadObj("startText");
		nowZone = GlobalVariable.player.nowArea;
		mapIndex = GlobalVariable.getMapIndex(GlobalVariable.player.adventureMap);
		stage = GlobalVariable.mapDatabase[mapIndex];
		yield return StartCoroutine_Auto(transitions());
		roadMap();
	}
	
	public virtual IEnumerator transitions()
	{
		while (this.transform.localPosition.x < 0)
		{
			// Moves right at 500 units per second, clamped to -82..0, so the loop ends on the
			// frame x reaches 0; an object already at x 0 or more skips the slide.
			float num = Mathf.Clamp(this.transform.localPosition.x + Time.deltaTime * (float)500, -82f, (float)0);
			Vector3 position = this.transform.localPosition;
			position.x = num;
			this.transform.localPosition = position;
			yield return null;
		}
	}
	
	public virtual GameObject loadObj(string fileName)
	{
		GameObject result = null;
		object obj = Resources.Load(prePath + fileName, typeof(GameObject));
		// Null if the resource is missing or is not a GameObject.
		result = ((GameObject)((obj is GameObject) ? obj : null));
		return result;
	}
	
	public virtual void roadMap()
	{
		startIndex = queryStart();
		// Indices up to nowZone + 4 that lie past the end of stage.areas get no point.
		endIndex = nowZone + 4;
		for (int i = startIndex; i <= endIndex; i++)
		{
			if (i < stage.areas.Length)
			{
				createPoint(i);
			}
		}
		createConnectLine();
	}
	
	public virtual int queryStart()
	{
		int result = default(int);
		result = nowZone;
		for (int i = 0; i < 2; i++)
		{
			// At zero no further step is taken.
			if (result <= 0)
			{
				continue;
			}
			// Steps back one area when the preceding area's name has one character, and three (not
			// below 0) when it has two. E.g. with areas "1", "2A", "2B", "2C", "3" and nowZone 4,
			// "2C" gives 1, then "1" gives 0.
			int length = stage.areas[result - 1].phpArea.Length;
			if (length == 1)
			{
				result--;
				continue;
			}
			if (length == 2)
			{
				// From a middle or right branch ("2B", "2C") the jump stops at the first area.
				result = Mathf.Max(result - 3, 0);
			}
		}
		return result;
	}
	
	public virtual void createPoint(int index)
	{
		bool flag = true;
		GameObject obj = null;
		// The current area shows the head, textured by the player's sex. nowZone + 4 is drawn as
		// unknown. Earlier areas get plain pass or no-pass points and later areas flickering ones,
		// chosen by isOpen.
		if (index == nowZone)
		{
			obj = (GameObject)Instantiate(head);
			if (GlobalVariable.player.sex == Sex.Male)
			{
				obj.renderer.material.mainTexture = (Texture)Resources.Load("Texture/UI/AdventureMap/now_a", typeof(Texture));
			}
			else
			{
				obj.renderer.material.mainTexture = (Texture)Resources.Load("Texture/UI/AdventureMap/now_b", typeof(Texture));
			}
		}
		else if (index == nowZone + 4)
		{
			obj = (GameObject)Instantiate(pointUnknow);
		}
		else if (index < nowZone)
		{
			if (stage.areas[index].isOpen == flag)
			{
				obj = (GameObject)Instantiate(pointPass);
			}
			else
			{
				obj = (GameObject)Instantiate(pointNoPass);
			}
		}
		else if (index > nowZone)
		{
			if (stage.areas[index].isOpen == flag)
			{
				obj = (GameObject)Instantiate(pointPassFlicker);
			}
			else
			{
				obj = (GameObject)Instantiate(pointNoPassFlicker);
			}
		}
		obj.transform.position = calculatePos(index);
		obj.name = "Point_" + stage.areas[index].phpArea;
		obj.transform.parent = this.transform;
		// Area 0 also gets the start text, offset d_p_s from its point.
		if (index == 0)
		{
			obj = (GameObject)Instantiate(startText);
			obj.transform.position = calculatePos(index) + d_p_s;
			obj.name = "StartText";
			obj.transform.parent = this.transform;
		}
	}
	
	public virtual void createConnectLine()
	{
		int index = 0;
		GameObject obj = null;
		Vector3 position = default(Vector3);
		for (int i = startIndex; i < endIndex; )
		{
			// The line prefab is chosen by the length of the area's name and its count of next
			// areas, and i advances by the areas each line spans; an area with no next areas ends
			// the drawing.
			index = stage.areas[i].phpArea.Length;
			position = calculatePos(i);
			if (stage.areas[i].nextArea.Length == 0)
			{
				break;
			}
			int num = index;
			if (num != 1)
			{
				if (num != 2)
				{
					continue;
				}
				obj = (GameObject)Instantiate(line_3_1);
				obj.name = "ConnectLine_3_1";
				obj.transform.position = position + d_p_l;
				obj.transform.parent = this.transform;
				i += 2;
				continue;
			}
			int num2 = stage.areas[i].nextArea.Length;
			if (num2 != 1)
			{
				if (num2 == 3)
				{
					obj = (GameObject)Instantiate(line_1_3);
					obj.name = "ConnectLine_1_3";
					obj.transform.position = position + d_p_l;
					obj.transform.parent = this.transform;
					i += 2;
				}
			}
			else
			{
				obj = (GameObject)Instantiate(line_1_1);
				obj.name = "ConnectLine_1_1";
				obj.transform.position = position + d_p_l;
				obj.transform.parent = this.transform;
				i++;
			}
		}
	}
	
	/// <summary>
	/// Position of area index's point. The current area's layer (the digit of phpArea) sits at
	/// headPos and every layer lies d_p_p above the one before; branch A lies d_L to the left of
	/// its layer and C d_R to the right, B on it. E.g. with the player on "2B", "1" is
	/// headPos - d_p_p and "3" headPos + d_p_p.
	/// </summary>
	public virtual Vector3 calculatePos(int index)
	{
		Vector3 result = default(Vector3);
		string phpArea = stage.areas[index].phpArea;
		// Only the first character of each name is parsed as the layer.
		int layer = int.Parse(phpArea.Substring(0, 1)) - int.Parse(stage.areas[nowZone].phpArea.Substring(0, 1));
		result = headPos + d_p_p * layer;
		if (phpArea.EndsWith("A"))
		{
			result += d_L;
		}
		else if (phpArea.EndsWith("C"))
		{
			result += d_R;
		}
		return result;
	}
	
	public virtual void Main()
	{
	}
}
