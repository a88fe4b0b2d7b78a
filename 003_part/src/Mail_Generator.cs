/*
 * Shows the player's mailbox as a vertical list of mail units and handles taps, selection, gift
 * collection and deletion. Start reads the saved filter and begins a refresh that fetches the mail
 * text from UpdateData, parses it into MailBox records and builds one unit per record that passes
 * the filter. Each unit's name holds its database id, type and record index, and the click
 * handlers read these back to index into mails. Update turns press and release inside the preview
 * area into a tap only if the pointer stays within 20 pixels, so drags go to the slider.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent (typeof(UpdateData))]
[RequireComponent (typeof(StringProcess))]
[RequireComponent (typeof(Loading))]
[System.Serializable]
public class Mail_Generator : MonoBehaviour {

	public MailType filterType = MailType.none;

	public bool		selectionState;

	private Camera	usingCamera;
	private Vector2 scaling = new Vector2(1,1);
	/// <summary>
	/// Size and offset of the list area in 960x640 design pixels. Start and setCamera both centre
	/// it from this rect, then scale it by GlobalVariable.scale.
	/// </summary>
	private Rect	previewRect = new Rect(-10,-12,870,455);
	private Rect	newPreview  = new Rect(0,0,870,455);

	private UpdateData	data;
	private StringProcess strProcess;

	private string		mailMeta = "";
	public MailBox[]	mails;
	private List<Transform>	mailUnits = new List<Transform>();

	private Vector3 mousePos;
	private Vector3 bufferMousePos;
	private bool clickCheck;
	/// <summary>
	/// Set to false on a press and back to true once the pointer moves away, so a drag cancels the
	/// pending tap only once.
	/// </summary>
	private bool oneTime = true;
	/// <summary>
	/// Keeps Update from reading input until Start has found the camera and computed the sensing
	/// rect.
	/// </summary>
	private bool flag;

	public Transform bufferUnitSensing;
	public List<Transform> selectedObject = new List<Transform>();

	public bool showBeacon = false;
	
	private string separator = ",";
	
	#region GENERATE_VARIABLE
	private Vector3 startPos = new Vector3(0f,13.5f,-1f);
	private Vector3 interval = new Vector3(0f,-14f,0f);
	
	/// <summary>
	/// One column, so every unit sits in its own row.
	/// </summary>
	private int xCount = 1;
	
	private int yCount;
	#endregion
	
	//this is for "detail" seen
	public int currectMailIndex = -1;
	public MailType currectMailType = MailType.none;

	#region	AUDIO
	private AudioSource	audioController;
	private AudioClip	soundEffect;
	#endregion


	//start
	public IEnumerator Start (){

		yield return new WaitForEndOfFrame();

		filterType = (MailType)PlayerPrefs.GetInt("Mail_Filter",0);

		data 		= gameObject.GetComponent<UpdateData>();
		strProcess	= gameObject.GetComponent<StringProcess>();

		//grab mail metaCode
		StartCoroutine(mailBoxRefresh());

		//set unitCamera
		setCamera();

		//set mouse sensing rect
		newPreview = previewRect;
		// Uses top-left screen coordinates, to match the Screen.height - mousePos.y test in
		// Update. With (-10,-12,870,455) the centre is (470,332), giving x=35, y=104.5 before
		// scaling.
		newPreview.center = new Vector2(480+previewRect.x,320-previewRect.y);
		newPreview = new Rect(newPreview.x*GlobalVariable.scale.x, 
		                      newPreview.y*GlobalVariable.scale.y, 
		                      newPreview.width*GlobalVariable.scale.x, 
		                      newPreview.height*GlobalVariable.scale.y);

		flag = true;

		findAudioSource();
		soundEffect = (AudioClip)Resources.Load("Audio/SoundEffect/Button_Confirm",typeof(AudioClip));
	}



	//update
	public void Update() {

		Ray ray = new Ray();
		RaycastHit hit = new RaycastHit();

		if (flag == true) {

			mousePos = Input.mousePosition;

			//for mouse button down
			ray = usingCamera.ScreenPointToRay(mousePos);
			hit = new RaycastHit();
			// A press counts only in the Combat state, on a collider, inside the sensing rect.
			if ( Physics.Raycast(ray, out hit) && 
				 Input.GetMouseButtonDown(0) && 
				 GlobalVariable.state==stateType.Combat && 
				 newPreview.Contains(new Vector2(mousePos.x,Screen.height-mousePos.y))){

				oneTime = false;
				bufferUnitSensing = hit.transform;
				clickCheck = true;
				bufferMousePos = mousePos;
				hover();
			}

			if (Input.GetMouseButtonUp(0) && clickCheck == true) {
				
				buttonUP();
				StartCoroutine(callFunction());

			}
				
			// Moving more than 20 pixels from the press point cancels the tap, so releasing after
			// a drag calls nothing.
			if (!(Vector3.Distance(bufferMousePos,mousePos) <= 20) && !oneTime) {

				oneTime = true;
				clickCheck = false;
				buttonUPNothing();
			}
		}//End of "for mouse button down"

		//for button selected state
		if (selectionState == true) {
			// Reuses the ray built above, so it only points at the cursor while flag is true.
			if (Physics.Raycast(ray, out hit) && 
				Input.GetMouseButtonDown(0) && 
				newPreview.Contains(new Vector2(mousePos.x,Screen.height-mousePos.y))){

				bufferUnitSensing = hit.transform;
				changeUnitSelectionState();
			}
		}//End of "for button selected state"

	}





	//		==== MAIL SECTION ====
	///<summary>
	///access metaCode and load it into mail object
	/// </summary>
	/// <param name="meta">Meta.</param>
	public void mailMetaAccess(string meta){

		string[] _response = null;

		// Records are separated by ';' and empty ones are dropped. Each field is then read by key,
		// with separator ',' between fields.
		_response = meta.Split(new string[]{";"},System.StringSplitOptions.RemoveEmptyEntries);

		mails = new MailBox[_response.Length];

		for(int i=0 ; i<mails.Length ; i++){

			mails[i]			= new MailBox();

			mails[i].databaseIdentifier	= strProcess.getStringData(_response[i],"id=",separator);
			// Position in the full, unfiltered array. Unit names carry it, and callFunction and
			// deleteSelectedMails use it to index mails.
			mails[i].index		= i;
			mails[i].type		= (MailType)strProcess.getValueData(_response[i],",type=",separator,showBeacon);
			mails[i].title		= strProcess.getStringData(_response[i],",title=",separator);
			mails[i].content	= strProcess.getStringData(_response[i],",content=",separator);
			mails[i].attachment	= strProcess.getValueData(_response[i],",attachment=",separator,showBeacon);
			mails[i].count		= strProcess.getValueData(_response[i],",count=",separator,showBeacon);
			mails[i].date		= TimeCenter.setDate(strProcess.getStringData(_response[i],",date=",separator));

			// A missing read or get date becomes the "00/01/01 00:00:00" default.
			// deleteSelectedMails compares against this same value to tell if a gift was taken.
			if (!string.IsNullOrEmpty(strProcess.getStringData(_response[i],",read_date=",separator)))
				mails[i].readDate	= TimeCenter.setDate(strProcess.getStringData(_response[i],",read_date=",separator));
			else
				mails[i].readDate	= TimeCenter.setDate("00/01/01 00:00:00");
			if (!string.IsNullOrEmpty(strProcess.getStringData(_response[i],",get_date=",separator)))
				mails[i].getDate	= TimeCenter.setDate(strProcess.getStringData(_response[i],",get_date=",separator));
			else
				mails[i].getDate	= TimeCenter.setDate("00/01/01 00:00:00");
		}
	}//End of "mailMetaAccess"
	
	
	//mail create : 
	public void mailCreate(){
		
		int _count=0;
		
		
		// _count counts only the mails that pass the filter, so shown units are packed into rows
		// 0..n-1 with no gaps.
		if (mails.Length>0)
			mailUnits = new List<Transform>(mails.Length);
		
		foreach(MailBox uaa in mails){
			
			//filter
			//if filter is "none" then show all mail  else only show target
			if (filterType == MailType.none){
				mailGenerate( uaa , _count );
				_count+=1;
			}else if (filterType==uaa.type){
				mailGenerate( uaa , _count );
				_count+=1;
			}
		}//End of "foreach(MailBox uaa in mails)"
		
		setSliderBound(_count);
		
	}//End of "mailCreate"



	//mail Generate
	public void mailGenerate(MailBox mail,int index){

		mailUnits.Add((Instantiate(Resources.Load("Prefab/Town/Mail Unit",typeof(GameObject))) as GameObject).transform);
		
		// The format is mail_<id>_<type value>_<record index>. The Split('_') readers expect
		// fields 1, 2 and 3 in that order, which holds only while the id contains no underscore.
		mailUnits[index].name = "mail_" + mail.databaseIdentifier+ "_" + mail.getMailTypeValue() + "_" + mail.index; 
		setPos(mailUnits[index],index);

	}

	///<summary>
	/// This is for setup the mail_unit position
	/// </summary>
	public void setPos(Transform obj, int order){

		obj.transform.parent = this.transform;
		// With xCount 1 the row is order itself, so y = 13.5 - 14*order. Order 2, for example,
		// gives y = -14.5.
		obj.transform.localPosition = 
			startPos + Vector3.Scale(interval, 
		    new Vector3(order%xCount,
		                order/xCount,
		                0f));

	}



	#region	ACTION

	public void hover(){
		playSoundEffect();
	}

	public void buttonUP(){
		clickCheck = false;
	}
	
	public IEnumerator callFunction(){

		GameObject detail = null;

		// this is the function of slider
		if (bufferUnitSensing.name == "Slider"){

			//do nothing
			yield break;
			
		}else{

			GlobalVariable.state= stateType.MailGet;
			// The collider is a child of the mail unit, so the id, type and index are read from
			// the parent's name.
			currectMailIndex	= int.Parse(bufferUnitSensing.parent.name.Split('_')[3]);
			currectMailType		= (MailType)int.Parse(bufferUnitSensing.parent.name.Split('_')[2]);

			//set read mail is readed
			yield return StartCoroutine(data.setReadMailDate(bufferUnitSensing.parent.name.Split('_')[1],GlobalVariable.state));
			mails[currectMailIndex].readDate	= GlobalVariable.localTime;

			//read mail detail
			detail = Instantiate(Resources.Load("Prefab/Town/Mail Detail",typeof(GameObject))) as GameObject;
			detail.name = "Mail Detail";

		}

	}



	public void changeUnitSelectionState(){

		// The slider shares the raycast area but can't be selected.
		if (bufferUnitSensing.name == "Slider") return;


		if (selectedObject.Contains(bufferUnitSensing)){
			selectedObject.Remove(bufferUnitSensing);
			// The highlight is switched on the unit that owns the hit collider, keeping it in step
			// with selectedObject.
			bufferUnitSensing.parent.gameObject.GetComponentInChildren<Mail_SelectedTextureControl>().setTexture(false);
		}else{
			selectedObject.Add(bufferUnitSensing);
			bufferUnitSensing.parent.gameObject.GetComponentInChildren<Mail_SelectedTextureControl>().setTexture(true);
		}

	}//End of "unitSelected"


	/// <summary>
	/// Buttons up do nothing.
	/// </summary>
	public void buttonUPNothing(){

		return;

	}

	#endregion
	#region	SETUP_GENERATOR
	
	public void setCamera(){

		// This local copy hides the field, so the camera rect is centred with +previewRect.y
		// (bottom-left origin for pixelRect). The sensing rect in Start uses -y.
		Rect	newPreview = previewRect;

		if (GameObject.Find("Unit Camera"))
			usingCamera = GameObject.Find("Unit Camera").camera;
		else{
			usingCamera	= (Instantiate(Resources.Load("Prefab/Unit Camera",typeof(GameObject))) as GameObject).camera;
			usingCamera.name = "Unit Camera";
		}
		
		newPreview.center = new Vector2(480+previewRect.x,320+previewRect.y);
		usingCamera.pixelRect = 
			new Rect(newPreview.x*GlobalVariable.scale.x,newPreview.y*GlobalVariable.scale.y,
			         newPreview.width*GlobalVariable.scale.x,newPreview.height*GlobalVariable.scale.y);
		
		
		// Inverse of the camera's viewport size. The generator is scaled by it to cancel the
		// camera's zoom.
		scaling = new Vector2(1/usingCamera.rect.width,1/usingCamera.rect.height);
		
		(usingCamera.transform).parent = this.transform;
		this.transform.localScale		= new Vector3(scaling.x,scaling.y,1);
		(usingCamera.transform).localPosition= new Vector3(0,0,-10);

	}//End of "setCamera"

	public void setSliderBound(int count){
		
		Slider scroll	 = null;
		float heightBound=0;
		
		scroll	=	(GameObject.Find("Slider")).GetComponent<Slider>();
		
		yCount=Mathf.CeilToInt(count/(float)xCount);
		
		// Bound = -14*rows + 40.5. Five mails give -29.5. Two or three mails give a value of -5 or
		// more, which becomes 0, so there is no scrolling.
		heightBound = interval.y*yCount +45.5f-5;
		heightBound=(heightBound>=(-5))?0:heightBound;
		
		scroll.setBound(0,heightBound,0,0);
		
	}//End of "setSliderBound"

	#endregion
	
	
	#region	REFRESH_METHOD
	
	///<summary>
	///grab mail metaCode from server
	///</summary>
	public IEnumerator mailBoxRefresh(){

		// Saves the filter first, so a filter change made before this refresh persists.
		PlayerPrefs.SetInt("Mail_Filter",(int)filterType);

		//delete
		deleteMailBox();

		// StartCoroutine returns at this wait, so Start runs setCamera before the code below uses
		// usingCamera.
		yield return StartCoroutine(data.getMailBox(GlobalVariable.state));

		mailMeta = data.serverMessage;
		mailMetaAccess(mailMeta);
		
		// The generator is reset to unit scale while units are parented. Otherwise reparenting,
		// which keeps world scale, would change each unit's local scale.
		this.transform.localScale = new Vector3(1,1,1);
		mailCreate();
		this.transform.localScale = new Vector3(scaling.x,scaling.y,1);
		
		//filter button texture setup
		GameObject.Find("Filter").renderer.material.mainTexture = (Texture)Resources.Load("Texture/UI/Mail Box/Filter/box_select_" + filterType,typeof(Texture));

		// this is for filter change
		(usingCamera.transform).localPosition = new Vector3(0,0,-10);
		
	}//End of "mailBoxRefresh"

	
	public void deleteMailBox(){
		
		foreach(Transform button in mailUnits){
			Destroy(button.gameObject);
		}
		
		mailUnits.Clear();
		
	}//End of "deleteMailBox"

	#endregion

	#region	ButtonAction

	public IEnumerator deleteMail(Transform button){

		// Works on the mail last opened by callFunction. The button's root, the detail window, is
		// destroyed only after the server calls and the refresh are done.
		yield return StartCoroutine(data.deleteMail(mails[currectMailIndex].databaseIdentifier,GlobalVariable.state));

		yield return StartCoroutine(mailBoxRefresh());

		Destroy(button.root.gameObject);

	}//End of "deleteMail"

	public IEnumerator getMailGift(Transform button){

		yield return StartCoroutine(data.getMailGift(mails[currectMailIndex].databaseIdentifier,GlobalVariable.state));

		//if it's book
		if (mails[currectMailIndex].type == MailType.book)
			yield return StartCoroutine(data.updateBookData("f"+mails[currectMailIndex].attachment));

		//refresh the fairy data
		yield return StartCoroutine(data.getFairyData());

		yield return StartCoroutine(mailBoxRefresh());

		Destroy(button.root.gameObject);
	}//End of "getMailGift"


	public IEnumerator deleteSelectedMails(){

		List<string>	mailsID = new List<string>();
		string[] 		mailData=null;
		System.DateTime defaultTime = TimeCenter.setDate("00/01/01 00:00:00");

		//check the mails which are selected
		for (int i=0;i<selectedObject.Count;i++){

			mailData=selectedObject[i].parent.name.Split('_');
			// Only mails whose gift was already collected (getDate after the default) are sent for
			// deletion. The others stay selected but are skipped.
			if( (mails[int.Parse(mailData[3])].getDate).CompareTo(defaultTime) > 0)
				mailsID.Add(mailData[1]);
		}

		// With nothing to delete, the list is still rebuilt, so the view matches the server.
		if (mailsID.Count==0){
			yield return StartCoroutine(mailBoxRefresh());
			yield break;
		}

		yield return StartCoroutine(data.deleteMultiMails(mailsID.ToArray()));

		yield return StartCoroutine(mailBoxRefresh());
	}//End of "deleteSelectedMails"

	public IEnumerator reload(){

		yield return StartCoroutine(data.refreshPlayerData(GlobalVariable.state));
		
		// Removes the loading overlay only after the player data refresh has ended.
		Destroy(GameObject.Find("NowLoading"));

	}

	#endregion

	#region	SOUND_CONTROL
	
	public void findAudioSource(){
		
		AudioListener aaa = null;
		
		aaa = FindObjectOfType(typeof(AudioListener)) as AudioListener;
		// Uses the AudioSource on the same object as the scene's AudioListener.
		audioController=aaa.gameObject.GetComponent<AudioSource>();
		
	}
	
	public void playSoundEffect(){
		
		// With no source found, taps are silent and no error is raised.
		if ( audioController == null )	return;
		
		audioController.clip = soundEffect;
		audioController.Play();
		
	}
	
	#endregion
}//End of "Script"
