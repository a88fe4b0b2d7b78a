/*
 * Turns a mesh with a collider into a clickable on-screen button whose ButtonType picks both when
 * it reacts and what it does. Each frame Update re-tints the button when canPress changes, casts a
 * ray from the mouse, and on a press over the mesh plays a sound and shows the hover texture.
 * Releasing the mouse then runs callFunction, which dispatches on buttonType to scene objects
 * found by name, such as the Grid Window's Unit_Generator, the Map and the World Map. Whether a
 * press registers mostly depends on the shared GlobalVariable.state, which many actions also
 * change, so screens pass control to each other through it. Start sets up the camera, shader,
 * audio clip and tint baseline that Update relies on.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The required components give the button its mesh, a MeshCollider for the mouse raycast, and an
/// UpdateData that dataUpdate uses.
/// </summary>
[System.Serializable]
[RequireComponent (typeof (MeshRenderer))]
[RequireComponent (typeof (MeshFilter))]
[RequireComponent (typeof (UpdateData))]
[RequireComponent (typeof (MeshCollider))]
public class ButtonFunction : MonoBehaviour {
	/// <summary>
	/// Decides both which GlobalVariable.state lets a press register in Update and which action
	/// callFunction runs; backWorldMap rewrites it at run time.
	/// </summary>
	public ButtonType	buttonType;
	/// <summary>
	/// Camera the mouse ray is cast from; Start falls back to Camera.main, and with neither set
	/// Update skips all input handling.
	/// </summary>
	public Camera		usingCamera;
	/// <summary>
	/// Textures swapped by buttonUP and hover; when button_hover is unset neither swap happens, so
	/// the mesh keeps whatever texture it had.
	/// </summary>
	public Texture		button_up;
	public Texture		button_hover;
	/// <summary>
	/// Gates input in Update; several button types recompute it every frame from the Map, so a
	/// value set from outside only sticks for types without that logic.
	/// </summary>
	public bool			canPress = true;
	/// <summary>
	/// Last canPress value whose tint was applied, so buttonStateChange only recolours when the
	/// value changes.
	/// </summary>
	private bool		canPressBuffer;
	/// <summary>
	/// True until the first Update of a map-dependent button, which then looks up and caches the
	/// object named "Map".
	/// </summary>
	private bool		oneTime = true;
	private Map			map;
	private UpdateData	updateData;
	/// <summary>
	/// Set by hover on a press over the button; a later mouse release runs callFunction only while
	/// it is still set, and buttonUP clears it.
	/// </summary>
	private bool		clickCheck;
	/// <summary>
	/// Set by move; the next time the button becomes unpressable its alpha drops to 0 once, hiding
	/// it instead of only greying it.
	/// </summary>
	private bool		alphaFlag;
	/// <summary>
	/// Shared AudioSource and the clip picked by findAudioSource; hover plays the clip through it.
	/// </summary>
	private AudioSource		audioController;
	private AudioClip		soundEffect;
	private stateType		bufferState;
	
	// Use this for initialization
	public virtual void Start () {
		if (!usingCamera)				usingCamera = Camera.main;
		renderer.material.shader = Shader.Find ("UserCustom/Unlit_Transparent_with_Color");
		updateData = gameObject.GetComponent (typeof (UpdateData)) as UpdateData;
		if (!updateData)				updateData = gameObject.AddComponent (typeof(UpdateData)) as UpdateData;
		buttonUP ();
		findAudioSource ();
		buttonStateInit ();
	}
	
	// Update is called once per frame
	public virtual void Update () {
		// Runs before the input checks, so a canPress change made by the previous frame's switch
		// below is shown before this frame's input is read.
		buttonStateChange ();
		if (canPress && usingCamera) {
			var ray = usingCamera.ScreenPointToRay (Input.mousePosition);
			var hit = new RaycastHit ();
			
			//when contact
			if (collider.Raycast (ray, out hit, 20f) && Input.GetMouseButtonDown (0)) {
				switch (buttonType) {
				case ButtonType.cancelEquipment:
				{	
					if (GlobalVariable.state == stateType.equipment)
						hover ();
					break;
				}
				case ButtonType.checkEquipment:
				{	
					if (GlobalVariable.state == stateType.equipment)
						hover ();
					break;
				}
				case ButtonType.armorEquipment:
				case ButtonType.ringEquipment:
				case ButtonType.fairy_1_Equipment:
				case ButtonType.fairy_2_Equipment:
				case ButtonType.fairy_3_Equipment:
				{	
					if (GlobalVariable.state == stateType.equD)
						hover ();
					break;
				}
				case ButtonType.worldMapToTown:
				{	
					if (GlobalVariable.state == stateType.worldMap)
						hover ();
					break;
				}
				case ButtonType.zoneToTown:
				case ButtonType.openBackpack:
				case ButtonType.forward:
				case ButtonType.arrow_left:
				case ButtonType.arrow_forward:
				case ButtonType.arrow_right:
				case ButtonType.selectZoneToWorldMap:
				case ButtonType.zoneIntroduction_adventure:
				case ButtonType.zoneIntroduction_cancel:
				{	
					hover ();
					break;
				}
				case ButtonType.propsCheckUse:
				case ButtonType.propsCancel:
				case ButtonType.characterInfo_Skill:
				case ButtonType.information_Equipment:
				case ButtonType.open_fairy_comboSkill:
				case ButtonType.close_fairy_comboSkill:
				case ButtonType.removeEquipment:
				case ButtonType.open_sort_fairy:
				case ButtonType.open_sort_eq:
				case ButtonType.open_sort_props:
				{	
					if (GlobalVariable.state == stateType.equipment)
						hover ();
					break;
				}
				case ButtonType.information_confirm:
				case ButtonType.check_sort_fairy:
				case ButtonType.check_sort_eq:
				case ButtonType.check_sort_props:
				{	
					if (GlobalVariable.state == stateType.board)
						hover ();
					break;
				}
				case ButtonType.mailBox_backTown:
				case ButtonType.open_mailBox_filter:
				{
					if (GlobalVariable.state == stateType.mailBox)
						hover ();
					break;
				}
				case ButtonType.close_mailBox_detail:
				case ButtonType.mailBox_get:
				case ButtonType.mailBox_delete:
				case ButtonType.check_mailBox_filter:
				case ButtonType.mailBox_warming:
				{
					if (GlobalVariable.state == stateType.mailFilter)
						hover ();
					break;
				}
				}
			}
			// Checked before the miss test below, so a release in the same frame the pointer
			// leaves still fires, while leaving in an earlier frame has already cleared
			// clickCheck.
			if (Input.GetMouseButtonUp (0) && clickCheck == true)			callFunction ();
			//when doesn't contact
			if (!collider.Raycast (ray, out hit, 20f) && clickCheck == true)	buttonUP ();
		}
		// Runs whether or not the button is pressable, because this is what turns canPress back on
		// for the map buttons.
		switch (buttonType) {
		case ButtonType.forward:
		case ButtonType.openBackpack:
		{	
			// Forward is disabled when the player's AP is below the map's move cost, unless the
			// map is in its show-time phase, and alpha is forced to 1 so it shows greyed rather
			// than hidden. The oneTime test keeps map from being read before it is cached.
			// Example: AP 2 with costAp 3 gives canPress false on every frame.
			if (buttonType == ButtonType.forward && !oneTime && GlobalVariable.player.getAp () < map.costAp && !map.isShowTime) {
				canPress = false;
				Color forwardColor = renderer.material.color;
				forwardColor.a = 1;
				renderer.material.color = forwardColor;
				break;
			}
			if (oneTime == true) {
				map = GameObject.Find ("Map").GetComponent<Map> ();
				oneTime = false;
			} else {
				// In the nonGui state both forward and backpack stay disabled, whatever the map's
				// GUI flag says.
				if (GlobalVariable.state == stateType.nonGui) {
					canPress = false;
					return;
				}
				// Otherwise the button follows the map's GUI flag, and re-enabling also restores
				// alpha 1, undoing a hide done through alphaFlag.
				if (map.GuiOnOff == true) {
					canPress = true;
					Color color = renderer.material.color;
					color.a = 1;
					renderer.material.color = color;
				} else canPress = false;
			}
			break;
		}
		case ButtonType.arrow_left:
		case ButtonType.arrow_forward:
		case ButtonType.arrow_right:
		{	// for showing.
			// Arrow buttons only cache the Map here and leave canPress as it is; callFunction
			// needs map to pass the chosen direction.
			if (oneTime == true) {
				map = GameObject.Find ("Map").GetComponent<Map> ();
				oneTime = false;
			}	break;
		}
		case ButtonType.zoneToTown:
		{	
			if (oneTime == true) {
                map = GameObject.Find ("Map").GetComponent<Map> ();
				oneTime = false;
			} else {
				// Zone-to-town stays usable while the map GUI is on or while an object named "Path
				// Selected" exists.
				if (map.GuiOnOff == true || GameObject.Find ("Path Selected")) {
					canPress = true;
					Color color = renderer.material.color;
					color.a = 1;
					renderer.material.color = color;
				} else canPress = false;
			}	break;
		}
		}
	}
	
	//============================
	// NAME :
    // DESC : when hover 
	//	* \return
    //============================
	public virtual void hover () {
		// Plays the sound before arming clickCheck; the hover texture is shown only if one is
		// assigned.
		playSoundEffect ();
		clickCheck = true;
		if (button_hover)	renderer.material.mainTexture = button_hover;
	}
	/// <summary>
	/// Runs the action for buttonType on mouse release, then always calls buttonUP, so clickCheck
	/// is cleared and one press runs the action once; types with no case still get that reset.
	/// </summary>
	public virtual void callFunction () {
		
		switch (buttonType) {
		case ButtonType.cancelEquipment:
		{
			CallUI.instance.removeEquipmentUI ();
			GlobalVariable.state = stateType.equD;
			Resources.UnloadUnusedAssets ();
			break;
		}
		case ButtonType.checkEquipment:
		{	
			checkEq ();
			// checkEq applies the equipment change at once; dataUpdate then reloads user and fairy
			// data and returns to the equD state.
			StartCoroutine(dataUpdate());
			break;
		}
		case ButtonType.armorEquipment:
		{
			// Each equipment slot opens the same prefab and then tells the Grid Window which slot
			// to list, so this relies on an object named Grid Window existing right after the
			// prefab is created.
			Instantiate (Resources.Load ("Prefab/Town/Equipment"));
			GameObject.Find ("Grid Window").GetComponent<Unit_Generator> ().selectionType = SelectionGridType.armor;
			break;
		}
		case ButtonType.ringEquipment:
		{
			Instantiate (Resources.Load ("Prefab/Town/Equipment"));
			GameObject.Find ("Grid Window").GetComponent<Unit_Generator> ().selectionType = SelectionGridType.ring;
			break;
		}
		case ButtonType.fairy_1_Equipment:
		{
			Instantiate (Resources.Load ("Prefab/Town/Equipment"));
			GameObject.Find ("Grid Window").GetComponent<Unit_Generator> ().selectionType = SelectionGridType.fairy_1;
			break;
		}
		case ButtonType.fairy_2_Equipment:
		{
			Instantiate (Resources.Load ("Prefab/Town/Equipment"));
			GameObject.Find ("Grid Window").GetComponent<Unit_Generator> ().selectionType = SelectionGridType.fairy_2;
			break;
		}
		case ButtonType.fairy_3_Equipment:
		{
			Instantiate (Resources.Load ("Prefab/Town/Equipment"));
			GameObject.Find ("Grid Window").GetComponent<Unit_Generator> ().selectionType = SelectionGridType.fairy_3;
			break;
		}
		case ButtonType.worldMapToTown:
		{
			Application.LoadLevel ("Town");
			break;
		}
		case ButtonType.propsCheckUse:
		{	
			propsUse ();
			Resources.UnloadUnusedAssets ();
			break;
		}
		case ButtonType.propsCancel:
		{			
			propsCancel ();
			Resources.UnloadUnusedAssets ();
			break;
		}
		case ButtonType.zoneToTown:
		{
			backTown ();
			break;
		}
		case ButtonType.openBackpack:
		{	
			openBackpack ();
			break;
		}
		case ButtonType.forward:
		{
			move ();
			break;
		}
		case ButtonType.arrow_left:
		{
			// Directions reach the Map as the strings "left", "forward" and "right".
			map.selectPath ("left");
			break;
		}
		case ButtonType.arrow_forward:
		{
			map.selectPath ("forward");
			break;
		}
		case ButtonType.arrow_right:
		{
			map.selectPath ("right");
			break;
		}
		case ButtonType.selectZoneToWorldMap:
		{
			backWorldMap ();
			break;
		}
		case ButtonType.zoneIntroduction_adventure:
		{
			StartCoroutine (enterZoneSelection ());
			break;
		}
		case ButtonType.zoneIntroduction_cancel:
		{
			StartCoroutine (cancelZoneSelection ());
			break;
		}
		case ButtonType.characterInfo_Skill:
		{
			openSkillOption ();
			break;
		}
		case ButtonType.information_confirm:
		{
			closeInformationBoard ();
			break;
		}
		case ButtonType.information_Equipment:
		{
			openInformationBoard ();
			break;
		}
		case ButtonType.open_fairy_comboSkill:
		{
			openFairyComboSkillBoard ();
			break;
		}
		case ButtonType.close_fairy_comboSkill:
		{	
			closeFairyComboSkillBoard ();
			break;
		}
		case ButtonType.removeEquipment:
		{
			removeEq ();
			StartCoroutine(dataUpdate());
			break;
		}
		case ButtonType.open_sort_fairy:
		{
			openSort ("Prefab/Common/Sort Fairy");
			break;
		}
		case ButtonType.check_sort_fairy:
		{
			checkSort ();
			break;
		}
		case ButtonType.open_sort_eq:
		{
			openSort ("Prefab/Common/Sort Eq");
			break;
		}
		case ButtonType.check_sort_eq:
		{	
			checkSort ();
			break;
		}
		case ButtonType.open_sort_props:
		{	
			openSort ("Prefab/Common/Sort Props");
			break;
		}
		case ButtonType.check_sort_props:
		{	
			checkSort ();
			break;
		}
		case ButtonType.close_mailBox_detail:
		{	
			closeMailBoxDetail ();
			break;
		}
		case ButtonType.mailBox_get:
		{	
			mailBoxGet ();
			break;
		}
		case ButtonType.mailBox_delete:
		{	
			mailBoxDelete ();
			break;
		}
		case ButtonType.mailBox_backTown:
		{	
			mailBoxBackTown ();
			break;
		}
		case ButtonType.open_mailBox_filter:
		{	
			openMailFilter ();
			break;
		}
		case ButtonType.check_mailBox_filter:
		{	
			checkMailFilter ();
			break;
		}
		case ButtonType.mailBox_warming:
		{
			callWarmingWindow ();
			break;
		}
		}
		buttonUP ();
	}
	public virtual void checkEq () {
		Unit_Generator unit_Generator = null;
		unit_Generator = GameObject.Find ("Grid Window").GetComponent<Unit_Generator> ();
		unit_Generator.checkEquipment ();
	}
	/// <summary>
	/// Clears the armed press and restores the up texture; the check is on button_hover, so a
	/// button with no hover texture never has its texture replaced.
	/// </summary>
	public virtual void buttonUP () {
		clickCheck = false;
		if (button_hover)		renderer.material.mainTexture = button_up;
	}
	/// <summary>
	/// Example: canPress goes from true to false after move set alphaFlag, so the colour becomes
	/// (0.5, 0.5, 0.5, 0) and alphaFlag clears. If canPress later returns to true, the RGB goes
	/// back to white but alpha stays 0 unless the Update switch resets it.
	/// </summary>
	public virtual void buttonStateChange () {
		if (canPressBuffer != canPress) {
			canPressBuffer = canPress;
			if (canPress) {
				renderer.material.color = new Color (1, 1, 1, renderer.material.color.a);
			} else {
				renderer.material.color = new Color (0.5f, 0.5f, 0.5f, renderer.material.color.a);
				if (alphaFlag == true) {
					Color color = renderer.material.color;
					color.a = 0;
					renderer.material.color = color;
					alphaFlag = false;
				}
			}
		}
	}
	/// <summary>
	/// Applies the same tinting as buttonStateChange, but unconditionally, and seeds canPressBuffer
	/// so the first Update does not repaint.
	/// </summary>
	public virtual void buttonStateInit () {
		canPressBuffer = canPress;
		if (canPress) {
			renderer.material.color = new Color (1, 1, 1, renderer.material.color.a);
		} else {
			renderer.material.color = new Color (0.5f, 0.5f, 0.5f, renderer.material.color.a);
			if (alphaFlag == true) {
				Color color = renderer.material.color;
				color.a = 0;
				renderer.material.color = color;
				alphaFlag = false;
			}
		}
	}
	public virtual void propsUse () {
		Unit_Generator unit_Generator = null;
		unit_Generator = GameObject.Find ("Grid Window").GetComponent<Unit_Generator> ();
		unit_Generator.propsUse ();
	}
	/// <summary>
	/// Returns to the screen the props grid was opened from: a props grid goes back to the map with
	/// its GUI turned on, and a props_view grid goes back to town; other selection types keep the
	/// current state. The equipment UI is removed in every case.
	/// </summary>
	public virtual void propsCancel () {
		Unit_Generator unit_Generator = null;
		unit_Generator = GameObject.Find ("Grid Window").GetComponent<Unit_Generator> ();
		if (unit_Generator.selectionType == SelectionGridType.props) {
			GameObject.Find ("Map").GetComponent<Map> ().GuiOnOff = true;
			GlobalVariable.state = stateType.map;
		} else if (unit_Generator.selectionType == SelectionGridType.props_view)	GlobalVariable.state = stateType.town;
		CallUI.instance.removeEquipmentUI ();
	}
	public virtual void backTown () {
		map.returnTown ();
	}
	public virtual void openBackpack () {
		StartCoroutine (map.openBackpack ());
	}
	/// <summary>
	/// alphaFlag makes this forward button vanish rather than grey out the next time Update
	/// disables it.
	/// </summary>
	public virtual void move () {
		map.move ();
		alphaFlag = true;
	}
	/// <summary>
	/// Turns this button into a world-map-to-town button with the back-town textures, clears all
	/// objects tagged ZoneSelection, lets the world map select zones again and restores the slider,
	/// then queues its own object for destruction.
	/// </summary>
	public virtual void backWorldMap () {
		WorldMap worldMap = null;
		worldMap = GameObject.Find ("World Map").GetComponent<WorldMap> ();
		buttonType = ButtonType.worldMapToTown;
		button_up = Resources.Load ("Texture/WorldMap/back_town", typeof(Texture)) as Texture;
		button_hover = Resources.Load ("Texture/WorldMap/back_town_hover", typeof(Texture)) as Texture;
		buttonUP ();
		foreach (GameObject zone in GameObject.FindGameObjectsWithTag("ZoneSelection"))
			Destroy (zone);
		Resources.UnloadUnusedAssets ();
		worldMap.isSelectZone = false;
		((WorldMapSlider)FindObjectOfType (typeof(WorldMapSlider))).recover ();
		Destroy (gameObject);
	}
	/// <summary>
	/// Zone Selection and the back button are created only if absent, and they are renamed so these
	/// name lookups find them later. Both adventure buttons are disabled before the camera move so
	/// neither can be pressed mid-transition, and the introduction panel objects are destroyed only
	/// after camerTransitions finishes.
	/// </summary>
	public virtual IEnumerator enterZoneSelection () {
		WorldMap worldMap = null;
		worldMap = GameObject.Find ("World Map").GetComponent<WorldMap> ();
		worldMap.isSelectZone = true;
		if (!GameObject.Find ("Zone Selection"))		
			((GameObject)Instantiate (Resources.Load ("Prefab/WorldMap/Zone Selection", typeof(GameObject)))).name = "Zone Selection";
		if (!GameObject.Find ("World Map Back Button"))		
			((GameObject)Instantiate (Resources.Load ("Prefab/WorldMap/World Map Back Button", typeof(GameObject)))).name = "World Map Back Button";
		worldMap.zoneButtonLocked = false;
		GameObject cancelButton = GameObject.Find ("World Map Adventure Cancel");
		if (cancelButton)	cancelButton.GetComponent<ButtonFunction> ().canPress = false;
		canPress = false;
		yield return StartCoroutine (camerTransitions ());
		Destroy (GameObject.Find ("Zone Introduction"));
		Destroy (GameObject.Find ("World Map Adventure Cancel"));
		Destroy (GameObject.Find ("World Map Adventure Check"));
		Destroy (GameObject.Find ("Shadow"));
	}
	/// <summary>
	/// percent grows by frame time, so the move lasts about one second at any frame rate, for
	/// example about 60 frames at 60 fps. The second camera pans 16 units right and 7 down and
	/// zooms to orthographic size 32, while any of the four panel objects that exist fade from
	/// alpha 1 to 0 on the same curve; missing ones are skipped.
	/// </summary>
	public virtual IEnumerator camerTransitions () {
		GameObject cancel = null;
		GameObject check = null;
		GameObject introduction = null;
		GameObject shadow = null;
		Camera secondCamera = null;
		Vector3 startPos = new Vector3 ();
		Vector3 endPos = new Vector3 ();
		float startOrthographicSize = new float ();
		float endOrthographicSize = 32;
		float percent = 0;
		
		secondCamera = GameObject.Find ("Second Camera").GetComponent<Camera> ();
		cancel = GameObject.Find ("World Map Adventure Cancel");
		check = GameObject.Find ("World Map Adventure Check");
		introduction = GameObject.Find ("Zone Introduction");
		shadow = GameObject.Find ("Shadow");

		startPos = secondCamera.transform.position;
		endPos = new Vector3 (secondCamera.transform.position.x + 16, secondCamera.transform.position.y - 7, secondCamera.transform.position.z);
		startOrthographicSize = secondCamera.orthographicSize;
		
		while (percent < 1) {
			percent += Time.deltaTime;
			secondCamera.transform.position = Move.universal (startPos, endPos, percent, Move.easeInOutCubic);
			secondCamera.orthographicSize = Move.universal (startOrthographicSize, endOrthographicSize, percent, Move.easeInOutCubic);
			if (cancel) {
				Color cancelColor = cancel.renderer.material.color;
				cancelColor.a = Move.universal (1f, 0f, percent, Move.easeInOutCubic);
				cancel.renderer.material.color = cancelColor;
			}
			if (check) {
				Color checkColor = check.renderer.material.color;
				checkColor.a = Move.universal (1f, 0f, percent, Move.easeInOutCubic);
				check.renderer.material.color = checkColor;
			}
			if (shadow) {
				Color shadowColor = shadow.renderer.material.color;
				shadowColor.a = Move.universal (1f, 0f, percent, Move.easeInOutCubic);
				shadow.renderer.material.color = shadowColor;
			}
			if (introduction) {
				Color introductionColor = introduction.renderer.material.color;
				introductionColor.a = Move.universal (1f, 0f, percent, Move.easeInOutCubic);
				introduction.renderer.material.color = introductionColor;
				// Once the transition is past 60%, the introduction's name, description and
				// recommendation texts are emptied.
				if (percent > 0.6f) {
												introduction.GetComponent<ZoneIntroduction> ().mapName = string.Empty;
												introduction.GetComponent<ZoneIntroduction> ().mapDescription = string.Empty;
												introduction.GetComponent<ZoneIntroduction> ().mapRecommend = string.Empty;
				}
			}
			yield return null;
		}
	}
	/// <summary>
	/// When zone selection is not locked, it resets the chosen adventure map to -1, disables both
	/// adventure buttons, waits for the camera to return and then removes the panel; the shadow
	/// goes at once instead of fading. Zone buttons are unlocked and the slider restored even when
	/// selection was locked.
	/// </summary>
	public virtual IEnumerator cancelZoneSelection () {
		WorldMap worldMap = null;
		
		worldMap = GameObject.Find ("World Map").GetComponent<WorldMap> ();	
		if (!worldMap.selectZoneLocked) {
			Destroy (GameObject.Find ("Shadow"));
			GlobalVariable.player.adventureMap = -1;
			worldMap.isSelectZone = false;
			GameObject.Find ("World Map Adventure Check").GetComponent<ButtonFunction> ().canPress = false;
			canPress = false;
			yield return StartCoroutine (recoverCamera ());
			Destroy (GameObject.Find ("Zone Introduction"));
			Destroy (GameObject.Find ("World Map Adventure Cancel"));
			Destroy (GameObject.Find ("World Map Adventure Check"));
		}
		worldMap.zoneButtonLocked = false;
		((WorldMapSlider)FindObjectOfType (typeof(WorldMapSlider))).recover ();
	}
	/// <summary>
	/// Eases only x and y back to the position saved in WorldMap.secondCameraPosBuffer, keeping z,
	/// and zooms from a fixed 24 to 32 regardless of the current size. percent is clamped, so it
	/// stops exactly at 1 and the loop ends.
	/// </summary>
	public virtual IEnumerator recoverCamera () {
		Camera secondCamera = null;
		secondCamera = GameObject.Find ("Second Camera").GetComponent<Camera> ();
		Vector3 bufferPos = (((WorldMap)FindObjectOfType (typeof(WorldMap))).secondCameraPosBuffer);
		
		int zoomOriginal = 24;
		int zoomTarget = 32;
		float startPosX = secondCamera.transform.position.x;
		float startPosY = secondCamera.transform.position.y;
		float endPosX = bufferPos.x;
		float endPosY = bufferPos.y;
		float percent = 0;
		
		while (percent < 1) {
			Vector3 position = secondCamera.transform.position;
			position.x = Move.easeInOutCubic (startPosX, endPosX, percent);
			secondCamera.transform.position = position;
			position = secondCamera.transform.position;
			position.y = Move.easeInOutCubic (startPosY, endPosY, percent);
			secondCamera.transform.position = position;
			secondCamera.orthographicSize = Move.easeInOutCubic (zoomOriginal, zoomTarget, percent);
			percent = Mathf.Clamp (percent + Time.deltaTime, 0, 1);
			yield return null;
		}
	}
	/// <summary>
	/// Does nothing while the combo-skill board is open or no grid item is selected (currectIndex
	/// -1). Otherwise it makes sure one Board Skill exists and switches to the board state, which
	/// the information_confirm and check_sort buttons require.
	/// </summary>
	public virtual void openSkillOption () {
		if (GameObject.Find ("Board Addition Info"))				return;
		if (GameObject.Find ("Grid Window").GetComponent<Unit_Generator> ().currectIndex == -1)		return;
		if (!GameObject.Find ("Board Skill"))		((GameObject)Instantiate (Resources.Load ("Prefab/Common/Board Skill", typeof(GameObject)))).name = "Board Skill";
		GlobalVariable.state = stateType.board;
	}
	/// <summary>
	/// Opens the information board only when a grid item is selected, creating at most one.
	/// </summary>
	public virtual void openInformationBoard () {
		Unit_Generator unit_generator = null;
		unit_generator = GameObject.Find ("Grid Window").GetComponent<Unit_Generator> ();
		
		if (unit_generator.currectIndex != -1) {
			if (!GameObject.Find ("Board Information"))		((GameObject)Instantiate (Resources.Load ("Prefab/Common/Board Information", typeof(GameObject)))).name = "Board Information";
			GlobalVariable.state = stateType.board;
		}
	}
	/// <summary>
	/// Destroys this button's whole hierarchy from its root, which is the board it sits in, and
	/// returns to the equipment state.
	/// </summary>
	public virtual void closeInformationBoard () {
		GlobalVariable.state = stateType.equipment;
		Destroy (transform.root.gameObject);
	}
	/// <summary>
	/// Unlike the other boards, it leaves GlobalVariable.state unchanged, so equipment-state
	/// buttons still respond while it is open.
	/// </summary>
	public virtual void openFairyComboSkillBoard () {
		Unit_Generator unit_generator = null;
		unit_generator = GameObject.Find ("Grid Window").GetComponent<Unit_Generator> ();
		if (unit_generator.currectIndex != -1 && !GameObject.Find ("Board Addition Info")) 	((GameObject)Instantiate (Resources.Load ("Prefab/Common/Board Addition Info", typeof(GameObject)))).name = "Board Addition Info";
	}
	/// <summary>
	/// Acts only while an object named Board Addition Info exists.
	/// </summary>
	public virtual void closeFairyComboSkillBoard () {
		if (GameObject.Find ("Board Addition Info")) {
			GlobalVariable.state = stateType.equipment;
			Destroy (transform.root.gameObject);
		}
	}
	public virtual void removeEq () {
		Unit_Generator unit_generator = null;
		unit_generator = GameObject.Find ("Grid Window").GetComponent<Unit_Generator> ();
		unit_generator.removeEquipment ();
	}
	/// <summary>
	/// Locks this button and shows a loading object, then runs the user-info and all-fairy updates
	/// one after the other, each given the state at the time it starts. Only after both finish is
	/// the UI removed, the state set to equD and the player's level check run.
	/// </summary>
	public virtual IEnumerator dataUpdate () {
		GameObject loadingFairy = null;
		canPress = false;
		loadingFairy = (GameObject)Instantiate (Resources.Load ("Prefab/Common/Little NowLoading", typeof(GameObject)));
		loadingFairy.name = "Little NowLoading";
		yield return StartCoroutine (updateData.UpdateUserInfo (GlobalVariable.state));
		yield return StartCoroutine (updateData.UpdateAllFairy (GlobalVariable.state));
		CallUI.instance.removeEquipmentUI ();
		GlobalVariable.state = stateType.equD;
		GlobalVariable.player.levelCheckOut ();
		Resources.UnloadUnusedAssets ();
		Destroy (loadingFairy);
	}
	/// <summary>
	/// Only one Sort Selection exists at a time, and a new one starts with the grid's current sort
	/// kind. This button is hidden, not disabled, while the sort board is open.
	/// </summary>
	public virtual void openSort (string path) {
		Unit_Generator unit_Generator = null;
		unit_Generator = GameObject.Find ("Grid Window").GetComponent<Unit_Generator> ();
		GameObject startSort = null;
		if (!GameObject.Find ("Sort Selection")) {
			startSort = (GameObject)Instantiate (Resources.Load (path, typeof(GameObject)));
			startSort.name = "Sort Selection";
			startSort.GetComponent<Sort> ().sortKind = unit_Generator.sortKind;
		}
		GlobalVariable.state = stateType.board;
		renderer.enabled = false;
	}
	/// <summary>
	/// Expects to be a child of the sort board. It copies the board's chosen sort kind back to the
	/// grid, flags the grid to refresh, shows the renderer of the object named "Sort" again, and
	/// destroys the board.
	/// </summary>
	public virtual void checkSort () {
		Unit_Generator unit_Generator = null;
		Transform parent = null;
		
		unit_Generator = GameObject.Find ("Grid Window").GetComponent<Unit_Generator> ();
		parent = transform.parent;
		unit_Generator.sortKind = parent.GetComponent<Sort> ().sortKind;
		unit_Generator.refresh = true;
		GlobalVariable.state = stateType.equipment;
		GameObject.Find ("Sort").renderer.enabled = true;
		Destroy (parent.gameObject);
	}
	public virtual void closeMailBoxDetail () {
		Debug.Log ("function was changed");
	}
	public virtual void mailBoxGet () {
		Debug.Log ("function was changed");
	}
	public virtual void mailBoxDelete () {
		Debug.Log ("function was changed");
	}
	public virtual void mailBoxBackTown () {
		Debug.Log ("function was changed");
	}
	public virtual void openMailFilter () {
		Debug.Log ("function was changed");
	}
	public virtual void checkMailFilter () {
		Debug.Log ("function was changed");
	}
	/// <summary>
	/// Uses the AudioSource on the object holding the scene's AudioListener as a shared player.
	/// Every listed type gets the confirm clip except zoneIntroduction_cancel, which gets the
	/// cancel clip; an unlisted type keeps a null clip.
	/// </summary>
	public virtual void findAudioSource () {
		AudioListener audioListener = null;
		audioListener = (AudioListener)FindObjectOfType (typeof(AudioListener));
		audioController=audioListener.gameObject.GetComponent<AudioSource> ();
		switch (buttonType) {
		case ButtonType.cancelEquipment:
		case ButtonType.checkEquipment:
		case ButtonType.armorEquipment:
		case ButtonType.ringEquipment:
		case ButtonType.fairy_1_Equipment:
		case ButtonType.fairy_2_Equipment:
		case ButtonType.fairy_3_Equipment:
		case ButtonType.worldMapToTown:
		case ButtonType.zoneToTown:
		case ButtonType.openBackpack:
		case ButtonType.forward:
		case ButtonType.arrow_left:
		case ButtonType.arrow_forward:
		case ButtonType.arrow_right:
		case ButtonType.selectZoneToWorldMap:
		case ButtonType.zoneIntroduction_adventure:
		{
			soundEffect = Resources.Load ("Audio/SoundEffect/Button_Confirm", typeof(AudioClip)) as AudioClip;
			break;
		}
		case ButtonType.propsCheckUse:
		case ButtonType.propsCancel:
		case ButtonType.characterInfo_Skill:
		case ButtonType.information_Equipment:
		case ButtonType.open_fairy_comboSkill:
		case ButtonType.close_fairy_comboSkill:
		case ButtonType.removeEquipment:
		case ButtonType.open_sort_fairy:
		case ButtonType.open_sort_eq:
		case ButtonType.open_sort_props:
		case ButtonType.information_confirm:
		case ButtonType.check_sort_fairy:
		case ButtonType.check_sort_eq:
		case ButtonType.check_sort_props:
		case ButtonType.mailBox_backTown:
		case ButtonType.open_mailBox_filter:
		case ButtonType.close_mailBox_detail:
		case ButtonType.mailBox_get:
		case ButtonType.mailBox_delete:
		case ButtonType.check_mailBox_filter:
		{
			soundEffect = Resources.Load ("Audio/SoundEffect/Button_Confirm", typeof(AudioClip)) as AudioClip;
			break;
		}
		case ButtonType.zoneIntroduction_cancel:
		{
			soundEffect = Resources.Load ("Audio/SoundEffect/Button_Cancel", typeof(AudioClip)) as AudioClip;
			break;
		}
		}
	}
	
	public virtual void callWarmingWindow () {
		Debug.Log ("function was changed");
	}
	public virtual void recoveryState () {
		Debug.Log ("function was changed");
	}
	/// <summary>
	/// Skips sound when no AudioSource was found; assigning the clip and calling Play restarts the
	/// shared source, cutting off whatever it was playing.
	/// </summary>
	public virtual void playSoundEffect () {
		if (!audioController)		return;
		audioController.clip = soundEffect;
		audioController.Play ();
	}
}
