/*
 * Builds and drives one detail page of a picture book for a monster, boss or fairy entry, made of
 * textured planes and 3D text under one "Info" object that three stacked cameras draw. SetInitial
 * must set the entry type and index before Start runs, because Start scales the touch rects to the
 * screen, creates the cameras and then has init_Info build every element. Later entries reuse
 * those objects: SetInitialAgain shows them again and renew_Info rewrites textures, texts and
 * visibility in place, often finding objects by name. Update turns touch or mouse input into
 * scrolling of the data camera, a tag swap, a selection handed to pBookGUIManager, or hiding the
 * page and returning.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public partial class pBookGUI_Info : MonoBehaviour
{
	public Camera pBookCamera;
	public Camera pBookDataCamera;
	/// <summary>
	/// Fetched or added in Awake; every plane, text, clipper and camera on the page is created
	/// through it.
	/// </summary>
	public galvorixTextureData textureData;
	/// <summary>
	/// Can be null, since Awake only looks for it and never adds it; each use checks for null
	/// first.
	/// </summary>
	public pBookGUIManager mGUIManager;
	/// <summary>
	/// Created in init_Cancel, so Update must not reach its SetDown/SetUp calls before init_Info
	/// has run; canSelection only becomes true at the end of init_Info.
	/// </summary>
	private BattleGUI_ButtonOnOff gui_button_Cancel;
	public InputTouchOrMouse inputControl;
	public pBookTagControl tagScript;
	public pBookShowType showType = pBookShowType.none;
	/// <summary>
	/// Added to clipper positions, and in renew_Info to the rebuilt photo, so clip regions line up
	/// when the whole page is shifted.
	/// </summary>
	public Vector3 all_Offset;
	/// <summary>
	/// Root of everything on the page; hide/show walk its children, so any object not parented here
	/// is left visible.
	/// </summary>
	public GameObject infoObject;
	public int selectedIndex;
	public GameObject object_Photo;
	public GameObject object_Frame;
	public GameObject object_Artist;
	Vector2 startPosition_Artist = new Vector2(-8.5f, -22.2f);
	public GameObject object_Attribute;
	public GameObject object_Name;
	public GameObject[] object_FourValue = new GameObject[4];
	public GameObject object_Description;
	public GameObject object_RaceTitle;
	public GameObject object_Race;
	public GameObject object_Elements;
	public GameObject object_Rate;
	public GameObject object_Skill;

	private string stringArtist = "插畫：";
	private string stringCopyright = "©2012 Sample Studio Ltd.";
	private string stringRace = "種族";
	private string stringHp = "HP";
	private string stringMp = "MP";
	private string stringExp = "EXP";
	private string stringAtk = "ATK";
	private string stringDef = "DEF";
	private string stringGetLevel = "習得等級";
	private string stringMpCost = "消費魔力";

	/// <summary>
	/// Each base rect is in the native-resolution layout and the matching rect_ field is the
	/// screen-space copy Start computes; Update tests input only against the rect_ versions.
	/// </summary>
	private Rect baseRect_Cancel = new Rect(725f, 535f, 200f, 65f);
	private Rect rect_Cancel = new Rect(725f, 535f, 200f, 65f);
	private Rect baseRect_TagCheck = new Rect(0f, 70f, 150f, 150f);
	private Rect rect_TagCheck = new Rect(0f, 70f, 150f, 150f);
	private Rect baseRect_InfoCheck = new Rect(30f, 34f, 385f, 580f);
	private Rect rect_InfoCheck = new Rect(30f, 34f, 385f, 580f);
	private Rect baseRect_InfoDragRect = new Rect(440f, 118f, 508f, 484f);
	private Rect rect_InfoDragRect = new Rect(440f, 118f, 508f, 484f);

	private string[] path_button_cancel = new string[2]{
		"Texture/UI/Common/Button/cancel",
		"Texture/UI/Common/Button/cancel_hover"
	};
	/// <summary>
	/// Indexed by the integer value of an elements value, so the seven entries must stay in the
	/// enum's order; the frame array below is indexed the same way.
	/// </summary>
	private string[] path_fairyElement = new string[7]{
		"Texture/UI/Common/attribute_none",
		"Texture/UI/Common/attribute_fire",
		"Texture/UI/Common/attribute_water",
		"Texture/UI/Common/attribute_earth",
		"Texture/UI/Common/attribute_wind",
		"Texture/UI/Common/attribute_light",
		"Texture/UI/Common/attribute_dark"
	};
	private string[] path_frameElement = new string[7]{
		"galvorix/Texture/UI/PictorialBook/frame_none",
		"galvorix/Texture/UI/PictorialBook/frame_fire",
		"galvorix/Texture/UI/PictorialBook/frame_water",
		"galvorix/Texture/UI/PictorialBook/frame_earth",
		"galvorix/Texture/UI/PictorialBook/frame_wind",
		"galvorix/Texture/UI/PictorialBook/frame_light",
		"galvorix/Texture/UI/PictorialBook/frame_dark"
	};
	/// <summary>
	/// The photo path is this prefix with the entry index added, for example "…/enemyFairy/" + 12;
	/// the Mature prefix is used for the swapped tag art.
	/// </summary>
	private string path_eFairy = "galvorix/Texture/enemyFairy/";
	private string path_eFairyMature = "galvorix/Texture/enemyFairy/enemyFairyMature/";

	/// <summary>
	/// Scroll range of the data camera below its starting height. init_Info_Fairy sets it to 24;
	/// the monster and boss builders leave it alone, so with the default of 0 those pages do not
	/// scroll.
	/// </summary>
	public float maxMoveDistance;
	/// <summary>
	/// Top limit of the scroll and the height hideInfoObject restores, so each reopened page starts
	/// unscrolled.
	/// </summary>
	public float originPositionY;
	/// <summary>
	/// Where the current press began: 0 none, 1 tag rect, 2 info rect, 240 cancel rect. Reset to 0
	/// on every release.
	/// </summary>
	public byte downArea;
	/// <summary>
	/// Gates all of Update. Set false while pBookGUIManager has control and true again once the
	/// page is built or rebuilt.
	/// </summary>
	public bool canSelection;
	/// <summary>
	/// True only when the tag is shown; the tag rect ignores presses when it is false.
	/// </summary>
	public bool hadTag;
	/// <summary>
	/// Set from the state string ("2" or "9" give true). Also used as a busy flag while the tag
	/// animation runs, so a second press cannot start it again.
	/// </summary>
	public bool hadChangedTag;
	/// <summary>
	/// True while the normal photo is shown. command_TagChange flips it and command_Selecet passes
	/// its inverse to the manager.
	/// </summary>
	public bool isTagNormal = true;
	/// <summary>
	/// When false, presses on the info rect do nothing.
	/// </summary>
	public bool hadDetail;

	/// <summary>
	/// Only stores values. It has to be called before Start, because Start builds the page from
	/// showType and selectedIndex.
	/// </summary>
	public virtual void SetInitial(pBookShowType _type, int _index, string _state, Vector3 _offest, bool _show) {
		showType = _type;
		selectedIndex = _index;
		hadChangedTag = _state == "2" || _state == "9";
		all_Offset = _offest;
		hadDetail = _show;
	}

	/// <summary>
	/// Reuses the page built at Start for a new index. showInfoObject turns every renderer back on
	/// first, and renew_Info then hides what should stay hidden, such as an empty artist line or
	/// locked skill rows. Reversing the order would show those again. Input comes back only after
	/// the end of the frame, so it is not handled in the same frame the page is rebuilt.
	/// </summary>
	public virtual IEnumerator SetInitialAgain(int _index, string _state, bool _show) {
		selectedIndex = _index;
		hadChangedTag = _state == "2" || _state == "9";
		hadDetail = _show;
		showInfoObject();
		isTagNormal = true;
		renew_Info(showType, selectedIndex);
		yield return new WaitForEndOfFrame();
		canSelection = true;
		inputControl.SetIsRun(true);
	}

	/// <summary>
	/// Turns input back on at the end of the current frame without rebuilding anything.
	/// </summary>
	public virtual IEnumerator SetRunning() {
		yield return new WaitForEndOfFrame();
		canSelection = true;
		inputControl.SetIsRun(true);
	}

	/// <summary>
	/// Finds or adds the texture helper and input component before any Start runs; the GUI manager
	/// is only looked for.
	/// </summary>
	public virtual void Awake() {
		mGUIManager = gameObject.GetComponent(typeof(pBookGUIManager)) as pBookGUIManager;
		textureData = gameObject.GetComponent(typeof(galvorixTextureData)) as galvorixTextureData;
		if (textureData == null) textureData = gameObject.AddComponent(typeof(galvorixTextureData)) as galvorixTextureData;
		inputControl = gameObject.GetComponent(typeof(InputTouchOrMouse)) as InputTouchOrMouse;
		if (inputControl == null) inputControl = gameObject.AddComponent(typeof(InputTouchOrMouse)) as InputTouchOrMouse;
	}

	/// <summary>
	/// The steps must stay in this order. Rects are scaled first, the cameras are created next
	/// because every plane is made against pBookCamera, and init_Info comes last. For example, a
	/// screen twice the native size gives a scale of (2,2) and turns the cancel rect into
	/// 1450,1070,400,130 before the aspect adjustment.
	/// </summary>
	public virtual void Start() {
		Vector2 _res = GlobalVariable.nativeResolution;
		Vector2 _scale = new Vector2(Screen.width * 1.0f / _res.x, 1.0f * Screen.height / _res.y);
		rect_Cancel = rectScaling(baseRect_Cancel, _scale);
		rect_TagCheck = rectScaling(baseRect_TagCheck, _scale);
		rect_InfoCheck = rectScaling(baseRect_InfoCheck, _scale);
		rect_InfoDragRect = rectScaling(baseRect_InfoDragRect, _scale);

		infoObject = new GameObject("Info");
		infoObject.transform.parent = gameObject.transform;

		GameObject camera_base = new GameObject("Camera_base");
		// The depths 2.0, 2.5 and 3.0 make the board and photo draw first, the data panel over
		// them and the cancel button on top. The layer numbers match the camera mask layers used
		// when creating objects: 20 for the page, 21 for the data texts, 22 for the cancel button.
		pBookCamera = addCamera(camera_base, new int[] {20}, 2.0f);
		camera_base.AddComponent<camera>();
		camera_base.transform.parent = infoObject.transform;

		GameObject camera_data = new GameObject("Camera_data");
		pBookDataCamera = addCamera(camera_data, new int[] {21}, 2.5f);
		camera_data.transform.parent = infoObject.transform;

		GameObject camera_gui = new GameObject("Camera_gui");
		addCamera(camera_gui, new int[] {22}, 3.0f);
		camera_gui.AddComponent<camera>();
		camera_gui.transform.parent = infoObject.transform;

		//camera setting
		pBookDataCamera.pixelRect = new Rect(rect_InfoDragRect.x, Screen.height - rect_InfoDragRect.y - rect_InfoDragRect.height, rect_InfoDragRect.width, rect_InfoDragRect.height);
		// Aspect comes from the unscaled rect, so non-uniform screen scaling does not stretch the
		// scrolling panel's content.
		pBookDataCamera.aspect = baseRect_InfoDragRect.width / baseRect_InfoDragRect.height;
		// Shrinks the view in proportion to the viewport height so content in the data panel keeps
		// the same world-units-per-pixel as a full-screen camera.
		pBookDataCamera.orthographicSize *= (rect_InfoDragRect.height / Screen.height);
		camera_data.transform.localPosition += new Vector3(21.4f, -4f, 0);
		// Read after the 21.4/-4 shift, so the scroll clamp in Update is measured from the shifted
		// position.
		originPositionY = pBookDataCamera.transform.localPosition.y;

		// All screen-space rects are passed through the aspect adjustment after scaling, so input
		// hit tests and the data viewport use the same correction.
		pBookDataCamera.rect = ScreenAspectAdjust.AdjustCameraRect(pBookDataCamera.rect, _res);
		rect_Cancel = ScreenAspectAdjust.AdjustRect(rect_Cancel, _res);
		rect_TagCheck = ScreenAspectAdjust.AdjustRect(rect_TagCheck, _res);
		rect_InfoCheck = ScreenAspectAdjust.AdjustRect(rect_InfoCheck, _res);
		rect_InfoDragRect = ScreenAspectAdjust.AdjustRect(rect_InfoDragRect, _res);

		init_Info(showType, selectedIndex);
	}


	/// <summary>
	/// Multiplies position and size per axis; for example (725,535,200,65) with scale (1.5,1.2)
	/// gives (1087.5,642,300,78).
	/// </summary>
	private Rect rectScaling(Rect _rect, Vector2 _v2) {
		return new Rect(_rect.x * _v2.x, _rect.y * _v2.y, _rect.width * _v2.x, _rect.height * _v2.y);
	}


	public virtual void Update() {
		if (infoObject != null && canSelection) {
			// Dragging moves the camera opposite to the input delta, scaled by frame time, and
			// then clamps it. The camera's y can only go from originPositionY down to
			// originPositionY - maxMoveDistance, for a fairy origin-24 to origin.
			if (maxMoveDistance > 0 && inputControl.IsLastPositionAtRect(rect_InfoDragRect)) {
				Vector3 _camPos = pBookDataCamera.transform.localPosition;
				_camPos.y = pBookDataCamera.transform.localPosition.y + inputControl.GetMoveDelta().y * Time.deltaTime * -1;
				pBookDataCamera.transform.localPosition = _camPos;
				_camPos = pBookDataCamera.transform.localPosition;
				_camPos.y = Mathf.Clamp(pBookDataCamera.transform.localPosition.y, originPositionY - maxMoveDistance, originPositionY - 0);
				pBookDataCamera.transform.localPosition = _camPos;
			}
			if (inputControl.IsInputDown()) {
				// Tag takes priority over info when both contain the point. A press inside the
				// cancel rect overrides either choice because it is a separate if.
				if (inputControl.IsLastPositionAtRect(rect_TagCheck) && hadTag) {downArea = 1;}
				else if (inputControl.IsLastPositionAtRect(rect_InfoCheck) && hadDetail) {downArea = 2;}
				if (inputControl.IsLastPositionAtRect(rect_Cancel)) {downArea = 240;}
			}
			if (inputControl.IsInputUp()) {
				// Areas 1 and 2 share a case, so the release position alone decides between tag
				// change and selection; the press only has to have begun in one of them.
				switch (downArea) {
				case 1:
				case 2:
					if (inputControl.IsLastPositionAtRect(rect_TagCheck) && hadTag) {StartCoroutine_Auto(command_TagChange());}
					else if (inputControl.IsLastPositionAtRect(rect_InfoCheck) && hadDetail) {command_Selecet();}
					break;
				case 240:
					if (inputControl.IsLastPositionAtRect(rect_Cancel)) {command_Return();}
					break;
				}
				downArea = 0;
			}
			// Shows the cancel button pressed only while a press that began on it is still over
			// it.
			if (downArea == 240 && inputControl.IsLastPositionAtRect(rect_Cancel)) gui_button_Cancel.SetDown();
			else gui_button_Cancel.SetUp();
		}
	}

	/// <summary>
	/// Does nothing while hadChangedTag is false, which covers both entries that cannot swap and a
	/// swap already running. The photo texture is chosen before isTagNormal flips: with it true and
	/// index 12, the Mature path with 12 loads.
	/// </summary>
	private IEnumerator command_TagChange() {
		if (hadChangedTag) {
			if (mGUIManager != null) mGUIManager.PlaySE(true);
			hadChangedTag = false;
			yield return StartCoroutine_Auto(tagScript.ChangeTag());
			string _path = isTagNormal? path_eFairyMature + selectedIndex: path_eFairy + selectedIndex;
			changeTexture(object_Photo, _path);
			isTagNormal = !isTagNormal;
			hadChangedTag = true;
		}
	}

	/// <summary>
	/// Gives control to the manager: input and selection stay off until SetInitialAgain or
	/// SetRunning turns them back on.
	/// </summary>
	private void command_Selecet() {
		inputControl.SetIsRun(false);
		canSelection = false;
		if (mGUIManager != null) StartCoroutine_Auto(mGUIManager.InfoCommand_Selecet(!isTagNormal));
	}

	/// <summary>
	/// Hides the page before telling the manager, so the return happens with the page already
	/// invisible and unscrolled.
	/// </summary>
	private void command_Return() {
		inputControl.SetIsRun(false);
		canSelection = false;
		hideInfoObject();
		if (mGUIManager != null) mGUIManager.InfoCommand_Return();
	}


	/// <summary>
	/// Disables renderers and cameras instead of deactivating objects; this keeps the
	/// GameObject.Find lookups used by the reshow methods working later.
	/// </summary>
	private void hideInfoObject() {
		Renderer[] renderers = infoObject.GetComponentsInChildren<Renderer>();
		for (int _i = 0; _i < renderers.Length; _i++) {renderers[_i].enabled = false;}
		Camera[] cameras = infoObject.GetComponentsInChildren<Camera>();
		for (int _i = 0; _i < cameras.Length; _i++) {cameras[_i].enabled = false;}
		Vector3 _camPos = pBookDataCamera.transform.localPosition;
		_camPos.y = originPositionY;
		pBookDataCamera.transform.localPosition = _camPos;
	}

	/// <summary>
	/// Re-enables every renderer, including ones that were deliberately hidden, so a reshow must
	/// follow to restore per-entry visibility.
	/// </summary>
	private void showInfoObject() {
		Renderer[] renderers = infoObject.GetComponentsInChildren<Renderer>();
		for (int _i = 0; _i < renderers.Length; _i++) {renderers[_i].enabled = true;}
		Camera[] cameras = infoObject.GetComponentsInChildren<Camera>();
		for (int _i = 0; _i < cameras.Length; _i++) {cameras[_i].enabled = true;}
	}


	/// <summary>
	/// init_photoBG must run before the type-specific builder because it sets object_Frame, which
	/// init_photo reads for its clip size.
	/// </summary>
	private void init_Info(pBookShowType _type, int _index) {
		init_baseBoard();
		init_photoBG();
		switch (_type) {
		case pBookShowType.monsterBook: init_Info_Monster(_index); break;
		case pBookShowType.bossBook: init_Info_Boss(_index); break;
		case pBookShowType.fairyBook: init_Info_Fairy(_index); break;
		}
		init_Cancel(infoObject);
		// Zeroes x and y but keeps z.
		infoObject.transform.localPosition = new Vector3(0, 0, infoObject.transform.localPosition.z);
		canSelection = true;
		inputControl.SetIsRun(true);
	}

	/// <summary>
	/// Monster and boss pages use the two-panel init_Data overload with EXP in the second value
	/// slot.
	/// </summary>
	private void init_Info_Monster(int _index) {
		EnemyData get;
		get = GlobalVariable.monsterDatabase[_index];
		// bookPos is the per-entry photo offset; init_photo scales it by 0.1.
		init_photo(_index, guiTable.monsterBook, get.bookPos);
		object_Artist = init_photoArtist(get.artist, get.copyright);
		init_NameAndElementsInfo(get.atkElement, get.name);
		init_ReceInfo(get.race);
		init_Data(get.hpMax.ToString(), get.dropEXP.ToString(), get.attack.ToString(), get.defense.ToString(), StringProcess.composing(get.description, 32));
	}

	private void init_Info_Boss(int _index) {
		EnemyData get;
		get = GlobalVariable.bossDatabase[_index];
		init_photo(_index, guiTable.bossBook, get.bookPos);
		object_Artist = init_photoArtist(get.artist, get.copyright);
		init_NameAndElementsInfo(get.atkElement, get.name);
		init_ReceInfo(get.race);
		init_Data(get.hpMax.ToString(), get.dropEXP.ToString(), get.attack.ToString(), get.defense.ToString(), StringProcess.composing(get.description, 32));
	}

	/// <summary>
	/// Fairy pages add an element frame, a tag, a star rating and skill rows, and enable scrolling
	/// with a range of 24.
	/// </summary>
	private void init_Info_Fairy(int _index) {
		Fairies fairyData;
		fairyData = GlobalVariable.fairyDatabase[_index];
		init_photo(_index, guiTable.fairyBook, fairyData.bookPos);
		object_Artist = init_photoArtist(fairyData.artist, fairyData.copyright);
		// For element none no frame is created and object_Elements keeps its previous value.
		if (fairyData.atkElement != elements.none) {
			object_Elements = init_photoFairyAdditional(fairyData.atkElement);
			Vector3 offset;
			offset = new Vector3();
			// Shifts the artist text by a fixed amount per element; wind, for instance, moves it
			// by (-2, 2). An element not listed keeps the zero vector.
			switch (fairyData.atkElement) {
			case elements.fire: offset = new Vector3(-1.2f, 1.5f, 0); break;
			case elements.water: offset = new Vector3(-1.2f, 1.5f, 0); break;
			case elements.earth: offset = new Vector3(-1.2f, 0.8f, 0); break;
			case elements.wind: offset = new Vector3(-2.0f, 2f, 0); break;
			case elements.light: offset = new Vector3(-0.5f, 2.3f, 0); break;
			case elements.dark: offset = new Vector3(-1.5f, 1.6f, 0); break;
			}
			object_Artist.transform.localPosition = object_Artist.transform.localPosition + offset;
		}
		init_photoFairyTag(fairyData.matureLevel == 999);
		init_NameAndElementsInfo(fairyData.atkElement, fairyData.name);
		init_RateInfo(fairyData.getRareValue());
		init_Data(fairyData);
		maxMoveDistance = 24;
	}


	private void init_baseBoard() {
		GameObject object_Plane = createGUI_Plane("board", 1, new Vector2(0, 0), 0, 20);
		object_Plane.transform.parent = infoObject.transform;
	}

	private void init_photoBG() {
		GameObject object_BG = createGUI_Plane("photoBG", 2, new Vector2(-25.8f, -0.3f), 9, 20);
		// Crops the background texture to a window the size of the plane. The divisors 96 and 64
		// are the plane size that shows the full texture. The offset centres the crop: a 48×32
		// plane gives scale (0.5,0.5) and offset (0.25,0.25), the middle half of the texture.
		float _setScale = object_BG.transform.localScale.x / 96;
		Vector2 _textureScale = new Vector2(_setScale, object_BG.transform.localScale.y / 64);
		Vector2 _mainTextureOffset = new Vector2((1 - _textureScale.x)/2, (1 - _textureScale.y)/2);
		((object_BG.GetComponent(typeof(Renderer)) as Renderer).material as Material).mainTextureScale = _textureScale;
		((object_BG.GetComponent(typeof(Renderer)) as Renderer).material as Material).mainTextureOffset = _mainTextureOffset;
		object_BG.transform.parent = infoObject.transform;

		GameObject object_frame = createGUI_Plane("frame", 4, new Vector2(-25.8f, -0.3f), 10, 20);
		object_frame.transform.parent = infoObject.transform;
		object_Frame = object_frame;
		// The clip area is 85.6% by 89.2% of the frame plane, the inside of the frame.
		Vector3 _frameSize = new Vector3(object_frame.transform.localScale.x * 0.856f, object_frame.transform.localScale.y * 0.892f, 1);
		GameObject tempObject = addClipper(object_frame.transform.position + all_Offset, _frameSize);
		tempObject.transform.parent = infoObject.transform;
		(object_BG.AddComponent(typeof(clipper_forFairyTexture)) as clipper_forFairyTexture).SetInfo(tempObject, 1);
		// The temporary clipper is only needed for the SetInfo call; Unity's Destroy removes it at
		// the end of the frame.
		Destroy(tempObject);
	}

	/// <summary>
	/// Also called again by renew_Info after the old photo is destroyed, and each time a clipper
	/// sized from object_Frame is attached.
	/// </summary>
	private void init_photo(int _index, guiTable _guiTable, Vector2 _bookOffset) {
		// Base position plus a tenth of the entry's bookPos; bookPos (20,-10) puts the photo at
		// (-23.8,-1.3).
		object_Photo = createGUI_Plane("photo", 3, new Vector2(-25.8f, -0.3f) + _bookOffset * 0.1f, _guiTable, _index, 20);
		object_Photo.transform.localScale = object_Photo.transform.localScale * 0.1f;
		object_Photo.transform.parent = infoObject.transform;
		Vector3 _frameSize = new Vector3(object_Frame.transform.localScale.x * 0.856f, object_Frame.transform.localScale.y * 0.892f, 1);
		GameObject tempObject = addClipper(object_Frame.transform.localPosition + all_Offset, _frameSize);
		tempObject.transform.parent = infoObject.transform;
		(object_Photo.AddComponent(typeof(clipper_forFairyTexture)) as clipper_forFairyTexture).SetInfo(tempObject, 0);
		Destroy(tempObject);
	}

	private GameObject init_photoArtist(string _artistName, string _copyright) {
		string _string;
		// The label is wrapped in a rich-text size tag so it renders smaller than the artist name.
		_string = "<size=20>" + stringArtist + "</size>" + _artistName;
		GameObject gObject = createGUI_Text("Astist", 5, startPosition_Artist, _string, TextAnchor.UpperRight, 30, 20);
		gObject.transform.parent = infoObject.transform;
		(gObject.GetComponent(typeof(Renderer)) as Renderer).enabled = _artistName != string.Empty;
		bool _copyrightOK = _copyright != string.Empty;
		GameObject gObject_Copyright = createGUI_Text("Copyright", 5, startPosition_Artist, _copyright, TextAnchor.UpperRight, 20, 20);
		gObject_Copyright.transform.parent = gObject.transform;
		Vector3 _copyrightPos = gObject_Copyright.transform.localPosition;
		_copyrightPos.y += -3.3f;
		gObject_Copyright.transform.localPosition = _copyrightPos;
		if (!_copyrightOK) {
			(gObject_Copyright.GetComponent(typeof(Renderer)) as Renderer).enabled = false;
			Vector3 _artistPos = gObject.transform.localPosition;
			_artistPos.y = startPosition_Artist.y - 2.3f;
			gObject.transform.localPosition = _artistPos;
		}
		return gObject;
	}

	/// <summary>
	/// The returned frame is kept in object_Elements and reused by reshow_photoFairyAdditional,
	/// which only swaps its texture.
	/// </summary>
	private GameObject init_photoFairyAdditional(elements _ele) {
		GameObject object_Frame = createGUI_Plane("frameElements", 5, new Vector2(-25.8f, -0.3f), 10, 20);
		object_Frame.transform.parent = infoObject.transform;
		changeTexture(object_Frame, path_frameElement[(int)_ele]);
		addLogoFlash(object_Frame, "galvorix/Texture/UI/PictorialBook/frame_hilight");
		return object_Frame;
	}

	/// <summary>
	/// Both tag planes are handed to pBookTagControl. Entries with matureLevel 999 hide the tag and
	/// clear hadTag so its rect ignores presses.
	/// </summary>
	private void init_photoFairyTag(bool _noMature) {
		GameObject gObject_Normal = createGUI_Plane("tagNormal", 6, new Vector2(-43.7f, 19.85f), 14, 20);
		gObject_Normal.transform.parent = infoObject.transform;
		GameObject gObject_Change = createGUI_Plane("tagChange", 6, new Vector2(-44.7f, 15f), 15, 20);
		gObject_Change.transform.parent = infoObject.transform;
		tagScript = gameObject.AddComponent(typeof(pBookTagControl)) as pBookTagControl;
		tagScript.SetInfo(gObject_Normal, gObject_Change, hadChangedTag);
		hadTag = true;
		if (_noMature) {
			tagScript.SetUnShow();
			hadTag = false;
		}
	}

	private void init_NameAndElementsInfo(elements _ele, string _name) {
		object_Attribute = createGUI_Plane("attribute", 2, new Vector2(-1.35f, 26.7f), 4, 20);
		object_Attribute.transform.parent = infoObject.transform;
		changeTexture(object_Attribute, path_fairyElement[(int)_ele]);
		// The text object is named after the entry; reshow_AttributeAndName renames it on each
		// reshow to keep the two equal.
		object_Name = createGUI_Text(_name, 2, new Vector2(1.1f, 28.9f), _name, TextAnchor.UpperLeft, 36, 20);
		object_Name.transform.parent = infoObject.transform;
	}

	private void init_ReceInfo(string _type) {
		object_Race = createGUI_Text("receType", 2, new Vector2(45.7f, 28.9f), _type, TextAnchor.UpperRight, 36, 20);
		object_Race.transform.parent = infoObject.transform;
		// The title is a child of the race text and is placed to its left, according to the race
		// text's character count.
		object_RaceTitle = createGUI_Text("rece", 2, new Vector2(45.7f, 28.9f), stringRace, TextAnchor.UpperRight, 30, 20);
		object_RaceTitle.transform.parent = object_Race.transform;
		(object_RaceTitle.GetComponent(typeof(Renderer)) as Renderer).material.color = new Color(1f, 0.686f, 0, 1);
		Vector3 _titlePos = object_RaceTitle.transform.localPosition;
		// Moves 3.6 units left per character plus 1; a three-character race puts the title at x =
		// -11.8.
		_titlePos.x = object_Race.GetComponent<TextMesh>().text.Length * -3.6f -1;
		object_RaceTitle.transform.localPosition = _titlePos;
		_titlePos = object_RaceTitle.transform.localPosition;
		_titlePos.y = -0.5f;
		object_RaceTitle.transform.localPosition = _titlePos;
	}

	/// <summary>
	/// Builds five stars 3.6 units apart going left from the origin and shows the first _rate of
	/// them; a rate of 3 shows Rate0 to Rate2. The names Rate0–Rate4 are looked up again by
	/// reshow_RaceOrRate.
	/// </summary>
	private void init_RateInfo(int _rate) {
		Vector2 _rateOrigin = new Vector2(43.5f, 27.2f);
		object_Rate = new GameObject("FairyRate");
		object_Rate.transform.parent = infoObject.transform;
		object_Rate.transform.localPosition += (Vector3)_rateOrigin;
		// A rate of 0 or less hides every star, and 5 or more shows all of them.
		for (int _i = 0; _i < 5; _i++) {
			GameObject object_Star = createGUI_Plane("Rate"+_i, 2, _rateOrigin + new Vector2(-3.6f * _i, 0), 13, 20);
			object_Star.transform.parent = object_Rate.transform;
			(object_Star.GetComponent(typeof(Renderer)) as Renderer).enabled = _i < _rate;
		}
	}

	/// <summary>
	/// Two panels and a clip region centred at (21.2,1.8), 48 by 34.6, for monster and boss data.
	/// Labels are left-anchored and values right-anchored. object_FourValue is filled in the order
	/// hp, exp, atk, def, which reshow_FourValueAndDescription relies on.
	/// </summary>
	private void init_Data(string _hp, string _exp, string _atk, string _def, string _description) {
		GameObject object_Parent = new GameObject("data");
		object_Parent.transform.parent = infoObject.transform;
		createGUI_Plane("data_a", 2, new Vector2(21.2f, 14.1f), 11, 21).transform.parent = object_Parent.transform;
		createGUI_Plane("data_b", 2, new Vector2(21.2f, -4.3f), 12, 21).transform.parent = object_Parent.transform;
		// A single clipper serves all texts on this panel and is destroyed once every text has
		// been attached.
		GameObject tempClipper = addClipper(new Vector3(21.2f, 1.8f, 0) + all_Offset, new Vector3(48, 34.6f, 1));
		init_TextWithClipper(object_Parent, "tag_hp", new Vector2(-1, 17.75f), stringHp, true, 28, tempClipper);
		init_TextWithClipper(object_Parent, "tag_exp", new Vector2(24.5f, 17.75f), stringExp, true, 28, tempClipper);
		init_TextWithClipper(object_Parent, "tag_atk", new Vector2(-1, 13.1f), stringAtk, true, 28, tempClipper);
		init_TextWithClipper(object_Parent, "tag_def", new Vector2(24.5f, 13.1f), stringDef, true, 28, tempClipper);
		object_FourValue[0] = init_TextWithClipper(object_Parent, "value_hp", new Vector2(18, 17.75f), _hp, false, 28, tempClipper);
		object_FourValue[1] = init_TextWithClipper(object_Parent, "value_Exp", new Vector2(43, 17.75f), _exp, false, 28, tempClipper);
		object_FourValue[2] = init_TextWithClipper(object_Parent, "value_atk", new Vector2(18, 13.1f), _atk, false, 28, tempClipper);
		object_FourValue[3] = init_TextWithClipper(object_Parent, "value_def", new Vector2(43, 13.1f), _def, false, 28, tempClipper);
		object_Description = init_TextWithClipper(object_Parent, "description", new Vector2(-1, 5.85f), _description, true, 28, tempClipper);
		Destroy(tempClipper);
	}

	/// <summary>
	/// The fairy layout adds a third panel for skills. Its clip region is centred at (21.2,-10.5)
	/// and 58.6 tall, covering the part reached by scrolling. Slot 1 holds MP instead of EXP.
	/// </summary>
	private void init_Data(Fairies _fairyData) {
		GameObject object_Parent = new GameObject("data");
		object_Parent.transform.parent = infoObject.transform;
		createGUI_Plane("data_a", 2, new Vector2(21.2f, 14.1f), 11, 21).transform.parent = object_Parent.transform;
		createGUI_Plane("data_b", 2, new Vector2(21.2f, -4.3f), 12, 21).transform.parent = object_Parent.transform;
		createGUI_Plane("data_c", 2, new Vector2(21.2f, -28.7f), 12, 21).transform.parent = object_Parent.transform;
		GameObject tempClipper = addClipper(new Vector3(21.2f, -10.5f, 0) + all_Offset, new Vector3(48, 58.6f, 1));
		init_TextWithClipper(object_Parent, "tag_hp", new Vector2(-1, 17.75f), stringHp, true, 28, tempClipper);
		init_TextWithClipper(object_Parent, "tag_Mp", new Vector2(24.5f, 17.75f), stringMp, true, 28, tempClipper);
		init_TextWithClipper(object_Parent, "tag_atk", new Vector2(-1, 13.1f), stringAtk, true, 28, tempClipper);
		init_TextWithClipper(object_Parent, "tag_def", new Vector2(24.5f, 13.1f), stringDef, true, 28, tempClipper);
		object_FourValue[0] = init_TextWithClipper(object_Parent, "value_hp", new Vector2(18, 17.75f), _fairyData.hp.ToString(), false, 28, tempClipper);
		object_FourValue[1] = init_TextWithClipper(object_Parent, "value_mp", new Vector2(43, 17.75f), _fairyData.mpMax.ToString(), false, 28, tempClipper);
		object_FourValue[2] = init_TextWithClipper(object_Parent, "value_atk", new Vector2(18, 13.1f), _fairyData.atk.ToString(), false, 28, tempClipper);
		object_FourValue[3] = init_TextWithClipper(object_Parent, "value_def", new Vector2(43, 13.1f), _fairyData.def.ToString(), false, 28, tempClipper);
		object_Skill = init_FairySkillData(_fairyData, tempClipper);
		object_Skill.transform.parent = object_Parent.transform;
		// The description starts at -18.65, below the skill rows.
		object_Description = init_TextWithClipper(object_Parent, "description", new Vector2(-1, -18.65f), StringProcess.composing(_fairyData.description, 32), true, 28, tempClipper);
		Destroy(tempClipper);
	}

	/// <summary>
	/// Creates one row of six texts per skillOpenLv entry, each row 7.25 units below the previous
	/// one; row 2's name sits at y = 5.38 - 14.5 = -9.12. skillIndex must have at least as many
	/// entries as skillOpenLv.
	/// </summary>
	private GameObject init_FairySkillData(Fairies _fairyData, GameObject _clipperText) {
		GameObject object_Parent = new GameObject("skInfo");
		for (int _count = 0; _count < _fairyData.skillOpenLv.Length; _count++) {
			Skill skillData = BattleVariables.GetSkillData(_fairyData.skillIndex[_count]);
			GameObject[] objects;
			objects = new GameObject[6];
			// The names "sk{n}_…" are how reshow_FairySkill finds these texts later.
			objects[0] = init_TextWithClipper(object_Parent, "sk" + _count + "_name", new Vector2(-1f, 5.38f) + new Vector2(0, -7.25f * _count), skillData.name, true, 20, _clipperText);
			objects[1] = init_TextWithClipper(object_Parent, "sk" + _count + "_description", new Vector2(-1f, 2.45f) + new Vector2(0, -7.25f * _count), GlobalVariable.fairySkillEffect[skillData.show], true, 20, _clipperText);
			objects[2] = init_TextWithClipper(object_Parent, "sk" + _count + "_Level", new Vector2(24.5f, 5.38f) + new Vector2(0, -7.25f * _count), stringGetLevel, true, 20, _clipperText);
			objects[3] = init_TextWithClipper(object_Parent, "sk" + _count + "_LevelValue", new Vector2(43f, 5.38f) + new Vector2(0, -7.25f * _count), "LV." + _fairyData.skillOpenLv[_count], false, 20, _clipperText);
			objects[4] = init_TextWithClipper(object_Parent, "sk" + _count + "_MpCost", new Vector2(24.5f, 2.45f) + new Vector2(0, -7.25f * _count), stringMpCost, true, 20, _clipperText);
			objects[5] = init_TextWithClipper(object_Parent, "sk" + _count + "_MpCostValue", new Vector2(43f, 2.45f) + new Vector2(0, -7.25f * _count), skillData.mpCost.ToString(), false, 20, _clipperText);
			// Rows whose open level is above the fairy's levelMax are built but hidden.
			if (_fairyData.skillOpenLv[_count] > _fairyData.levelMax) {
				(objects[0].GetComponent(typeof(Renderer)) as Renderer).enabled = false;
				(objects[1].GetComponent(typeof(Renderer)) as Renderer).enabled = false;
				(objects[2].GetComponent(typeof(Renderer)) as Renderer).enabled = false;
				(objects[3].GetComponent(typeof(Renderer)) as Renderer).enabled = false;
				(objects[4].GetComponent(typeof(Renderer)) as Renderer).enabled = false;
				(objects[5].GetComponent(typeof(Renderer)) as Renderer).enabled = false;
			}
		}
		return object_Parent;
	}

	/// <summary>
	/// All these texts use camera mask layer 21 so the data camera draws them. Each gets its own
	/// clipper component copied from the shared region.
	/// </summary>
	private GameObject init_TextWithClipper(GameObject _parent, string _name, Vector2 _position, string _string, bool _left, int _fontSize, GameObject _clipper) {
		GameObject gObject = createGUI_Text(_name, 3, _position, _string, _left? TextAnchor.UpperLeft: TextAnchor.UpperRight, _fontSize, 21);
		gObject.transform.parent = _parent.transform;
		(gObject.AddComponent(typeof(clipper)) as clipper).SetInfo(_clipper);
		return gObject;
	}

	private GameObject init_Cancel(GameObject _parent) {
		// Uses layer 22 so the topmost camera draws it.
		GameObject gObject = createGUI_Plane("infoCancel", 6, new Vector2(34.7f, -24.6f), 8, 22);
		gObject.transform.parent = _parent.transform;
		gui_button_Cancel = gObject.AddComponent(typeof(BattleGUI_ButtonOnOff)) as BattleGUI_ButtonOnOff;
		gui_button_Cancel.SetTexture(path_button_cancel);
		return gObject;
	}


	/// <summary>
	/// Rebuilds only the photo and rewrites the other elements in place. The photo gets all_Offset
	/// added after init_photo. The artist reset must come before reshow_photoFairyAdditional so the
	/// element offset is applied once to the start position.
	/// </summary>
	private void renew_Info(pBookShowType _type, int _index) {
		guiTable _table;
		Vector2 _offsetPosition;
		// For a type outside the three books the defaults are left as they are and the photo is
		// rebuilt with them.
		_table = new guiTable();
		_offsetPosition = new Vector2();
		switch (_type) {
		case pBookShowType.monsterBook:
			_table = guiTable.monsterBook;
			_offsetPosition = GlobalVariable.monsterDatabase[_index].bookPos;
			break;
		case pBookShowType.bossBook:
			_table = guiTable.bossBook;
			_offsetPosition = GlobalVariable.bossDatabase[_index].bookPos;
			break;
		case pBookShowType.fairyBook:
			_table = guiTable.fairyBook;
			_offsetPosition = GlobalVariable.fairyDatabase[_index].bookPos;
			break;
		}
		Destroy(object_Photo);
		init_photo(_index, _table, _offsetPosition);
		object_Photo.transform.localPosition = object_Photo.transform.localPosition + all_Offset;
		reshow_photoArtist(_type, _index);
		reshow_AttributeAndName(_type, _index);
		reshow_RaceOrRate(_type, _index);
		reshow_FourValueAndDescription(_type, _index);
		if (_type == pBookShowType.fairyBook) {
			reshow_photoFairyAdditional(_index);
			reshow_FairySkill(_index);
			// Resets the tag state for the new entry; hadTag follows the same 999 rule as
			// init_photoFairyTag.
			tagScript.renewInfo(hadChangedTag);
			hadTag = true;
			if (GlobalVariable.fairyDatabase[_index].matureLevel == 999) {tagScript.SetUnShow();hadTag = false;}
		}
	}

	private GameObject reshow_photoArtist(pBookShowType _type, int _index) {
		string _artist = null;
		string _copyright = null;
		switch (_type) {
		case pBookShowType.monsterBook:
			_artist = GlobalVariable.monsterDatabase[_index].artist;
			_copyright = GlobalVariable.monsterDatabase[_index].copyright;
			break;
		case pBookShowType.bossBook:
			_artist = GlobalVariable.bossDatabase[_index].artist;
			_copyright = GlobalVariable.bossDatabase[_index].copyright;
			break;
		case pBookShowType.fairyBook:
			_artist = GlobalVariable.fairyDatabase[_index].artist;
			_copyright = GlobalVariable.fairyDatabase[_index].copyright;
			break;
		}
		// GameObject.Find returns active objects only and matches by name across the whole scene,
		// so a second object named "Astist" could be picked up instead.
		GameObject gObject = GameObject.Find("Astist");
		string _string;
		_string = "<size=20>" + stringArtist + "</size>" + _artist;
		(gObject.GetComponent(typeof(TextMesh)) as TextMesh).text = _string;
		Vector3 _artistPos = gObject.transform.localPosition;
		_artistPos.x = startPosition_Artist.x;
		gObject.transform.localPosition = _artistPos;
		_artistPos = gObject.transform.localPosition;
		_artistPos.y = startPosition_Artist.y;
		gObject.transform.localPosition = _artistPos;
		(gObject.GetComponent(typeof(Renderer)) as Renderer).enabled = _artist != string.Empty;
		bool _copyrightOK = _copyright != string.Empty;
		GameObject gObject_Copyright = GameObject.Find("Copyright");
		(gObject_Copyright.GetComponent(typeof(TextMesh)) as TextMesh).text = _copyright;
		(gObject_Copyright.GetComponent(typeof(Renderer)) as Renderer).enabled = _copyrightOK;
		if (!_copyrightOK) {
			_artistPos = gObject.transform.localPosition;
			_artistPos.y = startPosition_Artist.y - 2.3f;
			gObject.transform.localPosition = _artistPos;
		}
		return gObject;
	}

	/// <summary>
	/// Works only if the page built at Start created an element frame; otherwise the artist keeps
	/// its position. An element of none gives a zero offset.
	/// </summary>
	private void reshow_photoFairyAdditional(int _index) {
		elements fairyElement = GlobalVariable.fairyDatabase[_index].atkElement;
		if (object_Elements != null) {
			changeTexture(object_Elements, path_frameElement[(int)fairyElement]);
			Vector3 offset;
			offset = new Vector3();
			switch (fairyElement) {
			case elements.fire: offset = new Vector3(-1.2f, 1.5f, 0); break;
			case elements.water: offset = new Vector3(-1.2f, 1.5f, 0); break;
			case elements.earth: offset = new Vector3(-1.2f, 0.8f, 0); break;
			case elements.wind: offset = new Vector3(-2.0f, 2f, 0); break;
			case elements.light: offset = new Vector3(-0.5f, 2.3f, 0); break;
			case elements.dark: offset = new Vector3(-1.5f, 1.6f, 0); break;
			}
			object_Artist.transform.localPosition = object_Artist.transform.localPosition + offset;
		}
	}

	private void reshow_AttributeAndName(pBookShowType _type, int _index) {
		elements _ele;
		_ele = new elements();
		string _name = null;
		switch (_type) {
		case pBookShowType.monsterBook:
			_ele = GlobalVariable.monsterDatabase[_index].atkElement;
			_name = GlobalVariable.monsterDatabase[_index].name;
			break;
		case pBookShowType.bossBook:
			_ele = GlobalVariable.bossDatabase[_index].atkElement;
			_name = GlobalVariable.bossDatabase[_index].name;
			break;
		case pBookShowType.fairyBook:
			_ele = GlobalVariable.fairyDatabase[_index].atkElement;
			_name = GlobalVariable.fairyDatabase[_index].name;
			break;
		}
		// Casts the element to int to index the seven-entry attribute icon array.
		changeTexture(object_Attribute, path_fairyElement[(int)_ele]);
		(object_Name.GetComponent(typeof(TextMesh)) as TextMesh).text = _name;
		object_Name.name = _name;
	}

	/// <summary>
	/// Monster and boss pages update the race text and move its title left by the new length, -3.6
	/// per character minus 1; fairy pages only switch stars on or off.
	/// </summary>
	private void reshow_RaceOrRate(pBookShowType _type, int _index) {
		Vector3 _titlePos;
		switch (_type) {
		case pBookShowType.monsterBook:
			(object_Race.GetComponent(typeof(TextMesh)) as TextMesh).text = GlobalVariable.monsterDatabase[_index].race;
			_titlePos = object_RaceTitle.transform.localPosition;
			_titlePos.x = object_Race.GetComponent<TextMesh>().text.Length * -3.6f -1;
			object_RaceTitle.transform.localPosition = _titlePos;
			break;
		case pBookShowType.bossBook:
			(object_Race.GetComponent(typeof(TextMesh)) as TextMesh).text = GlobalVariable.bossDatabase[_index].race;
			_titlePos = object_RaceTitle.transform.localPosition;
			_titlePos.x = object_Race.GetComponent<TextMesh>().text.Length * -3.6f -1;
			object_RaceTitle.transform.localPosition = _titlePos;
			break;
		case pBookShowType.fairyBook:
			int _rate = GlobalVariable.fairyDatabase[_index].getRareValue();
			for (int _i = 0; _i < 5; _i++) {
				(GameObject.Find("Rate"+_i).GetComponent(typeof(Renderer)) as Renderer).enabled = _i < _rate;
			}
			break;
		}
	}

	/// <summary>
	/// The five slots default to empty strings, so an unknown type blanks every value. Slot 4 is
	/// the description, which is wrapped at 32 like the initial build.
	/// </summary>
	private void reshow_FourValueAndDescription(pBookShowType _type, int _index) {
		string[] showString = new string[5]{string.Empty, string.Empty, string.Empty, string.Empty, string.Empty};
		switch (_type) {
		case pBookShowType.monsterBook:
			showString[0] = GlobalVariable.monsterDatabase[_index].hpMax.ToString();
			showString[1] = GlobalVariable.monsterDatabase[_index].dropEXP.ToString();
			showString[2] = GlobalVariable.monsterDatabase[_index].attack.ToString();
			showString[3] = GlobalVariable.monsterDatabase[_index].defense.ToString();
			showString[4] = GlobalVariable.monsterDatabase[_index].description;
			break;
		case pBookShowType.bossBook:
			showString[0] = GlobalVariable.bossDatabase[_index].hpMax.ToString();
			showString[1] = GlobalVariable.bossDatabase[_index].dropEXP.ToString();
			showString[2] = GlobalVariable.bossDatabase[_index].attack.ToString();
			showString[3] = GlobalVariable.bossDatabase[_index].defense.ToString();
			showString[4] = GlobalVariable.bossDatabase[_index].description;
			break;
		case pBookShowType.fairyBook:
			showString[0] = GlobalVariable.fairyDatabase[_index].hp.ToString();
			showString[1] = GlobalVariable.fairyDatabase[_index].mpMax.ToString();
			showString[2] = GlobalVariable.fairyDatabase[_index].atk.ToString();
			showString[3] = GlobalVariable.fairyDatabase[_index].def.ToString();
			showString[4] = GlobalVariable.fairyDatabase[_index].description;
			break;
		}
		// Relies on object_FourValue having exactly the four slots filled in by init_Data.
		for (int _i = 0; _i < object_FourValue.Length; _i++) {
			(object_FourValue[_i].GetComponent(typeof(TextMesh)) as TextMesh).text = showString[_i];
		}
		(object_Description.GetComponent(typeof(TextMesh)) as TextMesh).text = StringProcess.composing(showString[4], 32);
	}

	/// <summary>
	/// Finds rows by name, so the fairy built at Start must have had at least as many skills as
	/// this one. Rows are only ever hidden here, never shown; showInfoObject turns them back on
	/// before this runs.
	/// </summary>
	private void reshow_FairySkill(int _index) {
		Fairies _fairyData = GlobalVariable.fairyDatabase[_index];
		for (int _count = 0; _count < _fairyData.skillOpenLv.Length; _count++) {
			Skill skillData = BattleVariables.GetSkillData(_fairyData.skillIndex[_count]);
			(GameObject.Find("sk" + _count + "_name").GetComponent(typeof(TextMesh)) as TextMesh).text = skillData.name;
			(GameObject.Find("sk" + _count + "_description").GetComponent(typeof(TextMesh)) as TextMesh).text = GlobalVariable.fairySkillEffect[skillData.show];
			(GameObject.Find("sk" + _count + "_LevelValue").GetComponent(typeof(TextMesh)) as TextMesh).text = "LV." + _fairyData.skillOpenLv[_count];
			(GameObject.Find("sk" + _count + "_MpCostValue").GetComponent(typeof(TextMesh)) as TextMesh).text = skillData.mpCost.ToString();
			// The same open-level rule as init_FairySkillData, so a locked skill is hidden whether
			// the page was built or refreshed.
			if (_fairyData.skillOpenLv[_count] > _fairyData.levelMax) {
				(GameObject.Find("sk" + _count + "_name").GetComponent(typeof(Renderer)) as Renderer).enabled = false;
				(GameObject.Find("sk" + _count + "_description").GetComponent(typeof(Renderer)) as Renderer).enabled = false;
				(GameObject.Find("sk" + _count + "_Level").GetComponent(typeof(Renderer)) as Renderer).enabled = false;
				(GameObject.Find("sk" + _count + "_LevelValue").GetComponent(typeof(Renderer)) as Renderer).enabled = false;
				(GameObject.Find("sk" + _count + "_MpCost").GetComponent(typeof(Renderer)) as Renderer).enabled = false;
				(GameObject.Find("sk" + _count + "_MpCostValue").GetComponent(typeof(Renderer)) as Renderer).enabled = false;
			}
		}
	}


	private void addLogoFlash(GameObject _gameObject, string _pathFlash) {
		_gameObject.AddComponent(typeof(LogoFlash));
		_gameObject.GetComponent<LogoFlash>().SetFlashTexturePath(_pathFlash);
	}


	/// <summary>
	/// The final argument 0 is passed unchanged to AddTextureClipper.
	/// </summary>
	private GameObject addClipper(Vector3 _positon, Vector3 _scale) {
		return textureData.AddTextureClipper(_positon, _scale, 0f);
	}

	/// <summary>
	/// Each plane is created against pBookCamera. The overload below uses the pictorialBook table
	/// for the page's own artwork.
	/// </summary>
	private GameObject createGUI_Plane(string _name, int _renderQueueLayer, Vector2 _position, guiTable _guiTable, int _id, int _cameraMaskLayer) {
		return textureData.InstantiatePlaneObject(pBookCamera, _name, _renderQueueLayer, _position, _guiTable, _id, _cameraMaskLayer);
	}

	private GameObject createGUI_Plane(string _name, int _renderQueueLayer, Vector2 _position, int _id, int _cameraMaskLayer) {
		return textureData.InstantiatePlaneObject(pBookCamera, _name, _renderQueueLayer, _position, guiTable.pictorialBook, _id, _cameraMaskLayer);
	}

	private void changeTexture(GameObject _gObject, string _path) {
		textureData.ReloadTexture(_gObject, _path);
	}

	/// <summary>
	/// Text objects are scaled to a tenth after creation, matching the tenth scale applied to the
	/// photo.
	/// </summary>
	private GameObject createGUI_Text(string _name, int _renderQueueLayer, Vector2 _position, string _string, TextAnchor _anchor, int _fontSize, int _cameraMaskLayer) {
		GameObject gObject = textureData.Instantiate3DTextObject(pBookCamera, _name, _renderQueueLayer, _position, _string, _anchor, _fontSize, Color.white, _cameraMaskLayer);
		gObject.transform.localScale = gObject.transform.localScale * 0.1f;
		return gObject;
	}

	private Camera addCamera(GameObject _gameObject, int[] _cullingMask, float _depth) {
		// CameraClearFlags.Depth clears only the depth buffer, so each camera draws over those
		// with lower depth instead of wiping them.
		return textureData.AddCameraAtGameObject(_gameObject, CameraClearFlags.Depth, _cullingMask, true, 32, 15, _depth);
	}
}
