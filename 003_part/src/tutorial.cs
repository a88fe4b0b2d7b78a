/*
 * Shows a sequence of tutorial pages, each fading in, waiting for a click and fading out. Start
 * saves GlobalVariable.state and switches it to tutorial. After the last page it runs callFunction
 * if set, restores the saved state, sets flag and destroys this object. With no textures it only
 * logs and stops, leaving the state untouched.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Tutorial:MonoBehaviour{
	
	/// <summary>
	/// State saved before the tutorial takes over, restored at the end.
	/// </summary>
	public stateType buffer;
	public Texture[] tutorialTexture;
	public bool flag=false;
	/// <summary>
	/// Index of the page being shown, which is also the number of pages finished.
	/// </summary>
	public int count=0;
	
	/// <summary>
	/// Must be assigned before the last page ends; it runs after the pages and before the state is
	/// restored.
	/// </summary>
	public delegate IEnumerator CallbackTutorial();
	public CallbackTutorial callFunction;

	public IEnumerator Start(){

		if(tutorialTexture==null || tutorialTexture.Length == 0){
			Debug.Log("the tutorial texture no set");
			yield break;
		}

		buffer = GlobalVariable.state;
		GlobalVariable.state = stateType.tutorial;
		// Alpha starts at 0 so the first page fades in from invisible.
		Color color = renderer.material.color;
		color.a=0;
		renderer.material.color = color;
		findAudioSource();
		// Clip played by playSoundEffect.
		soundEffect = Resources.Load("Audio/SoundEffect/Button_Confirm", typeof(AudioClip)) as AudioClip;
				
		while(count<tutorialTexture.Length){
			renderer.material.mainTexture=tutorialTexture[count];
			yield return StartCoroutine(fadeIn());
			yield return StartCoroutine(touch());
			yield return StartCoroutine(fadeOut());
			count++;
		}
		if(callFunction!=null)yield return StartCoroutine(callFunction());
		flag = true;
		GlobalVariable.state = buffer;
		Destroy(gameObject);
	}
	
	public virtual void Update(){
		if(flag == false){
		}
	}
	
	public virtual IEnumerator  fadeIn (){
    	float percent=0;
        // percent advances by Time.deltaTime, so each fade lasts about one second whatever the
        // frame rate, e.g. roughly 60 frames at 60 fps.
        while(percent < 1){
			percent = Mathf.Clamp(percent + Time.deltaTime,0,1);
			float alpha=Move.easeInOutCubic(0,1,percent);
			Color color = renderer.material.color;
			color.a = alpha;
			renderer.material.color = color;
			yield return null;
		}
	}

	public virtual IEnumerator  fadeOut (){
    	float percent=0;
        while(percent < 1){
			percent = Mathf.Clamp(percent + Time.deltaTime,0,1);
			float alpha=Move.easeInOutCubic(1,0,percent);
			Color color = renderer.material.color;
			color.a = alpha;
			renderer.material.color = color;
			yield return null;
		}
	}
	
	/// <summary>
	/// Ends on the first frame that reports a left mouse press.
	/// </summary>
	public virtual IEnumerator  touch(){
		bool touchFlag = true;
		
       while(touchFlag){
			if(Input.GetMouseButtonDown(0))
				touchFlag = false;
			
			yield return null;
		}
	}
	
	private AudioSource audioController;
	private AudioClip soundEffect;
	
	/// <summary>
	/// Uses the AudioSource on the same object as the scene's AudioListener.
	/// </summary>
	public virtual void findAudioSource(){
		AudioListener listner=null;
		listner = (AudioListener)FindObjectOfType(typeof(AudioListener));
		audioController = listner.gameObject.GetComponent<AudioSource>();
	}
	
	public virtual void playSoundEffect(){
		// With no AudioSource found, nothing plays.
		if(!audioController)
			return;
		audioController.clip = soundEffect;
		audioController.Play();			
	}

	public virtual void Main(){}
}
