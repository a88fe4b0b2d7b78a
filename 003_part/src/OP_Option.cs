/*
 * Runs the option stage spawned by OP.loginPage. It shows a version label and, one frame after
 * start, a "Touch Screen" prefab. Update reacts to flags set by OP_TouchScreen: enterOption spawns
 * the Option Button, while continueGame with autoLogin starts loading.connection. Both branches
 * share oneTime, so only one of them fires, and loading.login runs each frame once allReady and
 * continueGame are both true.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof (Loading))] 
[System.Serializable]
public class OP_Option : MonoBehaviour {
	
	private Loading loading;
	
	private UnityEngine.Rect newUser = new UnityEngine.Rect(310,330,96,50);
	
	private UnityEngine.Rect continueStory = new UnityEngine.Rect(544, 330, 96, 50);
	
	private UnityEngine.Rect continueButton = new UnityEngine.Rect(400,330,200,100);
	
	private UnityEngine.Rect clearButton = new UnityEngine.Rect(900,600,50,30);
	
	public bool continueGame;
	
	public  bool enterOption;
	
	private bool oneTime = true;
	
	IEnumerator Start(){
		name = "OP_Option";
		loading = (this.gameObject.GetComponent("Loading") as Loading);
		
		yield return new WaitForEndOfFrame();
		(Instantiate( Resources.Load("Prefab/OP/Touch Screen" ) ) as GameObject).name = "Touch Screen";

	}
	
	
	void Update(){
		bool true_ = true;
		if(enterOption == true_ && oneTime == true_){
			oneTime = false;
			(Instantiate( Resources.Load("Prefab/OP/Option Button" ) ) as GameObject).name = "Option Button";
		}
		
		if(loading.allReady == true_ && continueGame == true_)
			loading.login();
		
		
		if(GlobalVariable.autoLogin == true_ && oneTime == true_ && continueGame == true_){
			oneTime = false;
			StartCoroutine( loading.connection( GlobalVariable.user_id, GlobalVariable.password ) );
		}
			
	}
	
	public void OnGUI() {
		
		// Drawing through the adjusted GUI matrix lets the fixed label rectangle scale with the
		// screen.
		GUI.matrix = ScreenAspectAdjust.GetGUINewMartix();
		
		GUI.Label( new Rect(860,0, 100, 30), "Ver. "+GlobalVariable.version, GlobalVariable.labelStyle );
	
	}
	
	public void Main()
	{
		
	}
}
