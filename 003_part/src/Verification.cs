/*
 * Runs the verification-code entry panel. Start slides the panel in from x=92 to 0, after the
 * option button's slide-out finishes, and only then shows the text field. Each frame the tip cover
 * is shown while the field is empty and has not been clicked. verification() passes the typed code
 * to Loading and stores it in GlobalVariable. windowOut hides the field, slides the panel to x=-92
 * and destroys it. Update also spawns the NewUser prefab once Loading reports verificationReady.
 */
using UnityEngine;
using System.Collections;

[RequireComponent (typeof(Loading))]
[System.Serializable]
public class Verification : MonoBehaviour {

	private Loading loading;
	private Rect baseRect;
	private string verificationCode = string.Empty;
	/// <summary>
	/// Reference-space rect for the GUI matrix; Start shifts it by baseRect.
	/// </summary>
	private Rect verificationCodePos = new Rect(528, 224, 318, 56);
	private int maxLength = 12;
	private Vector3 mousePos;
	private float startPosX = 92;
	private float endPosX = 0;
	private float popSpeed = 120;
	private bool GUIOnOff = false;

	//7.30 여러번 실행되는 버그 픽스
	private bool oneTime = true;

	public GUIStyle fontStyle;

	Transform tip;
	
	void Awake(){
		gameObject.name = "Verification";
	}
	
	// Use this for initialization
	IEnumerator Start () {

		tip = GameObject.Find("Cover Verification Code").GetComponent<Transform>();

		loading = gameObject.GetComponent<Loading>();


		// The panel starts offscreen at startPosX, and windowIn moves it to endPosX.
		float x = startPosX;
		Vector3 tmp = transform.localPosition;
		x = startPosX;
		tmp.x = x;
		transform.localPosition = tmp;

		//7.15 TF 에서 우상단 Title 과 글자 겹쳐서 고침

		baseRect = new Rect(-3, 0, 0, 0);

		// Example: (528,224,318,56) plus (-3,0,0,0) gives (525,224,318,56), moving the field 3
		// units left.
		verificationCodePos = AddRect ( baseRect,verificationCodePos);


		yield return StartCoroutine( windowIn() );
		GUIOnOff = true;
	}
	/// <summary>
	/// controlID is 1 after a click on the field, and 0 after a click anywhere else; tipControl
	/// reads it.
	/// </summary>
	int controlID;
	bool controlZeroFlag = true;
	// Update is called once per frame
	void Update () {
		//7.30 여러번 실행되는 버그 픽스

		if (loading.verificationReady == true && oneTime == true)
		{
			oneTime = false;
			// The name check, together with the renamed instance, keeps a second NewUser from
			// being created.
			if(!GameObject.Find("NewUser"))
			((GameObject)Instantiate(Resources.Load("Prefab/OP/NewUser",typeof(GameObject)))).name = "NewUser";
		}


		controlZeroFlag = true;

		// inside is true only in the frame the button goes down over the field, so controlID keeps
		// its value between clicks.
		if(inside(verificationCodePos)){
			controlID = 1;
			controlZeroFlag = false;
		}
		if(Input.GetMouseButtonDown(0)) {
			if(controlZeroFlag == true)
				controlID = 0;
		}
		
	}
	
	void OnGUI () {
		
		if (GUIOnOff == true) {

			// The matrix must be set before TextField so that verificationCodePos is drawn in
			// reference coordinates.
			GUI.matrix = ScreenAspectAdjust.GetGUINewMartix();
			
			verificationCode = GUI.TextField(verificationCodePos, verificationCode, maxLength, fontStyle);
			
			tipControl();
		}

	}
	
	public Rect AddRect(Rect rectA , Rect rectB)
	{
		return new Rect (
			rectA.x + rectB.x,
			rectA.y + rectB.y,
			rectA.width + rectB.width,
			rectA.height + rectB.height
		);
	}
	
	public void verification () {

		StartCoroutine( loading.verification(verificationCode));
		// The code is copied at once, before the Loading coroutine completes.
		GlobalVariable.verificationCode = verificationCode;
	}
	
	public IEnumerator windowIn(){
		OP_SelectLoginMode optionObj = null;
		optionObj = GameObject.Find("Option Button").GetComponent<OP_SelectLoginMode>();

		yield return StartCoroutine (optionObj.optionOut());

		while (transform.localPosition.x > endPosX) {
			// At 120 units per second the 92-unit slide takes about 0.77 s; Clamp stops it exactly
			// at endPosX so the loop ends.
			float x =  Mathf.Clamp (transform.localPosition.x - Time.deltaTime * popSpeed,  endPosX, startPosX);
			Vector3 tmp = transform.localPosition;
			tmp.x = x;
			transform.localPosition = tmp;
			yield return null;
		}

	}
	//7.30 여러번 실행되는 버그 픽스
	public IEnumerator windowOut(){
		// The text field is hidden before the slide starts.
		GUIOnOff = false;
		while (transform.localPosition.x > -1 * startPosX) {
			float x =  Mathf.Clamp (transform.localPosition.x - Time.deltaTime * popSpeed,  -1 * startPosX, endPosX);
			Vector3 tmp = transform.localPosition;
			tmp.x = x;
			transform.localPosition = tmp;
			yield return null;
		}
		Destroy(gameObject);
	}

	public void tipControl () {

		if(verificationCode.Length == 0 && controlID != 1)
			tip.renderer.enabled = true;
		else
			tip.renderer.enabled = false;
	}

	//마우스가 지정된 사각형 위인지 아닌지 검출
	public bool inside(Rect source)
	{
		
		Rect rect = new Rect();
		Vector2 mousePos = new Vector2();
		mousePos = Input.mousePosition;
		// Input.mousePosition has its origin at the bottom left and GUI rects at the top left, so
		// y is flipped.
		mousePos.y = Screen.height - mousePos.y;
		
		// Scales the reference rect into screen pixels for comparison with the mouse.
		rect.x = source.x * GlobalVariable.scale.x;
		rect.y = source.y * GlobalVariable.scale.y;
		rect.width = source.width * GlobalVariable.scale.x;
		rect.height = source.height * GlobalVariable.scale.y;
		
		return rect.Contains(mousePos)? Input.GetMouseButtonDown(0) : false ;
		
	}

}
