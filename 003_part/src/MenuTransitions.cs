/*
 * Slides this equipment menu from x = -96 to endPosX while fading in a black curtain behind it.
 * Start renames the object, sets the global state to inEquipment and parks the menu at the start
 * position. transitionsMove does the slide and runs only when something starts it as a coroutine.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class MenuTransitions : MonoBehaviour
{
	private float startPosX = -96f;
	private float endPosX = default(float);
	public int speed = 200;
	
	private float percent = default(float);
	
	private Initialization init = default(Initialization);
	
	public virtual void Start()
	{
		gameObject.name = "Equipment";
		
		GlobalVariable.state = stateType.inEquipment;
		
		var tmp = startPosX;
		var tmp1 = transform.position;
		tmp1.x = tmp;
		transform.position = tmp1;
	}
	
	public virtual IEnumerator transitionsMove()
	{
		// The curtain is created without a parent, so its localPosition is its world position; it
		// takes the menu's y, sits 0.1 further along z and starts fully transparent.
		var blackCurtain = ((GameObject)UnityEngine.Object.Instantiate(((GameObject)(Resources.Load("Prefab/Town/TownDialog_BlackCurtain", typeof(GameObject))))) as GameObject).transform;
		blackCurtain.name = "Background Curtain";
		blackCurtain.tag = "Equipment";
		var tmp = transform.position.y;
		var tmp1 = blackCurtain.localPosition;
		tmp1.y = tmp;
		blackCurtain.localPosition = tmp1;
		var tmp2 = transform.position.z + 0.1f;
		var tmp3 = blackCurtain.localPosition;
		tmp3.z = tmp2;
		blackCurtain.localPosition = tmp3;
		var tmp4 = 0;
		var tmp5 = blackCurtain.renderer.material.color;
		tmp5.a = tmp4;
		blackCurtain.renderer.material.color = tmp5;
		
		// In the Eq scene the slide waits until the Initialization object reports initDone.
		if (Application.loadedLevelName == "Eq")
		{
			init = GameObject.Find("Initialization").GetComponent<Initialization>();
			while (!init.initDone) yield return null;
		}
		
		// percent grows by elapsed seconds, so the slide and the fade take about one second.
		// percent is a field that is not reset, so once it has reached 1 a later call skips this
		// loop and only snaps the menu into place.
		while (percent<1) 
		{
			var tmp6 = Move.easeInOutCubic(startPosX, endPosX, percent);
			var tmp7 = transform.position;
			tmp7.x = tmp6;
			transform.position = tmp7;
			var tmp8 = Move.easeInOutCubic(0, 1, percent);
			var tmp9 = blackCurtain.renderer.material.color;
			tmp9.a = tmp8;
			blackCurtain.renderer.material.color = tmp9;
			percent = Mathf.Clamp(percent + Time.deltaTime, 0, 1);
			yield return null;
		}
		
		// The curtain becomes a child of the menu, so it moves and is destroyed with it. The menu
		// is snapped to endPosX because the last loop step used a percent below 1.
		blackCurtain.parent = this.transform;
		var tmp10 = endPosX;
		var tmp11 = transform.position;
		tmp11.x = tmp10;
		transform.position = tmp11;
	}
}
