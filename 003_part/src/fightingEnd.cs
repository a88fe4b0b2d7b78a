/*
 * Runs the wrap-up after a battle: Update polls the Battle_IO component each frame and starts
 * fightingEndToDo the first time its output flag is set. That coroutine copies player data and
 * backpack from the battle, awards items, marks death or counts the kill, updates money, and
 * switches the map scene's background, camera, light and audio back on. Depending on whether the
 * stage has ended and on the event at the current grid, it saves progress through UpdateData and
 * hands control to Map or recoverMapGUI, then returns the game to map state. The updateMapDone and
 * updateMapClearDone flags let the parallel save coroutines report completion.
 */
using UnityEngine;

// 戰鬥結束Script
[System.Serializable]
[RequireComponent(typeof(recoverMapGUI))]
[RequireComponent(typeof(UpdateData))]
public class fightingEnd : MonoBehaviour
{
	private Battle_IO data;             // 讀取戰鬥資料
	private UpdateData update;          // 更新資料
	private Map map;                    // 導入地圖場景Script

	/// <summary>
	/// Guards fightingEndToDo so it starts only once, even though set_Output can stay true over
	/// many frames.
	/// </summary>
	private bool oneTime = true;        // 只跑一次? 

	public bool bossFlag;               // 斷定BOSS

	public string enemy;                // 紀錄遭遇對象
	public bool updateMapDone;          // 檢測"更新地圖是否完成"
	public bool updateMapClearDone;     // 檢測"更新地圖是否破關"
	public bool updateMoneyDone;        // 檢測"更新金幣是否完成"

	// 初始化
	public virtual void Start()
	{
		data = gameObject.GetComponent("Battle_IO") as Battle_IO;
		update = gameObject.GetComponent("UpdateData") as UpdateData;
		map = (Map)FindObjectOfType(typeof(Map));
	}

	// 不段偵測是否在戰鬥動作
	public virtual void Update()
	{
		if (!data) return;

		if (data.set_Output == true && oneTime == true) {
			oneTime = false;
			StartCoroutine(fightingEndToDo());
		}
	}

	// 戰鬥結束之後做的事
	public virtual System.Collections.IEnumerator fightingEndToDo()
	{
		GameObject nowLoading = null;
		// An indicator already in the scene is reused, and the prefab is loaded only when none is
		// found.
		nowLoading = GameObject.Find("Little NowLoading");

		if (!nowLoading) {
			nowLoading = Instantiate(Resources.Load("Prefab/Common/Little NowLoading", typeof(GameObject))) as GameObject;
		}

		// Instantiate adds a (Clone) suffix, so the rename lets a Find by this name match the
		// object again.
		nowLoading.name = "Little NowLoading";

		// 獲得隨機磚頭獎勵、從戰鬥取得玩家資訊
		GlobalVariable.player.setDataFromBattleEndInfo(data.GetBattleInfo_Player());

		GlobalVariable.player.backpack = data.GetBackpack();

		yield return StartCoroutine(getItem(data.GetItemNumber()));                 // 執行並等待 - 取得獎勵道具

		// Player data was copied from the battle first, so this test reads the HP left at the end
		// of the fight.
		if (GlobalVariable.player.getHp() <= 0) {                                   // HP <= 0 則角色死亡
			GlobalVariable.player.setDeath();
		}
		else {
			yield return StartCoroutine(updateEnemyCount());                        // 執行並等待 - 更新擊敗敵人計數器
		}

		// Started without waiting, so the map's own settlement runs alongside the money update.
		StartCoroutine(map.finghtingEndUpdate());                                   // 執行地圖結算事項

		yield return StartCoroutine(UpdateMoney());                                 // 執行並等待 - 更新金幣

		GlobalVariable.isFighting = false;                                          // 設定為非戰鬥模式

		// The map's background, camera, light and audio are switched back on before any dialog or
		// GUI that follows.
		openMapUI();                                                                // 開啟地圖場景GUI

		// At stage end, the two save coroutines run in parallel and the object is destroyed only
		// after both flags are set; with HP at 0 they are never started, and Map saves the stage.
		if (map.isStageEnd() == true) {                                             // 地圖中斷
			if (GlobalVariable.player.getHp() > 0) {
				StartCoroutine(updateMap());                                        // 執行更新地圖
				StartCoroutine(updateMapClear());                                   // 執行更新地圖是否破關
				yield return StartCoroutine(map.fightEndToDialog());
				while (updateMapDone != true || updateMapClearDone != true) {
					yield return null;
				}
			}
			GameObject.Destroy(gameObject);
		}
		// 地图还未中断，开始判断当前事件
		else {
			// 取得目前格子的事件
			int tempEvent = map.stage.areas[map.nowArea].@event[map.nowGrid];
			// Events on this list only bring the map GUI back through recoverMapGUI, which also
			// destroys this object.
			if (tempEvent == (int)eventType.PLOT || tempEvent == (int)eventType.NPC || tempEvent == (int)eventType.NPC1 ||
				tempEvent == (int)eventType.KNIGHT || tempEvent == (int)eventType.WIZARD || tempEvent == (int)eventType.MAGICIAN ||
				tempEvent == (int)eventType.ITEM || tempEvent == (int)eventType.CHEST || tempEvent == (int)eventType.PLANT ||
				tempEvent == (int)eventType.TREE || tempEvent == (int)eventType.MISSION || tempEvent == (int)eventType.FAIRY)
			{
				// 非强制回城事件
				(gameObject.GetComponent(typeof(recoverMapGUI)) as recoverMapGUI).characterArise();
			}
			// 戰鬥事件
			else if (tempEvent == (int)eventType.FIGHT) {
				if (GlobalVariable.player.getHp() > 0) {
					yield return StartCoroutine(map.fightEndToDialog());
				}
				GameObject.Destroy(gameObject);
			} else if (tempEvent == (int)eventType.CYCLE_FIGHT) {
				if (GlobalVariable.player.getHp() > 0) {
					map.cycleFightEndToDialog();
				}
				GameObject.Destroy(gameObject);
			} else {
				// For any other event type nothing is destroyed here; only the state reset and
				// loading cleanup below run.
				Debug.Log("no the type");  
			}
		}

		GlobalVariable.state = stateType.MAP;                       // 回到地圖模式

		GameObject.Destroy(nowLoading);                          // 刪除正在載入物件
	}

    // 開啟地圖GUI
	public virtual void openMapUI()
	{
		// Each named object must exist, since GameObject.Find returns null otherwise and the
		// member access would throw.
		GameObject.Find("BackGround").renderer.enabled = true;
		GameObject.Find("Main Camera").camera.enabled = true;
		GameObject.Find("Directional light").light.enabled = true;
		GameObject.Find("Map").GetComponent<AudioSource>().enabled = true;
	}

    // 更新地圖結局解除 system.Collections.IEnumerator
	public virtual System.Collections.IEnumerator updateMapClear()
	{
		updateMapClearDone = false;

		int mapNr = GameObject.Find("Map").GetComponent<Map>().stage.nr;        // 找到地圖編號

		// 進行比較
		if (!compareClear(mapNr)) {
			// Appending keeps the comma list that compareClear reads: "1,3" becomes "1,3,5" for
			// map 5, and an empty list becomes ",5", whose empty first entry never matches.
			GlobalVariable.mapClear += "," + mapNr;
			PlayerPrefs.SetInt("Map Clear", mapNr);                             // the world map shows the clear once
		}

		yield return StartCoroutine(update.mapClear(GlobalVariable.mapClear, GlobalVariable.state));
		
		updateMapClearDone = true;
	}

	public virtual bool compareClear(int nr)
    {
		// Matching is by whole entries, so with mapClear "1,13" maps 1 and 13 match but map 3 does
		// not.
		string[] clearStage = GlobalVariable.mapClear.Split(new char[] {","[0]});       // 給予逗點當作字串分配符號

        for (int i = 0; i < clearStage.Length; i++) {
			if (clearStage[i] == nr.ToString()) {
                return true;
            }
        }

        return false;
    }

	// 更新地圖 system.Collections.IEnumerator
	public virtual System.Collections.IEnumerator updateMap()
	{
		Map map = null;
		updateMapDone = false;

		map = GameObject.Find("Map").GetComponent<Map>();       // 找到地圖

		yield return StartCoroutine(update.UpdateMapProgress(map.nowStage,                      // 執行並等待 - 更新進度
															map.stage.areas[map.nowArea].phpArea,
															map.nowGrid + 1, GlobalVariable.state));

		updateMapDone = true;
	}

	// 更新金幣 system.Collections.IEnumerator
	public virtual System.Collections.IEnumerator UpdateMoney()
	{
		updateMoneyDone = false;
		yield return StartCoroutine(update.UpdateMoney());
		updateMoneyDone = true;
	}

	// 即將推出
	public virtual void backOp()
	{
		Instantiate(Resources.Load("Prefab/Coming Soon", typeof(GameObject)));
	}

	// 回到城鎮
	public virtual void backTown()
	{
		Application.LoadLevel("Town");
	}

	// 更新擊敗敵人計數器 system.Collections.IEnumerator
	public virtual System.Collections.IEnumerator updateEnemyCount()
	{
		Map map = null;
		map = (Map)FindObjectOfType(typeof(Map)) as Map;                    // 找到地圖

		if (map.enemyCount.ContainsKey(map.enemyInfo)) {
			// A known enemy is incremented by one, while a new one starts at encounter + 1, for
			// example 3 when encounter is 2.
			map.enemyCount[map.enemyInfo] = map.enemyCount[map.enemyInfo] + 1;
		}
		else {
            map.enemyCount.Add(map.enemyInfo, map.encounter + 1);
        }

		yield return StartCoroutine(update.enemyCount(map.enemyInfo));	 
	}

	// 取得道具 system.Collections.IEnumerator
	public virtual System.Collections.IEnumerator getItem(string item)
	{
		int index;
		MailBox message;
		char slashCut;                      // 獲取到某些道具的取得訊息

		yield return StartCoroutine(update.getItem(item));                  // 執行並等待 - 更新取得道具
	}
}
