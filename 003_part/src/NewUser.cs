/*
 * Drives a sign-up screen: it reads a user ID, password, retyped password and nickname through
 * immediate-mode GUI fields, checks them, and on submit sends an encoded registration request to
 * the server. Start waits for any earlier panel to slide out, slides this one in, then turns on
 * drawing. Update records which field was last clicked so tipControl can hide that field's
 * placeholder cover. After a successful registration, connect starts loading.connection; Update
 * then equips the first fairy, uploads user info and calls loading.login once UpdateData reports
 * it is done. changeSex animates the two preview characters as they swap front and back.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Start fetches Loading and UpdateData from this same object, and Update dereferences both every
/// frame, so both must be attached.
/// </summary>
[RequireComponent(typeof(UpdateData))]
[RequireComponent(typeof(Loading))]
[Serializable]
public class NewUser : MonoBehaviour {
	Loading loading;
	UpdateData updateData;
	/// <summary>
	/// Start prefixes this with the server domain, and connect appends the encoded query string
	/// directly after "str=".
	/// </summary>
	string registerPage = "register.php?str=";
	private Rect baseRect;
	
	// user id
	string userID = string.Empty;
	/// <summary>
	/// Field rectangles are in GUI reference coordinates; Start shifts each one by baseRect, and
	/// inside scales them by GlobalVariable.scale for mouse hit-testing.
	/// </summary>
	Rect userIDPos = new Rect(621, 130, 312, 55);
	private GameObject tipUserID;
	
	// password
	string password = string.Empty;
	Rect passwordPos = new Rect(621, 202, 312, 55);
	private GameObject tipPassword;
	
	// retype password
	string retypePassword = string.Empty;
	Rect retypePasswordPos = new Rect(621, 274, 312, 55);
	private GameObject tipRetypePassword;
	
	// nick name
	string nickname = string.Empty;
	Rect nicknamePos = new Rect(621, 347, 312, 55);
	private GameObject tipNickname;
	
	/// <summary>
	/// OnGUI applies this limit only to userID, by truncating after each edit.
	/// </summary>
	private int maxLength = 25; //userID,password
	private int nickNameLength = 20; //nickname length
	/// <summary>
	/// init resets this to Female at Start whatever the Inspector says; changeSex flips it only
	/// after its animation and copies it to the player.
	/// </summary>
	public Sex sex = Sex.Female;
	string maskChar = "*";
	
	float startPosX = 92;
	float endPosX;
	float popSpeed = 120;
	Vector3 mousePos;
	
	/// <summary>
	/// Stays 0 until the post-login upload starts, then 1, so UpdateUserInfo is started only once
	/// and Update afterwards waits for UpdateUserDone.
	/// </summary>
	int networkState = 0;
	GameObject obj;
	/// <summary>
	/// Cleared when a registration request starts and set again once connect has handled the reply,
	/// whatever the status.
	/// </summary>
	bool buttonUpFlag = true;
	/// <summary>
	/// Gates OnGUI: false until the slide-in finishes, and false again after a successful
	/// registration.
	/// </summary>
	bool GUIOnOff = false;
	
	public GUIStyle fontStyle;
	
	GameObject male, female;
	
	/// <summary>
	/// Each preview has a front pose and a back pose; changeSex lerps the scale between them and
	/// curves the position through a turning point.
	/// </summary>
	Vector3 malePosFront = new Vector3(-11.7f, -29.0f, -0.2f);
	Vector3 femalePosFront = new Vector3(-24.5f, -26.7f, -0.2f);
	Vector3 maleScaleFront = new Vector3(60, 134, 1);
	Vector3 femaleScaleFront = new Vector3(51.5f, 130.4f, 1);
	
	Vector3 malePosBack = new Vector3(-32.3f, -4.2f, -0.1f);
	Vector3 femalePosBack = new Vector3(-38.2f, -3.1f, -0.1f);
	Vector3 maleScaleBack = new Vector3(23.5f, 52.5f, 1);
	Vector3 femaleScaleBack = new Vector3(20, 50.6f, 1);
	
	Vector3 maleLeftTurningPoint = new Vector3(-50.0f, -16.6f, -0.1f);
	Vector3 maleRightTurningPoint = new Vector3(20, -16.6f, -0.2f);
	Vector3 femaleLeftTurningPoint = new Vector3(-60.0f, -14.9f, -0.1f);
	Vector3 femaleRightTurningPoint = new Vector3(20, -14.9f, -0.2f);
	
	/// <summary>
	/// Last clicked field: 1 user ID, 2 password, 3 retype, 4 nickname, 0 after a click elsewhere;
	/// tipControl hides the selected field's cover even while it is empty.
	/// </summary>
	int controlID;
	bool controlZeroFlag = true;
	string strMask_1 = string.Empty;
	string strMask_2 = string.Empty;
	
	public void Awake() {
		name = "NewUser";
	}
	
	public IEnumerator Start() {
		tipUserID = GameObject.Find("Cover GameID");
		tipPassword = GameObject.Find("Cover Password");
		tipRetypePassword = GameObject.Find("Cover PwCheck");
		tipNickname = GameObject.Find("Cover Name");
		
		init();
		
		registerPage = GlobalVariable.serverDomainName + registerPage;
		
		loading = gameObject.GetComponent ("Loading") as Loading;
		updateData = gameObject.GetComponent ("UpdateData") as UpdateData;
		
		// Only x is non-zero, so AddRect moves each field 3 units left and keeps its size; for
		// example, userIDPos becomes (618, 130, 312, 55).
		baseRect = new Rect(-3, 0, 0, 0);
		
		userIDPos = AddRect(baseRect, userIDPos);
		passwordPos = AddRect(baseRect, passwordPos);
		retypePasswordPos = AddRect(baseRect, retypePasswordPos);
		nicknamePos = AddRect(baseRect, nicknamePos);
		
		// The GUI stays off until the slide-in coroutine has fully finished.
		yield return new WaitForSeconds(0.1f);
		yield return StartCoroutine(windowIn());
		
		GUIOnOff = true;
	}
	
	public void Update() {
		// A new account must own at least one fairy, whose databaseIdentifier becomes eqElf[0]
		// before the upload; with none, networkState stays 0 and the error message is set again
		// every frame.
		if(loading.allReady == true && networkState == 0) {
			if(GlobalVariable.player.fairies.Length>0) {
				networkState = 1;
				GlobalVariable.player.eqElf[0]=GlobalVariable.player.fairies[0].databaseIdentifier;
				StartCoroutine(updateData.UpdateUserInfo(GlobalVariable.state));
			} else {
				if(GameObject.Find("ErrorMessage"))
					obj = GameObject.Find("ErrorMessage");
				else
					obj = (GameObject)Instantiate((GameObject)Resources.Load("Prefab/Common/ErrorMessage", typeof(GameObject)));
				((errorMessage)obj.GetComponent("errorMessage")).message = "新帳號沒有初始精靈，請洽管理員";
			}
		}
		
		// networkState is not advanced here, so login is called on every frame in which both
		// conditions hold.
		if(updateData.UpdateUserDone == true && networkState == 1) {
			loading.login();
		}
		
		// Assume the click missed every field until a hit test says otherwise; the four rectangles
		// do not overlap vertically, so at most one can match.
		controlZeroFlag = true;
		
		if(inside(userIDPos)) {
			controlID = 1;
			controlZeroFlag = false;
		}
		
		if(inside(passwordPos)) {
			controlID = 2;
			controlZeroFlag = false;
		}
		
		if(inside(retypePasswordPos)) {
			controlID = 3;
			controlZeroFlag = false;
		}
		
		if(inside(nicknamePos)) {
			controlID = 4;
			controlZeroFlag = false;
		}
		
		// A click that hits no field clears the selection; without a click, controlID keeps its
		// last value.
		if(Input.GetMouseButtonDown(0) && controlZeroFlag == true)
			controlID = 0;
	}
	
	public void OnGUI() {
		if(!GUIOnOff)
			return;
			
		// Every rectangle drawn below passes through this matrix from ScreenAspectAdjust.
		GUI.matrix = ScreenAspectAdjust.GetGUINewMartix();
		
		if(Application.isEditor) {
			userID = GUI.TextField(userIDPos, userID, fontStyle);
			// Truncation runs after the edit, so pasting 30 characters keeps only the first 25.
			if(userID.Length > maxLength) userID = userID.Substring(0, maxLength);
			
			password = StringProcess.passwordMask(passwordPos, password, maskChar, fontStyle);
			retypePassword = StringProcess.passwordMask(retypePasswordPos, retypePassword, maskChar, fontStyle);
			
			nickname = GUI.TextField(nicknamePos, nickname, fontStyle);
			if(nickname.Length > nickNameLength) nickname = nickname.Substring(0, nickNameLength);
			
		} else {
			userID = GUI.TextField(userIDPos, userID, fontStyle);
			if(userID.Length > maxLength) userID = userID.Substring(0, maxLength);
			
			password = StringProcess.passwordMask(passwordPos, password, maskChar, fontStyle);
			retypePassword = StringProcess.passwordMask(retypePasswordPos, retypePassword, maskChar, fontStyle);
			
			nickname = GUI.TextField(nicknamePos, nickname, fontStyle);
			if(nickname.Length > nickNameLength) nickname = nickname.Substring(0, nickNameLength);
			
		}
		
		// Runs after the fields are drawn, so the covers reflect this frame's text.
		tipControl();
	}
	
	/// <summary>
	/// Adds every component, width and height included, so one call both offsets and resizes a
	/// rectangle.
	/// </summary>
	public Rect AddRect(Rect rectA, Rect rectB) {
		return new Rect(
				rectA.x + rectB.x,
				rectA.y + rectB.y,
				rectA.width + rectB.width,
				rectA.height + rectB.height
			);
	}
	
	public IEnumerator connect() {
		GameObject obj = null;
		WWW www;
		string desText;
		string getText;
		
		int sexInt = (int)sex;
		// The whole query, including device identifiers and the verification code, goes through
		// Triple_DES.EncodeFunction; sex is sent as its enum integer.
		desText = Triple_DES.EncodeFunction (
						  "login=" + userID
						+ "&passwd=" + password
						+ "&name=" + nickname
						+ "&sex=" + sexInt
						+ "&device_id=" + SystemInfo.deviceUniqueIdentifier
						+ "&device=" + SystemInfo.deviceModel
                        + "&os=" + SystemInfo.operatingSystem
						+ "&serial=" + GlobalVariable.verificationCode);
		
		www = new WWW(registerPage + desText);
		yield return www;
		
		getText = www.text;
		Debug.Log(getText);
		
		// The first two characters are the status code; a shorter reply is compared whole, matches
		// no code, and only resets buttonUpFlag.
		string errorCode = getText.Length >= 2 ? getText.Substring(0, 2) : getText;
		
		if(errorCode == "OK") {
			GUIOnOff = false;
			// Drawing stops before logging in with the credentials just registered; the rest of
			// the login continues in Update.
			yield return StartCoroutine(loading.connection(userID, password));
		} else if(errorCode == "A1") {
			if(GameObject.Find("ErrorMessage"))
				obj = GameObject.Find("ErrorMessage");
			else
				obj = (GameObject)Instantiate((GameObject)Resources.Load("Prefab/Common/ErrorMessage", typeof(GameObject)));
			((errorMessage)obj.GetComponent("errorMessage")).message = "帳號已存在";
		} else if(errorCode == "A2") {
			if(GameObject.Find("ErrorMessage"))
				obj = GameObject.Find("ErrorMessage");
			else
				obj = (GameObject)Instantiate((GameObject)Resources.Load("Prefab/Common/ErrorMessage", typeof(GameObject)));
			((errorMessage)obj.GetComponent("errorMessage")).message = "輸入資料有誤";
		}
		
		buttonUpFlag = true;
	}
	
	// 新帳號送出點選
	public void creation() {
		// Empty fields are checked first, then the password match; only when both checks pass is a
		// request sent. Whitespace-only entries count as filled.
		if (userID == string.Empty || password == string.Empty || retypePassword == string.Empty || nickname == string.Empty) {
			if(GameObject.Find("ErrorMessage"))
				obj = GameObject.Find("ErrorMessage");
			else
				obj = (GameObject)Instantiate((GameObject)Resources.Load("Prefab/Common/ErrorMessage", typeof(GameObject)));
			((errorMessage)obj.GetComponent("errorMessage")).message = "欄位不能空白";
		} else if (password != retypePassword){
			if(GameObject.Find("ErrorMessage"))
				obj = GameObject.Find("ErrorMessage");
			else
				obj = (GameObject)Instantiate((GameObject)Resources.Load("Prefab/Common/ErrorMessage", typeof(GameObject)));
			((errorMessage)obj.GetComponent("errorMessage")).message = "兩次密碼輸入不同";
		} else {
			buttonUpFlag = false;
			StartCoroutine(connect());
		}
	}
	
	public IEnumerator windowIn() {
		float percent = 0;
		
		// Slides out whichever earlier panel exists, checking Verification first, before this
		// panel moves in.
		if(GameObject.Find("Verification")){
			Verification verificationObj = null;
			verificationObj = GameObject.Find("Verification").GetComponent<Verification>();
			
			yield return StartCoroutine(verificationObj.windowOut());
		} else if(GameObject.Find("Option Button")){
			OP_SelectLoginMode optionObj = null;
			optionObj = GameObject.Find("Option Button").GetComponent<OP_SelectLoginMode>();
			
			yield return StartCoroutine(optionObj.optionOut());
		}
		
		// percent grows by deltaTime and is clamped to 1, so the ease from startPosX lasts about
		// one second; the loop stops once x is at or below endPosX.
		while(transform.localPosition.x > endPosX){
			float posX;
			
			Vector3 pos;
			
			posX = Move.easeInOutCubic(startPosX, endPosX, percent);
			pos = transform.localPosition;
			
			pos.x = posX;
			transform.localPosition = pos;
			
			percent = Mathf.Clamp(percent + Time.deltaTime*1, 0, 1);
			
			yield return null;
		}
		
		yield return null;
	}
	
	/// <summary>
	/// tempSex snapshots the current sex so the branch stays fixed during the swap. The outgoing
	/// light goes off at once, the incoming light comes on at the end, and the Selection Sex button
	/// is re-enabled only after that.
	/// </summary>
	public IEnumerator changeSex() {
		float t1 = 0, speed = 1;
		Sex tempSex = sex;
		
		if(tempSex == Sex.Male) {
			GameObject.Find("Male Light").renderer.enabled = false;
			// t1 is clamped at 1, so the last frame draws the exact end poses before the loop
			// exits.
			while(t1 < 1) {
				t1 = Mathf.Clamp(t1 + Time.deltaTime*speed, 0, 1);
				
				male.transform.localPosition = calculatePoint(malePosFront, maleLeftTurningPoint, malePosBack, t1);
				female.transform.localPosition = calculatePoint(femalePosBack, femaleRightTurningPoint, femalePosFront, t1);
				male.transform.localScale = Vector3.Lerp(maleScaleFront, maleScaleBack, t1);
				female.transform.localScale = Vector3.Lerp(femaleScaleBack, femaleScaleFront, t1);
				
				male.renderer.material.color = Color.Lerp(new Color(1,1,1,1), new Color(0.4f,0.4f,0.4f,1), t1);
				female.renderer.material.color = Color.Lerp(new Color(0.4f,0.4f,0.4f,1), new Color(1,1,1,1), t1);
				yield return null;
			}
			GameObject.Find("Female Light").renderer.enabled = true;
			sex = Sex.Female;
		} else if(tempSex == Sex.Female) {
			GameObject.Find("Female Light").renderer.enabled = false;
			while(t1 < 1) {
				t1 = Mathf.Clamp(t1 + Time.deltaTime*speed, 0, 1);
				
				female.transform.localPosition = calculatePoint(femalePosFront, femaleLeftTurningPoint, femalePosBack, t1);
				male.transform.localPosition = calculatePoint(malePosBack, maleRightTurningPoint, malePosFront, t1);
				female.transform.localScale = Vector3.Lerp(femaleScaleFront, femaleScaleBack, t1);
				male.transform.localScale = Vector3.Lerp(maleScaleBack, maleScaleFront, t1);
				
				female.renderer.material.color = Color.Lerp(new Color(1,1,1,1), new Color(0.4f,0.4f,0.4f,1), t1);
				male.renderer.material.color = Color.Lerp(new Color(0.4f,0.4f,0.4f,1), new Color(1,1,1,1), t1);
				yield return null;
			}
			GameObject.Find("Male Light").renderer.enabled = true;
			sex = Sex.Male;
		}
		
		GlobalVariable.player.sex = sex;
		GameObject.Find("Selection Sex").renderer.enabled = true;
		GameObject.Find("Selection Sex Icon").renderer.enabled = true;
		GameObject.Find("Selection Sex").GetComponent<OP_Button>().canPress = true;
	}
	
	/// <summary>
	/// Needs both preview objects and both lights in the scene; the unselected character is tinted
	/// 0.4 grey.
	/// </summary>
	public void init() {
		male = GameObject.Find("Character Preview Male");
		female = GameObject.Find("Character Preview Female");
		
		sex = Sex.Female;
		male.renderer.material.color = new Color(0.4f,0.4f,0.4f,1);
		female.renderer.material.color = new Color(1,1,1,1);
		GameObject.Find("Male Light").renderer.enabled = false;
		GameObject.Find("Female Light").renderer.enabled = true;
	}
	
	public void tipControl() {
		if(userID.Length == 0 && controlID != 1) tipUserID.renderer.enabled = true;
		else tipUserID.renderer.enabled = false;
		
		if(password.Length == 0 && controlID != 2) tipPassword.renderer.enabled = true;
		else tipPassword.renderer.enabled = false;
		
		if(retypePassword.Length == 0 && controlID != 3) tipRetypePassword.renderer.enabled = true;
		else tipRetypePassword.renderer.enabled = false;
		
		if(nickname.Length == 0 && controlID != 4) tipNickname.renderer.enabled = true;
		else tipNickname.renderer.enabled = false;
	}
	
	/// <summary>
	/// Quadratic Bézier in x and y with p1 as the control point; at t=0.5, x is 0.25*p0.x +
	/// 0.5*p1.x + 0.25*p2.x, so the male front-to-back path gives -2.925 - 25 - 8.075 = -36.0. z is
	/// not interpolated: it jumps from p0.z to p2.z once t passes 0.5.
	/// </summary>
	public Vector3 calculatePoint(Vector3 p0, Vector3 p1, Vector3 p2, float t) {
		float T = 1 - t;
		float pointX0 = T*p0.x + t*p1.x;
		float pointY0 = T*p0.y + t*p1.y;
		
		float pointX1 = T*p1.x + t*p2.x;
		float pointY1 = T*p1.y + t*p2.y;
		
		float pointZ = t <= 0.5f ? p0.z : p2.z;
		return new Vector3(T*pointX0 + t*pointX1, T*pointY0 + t*pointY1, pointZ);
	}
	
	/// <summary>
	/// Flips mouse y, because Input.mousePosition counts from the bottom and GUI rectangles from
	/// the top, then scales the rectangle; returns true only on the frame the left button goes down
	/// inside it.
	/// </summary>
	public bool inside(Rect source) {
		Rect rectA;
		Vector2 mouseTemp;
		
		rectA = new Rect();
		mouseTemp = Input.mousePosition;
		mouseTemp.y = Screen.height - mouseTemp.y; 
				
		rectA.x = source.x * GlobalVariable.scale.x;
		rectA.y = source.y * GlobalVariable.scale.y;
		rectA.width = source.width * GlobalVariable.scale.x;
		rectA.height = source.height * GlobalVariable.scale.y;
		
		return (rectA.Contains(mouseTemp) && Input.GetMouseButtonDown(0));
	}
	
	public void Main() {}
}
