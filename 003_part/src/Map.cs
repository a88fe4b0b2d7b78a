/*
 * Runs the adventure map screen: it waits for stage data from the AdventureStage component,
 * fetches each area's per-grid event codes from the server, scrolls a ring of six ground tiles one
 * grid per move, then runs the landed grid's event (popups, battles, dialogs, rewards) and saves
 * progress through UpdateData. Control is mostly driven by flags: move sets isMove, Update starts
 * action, and action sets isShowTime so Update scrolls the tiles with moveShow. The frame after
 * the scroll ends, Update repaints the tiles and dispatches the grid's event. Area changes, stage
 * end, defeat and returning to town all go through updateToDatabase, whose updateDataDone flag
 * together with buttonState lets Update load the next scene. Start must finish before Update acts,
 * and stageSet must finish before any code reads stage.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
[UnityEngine.RequireComponent(typeof(AdventureStage))]
[UnityEngine.RequireComponent(typeof(StringProcess))]
[UnityEngine.RequireComponent(typeof(UpdateData))]
public partial class Map : MonoBehaviour
{
	/// <summary>
	/// Found on this object in Start, or added there if absent; every server save in this class
	/// goes through it.
	/// </summary>
	private UpdateData updateData;
	private StringProcess strProcess;
	/// <summary>
	/// Relative page only; Start prepends GlobalVariable.serverDomainName once, so eventSet sees a
	/// full address only after Start has run.
	/// </summary>
	private string mapEventPage = "map_event.php?str=";
	public Stage stage;
	public int nowStage;
	public int nowArea;
	/// <summary>
	/// Index of the current grid inside the current area, from 0 to the area's length minus 1; 0 is
	/// the entry grid and never triggers an event. It is mirrored into
	/// GlobalVariable.player.nowGrid whenever it changes.
	/// </summary>
	public int nowGrid = 0;
	/// <summary>
	/// The ring of tiles is identified by local z, not by array order: z -0.4 and -0.3 are two and
	/// one grids behind, -0.2 is the current grid, and -0.1, 0 and 0.1 are one, two and three grids
	/// ahead.
	/// </summary>
	public GameObject[] groundGrid;
	/// <summary>
	/// AP charged for each step, taken from the area; 99 holds only until init copies the area
	/// value.
	/// </summary>
	public int costAp = 99;
	public int getExp;
	private Texture terrainTexture;
	private Texture finalTerrainTexture;
	/// <summary>
	/// isShowTime is true while the tiles scroll, and Update acts on the scroll ending through
	/// oneTime. doOnce lets the end-of-area branch in Update run once per area; changeArea sets it
	/// back.
	/// </summary>
	private bool isInstruction;
	private bool isMove;
	public bool isShowTime;
	private bool oneTime;
	private bool doOnce = true;
	/// <summary>
	/// GuiOnOff is cleared while anything is in progress and set by openUI or on reaching grid 0.
	/// eventDone gates the level-up check in Update.
	/// </summary>
	public bool GuiOnOff;
	public bool eventDone;
	/// <summary>
	/// Set only by stageDone and never cleared in this class; isStageEnd returns it.
	/// </summary>
	private bool stageFinish;
	public Rect townButtonPos = new Rect(750, 550, 250, 80);
	public Rect moveButtonPos = new Rect(330, 510, 280, 120);
	public Rect backpackButtonPos = new Rect(750, 450, 250, 80);
	public Rect firstRoadButtonPos = new Rect(30, 380, 280, 120);
	public Rect secondRoadButtonPos = new Rect(330, 380, 280, 120);
	public Rect thirdRoadButtonPos = new Rect(630, 380, 280, 120);
	/// <summary>
	/// 1 means "leave for Town": Update loads the Town scene as soon as updateDataDone is also
	/// true.
	/// </summary>
	private int buttonState;
	/// <summary>
	/// Tile slot spacing. moveShow scrolls at 25 by 12 units per second, so moving one slot takes
	/// one second.
	/// </summary>
	private Vector2 mapInterval = new Vector2(25, 12);
	private string prefabBattle = "Galvorix/Prefab/Battle_IO";
	private NowLoading nowLoading;
	private TextMesh zoneName_Black;
	private TextMesh zoneName_White;
	private TextMesh zoneProgress_Black;
	private TextMesh zoneProgress_White;
	private GameObject backpackButton;
	private GameObject townButton;
	private GameObject character;
	private float characterPosY = 3;
	private TimeCenter timeCenter;
	/// <summary>
	/// Last seen value of GlobalVariable.isFighting; Update compares against it to detect the frame
	/// a battle ends.
	/// </summary>
	private bool tempState;
	/// <summary>
	/// Exp and level snapshots used by Update to notice a level-up after an event finishes.
	/// </summary>
	private int tempExp;
	private int tempLv;
	/// <summary>
	/// True when no step's server update is pending; action only runs while it is true.
	/// </summary>
	private bool actionDone = true;
	/// <summary>
	/// Set when updateToDatabase finishes; changeArea resets it so a later return to town waits for
	/// its own save.
	/// </summary>
	private bool updateDataDone;
	/// <summary>
	/// While true, Update skips the repaint and event dispatch that normally follow a scroll, so
	/// area changes and stage end can drive the flow themselves.
	/// </summary>
	private bool changeAreaFlag;
	private string tutorialKey = "Tutorial_06";
	private string showMapClearKey = "Map Clear";
	public bool updateEqFairyDone;
	public bool updateEnemyCountDone;
	public bool newMailCheckDone;
	public bool userInfoNoReceiverDone;
	public bool updateAllPropsDone;
	/// <summary>
	/// Update returns at once until Start has finished.
	/// </summary>
	private bool flag;
	/// <summary>
	/// Keeps openBackpack from running twice at the same time.
	/// </summary>
	private bool openbackpackFlag;
	/// <summary>
	/// enemyInfo is a key such as "M12", "f3" or "B1" naming the last enemy fought; encounter and
	/// enemyCount are per-enemy numbers keyed the same way.
	/// </summary>
	public string enemyInfo;
	public int encounter;
	public Dictionary<string, int> enemyCount = new Dictionary<string, int>();

	/// <summary>
	/// Coroutine entry point. It gathers scene objects and components, builds the main UI, runs
	/// init, shows the zone text, shows the tutorial once, then reveals the character and enables
	/// Update.
	/// </summary>
	public virtual IEnumerator Start()
	{
		GlobalVariable.state = stateType.Map;
		// Integer Random.Range excludes its upper bound, so both bases land in 1 to 29.
		GlobalVariable.player.agiBase = Random.Range(1, 30);
		GlobalVariable.player.luckBase = Random.Range(1, 30);
		backpackButton = GameObject.Find("OpenBackpack");
		townButton = GameObject.Find("BackTown");
		timeCenter = ((GameObject)GameObject.Find("Network")).GetComponent<TimeCenter>();
		character = GameObject.Find("Character");
		strProcess = base.gameObject.GetComponent(typeof(StringProcess)) is StringProcess ? (StringProcess)base.gameObject.GetComponent(typeof(StringProcess)) : (StringProcess)null;
		// The RequireComponent attributes normally guarantee the component, but the code still
		// adds one if the lookup fails.
		if ((UpdateData)base.gameObject.GetComponent(typeof(UpdateData)))
		{
			updateData = (UpdateData)((UpdateData)base.gameObject.GetComponent(typeof(UpdateData)));
		}
		else
		{
			updateData = (UpdateData)base.gameObject.AddComponent(typeof(UpdateData));
		}
		mapEventPage = GlobalVariable.serverDomainName + mapEventPage;
		oneTime = false;
		isShowTime = false;
		yield return new WaitForEndOfFrame();
		// Taken before any event runs, so the first exp change Update sees is one made on this
		// map.
		tempExp = GlobalVariable.player.getExp();
		tempLv = GlobalVariable.player.getLevel();
		yield return StartCoroutine(CallUI.instance.mainUI(GlobalVariable.state));
		yield return StartCoroutine(init());
		setZoneMessage();
		// The tutorial prefab appears only on a device without the key, which is stored right
		// after spawning it.
		if (!PlayerPrefs.HasKey(tutorialKey))
		{
			Object.Instantiate((GameObject)Resources.Load("Prefab/Tutorial/" + tutorialKey, typeof(GameObject)));
			PlayerPrefs.SetInt(tutorialKey, 1);
		}
		GameObject.Find("Character").renderer.enabled = true;
		GameObject.Find("Forward").renderer.enabled = true;
		// Set last, so Update never touches stage or the scene objects before they exist.
		flag = true;
	}

	/// <summary>
	/// Per-frame state machine: scroll while isShowTime, then handle the landing; load Town after a
	/// save with buttonState 1; react to the end of a battle; check for a level-up; and, once move
	/// was called, either step forward or handle the end of the area.
	/// </summary>
	public virtual void Update()
	{
		if (!flag)
		{
			return;
		}
		// oneTime records that a scroll happened so the branch below runs exactly once after it
		// ends.
		if (isShowTime)
		{
			oneTime = true;
			zoneProgress();
			moveShow();
		}
		else if (oneTime && !changeAreaFlag)
		{
			// Runs on the first frame after the scroll. The tiles are repainted for the new grid,
			// then grid 0 just reopens the UI and any other grid runs its event.
			oneTime = false;
			GuiOnOff = false;
			terrainMaterialSet();
			if (nowGrid <= 0)
			{
				GuiOnOff = true;
			}
			else
			{
				events();
			}
		}
		// Both returnTown and the defeat branch below set buttonState 1 after starting
		// updateToDatabase, so the scene changes only once that save is done.
		if (updateDataDone && buttonState == 1)
		{
			Application.LoadLevel("Town");
		}
		// Edge detection: the body runs only on the frame isFighting changes value.
		if (tempState != GlobalVariable.isFighting)
		{
			tempState = GlobalVariable.isFighting;
			// A battle that ended with HP at or below 0 restores full HP and sends the player to
			// town. Progress is saved one grid back unless the stage has ended; losing on grid 5
			// saves grid 4.
			if (!tempState && GlobalVariable.player.getHp() <= 0)
			{
				GuiOnOff = false;
				PlayerPrefs.DeleteKey(showMapClearKey);
				GlobalVariable.player.setHp(GlobalVariable.player.hpMaxFull());
				if (isStageEnd())
				{
					StartCoroutine(updateToDatabase(nowStage, stage.areas[nowArea].phpArea, nowGrid));
				}
				else
				{
					StartCoroutine(updateToDatabase(nowStage, stage.areas[nowArea].phpArea, nowGrid - 1));
				}
				buttonState = 1;
			}
		}
		// Checked only after the event is done, so level-up popups do not overlap event popups.
		// The threshold comes from the level recorded before the gain.
		if (tempExp != GlobalVariable.player.getExp() && eventDone)
		{
			tempExp = GlobalVariable.player.getExp();
			if (tempExp >= GlobalVariable.player.getNextLevelExp(tempLv))
			{
				tempLv = GlobalVariable.player.getLevel();
				GuiOnOff = false;
				Object.Instantiate(Resources.Load("Prefab/Events/LevelUP"));
			}
		}
		// Everything below runs only after move; isMove stays set until action or the area-end
		// handling clears it.
		if (!isMove)
		{
			return;
		}
		// With area length 10, nowGrid 8 steps to 9; at nowGrid 9, 10 is not below 10, so the
		// area-end branch runs instead. If a previous step is still saving, action does nothing
		// and isMove stays set, so the step is retried every frame.
		if (nowGrid + 1 < stage.areas[nowArea].length)
		{
			StartCoroutine(action(nowGrid + 1));
		}
		else if (doOnce)
		{
			doOnce = false;
			// The number of following areas decides what happens at the area end: 0 ends the
			// stage, 1 moves forward automatically, 2 waits for selectPath with "left" or "right",
			// and 3 shows the path chooser. Any other count only logs a warning.
			int num = stage.areas[nowArea].nextArea.Length;
			if (num == 0)
			{
				// The last step of a stage is charged like any other step before stageDone takes
				// over.
				costAp = stage.areas[nowArea].costAp;
				GlobalVariable.player.addAp(-costAp);
				getExpSetting(stage.areas[nowArea].getExp);
				GuiOnOff = false;
				isShowTime = true;
				isMove = false;
				StartCoroutine(stageDone());
			}
			else if (num == 1)
			{
				selectPath("forward");
			}
			else
			{
				if (num == 2)
				{
					// doOnce is already false here, so later frames do nothing until selectPath
					// starts changeArea.
					return;
				}
				if (num == 3)
				{
					GuiOnOff = false;
					// The name check keeps a second chooser from being spawned.
					if (!GameObject.Find("Path Selected"))
					{
						((Object)Object.Instantiate((GameObject)Resources.Load("Prefab/Adventure Map/Path Selected", typeof(GameObject)))).name = "Path Selected";
					}
				}
				else
				{
					Debug.LogWarning("The area data error.");
				}
			}
		}
	}

	public virtual void OnGUI()
	{
	}

	/// <summary>
	/// Advances one grid. It charges AP, adds the area's exp and moves nowGrid, then starts the
	/// scroll before saving, so the animation plays while the request runs. The saved grid is the
	/// one being left: stepping from 3 to 4 sends 3.
	/// </summary>
	public virtual IEnumerator action(int nextPos)
	{
		// flag is a constant true, so the condition just tests actionDone.
		bool flag = true;
		int updateGrid = default(int);
		updateGrid = nowGrid;
		if (flag == actionDone)
		{
			actionDone = false;
			GuiOnOff = false;
			eventDone = false;
			costAp = stage.areas[nowArea].costAp;
			GlobalVariable.player.addAp(-costAp);
			getExpSetting(stage.areas[nowArea].getExp);
			nowGrid = nextPos;
			GlobalVariable.player.nowGrid = nowGrid;
			isMove = false;
			isShowTime = true;
			yield return StartCoroutine(updateData.adventureActionUpdate(nowStage, stage.areas[nowArea].phpArea, updateGrid, GlobalVariable.state));
			// Only now can the next move start a step.
			actionDone = true;
		}
	}

	/// <summary>
	/// Leaves the current area for nextArea. It charges the final step, saves the old area with
	/// nowGrid + 1 (its full length when standing on the last grid), switches to grid 0 of the new
	/// area, loads its events and texture, and saves the new position.
	/// </summary>
	public virtual IEnumerator changeArea(int nextArea)
	{
		GuiOnOff = false;
		changeAreaFlag = true;
		eventDone = false;
		costAp = stage.areas[nowArea].costAp;
		GlobalVariable.player.addAp(-costAp);
		getExpSetting(stage.areas[nowArea].getExp);
		// Saved before nowArea changes, because the area string must still be the old area's.
		yield return StartCoroutine(updateData.UpdateMapProgress(nowStage, stage.areas[nowArea].phpArea, nowGrid + 1, GlobalVariable.state));
		nowArea = nextArea;
		nowGrid = 0;
		costAp = stage.areas[nowArea].costAp;
		getExp = stage.areas[nowArea].getExp;
		GlobalVariable.player.nowArea = nowArea;
		GlobalVariable.player.nowGrid = nowGrid;
		// Starts the scroll; updateToDatabase waits for it to end before playing the area
		// transition.
		isShowTime = true;
		isMove = false;
		// The new area's event codes must be loaded before the player can move into it.
		yield return StartCoroutine(eventSet(nowStage, nowArea));
		terrainTexture = (Texture)Resources.Load("Texture/TerrainMaterial/" + stage.areas[nowArea].terrain, typeof(Texture));
		yield return StartCoroutine(updateToDatabase(nowStage, stage.areas[nowArea].phpArea, nowGrid));
		// nowLoading was found or created by the updateToDatabase call just above.
		nowLoading.destroySelf();
		updateDataDone = false;
		// Clearing this lets the pending oneTime branch in Update run on the next frame,
		// repainting the tiles with the new area's textures, which are all set before that frame.
		changeAreaFlag = false;
		doOnce = true;
		setZoneMessage();
		setFinalTerrainTexture();
	}

	/// <summary>
	/// Marks the stage finished, waits for the last scroll to end, then runs event 12. Because
	/// isStageEnd is now true, that event reads stage.bossDialog and fights stage.boss.
	/// </summary>
	public virtual IEnumerator stageDone()
	{
		bool flag = true;
		changeAreaFlag = true;
		stageFinish = true;
		while (flag == isShowTime)
		{
			yield return null;
		}
		StartCoroutine(events(12));
	}

	/// <summary>
	/// Called every frame while isShowTime. It slides all tiles down-left and fades the tiles at z
	/// -0.2 or lower until their alpha drops below 0.5. Once any tile reaches x -75, the scroll
	/// stops and every tile moves back one slot.
	/// </summary>
	public virtual void moveShow()
	{
		GameObject val = null;
		for (int i = 0; i < groundGrid.Length; i++)
		{
			val = groundGrid[i];
			float num = val.transform.localPosition.x - 25f * Time.deltaTime;
			Vector3 localPosition = val.transform.localPosition;
			localPosition.x = num;
			val.transform.localPosition = localPosition;
			float num3 = val.transform.localPosition.y - 12f * Time.deltaTime;
			Vector3 localPosition2 = val.transform.localPosition;
			localPosition2.y = num3;
			val.transform.localPosition = localPosition2;
			// The fade step is 0.02 per frame, not per second, so how far a tile fades depends on
			// the frame rate.
			if (!(val.transform.localPosition.z > -0.2f) && !(val.renderer.material.color.a < 0.5f))
			{
				float num5 = val.renderer.material.color.a - 0.02f;
				Color color = val.renderer.material.color;
				color.a = num5;
				val.renderer.material.color = color;
			}
		}
		for (int j = 0; j < groundGrid.Length; j++)
		{
			val = groundGrid[j];
			// The -0.4 tile starts at x -50 and reaches -75 after one second at 25 units per
			// second. After the shift no tile is left below x -50, so this cannot trigger twice in
			// one frame.
			if (!(val.transform.localPosition.x > (float)mapInterval.x * -3f))
			{
				isShowTime = false;
				int i2 = 0;
				GameObject[] array = groundGrid;
				for (int length = array.Length; i2 < length; i2++)
				{
					float z = array[i2].transform.localPosition.z;
					// Each tile snaps to the exact position of the slot behind it, and the
					// rearmost tile wraps to the front slot at (75, 36, 0.1); for example the -0.1
					// tile at (25, 12) becomes the current tile at (0, 0, -0.2). Only the six
					// listed z values are handled; any other value is logged and that tile is left
					// as it is.
					if (z == -0.4f)
					{
						float num7 = (float)mapInterval.x * 3f;
						Vector3 localPosition3 = array[i2].transform.localPosition;
						localPosition3.x = num7;
						array[i2].transform.localPosition = localPosition3;
						float num9 = (float)mapInterval.y * 3f;
						Vector3 localPosition4 = array[i2].transform.localPosition;
						localPosition4.y = num9;
						array[i2].transform.localPosition = localPosition4;
						float num11 = 0.1f;
						Vector3 localPosition5 = array[i2].transform.localPosition;
						localPosition5.z = num11;
						array[i2].transform.localPosition = localPosition5;
					}
					else if (z == -0.3f)
					{
						float num13 = (float)mapInterval.x * -2f;
						Vector3 localPosition6 = array[i2].transform.localPosition;
						localPosition6.x = num13;
						array[i2].transform.localPosition = localPosition6;
						float num15 = (float)mapInterval.y * -2f;
						Vector3 localPosition7 = array[i2].transform.localPosition;
						localPosition7.y = num15;
						array[i2].transform.localPosition = localPosition7;
						float num17 = -0.4f;
						Vector3 localPosition8 = array[i2].transform.localPosition;
						localPosition8.z = num17;
						array[i2].transform.localPosition = localPosition8;
					}
					else if (z == -0.2f)
					{
						float num19 = (float)mapInterval.x * -1f;
						Vector3 localPosition9 = array[i2].transform.localPosition;
						localPosition9.x = num19;
						array[i2].transform.localPosition = localPosition9;
						float num21 = (float)mapInterval.y * -1f;
						Vector3 localPosition10 = array[i2].transform.localPosition;
						localPosition10.y = num21;
						array[i2].transform.localPosition = localPosition10;
						float num23 = -0.3f;
						Vector3 localPosition11 = array[i2].transform.localPosition;
						localPosition11.z = num23;
						array[i2].transform.localPosition = localPosition11;
					}
					else if (z == -0.1f)
					{
						float num25 = 0f;
						Vector3 localPosition12 = array[i2].transform.localPosition;
						localPosition12.x = num25;
						array[i2].transform.localPosition = localPosition12;
						float num27 = 0f;
						Vector3 localPosition13 = array[i2].transform.localPosition;
						localPosition13.y = num27;
						array[i2].transform.localPosition = localPosition13;
						float num29 = -0.2f;
						Vector3 localPosition14 = array[i2].transform.localPosition;
						localPosition14.z = num29;
						array[i2].transform.localPosition = localPosition14;
					}
					else if (z == 0f)
					{
						float num31 = (float)mapInterval.x * 1f;
						Vector3 localPosition15 = array[i2].transform.localPosition;
						localPosition15.x = num31;
						array[i2].transform.localPosition = localPosition15;
						float num33 = (float)mapInterval.y * 1f;
						Vector3 localPosition16 = array[i2].transform.localPosition;
						localPosition16.y = num33;
						array[i2].transform.localPosition = localPosition16;
						float num35 = -0.1f;
						Vector3 localPosition17 = array[i2].transform.localPosition;
						localPosition17.z = num35;
						array[i2].transform.localPosition = localPosition17;
					}
					else if (z == 0.1f)
					{
						float num37 = (float)mapInterval.x * 2f;
						Vector3 localPosition18 = array[i2].transform.localPosition;
						localPosition18.x = num37;
						array[i2].transform.localPosition = localPosition18;
						float num39 = (float)mapInterval.y * 2f;
						Vector3 localPosition19 = array[i2].transform.localPosition;
						localPosition19.y = num39;
						array[i2].transform.localPosition = localPosition19;
						float num41 = 0f;
						Vector3 localPosition20 = array[i2].transform.localPosition;
						localPosition20.z = num41;
						array[i2].transform.localPosition = localPosition20;
					}
					else
					{
						Debug.Log("Map : Move Error");
					}
				}
			}
		}
	}

	/// <summary>
	/// Paints every tile for the current nowGrid. The two rear slots are half transparent if that
	/// many grids lie behind, otherwise clear. The current slot is opaque. A front slot is opaque
	/// if its grid exists, gets finalTerrainTexture if it is the first slot past the area's end,
	/// and is clear beyond that.
	/// </summary>
	public virtual void terrainMaterialSet()
	{
		int i = 0;
		GameObject[] array = groundGrid;
		for (int length = array.Length; i < length; i++)
		{
			array[i].renderer.enabled = true;
			float z = array[i].transform.localPosition.z;
			if (z == -0.4f)
			{
				// At nowGrid 1, the one-behind slot shows (1 - 1 = 0) and the two-behind slot is
				// clear (1 - 2 < 0). At grid 0 both rear slots are clear.
				if (!prePathQuery(nowGrid, 2))
				{
					array[i].renderer.material.mainTexture = terrainTexture;
					array[i].renderer.material.color = Color.clear;
					continue;
				}
				array[i].renderer.material.mainTexture = terrainTexture;
				float num = 0.5f;
				Color color = array[i].renderer.material.color;
				color.a = num;
				array[i].renderer.material.color = color;
			}
			else if (z == -0.3f)
			{
				if (!prePathQuery(nowGrid, 1))
				{
					array[i].renderer.material.mainTexture = terrainTexture;
					array[i].renderer.material.color = Color.clear;
					continue;
				}
				array[i].renderer.material.mainTexture = terrainTexture;
				float num3 = 0.5f;
				Color color2 = array[i].renderer.material.color;
				color2.a = num3;
				array[i].renderer.material.color = color2;
			}
			else if (z == -0.2f)
			{
				if (nowGrid >= 0 && nowGrid < stage.areas[nowArea].length)
				{
					array[i].renderer.material.mainTexture = terrainTexture;
					array[i].renderer.material.color = new Color(1f, 1f, 1f, 1f);
				}
				else
				{
					Debug.LogError("Map Code Error.");
				}
			}
			else if (z == -0.1f)
			{
				// With length 10 and nowGrid 8, this slot shows grid 9, the next slot is the end
				// (8 + 2 = 10) and gets the final texture, and the farthest is clear.
				if (!nextPathQuery(nowGrid, 1))
				{
					if (nowGrid + 1 == stage.areas[nowArea].length)
					{
						array[i].renderer.material.mainTexture = finalTerrainTexture;
						array[i].renderer.material.color = new Color(1f, 1f, 1f, 1f);
						continue;
					}
					array[i].renderer.material.mainTexture = terrainTexture;
					array[i].renderer.material.color = Color.clear;
				}
				else
				{
					array[i].renderer.material.mainTexture = terrainTexture;
					array[i].renderer.material.color = new Color(1f, 1f, 1f, 1f);
				}
			}
			else if (z == 0f)
			{
				if (!nextPathQuery(nowGrid, 2))
				{
					if (nowGrid + 2 == stage.areas[nowArea].length)
					{
						array[i].renderer.material.mainTexture = finalTerrainTexture;
						array[i].renderer.material.color = new Color(1f, 1f, 1f, 1f);
						continue;
					}
					array[i].renderer.material.mainTexture = terrainTexture;
					array[i].renderer.material.color = Color.clear;
				}
				else
				{
					array[i].renderer.material.mainTexture = terrainTexture;
					array[i].renderer.material.color = new Color(1f, 1f, 1f, 1f);
				}
			}
			else if (z == 0.1f)
			{
				if (!nextPathQuery(nowGrid, 3))
				{
					if (nowGrid + 3 == stage.areas[nowArea].length)
					{
						array[i].renderer.material.mainTexture = finalTerrainTexture;
						array[i].renderer.material.color = new Color(1f, 1f, 1f, 1f);
						continue;
					}
					array[i].renderer.material.mainTexture = terrainTexture;
					array[i].renderer.material.color = Color.clear;
				}
				else
				{
					array[i].renderer.material.mainTexture = terrainTexture;
					array[i].renderer.material.color = new Color(1f, 1f, 1f, 1f);
				}
			}
			else
			{
				Debug.LogError("Map : Move Error");
			}
		}
	}

	/// <summary>
	/// True when the grid nextNStep ahead lies inside the current area. A negative step is logged
	/// but the test still runs.
	/// </summary>
	public virtual bool nextPathQuery(int nowPos, int nextNStep)
	{
		if (nextNStep < 0)
		{
			Debug.LogError("The nextNStep must be a natural number.");
		}
		return (nowPos + nextNStep < stage.areas[nowArea].length) ? true : false;
	}

	/// <summary>
	/// False at grid 0 whatever the step, so a freshly entered area shows nothing behind the
	/// player; otherwise true when nowPos - preNStep is not negative.
	/// </summary>
	public virtual bool prePathQuery(int nowPos, int preNStep)
	{
		if (preNStep < 0)
		{
			Debug.LogError("The preNStep must be a natural number.");
		}
		return ((nowPos != 0) ? (nowPos - preNStep < 0 ? false : (true)) : false) ? true : false;
	}

	/// <summary>
	/// Restores the saved stage, area and grid from the player, then waits for stage data before
	/// anything reads stage.areas. It loads textures and paints the tiles, fetches the area's
	/// events, copies the area's cost and exp, and starts the stage music at the saved volume (1 if
	/// none is saved).
	/// </summary>
	public virtual IEnumerator init()
	{
		nowStage = GlobalVariable.player.adventureMap;
		nowArea = GlobalVariable.player.nowArea;
		nowGrid = GlobalVariable.player.nowGrid;
		yield return StartCoroutine(stageSet());
		setFinalTerrainTexture();
		terrainTexture = (Texture)Resources.Load("Texture/TerrainMaterial/" + stage.areas[nowArea].terrain, typeof(Texture));
		terrainMaterialSet();
		yield return StartCoroutine(eventSet(nowStage, nowArea));
		costAp = stage.areas[nowArea].costAp;
		getExp = stage.areas[nowArea].getExp;
		((Component)this).audio.clip = (AudioClip)Resources.Load("Audio/Music/" + stage.bgm, typeof(AudioClip));
		((Component)this).audio.Play();
		((Component)this).audio.volume = PlayerPrefs.GetFloat(GameSetting.getBgmSaveName(), 1f);
	}

	/// <summary>
	/// Polls the AdventureStage component each frame until its dataReady flag is set, then takes
	/// its stage and opens the UI.
	/// </summary>
	public virtual IEnumerator stageSet()
	{
		AdventureStage adventureStage = null;
		adventureStage = (((Component)this).gameObject.GetComponent(typeof(AdventureStage)) is AdventureStage) ? ((AdventureStage)((Component)this).gameObject.GetComponent(typeof(AdventureStage))) : ((AdventureStage)null);
		while (!adventureStage.dataReady)
		{
			yield return null;
		}
		stage = adventureStage.stage;
		isInstruction = true;
		isMove = false;
		GuiOnOff = true;
	}

	/// <summary>
	/// Asks the server for the event codes and parameters of every grid in one area. The query
	/// carries map, area, user id, local time and token and is passed through
	/// Triple_DES.EncodeFunction. A plain "kick" reply ends the coroutine after kickPlayer; any
	/// other reply is passed through DecodeFunction and parsed.
	/// </summary>
	public virtual IEnumerator eventSet(int map, int areaId)
	{
		bool flag = true;
		WWW eventPage = null;
		string message = null;
		string sendMessage = null;
		string getMessage = null;
		string @event = null;
		string[] eventS = null;
		string eventPar = null;
		string[] eventParS = null;
		string dateTimeFormat = "yyyy/MM/dd HH:mm:ss";
		string time = null;
		string token = null;
		bool kickFlag = false;
		message = "map=" + map + "&area=" + stage.areas[areaId].phpArea + "&user_id=" + GlobalVariable.id;
		time = "&time=" + GlobalVariable.localTime.ToString(dateTimeFormat);
		token = "&token=" + GlobalVariable.token;
		sendMessage = Triple_DES.EncodeFunction(message + time + token);
		eventPage = new WWW(mapEventPage + sendMessage);
		yield return eventPage;
		getMessage = eventPage.text;
		string text = getMessage;
		if (text == "kick")
		{
			kickPlayer();
			kickFlag = true;
		}
		else
		{
			message = Triple_DES.DecodeFunction(getMessage);
		}
		if (kickFlag == flag)
		{
			yield break;
		}
		// Both lists are comma-separated with one entry per grid: for an area of length 3 the
		// event list must split into exactly 3 entries.
		@event = strProcess.getStringData(message, "event:", ";");
		eventS = @event.Split(new char[1] { ',' });
		eventPar = strProcess.getStringData(message, "event_para:", ";");
		eventParS = eventPar.Split(new char[1] { ',' });
		// On a count mismatch only a warning is logged, and the area keeps whatever event codes it
		// already had.
		if (eventS.Length != stage.areas[areaId].length)
		{
			Debug.LogWarning("The amount of event is error.");
		}
		else
		{
			// Each grid i receives its integer event code and its raw parameter string;
			// eventValue[i] is written in the increment clause, just after @event[i].
			for (int i = 0; i < stage.areas[areaId].length; stage.areas[areaId].eventValue[i] = eventParS[i], i++)
			{
				stage.areas[areaId].@event[i] = strProcess.stringToInt(eventS[i], true);
			}
		}
	}

	/// <summary>
	/// Runs the event stored for the grid the player just landed on.
	/// </summary>
	public virtual void events()
	{
		StartCoroutine(events(stage.areas[nowArea].@event[nowGrid]));
	}

	/// <summary>
	/// Dispatches an event code. All but code 7 first show the area's exp popup, and most start
	/// their effect 0.5 s later. Within this method only code 0 calls openUI; the other branches
	/// leave GuiOnOff and eventDone as they are. Unknown codes are only logged.
	/// </summary>
	public virtual IEnumerator events(int index)
	{
		GameObject obj = null;
		int exp = default(int);
		int num = index;
		if (num == 0)
		{
			displayGetExp();
			openUI();
		}
		else if (num == 1)
		{
			// Codes 1 and 5 apply the grid's number at once and show it in a popup.
			GlobalVariable.player.addMoney(strProcess.stringToInt(stage.areas[nowArea].eventValue[nowGrid], true));
			displayGetExp();
			yield return new WaitForSeconds(0.5f);
			obj = (GameObject)Object.Instantiate((GameObject)Resources.Load("Prefab/Events/GetMoney", typeof(GameObject)));
			obj.GetComponent<eventGetValue>().effectValue = stage.areas[nowArea].eventValue[nowGrid];
		}
		else if (num == 2)
		{
			displayGetExp();
			yield return new WaitForSeconds(0.5f);
			fightingEnemy();
		}
		else if (num == 3)
		{
			displayGetExp();
			yield return new WaitForSeconds(0.5f);
			fightingFairy();
		}
		else if (num == 4)
		{
			displayGetExp();
			// The "Encounter" object spawned here is destroyed by fightingBoss once the battle
			// starts.
			Object.Instantiate(Resources.Load("Prefab/Events/Encounter")).name = "Encounter";
			yield return new WaitForSeconds(1f);
			fightingBoss();
		}
		else if (num == 5)
		{
			GlobalVariable.player.apRecovery(strProcess.stringToInt(stage.areas[nowArea].eventValue[nowGrid], true));
			displayGetExp();
			yield return new WaitForSeconds(0.5f);
			obj = (GameObject)Object.Instantiate((GameObject)Resources.Load("Prefab/Events/RecoverAP", typeof(GameObject)));
			obj.GetComponent<eventGetValue>().effectValue = stage.areas[nowArea].eventValue[nowGrid];
		}
		else if (num == 6)
		{
			displayGetExp();
			yield return new WaitForSeconds(0.5f);
			StartCoroutine(getProp());
		}
		else if (num == 7)
		{
			// The bonus is added on top of the area exp that action already granted, and the popup
			// shows both: parameter "30" with area exp 5 adds 30 more and shows 35.
			getExpSetting(strProcess.stringToInt(stage.areas[nowArea].eventValue[nowGrid], true));
			obj = Object.Instantiate(Resources.Load("Prefab/Events/GetExp")) as GameObject;
			exp = strProcess.stringToInt(stage.areas[nowArea].eventValue[nowGrid], true) + stage.areas[nowArea].getExp;
			obj.GetComponent<eventGetValue>().effectValue = exp.ToString();
		}
		else if (num == 8)
		{
			displayGetExp();
			yield return new WaitForSeconds(0.5f);
			dialogEvent();
		}
		else if (num == 9)
		{
			displayGetExp();
			yield return new WaitForSeconds(0.5f);
			StartCoroutine(addPlayerHp());
		}
		else if (num == 10)
		{
			displayGetExp();
			yield return new WaitForSeconds(0.5f);
			StartCoroutine(addFairiesMp());
		}
		else if (num == 11)
		{
			displayGetExp();
			yield return new WaitForSeconds(0.5f);
			StartCoroutine(addMegaP());
		}
		else if (num == 12)
		{
			displayGetExp();
			yield return new WaitForSeconds(0.5f);
			dialogFightEvent();
		}
		else if (num == 13)
		{
			displayGetExp();
			yield return new WaitForSeconds(0.5f);
			cycleDialogFightEvent();
		}
		else if (num == 14)
		{
			displayGetExp();
			yield return new WaitForSeconds(0.5f);
			StartCoroutine(fightingAdvanced());
		}
		else
		{
			Debug.Log("no the event nr : " + index);
		}
	}

	/// <summary>
	/// Shows the area's per-step exp, which action or changeArea has already added to the player.
	/// needRecoverGUI is set to false on this popup.
	/// </summary>
	public virtual void displayGetExp()
	{
		GameObject val = null;
		val = (GameObject)Object.Instantiate((GameObject)Resources.Load("Prefab/Events/GetExp", typeof(GameObject)));
		val.GetComponent<eventGetValue>().needRecoverGUI = false;
		val.GetComponent<eventGetValue>().effectValue = string.Empty + stage.areas[nowArea].getExp;
	}

	/// <summary>
	/// Shared save path for area changes, defeat, returning to town and stage end. It hides the UI,
	/// waits for any scroll to end, plays areaTransitions, reuses or creates the NowLoading object
	/// to send the map position, then resets the character and sets updateDataDone.
	/// </summary>
	public virtual IEnumerator updateToDatabase(int nowMap, string nowAreaStr, int nowGrid)
	{
		bool flag = true;
		GuiOnOff = false;
		while (flag == isShowTime)
		{
			yield return null;
		}
		yield return StartCoroutine(areaTransitions());
		if ((bool)GameObject.Find("NowLoading"))
		{
			nowLoading = GameObject.Find("NowLoading").GetComponent<NowLoading>();
		}
		else
		{
			nowLoading = ((GameObject)Object.Instantiate((GameObject)Resources.Load("Prefab/Common/NowLoading", typeof(GameObject)))).GetComponent(typeof(NowLoading)) as NowLoading;
		}
		yield return StartCoroutine(nowLoading.mapUpdate(nowMap, nowAreaStr, nowGrid));
		// Undoes areaTransitions, which shrank the character's width and raised it to y 45.
		character.transform.localPosition = new Vector3(0f, characterPosY, -1f);
		character.transform.localScale = new Vector3(25.6f, 25.6f, 1f);
		updateDataDone = true;
	}

	/// <summary>
	/// Saves progress directly, without waiting for a scroll and without the transition or loading
	/// screen.
	/// </summary>
	public virtual IEnumerator updateMap(int nowMap, string nowAreaStr, int nowGrid)
	{
		yield return StartCoroutine(updateData.UpdateMapProgress(nowMap, nowAreaStr, nowGrid, GlobalVariable.state));
	}

	public virtual void getExpSetting(int addExp)
	{
		GlobalVariable.player.addExp(addExp);
	}

	/// <summary>
	/// Hides the map's camera, background, light and music while a battle runs.
	/// </summary>
	public virtual void closeMapUI()
	{
		GameObject.Find("Main Camera").camera.enabled = false;
		GameObject.Find("BackGround").renderer.enabled = false;
		GameObject.Find("Directional light").light.enabled = false;
		((AudioSource)GameObject.Find("Map").GetComponent<AudioSource>()).enabled = false;
	}

	/// <summary>
	/// Grid parameter format "monsterIndex@unlockLevel", such as "12@3"; both fields must be
	/// present.
	/// </summary>
	public virtual void fightingEnemy()
	{
		string[] array = null;
		int monsterIndex = default(int);
		int unLockedLevel = default(int);
		array = stage.areas[nowArea].eventValue[nowGrid].Split(new char[1] { '@' });
		monsterIndex = strProcess.stringToInt(array[0], true);
		unLockedLevel = strProcess.stringToInt(array[1], true);
		StartCoroutine(fightingEnemy(monsterIndex, unLockedLevel));
	}

	/// <summary>
	/// Builds a battle against a regular monster. Stats grow from the level before the drops are
	/// scaled, because the drop formula reads the grown stats. isFighting is set so Update can
	/// detect when the battle ends.
	/// </summary>
	public virtual IEnumerator fightingEnemy(int monsterIndex, int unLockedLevel)
	{
		EnemyData enemy = null;
		int monsterLevel = default(int);
		GameObject battleObj = null;
		// Integer Random.Range excludes its upper bound, so area level 10 gives 8 to 11; area
		// level 1 gives -1 to 2, clamped to 1 to 2.
		monsterLevel = Mathf.Clamp(Random.Range(stage.areas[nowArea].monsterLevel - 2, stage.areas[nowArea].monsterLevel + 2), 1, 50);
		enemy = new EnemyData(GlobalVariable.monsterDatabase[monsterIndex]);
		enemy.level = monsterLevel;
		enemy.hpMax = growingFunction(enemy.level, enemy.hpMax, enemy.hpGrow, enemy.hpPow, enemy.hpRate);
		enemy.hp = enemy.hpMax;
		enemy.attack = growingFunction(enemy.level, enemy.attack, enemy.atkGrow, enemy.atkPow, enemy.atkRate);
		enemy.defense = growingFunction(enemy.level, enemy.defense, enemy.defGrow, enemy.defPow, enemy.defRate);
		// hpMax 100, attack 10 and defense 8 give (20 + 10 + 8) / 12 ≈ 3.17, so base exp 6 becomes
		// 19; gold uses / 15, so base gold 10 becomes 25.
		enemy.dropEXP = (int)((float)enemy.dropEXP * (((float)enemy.hpMax / 5f + (float)enemy.attack + (float)enemy.defense) / 12f));
		enemy.dropGold = (int)((float)enemy.dropGold * (((float)enemy.hpMax / 5f + (float)enemy.attack + (float)enemy.defense) / 15f));
		enemy.infoUnlock = unLockedLevel;
		yield return StartCoroutine(fightingTransitions());
		GlobalVariable.isFighting = true;
		battleObj = (GameObject)Object.Instantiate((GameObject)Resources.Load(prefabBattle, typeof(GameObject)));
		battleObj.AddComponent("fightingEnd");
		((Battle_IO)battleObj.GetComponent("Battle_IO")).SetBattleInfo(GlobalVariable.player.getBattleCharacterData(), enemy, GlobalVariable.player.backpack, stage.background, string.Empty);
		enemyInfo = "M" + monsterIndex;
		// encounter becomes the larger of the stored count and unLockedLevel, and unLockedLevel
		// when no count is stored.
		if (enemyCount.ContainsKey(enemyInfo))
		{
			if (enemyCount[enemyInfo] > unLockedLevel)
			{
				encounter = enemyCount[enemyInfo];
			}
			else
			{
				encounter = unLockedLevel;
			}
		}
		else
		{
			encounter = unLockedLevel;
		}
		closeMapUI();
	}

	public virtual void fightingFairy()
	{
		string[] array = null;
		int fairyIndex = default(int);
		array = stage.areas[nowArea].eventValue[nowGrid].Split(new char[1] { '@' });
		fairyIndex = strProcess.stringToInt(array[0], true);
		StartCoroutine(fightingFairy(fairyIndex));
	}

	/// <summary>
	/// Builds a fairy battle. Level follows the same rule as monsters, the fairy database supplies
	/// stats for that level, and the fairy's "f" book entry is updated before the fight. encounter
	/// is always 1 here.
	/// </summary>
	public virtual IEnumerator fightingFairy(int fairyIndex)
	{
		EnemyData enemyFairy = null;
		int fairyLevel = default(int);
		GameObject battleObj = null;
		fairyLevel = Mathf.Clamp(Random.Range(stage.areas[nowArea].monsterLevel - 2, stage.areas[nowArea].monsterLevel + 2), 1, 50);
		enemyFairy = new EnemyData(GlobalVariable.fairyDatabase[fairyIndex].getMonsterData());
		enemyFairy.level = fairyLevel;
		enemyFairy.hpMax = GlobalVariable.fairyDatabase[fairyIndex].getHpInEnemy(fairyLevel);
		enemyFairy.hp = enemyFairy.hpMax;
		enemyFairy.attack = GlobalVariable.fairyDatabase[fairyIndex].getAtkInEnemy(fairyLevel);
		enemyFairy.defense = GlobalVariable.fairyDatabase[fairyIndex].getDefInEnemy(fairyLevel);
		enemyFairy.dropEXP = (int)((float)enemyFairy.dropEXP * (((float)enemyFairy.hpMax / 5f + (float)enemyFairy.attack + (float)enemyFairy.defense) / 12f));
		enemyFairy.dropGold = (int)((float)enemyFairy.dropGold * (((float)enemyFairy.hpMax / 5f + (float)enemyFairy.attack + (float)enemyFairy.defense) / 15f));
		enemyFairy.infoUnlock = 99;
		yield return StartCoroutine(updateData.updateBookData("f" + fairyIndex));
		yield return StartCoroutine(fightingTransitions());
		GlobalVariable.isFighting = true;
		battleObj = (GameObject)Object.Instantiate((GameObject)Resources.Load(prefabBattle, typeof(GameObject)));
		battleObj.AddComponent("fightingEnd");
		((Battle_IO)battleObj.GetComponent("Battle_IO")).SetBattleInfo(GlobalVariable.player.getBattleCharacterData(), enemyFairy, GlobalVariable.player.backpack, stage.background, string.Empty);
		enemyInfo = "f" + fairyIndex;
		encounter = 1;
		closeMapUI();
	}

	public virtual void fightingBoss()
	{
		int monsterIndex = default(int);
		monsterIndex = stage.boss;
		StartCoroutine(fightingBoss(monsterIndex));
	}

	/// <summary>
	/// Builds the stage boss battle at the area's monster level plus 2, with no random spread. The
	/// copied enemy's id is offset by 3000, and the fightingEnd component added to the battle gets
	/// bossFlag set.
	/// </summary>
	public virtual IEnumerator fightingBoss(int monsterIndex)
	{
		EnemyData enemy = null;
		int monsterLevel = default(int);
		GameObject battleObj = null;
		monsterLevel = stage.areas[nowArea].monsterLevel + 2;
		enemy = new EnemyData(GlobalVariable.bossDatabase[monsterIndex]);
		enemy.id += 3000;
		enemy.level = monsterLevel;
		enemy.hpMax = growingFunction(enemy.level, enemy.hpMax, enemy.hpGrow, enemy.hpPow, enemy.hpRate);
		enemy.hp = enemy.hpMax;
		enemy.attack = growingFunction(enemy.level, enemy.attack, enemy.atkGrow, enemy.atkPow, enemy.atkRate);
		enemy.defense = growingFunction(enemy.level, enemy.defense, enemy.defGrow, enemy.defPow, enemy.defRate);
		enemy.dropEXP = (int)((float)enemy.dropEXP * (((float)enemy.hpMax / 5f + (float)enemy.attack + (float)enemy.defense) / 12f));
		enemy.dropGold = (int)((float)enemy.dropGold * (((float)enemy.hpMax / 5f + (float)enemy.attack + (float)enemy.defense) / 15f));
		enemy.infoUnlock = 99;
		yield return StartCoroutine(fightingTransitions());
		GlobalVariable.isFighting = true;
		battleObj = (GameObject)Object.Instantiate((GameObject)Resources.Load(prefabBattle, typeof(GameObject)));
		battleObj.AddComponent<fightingEnd>().bossFlag = true;
		battleObj.GetComponent<Battle_IO>().SetBattleInfo(GlobalVariable.player.getBattleCharacterData(), enemy, GlobalVariable.player.backpack, stage.background, string.Empty);
		enemyInfo = "B" + monsterIndex;
		encounter = 1;
		Object.Destroy(GameObject.Find("Encounter"));
		closeMapUI();
	}

	/// <summary>
	/// Grid parameter's first field is a prop number. If it is empty the coroutine ends without a
	/// popup and without reopening the UI. Otherwise the prop is added, saved by its backpack
	/// index, and its name is shown.
	/// </summary>
	public virtual IEnumerator getProp()
	{
		GameObject obj = null;
		int propNr = default(int);
		string propName = null;
		string[] par = null;
		par = stage.areas[nowArea].eventValue[nowGrid].Split(new char[1] { '@' });
		if (string.IsNullOrEmpty(par[0]))
		{
			yield break;
		}
		propNr = strProcess.stringToInt(par[0], true);
		GlobalVariable.player.addProp(propNr);
		yield return StartCoroutine(updateData.UpdateProps(GlobalVariable.player.getPropIndex(propNr), GlobalVariable.state));
		obj = (GameObject)Object.Instantiate((GameObject)Resources.Load("Prefab/Events/GetProp", typeof(GameObject)));
		propName = GlobalVariable.propsDatabase[propNr].name;
		obj.GetComponent<eventGetValue>().effectValue = propName;
	}

	/// <summary>
	/// The first field is a float scaled by 10: "2.5" gives 25 to hpRecovery and a popup of "25%".
	/// The user info is saved before the popup appears.
	/// </summary>
	public virtual IEnumerator addPlayerHp()
	{
		GameObject obj = null;
		string[] par = null;
		float val = default(float);
		int baseConstant = 10;
		par = stage.areas[nowArea].eventValue[nowGrid].Split(new char[1] { '@' });
		val = strProcess.stringToFloat(par[0], true);
		GlobalVariable.player.hpRecovery((int)(val * (float)baseConstant));
		yield return StartCoroutine(updateData.UpdateUserInfo(GlobalVariable.state));
		obj = (GameObject)Object.Instantiate((GameObject)Resources.Load("Prefab/Events/GetHp", typeof(GameObject)));
		((eventGetValue)obj.GetComponent("eventGetValue")).effectValue = (val * (float)baseConstant) + "%";
	}

	/// <summary>
	/// The first field is an integer scaled by 10: "3" gives 30 to eqFairyRecovery and a popup of
	/// "30%". All fairies are saved before the popup appears.
	/// </summary>
	public virtual IEnumerator addFairiesMp()
	{
		GameObject obj = null;
		string[] par = null;
		int val = default(int);
		int baseConstant = 10;
		par = stage.areas[nowArea].eventValue[nowGrid].Split(new char[1] { '@' });
		val = strProcess.stringToInt(par[0], true);
		GlobalVariable.player.eqFairyRecovery(val * baseConstant);
		yield return StartCoroutine(updateData.UpdateAllFairy(GlobalVariable.state));
		obj = (GameObject)Object.Instantiate((GameObject)Resources.Load("Prefab/Events/GetMp", typeof(GameObject)));
		((eventGetValue)obj.GetComponent("eventGetValue")).effectValue = (val * baseConstant) + "%";
	}

	/// <summary>
	/// Grid parameter "monsterIndex@level". If enemyCount stores a higher number for that monster,
	/// the stored number is used; otherwise the given level is stored. encounter is assigned only
	/// when no count exists. The enemy fights at that number plus 1, clamped to 1 to 99: "7@20"
	/// with a stored 25 gives level 26.
	/// </summary>
	public virtual IEnumerator fightingAdvanced()
	{
		string[] par = null;
		int monsterIndex = default(int);
		int monsterLevel = default(int);
		EnemyData enemy = null;
		GameObject battleObj = null;
		par = stage.areas[nowArea].eventValue[nowGrid].Split(new char[1] { '@' });
		monsterIndex = strProcess.stringToInt(par[0], true);
		monsterLevel = strProcess.stringToInt(par[1], true);
		enemyInfo = "M" + monsterIndex;
		if (enemyCount.ContainsKey(enemyInfo))
		{
			if (enemyCount[enemyInfo] > monsterLevel)
			{
				monsterLevel = enemyCount[enemyInfo];
			}
			else
			{
				enemyCount[enemyInfo] = monsterLevel;
			}
		}
		else
		{
			encounter = monsterLevel;
		}
		enemy = new EnemyData(GlobalVariable.monsterDatabase[monsterIndex]);
		enemy.level = Mathf.Clamp(monsterLevel + 1, 1, 99);
		enemy.hpMax = growingFunction(enemy.level, enemy.hpMax, enemy.hpGrow, enemy.hpPow, enemy.hpRate);
		enemy.hp = enemy.hpMax;
		enemy.attack = growingFunction(enemy.level, enemy.attack, enemy.atkGrow, enemy.atkPow, enemy.atkRate);
		enemy.defense = growingFunction(enemy.level, enemy.defense, enemy.defGrow, enemy.defPow, enemy.defRate);
		enemy.dropEXP = (int)((float)enemy.dropEXP * (((float)enemy.hpMax / 5f + (float)enemy.attack + (float)enemy.defense) / 12f));
		enemy.dropGold = (int)((float)enemy.dropGold * (((float)enemy.hpMax / 5f + (float)enemy.attack + (float)enemy.defense) / 15f));
		enemy.infoUnlock = 7;
		yield return StartCoroutine(fightingTransitions());
		GlobalVariable.isFighting = true;
		battleObj = (GameObject)Object.Instantiate((GameObject)Resources.Load(prefabBattle, typeof(GameObject)));
		battleObj.AddComponent("fightingEnd");
		((Battle_IO)battleObj.GetComponent("Battle_IO")).SetBattleInfo(GlobalVariable.player.getBattleCharacterData(), enemy, GlobalVariable.player.backpack, stage.background, string.Empty);
		closeMapUI();
	}

	/// <summary>
	/// Grid parameter "value@sn" becomes a MegaP-type mail with the value as title and sn as
	/// content. It is sent through newMailMegaP before the value is shown in a popup. Both fields
	/// must be present.
	/// </summary>
	public virtual IEnumerator addMegaP()
	{
		GameObject obj = null;
		string[] par = null;
		string val = null;
		string sn = null;
		MailBox newMail = null;
		par = stage.areas[nowArea].eventValue[nowGrid].Split(new char[1] { '@' });
		val = par[0];
		sn = par[1];
		newMail = new MailBox();
		newMail.type = MailType.megaP;
		newMail.title = val;
		newMail.content = sn;
		yield return StartCoroutine(updateData.newMailMegaP(newMail, GlobalVariable.state));
		obj = (GameObject)Object.Instantiate((GameObject)Resources.Load("Prefab/Events/GetMegaP", typeof(GameObject)));
		((eventGetValue)obj.GetComponent("eventGetValue")).effectValue = val;
	}

	/// <summary>
	/// Result is (base + grow × lv^pow) × rate, truncated: base 50, grow 4, pow 1.5, lv 9, rate 1.2
	/// gives (50 + 4 × 27) × 1.2 = 189.6, which becomes 189.
	/// </summary>
	public virtual int growingFunction(int lv, int baseValue, float growingValue, float growingPow, float rate)
	{
		int num = (int)(((float)baseValue + growingValue * Mathf.Pow(lv, growingPow)) * rate);
		return num;
	}

	/// <summary>
	/// Freezes the walking animation on a still texture chosen by the player's sex, waits 0.5 s,
	/// then spawns the Transitions prefab. It polls that prefab's flag each frame until it turns
	/// false, and only then re-enables the animation, so callers start the battle after the
	/// transition.
	/// </summary>
	public virtual IEnumerator fightingTransitions()
	{
		GameObject transitionsObj = null;
		((Behaviour)character.GetComponent<CharacterGIF>()).enabled = false;
		if (GlobalVariable.player.sex == Sex.male)
		{
			character.renderer.material.mainTexture = (Texture)Resources.Load("Texture/AdventureMap/Walking/wwb", typeof(Texture));
		}
		else
		{
			character.renderer.material.mainTexture = (Texture)Resources.Load("Texture/AdventureMap/Walking/mmb", typeof(Texture));
		}
		yield return new WaitForSeconds(0.5f);
		transitionsObj = Object.Instantiate(Resources.Load("Prefab/Common/Transitions")) as GameObject;
		while (((transitions)transitionsObj.GetComponent("transitions")).flag)
		{
			yield return null;
		}
		((Behaviour)character.GetComponent<CharacterGIF>()).enabled = true;
	}

	/// <summary>
	/// Squeezes the character's width from 25.6 down to 1 at 200 units per second, then lifts it to
	/// y 45 at 500 units per second. Each loop ends because the clamp reaches its bound exactly.
	/// </summary>
	public virtual IEnumerator areaTransitions()
	{
		while (character.transform.localScale.x > 1f)
		{
			float num = Mathf.Clamp(character.transform.localScale.x - Time.deltaTime * 200f, 1f, 25.6f);
			Vector3 localScale = character.transform.localScale;
			localScale.x = num;
			character.transform.localScale = localScale;
			yield return null;
		}
		while (character.transform.localPosition.y < 45f)
		{
			float num4 = Mathf.Clamp(character.transform.localPosition.y + Time.deltaTime * 500f, characterPosY, 45f);
			Vector3 localPosition = character.transform.localPosition;
			localPosition.y = num4;
			character.transform.localPosition = localPosition;
			yield return null;
		}
	}

	/// <summary>
	/// Saves the current grid; Update loads Town once the save sets updateDataDone.
	/// </summary>
	public virtual void returnTown()
	{
		StartCoroutine(updateToDatabase(nowStage, stage.areas[nowArea].phpArea, nowGrid));
		buttonState = 1;
	}

	/// <summary>
	/// Only requests a move; Update decides whether this is a step, an area change or the stage
	/// end.
	/// </summary>
	public virtual void move()
	{
		isMove = true;
	}

	/// <summary>
	/// Opens the equipment window in props mode for the player's backpack. It waits while the state
	/// is StatusUp and does nothing if an "Equipment" object already exists. The "Grid Window"
	/// lookup relies on the prefab just spawned containing that object.
	/// </summary>
	public virtual IEnumerator openBackpack()
	{
		bool flag = true;
		if (openbackpackFlag == flag)
		{
			yield break;
		}
		openbackpackFlag = true;
		while (GlobalVariable.state == stateType.StatusUp)
		{
			yield return null;
		}
		if ((bool)GameObject.Find("Equipment"))
		{
			openbackpackFlag = false;
			yield break;
		}
		Unit_Generator eqSelection = null;
		Object.Instantiate((GameObject)Resources.Load("Prefab/Town/Equipment", typeof(GameObject)));
		eqSelection = GameObject.Find("Grid Window").GetComponent<Unit_Generator>();
		eqSelection.selectionType = SelectionGridType.props;
		eqSelection.backpack = GlobalVariable.player.backpack;
		eqSelection.player = GlobalVariable.player;
		GuiOnOff = false;
		openbackpackFlag = false;
	}

	/// <summary>
	/// Looks up the black and white name and progress text meshes, colours them, writes the area
	/// name into both name meshes, and fills in progress. zoneProgress needs the progress fields
	/// this method assigns.
	/// </summary>
	public virtual void setZoneMessage()
	{
		zoneName_Black = GameObject.Find("ZoneName_Black").GetComponent<TextMesh>();
		((Component)zoneName_Black).gameObject.renderer.material.color = Color.black;
		zoneName_Black.text = stage.areas[nowArea].name;
		zoneName_White = GameObject.Find("ZoneName_White").GetComponent<TextMesh>();
		((Component)zoneName_White).gameObject.renderer.material.color = Color.white;
		zoneName_White.text = stage.areas[nowArea].name;
		zoneProgress_Black = GameObject.Find("ZoneProgress_Black").GetComponent<TextMesh>();
		((Component)zoneProgress_Black).gameObject.renderer.material.color = Color.black;
		zoneProgress_White = GameObject.Find("ZoneProgress_White").GetComponent<TextMesh>();
		((Component)zoneProgress_White).gameObject.renderer.material.color = Color.white;
		zoneProgress();
	}

	/// <summary>
	/// Current percentage is nowGrid × 100 / length, truncated: grid 3 of 8 gives 37. When the
	/// area's saved progress is higher, the text shows current and saved values; otherwise it shows
	/// the current value twice.
	/// </summary>
	public virtual void zoneProgress()
	{
		int num = default(int);
		num = (int)((float)nowGrid * 100f / (float)stage.areas[nowArea].length);
		if (stage.areas[nowArea].getProgress() > num)
		{
			zoneProgress_Black.text = "進度 " + num + "% / " + stage.areas[nowArea].getProgress() + "%";
			zoneProgress_White.text = "進度 " + num + "% / " + stage.areas[nowArea].getProgress() + "%";
		}
		else
		{
			zoneProgress_Black.text = "進度  " + num + "% / " + num + "%";
			zoneProgress_White.text = "進度  " + num + "% / " + num + "%";
		}
	}

	/// <summary>
	/// Maps a direction to a following area. With one area only "forward" works; with two, "left"
	/// is index 0 and "right" is index 1. With three, the choice goes through destroyPathSelected.
	/// Any other string is ignored.
	/// </summary>
	public virtual void selectPath(string path)
	{
		int num = stage.areas[nowArea].nextArea.Length;
		if (num == 1)
		{
			string text = path;
			if (!(text != "forward"))
			{
				StartCoroutine(changeArea(stage.areas[nowArea].nextArea[0]));
			}
		}
		else if (num == 2)
		{
			string text2 = path;
			if (!(text2 != "left"))
			{
				StartCoroutine(changeArea(stage.areas[nowArea].nextArea[0]));
			}
			else if (!(text2 != "right"))
			{
				StartCoroutine(changeArea(stage.areas[nowArea].nextArea[1]));
			}
		}
		else if (num == 3)
		{
			StartCoroutine(destroyPathSelected(path));
		}
	}

	/// <summary>
	/// Removes the path chooser and changes area: "left" is index 0, "forward" is 1 and "right" is
	/// 2. destroyObj is looked up only once, at the start.
	/// </summary>
	public virtual IEnumerator destroyPathSelected(string path)
	{
		GameObject destroyObj = GameObject.Find("Path Selected");
		float timeCount = default(float);
		while (!destroyObj && !(timeCount > 20f))
		{
			timeCount += Time.fixedDeltaTime;
			yield return null;
		}
		Object.Destroy(destroyObj.gameObject);
		string text = path;
		if (!(text != "left"))
		{
			StartCoroutine(changeArea(stage.areas[nowArea].nextArea[0]));
			yield break;
		}
		if (!(text != "forward"))
		{
			StartCoroutine(changeArea(stage.areas[nowArea].nextArea[1]));
			yield break;
		}
		if (!(text != "right"))
		{
			StartCoroutine(changeArea(stage.areas[nowArea].nextArea[2]));
			yield break;
		}
	}

	/// <summary>
	/// The last area of a stage (no following areas) uses a different end-of-area texture from the
	/// others.
	/// </summary>
	public virtual void setFinalTerrainTexture()
	{
		if (stage.areas[nowArea].nextArea.Length == 0)
		{
			finalTerrainTexture = (Texture)Resources.Load("Texture/TerrainMaterial/00", typeof(Texture));
		}
		else
		{
			finalTerrainTexture = (Texture)Resources.Load("Texture/TerrainMaterial/0", typeof(Texture));
		}
	}

	/// <summary>
	/// First field of the grid parameter is a dialog id. The dialog opens only when the id is not
	/// empty and judgeDialogEvent returns true; otherwise the UI simply reopens.
	/// </summary>
	public virtual void dialogEvent()
	{
		bool flag = true;
		string[] array = null;
		string dialogID = null;
		array = stage.areas[nowArea].eventValue[nowGrid].Split(new char[1] { '@' });
		dialogID = array[0];
		if (updateData.judgeDialogEvent(dialogID) == flag && dialogID != string.Empty)
		{
			openDialog(dialogID, "dialogEventDone");
		}
		else
		{
			noneDialogEventDone();
		}
	}

	/// <summary>
	/// Hands the dialog id, this object's name and the callback method name to the additively
	/// loaded Dialog scene through PlayerPrefs. The keys are overwritten on each call, so only one
	/// dialog can be pending, and functionName must match a method of this class.
	/// </summary>
	public virtual void openDialog(string dialogID, string functionName)
	{
		PlayerPrefs.SetString("DialogID", dialogID);
		PlayerPrefs.SetString("GameObjectName", ((Object)((Component)this).gameObject).name);
		PlayerPrefs.SetString("MethodName", functionName);
		Application.LoadLevelAdditive("Dialog");
	}

	/// <summary>
	/// Callback after an ordinary dialog: it records the dialog on the server and locally, then
	/// reopens the UI and removes the Dialog object.
	/// </summary>
	public virtual IEnumerator dialogEventDone(string dialogID)
	{
		yield return StartCoroutine(updateData.updateDialogRecord(dialogID, GlobalVariable.state));
		updateData.writeDialogEvent(dialogID);
		openUI();
		Object.Destroy(GameObject.Find("Dialog"));
	}

	public virtual void noneDialogEventDone()
	{
		openUI();
	}

	public virtual void openUI()
	{
		GuiOnOff = true;
		eventDone = true;
	}

	/// <summary>
	/// The parameter is "dialogBefore@enemyCode@dialogAfter", read from stage.bossDialog at the
	/// stage end and from the grid otherwise. If the first dialog cannot be shown, the fight starts
	/// at once.
	/// </summary>
	public virtual void dialogFightEvent()
	{
		bool flag = true;
		string[] array = null;
		string dialogID = null;
		if (isStageEnd() == flag)
		{
			array = stage.bossDialog.Split(new char[1] { '@' });
		}
		else
		{
			array = stage.areas[nowArea].eventValue[nowGrid].Split(new char[1] { '@' });
		}
		dialogID = array[0];
		if (updateData.judgeDialogEvent(dialogID) == flag && dialogID != string.Empty)
		{
			openDialog(dialogID, "dialogEndToFight");
		}
		else
		{
			StartCoroutine(dialogEndToFight(string.Empty));
		}
	}

	public virtual IEnumerator dialogEndToFight(string dialogID)
	{
		string enemyCode = null;
		int index = default(int);
		// An empty id means no dialog was shown, so nothing is recorded.
		if (dialogID != string.Empty)
		{
			yield return StartCoroutine(updateData.updateDialogRecord(dialogID, GlobalVariable.state));
			updateData.writeDialogEvent(dialogID);
		}
		Object.Destroy(GameObject.Find("Dialog"));
		// At the stage end the stage's boss is fought; otherwise field 1 of the grid's event
		// parameter names the enemy as enemyInfo does: "M", "B" or "f" and its index ("M12").
		if (isStageEnd())
		{
			enemyCode = "B" + stage.boss;
		}
		else
		{
			enemyCode = stage.areas[nowArea].eventValue[nowGrid].Split(new char[1] { '@' })[1];
		}
		// The digits after the first character are the index: "M12" fights monster 12 with unlock
		// level 1. A boss gets the same Encounter object and 1 s wait as event 4. Any other first
		// character starts no fight.
		index = strProcess.stringToInt(enemyCode.Substring(1), true);
		switch (enemyCode[0])
		{
		case 'M':
			StartCoroutine(fightingEnemy(index, 1));
			break;
		case 'f':
			StartCoroutine(fightingFairy(index));
			break;
		case 'B':
			Object.Instantiate(Resources.Load("Prefab/Events/Encounter")).name = "Encounter";
			yield return new WaitForSeconds(1f);
			StartCoroutine(fightingBoss(index));
			break;
		}
	}

	/// <summary>
	/// Finishes a dialog fight using the third field as the closing dialog. If that dialog is
	/// shown, its callback is stageEnd at the stage end and dialogEventDone otherwise. Without it,
	/// the stage end saves grid nowGrid + 1 and loads the World Map; otherwise the map-clear key is
	/// cleared and the UI reopens.
	/// </summary>
	public virtual IEnumerator fightEndToDialog()
	{
		bool flag = true;
		string[] array = null;
		string dialogID = null;
		GuiOnOff = false;
		eventDone = false;
		if (isStageEnd() == flag)
		{
			array = stage.bossDialog.Split(new char[1] { '@' });
		}
		else
		{
			array = stage.areas[nowArea].eventValue[nowGrid].Split(new char[1] { '@' });
		}
		if (array.Length > 2)
		{
			dialogID = array[2];
		}
		else
		{
			dialogID = string.Empty;
		}
		if (updateData.judgeDialogEvent(dialogID) == flag && dialogID != string.Empty)
		{
			if (isStageEnd() == flag)
			{
				openDialog(dialogID, "stageEnd");
			}
			else
			{
				openDialog(dialogID, "dialogEventDone");
			}
		}
		else if (isStageEnd() == flag)
		{
			yield return StartCoroutine(updateToDatabase(nowStage, stage.areas[nowArea].phpArea, nowGrid + 1));
			StartCoroutine(CallUI.instance.removeCharacterUI());
			CallUI.instance.removeAdevertureUI();
			Application.LoadLevel("World Map");
		}
		else
		{
			PlayerPrefs.DeleteKey(showMapClearKey);
			openUI();
		}
	}

	/// <summary>
	/// Like dialogFightEvent, except judgeDialogEvent is not consulted, so a non-empty dialog id is
	/// shown every time.
	/// </summary>
	public virtual void cycleDialogFightEvent()
	{
		bool flag = true;
		string[] array = null;
		string dialogID = null;
		if (isStageEnd() == flag)
		{
			array = stage.bossDialog.Split(new char[1] { '@' });
		}
		else
		{
			array = stage.areas[nowArea].eventValue[nowGrid].Split(new char[1] { '@' });
		}
		dialogID = array[0];
		if (dialogID != string.Empty)
		{
			openDialog(dialogID, "cycleDialogEndToFight");
		}
		else
		{
			StartCoroutine(cycleDialogEndToFight(string.Empty));
		}
	}

	public virtual IEnumerator cycleDialogEndToFight(string dialogID)
	{
		// A cycle dialog is shown every time, so it is not recorded.
		yield return StartCoroutine(dialogEndToFight(string.Empty));
	}

	/// <summary>
	/// Closes a cycle fight with the grid's third field as an optional dialog. There is no
	/// stage-end branch here, and the parameter is always read from the grid.
	/// </summary>
	public virtual void cycleFightEndToDialog()
	{
		string[] array = null;
		string dialogID = null;
		GuiOnOff = false;
		eventDone = false;
		array = stage.areas[nowArea].eventValue[nowGrid].Split(new char[1] { '@' });
		if (array.Length > 2)
		{
			dialogID = array[2];
		}
		else
		{
			dialogID = string.Empty;
		}
		if (dialogID != string.Empty)
		{
			openDialog(dialogID, "cycleDialogEventDone");
		}
		else
		{
			openUI();
		}
	}

	public virtual void cycleDialogEventDone()
	{
		openUI();
		Object.Destroy(GameObject.Find("Dialog"));
	}

	public virtual bool isStageEnd()
	{
		return stageFinish;
	}

	/// <summary>
	/// Callback for the closing boss dialog: it records the dialog, removes the Dialog object and
	/// the character and adventure UI, and leaves for the World Map.
	/// </summary>
	public virtual IEnumerator stageEnd(string dialogID)
	{
		yield return StartCoroutine(updateData.updateDialogRecord(dialogID, GlobalVariable.state));
		updateData.writeDialogEvent(dialogID);
		Object.Destroy(GameObject.Find("Dialog"));
		StartCoroutine(CallUI.instance.removeCharacterUI());
		CallUI.instance.removeAdevertureUI();
		Application.LoadLevel("World Map");
	}

	/// <summary>
	/// Starts four saves at once and waits until all five Done flags are true. updateEnemyCountDone
	/// is not set by any of the four coroutines started here, so the loop also waits for it.
	/// </summary>
	public virtual IEnumerator finghtingEndUpdate()
	{
		StartCoroutine(updateEqFairy());
		StartCoroutine(newMailCheck());
		StartCoroutine(updateUserInfo());
		StartCoroutine(updateAllProps());
		while (!updateEqFairyDone || (!updateEnemyCountDone || (!newMailCheckDone || (!userInfoNoReceiverDone || !updateAllPropsDone))))
		{
			yield return null;
		}
	}

	public virtual IEnumerator updateUserInfo()
	{
		userInfoNoReceiverDone = false;
		yield return StartCoroutine(updateData.UpdateUserInfoNoReceiver());
		userInfoNoReceiverDone = true;
	}

	public virtual IEnumerator updateAllProps()
	{
		updateAllPropsDone = false;
		yield return StartCoroutine(updateData.UpdateAllProps());
		updateAllPropsDone = true;
	}

	/// <summary>
	/// A reply that is empty or not an integer sets the new-mail count to 0.
	/// </summary>
	public virtual IEnumerator newMailCheck()
	{
		string message = null;
		int count = default(int);
		newMailCheckDone = false;
		yield return StartCoroutine(updateData.checkMail());
		message = updateData.serverMessage;
		if (!string.IsNullOrEmpty(message) && int.TryParse(message, out count))
		{
			GlobalVariable.newMailCount = count;
		}
		else
		{
			GlobalVariable.newMailCount = 0;
		}
		newMailCheckDone = true;
	}

	/// <summary>
	/// Saves each equipped fairy one after another. Empty and "0" slots are skipped. A mature fairy
	/// updates its "F" book entry by number; any other fairy is saved by its id.
	/// </summary>
	public virtual IEnumerator updateEqFairy()
	{
		int eqFairyIndex = default(int);
		int i = default(int);
		updateEqFairyDone = false;
		eqFairyIndex = 0;
		for (i = 0; i < GlobalVariable.player.eqElf.Length; i++)
		{
			if (string.IsNullOrEmpty(GlobalVariable.player.eqElf[i]) || !(GlobalVariable.player.eqElf[i] != "0"))
			{
				continue;
			}
			eqFairyIndex = ((Fairies)GlobalVariable.player.query(GlobalVariable.player.eqElf[i], typeof(Fairies))).index;
			if (GlobalVariable.player.fairies[eqFairyIndex].isMature())
			{
				yield return StartCoroutine(updateData.updateBookData("F" + GlobalVariable.player.fairies[eqFairyIndex].nr));
			}
			else
			{
				yield return StartCoroutine(updateData.UpdateFairy(GlobalVariable.player.eqElf[i]));
			}
		}
		updateEqFairyDone = true;
	}

	/// <summary>
	/// Saves the area as finished (nowGrid + 1), adds the stage number to the comma-separated clear
	/// list if it is missing ("1,2" becomes "1,2,3"), then uploads the list.
	/// </summary>
	public virtual IEnumerator mapClear()
	{
		yield return StartCoroutine(updateData.UpdateMapProgress(nowStage, stage.areas[nowArea].phpArea, nowGrid + 1, GlobalVariable.state));
		if (!compareClear(stage.nr))
		{
			GlobalVariable.mapClear = GlobalVariable.mapClear + "," + stage.nr;
		}
		yield return StartCoroutine(updateData.mapClear(GlobalVariable.mapClear, GlobalVariable.state));
	}

	/// <summary>
	/// Compares whole entries, so stage 1 does not match "13".
	/// </summary>
	public virtual bool compareClear(int nr)
	{
		string[] array = GlobalVariable.mapClear.Split(new char[1] { ',' });
		for (int i = 0; i < array.Length; i++)
		{
			if (!(array[i] != nr.ToString()))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Reuses an existing ErrorMessage object or spawns one, sets its text, and makes its action
	/// quit the application.
	/// </summary>
	public virtual void kickPlayer()
	{
		GameObject val = null;
		Debug.Log("Kick");
		if ((bool)GameObject.Find("ErrorMessage"))
		{
			val = GameObject.Find("ErrorMessage");
		}
		else
		{
			val = (GameObject)Object.Instantiate((GameObject)Resources.Load("Prefab/Common/ErrorMessage", typeof(GameObject)));
		}
		((errorMessage)val.GetComponent<errorMessage>()).message = "此帳號已在別處登入，如有疑問請洽管理人員。";
		((errorMessage)val.GetComponent<errorMessage>()).doSomething = Application.Quit;
	}

	public virtual void backOP()
	{
		Application.LoadLevel("OP");
	}

	public virtual void Main()
	{
	}
}
