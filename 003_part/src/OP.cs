/*
 * Runs the opening sequence on one quad. The quad fades its first texture in and out, then swaps
 * texture and waits for the "Initialization" object to report done. It then scrolls a story
 * texture, slides in the Solretix and Logo prefabs, and finally spawns OP_Option. Each frame,
 * Update runs the handler for the current index and then two independent blocks: an eased vertical
 * slide of this object (startMove) and the story scroll with its click-to-skip (storyFlag). The
 * fields percent and timeCount are shared by several states, so each transition resets them before
 * the next state reads them.
 */
using UnityEngine;

[System.Serializable]
public class OP : MonoBehaviour{

	public Texture[] background;
	
	public float YStartPoint; 
	
	public float YstopPoint = 64f;
	
	private string index;
	
	//fade in fade out
	private bool oneTime = true; 
	private int moveSpeed = 30;
	private float fadeSpeed = 0.5f;
	private int inOut;
	private int intervalTime = 2;
	private float timeCount;
	private bool ready =false;
	private GameObject obj;
	
	private GameObject movingObj;
	private float moveObjSpeed = 200;
	
	private GameObject copyright;
	private GameObject storyObj;
	private float storyOffY = 1;
	private float storyEndOffY = 0.05f;
	
	private float tempTime;

	bool startMove =false;
	
	private bool storyFlag;
	
	private float percent;
	private float percentB;
	
	/// <summary>
	/// Drives the opening as a string state machine: Start, VersionCheck, FadeIn, Story, Delay,
	/// SolretixIn, LogoIn, Login. Update dispatches on index each frame, so a typo in any state name
	/// silently stalls the sequence.
	/// </summary>
	void Start () {
		index = "Start"; //set start index 
		// The choice between background[2] and background[0] depends only on the server string.
		// background[1] is used later, so the array needs at least three entries.
		if(GlobalVariable.serverDomainName=="http://www.studio.example/fairy_test/mobile/")
			renderer.material.mainTexture = background[2];
		else
			renderer.material.mainTexture = background[0];
		
		// Alpha starts at 0 so that fadeInOut fades the first texture in from fully transparent.
		Color startColor = renderer.material.color;
		startColor.a = 0;
		renderer.material.color = startColor;
		
		// The object is looked up by name once; versionCheckDone later polls its Initialization
		// component.
		obj = GameObject.Find("Initialization");
	}
	
	void Update (){
		switch(index) {
			case "Start":
				fadeInOut();
				break;
			case "VersionCheck":
				versionCheckDone();
				break;
			case "FadeIn":
				fadeIn();
				break;
			case "Story":	
				story();
				break;
			case "SolretixIn":	
				solretixIn();
				break;
			case "LogoIn":	
				logoFadeIn();
				break;
			case "Login":
				// ready is set either by the slide block below or by a story skip, and oneTime
				// keeps loginPage from spawning OP_Option more than once.
				if(oneTime == true && ready == true)
				{
					loginPage();
					oneTime = false;
				}	
				break;		
			case "Delay":
				delay();
				break;
		}
		
		
		// startMove is set in delay(). percentB grows by deltaTime/2, so the slide from
		// YStartPoint to YstopPoint takes about two seconds, after which ready becomes true.
		if(startMove == true){
			if(percentB < 1){
				percentB += Time.deltaTime/2;
				float value1 = Move.easeInOutCubic( YStartPoint, YstopPoint, percentB );
				Vector3 tempPosition1 = transform.position;
				tempPosition1.y = value1;
				transform.position = tempPosition1;
			}
			else{
				ready = true;
			}
		}	
		
		// The texture offset falls from 1 at a quarter unit per second, so reaching 0.05 takes (1
		// - 0.05) / 0.25 = 3.8 seconds. After that the story fades out at one alpha unit per
		// second. story() watches the same offset to leave the Story state.
		if(storyFlag == true){
			if(storyOffY > storyEndOffY){
				storyOffY -= Time.deltaTime/4;
				Vector2 temp_textureOffSet = storyObj.renderer.material.mainTextureOffset;
				temp_textureOffSet.y = storyOffY;
				storyObj.renderer.material.mainTextureOffset = temp_textureOffSet;
			}
			
			if(storyOffY <= storyEndOffY){
				float  alpha = Mathf.Clamp( storyObj.renderer.material.color.a - Time.deltaTime, 0, 1);
				Color finalColor = storyObj.renderer.material.color;
				finalColor.a = alpha;
				storyObj.renderer.material.color =  finalColor;
			}
			else if(Input.GetMouseButtonDown(0)) {
				float offsetValue = storyEndOffY;
				Vector2 temp_textureOffSet = storyObj.renderer.material.mainTextureOffset;
				temp_textureOffSet.y = offsetValue;
				storyObj.renderer.material.mainTextureOffset = temp_textureOffSet;
				
				
				int alpha = 0;
				Color finalColor = storyObj.renderer.material.color;
				finalColor.a = alpha;
				storyObj.renderer.material.color =  finalColor;
				
				// A skip jumps straight to SolretixIn and bypasses delay(), so this block repeats
				// delay's setup and also snaps this object to YstopPoint with full alpha instead
				// of easing it.
				index = "SolretixIn";
				movingObj = (GameObject)Instantiate(Resources.Load("Prefab/OP/Solretix",typeof(GameObject)));
				movingObj.name = "Solretix";
				percent = 0;
				
				float value = YstopPoint;
				Vector3 temp = transform.position;
				temp.y = value;
				transform.position = temp;
				
				alpha = 1;
				finalColor = renderer.material.color;
				finalColor.a = alpha;
				this.renderer.material.color =  finalColor;
				ready = true;
				storyFlag = false;
			}
		}
		
	}
	
	public virtual void fadeInOut()
	{
		// With fadeSpeed 0.5, the fade-in takes two seconds. The texture then holds until
		// timeCount exceeds intervalTime (2 s) before fading out. The exact alpha comparisons work
		// because Mathf.Clamp returns exactly 1 or 0 at its bounds.
		if(inOut == 0)
		{
			float  alpha = Mathf.Clamp( renderer.material.color.a + fadeSpeed * Time.deltaTime, 0, 1f);
			Color finalColor = renderer.material.color;
			finalColor.a = alpha;
			renderer.material.color =  finalColor;
			
			if(renderer.material.color.a == 1)
			{
				timeCount += Time.deltaTime;
				
				if(timeCount > intervalTime){
					inOut = 1;
					timeCount = 0;
				}	
			}	
		
		}
		else if(inOut == 1)
		{
			float  alpha = Mathf.Clamp( renderer.material.color.a - fadeSpeed * Time.deltaTime, 0, 1f);
			Color finalColor = renderer.material.color;
			finalColor.a = alpha;
			renderer.material.color =  finalColor;
			
			if(renderer.material.color.a == 0){
				
				// Once fully transparent, the quad switches to background[1], is moved to
				// YStartPoint and rescaled, and gets the Story_BackGround prefab as a child.
				index = "VersionCheck";
				renderer.material.mainTexture = background[1];
				transform.position = new Vector3(0,YStartPoint,1);
				transform.localScale = new Vector3(96,64,1);
				
				
				GameObject storyBackGround = (GameObject)Instantiate(Resources.Load("Prefab/OP/Story_BackGround",typeof(GameObject)));
				storyBackGround.transform.parent = this.transform;
			}
		}
		
	}
	
	public virtual void fadeIn()
	{
		float  alpha = Mathf.Clamp( renderer.material.color.a + fadeSpeed * Time.deltaTime, 0, 1f);
		Color finalColor = renderer.material.color;
		finalColor.a = alpha;
		renderer.material.color =  finalColor;
		
		// Entering Story leaves alpha at 1; the scroll itself runs in Update's storyFlag block.
		if(renderer.material.color.a == 1)
		{	
			index = "Story";
			percent =0;
		}	
	}
	
	public virtual void moveDown()
	{
	}
	
	public virtual void switchTexture(float interval)
	{
	}
	
	public virtual void loginPage()
	{
		Instantiate( Resources.Load("Prefab/OP/OP_Option" ) ).name = "OP_Option";
	}
	
	public virtual void versionCheckDone()
	{
		bool done = true;
		
		// This polls every frame until initDone is true. Only then is the Story object created and
		// the scroll enabled.
		if(  (obj.GetComponent("Initialization") as Initialization).initDone == done) {
			index = "FadeIn";
			tempTime = Time.fixedTime;
			storyObj = (GameObject)Instantiate(Resources.Load("Prefab/OP/Story",typeof(GameObject)));
			storyObj.name = "Story";
			storyFlag = true;
		}		
	}

	public virtual void story()
	{
		if(storyObj.renderer.material.mainTextureOffset.y <= storyEndOffY){
		 	index = "Delay";
		}
	}
	
	public virtual void solretixIn()
	{
		float startPoint = -39.5f;
		float stopPoint = 57f;
		
		// percent advances by deltaTime and is clamped to 1, so the slide between x 57 and -39.5
		// takes about one second. The state changes once the local x is at or below -39.5.
		if(movingObj.transform.localPosition.x > startPoint){
			
			float value = Move.easeInOutCubic( stopPoint, startPoint, percent );
			Vector3 temp = movingObj.transform.localPosition;
			temp.x = value;
			movingObj.transform.localPosition = temp;
			percent = Mathf.Clamp( percent + Time.deltaTime, 0, 1 );
			
		}else{
			index = "LogoIn";
			// movingObj is reused for the logo, so logoFadeIn animates the Logo rather than the
			// Solretix object.
			movingObj = (GameObject)Instantiate(Resources.Load("Prefab/OP/Logo",typeof(GameObject)));
			movingObj.name = "Logo";
			
			copyright = (GameObject)Instantiate(Resources.Load("Prefab/OP/Copyright",typeof(GameObject)));
			copyright.name = "Copyright";
			
			percent =0; 
			
			// Banner
		    (Instantiate( Resources.Load("Prefab/Town/Activity Message" ) ) as GameObject).name = "Banner";
		}	
	}

	public virtual void logoFadeIn()
	{
		Vector2 startScale = new Vector2(49.6f,22.6f);
		Vector2 endScale = new Vector2(248,113);
		
		float startPosX = 60;
		float endPosX = 19.4f;
		
		if(percent < 1){
			percent = Mathf.Clamp(percent + Time.deltaTime, 0 , 1);
		
			float value = Move.easeInOutCubic( endScale.x, startScale.x, percent );
			Vector3 temp = movingObj.transform.localScale;
			temp.x = value;
			movingObj.transform.localScale = temp;
			
			
			value = Move.easeInOutCubic( endScale.y, startScale.y, percent );
			temp = movingObj.transform.localScale;
			temp.y = value;
			movingObj.transform.localScale = temp;
			
			value = Move.easeInOutCubic( 0, 1, percent );
			Color finalColor = movingObj.renderer.material.color;
			finalColor.a = value;
			movingObj.renderer.material.color =  finalColor;
			
			
			
			value = Move.easeInOutCubic( startPosX, endPosX, percent );
			Vector3 temp1 = copyright.transform.position;
			temp1.x = value;
			copyright.transform.position = temp1;
			
		}else{
			// Login then waits in Update until ready is true before showing the options.
			index = "Login";
			percent = 0;
		}
		

	}
	
	public virtual void delay(){
	
		
		// timeCount was reset to 0 when fadeInOut finished, so this gives a one-second pause after
		// the story before Solretix appears and the slide starts.
		timeCount += Time.deltaTime;
		
		if(timeCount > 1){
			index = "SolretixIn";
			movingObj = (GameObject)Instantiate(Resources.Load("Prefab/OP/Solretix",typeof(GameObject)));
			movingObj.name = "Solretix";
			percent = 0;
			startMove = true;
			timeCount = 0;
		}
		
	}
	
	public virtual void Main()
	{
	}
		
}
