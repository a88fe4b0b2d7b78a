/*
 * Sends this game's server requests for mail checks, enemy health, map-clear rewards, news, staff,
 * banners, egg draws, memory-book opens, dialog records, tasks and player data. Each method is a
 * coroutine the caller should yield on. It builds a query string from GlobalVariable.id or the
 * login fields and hands it to UpdatePhp or UpdatePhpWithResult. After UpdatePhpWithResult
 * finishes, the reply is read from the shared serverMessage field. Methods taking a stateBuffer
 * hold GlobalVariable.state at updateState while the request runs, then set it to the given state.
 */
using UnityEngine;
using System;
using Boo.Lang;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 向DataBase更新伺服器
/// 1.執行動作時呼叫
/// 3.每次Call動作，會建立PHP連結，通常需要等待伺服器回應，需寫yield return StartCoroutine_Auto()
/// 3.1 PHP連結可更改網址，需傳入GET後方為入參數
/// 3.1.1 各動作情境-檢查新郵件、遊戲角色資訊、取得任務、領取任務獎勵、most good、抽抽樂、精靈蛋（光）、精靈蛋（金）、送禮物、打開回憶書、對話記錄
/// 3.2 伺服器會檢查入參，若合法，回傳訊息，反之則回傳error（不同error訊息, e.g.  A1: password error, A2: not find id ...）
/// 3.3 讀取訊息將錯誤訊息顯示於畫面、或處理讀取結果
/// </summary>
[System.Serializable]
public partial class UpdateData : MonoBehaviour {

	/// <summary>
	/// check new mail periodically
	/// </summary>
	/// <returns>The new mail.</returns>
	public IEnumerator actionCheckMail () {
		string postoffice = "user_id="+GlobalVariable.id;
		if(debugMode) Debug.Log ("[Check Mail]");
		// Reads the reply from serverMessage after the request ends. Only an empty reply, "A1" and
		// "A2" are logged here; any other reply gets no handling in this method.
		yield return StartCoroutine_Auto(UpdatePhpWithResult(checkMailPage, postoffice));
		string data = serverMessage;
		if(data == string.Empty){
			if(debugMode) Debug.Log("new mail check message is null");
		}
		else if(data == "A1"){
			if(debugMode) Debug.Log("A1 Error");
		}
		else if(data == "A2"){
			if(debugMode) Debug.Log("A2 Error");
		}
	}
	
	/// <summary>
	/// 取得敵方血量
	/// </summary>
	/// <returns>The count.</returns>
	/// <param name="enemy">Enemy.</param>
	/// <param name="stateBuffer">State buffer.</param>
	public IEnumerator enemyCount(string enemy, stateType stateBuffer){
		// Sets updateState for the duration of the request, then restores stateBuffer, like the
		// other state-taking methods below.
		GlobalVariable.state = updateState;
		if (debugMode) Debug.Log ("[Enemy Count] : "+stateBuffer);
		yield return StartCoroutine_Auto(enemyCount(enemy));
		GlobalVariable.state = stateBuffer;
	}

	/// <summary>
	/// 取得敵方血量
	/// </summary>
	/// <returns>The count.</returns>
	/// <param name="enemy">Enemy.</param>
	public IEnumerator enemyCount(string enemy){
		string enemyCountPath = "user_id="+GlobalVariable.id+"&e_id="+enemy;
		yield return StartCoroutine_Auto(UpdatePhp(enemyCountPage, enemyCountPath));
	}

	/// <summary>
	/// 送出最終領魔王獎勵
	/// </summary>
	/// <returns>The data.</returns>
	/// <param name="clear">Clear.</param>
	/// <param name="stateBuffer">State buffer.</param>
	public IEnumerator SaveMapClear(string clear, stateType stateBuffer){
		GlobalVariable.state = updateState;
		string baseSessionInfo = null;
		string baseSessionEncode = null;
		WWW www = null;
		
		// Unlike the other requests, this one sends the login name and password rather than
		// user_id, along with the clear value.
		baseSessionInfo = "login="+GlobalVariable.user_id+"&passwd="+GlobalVariable.password+"&map_clear="+clear;
		if(debugMode) Debug.Log ("[Map Clear] : "+stateBuffer);
		// Logs even when debugMode is off, in addition to the debug-only line above.
		Debug.Log ("[Map Clear] : "+stateBuffer);
		yield return StartCoroutine_Auto(UpdatePhp(savePage,baseSessionInfo));
		
		GlobalVariable.state = stateBuffer;
	}
	
	/// <summary>
	/// get backend web page news
	/// </summary>
	/// <returns>The news.</returns>
	public IEnumerator actionGetNews(stateType stateBuffer){
		GlobalVariable.state = updateState;
		if(debugMode) Debug.Log("[Get News] : "+stateBuffer);
		// Sends an empty query, so the news page gets no user parameters. getStaffList and
		// getBanner below do the same.
		yield return StartCoroutine_Auto(UpdatePhpWithResult(newsPage, string.Empty));
		GlobalVariable.state = stateBuffer;
	}
	
	/// <summary>
	/// get backend web page staff
	/// </summary>
	public IEnumerator getStaffList(stateType stateBuffer){
		GlobalVariable.state = updateState;
		if(debugMode) Debug.Log("[Get Staff] : "+stateBuffer);
		yield return StartCoroutine_Auto(UpdatePhpWithResult(staffPage, string.Empty));
		GlobalVariable.state = stateBuffer;
	}

	/// <summary>
	/// get head page banner image
	/// </summary>
	public IEnumerator getBanner(){
		// Leaves GlobalVariable.state untouched, unlike the news and staff requests.
		if(debugMode) Debug.Log("[Get Banner]");
		yield return StartCoroutine_Auto(UpdatePhpWithResult(bannerPage, string.Empty));
	}

	public IEnumerator getCachapon(string cachaponType, int count, stateType stateBuffer){
		GlobalVariable.state = updateState;
		string cachaponPath = null;
		int type = default(int);
		string payType = null;
		string cachaponTypeSwitch = cachaponType;
		// Maps the draw name to the server's type and pay fields. An unrecognised name leaves type
		// at 0 and payType null, which concatenates as "type=0" and an empty "pay=".
		if(cachaponTypeSwitch == "SliverEgg") {
			type = 1;
			payType = "egg";
		}
		else if(cachaponTypeSwitch == "GoldenEgg") {
			type = 3;
			payType = "egg";
		}
		else if(cachaponTypeSwitch == "ChargeEgg") {
			type = 2;
			payType = "coin";
		}
		else Debug.Log("no the type, "+cachaponType);
		// Example: GoldenEgg with count 3 builds "user_id=<id>&type=3&num=3&pay=egg".
		cachaponPath = "user_id="+GlobalVariable.id+"&type="+type+"&num="+count+"&pay="+payType;
		yield return StartCoroutine_Auto(UpdatePhpWithResult(cachaponPage, cachaponPath));
		GlobalVariable.state = stateBuffer;
	}

	public IEnumerator cachaponSliver(int count, stateType stateBuffer){
		GlobalVariable.state = updateState;
		if(debugMode) Debug.Log("[Cachapon Sliver], Count : "+count);
		// Limits a draw to 0 through 10, so 15 becomes 10 and -2 becomes 0.
		count = Mathf.Clamp(count, 0, 10);
		// Passes the current state, which is already updateState, so state stays updateState until
		// this wrapper restores stateBuffer.
		yield return StartCoroutine_Auto(getCachapon("SliverEgg", count, GlobalVariable.state));
		GlobalVariable.state = stateBuffer;
	}

	public IEnumerator cachaponGolden(int count, stateType stateBuffer){
		GlobalVariable.state = updateState;
		if(debugMode) Debug.Log("[Cachapon Golden], Count : "+count);
		count = Mathf.Clamp(count, 0, 10);
		yield return StartCoroutine_Auto(getCachapon("GoldenEgg", count, GlobalVariable.state));
		GlobalVariable.state = stateBuffer;
	}

	public IEnumerator cachaponCharge(int count, stateType stateBuffer){
		GlobalVariable.state = updateState;
		if(debugMode) Debug.Log("[Cachapon Charge], Count : "+count);
		count = Mathf.Clamp(count, 0, 10);
		yield return StartCoroutine_Auto(getCachapon("ChargeEgg", count, GlobalVariable.state));
		GlobalVariable.state = stateBuffer;
	}

	public IEnumerator sendBookOpenData(string data){
		string bookOpenInfo = null;

		bookOpenInfo = "user_id="+GlobalVariable.id+"&open_id="+data;
		if(debugMode) Debug.Log("[Update Book Data]");
		// Uses UpdatePhp, which waits for the request; no reply is read and the state is not
		// changed.
		yield return StartCoroutine_Auto(UpdatePhp(openBookPage, bookOpenInfo));
	}

	public IEnumerator sendScript(string dialogID, stateType stateBuffer){
		GlobalVariable.state = updateState;
		string scriptInfo = null;
		
		scriptInfo = "user_id="+GlobalVariable.id+"&script="+dialogID;
		if(debugMode) Debug.Log("[Update Dialog Record] : "+stateBuffer);
		yield return StartCoroutine_Auto(UpdatePhp(dialogRecordPage, scriptInfo));
		GlobalVariable.state = stateBuffer;
	}
	
	public IEnumerator getTaskData(){
		string taskInfo = null;
		string messageDecode = null;
		
		taskInfo = "user_id="+GlobalVariable.id;
		if(debugMode) Debug.Log("[Get Task]");
		yield return StartCoroutine_Auto(UpdatePhpWithResult(taskPage, taskInfo));
		// Replaces serverMessage with the Triple_DES-decoded text, so later readers of the field
		// see the decoded task data, not the raw reply.
		messageDecode = Triple_DES.DecodeFunction(serverMessage);
		serverMessage = messageDecode;
		if(debugMode) Debug.Log("[Task] "+serverMessage);
	}
	
	public IEnumerator completeTask(string taskID){
		string taskCompleteInfo = null;
		string result = null;
		
		taskCompleteInfo = "user_id="+GlobalVariable.id+"&quest_id="+taskID;
		if(debugMode) Debug.Log("[Complete Task]");
		yield return StartCoroutine_Auto(UpdatePhpWithResult(taskCompletePage, taskCompleteInfo));
		result = serverMessage;
		// "OK" needs no action. "NG" shows "no such task", "EXIST" shows "task already completed",
		// and any other reply is shown as the error text itself.
		if(result == "OK") {
		}
		else if(result == "NG")
			createErrorMessage("無此任務");
		else if(result == "EXIST")
			createErrorMessage("此任務已完成過了");
		else createErrorMessage(serverMessage);
		if(debugMode) Debug.Log("[Task Result] "+serverMessage);
	}

	public IEnumerator getPlayerData(stateType status){
		GlobalVariable.state = updateState;
		WWW www = default(WWW);
		// This local serverMessage hides the class field, so the reply handled here is never
		// written to the shared field.
		string serverMessage = null;
		string resultDecode = null;
		string errorCheck = null;
		// The whole query, with id, formatted local time and token, goes through
		// Triple_DES.EncodeFunction. It is then appended directly to playerDataPage.
		string baseSessionInfo = Triple_DES.EncodeFunction("user_id="+GlobalVariable.id+"&time="+GlobalVariable.localTime.ToString(dateTimeFormat)+"&token="+GlobalVariable.token);
		if(debugMode) Debug.Log("[Refresh Player Data] : "+status);
		
		www = new WWW(playerDataPage+baseSessionInfo);
		yield return www;
		serverMessage = www.text;
		if(debugMode) Debug.Log("[Player Data] "+serverMessage);
		
		errorCheck = serverMessage;
		if(errorCheck == "kick")
			kickPlayer();
		else{
			// Takes the first two characters only when the reply has at least two, so a shorter
			// reply is compared whole instead of making Substring throw.
			errorCheck = serverMessage.Length >= 2 ? serverMessage.Substring(0,2) : serverMessage;
			if(errorCheck == "A2"){
				Debug.Log("未傳入user_id");
				backOP();
			}
			else{
				resultDecode = Triple_DES.DecodeFunction(serverMessage);
				serverMessage = resultDecode;
				load(serverMessage);
			}
		}
		// These five data requests run in sequence after every outcome above, including "kick" and
		// "A2". GlobalVariable.state is restored only after all of them finish.
		yield return StartCoroutine_Auto(getBackpackData());
		yield return StartCoroutine_Auto(getFairyData());
		yield return StartCoroutine_Auto(getRingData());
		yield return StartCoroutine_Auto(getArmorData());
		yield return StartCoroutine_Auto(getRecordData());
		
		GlobalVariable.state = status;
	}
}
