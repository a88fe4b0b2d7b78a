/*
 * Builds, animates and removes the game's UI panels: it spawns prefabs from Resources, slides them
 * sideways with approachX or fades a cover in, and destroys whole groups of objects by tag through
 * removeUI. mainUI and tutorialUI set GlobalVariable.state to LOCKED while their slide-in runs,
 * then restore the state the caller passed in. Objects are found again later by the names and tags
 * given here or by the panels' own scripts, so removeCharacterUI depends on "ActionPoint UI",
 * "Character UI" and "Fairy UI" existing, and removeUI(MainTag) clears everything tagged MainUI.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class CallUI : MonoBehaviour
{
	/// <summary>
	/// Tag strings passed to removeUI; each must match a tag on the spawned objects, such as
	/// MainUI, which Character_UI and FairyUI give themselves.
	/// </summary>
	string MainTag = "MainUI";//Main UI
	string EqTag = "Equipment";// Equupment
	string TownTag = "TownUI";// Town
	string InfoTag = "InfoUI";// Information
	string DialogTag = "DialogUI";// Dialog
	string AdventureTag = "AdventureUI";// Adventuire
	string MailTag = "MailUI";// Mail
	string SystemTag = "SystemUI";// System
	string BazaarTag = "BazaarUI";// Bazaar
	string TurnEggTag = "TurnEggUI";// Turn Egg
	string WorldMapTag = "WorldMap";// World Map
	string TaskTag = "TaskUI";//task ui
	/// <summary>
	/// Filled only when Main runs; until then it stays null.
	/// </summary>
	[System.NonSerialized]
	public static CallUI instance;//single CallUI instance

	/// <summary>
	/// LOCKED is set before the slide starts, and mainUIPart restores statusBuffer once the
	/// ActionPoint UI has arrived.
	/// </summary>
	public virtual IEnumerator mainUI(stateType statusBuffer)
	{
		GlobalVariable.state = stateType.LOCKED;
		yield return StartCoroutine(mainUIPart(statusBuffer));
	}
	
	public virtual IEnumerator mainUIPart(stateType statusBuffer)
	{
		Transform characterUI = null;
		Transform fairyUI = null;
		Transform apUI = null;
		
		// -96 is the off-screen local x that each panel starts at; 0 is where it rests.
		float outsideLeft = -96;
		float inside = 0;
		
		fairyUI = ((GameObject)Instantiate(Resources.Load("Prefab/Common/Fairy UI", typeof(GameObject)))).transform;
		var fairyPos = fairyUI.localPosition;
		fairyPos.x = outsideLeft;
		fairyUI.localPosition = fairyPos;
		
		characterUI = ((GameObject)Instantiate(Resources.Load("Prefab/Common/Character UI", typeof(GameObject)))).transform;
		var characterPos = characterUI.localPosition;
		characterPos.x = outsideLeft;
		characterUI.localPosition = characterPos;
		
		apUI = ((GameObject)Instantiate(Resources.Load("Prefab/Common/ActionPoint UI", typeof(GameObject)))).transform;
		// Renamed so removeCharacterUI can find it with GameObject.Find; the other two panels name
		// themselves in their own scripts.
		apUI.name = "ActionPoint UI";
		var apPos = apUI.localPosition;
		apPos.x = outsideLeft;
		apUI.localPosition = apPos;
		
		// The three slides run side by side and each lasts about one second, so waiting only on
		// the ActionPoint slide, which ends at x = 1.5, is enough before the state is restored.
		StartCoroutine(approachX(outsideLeft, inside, characterUI));
		StartCoroutine(approachX(outsideLeft, inside, fairyUI));
		yield return StartCoroutine(approachX(outsideLeft, inside+1.5f, apUI));
		GlobalVariable.state = statusBuffer;

	}

	public virtual void characterUINoAp()
	{
		GameObject characterUI = null;
		characterUI = (GameObject)Instantiate(Resources.Load("Prefab/Common/Character UI", typeof(GameObject)));
		
		// Only z changes, to -2 in world space; this panel is not slid in and no state lock is
		// taken.
		int moveZ = -2;
		var pos =  characterUI.transform.position;
		pos.z = moveZ;
		characterUI.transform.position = pos;
	}

	/// <summary>
	/// Same slide as mainUIPart, but for the ActionPoint UI alone.
	/// </summary>
	public virtual IEnumerator tutorialUI(stateType statusBuffer)
	{
		Transform apUI = null;
		
		float outsideLeft = -96;
		float inside = 0;
		
		//animation block controls
		GlobalVariable.state = stateType.LOCKED;
		
		apUI = ((GameObject)Instantiate(Resources.Load("Prefab/Common/ActionPoint UI", typeof(GameObject)))).transform;
		apUI.name = "ActionPoint UI";
		var apPos = apUI.localPosition;
		apPos.x = outsideLeft;
		apUI.localPosition = apPos;
		
		yield return StartCoroutine(approachX(outsideLeft, inside+1.5f, apUI));
		GlobalVariable.state = statusBuffer;

	}
	
	public virtual IEnumerator removeCharacterUI()
	{
		float inPos = 0;
		float outPos = -96;
		float percent = 0;
		
		// Each Find has to succeed because .transform is read at once; the checks inside the loop
		// cover panels destroyed while the slide runs.
		Transform apUI = GameObject.Find("ActionPoint UI").transform;
		Transform characterUI = GameObject.Find("Character UI").transform;
		Transform fairyUI = GameObject.Find("Fairy UI").transform;

		while(percent < 1)
		{
			// percent grows by the frame time, so the slide-out takes about one second; at 60 fps
			// it reaches 1 after about 60 frames.
			percent = Mathf.Clamp(percent+Time.deltaTime, 0, 1);
			
			if(apUI)
			{
				var apPos = apUI.localPosition;
				apPos.x = Move.easeInOutCubic(inPos, outPos, percent);
				apUI.localPosition = apPos;
			}
			if(characterUI)
			{
				var characterPos = characterUI.localPosition;
				characterPos.x = Move.easeInOutCubic(inPos, outPos, percent);
				characterUI.localPosition = characterPos;
			}
			if(fairyUI)
			{
				var fairyPos = fairyUI.localPosition;
				fairyPos.x = Move.easeInOutCubic(inPos, outPos, percent);
				fairyUI.localPosition = fairyPos;
			}

			
			yield return null;
		}

		// Destroys every MainUI-tagged object, including the three panels, only after the
		// slide-out has finished.
		removeUI(MainTag);//romove main UI
	}

	public virtual void townUI()
	{
		Instantiate(Resources.Load("Prefab/Town/Town"));
	}

	public virtual void removeTownUI()
	{
		removeUI(TownTag);
	}

	public virtual void removeEquipmentUI()
	{
		removeUI(EqTag);
	}

	public virtual void removeInfoUI()
	{
		removeUI(InfoTag);
	}
	
	public virtual void removeDialogTag()
	{
		removeUI(DialogTag);
	}

	public virtual void removeMailUI()
	{
		removeUI(MailTag);
	}
	
	public virtual void removeSystemUI()
	{
		removeUI(SystemTag);
	}

	public virtual void removeBazaarUI()
	{
		removeUI(BazaarTag);
	}

	/// <summary>
	/// Destroy is deferred to the end of the frame, so the objects can still be found during the
	/// current frame; an empty result does nothing.
	/// </summary>
	public virtual void removeUI(string tag)
	{
		GameObject[] tmp = null;
		tmp = GameObject.FindGameObjectsWithTag(tag);

		foreach (GameObject ui in tmp)
		{
			Destroy(ui);
		}
	}

	public virtual void adventureUI()
	{
	}

	public virtual void removeAdevertureUI()
	{
		removeUI(AdventureTag);
	}

	public virtual void removeTurnEggUI()
	{
		removeUI(TurnEggTag);
	}

	public virtual void removeWorldMap()
	{
		removeUI(WorldMapTag);
	}
	
	public virtual void removeTaskUI()
	{
		removeUI(TaskTag);
	}

	public virtual IEnumerator callBlackCurtain()
	{
		Transform blackCurtain = null;
		float percent = 0;
		
		// The name lets other code find the cover; alpha starts at 0 so the first frame shows
		// nothing.
		blackCurtain = ((GameObject)Instantiate(Resources.Load("Prefab/Town/Board Background Cover", typeof(GameObject)))).transform;
		blackCurtain.name = "Board Background Cover";
		var color = blackCurtain.GetComponent<MeshRenderer>().material.color;
		color.a = 0;
		blackCurtain.GetComponent<MeshRenderer>().material.color = color;
		
		while(percent < 1)
		{
			percent = Mathf.Clamp(percent+Time.deltaTime, 0, 1);
			
			if(blackCurtain)
			{
				var curtainColor = blackCurtain.GetComponent<MeshRenderer>().material.color;
				// The fade stops at 60% opacity, never fully opaque.
				curtainColor.a = Move.easeInOutCubic(0, 0.6f, percent);
				blackCurtain.GetComponent<MeshRenderer>().material.color = curtainColor;
				yield return null;
			}
			else
			{
				// If the cover is destroyed mid-fade, setting percent to 1 ends the loop without
				// another yield.
				percent = 1;
			}
		}
	}

	public virtual IEnumerator approachX(float start, float end, Transform t)
	{
		float percent = 0;

		while(percent < 1)
		{
			// The clamp makes the last step land exactly on end; the loop stops once about one
			// second of frame time has passed.
			percent = Mathf.Clamp(percent+Time.deltaTime, 0, 1);

			var pos = t.localPosition;
			pos.x = Move.easeInOutCubic(start, end, percent);
			t.localPosition = pos;

			yield return null;
		}
	}

	/// <summary>
	/// instance is set only here, to the first CallUI found in the scene.
	/// </summary>
	public virtual void Main () 
	{
		instance = GameObject.FindObjectOfType(typeof(CallUI)) as CallUI;
	}
}
