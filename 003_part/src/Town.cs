/*
 * Entry logic for the town scene. `Start` sets the game state, waits for the mail count, adds a
 * dialog button and shows either the first tutorial, a one-time death tutorial or the news page.
 * It then restores the saved music position, makes sure a shop manager exists and enables the town
 * buttons. `Update` watches for a hold of more than four touches or the space key; after about
 * five seconds it clears the saved password and loads the "OP" scene. `tutorialDialogTP1` hands
 * control to an additive "Dialog" scene and waits until `tutorialDialogDone` is called back.
 */
using UnityEngine;
using System.Collections;

public class Town : MonoBehaviour {
	/// <summary>
	/// Seconds the reset gesture has been held so far.
	/// </summary>
	private float timeCount_2;
	UpdateData update;
	/// <summary>
	/// Both a `PlayerPrefs` key and a prefab name; it becomes "Tutorial_07" on the death path.
	/// </summary>
	string tutorialKey = "Tutorial_01";
	bool tutorialDialogFlag;
	bool oneTime = true;
	public IEnumerator Start () {
		GlobalVariable.state = stateType.town;
		// The later `Find("Town")` call and the object name stored for the dialog callback both
		// depend on this name.
		gameObject.name = "Town";
		Resources.UnloadUnusedAssets();
		
		yield return new WaitForEndOfFrame();
		if(GlobalVariable.player.getLevel() == 1)
		{
			GlobalVariable.player.setHp(GlobalVariable.player.hpMaxFull());
		}
		
		// `newMailCheck` uses `update`, so it must be assigned before that call.
		if(this.gameObject.GetComponent("UpdateData"))    update = this.gameObject.GetComponent<UpdateData>();
		else	update = this.gameObject.AddComponent<UpdateData>();
		yield return StartCoroutine(newMailCheck());
		addTownDialogButton();
		
		// Setting the news key here means that a later `lastestNews` call won't open the news
		// page.
		if(GlobalVariable.tutorial_phase == "TP1"){
			Instantiate(Resources.Load("Prefab/Tutorial/"+tutorialKey, typeof(GameObject)));
			(FindObjectOfType(typeof(Tutorial)) as Tutorial).callFunction = tutorialDialogTP1;
			PlayerPrefs.SetInt(tutorialKey, 1);
			PlayerPrefs.SetString(GlobalVariable.newsKey,"true");
		}
		else if(GlobalVariable.player.getDeathFlag()){
			tutorialKey = "Tutorial_07";
			// Key presence alone marks this tutorial as seen, so it shows once.
			if(!PlayerPrefs.HasKey(tutorialKey)){
				Instantiate(Resources.Load("Prefab/Tutorial/"+tutorialKey, typeof(GameObject)));
				PlayerPrefs.SetInt(tutorialKey, 7);
			}
		}
		else
			lastestNews();
		
		if(PlayerPrefs.HasKey(GlobalVariable.musicTimeKey)){
			var tempTime = PlayerPrefs.GetFloat(GlobalVariable.musicTimeKey);
			gameObject.audio.time = tempTime;
			gameObject.audio.volume = PlayerPrefs.GetFloat(GameSetting.getBgmSaveName(), 1);
			// The saved time is deleted after use, so only this load restores it.
			PlayerPrefs.DeleteKey(GlobalVariable.musicTimeKey);
		}
		if(!GameObject.Find("pShopManager"))
			Instantiate(Resources.Load("galvorix/Prefab/pShopManager"));
			
		GameObject.Find("Town").GetComponent<TownButtonControl>().townButtonStateSetting(true);
	}
	public void Update () {
		// Always true, so this branch runs when `oneTime` is true, once after each hold ends.
		var key = true;
		if( (Input.touchCount > 4) || (Input.GetKey("space")) ){
			oneTime = true;
			// At 60 fps the timer passes 5 after about 300 frames; the next frame logs out and
			// resets the timer.
			if(timeCount_2 <= 5){
				timeCount_2 += Time.deltaTime;
			}
			else{
				GlobalVariable.autoLogin = false;
				PlayerPrefs.DeleteKey(GlobalVariable.account_Password_save_name);
				GlobalVariable.password = string.Empty;
				Application.LoadLevel("OP");
				timeCount_2 = 0;
			}
		}
		else if(oneTime == key){
			oneTime = false;
			timeCount_2 = 0;
		}
	}
	public IEnumerator newMailCheck(){
		string message = null;
		int count;
		yield return StartCoroutine(update.checkMail());
		message = update.serverMessage;
		// An empty or non-numeric server reply counts as zero new mail.
		if(!string.IsNullOrEmpty(message) && int.TryParse(message, out count))
			GlobalVariable.newMailCount = count;
		else
			GlobalVariable.newMailCount = 0;
	}
	public void lastestNews(){
		var tempButton = gameObject.GetComponent(typeof(Town_Dialog_Button)) as Town_Dialog_Button;
		tempButton.type = TownDialogButtonType.none;
		if(!PlayerPrefs.HasKey(GlobalVariable.newsKey)){
			PlayerPrefs.SetString(GlobalVariable.newsKey,"true");
			// Runs only while the news key is absent, so the page opens once.
			tempButton.openNewsPageIdle();
			GameObject.Find("Cancel").GetComponent<Town_Dialog_Button>().type = TownDialogButtonType.cancel;
		}
	}
	public void addTownDialogButton(){
		var tempButton = gameObject.AddComponent(typeof(Town_Dialog_Button)) as Town_Dialog_Button;
		tempButton.type = TownDialogButtonType.none;			
	}
	public IEnumerator tutorialDialogTP1(){
		Debug.Log("AA");
		// Load Next Scene
		string dialogID = "3";
		string functionName = "tutorialDialogDone";
		
		// The "Dialog" scene gets the dialog id, this object's name and the callback method name
		// through `PlayerPrefs`.
		PlayerPrefs.SetString("DialogID", dialogID);
		PlayerPrefs.SetString("GameObjectName",gameObject.name);
		PlayerPrefs.SetString("MethodName",functionName);
		
		Application.LoadLevelAdditive("Dialog"); 	
		// Polls once per frame until `tutorialDialogDone` sets the flag.
		while(tutorialDialogFlag == false){
			yield return null;
		}
		closeTownButtonBesidesGetway();
	}
	/// <summary>
	/// Its name matches the method name stored in `tutorialDialogTP1`.
	/// </summary>
	public void tutorialDialogDone(){
		Destroy(GameObject.Find("Dialog"));
		tutorialDialogFlag = true;
	}
	
	public void closeTownButtonBesidesGetway(){
		var controller = FindObjectOfType(typeof(TownButtonControl)) as TownButtonControl;
		controller.onlyOpenOneTownButton("Town_MainGate");
	}
}
