/*
 * Builds a scrollable two-column grid of shop entries for a bazaar screen and tracks presses on
 * it. Start first refreshes player data through UpdateData coroutines. bazaarRefresh then destroys
 * the old units, copies the catalogue or the player's inventory into the working arrays with
 * adjusted counts and prices, and spawns one unit prefab per entry that passes the filter.
 * setCamera reuses or spawns "Unit Camera", fits it to the preview area and shifts it to the
 * current category's column, which must match the offsets setPos uses. Update does nothing until
 * Start sets flag, after the camera is assigned.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
[RequireComponent (typeof(StringProcess))]
[RequireComponent (typeof(Loading))]
[RequireComponent (typeof(UpdateData))]
public class Bazaar_Generator : MonoBehaviour {
	public BazaarBehaviour		behaviourType = BazaarBehaviour.buy;
	public Currency				filterType = Currency.gold;
	public BazaarType			bazaarType = BazaarType.prop;
	/// <summary>
	/// Assigned in setCamera and dereferenced every Update, so flag must stay false until then.
	/// </summary>
	private	Camera				usingCamera;
	/// <summary>
	/// Inverse of the camera viewport fraction, applied to this transform's scale after the units
	/// are laid out.
	/// </summary>
	private Vector2				scaling = new Vector2(1,1);
	/// <summary>
	/// Preview area in a 960x640 reference layout: x and y offset its centre from the screen centre
	/// (480,320), and height also feeds the slider bound.
	/// </summary>
	private Rect				previewRect = new Rect(0,-24,960,370);
	/// <summary>
	/// Screen-space copy of the preview area with a top-left origin, used for hit tests.
	/// </summary>
	private Rect				newPreview = new Rect(0,0,960,370);
	private UpdateData			data;
	private StringProcess		strProcess;
	/// <summary>
	/// Working copies filled by the copy methods; bazaarGenerate names each unit from an index into
	/// these arrays, not from its grid slot.
	/// </summary>
	public	props[]				bazaarProps;
	public	Equipment[]			bazaarArmor;
	public	Equipment[]			bazaarRing;
	public	Fairies[]			bazaarFairy;
	/// <summary>
	/// Spawned units, where list position equals grid slot.
	/// </summary>
	private	List<Transform>		bazaarUnits = new List<Transform>();
	private Vector3				mousePos, bufferMousePos;
	public	bool				refresh = false;
	/// <summary>
	/// clickCheck marks a press begun inside the preview; oneTime is false while that press is
	/// watched for drift.
	/// </summary>
	private bool				clickCheck = false, oneTime = true, flag = false;
	
	public 	Transform			bufferUnitSensing;
	
	public	bool				showBeacon = false;
	
	// string separator for upgrade data
	private	string				separator = ",";
	
	// constant position value
	private Vector3				startPos = new Vector3(0, 3.3f, -1f);
	/// <summary>
	/// Horizontal spacing between category columns; setPos and setCamera use the same multipliers.
	/// </summary>
	private float				intervalOfClass = 88.7f;
	/// <summary>
	/// Per-cell step: x moves one column right, negative y moves one row down.
	/// </summary>
	private Vector3				interval = new Vector3(42.5f, -13.8f, 0);
	private int					xCount = 2, yCount;
	/// <summary>
	/// Cap on quantity for buy lists; for props the amount already held is subtracted.
	/// </summary>
	private int					maxCount = 99;
	
	// tutorial
	private string tutorialKey = "Tutorial_09";
	
	// Sound Effect
	private AudioSource audioController;
	AudioClip soundEffect;
	
	/// <summary>
	/// Player data must finish updating before bazaarRefresh, because the copy methods read
	/// GlobalVariable.player.
	/// </summary>
	public IEnumerator Start(){
		yield return new WaitForEndOfFrame();
		data = this.gameObject.GetComponent<UpdateData>();
		strProcess = this.gameObject.GetComponent<StringProcess>();
		yield return StartCoroutine(updatePlayerInfo());
		bazaarRefresh();
		setCamera();
		newPreview = previewRect;
		// Example: previewRect (0,-24,960,370) gets centre (480,344), so y = 344-185 = 159 with a
		// top-left origin, before scaling by GlobalVariable.scale.
		newPreview.center = new Vector2(480+previewRect.x,320-previewRect.y);
		newPreview = new Rect(
			newPreview.x * GlobalVariable.scale.x,
			newPreview.y * GlobalVariable.scale.y,
			newPreview.width * GlobalVariable.scale.x,
			newPreview.height * GlobalVariable.scale.y );
		// Enables Update only now that usingCamera and newPreview are ready.
		flag = true;
		GlobalVariable.player.eqInit();
		// BazaarBuyState tutorial
		if(!PlayerPrefs.HasKey(tutorialKey) && behaviourType == BazaarBehaviour.buy) {
			Instantiate(Resources.Load("Prefab/Tutorial/"+tutorialKey, typeof(GameObject)));
			PlayerPrefs.SetInt(tutorialKey, 1);
		}
		findAudioSource();
		soundEffect = Resources.Load("Audio/SoundEffect/Button_Confirm", typeof(AudioClip)) as AudioClip;
	}
	
	public void Update () {
		if(flag == true){
			mousePos = Input.mousePosition;
			Ray ray = usingCamera.ScreenPointToRay(mousePos);
			RaycastHit hit = new RaycastHit();
			
			if ( Physics.Raycast(ray, out hit) ) {
				// A press counts only in the bazaarBuy state, over a collider, inside the preview;
				// the hit transform and position are kept so later drift can cancel it.
				if ( Input.GetMouseButtonDown(0) && GlobalVariable.state == stateType.bazaarBuy && mouseIn(mousePos)) {
					oneTime = false;
					bufferUnitSensing = hit.transform;
					clickCheck = true;
					bufferMousePos = mousePos;
					hover();
				}
			}
			// Release acts only if a press was registered.
			if ( Input.GetMouseButtonUp(0) && clickCheck == true ) buttonUP();

			// measure moving distance for button up
			if ( Vector3.Distance(bufferMousePos, mousePos) > 20 && oneTime == false ) {
				oneTime = true;
				clickCheck = false;
				buttonUPNothing();
			}
		}
	}
	
	/// <summary>
	/// Dispatches on currency, then category, then behaviour. bazaarLength counts the units
	/// generated, so it is both the next grid slot and the list index. Gold sell lists need a held
	/// count for props, an unequipped item for equipment, or a fairy marked Y/y and not applied.
	/// Gold fairy buy spawns nothing. The credit branch ignores behaviourType and treats fairy as
	/// an error.
	/// </summary>
	public void bazaarCreate () {
		int bazaarLength = 0;
		
		switch(filterType){
		case Currency.gold:
			switch(bazaarType){						// Filter determine
			case BazaarType.prop:					// 전체 아이템 구룹
				switch(behaviourType){
				case BazaarBehaviour.buy:
					bazaarUnits = new List<Transform>(GlobalVariable.propsDatabase.Length);
					propCopy();
					foreach ( props unit in bazaarProps ) {
						if ( unit.price > 0 ){
							bazaarGenerate(bazaarLength, unit.index);
							bazaarLength++;
						}
					}
					break;
				case BazaarBehaviour.sell:
					bazaarUnits = new List<Transform>(GlobalVariable.player.backpack.Length);
					backpackPropCopy();
					foreach ( props unit in bazaarProps ) {
						if ( unit.price > 0 && unit.maxCount > 0 ){
							bazaarGenerate(bazaarLength, unit.index);
							bazaarLength++;
						}
					}
					break;
				}
			break;
			
			case BazaarType.armor:					// 갑옷류 구룹
				switch(behaviourType){
				case BazaarBehaviour.buy:
					bazaarUnits = new List<Transform>(GlobalVariable.armorDatabase.Length);
					armorCopy();
					foreach ( Equipment unit in bazaarArmor ) {
						if ( unit.price > 0){
							bazaarGenerate(bazaarLength, unit.index);
							bazaarLength++;
						}
					}
					break;
				case BazaarBehaviour.sell:
					bazaarUnits = new List<Transform>(GlobalVariable.player.armors.Length);
					backpackArmorCopy();
					foreach ( Equipment unit in bazaarArmor ) {
						if(unit.price > 0 && unit.apply == false){
							bazaarGenerate(bazaarLength, unit.index);
							bazaarLength++;
						}
					}
					break;
				}
			break;
			
			case BazaarType.ring:					// 반지류 구룹
				switch(behaviourType){
				case BazaarBehaviour.buy:
					bazaarUnits = new List<Transform>(GlobalVariable.ringDatabase.Length);
					ringCopy();
					foreach ( Equipment unit in bazaarRing ) {
						if ( unit.price > 0){
							bazaarGenerate(bazaarLength, unit.index);
							bazaarLength++;
						}
					}
					break;
				case BazaarBehaviour.sell:
					bazaarUnits = new List<Transform>(GlobalVariable.player.rings.Length);
					backpackRingCopy();
					foreach ( Equipment unit in bazaarRing ) {
						if(unit.price > 0 && unit.apply == false){
							bazaarGenerate(bazaarLength, unit.index);
							bazaarLength++;
						}
					}
					break;
				}
			break;
			
			case BazaarType.fairy:
				switch(behaviourType){
				case BazaarBehaviour.buy:
					break;
				case BazaarBehaviour.sell:
					bazaarUnits = new List<Transform>(GlobalVariable.player.fairies.Length);
					backpackFairyCopy();
					foreach ( Fairies unit in bazaarFairy ) {
						if(unit.money > 0 && (unit.sale == "Y" || unit.sale == "y")){
							if(!unit.apply){
								bazaarGenerate(bazaarLength, unit.index);
								bazaarLength++;
							}
						}
					}
					break;
				}
				break;
			
			default:
				Debug.Log("The Bazaar Type Error.");
			break;
			}
		break;
		case Currency.credit:
			switch(bazaarType){						// Filter determine
			case BazaarType.prop:					// 전체 아이템 구룹
					bazaarUnits = new List<Transform>(GlobalVariable.propsDatabase.Length);
					propCopy();
					foreach ( props unit in bazaarProps ) {
						if ( unit.credit > 0 ){
							bazaarGenerate(bazaarLength, unit.index);
							bazaarLength++;
						}
					}
				break;
			case BazaarType.armor:					// 갑옷류 구룹
					bazaarUnits = new List<Transform>(GlobalVariable.armorDatabase.Length);
					armorCopy();
					foreach ( Equipment unit in bazaarArmor ) {
						if ( unit.credit > 0){
							bazaarGenerate(bazaarLength, unit.index);
							bazaarLength++;
						}
					}
				break;
			case BazaarType.ring:					// 반지류 구룹
					bazaarUnits = new List<Transform>(GlobalVariable.ringDatabase.Length);
					ringCopy();
					foreach ( Equipment unit in bazaarRing ) {
						if ( unit.credit > 0){
							bazaarGenerate(bazaarLength, unit.index);
							bazaarLength++;
						}
					}
				break;
			default:
				Debug.Log("The Bazaar Type Error.");
			break;
			}
		break;
		default:
			Debug.Log("The Currency Type Error.");
		break;
		}
		// Runs even when nothing was generated; a count of 0 gives bound 0.
		setSliderBound(bazaarLength);
	}
	
	/// <summary>
	/// order must equal bazaarUnits.Count before the Add, because the new unit is then read back at
	/// that position.
	/// </summary>
	public void bazaarGenerate(int order, int index) {
		bazaarUnits.Add( ((GameObject)Instantiate(Resources.Load("Prefab/Town/Bazaar Unit", typeof(GameObject)))).transform );
					
		// 아트스 파일 인식을 위해 (prop or armor)+index 값으로 이름 구성
		bazaarUnits[order].name = "bazaar_"+index;
		// setPos places the unit relative to this transform's local space.
		setPos(bazaarUnits[order], order);
	}
	
	public void propCopy () {
		int		count;
		
		bazaarProps = new props[GlobalVariable.propsDatabase.Length];
		
		// Copy
		for(int i=0; i<bazaarProps.Length; i++) {
			bazaarProps[i] = new props(GlobalVariable.propsDatabase[i]);
			// -1 means the player holds none, so the full cap applies; holding 30 gives maxCount
			// 99-30 = 69.
			count = GlobalVariable.player.getPropIndex(i);
			if(count == -1)	bazaarProps[i].maxCount = maxCount;
			else			bazaarProps[i].maxCount = maxCount - GlobalVariable.player.backpack[count].getCount();
			
			bazaarProps[i].setCount(0);
			bazaarProps[i].index = i;
		}
	}
	
	public void backpackPropCopy () {
		bazaarProps = new props[GlobalVariable.player.backpack.Length];
		
		// Copy
		for(int i=0; i<bazaarProps.Length; i++) {
			bazaarProps[i] = new props(GlobalVariable.player.backpack[i]);
			
			// maxCount 값이었던 count 값을 박제
			bazaarProps[i].maxCount = bazaarProps[i].getCount();
			bazaarProps[i].setCount(0);
			bazaarProps[i].price = bazaarProps[i].price / 2;
		}
	}
	
	public void armorCopy () {
		bazaarArmor = new Equipment[GlobalVariable.armorDatabase.Length];
		
		// Copy
		for(int i=0; i<bazaarArmor.Length; i++) {
			bazaarArmor[i] = new Equipment(GlobalVariable.armorDatabase[i]);
			bazaarArmor[i].maxCount = maxCount;
			bazaarArmor[i].count = 0;
			bazaarArmor[i].index = i;
		}
	}
	
	public void backpackArmorCopy () {
		bazaarArmor = new Equipment[GlobalVariable.player.armors.Length];
		
		// Copy
		for(int i=0; i<bazaarArmor.Length; i++) {
			bazaarArmor[i] = new Equipment(GlobalVariable.player.armors[i]);
			bazaarArmor[i].count = 0;
			// Sell price is half the base price times the level, e.g. base 100 at level 3 gives
			// 150.
			bazaarArmor[i].price = bazaarArmor[i].price / 2 * bazaarArmor[i].level;
			bazaarArmor[i].index = i;
		}
	}
	
	public void ringCopy () {
		bazaarRing = new Equipment[GlobalVariable.ringDatabase.Length];
		
		// Copy
		for(int i=0; i<bazaarRing.Length; i++) {
			bazaarRing[i] = new Equipment(GlobalVariable.ringDatabase[i]);
			bazaarRing[i].maxCount = maxCount;
			bazaarRing[i].count = 0;
			bazaarRing[i].index = i;
		}
	}
	
	public void backpackRingCopy () {
		bazaarRing = new Equipment[GlobalVariable.player.rings.Length];
		
		// Copy
		for(int i=0; i<bazaarRing.Length; i++) {
			bazaarRing[i] = new Equipment(GlobalVariable.player.rings[i]);
			bazaarRing[i].count = 0;
			bazaarRing[i].price = bazaarRing[i].price / 2 * bazaarRing[i].level;
			bazaarRing[i].index = i;
		}
	}
	
	public void backpackFairyCopy () {
		bazaarFairy = new Fairies[GlobalVariable.player.fairies.Length];
		
		// Copy
		for(int i=0; i<bazaarFairy.Length; i++) {
			bazaarFairy[i] = new Fairies(GlobalVariable.player.fairies[i]);
			bazaarFairy[i].count = 0;
			// A fairy sells for ten times its drop money.
			bazaarFairy[i].money = bazaarFairy[i].getDropMoney() * 10;
			bazaarFairy[i].index = i;
		}
	}
	
	/// <summary>
	/// Category columns sit at armor -1, ring 0, prop 1 and fairy 2 times intervalOfClass.
	/// </summary>
	public void setPos (Transform obj, int order) {
		float startClass = 0;
		
		switch (bazaarType) {
		case BazaarType.prop:
			startClass = 1 * intervalOfClass;
			break;
		case BazaarType.armor:
			startClass = -1 * intervalOfClass;
			break;
		case BazaarType.ring:
			startClass = 0 * intervalOfClass;
			break;
		case BazaarType.fairy:
			startClass = 2 * intervalOfClass;
			break;
		default:
			Debug.Log("BazaarType don't have the type, " + bazaarType);
			break;
		}
		
		obj.transform.parent = this.transform;
		// Example for prop, order 5: column 1 and row 2 give (88.7+42.5, 3.3-27.6, -1) = (131.2,
		// -24.3, -1).
		obj.transform.localPosition = new Vector3(startClass,0,0) + startPos + Vector3.Scale(interval,new Vector3(order%xCount,order/xCount, 0));
	}
	
	public void hover() {
		playSoundEffect();
	}
	
	public void buttonUP() {
		clickCheck = false;
	}
	
	public void buttonUPNothing () {
	}
	
	public void setCamera () {
		float cameraShift;
		Rect cameraPixel = new Rect();
		// Reuses an existing "Unit Camera"; otherwise it instantiates one and renames it so the
		// next lookup finds it.
		if(GameObject.Find("Unit Camera"))	usingCamera = GameObject.Find("Unit Camera").camera;
		else {
			usingCamera = ((GameObject)Instantiate(Resources.Load("Prefab/Unit Camera", typeof(GameObject)))).camera;
			usingCamera.name = "Unit Camera";
		}
		cameraPixel = previewRect;
		// Centre y uses 320 plus y, because pixelRect has a bottom-left origin: (480,296) gives y
		// 111, the same band as newPreview's 159 from the top of a 640-high screen.
		cameraPixel.center = new Vector2(480+previewRect.x,320+previewRect.y);
		usingCamera.pixelRect = new Rect(
			cameraPixel.x * GlobalVariable.scale.x,
			cameraPixel.y * GlobalVariable.scale.y,
			cameraPixel.width * GlobalVariable.scale.x,
			cameraPixel.height * GlobalVariable.scale.y );
		
		// A viewport width of 0.5 would give a scale of 2, stretching the units to fill the
		// smaller camera area.
		scaling = new Vector2(1 / usingCamera.rect.width, 1 / usingCamera.rect.height);
		usingCamera.transform.parent = this.transform;
		
		this.transform.localScale = new Vector3(scaling.x,scaling.y,1);
		
		// Moves the camera onto the column setPos used for this category.
		switch (bazaarType) {
		case BazaarType.prop:
			cameraShift = 1 * intervalOfClass;
			usingCamera.transform.localPosition = new Vector3(cameraShift, usingCamera.transform.localPosition.y, usingCamera.transform.localPosition.z);
			break;
		case BazaarType.armor:
			cameraShift = -1 * intervalOfClass;
			usingCamera.transform.localPosition = new Vector3(cameraShift, usingCamera.transform.localPosition.y, usingCamera.transform.localPosition.z);
			break;
		case BazaarType.ring:
			cameraShift = 0 * intervalOfClass;
			usingCamera.transform.localPosition = new Vector3(cameraShift, usingCamera.transform.localPosition.y, usingCamera.transform.localPosition.z);
			break;
		case BazaarType.fairy:
			cameraShift = 2 * intervalOfClass;
			usingCamera.transform.localPosition = new Vector3(cameraShift, usingCamera.transform.localPosition.y, usingCamera.transform.localPosition.z);
			break;
		default:
			Debug.Log("BazaarType don't have the type, " + bazaarType);
			break;
		}
	}
	
	public void setSliderBound (int count) {
		Slider slider = null;
		float bound = 0;
		
		slider = GameObject.Find("Slider").GetComponent<Slider>();
		
		// Example: 7 units give 4 rows, bound = -13.8*4 + 37 - 5 = -23.2; 2 units give 18.2, which
		// clamps to 0 so there is no scroll.
		yCount = Mathf.CeilToInt( count / (float)xCount );
		bound = interval.y * yCount + previewRect.height / 10 - 5;
		bound = bound >= -5 ? 0 : bound;
		
		slider.setBound(0, bound, 0, 0, SliderType.vertical);
	}
	
	public void bazaarRefresh () {
		Bazaar bazaar = null;
		bazaar = GameObject.Find("Bazaar").GetComponent<Bazaar>();
		deleteBazaar();
		
		// Assigning a parent keeps the world transform, so a scaled parent would distort the new
		// units' localScale; scale stays at 1 while they are created.
		this.transform.localScale = new Vector3(1, 1, 1);
		bazaarCreate();
		this.transform.localScale = new Vector3(scaling.x, scaling.y, 1);
		
		bazaar.refresh();
		
		// Returns the camera to the top of the list; on the first call from Start the camera is
		// not set yet, hence the check.
		if(usingCamera) usingCamera.transform.localPosition = new Vector3(usingCamera.transform.localPosition.x, 0, usingCamera.transform.localPosition.z);
	}
	
	/// <summary>
	/// Raises the public refresh flag while Bazaar refreshes and lowers it after two end-of-frame
	/// waits.
	/// </summary>
	public IEnumerator unitRefresh () {
		refresh = true;
		
		GameObject.Find("Bazaar").GetComponent<Bazaar>().refresh();
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		refresh = false;
	}
	
	public void deleteBazaar () {
		// Destroys every spawned object before the list is emptied, so none are left orphaned.
		foreach ( Transform unit in bazaarUnits ) Destroy(unit.gameObject);
		bazaarUnits.Clear();
	}
	
	public bool mouseIn (Vector3 mousePos) {
		// Input.mousePosition has a bottom-left origin, so y is flipped to match newPreview.
		return(newPreview.Contains(new Vector2(mousePos.x,Screen.height-mousePos.y)));
	}
	
	public Rect viewArea () {
		return(newPreview);
	}
	
	
	/******************************************************************
	 * For Sound Effect
	 */
	
	public void findAudioSource() {
		AudioListener audioObject = null;
		
		audioObject = (AudioListener)FindObjectOfType(typeof(AudioListener));
		// The effect plays through the AudioSource on the object that holds the scene's
		// AudioListener.
		audioController = audioObject.gameObject.GetComponent<AudioSource>();
	}
	
	public void playSoundEffect() {
		// Silently skips when no AudioSource was found.
		if(!audioController)	return;
		audioController.clip = soundEffect;
		audioController.Play();
	}
	
	public IEnumerator updatePlayerInfo () {
		UpdateData update = null;
		update = (UpdateData)FindObjectOfType(typeof(UpdateData));
		// Uses any UpdateData in the scene and adds one here only if none exists.
		if(!update)	update = this.gameObject.AddComponent<UpdateData>();
		
		GameObject nowLoading = null;
		nowLoading = GameObject.Find("Little NowLoading");
		// Reuses a loading indicator found by name, otherwise spawns one and renames it so later
		// lookups find it.
		if(!nowLoading) nowLoading = (GameObject)Instantiate(Resources.Load("Prefab/Common/Little NowLoading", typeof(GameObject)));
		nowLoading.name = "Little NowLoading";
		
		// User info and fairy data update one after the other, and the indicator is removed once
		// both finish.
		yield return StartCoroutine(update.UpdateUserInfo(GlobalVariable.state));
		yield return StartCoroutine(update.UpdateAllFairy(GlobalVariable.state));
		
		GameObject.Destroy(nowLoading);
	}
}
