/*
 * Lets the player apply the selected backpack prop to one of up to three equipped fairies. Start
 * first slides "Board Camera" into place, then builds a "Prop Using Object_i" card for each
 * occupied slot, using the grid's selectionType to choose between the player and the battle
 * character. Only then does it set flag, so Update starts reading the mouse. A press on any
 * collider highlights it, and the following release runs callFunction unless the pointer has
 * dragged more than 20 pixels. Releasing on "Cancel" just closes the board; releasing on a card
 * uses the prop on that slot, moves the global state on, and destroys the Equipment object and
 * this board's root.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Board_UseOfProps : MonoBehaviour
{
	// Local variable
	private Unit_Generator info;
	
	/// <summary>
	/// Local positions of the cards for slots 0, 1 and 2, spaced 15.5 units apart along x.
	/// </summary>
	private Vector3[] pos = 
	{
		new Vector3(-13.2f, 1.1f, -1),
		new Vector3(2.3f, 1.1f, -1),
		new Vector3(17.8f, 1.1f, -1)
	};
	
	private Camera usingCamera;
	
	private string fairyTexturePath = "Texture/UI/Fairy/";
	
	private bool flag, clickCheck, oneTime = true;
	
	private Vector3 mousePos, bufferMousePos;
	
	private Transform bufferUnitSensing;
	
	private AudioSource audioController;
	
	private AudioClip soundEffect;
	
	// Use for initialization
	public virtual IEnumerator Start()
	{
		// Run the transition
		yield return StartCoroutine(Transitions());
		
		info = GameObject.Find("Grid Window").GetComponent<Unit_Generator>();
		usingCamera = GameObject.Find("Board Camera").GetComponent<Camera>();
        
		// props and props_view act on the map player, props_fighting on the battle character,
		// which decides the overload of createUsingObject.
		switch(info.selectionType)
		{
			case SelectionGridType.props:
			case SelectionGridType.props_view:
				createUsingObject(info.player);
				break;
			case SelectionGridType.props_fighting:
				createUsingObject(info.character);
				break;
		}
		
		flag = true;

		findAudioSource();
		soundEffect = Resources.Load("Audio/SoundEffect/Button_Confirm", typeof(AudioClip)) as AudioClip;
	}
	
	// Update is called once per frame
	public virtual void Update()
	{
		if(flag)
		{
			mousePos = Input.mousePosition;
			Ray ray = usingCamera.ScreenPointToRay(mousePos);
			RaycastHit hit = new RaycastHit();
			// Any collider hit counts as a press here, and a press on nothing does not close the
			// board.
			if (Physics.Raycast(ray, out hit) && Input.GetMouseButtonDown(0) && GlobalVariable.state == stateType.boardView)
			{
				oneTime = false;
				bufferUnitSensing = hit.transform;
				clickCheck = true;
				bufferMousePos = mousePos;
				hover();
			}
			// buttonUP restores the normal texture before callFunction may destroy the board.
			if(Input.GetMouseButtonUp(0) && clickCheck == true)
			{
				buttonUP();
				callFunction();
			}
			if(Vector3.Distance(bufferMousePos, mousePos) > 20 && !oneTime)
			{
				oneTime = true;
				clickCheck = false;
				buttonUPNothing();
			}
		}
	}
	
	// Function of hover
	public virtual void hover()
	{
		// Highlights the pressed object and picks the click sound: Cancel gets its hover texture
		// and the cancel clip, anything else a white texture and the confirm clip.
		switch(bufferUnitSensing.name)
		{
			case "Cancel":
				soundEffect = Resources.Load("Audio/SoundEffect/Button_Cancel", typeof(AudioClip)) as AudioClip;
				bufferUnitSensing.renderer.material.mainTexture = Resources.Load("Texture/UI/Common/Button/cancel_hover", typeof(Texture)) as Texture;
				break;
			default:
				soundEffect = Resources.Load("Audio/SoundEffect/Button_Confirm", typeof(AudioClip)) as AudioClip;
				bufferUnitSensing.renderer.material.mainTexture = Resources.Load("Texture/UI/Common/128_white", typeof(Texture)) as Texture;
				break;			
		}
		
		playSoundEffect();
	}
	
	// Function of button up
	public virtual void buttonUP()
	{
		buttonUPNothing();
	}
	
	// Function of button up on nothing
	public virtual void buttonUPNothing()
	{
		// Undoes hover: Cancel goes back to its normal texture, anything else to the blank none
		// texture.
		switch(bufferUnitSensing.name)
		{
			case "Cancel":
				bufferUnitSensing.renderer.material.mainTexture = Resources.Load("Texture/UI/Common/Button/cancel", typeof(Texture)) as Texture;
				break;
			default:
				if(bufferUnitSensing)
					bufferUnitSensing.renderer.material.mainTexture = Resources.Load("Texture/UI/Common/none", typeof(Texture)) as Texture;
				break;
		}
	}
	
	// Function of buutton using
	public virtual void callFunction()
	{
		switch(bufferUnitSensing.name)
		{
			case "Cancel":
				GlobalVariable.state = stateType.boardSkill;
				Destroy(transform.root.gameObject);
				break;
			default:
				usingProp();
				// After the prop is used, the next state follows where the board was opened from:
				// the map gets its GUI back, a battle leaves the state untouched, and the view
				// mode returns to view.
				switch(info.selectionType)
				{
					case SelectionGridType.props:
						GameObject.Find("Map").GetComponent<Map>().GuiOnOff = true;
						GlobalVariable.state = stateType.map;
						break;
					case SelectionGridType.props_fighting:
						break;
					case SelectionGridType.props_view:
						GlobalVariable.state = stateType.view;
						break;
				}

				Destroy(GameObject.Find("Equipment"));
				Destroy(transform.root.gameObject);
				break;
		}
	}
	
	public virtual void usingProp()
	{
		string[] name;
		int value;
		// The card's parent is named "Prop Using Object_i", so splitting on '_' turns "Prop Using
		// Object_2" into ["Prop Using Object", "2"], and 2 is the fairy slot.
		name = bufferUnitSensing.parent.name.Split(new char[] { '_' });
		value = int.Parse(name[1]);
		switch(info.selectionType)
		{
			case SelectionGridType.props:
				// The prop at the grid's current index is applied to that slot of the player or
				// character.
				info.backpack[info.currectIndex].use(info.player, value);
				break;
			case SelectionGridType.props_fighting:
				info.backpack[info.currectIndex].use(info.character, value);
				break;
			case SelectionGridType.props_view:
				info.backpack[info.currectIndex].use(info.player, value);
				break;
			default:
				Debug.Log(info.selectionType + " is not the prop type");
				break;
		}
		StartCoroutine(info.updatePorp());
	}
	
	public virtual void createUsingObject(Figure player)
	{
		GameObject useObj;
		// Slots with no equipped fairy ("0" or an empty id) get no card, so card indices can have
		// gaps.
		for(int i = 0; i < 3; i++)
		{
			if(player.eqElf[i] == "0" || string.IsNullOrEmpty(player.eqElf[i]))
			{
				continue;
			}
			useObj = Instantiate(Resources.Load("Prefab/Common/Prop Using Object", typeof(GameObject))) as GameObject;
			// The _i suffix is what usingProp later parses to find the slot.
			useObj.name = "Prop Using Object_" + i;
			useObj.transform.parent = transform;
			useObj.transform.localPosition = pos[i];
			// The card's fairy data is chosen by selectionType rather than by the player argument.
			switch(info.selectionType)
			{
				case SelectionGridType.props:
					setPropUsingObject(useObj.transform, info.player.getEqFairy(i).getFightingData());
					break;
				case SelectionGridType.props_fighting:
					setPropUsingObject(useObj.transform, info.character.Fairy[i]);
					break;
				case SelectionGridType.props_view:
					setPropUsingObject(useObj.transform, info.player.getEqFairy(i).getFightingData());
					break;
			}
		}
	}
	
	public virtual void createUsingObject(CharacterData player)
	{
		GameObject useObj;
		for(int i = 0; i < 3; i++)
		{
			// In this overload an empty slot is one whose fairy id is 0.
			if(player.Fairy[i].id == 0)
			{
				continue;
			}
			useObj = Instantiate(Resources.Load("Prefab/Common/Prop Using Object", typeof(GameObject))) as GameObject;
			useObj.name = "Prop Using Object_" + i;
			useObj.transform.parent = transform;
			useObj.transform.localPosition = pos[i];
			switch(info.selectionType)
			{
				case SelectionGridType.props:
					setPropUsingObject(useObj.transform, info.player.getEqFairy(i).getFightingData());
					break;
				case SelectionGridType.props_fighting:
					setPropUsingObject(useObj.transform, info.character.Fairy[i]);
					break;
				case SelectionGridType.props_view:
					setPropUsingObject(useObj.transform, info.player.getEqFairy(i).getFightingData());
					break;
			}
		}
	}
	
	public virtual void setPropUsingObject(Transform obj, FairyData elf)
	{
		string value;
		// GetComponentsInChildren also returns obj itself, which the name check skips; each
		// remaining child is filled in according to its name.
		Transform[] childTrans = obj.GetComponentsInChildren<Transform>();
		foreach(Transform bufferTrans in childTrans)
		{
			if(bufferTrans.name == obj.name)
				continue;
			switch(bufferTrans.name)
			{
				case "Attribute":
					if(elf.atkElement == elements.none)
						bufferTrans.renderer.material.mainTexture = Resources.Load("Texture/UI/Common/none", typeof(Texture)) as Texture;
					else
						bufferTrans.renderer.material.mainTexture = Resources.Load("Texture/UI/Common/attribute_" + elf.atkElement, typeof(Texture)) as Texture;
					break;
				case "Base_Texture":
					// Fairies at or above matureLevel use the "b" portrait, younger ones the "a"
					// portrait.
					if(elf.level >= elf.matureLevel)
						bufferTrans.renderer.material.mainTexture = Resources.Load(fairyTexturePath + "eq_fairy_" + elf.id + "b_192", typeof(Texture)) as Texture;
					else
						bufferTrans.renderer.material.mainTexture = Resources.Load(fairyTexturePath + "eq_fairy_" + elf.id + "a_192", typeof(Texture)) as Texture;
					break;
				case "Frame":
				case "Icon":
					continue;
				case "Mp":
					// Shows current over maximum MP, for example 30/50.
					value = elf.mp + "/" + elf.mpMax;
					bufferTrans.GetComponent<TextMesh>().text = value;
					break;
				case "Sensing Area":
					continue;
				// Children whose names are not listed here are only logged.
				default:
					Debug.Log(bufferTrans.name + " is not existence.");
					break;
			}
		}
	}
	
	public virtual IEnumerator Transitions()
	{
		GameObject moveObj;
		moveObj = GameObject.Find("Board Camera");
		float speed = 200;
		// Moves the camera right at 200 units per second, clamped to [-72, 0], one step per frame
		// until x reaches 0; from -72 this takes about 0.36 seconds, and at x 0 or more it ends at
		// once.
		while(moveObj.transform.localPosition.x < 0)
		{
			Vector3 position = moveObj.transform.localPosition;
			position.x = Mathf.Clamp(moveObj.transform.localPosition.x + Time.deltaTime * speed, -72, 0);
			moveObj.transform.localPosition = position;
			yield return null;
		}
	}

	// Touch for sound control
	public virtual void findAudioSource()
	{
		// Click sounds play on the AudioSource attached to the scene's AudioListener object;
		// playSoundEffect skips playback when there is none.
		AudioListener listener;
		listener = FindObjectOfType(typeof(AudioListener)) as AudioListener;
		audioController = listener.gameObject.GetComponent<AudioSource>();
	}
	
	public virtual void playSoundEffect()
	{
		if(!audioController)
			return;
		audioController.clip = soundEffect;
		audioController.Play();
	}
}
