/*
 * Runs a two-grid tutorial adventure map: it builds one hard-coded area, scrolls ground tiles when
 * the player moves, shows each grid's event, and ends by loading the Town scene. Start sets up the
 * components and the area, then sets flag so that Update begins polling. Update polls state flags
 * set by the other methods: isMove starts action or the stage-end path, isShowTime drives
 * moveShow, and the frame after scrolling stops it runs terrainMaterialSet and events. The battle
 * event chains dialog scenes and a battle prefab through PlayerPrefs callback names. Dying in
 * battle or pressing town saves progress through updateToDatabase, and Update then loads Town once
 * updateDataDone is set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
[RequireComponent(typeof(StringProcess))]
[RequireComponent(typeof(UpdateData))]
[RequireComponent(typeof(AdventureStage))]
public partial class Tutorial_Map : MonoBehaviour {
	
	/// <summary>
	/// Found anywhere in the scene by Start, and added to this object only when no instance exists;
	/// all server updates here go through it.
	/// </summary>
	private UpdateData updateData;
	private StringProcess strProcess;
	/// <summary>
	/// Filled by stageSet from GlobalVariable.mapDatabase, after which init replaces its areas with
	/// a single area.
	/// </summary>
	public Stage stage;
	public int nowStage, nowArea, nowGrid;
	/// <summary>
	/// Grid count of the single area built in init; with 2, grid 0 is the start and grid 1 holds
	/// the battle event.
	/// </summary>
	private int areaLength = 2;
	/// <summary>
	/// Ground tiles told apart only by their local z, one of the six values -0.4, -0.3, -0.2, -0.1,
	/// 0 or 0.1; moveShow and terrainMaterialSet compare z with == against these exact literals, so
	/// no other code may set z to anything else.
	/// </summary>
	public GameObject[] groundGrid;
	public int costAp = 99;
	public int getExp;
	private Texture terrainTexture;
	private Texture finalTerrainTexture;
	private bool isInstruction;
	private bool isMove;//完成選擇下一格的flag
	public bool isShowTime;
	/// <summary>
	/// Set while tiles scroll, so that Update can react once, on the first frame after isShowTime
	/// turns false.
	/// </summary>
	private bool oneTime;
	/// <summary>
	/// Guards the end-of-area branch in Update so that it runs a single time; only changeArea sets
	/// it back to true.
	/// </summary>
	private bool doOnce = true;
	public bool GuiOnOff;
	public bool eventDone;
	private bool stageFinish;
	private int buttonState;//點下按鈕回城的flag
	/// <summary>
	/// Last seen value of GlobalVariable.isFighting, so Update can catch the frame when a battle
	/// ends.
	/// </summary>
	private bool tempState;
	/// <summary>
	/// Experience and level at the last check; Update compares them with the player's values to
	/// spot a level-up.
	/// </summary>
	private int tempExp;
	private int tempLv;
	public Rect townButtonPos = new Rect(750,550,250,80);
	public Rect moveButtonPos = new Rect(330,510,280,120);
	public Rect backpackButtonPos = new Rect(750,450,250,80);
	public Rect firstRoadButtonPos = new Rect(30,380,280,120);
	public Rect secondRoadButtonPos = new Rect(330,380,280,120);
	public Rect thirdRoadButtonPos = new Rect(630,380,280,120);
	/// <summary>
	/// Both the offset between tile slots (x 25, y 12) and the scroll speed per second in moveShow.
	/// </summary>
	private Vector2 mapInterval = new Vector2(25,12);
	private string prefabBattle = "Galvorix/Prefab/Battle_IO";
	private NowLoading nowLoading;
	
	// var UI
	private TextMesh zoneName_Black;
	private TextMesh zoneName_White;
	private TextMesh zoneProgress_Black;
	private TextMesh zoneProgress_White;
	
	//Main Character on Map
	private GameObject character;
	/// <summary>
	/// Resting Y of the character on the map, which updateToDatabase restores after areaTransitions
	/// lifts it.
	/// </summary>
	private float characterPosY = 3;
	
	// time
	private TimeCenter timeCenter;
	
	/// <summary>
	/// Stops a second action coroutine from starting while one is still waiting on the server.
	/// </summary>
	private bool actionDone = true;
	/// <summary>
	/// Set at the end of updateToDatabase; with buttonState 1 it lets Update load Town.
	/// </summary>
	private bool updateDataDone;
	/// <summary>
	/// While true, Update skips the terrain refresh and event that normally follow a scroll,
	/// because changeArea or stageDone handle that step.
	/// </summary>
	private bool changeAreaFlag;
	// tutorial
	private string tutorialKey = "Tutorial_06";
	
	/// <summary>
	/// PlayerPrefs key that Update deletes when the player dies.
	/// </summary>
	private string showMapClearKey = "Map Clear";

	/// <summary>
	/// Completion flags for the five coroutines that finghtingEndUpdate waits on.
	/// </summary>
	public bool updateEqFairyDone;
	public bool updateEnemyCountDone;
	public bool newMailCheckDone;
	public bool userInfoNoReceiverDone;
	public bool updateAllPropsDone;
	public string enemyInfo;
	/// <summary>
	/// Stays false until Start finishes, so Update does nothing while setup is still yielding.
	/// </summary>
	private bool flag;
	
	public Tutorial_Map()
	{
	}

	// Use this for initialization
	public virtual IEnumerator Start ()
	{
		// The state is set first because tutorialUI and the server update calls below receive it.
		GlobalVariable.state = stateType.TutorialMap;
		timeCenter = GameObject.Find ("Network").GetComponent<TimeCenter>();
		character = GameObject.Find("Character");
		strProcess = this.gameObject.GetComponent(typeof(StringProcess)) as StringProcess;
		updateData = (UpdateData)FindObjectOfType(typeof(UpdateData));
		if(!updateData) updateData = (UpdateData)this.gameObject.AddComponent(typeof(UpdateData));
		oneTime = false;
		isShowTime = false;

		// Waiting one frame lets other scene objects finish their own setup before the player's
		// exp and level are read.
		yield return new WaitForEndOfFrame();
		//暫存現有經驗、等級
		tempExp = GlobalVariable.player.getExp();
		tempLv = GlobalVariable.player.getLevel();

		// init must finish before setZoneMessage, because that reads stage.areas filled in by
		// init.
		yield return StartCoroutine( CallUI.instance.tutorialUI(GlobalVariable.state ) );
		yield return StartCoroutine( init ());
		setZoneMessage();
		Instantiate( Resources.Load( "Prefab/Tutorial/"+ tutorialKey, typeof(GameObject) ) );
		// Marks this tutorial step as seen in PlayerPrefs.
		PlayerPrefs.SetInt( tutorialKey, 1 );
		GameObject.Find("Character").renderer.enabled = true;
		GameObject.Find("Forward").renderer.enabled = true;

		flag = true;
	}
	
	// Update is called once per frame
	public virtual void Update ()
	{
		// Update keeps to this order each frame: scroll, post-scroll event, town load, battle end,
		// level-up, and last, movement input.
		if(!flag) return;
		//移動角色
		if(isShowTime == true){
			// Recording that a scroll ran makes the else branch run once, on the first frame after
			// moveShow sets isShowTime false.
			oneTime = true;
			moveShow();
		}else if(oneTime == true && changeAreaFlag == false){
			oneTime = false;
			GuiOnOff = false;
			terrainMaterialSet();
			// Grid 0 has no event to play, so the GUI simply comes back.
			if( nowGrid>0 ) events(); else GuiOnOff = true;
		}
		
		// buttonState 1 means a return to town was asked for; the scene only changes after the
		// server update has finished.
		if( updateDataDone==true && buttonState==1 ) Application.LoadLevel("Town");
		
		//如果從戰鬥中脫離就執行這裡
		if(tempState != GlobalVariable.isFighting){
			tempState = GlobalVariable.isFighting;
			// Only the fighting-to-not-fighting edge is handled, and only a loss is handled here.
			if(tempState == false){		//戰鬥結束進來就正常判斷死活絕
				if(GlobalVariable.player.getHp() <= 0){	//判斷死亡
					//死了一次後回城
					GuiOnOff = false;
					PlayerPrefs.DeleteKey(showMapClearKey);
					// Hp is refilled before saving, so the player does not come back to town with
					// zero hp.
					GlobalVariable.player.setHp(GlobalVariable.player.hpMaxFull());
					
					// Before the stage end, progress is saved one grid back, so the lost fight has
					// to be played again: dying on grid 1 saves grid 0.
					if( isStageEnd() ) {
						StartCoroutine( updateToDatabase( nowStage, stage.areas[nowArea].phpArea, nowGrid ) );
					} else {
						StartCoroutine( updateToDatabase( nowStage, stage.areas[nowArea].phpArea, nowGrid-1 ) );
					}
					buttonState = 1;
				}
			}
		}
		
		//等級提升
		if(tempExp != GlobalVariable.player.getExp() && eventDone==true){
			// tempExp is updated before the threshold check, so each change in exp can show at
			// most one LevelUP prefab.
			tempExp = GlobalVariable.player.getExp();					//出現後一次只觀察升一等
			if(tempExp >= GlobalVariable.player.getNextLevelExp( tempLv )){
				tempLv = GlobalVariable.player.getLevel();				//暫存更改後的等級
				GuiOnOff = false;
				Instantiate(Resources.Load("Prefab/Events/LevelUP"));
			}
		}
		
		// isMove is set by move(); action clears it before its first yield, so the next frame does
		// not start another move.
		if( isMove == true ) {
			// From grid 0 of 2, 0+1 < 2, so the player steps to grid 1; from grid 1 the
			// end-of-area branch runs instead.
			if( nowGrid+1<stage.areas[nowArea].length ){
				StartCoroutine( action(nowGrid+1) );
			} else if( doOnce==true ) {
				doOnce = false;
				int nextLimit = stage.areas[nowArea].nextArea.Length;
				// An area with no next area ends the stage; the scroll starts here and stageDone
				// plays the ending once it stops.
				if(nextLimit==0){
					costAp = stage.areas[nowArea].costAp;
					GlobalVariable.player.addAp( -costAp );
					getExpSetting(stage.areas[nowArea].getExp); 

					GuiOnOff = false;
					isShowTime = true;
					isMove = false;
					StartCoroutine(stageDone());
				}else{
					// doOnce stays false after this warning, so further move requests on this grid
					// do nothing.
					Debug.LogWarning("The area data error.");
				}
			}
		}
	}
	
	/// <summary>
	/// Kept empty; Unity calls it every GUI pass but it draws nothing.
	/// </summary>
	public virtual void OnGUI ()
	{
	}
	
	
	/// <summary>
	/// Charges the area's AP, grants its exp and advances nowGrid before the first yield, so Update
	/// sees the new grid and the scroll at once; the server is then told the grid that was left
	/// (updateGrid), not the new one.
	/// </summary>
	public virtual IEnumerator action( int nextPos )
	{
		if( actionDone == true ){
			actionDone = false;
			int updateGrid = nowGrid;
			GuiOnOff = false;
			eventDone = false;
			costAp = stage.areas[nowArea].costAp;
			GlobalVariable.player.addAp( -costAp );
			getExpSetting(stage.areas[nowArea].getExp);
			
			nowGrid = nextPos;
			GlobalVariable.player.nowGrid = nowGrid; 
			isMove = false;
			isShowTime = true;
			
			yield return StartCoroutine( updateData.adventureActionUpdate( nowStage, stage.areas[nowArea].phpArea, updateGrid, GlobalVariable.state ) );
			actionDone = true;
		}
	}
	
	/// <summary>
	/// Moves to another area: charges the current area's cost, saves progress as nowGrid+1 in the
	/// old area, then resets to grid 0 of nextArea, reloads its events and terrain, saves again and
	/// restores the zone label and end texture. changeAreaFlag stays true across all the yields so
	/// that Update does not run a grid event when the scroll ends, and doOnce is reset for the new
	/// area.
	/// </summary>
	public virtual IEnumerator changeArea( int nextArea )
	{
		GuiOnOff = false;
		changeAreaFlag = true;
		eventDone = false;
		costAp = stage.areas[nowArea].costAp;
		GlobalVariable.player.addAp( -costAp );
		getExpSetting(stage.areas[nowArea].getExp); 
		
		yield return StartCoroutine( updateData.UpdateMapProgress( nowStage, stage.areas[nowArea].phpArea, nowGrid+1, GlobalVariable.state ) );
		nowArea = nextArea;
		nowGrid = 0;
		costAp = stage.areas[nowArea].costAp;
		getExp = stage.areas[nowArea].getExp;
		GlobalVariable.player.nowArea = nowArea;
		GlobalVariable.player.nowGrid = nowGrid;
		isShowTime = true;
		isMove = false;
		
		yield return StartCoroutine( eventSet(nowArea) );
		terrainTexture = (Texture)Resources.Load( "Texture/TerrainMaterial/"+ stage.areas[nowArea].terrain, typeof(Texture));
		
		yield return StartCoroutine( updateToDatabase(nowStage , stage.areas[nowArea].phpArea, nowGrid) );
		// nowLoading is the object that updateToDatabase has just found or created.
		nowLoading.destroySelf();
		updateDataDone = false;
		
		changeAreaFlag = false;
		doOnce = true;
		setZoneMessage();
		setFinalTerrainTexture();
	}
	
	/// <summary>
	/// Ends the stage: flags block the normal post-scroll event, then it waits for the last scroll
	/// to stop and plays event 12, which loads Town.
	/// </summary>
	public virtual IEnumerator stageDone()
	{
		changeAreaFlag = true;
		stageFinish = true;
		
		while( isShowTime == true ) yield return 0;
		StartCoroutine( events(12) );
	}
	
	/// <summary>
	/// Slides every tile down-left at mapInterval per second and fades the near tiles, and when any
	/// tile passes x = -75 it stops the scroll and moves each tile one slot forward by z. Each step
	/// is -0.1 → -0.2 at (0,0), 0 → -0.1, 0.1 → 0, -0.2 → -0.3, -0.3 → -0.4, and -0.4 wraps back to
	/// 0.1 at (75,36). A tile that sits at -50 after a step needs 25 units at 25 per second, so
	/// each step takes one second.
	/// </summary>
	public virtual void moveShow() // Move Map
	{
		GameObject groundInstance = null;
		foreach(GameObject groundInstance_loopVariable in groundGrid){
			groundInstance = groundInstance_loopVariable;
			groundInstance.transform.localPosition = new Vector3(groundInstance.transform.localPosition.x - mapInterval.x * Time.deltaTime, groundInstance.transform.localPosition.y, groundInstance.transform.localPosition.z);
			groundInstance.transform.localPosition = new Vector3(groundInstance.transform.localPosition.x, groundInstance.transform.localPosition.y - mapInterval.y * Time.deltaTime, groundInstance.transform.localPosition.z);
			//靠近角色的平面起始透明化、漸小
			if(groundInstance.transform.localPosition.z <= -0.2f){
				if(groundInstance.renderer.material.color.a >= 0.5f){
					Color fadeColor = groundInstance.renderer.material.color;
					groundInstance.renderer.material.color = new Color(fadeColor.r, fadeColor.g, fadeColor.b, fadeColor.a - 0.02f);
				}
			}
		}
		
		foreach(GameObject groundInstance_loopVariable_1 in groundGrid){
			groundInstance = groundInstance_loopVariable_1;
			// Slot positions are absolute (-2 to 3 times the interval), so the frame's small
			// overshoot past -75 is dropped.
			if( groundInstance.transform.localPosition.x <= (mapInterval.x*-3)){
				isShowTime = false;
				foreach(GameObject groundInstance_loopVariable_2 in groundGrid){
					groundInstance = groundInstance_loopVariable_2;
					if( groundInstance.transform.localPosition.z == -0.4f ){
						groundInstance.transform.localPosition = new Vector3(mapInterval.x*3, groundInstance.transform.localPosition.y, groundInstance.transform.localPosition.z);
						groundInstance.transform.localPosition = new Vector3(groundInstance.transform.localPosition.x, mapInterval.y*3, groundInstance.transform.localPosition.z);
						groundInstance.transform.localPosition = new Vector3(groundInstance.transform.localPosition.x, groundInstance.transform.localPosition.y, 0.1f);
					}else if( groundInstance.transform.localPosition.z == -0.3f ){
						groundInstance.transform.localPosition = new Vector3(mapInterval.x*-2, groundInstance.transform.localPosition.y, groundInstance.transform.localPosition.z);
						groundInstance.transform.localPosition = new Vector3(groundInstance.transform.localPosition.x, mapInterval.y*-2, groundInstance.transform.localPosition.z);
						groundInstance.transform.localPosition = new Vector3(groundInstance.transform.localPosition.x, groundInstance.transform.localPosition.y, -0.4f);
					}else if( groundInstance.transform.localPosition.z == -0.2f){
						groundInstance.transform.localPosition = new Vector3(mapInterval.x*-1, groundInstance.transform.localPosition.y, groundInstance.transform.localPosition.z);
						groundInstance.transform.localPosition = new Vector3(groundInstance.transform.localPosition.x, mapInterval.y*-1, groundInstance.transform.localPosition.z);
						groundInstance.transform.localPosition = new Vector3(groundInstance.transform.localPosition.x, groundInstance.transform.localPosition.y, -0.3f);
					}else if( groundInstance.transform.localPosition.z == -0.1f){
						groundInstance.transform.localPosition = new Vector3(0, groundInstance.transform.localPosition.y, groundInstance.transform.localPosition.z);
						groundInstance.transform.localPosition = new Vector3(groundInstance.transform.localPosition.x, 0, groundInstance.transform.localPosition.z);
						groundInstance.transform.localPosition = new Vector3(groundInstance.transform.localPosition.x, groundInstance.transform.localPosition.y, -0.2f);
					}else if( groundInstance.transform.localPosition.z == 0 ) {
						groundInstance.transform.localPosition = new Vector3(mapInterval.x*1, groundInstance.transform.localPosition.y, groundInstance.transform.localPosition.z);
						groundInstance.transform.localPosition = new Vector3(groundInstance.transform.localPosition.x, mapInterval.y*1, groundInstance.transform.localPosition.z);
						groundInstance.transform.localPosition = new Vector3(groundInstance.transform.localPosition.x, groundInstance.transform.localPosition.y, -0.1f);
					}else if( groundInstance.transform.localPosition.z == 0.1f ) {
						groundInstance.transform.localPosition = new Vector3(mapInterval.x*2, groundInstance.transform.localPosition.y, groundInstance.transform.localPosition.z);
						groundInstance.transform.localPosition = new Vector3(groundInstance.transform.localPosition.x, mapInterval.y*2, groundInstance.transform.localPosition.z);
						groundInstance.transform.localPosition = new Vector3(groundInstance.transform.localPosition.x, groundInstance.transform.localPosition.y, 0);
					}else {
						Debug.Log ("Map : Move Error");
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Picks texture and alpha for every tile from its slot and the current grid: -0.4 and -0.3 are
	/// two and one grids back, -0.2 is the current grid, and -0.1, 0 and 0.1 are one to three grids
	/// ahead. Past grids show at alpha 0.5 and grids ahead at full colour; a slot past the area is
	/// clear, except the slot exactly one past the last grid, which shows finalTerrainTexture. With
	/// nowGrid 1 and length 2, the -0.1 tile gets the final texture, the 0 and 0.1 tiles are clear,
	/// the -0.3 tile is half visible and the -0.4 tile is clear.
	/// </summary>
	public virtual void terrainMaterialSet()
	{
		GameObject groundInstance = null;
		float locZ;
		foreach(GameObject groundInstance_loopVariable in groundGrid){
			groundInstance = groundInstance_loopVariable;
			groundInstance.renderer.enabled = true;

			locZ = groundInstance.transform.localPosition.z;
			if( locZ == -0.4f ){
				if(prePathQuery(nowGrid,2) == false){
					groundInstance.renderer.material.mainTexture = terrainTexture;
					groundInstance.renderer.material.color = Color.clear;
				}else{
					groundInstance.renderer.material.mainTexture = terrainTexture;
					Color tempColor = groundInstance.renderer.material.color;
					groundInstance.renderer.material.color = new Color(tempColor.r, tempColor.g, tempColor.b, 0.5f);
				}
			}else if( locZ == -0.3f ){
				if(prePathQuery(nowGrid,1) == false){
					groundInstance.renderer.material.mainTexture = terrainTexture;
					groundInstance.renderer.material.color = Color.clear;
				}else{
					groundInstance.renderer.material.mainTexture = terrainTexture;
					Color tempColor = groundInstance.renderer.material.color;
					groundInstance.renderer.material.color = new Color(tempColor.r, tempColor.g, tempColor.b, 0.5f);
				}
			}else if( locZ == -0.2f ){
				if(nowGrid<0 || nowGrid>=stage.areas[nowArea].length){
					Debug.LogError ("Map Code Error.");
					// The tile is skipped, so its previous texture and colour stay as they were.
					continue;
				}else{
					groundInstance.renderer.material.mainTexture = terrainTexture;
					groundInstance.renderer.material.color = new Color(1f, 1f, 1f, 1f);
				}
			}else if( locZ == -0.1f ){
				if(nextPathQuery(nowGrid,1) == false){
					if( nowGrid+1==stage.areas[nowArea].length){
						groundInstance.renderer.material.mainTexture = finalTerrainTexture;
						groundInstance.renderer.material.color = new Color(1f, 1f, 1f, 1f);
					}else{
						groundInstance.renderer.material.mainTexture = terrainTexture;
						groundInstance.renderer.material.color = Color.clear;
					}
				}else{
					groundInstance.renderer.material.mainTexture = terrainTexture;
					groundInstance.renderer.material.color = new Color(1f, 1f, 1f, 1f);
				}
			}else if( locZ == 0 ){
				if(nextPathQuery(nowGrid,2) == false){
					if( nowGrid+2==stage.areas[nowArea].length){
						groundInstance.renderer.material.mainTexture = finalTerrainTexture;
						groundInstance.renderer.material.color = new Color(1f, 1f, 1f, 1f);
					}else{
						groundInstance.renderer.material.mainTexture = terrainTexture;
						groundInstance.renderer.material.color = Color.clear;
					}
				}else{
					groundInstance.renderer.material.mainTexture = terrainTexture;
					groundInstance.renderer.material.color = new Color(1f, 1f, 1f, 1f);
				}
			}else if( locZ == 0.1f ){
				if(nextPathQuery(nowGrid,3) == false){
					if( nowGrid+3==stage.areas[nowArea].length){
						groundInstance.renderer.material.mainTexture = finalTerrainTexture;
						groundInstance.renderer.material.color = new Color(1f, 1f, 1f, 1f);
					}else{
						groundInstance.renderer.material.mainTexture = terrainTexture;
						groundInstance.renderer.material.color = Color.clear;
					}
				}else{
					groundInstance.renderer.material.mainTexture = terrainTexture;
					groundInstance.renderer.material.color = new Color(1f, 1f, 1f, 1f);
				}
			}else{
				Debug.LogError("Map : Move Error");
			}
		}
	}
	
	
	
	/// <summary>
	/// True when the grid nextNStep ahead lies inside the current area: nowPos 1, step 1, length 2
	/// gives 2 &lt; 2, false. A negative step is only logged, and the comparison is still made.
	/// </summary>
	public virtual bool nextPathQuery(int nowPos, int nextNStep) // nowPos為nowGrid，nextNstep為階層
	{
		if(nextNStep<0){
			Debug.LogError("The nextNStep must be a natural number.");
		}
		return (nowPos+nextNStep<stage.areas[nowArea].length)?true:false;
	}
	
	/// <summary>
	/// True when the grid preNStep back is 0 or more, except that grid 0 always returns false:
	/// nowPos 1, step 1 gives true, step 2 gives -1, false.
	/// </summary>
	public virtual bool prePathQuery(int nowPos, int preNStep) // nowPos為nowGrid，preNStep為階層
	{
		if(preNStep<0){
			Debug.LogError("The preNStep must be a natural number.");
		}
		return (nowPos==0 ? false : (nowPos-preNStep>=0))? true : false;
	}
	
	
	/// <summary>
	/// Always starts the tutorial at stage 1, area 0, grid 0, then swaps the loaded areas for one
	/// local area of areaLength grids with no boss dialog. The end texture has to be loaded before
	/// terrainMaterialSet, which may draw it, and eventSet has to fill the grid events before
	/// Update can reach events().
	/// </summary>
	public virtual IEnumerator init () 
	{
		nowStage = 1;
		nowArea = 0;
		nowGrid = 0;
		yield return StartCoroutine( stageSet() );
		stage.areas = new Area[1];
		stage.areas[0] = new Area(0 , "荒郊野外", "1", 0, 0, areaLength, 5, 1, 1, 1);
		
		stage.bossDialog = string.Empty;
		setFinalTerrainTexture();
		terrainTexture = (Texture)Resources.Load( "Texture/TerrainMaterial/"+ stage.areas[nowArea].terrain, typeof(Texture));
		terrainMaterialSet();
		
		yield return StartCoroutine(eventSet(nowArea));
		costAp = stage.areas[nowArea].costAp;
		getExp = stage.areas[nowArea].getExp;
		
		// Music name comes from the loaded stage; the volume is the saved BGM setting, 1 when none
		// was saved.
		audio.clip = (AudioClip)Resources.Load("Audio/Music/"+ stage.bgm, typeof(AudioClip));
		audio.Play();
		audio.volume = PlayerPrefs.GetFloat( GameSetting.getBgmSaveName(), 1f );
	}
	
	// 取得地圖相關資訊
	public virtual IEnumerator stageSet()
	{
		AdventureStage adventureStage = null;
		// Blocks until AdventureStage reports its data as ready; if it never does, Start never
		// finishes and Update stays idle.
		adventureStage = this.gameObject.GetComponent<AdventureStage>();
		while(!adventureStage.dataReady){
			yield return 0;
		}
		adventureStage.stage = GlobalVariable.mapDatabase[nowStage];
		stage = adventureStage.stage;
		isInstruction = true;
		isMove = false;
		GuiOnOff = true;
	}
	
	/// <summary>
	/// Fills the area's per-grid event ids and parameters from a fixed string, ignoring the server.
	/// The string splits into events "0","13" and parameters "" and "1@M12@2", so grid 0 gets event
	/// 0 with an empty parameter and grid 1 gets event 13 with "1@M12@2". When the event count does
	/// not match the area length, nothing is written and a warning is logged.
	/// </summary>
	public virtual IEnumerator eventSet(int areaId)
	{
		string str = null;
		string[] eventList = null;

		string str_para = null;
		string[] eventPara = null;
		
		str = "event:0,13;event_para:,1@M12@2";		
		
		eventList = strProcess.getStringData( str, "event:", ";" ).Split ( new char[]{","[0]} );
		
		str_para = strProcess.getStringData( str, "event_para:", ";" );
		eventPara = str_para.Split( new char[]{","[0]} );
		if( eventList.Length != stage.areas[areaId].length ){
			Debug.LogWarning("The amount of event is error.");
		}else{
			for(int i=0;i<stage.areas[areaId].length;i++){
				stage.areas[areaId].@event[i] = strProcess.stringToInt(eventList[i], true);
				stage.areas[areaId].eventValue[i] = eventPara[i];
			}
		}
		yield break;
	}
	
	/// <summary>
	/// Plays the event stored for the current grid.
	/// </summary>
	public virtual void events() {
		StartCoroutine( events( stage.areas[nowArea].@event[nowGrid] ) );
	}
	
	/// <summary>
	/// Event 0 shows exp and reopens the GUI, 12 ends the tutorial, and 13 shows exp and after half
	/// a second starts the dialog-then-battle chain; other ids are only logged, which leaves the
	/// GUI closed.
	/// </summary>
	public virtual IEnumerator events( int index )
	{
		switch (index) {

					case 0: // 無發生事件，直接開啟視窗、更新route
						displayGetExp();
						openUI();
						break;
		
					// Cycle event
					case 12:
						stageEnd();				//結局劇情
						break;
					case 13: // 初心者狩獵區，第一個對戰事件
						displayGetExp();
						yield return new WaitForSeconds(0.5f);
						cycleDialogFightEvent ();
						break;
						
		
					default:
						Debug.Log ("no the event nr : "+index);
						break;
				
		}
	}
	
	/// <summary>
	/// Spawns the GetExp popup with the area's exp value as text; needRecoverGUI is false because
	/// the caller reopens the GUI itself.
	/// </summary>
	public virtual void displayGetExp()
	{
		GameObject obj = null;

		//有獲得經驗時縣顯示經驗
		obj = (GameObject)Instantiate(Resources.Load( "Prefab/Events/GetExp", typeof(GameObject) ));
		obj.GetComponent<eventGetValue>().needRecoverGUI = false;
		obj.GetComponent<eventGetValue>().effectValue = string.Empty + stage.areas[nowArea].getExp;
	}
	
	/// <summary>
	/// Saves map progress, then leaves the character ready for the next scene; the nowGrid
	/// parameter hides the field. It waits for any scroll to stop, plays areaTransitions, reuses a
	/// NowLoading object or creates one, and runs its mapUpdate; only then does it reset the
	/// character's pose and set updateDataDone, which Update and returnTown use to load Town.
	/// </summary>
	public virtual IEnumerator updateToDatabase(int nowMap, string nowAreaStr, int nowGrid )
	{
		GuiOnOff = false;
		while( isShowTime == true ) yield return 0;
		
		
		yield return StartCoroutine( areaTransitions() );
		if (GameObject.Find ("NowLoading")) {
			nowLoading = GameObject.Find ("NowLoading").GetComponent<NowLoading> ();
		} else {
			nowLoading = ((GameObject)Instantiate (Resources.Load ("Prefab/Common/NowLoading", typeof(GameObject)))).GetComponent (typeof(NowLoading)) as NowLoading;
		}
		yield return StartCoroutine( nowLoading.mapUpdate( nowMap, nowAreaStr, nowGrid ) );

		character.transform.localPosition = new Vector3( 0.0f, characterPosY, -1.0f );
		character.transform.localScale = new Vector3( 25.6f, 25.6f, 1.0f );
		updateDataDone = true;
	}
	
	// 加減經驗值(參數是要扣或是加)
	public virtual void getExpSetting( int addExp )
	{
		// A negative addExp takes exp away.
		GlobalVariable.player.addExp(addExp);
	}
	
	// 地圖介面漸層消失
	public virtual void closeMapUI() {
		// Turns off the map camera, background, light and music so that only the battle shows.
		GameObject.Find ("Main Camera").camera.enabled = false;
		GameObject.Find ("Tutorial Adventure BackGround").renderer.enabled = false;
		GameObject.Find ("Directional light").light.enabled = false;
		GameObject.Find ("Tutorial Map").GetComponent<AudioSource>().enabled = false;
	}
	
	//跳出戰鬥
	public virtual IEnumerator fightingEnemyTutorial( int monsterIndex )
	{
		// Builds a level 1 copy of the monster for the tutorial battle: hp and attack are scaled,
		// while defense, drops and skills are cleared. After the transition, isFighting is set
		// true, and Update later catches its return to false.
		EnemyData enemy = null;
		int monsterLevel = 1;
		
		GameObject battleObj = null;
		
		// init enemy
		enemy = new EnemyData(GlobalVariable.monsterDatabase[monsterIndex]);
		enemy.level     = monsterLevel;
		enemy.hpMax     = growingFunction (enemy.level, enemy.hpMax, enemy.hpGrow, enemy.hpPow, enemy.hpRate);
		enemy.hp        = enemy.hpMax;
		enemy.attack    = growingFunction (enemy.level, enemy.attack, enemy.atkGrow, enemy.atkPow, enemy.atkRate);
		enemy.defense   = 0;
		enemy.dropEXP   = 0;
		enemy.dropGold  = 0;
		enemy.skillIndex = new int[0];
		enemy.infoUnlock	= 1;
		
		yield return StartCoroutine( fightingTransitions() );
		
		GlobalVariable.isFighting = true;
		battleObj = (GameObject)Instantiate( Resources.Load( prefabBattle, typeof(GameObject) ) );
		// Adds the Tutorial_FightingEnd component by name to the battle object.
		battleObj.AddComponent( "Tutorial_FightingEnd" );
		battleObj.GetComponent<Battle_IO>().SetBattleInfo(GlobalVariable.player.getTutorialCharacterData(), enemy, new props[0], stage.background, "tutorial");


		// Kept as "M" plus the index (for example "M12"), and sent later by updateEnemyCount.
		enemyInfo = "M" + monsterIndex;
		closeMapUI();
	}
	
	/// <summary>
	/// Returns (base + grow × lv^pow) × rate, truncated to int: base 100, grow 10, pow 1.5, rate 1
	/// at level 1 gives (100 + 10 × 1) × 1 = 110.
	/// </summary>
	public virtual int growingFunction( int lv, int baseValue, float growingValue, float growingPow, float rate)
	{
		int result;
		result = (int)((baseValue+growingValue*Mathf.Pow(lv, growingPow))*rate);
		return result;
	}
	
	/// <summary>
	/// Freezes the character animation on a still texture picked by sex, waits half a second, then
	/// spawns the Transitions prefab and waits while its flag is true before turning the animation
	/// back on.
	/// </summary>
	public virtual IEnumerator fightingTransitions()//進入戰鬥的效果
	{
		GameObject transitionsObj = null;
		
		character.GetComponent<CharacterGIF>().enabled = false;
		if(GlobalVariable.player.sex == Sex.Male){
			character.renderer.material.mainTexture = (Texture)Resources.Load("Texture/AdventureMap/Walking/wwb", typeof(Texture));
		}else{
			character.renderer.material.mainTexture = (Texture)Resources.Load("Texture/AdventureMap/Walking/mmb", typeof(Texture));
		}	
		
		yield return new WaitForSeconds(0.5f);
		
		transitionsObj = Instantiate(Resources.Load("Prefab/Common/Transitions")) as GameObject;
		while( (transitionsObj.GetComponent("transitions")as transitions).flag ){
			yield return 0;
		}		
		character.GetComponent<CharacterGIF>().enabled = true;
	}
	
	/// <summary>
	/// Squeezes the character's width from 25.6 down to 1 at 200 per second, then raises it to y 45
	/// at 500 per second; updateToDatabase later puts both back.
	/// </summary>
	public virtual IEnumerator areaTransitions()//切換地圖的效果
	{
		while( character.transform.localScale.x > 1 ){
			character.transform.localScale = new Vector3( Mathf.Clamp( character.transform.localScale.x-Time.deltaTime*200, 1, 25.6f ), character.transform.localScale.y, character.transform.localScale.z );
			yield return 0;
		}
		
		while( character.transform.localPosition.y < 45 ){
			character.transform.localPosition = new Vector3( character.transform.localPosition.x, Mathf.Clamp( character.transform.localPosition.y+Time.deltaTime*500, characterPosY, 45.0f ), character.transform.localPosition.z );
			yield return 0;
		}
	}
	
	/// <summary>
	/// Saves the current grid, then marks a return to town, which Update performs once the save is
	/// done.
	/// </summary>
	public virtual void returnTown()
	{
		//更版回城
		StartCoroutine( updateToDatabase( nowStage, stage.areas[nowArea].phpArea, nowGrid ) );
		buttonState = 1;
	}
	
	/// <summary>
	/// Only raises the request; Update runs the move on the next frame.
	/// </summary>
	public virtual void move()
	{
		isMove = true;
	}

	/// <summary>
	/// Writes the area name into both the black and the white zone labels.
	/// </summary>
	public virtual void setZoneMessage()
	{
		//獲得ZoneName文字條的控制
		zoneName_Black = GameObject.Find("ZoneName_Black").GetComponent<TextMesh>();
		zoneName_Black.gameObject.renderer.material.color = Color.black;
		zoneName_Black.text = stage.areas[nowArea].name;
		zoneName_White = GameObject.Find("ZoneName_White").GetComponent<TextMesh>();
		zoneName_White.gameObject.renderer.material.color = Color.white;
		zoneName_White.text = stage.areas[nowArea].name;
	}
	
	// 設定最後一格
	public virtual void setFinalTerrainTexture() 
	{
		// Areas with no next area end the stage, so their last grid uses a different end-tile
		// texture.
		if(stage.areas[nowArea].nextArea.Length==0){
			finalTerrainTexture = (Texture)Resources.Load( "Texture/TerrainMaterial/00" , typeof(Texture) );
		} else {
			finalTerrainTexture = (Texture)Resources.Load( "Texture/TerrainMaterial/0" , typeof(Texture) );
		}
	}
	
	/// <summary>
	/// Opens the grid's dialog (field 0 of its parameter) only when it is non-empty and
	/// updateData.judgeDialogEvent allows it; otherwise the GUI just comes back.
	/// </summary>
	public virtual void dialogEvent() {
		string[] valueGroup =  stage.areas [nowArea].eventValue [nowGrid].Split ("@"[0]);
		string dialogID = valueGroup[0];
		if (updateData.judgeDialogEvent (dialogID) && dialogID!=string.Empty) {
			openDialog(dialogID,"dialogEventDone");
		} else {
			noneDialogEventDone();
		}
	}

	/// <summary>
	/// Sends the dialog id and this object's name and callback method through PlayerPrefs, then
	/// loads the Dialog scene on top of the map.
	/// </summary>
	public virtual void openDialog(string dialogID, string functionName) {
		PlayerPrefs.SetString ("DialogID",dialogID);
		PlayerPrefs.SetString ("GameObjectName", name);
		PlayerPrefs.SetString ("MethodName", functionName);
		Application.LoadLevelAdditive ("Dialog");
	}

	/// <summary>
	/// Saves the finished dialog on the server and locally, reopens the GUI, then removes the
	/// Dialog object.
	/// </summary>
	public virtual IEnumerator dialogEventDone(string dialogID) {
		yield return StartCoroutine (updateData.updateDialogRecord (dialogID, GlobalVariable.state));
		updateData.writeDialogEvent (dialogID);
		openUI ();
		Destroy (GameObject.Find ("Dialog"));
	}

	/// <summary>
	/// Reached when a grid has no dialog to show.
	/// </summary>
	public virtual void noneDialogEventDone() {
		openUI ();
	}
	
	//開啟UI
	public virtual void openUI()
	{
		GuiOnOff = true;
		eventDone = true;
	}

	// 對戰前的對話
	public virtual void cycleDialogFightEvent() {
		string[] valueGroup = null;
		string dialogID = string.Empty;
		
		// Once the stage has finished, the opening dialog comes from the stage's boss dialog
		// instead of the grid's parameter.
		if( isStageEnd()==true ) valueGroup = stage.bossDialog.Split("@"[0]);
		else valueGroup = stage.areas[nowArea].eventValue [nowGrid].Split ("@"[0]);
		dialogID = valueGroup[0];
		// With "1@M12@2", field 0 is "1", so dialog 1 plays first and then calls
		// cycleDialogEndToFight; an empty id goes straight to the fight.
		if( dialogID != string.Empty ) {
			openDialog(dialogID,"cycleDialogEndToFight");			//To Dialog
		} else {
			cycleDialogEndToFight( string.Empty );
		}
	}

	// 對話結束後開始對戰
	public virtual void cycleDialogEndToFight( string dialogID ) {
		string[] valueGroup = null;
		
		Destroy (GameObject.Find ("Dialog"));
		// Field 1 of the grid's parameter is the enemy, "M" and the monster index ("M12").
		valueGroup = stage.areas[nowArea].eventValue [nowGrid].Split ("@"[0]);
		// From "M12", Substring(1) leaves "12", so monster 12 is fought.
		StartCoroutine( fightingEnemyTutorial( strProcess.stringToInt( valueGroup[1].Substring(1), true ) ) );
	}

	// 對戰後的對話
	public virtual void cycleFightEndToDialog( ) {
		string[] valueGroup = null;
		string dialogID;
		GuiOnOff = false;
		eventDone = false;
		
		// Field 2 is the dialog after the battle: "1@M12@2" gives "2", and a parameter with fewer
		// than three fields shows none.
		valueGroup = stage.areas [nowArea].eventValue [nowGrid].Split ("@"[0]);
		if (valueGroup.Length > 2) dialogID = valueGroup [2];
		else dialogID = string.Empty;

		if (dialogID != string.Empty) {
			openDialog(dialogID, "cycleDialogEventDone");
		} else {
			openUI();
		}
	}

	/// <summary>
	/// Callback of the after-battle dialog.
	/// </summary>
	public virtual void cycleDialogEventDone() {
		openUI ();
		Destroy (GameObject.Find ("Dialog"));
	}

	/// <summary>
	/// True once stageDone has run.
	/// </summary>
	public virtual bool isStageEnd() {
		return stageFinish;
	}

	/// <summary>
	/// Sets the tutorial phase and leaves for Town right away, without a server update from this
	/// method.
	/// </summary>
	public virtual void stageEnd()
	{
		GlobalVariable.tutorial_phase = "TP1";
		Debug.Log ("這裡要上傳");
		Application.LoadLevel ("Town");
	}

	/// <summary>
	/// Starts five server updates at the same time and waits until every one has set its done flag.
	/// Each of them clears its own flag before its first yield, so flags left true from an earlier
	/// run cannot end the wait early.
	/// </summary>
	public virtual IEnumerator finghtingEndUpdate()
	{
		StartCoroutine( updateEqFairy() );
		StartCoroutine( updateEnemyCount() );
		StartCoroutine( newMailCheck() );
		StartCoroutine( updateUserInfo() );
		StartCoroutine( updateAllProps() );
		
		while( updateEqFairyDone == false || 
		      updateEnemyCountDone == false ||
		      	newMailCheckDone == false ||
		      		userInfoNoReceiverDone == false ||
		      			updateAllPropsDone == false) {	//5個都要完成後才能進行，避免有其中有卡到
			yield return 0;
		}
		yield break;
	}

		
		/// <summary>
		/// The done flag is cleared here, before the yield, so that finghtingEndUpdate waits for
		/// this call.
		/// </summary>
		public virtual IEnumerator updateUserInfo() {
			userInfoNoReceiverDone = false;
			yield return StartCoroutine( updateData.UpdateUserInfoNoReceiver() );
			userInfoNoReceiverDone = true;
		}
		
		/// <summary>
		/// Same flag pattern as updateUserInfo, for all props.
		/// </summary>
		public virtual IEnumerator updateAllProps() {
			updateAllPropsDone = false;
			yield return StartCoroutine( updateData.UpdateAllProps() );
			updateAllPropsDone = true;
		}
	
		/// <summary>
		/// Sends enemyInfo, which fightingEnemyTutorial set to the monster just fought.
		/// </summary>
		public virtual IEnumerator updateEnemyCount() {
			updateEnemyCountDone = false;
			yield return StartCoroutine (updateData.enemyCount(enemyInfo));
			updateEnemyCountDone = true;
		}
	
		/// <summary>
		/// The server reply becomes the new-mail count when it parses as an int: "3" gives 3, while
		/// an empty or non-numeric reply gives 0.
		/// </summary>
		public virtual IEnumerator newMailCheck() {
			string message = null;
			int count = 0;
			
			newMailCheckDone = false;
			yield return StartCoroutine (updateData.checkMail ());
			message = updateData.serverMessage;
			if (!string.IsNullOrEmpty (message) && int.TryParse (message, out count)) {
				GlobalVariable.newMailCount = count;
			} else {
				GlobalVariable.newMailCount = 0;
			}
			newMailCheckDone = true;
		}
		
		/// <summary>
		/// Handles only the first fairy slot that is neither empty nor "0": a mature fairy updates
		/// its book entry "F" plus its nr, any other one is updated by its slot id, and the loop
		/// then stops. The done flag is set even when no slot matches.
		/// </summary>
		public virtual IEnumerator updateEqFairy() {
			int x = 0;
			updateEqFairyDone = false;
			int i;
			for(i = 0 ; i < GlobalVariable.player.eqElf.Length; i++) {
				if (!string.IsNullOrEmpty (GlobalVariable.player.eqElf [i]) && GlobalVariable.player.eqElf [i] != "0") {
					x = (GlobalVariable.player.query (GlobalVariable.player.eqElf [i],typeof(Fairies)) as Fairies).index;
					if (GlobalVariable.player.fairies [x].isMature ()) {
						yield return StartCoroutine( updateData.updateBookData("F"+GlobalVariable.player.fairies[x].nr) );
						break;
					} else {
						yield return StartCoroutine( updateData.UpdateFairy( GlobalVariable.player.eqElf[i] ) );
						break;
					}
				}
			}
			updateEqFairyDone = true;
		}
}
