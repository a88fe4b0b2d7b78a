/*
 * Builds and drives the dialogue screen, making every plane and text through the
 * galvorixTextureData added in Awake and placing it for the "DialogCamera". InitalBoard must
 * finish first: it builds the objects, slides the board in, then makes the clipper the dialogue
 * text needs. Each line then goes through ShowSentence, which sets portrait, focus colours,
 * background, name plate and text, or through ShowIntermission, which hides those behind one
 * centred text until the next ShowSentence removes it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public partial class DialogGUIManager : MonoBehaviour {
	
	public Camera dialogCamera;
	public galvorixTextureData textureData;
	
	private GameObject parentObject;
	
	private GameObject background;

	private GameObject board;
		
	private GameObject waitForClick;
	
	/// <summary>
	/// Index 0 is an empty container of both plates, 1 the left plate, 2 the right; moveNameBoard
	/// moves one plate the first time and the container afterwards.
	/// </summary>
	private GameObject[] nameTitle = new GameObject[3] ;
	private GameObject[] speakerObject = new GameObject[2] ;
	
	private GameObject diaText;
	private GameObject[] nameText = new GameObject[2] ;
	private bool firstTime = true ;
	private bool nameBoardSideisLeft; 
	
	public Texture2D mask ;
	private GameObject textClipper ;
	
	public Sex playerSex ;
	
	/// <summary>
	/// Made by ShowIntermission; hadIntermission makes the next ShowSentence destroy it and show
	/// the hidden objects again.
	/// </summary>
	private GameObject intermission ;
	public bool hadIntermission ;
	
	//====================================================================================================	
	//================== Main Function ====================================================================
	//====================================================================================================
	
	public virtual void Awake() {
		// Both are set before InitalBoard, as every create and change call goes through
		// textureData with this camera.
		dialogCamera = GameObject.Find("DialogCamera").GetComponent<Camera>() ;
		textureData = gameObject.AddComponent(typeof(galvorixTextureData)) as galvorixTextureData ;
	}	
	
	// Use this for initialization
	public virtual IEnumerator InitalBoard() {
		parentObject = GameObject.Find("Dialog");
		
		// Layers: background 0, portraits 1, board 2, name plates and click marker 3, texts 4; all
		// objects here use camera layer 24.
		background = createGUI_Plane ("background", 0, new Vector2(0f, 0f),4, 24);
		background.transform.parent = parentObject.transform ;

		// The board starts at x -960, the same start given to BattleGUI_Move below, which slides
		// it to x 0 in 0.35 seconds.
		board = createGUI_Plane("board", 2, new Vector2(-960f, -212.5f), 0, 24);
		board.transform.parent = parentObject.transform ;
		
		nameTitle[0] = new GameObject("nameTitle");
		nameTitle[0].transform.parent = parentObject.transform ;
		
		nameTitle[1] = createGUI_Plane("name_L", 3, new Vector2(-635f, -85f), 1, 24);
		nameTitle[1].transform.parent = nameTitle[0].transform ;
		nameText[0] = addNameText(nameTitle[1]);
		var leftNamePos = nameText[0].transform.localPosition;
		leftNamePos.x = 0.05f ;
		nameText[0].transform.localPosition = leftNamePos;
		
		nameTitle[2] = createGUI_Plane("name_R", 3, new Vector2(645f, -85f), 2, 24);
		nameTitle[2].transform.parent = nameTitle[0].transform ;
		nameText[1] = addNameText(nameTitle[2]);
		var rightNamePos = nameText[1].transform.localPosition;
		rightNamePos.x = -0.07f ;
		nameText[1].transform.localPosition = rightNamePos;
		
		waitForClick = createGUI_Plane("click", 3, new Vector2(450f, -280f), 3, 24);
		waitForClick.transform.parent = parentObject.transform ;
		waitForClick.renderer.enabled = false;
		waitForClick.AddComponent(typeof(BattleGUI_Flicker));
		
		mask = loadMaskTexture();
		// Read once here, so updateSpeaker uses the sex the player had when the board was built.
		playerSex = GlobalVariable.player.sex ;
		
		var boardMove = board.AddComponent(typeof(BattleGUI_Move)) as BattleGUI_Move;
		boardMove.SetInfo(new Vector2(-960f, -212.5f), new Vector2(0 , -212.5f), 0.35f);
		// The clipper is made only after the slide, so a caller yielding on this coroutine has it
		// ready for showDialogText.
		yield return new WaitForSeconds (0.35f);
		
		textClipper = new GameObject("TextClipper");
		textClipper.transform.parent = parentObject.transform ;
		textClipper.transform.localPosition = new Vector3(0f , -212.5f , -405);
		textClipper.transform.localScale = board.transform.localScale - new Vector3(0 , 17 , 0);
	}


	/// <summary>
	/// Clears any intermission, then sets portrait, focus colours and background before the plate
	/// moves and the text appears. For "T0" only portrait, colours and background change; the plate
	/// and the old text stay.
	/// </summary>
	public virtual IEnumerator ShowSentence(DSpeaker _Dsp ,bool _side , string _string ,string _map ) {
		
		if(hadIntermission){
			Destroy(intermission);
			hideObject(true);
			hadIntermission = false ;
		}
		
		updateSpeaker(_Dsp, _side);
		speakerColor(_side);
		updateMap(_map);
		
		if( _Dsp.nr != "T0" ){
		yield return StartCoroutine(moveNameBoard(_side));
		showDialogText(Dialog.composing(_string, 42));
		}
	}
	
	/// <summary>
	/// Adds a plane of dialog entry 10 on layer 10 with a centred white size 38 text on layer 11,
	/// may change the background, then hides board, text, plates and portraits. Returning null
	/// makes a yielding coroutine wait one frame.
	/// </summary>
	public virtual object ShowIntermission(string _string ,string _map ) {
		intermission = createGUI_Plane ("Intermission", 10, new Vector2(0f, 0f), 10, 24);
		intermission.transform.parent = parentObject.transform ;

		var middleText = createGUI_Text (string.Empty, 11, new Vector2(0f, 0f), _string, TextAnchor.MiddleCenter, 38, Color.white, 24) ;
		middleText.GetComponent<TextMesh>().alignment = TextAlignment.Center ;
		middleText.transform.parent = intermission.transform ;
		
		updateMap(_map);
		
		hideObject(false);
		hadIntermission = true ;
		
		return null ;
	}
	
	// 放開時有文字的界面動畫 or Disable也可
	public virtual void OnOFF_waitForClick(bool _bool) {
		waitForClick.renderer.enabled = _bool;
	}
	
	//====================================================================================================	
	//================== Sub Function ====================================================================
	//====================================================================================================
	
	private GameObject addNameText(GameObject _gameObject){
		
		// Each plate gets an empty shadowed size 30 text, raised 0.1 in the plate's local y;
		// changeTextWithShadow fills it later.
		var obj = createGUI_Text_WithShadow(string.Empty, 4, Vector2.zero, string.Empty, TextAnchor.UpperCenter, 30, Color.white, 24);
		obj.transform.parent = _gameObject.transform ;
		var textPos = obj.transform.localPosition;
		textPos.y = 0.1f ;
		obj.transform.localPosition = textPos;
		
		return obj ;
	}
	
	/// <summary>
	/// Null or empty keeps the background; "0" brings back dialog entry 4, the picture InitalBoard
	/// starts with; other values name a file, so "3" loads "Texture/Map/map_3".
	/// </summary>
	private void updateMap(string _map){
		if(string.IsNullOrEmpty(_map))
			return ;
		else if( _map == "0" )
			changeTexture(background ,guiTable.dialog ,4, 0, new Vector2(0f, 0f));			
		else			
			changeTexture(background, "Texture/Map/map_" + _map , 0, new Vector2(0f, 0f));
	}
	
	private void changeTextWithShadow(GameObject _source ,string _string ){
		// Writes into the object's own TextMesh and each one below it, so a shadow text made under
		// it changes too.
		var tm = _source.GetComponentsInChildren<TextMesh>();
		for(var k =0 ; k < tm.Length; k++ )
			tm[k].text = _string;
	}
	
	/// <summary>
	/// Puts the speaker's name on the plate of its side and its portrait on that side, index 0
	/// being the left as in nameText. "N1" is the player, drawn by sex from the player table;
	/// another "N" speaker is the NPC table entry of its number; any other speaker ("T0", a
	/// monster) has no picture, and the empty entry hides that side's portrait. The portrait sits
	/// on layer 1, between the background and the board, at the speaker's side position and scale.
	/// </summary>
	private void updateSpeaker(DSpeaker _Dsp, bool _side){
		var k = (_side) ? 0 : 1 ;
		var _position = (_side) ? _Dsp.sideL : _Dsp.sideR ;
		var _table = guiTable.plane_NPC ;
		var _id = 0 ;
		
		changeTextWithShadow(nameText[k], _Dsp.displayName);
		
		if( _Dsp.nr == "N1" ){
			_table = guiTable.plane_Player ;
			// Picture 101 of the player table for Sex.male, 1 otherwise; "N12" gives picture 12 of
			// the NPC table.
			_id = (playerSex == Sex.male) ? 101 : 1 ;
		}else if( _Dsp.nr.StartsWith("N") )
			_id = int.Parse(_Dsp.nr.Substring(1));
		
		// Each side's portrait is made once, then only retextured and moved, so its DialogObject
		// keeps the z it read in Awake.
		if(speakerObject[k] == null){
			speakerObject[k] = createGUI_Plane((_side) ? "speaker_L" : "speaker_R", 1, _position, _table, _id, 24);
			speakerObject[k].transform.parent = parentObject.transform ;
			speakerObject[k].AddComponent(typeof(DialogObject));
		}else
			changeTexture(speakerObject[k], _table, _id, 1, _position);
		
		adjustObjectScale(speakerObject[k], _Dsp.scale);
		// "!" speakers are drawn black.
		speakerObject[k].GetComponent<DialogObject>().SetInfo(_Dsp.isUnkonow, _side);
	}
	
	private void speakerColor(bool _focusSide)
	{
		// Only portraits already made get the focus; a side never used is still null.
		for(var k =0 ; k < 2 ; k++ )
			if(speakerObject[k] != null )
				speakerObject[k].GetComponent<DialogObject>().SetFocusInfo(_focusSide);
	}
	
	/// <summary>
	/// Slides a name plate 315 units in 0.25 seconds, +x when _side is true and -x when false. The
	/// first call moves that side's plate; later a side change moves the container. Starting left:
	/// left plate +315; switching right, the container goes -315, so the left plate is back at its
	/// start and the right one 315 left of its start. Repeating a side waits for nothing.
	/// </summary>
	private IEnumerator moveNameBoard(bool _side){
		Vector2 _position = new Vector2() ;
		var showTime = 0.25f ;
		
		if(firstTime){
			_position.x = nameTitle[(!_side) ?2 :1 ].transform.localPosition.x;
			_position.y = nameTitle[(!_side) ?2 :1 ].transform.localPosition.y;
			
			var boardMove = nameTitle[(!_side) ?2 :1 ].AddComponent(typeof(BattleGUI_Move)) as BattleGUI_Move ;
			boardMove.SetInfo(_position, _position + ((!_side) ?new Vector2(-315 , 0 ) :new Vector2(315 , 0)) , showTime );
			firstTime = false ;
			nameBoardSideisLeft = _side ;
			
			yield return new WaitForSeconds(showTime);
		}else if( nameBoardSideisLeft != _side){
			_position.x = nameTitle[0].transform.localPosition.x;
			_position.y = nameTitle[0].transform.localPosition.y;
			
			var boardMove = nameTitle[0].AddComponent(typeof(BattleGUI_Move)) as BattleGUI_Move ;
			boardMove.SetInfo(_position, _position + ((!_side) ?new Vector2(-315 , 0 ) :new Vector2(315 , 0)) , showTime );
			nameBoardSideisLeft = _side ;
			
			yield return new WaitForSeconds(showTime);
		}
	}
	
	/// <summary>
	/// Made on the first call and clipped by textClipper, so InitalBoard must have finished; later
	/// calls only replace its text.
	/// </summary>
	private void showDialogText(string _str){
		if(diaText == null ){
			diaText = createGUI_Text (string.Empty, 4, new Vector2( -400f, -140f),  _str,  TextAnchor.UpperLeft,  38  , Color.white, 24) ;
			diaText.transform.parent = parentObject.transform ;
			var diaTextClip = diaText.AddComponent(typeof(clipper)) as clipper ;
			diaTextClip.SetInfo(textClipper);
		}
		else
			diaText.GetComponent<TextMesh>().text = _str ;
	}
	
	private void adjustObjectScale(GameObject _gameObject, float _scale) {
		var test = _gameObject.transform.localScale;
		var test2 = test* _scale;
		_gameObject.transform.localScale = new Vector3(test2.x , test2.y ,test.z );
	}
	
	/// <summary>
	/// true enables and false disables the board, the text if made, every renderer under the plate
	/// container and the portraits if made; background and click marker stay as they are.
	/// </summary>
	private void hideObject(bool _isShow){
		board.renderer.enabled = _isShow;
		if(diaText != null) diaText.renderer.enabled = _isShow;

		var go = nameTitle[0].GetComponentsInChildren<Renderer>();
			for(var k =0 ; k <  go.Length; k++)
				go[k].renderer.enabled = _isShow;
		
		if(speakerObject[0] != null) speakerObject[0].renderer.enabled = _isShow;
		if(speakerObject[1] != null) speakerObject[1].renderer.enabled = _isShow;
	}
	
	//====================================================================================================	
	//================== Create Object ====================================================================
	//====================================================================================================

	
	private GameObject createGUI_Plane(string _name, int _renderQueueLayer, Vector2 _position,int _id, int cameraMaskLayer) {
		// This form always uses the dialog table; the next takes any table.
		return textureData.InstantiatePlaneObject(dialogCamera, _name, _renderQueueLayer, _position, guiTable.dialog, _id, cameraMaskLayer);
	}
	
	private GameObject createGUI_Plane(string _name, int _renderQueueLayer, Vector2 _position, guiTable _guiTable ,int _id, int cameraMaskLayer) {
		return textureData.InstantiatePlaneObject(dialogCamera, _name, _renderQueueLayer, _position, _guiTable, _id, cameraMaskLayer);
	}
	
	
	/// <summary>
	/// Loads the new picture, then places the object again on the layer and position for the
	/// camera.
	/// </summary>
	private void changeTexture(GameObject _gObject, string _path, int _renderQueueLayer, Vector2 _position) {
		
		textureData.ReloadTexture(_gObject, _path);
		textureData.AdjustPositionAwayCamera(dialogCamera, _gObject, _renderQueueLayer, _position);
	}
	
	private void changeTexture(GameObject _gObject , guiTable _guiTable , int _id , int _renderQueueLayer, Vector2 _position) {
		
		textureData.ReloadTexture(_gObject, _guiTable , _id );
		textureData.AdjustPositionAwayCamera(dialogCamera, _gObject, _renderQueueLayer, _position);
	}
	

	
	//====================================================================================================
	//==================================  Create Text  ===================================================
	//====================================================================================================	
	
	
	private GameObject createGUI_Text (string _name, int _renderQueueLayer, Vector2 _position, string _string, TextAnchor _anchor, int _fontSize  , Color _fontColor , int cameraMaskLayer) {
		
		return textureData.Instantiate3DTextObject(dialogCamera, _name, _renderQueueLayer, _position, _string, _anchor, _fontSize, _fontColor, cameraMaskLayer) ;
	}
	
	private GameObject createGUI_Text_WithShadow (string _name, int _renderQueueLayer, Vector2 _position, string _string, TextAnchor _anchor, int _fontSize, Color _fontColor , int cameraMaskLayer) {
		
		var obj = createGUI_Text(_name, _renderQueueLayer, _position, _string, _anchor, _fontSize, _fontColor, cameraMaskLayer);
		textureData.AddTextShadow(obj);
		
		return obj ;
	}
	

	
	private Texture2D loadMaskTexture(){
		// Logs a warning and returns null when the asset can't be loaded.
		var _texture = (Texture2D) Resources.Load ("galvorix/Texture/UI/dialog/dialogCharMask", typeof(Texture2D)) ;
		if (_texture == null )
			Debug.LogWarning("DialogGUIManager @loadMaskTexture Error ! ");
		
		return  _texture;
	}
	
	
	public virtual void Main () {
	

	}
}
