/*
 * Builds the world-map scene and marks which areas the server reports as open. A 10 by 16 grid of
 * tile objects is created under this object, and only a 5 by 9 window around the "Second Camera"
 * is rendered. Zone buttons are spawned from GlobalVariable.mapDatabase. Start runs loadMap, the
 * character UI and then MapProgressQuery, which writes the server's per-area progress back into
 * mapDatabase. Afterwards it either spawns the tutorial prefab (tutorial_phase "TP1") or, when the
 * "Map Clear" PlayerPrefs key exists, plays the map-clear animation with state SHOW_TIME and the
 * WorldMapSlider paused.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
[RequireComponent(typeof(StringProcess))]
public class WorldMap : MonoBehaviour {
	private StringProcess strProcess;
	
	/// <summary>
	/// The Triple_DES-encoded request is appended straight after "str=" by MapProgressQuery.
	/// </summary>
	private string mapProgressPage = GlobalVariable.serverDomainName+"map_step.php?str=";
	
	public bool isSelectZone;
	/// <summary>
	/// Set by selectZone just before the adventure scene is loaded.
	/// </summary>
	public bool selectZoneLocked;
	public bool zoneButtonLocked;
	
	//mapButton position and const map size and TextureSize
	private Rect mapButtonPos = new Rect(190, 330, 172, 140);
	public Texture mapButton;
	/// <summary>
	/// Texture size in pixels; every placement formula divides by 10, so a tile spans 25.6 world
	/// units.
	/// </summary>
	private Vector2 mapTextureSize = new Vector2(256, 256);
	/// <summary>
	/// displayRow by displayCol is the visible window; rowRange by colRange is the whole grid.
	/// </summary>
	private int displayRow = 5;
	private int displayCol = 9;
	private int rowRange = 10;
	private int colRange = 16;
	/// <summary>
	/// x holds the first visible row and y the first visible column, not screen coordinates;
	/// recomputed by CalculateMapStartPos.
	/// </summary>
	private Vector2 mapStartPos = new Vector2(4, 2);
	/// <summary>
	/// Grid row and column (x is column, y is row in the formulas) whose tile lands at the world
	/// origin.
	/// </summary>
	private Vector2 mapCenterPos = new Vector2(6, 6);
	/// <summary>
	/// After the /10 scaling this shifts every tile by (12.8, -12.8).
	/// </summary>
	private Vector2 displacement = new Vector2(128, -128);
	
	//Tutorial
	private string tutorialKey = "Tutorial_04";
	
	//Map Clear Show Time
	private string showMapClearKey = "Map Clear";
	public bool oneTime = true;
	/// <summary>
	/// True only while Start is running mapClearShowTime.
	/// </summary>
	public bool isShowTime;
	//secondCameraPosBuffer while MapClear event
	public Vector3 secondCameraPosBuffer;
	
	IEnumerator Start () {
		GlobalVariable.state = stateType.WORLD_MAP;
		strProcess = gameObject.GetComponent(typeof(StringProcess)) as StringProcess;
		yield return StartCoroutine(loadMap());
		CallUI.instance.characterUINoAp();
		yield return new WaitForEndOfFrame();
		yield return StartCoroutine(MapProgressQuery());

		// In phase TP1 the map-clear show is skipped even if its PlayerPrefs key is set, and the
		// key is kept for a later visit.
		if(GlobalVariable.tutorial_phase == "TP1"){
			Instantiate(Resources.Load("Prefab/Tutorial/" + tutorialKey, typeof(GameObject)));
			PlayerPrefs.SetInt(tutorialKey, 1);
		}else if(PlayerPrefs.HasKey(showMapClearKey)){
			isShowTime = true;
			GlobalVariable.state = stateType.SHOW_TIME;
			(FindObjectOfType(typeof(WorldMapSlider)) as WorldMapSlider).pause();
			yield return StartCoroutine(mapClearShowTime());
			// Reached even when mapClearShowTime ends early because the camera or zone was not
			// found, so the show is attempted once only.
			PlayerPrefs.DeleteKey(showMapClearKey);
			isShowTime = false;
			GlobalVariable.state = stateType.WORLD_MAP;
			(FindObjectOfType(typeof(WorldMapSlider)) as WorldMapSlider).recover();
		}
	}
	
	void Update () {
	}
	void OnGUI () {
	}
	
	public IEnumerator MapProgressQuery(){
		WWW mapProgress;
		string sendMessage;
		string receiveMessage;
		string result;
		GameObject errObj;
		string dateTimeFormatForUpdate = "yyyy/MM/dd HH:mm:ss";
		
		string time = "&time=" + GlobalVariable.localTime.ToString(dateTimeFormatForUpdate);
		string token = "&token=" + GlobalVariable.token;
		// Plain payload is "user_id=<id>&time=<local time>&token=<token>", encrypted as a whole.
		sendMessage = Triple_DES.EncodeFunction("user_id="+GlobalVariable.id+time+token);
		mapProgress = new WWW(mapProgressPage+sendMessage);
		
		yield return mapProgress;
		
		//if error occur
		if(mapProgress.error != null){
			errObj = Instantiate(Resources.Load("Prefab/Common/ErrorMessage", typeof(GameObject))) as GameObject;
			errObj.GetComponent<errorMessage>().message = "連線發生錯誤，請至網路訊號良好的地方再試一次。\nConnection error occurred.\nTry again where signal is strong.";
		}
		receiveMessage = mapProgress.text;
		// A plain "kick" reply goes to kickPlayer; any other text is treated as encrypted step
		// data.
		switch(receiveMessage){
		case "kick":
			kickPlayer();
			break;
		default:
			result = Triple_DES.DecodeFunction(receiveMessage);
			setMapAreaInfo(result);
			break;
		}
	}
	
	/// <summary>
	/// Expects ';'-separated records, each with ",map=", ",area=", ",block=" and ",clear=" keys
	/// read with ',' as the end marker, e.g. "x,map=1,area=home,block=3,clear=10,;". A record whose
	/// area is not found is logged and skipped.
	/// </summary>
	public void setMapAreaInfo(string info){
		//receive txt
		string[] stepInfo;
		int mapInfo=0;
		string areaInfo="";
		int areaIndex=0;

		//split data
		stepInfo = info.Split(";"[0]);
		//find map and area from stepInfo, food the area name that server sent
		//each [i] data type ".. map=1, area=home,..."
		for(int i=0; i<stepInfo.Length-1; i++){
			mapInfo = strProcess.getValueData(stepInfo[i], ",map=", ",", true);
			areaInfo = strProcess.getStringData(stepInfo[i], ",area=", ",");
			
			//change to local area index.
			areaIndex = areaQuery(mapInfo, areaInfo);
			
			//confirm overFlow
			if(areaIndex == -1){
				Debug.LogError("receive map data error.");
				continue;
			}else{
				// areaQuery returns the area's id, used here as an array index, so each area's id
				// must equal its position in areas.
				GlobalVariable.mapDatabase[GlobalVariable.getMapIndex(mapInfo)].areas[areaIndex].isOpen = true;
			}
			
			//record index = block, from server give. map max area length bar
			GlobalVariable.mapDatabase[GlobalVariable.getMapIndex(mapInfo)].areas[areaIndex].recordIndex = strProcess.getValueData(stepInfo[i], ",block=", ",", true);
			GlobalVariable.mapDatabase[GlobalVariable.getMapIndex(mapInfo)].areas[areaIndex].maxStep = strProcess.getValueData(stepInfo[i], ",clear=", ",", true);
		}
	}
	
	/// <summary>
	/// Linear search of the map's areas by phpArea. Returns that area's id rather than the loop
	/// position, or -1 when no name matches.
	/// </summary>
	public int areaQuery(int map, string areaName){
		int mapIndex = GlobalVariable.getMapIndex(map);
		int areaIndex;
		
		for(areaIndex=0; areaIndex<GlobalVariable.mapDatabase[mapIndex].areas.Length; areaIndex++){
			if(GlobalVariable.mapDatabase[mapIndex].areas[areaIndex].phpArea == areaName)
				return GlobalVariable.mapDatabase[mapIndex].areas[areaIndex].id;
		}
		return -1;
	}
	
	public IEnumerator loadMap(){
		GameObject mapBuffer = null;
		
		// Tile (i,j) is placed at x = -25.6*(6-j), y = 25.6*(6-i): tile 1-1 at (-128, 128), 6-6 at
		// the origin, 10-16 at (256, -102.4). Columns grow to the right and rows grow downward.
		for(int i=1; i<=rowRange; i++){
			for(int j=1; j<=colRange; j++){
				mapBuffer = Instantiate(Resources.Load("Prefab/WorldMap/World Map Grid", typeof(GameObject))) as GameObject;
				//set name
				mapBuffer.name = i+"-"+j;
				//set texture
				mapBuffer.renderer.material.mainTexture = Resources.Load("Texture/WorldMap/Map/" + mapBuffer.name, typeof(Texture)) as Texture;
				//set transform position
				mapBuffer.transform.position = new Vector3(displacement.x/10 + 0 - mapTextureSize.x/10/2 - (mapTextureSize.x/10*(mapCenterPos.x-(j))), displacement.y/10 + 0 + mapTextureSize.y/10/2 + (mapTextureSize.y/10*(mapCenterPos.y-(i))), 0);
				//child
				mapBuffer.transform.parent = this.transform;
				//set layer
				mapBuffer.layer = 10;
			}
		}
		// Runs only after every tile exists, because settingMap finds each tile by its "row-col"
		// name.
		settingMap();

		if(GlobalVariable.tutorial_phase == "TP1")
			yield return StartCoroutine(loadTutorialZone());
		else
			yield return StartCoroutine(loadZone());
	}
	
	/// <summary>
	/// Enables the renderer of tiles inside the window and disables the rest. With start (4,2),
	/// rows 4 to 8 and columns 2 to 10 are shown.
	/// </summary>
	public void settingMap(){
		GameObject messageObj = null;
		mapStartPos = CalculateMapStartPos();
		
		//load now display area
		for(int i=1; i<=rowRange; i++){
			for(int j=1; j<=colRange; j++){
				messageObj = GameObject.Find(i+"-"+j);
				//if this grid in the display range
				if(i >= mapStartPos.x && i < mapStartPos.x + displayRow && j >= mapStartPos.y && j < mapStartPos.y + displayCol){
					//display
					messageObj.renderer.enabled = true;
				}else{
					//else undisplay
					messageObj.renderer.enabled = false;
				}
			}
		}
	}
	
	/// <summary>
	/// Scans rows from the top and keeps the last row whose lower threshold is still above the
	/// camera, minus 2; columns work the same way, minus 4. With the camera at (0,0), row 6
	/// (threshold 12.8) is the last to pass, and column 6 (-12.8) likewise, giving (4,2). If the
	/// first test already fails, that coordinate stays 0.
	/// </summary>
	public Vector2 CalculateMapStartPos(){
		// Needs an object named "Second Camera" in the scene; its local position is compared with
		// world-space thresholds.
		Vector3 secondCameraPos = GameObject.Find("Second Camera").transform.localPosition;
		float computeMath;
		Vector2 tempPos = new Vector2(0, 0);
		
		for(int i=1; i<=rowRange; i++){
			computeMath = 0 + mapTextureSize.y/10/2 + (mapTextureSize.y/10*(mapCenterPos.y-(i)));
			if(secondCameraPos.y < computeMath)
				tempPos.x = i-Mathf.FloorToInt(displayRow/2);
			else
				break;
		}
		
		for(int i=1; i<=colRange; i++){
			computeMath = 0 - mapTextureSize.x/10/2 - (mapTextureSize.x/10*(mapCenterPos.x-(i)));
			if(secondCameraPos.x > computeMath)
				tempPos.y = i-Mathf.FloorToInt(displayCol/2);
			else
				break;
		}
		
		return tempPos;
	}
	
	/// <summary>
	/// Creates only the zone whose nr is 1, named after its ZoneKind value and made pressable.
	/// </summary>
	public IEnumerator loadTutorialZone(){
		Stage[] db = GlobalVariable.mapDatabase;
		GameObject zone = null;
		
		for(int i=0; i<db.Length; i++){
			if(db[i].nr != 1)
				continue;

			zone = Instantiate(Resources.Load("Prefab/WorldMap/World Map Zone", typeof(GameObject))) as GameObject;
			//set name
			zone.name = "Zone_"+System.Enum.Parse(typeof(ZoneKind), db[i].nr.ToString());
			//set texture
			zone.renderer.material.mainTexture = Resources.Load("Texture/WorldMap/MAP-Zone/MAP-S-" + db[i].terrain, typeof(Texture)) as Texture;
			//set transform position
			Vector3 zonePos = zone.transform.localPosition;
			zonePos.x = db[i].pos.x;
			zonePos.y = db[i].pos.y;
			// Tiles sit at z 0; the slight offset keeps zones separated from them in depth.
			zonePos.z = -0.1f;
			zone.transform.localPosition = zonePos;
			//load button setting
			(zone.GetComponent(typeof(ZoneButton)) as ZoneButton).canPress = true;
			(zone.GetComponent(typeof(ZoneButton)) as ZoneButton).zoneKind = (ZoneKind)db[i].nr;
		}
		yield break;
	}
	
	/// <summary>
	/// Skips nr 0 and 1. Other zones appear only when compareCondition passes and localTime lies in
	/// [open_date, close_date): a zone closing exactly at localTime is hidden.
	/// </summary>
	public IEnumerator loadZone(){
		Stage[] db = GlobalVariable.mapDatabase;
		GameObject zone;
		Transform[] zoneAllChild;
		
		//instantiate every zone except nr 0 and 1
		for(int i=0; i<db.Length; i++){
			if(db[i].nr == 0 || db[i].nr == 1)
				continue;
			//if this zone is used or not
			if(GlobalVariable.compareCondition(db[i].nr) && GlobalVariable.localTime.CompareTo(db[i].open_date) >= 0 && GlobalVariable.localTime.CompareTo(db[i].close_date) < 0){
				zone = Instantiate(Resources.Load("Prefab/WorldMap/World Map Zone", typeof(GameObject))) as GameObject;
				//set name
				zone.name = "Zone_"+System.Enum.Parse(typeof(ZoneKind), db[i].nr.ToString());
				//set texture
				zone.renderer.material.mainTexture = Resources.Load("Texture/WorldMap/MAP-Zone/MAP-S-" + db[i].terrain, typeof(Texture)) as Texture;
				//set transform position
				Vector3 zonePos = zone.transform.localPosition;
				zonePos.x = db[i].pos.x;
				zonePos.y = db[i].pos.y;
				zonePos.z = -0.1f;
				zone.transform.localPosition = zonePos;
				//load button setting
				(zone.GetComponent(typeof(ZoneButton)) as ZoneButton).canPress = true;
				(zone.GetComponent(typeof(ZoneButton)) as ZoneButton).zoneKind = (ZoneKind)db[i].nr;
				//set and display map clear flag
				zoneAllChild = zone.GetComponentsInChildren<Transform>();
				for(int j=0; j<zoneAllChild.Length; j++){
					if(zoneAllChild[j].gameObject.name == "MapClear_Flag"){
						if(GlobalVariable.compareMapClear(db[i].nr))
							zoneAllChild[j].gameObject.renderer.enabled = true;
						else
							zoneAllChild[j].gameObject.renderer.enabled = false;
					}
				}
				//put guideLine script
				zone.AddComponent<GuideLine>().setGuidePoint(GlobalVariable.getMapConditionPos(db[i].nr), 
				                                        new Vector2(zone.transform.localPosition.x, zone.transform.localPosition.y));
			}
		}
		yield return null;
	}
	
	/// <summary>
	/// zoneIndex indexes the areas of the map chosen by getMapIndex(). A recorded grid past the
	/// area's end restarts at 0: recordIndex 10 with length 10 gives nowGrid 0.
	/// </summary>
	public void selectZone(int zoneIndex){
		int db = GlobalVariable.getMapIndex();
		
		//lock
		selectZoneLocked = true;
		
		GlobalVariable.player.nowArea = GlobalVariable.mapDatabase[db].areas[zoneIndex].id;
		GlobalVariable.player.nowGrid = GlobalVariable.mapDatabase[db].areas[zoneIndex].recordIndex;
		if(GlobalVariable.player.nowGrid >= GlobalVariable.mapDatabase[db].areas[zoneIndex].length)
			GlobalVariable.player.nowGrid = 0;
		
		Application.LoadLevel("Adventure Map");
	}
	
	/// <summary>
	/// Reads the cleared map nr from PlayerPrefs and looks up the zone by "Zone_" plus its ZoneKind
	/// name, the same naming loadZone uses.
	/// </summary>
	public IEnumerator mapClearShowTime(){
		//show next map begin clear message
		int clearMapNr = PlayerPrefs.GetInt(showMapClearKey);
		GameObject moveObj = null;
		Vector3 startPos;
		Vector3 targetPos;
		float percent = 0;
		ZoneKind mapName;
		GameObject tempObj = null;
		GameObject particleStar = null;
		GameObject mapClearShow = null;
		//show message position
		Vector3 startMapClearTextScale = new Vector3(121.4f, 32.8f, 1);
		Vector3 endMapClearTextScale = new Vector3(60.7f, 16.4f, 1);
		Vector3 startCoinPos = new Vector3(0, 40, 1);
		Vector3 endCoinPos = new Vector3(0, 0, 1);
		
		//get cleared map nr and zone name
		mapName = (ZoneKind)clearMapNr;
		
		tempObj = GameObject.Find("Second Camera");
		if(tempObj != null){
			moveObj = tempObj;
			startPos = moveObj.transform.position;
		}else{
			Debug.Log("Second Camera not found");
			yield break;
		}
		tempObj = GameObject.Find("Zone_"+mapName);
		if(tempObj != null){
			targetPos = tempObj.transform.position;
			targetPos.z = moveObj.transform.position.z;
		}else{
			Debug.Log("Zone_"+mapName+" GameObjet not found");
			yield break;
		}
		
		//move to zone
		while(percent < 1){
			percent += Time.deltaTime;
			moveObj.transform.position = Move.universal(startPos, targetPos, percent, Move.easeInOutCubic);
			yield return null;
		}
		//reload map
		settingMap();
		//instantiate particle and clear map show
		particleStar = Instantiate(Resources.Load("Prefab/WorldMap/Map Clear Star", typeof(GameObject))) as GameObject;
		particleStar.name = "Map Clear Star";
		mapClearShow = Instantiate(Resources.Load("Prefab/WorldMap/Map Clear Show", typeof(GameObject))) as GameObject;
		mapClearShow.name = "Map Clear Show";
		
		//show message process
		//scale
		percent = 0;
		moveObj = GameObject.Find("Map Clear Text");
		while(percent < 1){
			percent += Time.deltaTime;
			moveObj.transform.localScale = Move.universal(startMapClearTextScale, endMapClearTextScale, percent, Move.easeInOutCubic);
			yield return null;
		}
		// Sets the end scale exactly, since the loop's final percent can overshoot 1.
		moveObj.transform.localScale = Move.universal(startMapClearTextScale, endMapClearTextScale, 1, Move.easeInOutCubic);
		//position
		percent = 0;
		moveObj = GameObject.Find("Platinum Coin");
		while(percent < 1){
			// Dividing by 3 makes the coin slide take about three seconds.
			percent += Time.deltaTime/3;
			moveObj.transform.localPosition = Move.universal(startCoinPos, endCoinPos, percent, Move.easeInOutCubic);
			yield return null;
		}
		moveObj.transform.localPosition = Move.universal(startCoinPos, endCoinPos, 1, Move.easeInOutCubic);
		//alpha to 0
		percent = 0;
		moveObj = GameObject.Find("Platinum Coin");
		// Fades the material alpha of every renderer under the coin from 1 to 0 over about one
		// second.
		while(percent < 1){
			percent += Time.deltaTime;
			
			//fade all sub renderers
			for(int i=0; i<moveObj.GetComponentsInChildren<Renderer>().Length; i++){
				float alpha = Move.universal(1.0f, 0, percent, Move.easeInOutCubic);
				Color origin=moveObj.GetComponentsInChildren<Renderer>()[i].material.color;
				origin.a = alpha;
				moveObj.GetComponentsInChildren<Renderer>()[i].material.color = origin;
			}
			yield return null;
		}
		//destory useless object
		Destroy(mapClearShow);
		Destroy(particleStar);
	}
	
	//kick function
	public void kickPlayer(){
		GameObject errMessageObj = null;
		
		Debug.Log("Kick");
		//if message object not found, create it
		if(GameObject.Find("ErrorMessage"))
			errMessageObj = GameObject.Find("ErrorMessage"); 
		else
			errMessageObj = Instantiate(Resources.Load("Prefab/Common/ErrorMessage", typeof(GameObject))) as GameObject; 
		errMessageObj.GetComponent<errorMessage>().message = "此帳號已在別處登入，如有疑問請洽管理人員。";
		errMessageObj.GetComponent<errorMessage>().doSomething = Application.Quit;
	}
	
	/// <summary>
	/// Loads the scene named "OP".
	/// </summary>
	public void backOP(){
		Application.LoadLevel("OP"); 
	}
}
