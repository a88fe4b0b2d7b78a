/*
 * Runs one dialogue script sentence by sentence as a state machine. Start takes the dialogue id,
 * the target object name and the method name from PlayerPrefs, deleting each key so it is used
 * once, and loads the script; on failure it goes straight to the end step. changeStep runs each
 * step while dStep is wait, then stores the new step, and Update starts the following step from
 * it: load_UI, checkNext, show, waitClick, then checkNext again after a click until no sentence is
 * left. The end step calls the named method on the named object with the dialogue id.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public partial class DialogManager : MonoBehaviour {
	
	//============================================

	public DialogGUIManager diaGUI ;
	public DialogState dStep = DialogState.none;
	public sLoadState sStep = sLoadState.none;

	/// <summary>
	/// Token in a message replaced by playerName in load_show; for example "Hi $name$" shows "Hi "
	/// followed by the player's name.
	/// </summary>
	public string playerNameCoding = "$name$";
	
	public string playerName= string.Empty;
	private string diaID = string.Empty;
	
	// 路徑 Script & Info
	private string pathDScript = "DScript";
	private string pathDSpeaker = "DSpeaker";
	
	public bool loadScriptSuccess;
	
	/// <summary>
	/// Index of the current sentence; raised when a line reaches waitClick.
	/// </summary>
	public int nowPointer;
	public bool nowSideIsLeft = true;//是否為左側
	
	public string lastSpeakerNr;
	public string nowSpeakerNr;
	public DSpeaker nowSpeaker;
	public Dialogue previewDialogs;
	
	/// <summary>
	/// 0 before the first click wait, 1 while justWait runs, 2 once clicks are accepted; it is
	/// never set back to 0.
	/// </summary>
	public int firstTimeWaitOK;
	
	public string goName = string.Empty ;
	public string methodName = string.Empty ;

	public SoundEffectManager se_Manager ;
	
	//====================================================================================================	
	//================== Main Coroutine ==================================================================
	//====================================================================================================	
	
	// Use this for initialization
	public virtual void Start () {
		
		diaGUI = gameObject.AddComponent(typeof(DialogGUIManager)) as DialogGUIManager;
		playerName = GlobalVariable.player.name ;
		
		
		diaID = PlayerPrefs.GetString("DialogID");
		PlayerPrefs.DeleteKey("DialogID");
		
		goName = PlayerPrefs.GetString("GameObjectName");
		PlayerPrefs.DeleteKey("GameObjectName");
		
		methodName = PlayerPrefs.GetString("MethodName");
		PlayerPrefs.DeleteKey("MethodName");
		
		loadScriptSuccess = loadDScript();
		
		if(loadScriptSuccess)
			StartCoroutine(changeStep(DialogState.load_UI));
		else
			StartCoroutine(changeStep(DialogState.dialogFin));
	}
	
	public virtual IEnumerator changeStep(DialogState _next) {
		// While dStep is wait, Update starts nothing, so only this transition runs until its steps
		// finish and dStep becomes _next.
		dStep = DialogState.wait ;
		switch(_next){
			case DialogState.load_UI:
				yield return StartCoroutine(initial_GUI());
				break;
			case DialogState.checkNext:
				diaGUI.OnOFF_waitForClick(false);
				yield return initial_NextShow();
				break;	
			case DialogState.show:
				yield return StartCoroutine(load_show());
				break;
			case DialogState.waitClick:
				// The pointer moves on as soon as the line is shown; "T1" intermissions get no
				// click marker but still wait for a click.
				nowPointer++ ;
				if(nowSpeaker.nr != "T1")
					diaGUI.OnOFF_waitForClick(true);
				break;
			case DialogState.dialogFin:
				// After this dStep stays dialogFin and Update does nothing more.
				selfDestroy();
				break;
		}
		dStep = _next ;
	}
	
	public virtual IEnumerator initial_GUI() {
		nowPointer = 0 ;
		nowSideIsLeft = true ;
		
		yield return StartCoroutine(diaGUI.InitalBoard());
	}
	
	public virtual object initial_NextShow() {
		sStep = sLoadState.load;
		
		// At the end of the script, finish; a script with no sentences also empties diaID, so the
		// callback gets an empty id.
		if( nowPointer == previewDialogs.sentence.Length){
			if( nowPointer == 0 )
				diaID = string.Empty ;
			sStep = sLoadState.finish ;
		}else{
			createSpeaker(nowPointer , previewDialogs.sentence[nowPointer]);
			sStep = sLoadState.next ;
		}
		return null ;
	}
	
	public virtual IEnumerator load_show() {
		var message = previewDialogs.sentence[nowPointer].spMessage;
		
		if(message.Contains(playerNameCoding)) 
			message = message.Replace( playerNameCoding , playerName);
		
		if(nowSpeaker.nr == "T1"){
			yield return diaGUI.ShowIntermission(message, previewDialogs.sentence[nowPointer].spBGIndex);
		}else{
			yield return StartCoroutine(diaGUI.ShowSentence(nowSpeaker, nowSideIsLeft, message, previewDialogs.sentence[nowPointer].spBGIndex));
		}
	}
	
	//====================================================================================================	
	//================== Update ==========================================================================
	//====================================================================================================	
	
	// Update is called once per frame
	public virtual void Update () {
		if(dStep == DialogState.none ) return;
		else if( dStep == DialogState.wait ) return ;
	
		switch (dStep){
			case DialogState.load_UI:
				StartCoroutine(changeStep(DialogState.checkNext));
				break;
			case DialogState.checkNext:
				switch(sStep){
					case sLoadState.next :
						StartCoroutine(changeStep(DialogState.show));
						break;
					case sLoadState.finish:
						StartCoroutine(changeStep(DialogState.dialogFin));
						break;
					default :
						break;
				}
				break;
			case DialogState.show:
				StartCoroutine(changeStep(DialogState.waitClick));
				break ;
			case DialogState.waitClick:
				if (Input.GetMouseButtonUp(0) && firstTimeWaitOK == 2){
					playSE(); 
					StartCoroutine(changeStep(DialogState.checkNext));
				}
				// The first frame of the first wait starts justWait, so the first click is only
				// taken after 0.5 seconds.
				if (firstTimeWaitOK == 0 ) StartCoroutine(justWait());
		
				// "T0" lines go on without a click.
				if( nowSpeaker.nr == "T0") 
					StartCoroutine(changeStep(DialogState.checkNext));
				break;
			default :
				break;
		}
	}
	
	//====================================================================================================	
	//================== Sub Function ====================================================================
	//====================================================================================================
	
	public virtual void playSE(){
		
		if (se_Manager == null )
			se_Manager = (SoundEffectManager)(FindObjectOfType(typeof(SoundEffectManager)));
		se_Manager.AudioClipSelect(SoundEffectClip.Confirm);
	}
	
	public virtual void createSpeaker(int _pointer ,Sentence _sentence){
		//===================== S1 判斷聲音要從左/右 =====================
		if(_pointer == 0) {
			nowSpeakerNr = _sentence.spName ;
			lastSpeakerNr = _sentence.spName ;
		}else {
			lastSpeakerNr = nowSpeakerNr ;
			nowSpeakerNr = _sentence.spName ;
		}
		
		// The side flips whenever the speaker code differs from the previous one, "!" included:
		// codes N2, N2, N3, N2 are drawn left, left, right, left.
		if( nowSpeakerNr != lastSpeakerNr )
			nowSideIsLeft = ( !nowSideIsLeft );
		//===================== E1 判斷聲音要從左/右 ===================== 
	
		var _tempName = _sentence.spName.Replace("!" , string.Empty);
		var saveLocalus = Dialog.Unicode2Base64(pathDSpeaker + _tempName);
		
		// Codes with a "T" anywhere get an empty name; others use a saved speaker entry under the
		// key from "DSpeaker" plus the code, else a name from getName_GlobalVariable.
		if(_tempName.Contains("T")) 
			nowSpeaker = new DSpeaker(string.Empty , _tempName);
		else if( PlayerPrefs.HasKey (saveLocalus)){
			var getLocalStr = Dialog.Base64ToUnicode(PlayerPrefs.GetString(saveLocalus));
			nowSpeaker = new DSpeaker( getLocalStr );	
		}else
			nowSpeaker = new DSpeaker (getName_GlobalVariable(_tempName) , _tempName ) ;
		
		// The player's name replaces N1's name, and the later "!" check overrides both, so "N1!"
		// also shows the unknown name.
		if( nowSpeaker.nr == "N1" )
			nowSpeaker.displayName = playerName ;
		
		if( _sentence.spName.Contains("!")) {
			nowSpeaker.displayName = "？？？" ;
			nowSpeaker.isUnkonow = true ;
		}
		
	}
	
	/// <summary>
	/// Name of a speaker with no entry in the character table, from the game's own tables by its
	/// code: "M" and an index is a monster, "B" a boss, "F" or "f" a fairy. Any other code keeps the
	/// unknown name "？？？".
	/// </summary>
	public virtual string getName_GlobalVariable(string _nr){
		switch(_nr[0]){
			case 'M':
				return GlobalVariable.monsterDatabase[int.Parse(_nr.Substring(1))].name ;
			case 'B':
				return GlobalVariable.bossDatabase[int.Parse(_nr.Substring(1))].name ;
			case 'F':
			case 'f':
				return GlobalVariable.fairyDatabase[int.Parse(_nr.Substring(1))].name ;
		}
		return "？？？" ;
	}
	
	public virtual bool loadDScript (){
			
		var _succeed = false ;
		// The key is built from "DScript" plus the dialogue id; on a miss diaID is emptied, so the
		// callback gets an empty id.
		var saveLocalus = Dialog.Unicode2Base64(pathDScript + diaID);
		
		if( PlayerPrefs.HasKey (saveLocalus)){
			var getLocalStr = Dialog.Base64ToUnicode(PlayerPrefs.GetString(saveLocalus));
			previewDialogs = new Dialogue(getLocalStr);
			_succeed = true ;
		}
		else {
			Debug.Log("DialogManager Loading Dialog Error with index : "+saveLocalus);
			_succeed = false ;
			diaID = string.Empty ;
		}
		
		return _succeed ;
	}
	
	
	private void selfDestroy(){
		// Calls methodName on the object named goName, passing diaID.
		GameObject.Find(goName).SendMessage (methodName , diaID);
	}
	
	private IEnumerator justWait() {
		firstTimeWaitOK = 1;
		yield return new WaitForSeconds(0.5f);
		firstTimeWaitOK = 2;
	}
	
	public virtual void Main () {

	}
}
