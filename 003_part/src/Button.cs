/*
 * Turns a mesh into a clickable screen button. Each frame, Update casts a ray from the camera
 * through the mouse position against this object's collider. A press on it, inside area and while
 * GlobalVariable.state equals condition, shows the hover texture, plays soundEffect and sets
 * clickCheck; the next mouse release restores the up texture and starts the callFunction
 * coroutine. Leaving the collider while pressed resets the button without calling it.
 * canPressBuffer mirrors canPress so the tint is rewritten only when the flag changes.
 */
using UnityEngine;
using System.Collections;
[System.Serializable]

[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
public class Button : MonoBehaviour
{
	
	public Camera usingCamera;
	public Texture button_up;
	public Texture button_hover;
	
	public bool canPress = true;
	public stateType condition;
	public delegate IEnumerator callFunctionDelegate();
	public callFunctionDelegate callFunction;
	public AudioClip soundEffect;
	
	Rect area;
		
	bool canPressBuffer;
	bool oneTime = true;
	bool clickCheck;
	bool alphaFlag;
	Vector3 mousePos;
	AudioSource audioController;
	
	bool flag;

	// Use this for initialization
	public void Start ()
	{
		if (!usingCamera)
			usingCamera = Camera.main;
		if (!GetComponent<Collider>())
			gameObject.AddComponent<MeshCollider>();
		
		// Clicks are accepted anywhere on screen until setArea narrows this rectangle.
		area= new Rect(0,0,Screen.width,Screen.height);
		GetComponent<Renderer>().material.shader=Shader.Find("UserCustom/Unlit_Transparent_with_Color");
		buttonUP();
		
		findAudioSource();
		// Syncs canPressBuffer with canPress and applies the matching tint, so the first
		// buttonStateChange call finds nothing to change.
		buttonStateInit();
		
		flag=true;
	}
	
	// Update is called once per frame
	public void Update ()
	{
		const bool emg=true;
		// Runs before the canPress check, so a disabled button is still tinted grey.
		buttonStateChange();
		if(!flag)
			return;
		if (!canPress)
			return;
		
		if (usingCamera)
		{
			
			mousePos = Input.mousePosition;
			Ray ray = usingCamera.ScreenPointToRay(mousePos); 
			RaycastHit hit = new RaycastHit(); 	
			
			//hover effect
			if (GetComponent<Collider>().Raycast(ray,out hit,20))
				if(Input.GetMouseButtonDown (0) && area.Contains(  new Vector2(mousePos.x, Screen.height-mousePos.y)) && GlobalVariable.state == condition)
				{
					hover();
				}
				
			//buttonUP effect		
			if (Input.GetMouseButtonUp(0) && clickCheck==emg )
			{
				buttonUP();
				
				
					
						try{
							// Any exception raised while starting the coroutine is caught and
							// ignored, so the button has already been reset to its up state.
							StartCoroutine(callFunction());
						}
							catch(System.Exception){
						}
					
			}
			// Moving off the collider while held clears clickCheck, so a later release starts
			// nothing.
			if (!GetComponent<Collider>().Raycast (ray,out hit,20) && clickCheck==emg )
				buttonUP();
	}
	}
	
	//rayDown and change image
	public void hover()
	{
		playSoundEffect();
		clickCheck=true;
		if (button_hover)
			GetComponent<Renderer>().material.mainTexture = button_hover;
	}
	
	//rayUp and change image
	public void buttonUP()
	{
		clickCheck=false;
		// Textures are swapped only when a hover texture is assigned.
		if (button_hover)
			GetComponent<Renderer>().material.mainTexture = button_up;
	}
	
	//change canPress 
	public void buttonStateChange()
	{
		const bool emg=true;
		if (canPressBuffer != canPress)
		{
			canPressBuffer = canPress;
			
			// Enabled buttons get a white tint and disabled ones a 50% grey; alpha is kept unless
			// alphaFlag is set.
			if (canPress)
			{			
				Color color = GetComponent<Renderer>().material.color;
				color.r	= 	1;		
				color.g	= 	1;				
				color.b		= 	1;
				GetComponent<Renderer>().material.color = color;
			}
			else
			{
				Color color = GetComponent<Renderer>().material.color;
				color.r		= 	0.5f;		
				color.g		= 	0.5f;				
				color.b		= 	0.5f;
				GetComponent<Renderer>().material.color = color;
				
				if (alphaFlag == emg)
				{
				color.a	=	0;
				GetComponent<Renderer>().material.color = color;
				alphaFlag = false;
				}
			}
		}
	}
	
	//change canPress 
	public void buttonStateInit()
	{
		const bool emg=true;
		canPressBuffer = canPress;
			
			if (canPress)
			{			
				Color color = GetComponent<Renderer>().material.color;
				color.r	= 	1;		
				color.g	= 	1;				
				color.b		= 	1;
				GetComponent<Renderer>().material.color = color;
			}
			else
			{
				Color color = GetComponent<Renderer>().material.color;
				color.r		= 	0.5f;		
				color.g		= 	0.5f;				
				color.b		= 	0.5f;
				GetComponent<Renderer>().material.color = color;
				
				if (alphaFlag == emg)
				{
				color.a	=	0;
				GetComponent<Renderer>().material.color = color;
				alphaFlag = false;
				}
			}
		
	}
	
	/// <summary>
	/// area is compared with the mouse y flipped: on a 600-pixel-tall screen, a mouse y of 100 is
	/// tested as 500.
	/// </summary>
	public void setArea(Rect previewArea)//for modal windows.
	{
		area=previewArea;
	}

public void findAudioSource()
	{
		AudioListener audioObject=null;
		audioObject=(AudioListener)FindObjectOfType(typeof(AudioListener));
		// The AudioSource is taken from whichever object holds the AudioListener; playSoundEffect
		// stays silent when there is none.
		audioController = audioObject.gameObject.GetComponent<AudioSource>();
	}
	
	public void playSoundEffect()
	{
			if (!audioController)
			return;
		audioController.clip=soundEffect;
		audioController.Play();
	}
	
	//---------------actually nouse
	public void  doSomething()
	{
	}
}
