/*
 * A clickable town-map button that swaps between up and down textures, plays a confirm sound, and
 * on release runs an action chosen by buttonType. Most actions fade in a black curtain and spawn a
 * dialog prefab, but the main gate loads the world map and the pub refreshes player data before
 * opening the task screen. Start waits for the Town object's TownButtonControl, sets the texture,
 * tint and audio, then raises flag so Update begins polling. Update reacts only while canPress is
 * true, and TownButtonControl sets that flag.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

[Serializable]
[RequireComponent (typeof(MeshCollider))]
[RequireComponent (typeof(MeshRenderer))]
[RequireComponent (typeof(MeshFilter))]

public class TownButton : MonoBehaviour
{
	// external access variable
	public TownButtonType	buttonType;
	public Texture 			button_up;
	public Texture			button_down;
	public	bool			canPress;
	[NonSerialized]public static bool	canUse;
	
	// internal access variable
	private	bool			clickCheck;
	private TownButtonControl 	control;
	private Rect			bounds = new Rect(285, 250, 350, 100);
	private AudioSource 	audioController;		// 꼭 必要
	private AudioClip 		soundEffect;			// 꼭 必要
	/// <summary>
	/// Stays false until Start finishes setup, so Update ignores input while the control is still
	/// being looked up.
	/// </summary>
	private bool			flag;					// flag
	
	string none = "Texture/UI/Common/none";
	
    public IEnumerator Start() 
	{
		// set variables
		while(!control)
		{
			// Retries once per frame until the Town object yields its TownButtonControl.
			control		= GameObject.Find("Town").GetComponent<TownButtonControl>();
			yield return new WaitForEndOfFrame();
		}

		// Setting center keeps the size, and bounds.x and bounds.y are still the defaults here.
		// For example, (285, 250, 350, 100) gets center (765, 70), which gives (590, 20, 350, 100)
		// before scaling by GlobalVariable.scale.
		bounds.center = new Vector2(480 + bounds.x, 320 - bounds.y);
		bounds 	= new Rect(bounds.x * GlobalVariable.scale.x,
						bounds.y * GlobalVariable.scale.y,
						bounds.width * GlobalVariable.scale.x,
						bounds.height * GlobalVariable.scale.y);

		// initialize button
		renderer.material.mainTexture	= button_up;
		// Sets the tint from canPress: full white when pressable, half grey otherwise.
		buttonStateChange();							// set button's color - buttonStateChange();

		// find audioSource
		findAudioSource();								// find apudioSource fuction - findAudioSource();
		
		// set flag

		flag = true;
	}
	
	// Update is called once per frame
	public void Update () 
	{
		bool temp = true;
		
		if (!flag) return;
		
		if (canPress)
		{
		    Ray ray 	= Camera.main.ScreenPointToRay(Input.mousePosition);
		    RaycastHit hit = new RaycastHit();
			
		    // A press counts only when the mouse ray hits this collider within 20 units and
		    // GlobalVariable.state matches the button type. Types not listed here, such as none,
		    // never enter the down state.
		    if (collider.Raycast(ray, out hit, 20.0f) && Input.GetMouseButtonDown(0)) 
			{
				switch (buttonType)
				{
				case TownButtonType.returnTown: 
				case TownButtonType.friendList:	if (GlobalVariable.state == stateType.playerInfo) {hover();} break;
				case TownButtonType.fountain:
				case TownButtonType.home:
				case TownButtonType.library:
				case TownButtonType.mainGate:
				case TownButtonType.pub:
				case TownButtonType.shop:		if (GlobalVariable.state == stateType.townUI) {hover();} break;
				case TownButtonType.back:		if (GlobalVariable.state == stateType.dialog) {hover();} break;
				}
			}

			// temp is always true, so this tests clickCheck. The check below clears clickCheck as
			// soon as the pointer leaves the collider, so a click completes only when pressed and
			// released over the button.
			if (Input.GetMouseButtonUp(0) && clickCheck == temp) 
			{
				buttonUP();
				// Runs as a coroutine because the curtain fade and the data refresh span several
				// frames.
				StartCoroutine(callFunction());
			}
			
			if (!collider.Raycast(ray, out hit, 20.0f) && clickCheck == temp) {buttonUP();}
				
		}
	}
	
	/// <summary>
	/// Marks the button as held and shows button_down if one is assigned, otherwise the up texture
	/// stays.
	/// </summary>
	public void hover()
	{
		playSoundEffect();
		clickCheck 	= true;

		if (button_down)
		{
			renderer.material.mainTexture = button_down;		// change texture - button_down
		}
	}

	/// <summary>
	/// Dialog types await callDiglogBackground first, so the dialog appears once the curtain is
	/// fully opaque. friendList and returnTown do nothing here.
	/// </summary>
	public IEnumerator callFunction()
	{
		switch (buttonType)
		{
		case TownButtonType.friendList:		break;
		case TownButtonType.fountain:		yield return StartCoroutine(callDiglogBackground()); 
											// Renaming drops the "(Clone)" suffix that Instantiate
											// adds, so the dialog can be found by this exact name.
											Instantiate(Resources.Load("Prefab/Town/Dialog/TownDialog_System")).name = "TownDialog_System"; break;

		case TownButtonType.home:			yield return StartCoroutine(callDiglogBackground());
											Instantiate(Resources.Load("Prefab/Town/Dialog/TownDialog_Info")).name = "TownDialog_Info"; break;

		case TownButtonType.library:		yield return StartCoroutine(callDiglogBackground());
											Instantiate(Resources.Load("Prefab/Town/Dialog/TownDialog_Library")).name = "TownDialog_Library"; break;

		// Deletes the saved music time, shows the loading overlay, and switches to the World Map
		// scene.
		case TownButtonType.mainGate:		PlayerPrefs.DeleteKey(GlobalVariable.musicTimeKey);
											Instantiate(Resources.Load("Prefab/Common/Little NowLoading", typeof(GameObject)));
											Application.LoadLevel("World Map"); break;

		// The Town AudioSource is fetched first, and its playback time is stored under
		// musicTimeKey only after the task screen has been spawned.
		case TownButtonType.pub:			AudioSource music = GameObject.Find("Town").GetComponent<AudioSource>();
											yield return StartCoroutine(callDiglogBackground());
											yield return StartCoroutine(updatePlayerInfo());
											Instantiate(Resources.Load("Prefab/Town/Task")).name = "Task";
											GlobalVariable.state = stateType.taskUI;
											PlayerPrefs.SetFloat(GlobalVariable.musicTimeKey, music.time);
											CallUI.instance.removeTownUI(); break;

		case TownButtonType.shop:			yield return StartCoroutine(callDiglogBackground());
											Instantiate(Resources.Load("Prefab/Town/Dialog/TownDialog_Bazaar")).name = "TownDialog_Bazaar"; break;

		// Returns the state to townUI, rebuilds the main UI and re-enables every town button.
		case TownButtonType.back:			GlobalVariable.state = stateType.townUI;
											CallUI.instance.removeDialogTag();
											StartCoroutine( CallUI.instance.mainUI(GlobalVariable.state) );
											control.townButtonStateSetting(true); break;
		}
	}

	public void buttonUP()
	{
		clickCheck 				= false;
		renderer.material.mainTexture 		= button_up;
	}
	
	public void buttonStateChange()
	{
		if (canPress)
		   renderer.material.color	= new Color(1, 1, 1, 1);
		else
		   renderer.material.color 	= new Color(0.5f, 0.5f, 0.5f, 1);
	}

	/// <summary>
	/// Disables all town buttons, spawns the curtain at alpha 0, and raises its alpha with cubic
	/// easing. Because percent advances by Time.deltaTime, the fade lasts about one second; after
	/// 0.5 s percent is 0.5.
	/// </summary>
	public IEnumerator callDiglogBackground()
	{
		float 		percent			= 0;
		GameObject	blackCurtain 	= null;
		
		control.townButtonStateSetting(false);
		StartCoroutine( CallUI.instance.removeCharacterUI() );
		blackCurtain = (GameObject)Instantiate(Resources.Load("Prefab/Town/TownDialog_BlackCurtain", typeof(GameObject)));
		blackCurtain.name = "TownDialog_BlackCurtain";
		
		float 	alpha 	= 0;
		Color 	temp 	= blackCurtain.GetComponent<MeshRenderer>().material.color;

		temp.a = alpha;
		blackCurtain.GetComponent<MeshRenderer>().material.color = temp;

		while (percent < 1)
		{
			percent += Time.deltaTime;
			// Clamping makes the last frame write exactly the end alpha and lets the loop end.
			percent	= Mathf.Clamp(percent, 0, 1);

			float 	easeAlpha 	= Move.easeInOutCubic(0, 1, percent);
			Color 	checkColor	= blackCurtain.GetComponent<MeshRenderer>().material.color;

			checkColor.a	= easeAlpha;
			blackCurtain.GetComponent<MeshRenderer>().material.color = checkColor;
			
			yield return null;
		}
	}

	/// <summary>
	/// Reverses callDiglogBackground: it re-enables the buttons, fades the curtain it finds by name
	/// from 1 to 0, then destroys it.
	/// </summary>
	public IEnumerator removeDialogBackground()
	{
		float		percent			= 0;
		GameObject	blackCurtain	= null;
		
		control.townButtonStateSetting(true);
		blackCurtain = GameObject.Find("TownDialog_BlackCurtain");
		
		while (percent < 1)
		{
			percent += Time.deltaTime;
			percent	= Mathf.Clamp(percent, 0, 1);

			float	easeAlpha	= Move.easeInOutCubic(1, 0, percent);
			Color	temp		= blackCurtain.GetComponent<MeshRenderer>().material.color;

			temp.a	= easeAlpha;
			blackCurtain.GetComponent<MeshRenderer>().material.color = temp;
			
			yield return null;
		}
		
		Destroy(blackCurtain);
	}
	
	public void findAudioSource()
	{
		AudioListener audio;
		// The AudioSource is taken from whichever GameObject carries the scene's AudioListener.
		audio = (AudioListener)FindObjectOfType(typeof(AudioListener));
		audioController = audio.gameObject.GetComponent<AudioSource>();
		
		// Every named type loads the same confirm clip, while none leaves soundEffect null.
		switch (buttonType)
		{
			case TownButtonType.none:
			break;
			
			case TownButtonType.returnTown: 
			case TownButtonType.friendList:		
			case TownButtonType.fountain:
			case TownButtonType.home:
			case TownButtonType.library:
			case TownButtonType.mainGate:	
			case TownButtonType.pub:
			case TownButtonType.shop:			
			case TownButtonType.back:			
				soundEffect = (AudioClip)Resources.Load("Audio/SoundEffect/Button_Confirm", typeof(AudioClip));
			break;
			
			default:
				Debug.Log("no the type");
			break;
		}
	}
	
	public void playSoundEffect()
	{
		// Skips silently when the listener's object has no AudioSource.
		if (!audioController) return;
		
		audioController.clip = soundEffect;
		audioController.Play();
	}
	
	/// <summary>
	/// Reuses an existing UpdateData or adds one to this object, and reuses or creates the loading
	/// overlay. It then awaits the five updates in order and removes the overlay.
	/// </summary>
	public IEnumerator updatePlayerInfo()
	{
		UpdateData update = null;
		update = (UpdateData)FindObjectOfType(typeof(UpdateData));
		
		if (!update) update = gameObject.AddComponent<UpdateData>();
		
		GameObject nowLoading	= null;
		nowLoading	= GameObject.Find("Little NowLoading");

		if(!nowLoading) nowLoading = (GameObject)Instantiate(Resources.Load("Prefab/Common/Little NowLoading", typeof(GameObject)));
		// Renamed so that a later Find by this name locates it.
		nowLoading.name	= "Little NowLoading";
		
		yield return StartCoroutine(update.UpdateUserInfo(GlobalVariable.state));
		yield return StartCoroutine(update.UpdateAllProps(GlobalVariable.state));
		yield return StartCoroutine(update.UpdateAllFairy(GlobalVariable.state));
		yield return StartCoroutine(update.UpdateAllRings(GlobalVariable.state));
		yield return StartCoroutine(update.UpdateAllArmors(GlobalVariable.state));
		
		Destroy(nowLoading);
	}
}
