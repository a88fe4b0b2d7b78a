using UnityEngine;
using System.Collections;

[RequireComponent (typeof (MeshCollider))]
[RequireComponent (typeof (MeshRenderer))]
[RequireComponent(typeof(MeshFilter))]

public class Slider_Currency : MonoBehaviour {
	
	private GameObject controlObj;//to chrck which one of the tag was touched
	
	public float topBound = 42; // Top boundary of slider
	public float bottomBound;//Bottom  boundary of slider
	public float leftBound;//Left  boundary of slider
	public float rightBound = 95; //Right  boundary of slider
	
	private Camera usingCamera; // Camera which is using to check touch
	
    private Vector2 startPoint = new Vector2(0,0);
	private Vector2 mousePos;//The coordinator of touch point
	private Vector2 tempMousePos  = new Vector2(0,0);//Current  coordinator of  touched
	private bool firstTime = true;//Check if it is the first time that the finger leave the object
	private float moveSpeed = 0.1f;
	private Bazaar_Generator bazaar;
	
	private Texture textureGold;
	private Texture textureCash;
	
	private GameObject currency;
	
	private float[] anchorPoint = {20.6f,36.1f};
	
	//Play sound effect for swtich
	private AudioSource audioController;
	private AudioClip soundEffect;

    public void Start ()
	{
		textureGold = (Texture)Resources.Load ("Texture/UI/Bazaar/Title/on_a", typeof(Texture));
		textureCash = (Texture)Resources.Load ("Texture/UI/Bazaar/Title/on_b", typeof(Texture));
		bazaar = GameObject.Find("Bazaar Generator").GetComponent<Bazaar_Generator>();
		currency = GameObject.Find("Bazaar Currency");
		
		usingCamera = Camera.main; // To set up camera
		// Top and bottom are both 25.4, which pins y during a drag so the slider moves only left
		// and right between the two anchors.
		setBound(25.4f ,25.4f ,20.6f , 36.1f , this.gameObject); // To set up boudary
		findAudioSource();
		soundEffect = (AudioClip)Resources.Load("Audio/SoundEffect/Store_Currency_Swtich", typeof(AudioClip));
	}
	
	public void Update ()
	{
		mousePos = (Vector2)(Input.mousePosition); // Set current coordinator to mouse position
		Ray ray = usingCamera.ScreenPointToRay(mousePos);
		RaycastHit hit = new RaycastHit ();
		// The first frame of a press only records the pointer, so the drag delta is never measured
		// from a stale position.
		if (collider.Raycast (ray,out hit,20) && Input.GetMouseButton (0)) {//Check if this slider and click at the same time
			if(GlobalVariable.state == stateType.Message)// While message sending disable this function
			    nothing();
			else if (firstTime == true){// Check if this is the first time that leave the object
				firstTime = false;//Next time will't be the first time
				tempMousePos = mousePos;//Get current position
			}else{
				sliderWindow(mousePos,tempMousePos);
				tempMousePos = mousePos;
			}
		}else if (Input.GetMouseButtonUp(0)){
			firstTime = true; // reset the check
			StartCoroutine(locate());
		}
	}
	
	public void sliderWindow (Vector2 newPos , Vector2 tempPos)
	{
		Vector3 localPos = new Vector3();
		float newPosOffSet = 0.0f;
		localPos = controlObj.transform.localPosition;
		
		if(Mathf.Abs(newPos.x - tempPos.x) > newPosOffSet)
			localPos.x = Mathf.Clamp(localPos.x + (newPos.x - tempPos.x)*moveSpeed , leftBound , rightBound); // The change of distance * the speed
		
		if(Mathf.Abs(newPos.y - tempPos.y) > newPosOffSet)
			localPos.y = Mathf.Clamp(localPos.y - (newPos.y-tempPos.y)*moveSpeed , bottomBound, topBound); // The change of distance * the speed
		
		controlObj.transform.localPosition = localPos;
		
	}
	
	public void setBound(float top , float bottom , float left , float right , GameObject controlObj)
	{
		topBound = top;
		bottomBound = bottom;
		leftBound = left;
		rightBound = right;
		this.controlObj = controlObj;
	}
	
	public IEnumerator locate ()
	{
		yield return StartCoroutine(moveToLocate());
		
		// Exact float equality works here because moveToLocate always finishes by writing the
		// anchor value itself into x, so after snapping x is exactly 20.6 or 36.1.
		float controlPoint = controlObj.transform.localPosition.x;
		if(controlPoint == anchorPoint[0]){
			currency.renderer.material.mainTexture = textureCash;
			// Switching only when the filter actually changes means the sound and refresh run
			// once, not on every release over the same side.
			if(bazaar.filterType != Currency.credit){
			    playSoundEffect();//play sound
			    bazaar.filterType = Currency.credit;
			    bazaar.bazaarRefresh();
			}
		}
		else if(controlPoint == anchorPoint[1]){
			currency.renderer.material.mainTexture = textureGold;
			if(bazaar.filterType != Currency.gold){
			    playSoundEffect();//play sound
			    bazaar.filterType = Currency.gold;
			    bazaar.bazaarRefresh();
			}
		}
		else 
			Debug.Log ("No anchor point is matched.");
		
	}
	
	public float closestPoint (float[] point , float target)
	{
		// Any real distance is below 9999, so the first element always replaces it; a null or
		// empty array returns target unchanged.
		float compareValue = 9999;
		float resultValue = target;
		if(point == null) return target;
		for(var i=0; i < point.Length ; i++){
			// Using <= keeps the first of two equally near points, so a tie at the midpoint 28.35
			// resolves to anchorPoint[0].
			if(compareValue <= Mathf.Abs(point[i]-target))
				continue;
			compareValue = Mathf.Abs(point[i]-target);
			resultValue = point[i];
		}
		return resultValue;
	}
	
	public IEnumerator moveToLocate ()
	{
		float startPoint = controlObj.transform.localPosition.x;
		float target;
		float percent = 0;
		float speed = 10;
		// Snaps to the nearer anchor, e.g. a release at x = 30 is 9.4 from 20.6 and 6.1 from 36.1,
		// so it goes to 36.1.
		target = closestPoint(anchorPoint,startPoint);
		
		while(percent < 1){
			Vector3 movePos = controlObj.transform.localPosition;
			movePos.x = Move.linear(startPoint,target,percent);
			controlObj.transform.localPosition = movePos;
			// At speed 10 the glide lasts about 0.1 seconds whatever the frame rate.
			percent += Time.deltaTime* speed;
			yield return null;
		}
		// The loop can stop with percent short of 1 on its last frame, so x is forced onto the
		// target afterwards.
		Vector3 finalPos = controlObj.transform.localPosition;
		finalPos.x = target;
		controlObj.transform.localPosition = finalPos;
	}
	
	public void nothing ()
	{
	}
	
	public void findAudioSource()
	{
		AudioListener obj = null;
		obj = FindObjectOfType(typeof(AudioListener)) as AudioListener;
		audioController = obj.gameObject.GetComponent<AudioSource>(); // get source
	}
	
	public void playSoundEffect()
	{
		// A missing source only silences the switch; the currency change still happens.
		if(audioController == null) return;// Not get source
		audioController.clip = soundEffect; // switch sound
		audioController.Play(); // play sound
	}
}
