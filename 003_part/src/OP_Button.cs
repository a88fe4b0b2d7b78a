/*
 * Makes this mesh a clickable button: a ray from the mouse is tested against its own collider
 * within 20 units. Pressing over the button shows the hover texture, plays a sound and arms
 * clickCheck. Releasing while armed restores the up texture and runs callFunction, which
 * dispatches on buttonType. Depending on the type, it spawns or destroys named OP prefabs, or
 * calls NewUser, Login or Verification on objects found by name. FixedUpdate blocks all input
 * while an "ErrorMessage" object exists.
 */
using UnityEngine;

[RequireComponent (typeof (MeshCollider))]
[RequireComponent (typeof (MeshRenderer))]
[RequireComponent (typeof (MeshFilter))]

[System.Serializable]
public class OP_Button : MonoBehaviour {
	
	public OP_Button_Kind buttonType;
	
	public Texture button_up;
	public Texture button_hover;
	
	public bool canPress = true;
	public bool isError;
	
	public bool hideVerification = true;
	private bool clickCheck;
	
	private AudioSource 	audioController;
	private AudioClip		soundEffect;
	
	void Start () {
		buttonStateChange();
		findAudioSource();
		soundEffect = Resources.Load("Audio/SoundEffect/Button_Confirm", typeof(AudioClip)) as AudioClip;
	}
	
	void Update () {
		
		if(canPress && !isError){
			Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
			RaycastHit hit = new RaycastHit();
		
			if (collider.Raycast (ray, out hit, 20.0f)){

				if(Input.GetMouseButtonDown(0))
					hover();
			}
				
			// clickCheck is only set by a press over this button, so a release counts only for a
			// press that started here.
			if(Input.GetMouseButtonUp(0) && clickCheck == true){
				buttonUP();
				callFunction();
			}
				
			// Moving the pointer off the button while pressed disarms it without running
			// callFunction.
			if(!collider.Raycast (ray, out hit, 20.0f) && clickCheck == true){
					buttonUP();
			}
			
		}
	}
	
	void FixedUpdate() {
		
		// The lookup by name repeats every physics step, so input resumes as soon as the error
		// object is gone.
		if(GameObject.Find("ErrorMessage"))
			isError = true;
		
		else
			isError = false;
			
			
	}
	
	
	
	public virtual void hover()
	{
		playSoundEffect();
		clickCheck = true;
		
		if(button_hover != null)
			this.renderer.material.mainTexture = button_hover;
	}
		
	public virtual void callFunction()
	{
		switch(buttonType)
		{
		case OP_Button_Kind.newUser :
			//call selection form
			
		
			if(hideVerification){
				// The Find checks keep a second copy of a form from opening. hideVerification
				// decides whether the NewUser or the Verification form appears.
				if( !GameObject.Find("NewUser") )
					(Instantiate( Resources.Load("Prefab/OP/NewUser") ) as GameObject).name = "NewUser";
			}
			else{
				if( !GameObject.Find("Verification") )
					(Instantiate( Resources.Load("Prefab/OP/Verification") ) as GameObject).name = "Verification";
			}
			callBackgroundCover();
			
			break;
			
		case OP_Button_Kind.login :
			//call login in form
			if(!GameObject.Find("Login") )
				(Instantiate( Resources.Load("Prefab/OP/Login") ) as GameObject).name = "Login";	
			
			callBackgroundCover();	
			break;
			
		case OP_Button_Kind.cancel :
			// Cancel removes every form and the cover, then brings back the Option Button if it is
			// missing.
			Destroy( GameObject.Find("Verification"));
			Destroy( GameObject.Find("NewUser"));
			Destroy( GameObject.Find("Login"));
			Destroy( GameObject.Find("Op Background Cover"));
			
			if(!GameObject.Find("Option Button") )
				(Instantiate( Resources.Load("Prefab/OP/Option Button" ) ) as GameObject).name = "Option Button";
			break;
			
		case OP_Button_Kind.newUser_check :
			break;
		
		case OP_Button_Kind.selection_female :
			break;
		
		case OP_Button_Kind.selection_male :
			break;
		
		case OP_Button_Kind.creationButton :
			// call creaction function
			creation();
			break;
			
		case OP_Button_Kind.loginCheck :
			login();
			break;
			
		case OP_Button_Kind.verification :
			verification();
			break;
		
		case OP_Button_Kind.selection_sex :
			selectionSetSex();
			break;
			
		}
		
	}
	
	
	public virtual void buttonUP()
	{
		clickCheck = false;
		
		// The up texture is only restored when a hover texture exists, matching the check in
		// hover.
		if(button_hover != null)
			this.renderer.material.mainTexture = button_up;
	}
	
	public virtual void buttonStateChange()
	{
		
		
		// The colour is set only when this runs; changing canPress later, as selectionSetSex does,
		// disables input without greying the button.
		if(canPress)
			this.renderer.material.color = new Color(1,1,1, 1);
		else
			this.renderer.material.color = new Color(0.5f,0.5f,0.5f, 1);
			
	}
	
	public virtual void selectionSetSex(){
		
		NewUser newUserScirpt = null;	
		GameObject selectionSex = null;	
		GameObject selectionSexIcon = null;		
		
		// This expects the NewUser, "Selection Sex" and "Selection Sex Icon" objects to exist, and
		// hides both icons while the changeSex coroutine runs.
		newUserScirpt = GameObject.Find("NewUser").GetComponent<NewUser>();
		
		selectionSex = GameObject.Find("Selection Sex");
		selectionSexIcon = GameObject.Find("Selection Sex Icon");		
		
		selectionSex.renderer.enabled = false;
		selectionSexIcon.renderer.enabled = false;
		
		canPress = false;
		
		StartCoroutine(newUserScirpt.changeSex());
	}
	
	public virtual void creation()
	{
		
		NewUser newUser = null;
		
		newUser = GameObject.Find("NewUser").GetComponent<NewUser>();
		
		newUser.creation();

		
	}
	
	public virtual void login(){
		
		Login login = null;
		login = GameObject.Find("Login").GetComponent<Login>();
		login.login();
		
	}
	
	public virtual void callBackgroundCover(){
		
		if(!GameObject.Find("Op Background Cover") )
			(Instantiate( Resources.Load("Prefab/OP/OP Background Cover" ) ) as GameObject).name = "Op Background Cover";
		
	}
	
	
	public virtual void verification(){
	    GameObject.Find("Verification").GetComponent<Verification>().verification();
		
	}
	
	public virtual void findAudioSource(){
		
		AudioListener sceneAudioListener = null;
		
		// The sound plays through the AudioSource on whichever object holds the scene's
		// AudioListener. If that object has none, playSoundEffect returns early.
		sceneAudioListener = (AudioListener)FindObjectOfType(typeof(AudioListener));
		
		audioController = sceneAudioListener.gameObject.GetComponent<AudioSource>();
	}
	
	public virtual void playSoundEffect(){
		if(!audioController)
			return;
		
		// The clip is assigned on every play because the AudioSource may be shared with other
		// sounds.
		audioController.clip 		= soundEffect;
		audioController.Play();
	}
	
	public virtual void Main()
	{
	}
	
}
