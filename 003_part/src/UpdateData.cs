/*
 * Sends the player's game data to the game server through Unity WWW requests run as coroutines.
 * Each upload builds a query string from GlobalVariable and GlobalVariable.player. The user-info
 * and map uploads encode and send that string themselves and branch on the reply text; the rest
 * hand it to UpdatePhp along with one of the endpoint fields. Most public coroutines take a
 * stateType: they put updateState into GlobalVariable.state while the request runs and restore the
 * given state afterwards, so nested calls pass the current state through. Callers run them with
 * StartCoroutine and either wait on them or poll the Done flags.
 */
using UnityEngine;
using System.Collections;
[System.Serializable]
public partial class UpdateData : MonoBehaviour {
	/// <summary>
	/// Each endpoint is the server domain plus a script name. Those ending in "?str=" expect the
	/// payload appended directly after them, as UpdateUserInfo does with savePage.
	/// </summary>
	private string savePage = GlobalVariable.serverDomainName + "save.php?str=";
	private string mapProgressPage = GlobalVariable.serverDomainName + "map_step.php?str=";
	private string propsPage = GlobalVariable.serverDomainName + "item_pack.php?str=";
	private string fairyPage = GlobalVariable.serverDomainName + "fairy_libary.php?str=";
	private string deleteFairyPage = GlobalVariable.serverDomainName + "fairy_remove.php?str=";
	private string ringPage = GlobalVariable.serverDomainName + "ring_pack.php?str=";
	private string armorPage = GlobalVariable.serverDomainName + "eq_pack.php?str=";
	private string moneyPage = GlobalVariable.serverDomainName + "set_money.php?str=";
	private string cashPage = GlobalVariable.serverDomainName + "set_coin.php?str=";
	private string clearPage = GlobalVariable.serverDomainName + "ff_clear.php?str=";
	/// <summary>
	/// The time and banner pages take no str payload, and the news and staff pages select a table
	/// through their query instead.
	/// </summary>
	private string timePageAndroid = GlobalVariable.serverDomainName + "web/time-an.php";
	private string timePageIOS = GlobalVariable.serverDomainName + "web/time-ios.php";
	private string mailBoxPage = GlobalVariable.serverDomainName + "mail_box.php?str=";
	private string getMailPage = GlobalVariable.serverDomainName + "get_mail.php?str=";
	private string deleteMailPage = GlobalVariable.serverDomainName + "mail_del.php?str=";
	private string checkMailPage = GlobalVariable.serverDomainName + "check_mail.php?str=";
	private string enemyCountPage = GlobalVariable.serverDomainName + "battle_count.php?str=";
	private string newMailPage = GlobalVariable.serverDomainName + "insert_mail.php?str=";
	private string newsPage = GlobalVariable.serverDomainName + "define.php?table=mobile_news";
	private string staffPage = GlobalVariable.serverDomainName + "define.php?table=staff_list";
	private string loadingPage = GlobalVariable.serverDomainName + "login.php?str=";
	private string bannerPage = GlobalVariable.serverDomainName + "banner.php";
	private string cachaponPage = GlobalVariable.serverDomainName + "set_gacha.php?str=";
	private string openBookPage = GlobalVariable.serverDomainName + "update_open.php?str=";
	private string dialogRecordPage = GlobalVariable.serverDomainName + "script_log.php?str=";
	private string taskPage = GlobalVariable.serverDomainName + "quest.php?str=";
	private string taskCompletePage = GlobalVariable.serverDomainName + "quest_clear.php?str=";
	private string playerDataPage = GlobalVariable.serverDomainName + "user_data.php?str=";
	/// <summary>
	/// Set true only after UpdateUserInfo gets a success reply, and cleared only in Start, so a
	/// polling caller keeps seeing true after the first success.
	/// </summary>
	public bool UpdateUserDone;
	public bool UpdateMapProgressDone;
	public string serverMessage;
	public bool getDataDone; 
	/// <summary>
	/// Format of the time field sent with user and map uploads: four-digit year, month, day and a
	/// 24-hour clock.
	/// </summary>
	string dateTimeFormat = "yyyy/MM/dd HH:mm:ss";
	/// <summary>
	/// Value held in GlobalVariable.state while a request is in flight. Each caller-supplied
	/// stateBuffer replaces it once the request finishes.
	/// </summary>
	stateType updateState = stateType.newList;
	/// <summary>
	/// When true, requests log their payload and the server reply.
	/// </summary>
	private bool debugMode;


	/// <summary>
	/// Clears both completion flags so callers polling them start from false.
	/// </summary>
	public virtual void Start(){
		UpdateUserDone = false;
		UpdateMapProgressDone = false;
	}


	// ---------
	/*
	 * Update user 
	 */
	public virtual IEnumerator UpdateUserInfo(stateType stateBuffer) {
		// Uses a fixed text as the coinMessage, which is eventually sent as the msg value of the
		// cash update.
		yield return StartCoroutine(this.UpdateUserInfo(stateBuffer, "Update User Data"));
	}


	// ---------
	/*
	 * Update user with message
	 */
	public virtual IEnumerator UpdateUserInfo(stateType stateBuffer, string coinMessage) { 
		GlobalVariable.state = updateState;
		// get player data string
		string updateData;
		string sendMessage;
		string getMessage; 
		WWW savePhp;
		GameObject obj;
		
		// The time and token pairs are appended last, after the player info string.
		// getPlayerInfoStr is concatenated directly, so it must supply its own "&key=value" pairs.
		string time = "&time=" + GlobalVariable.localTime.ToString(dateTimeFormat);
		string token = "&token=" + GlobalVariable.token;
		updateData = "login=" + GlobalVariable.user_id + "&passwd=" + GlobalVariable.password + GlobalVariable.player.getPlayerInfoStr() + 
							  time + token;
		// This trace leaves out the password and token.
		if(debugMode) Debug.Log("[user]Update data : login=" + GlobalVariable.user_id + GlobalVariable.player.getPlayerInfoStr() + time);
		
		// The whole query string is encoded and becomes the str value on savePage.
		sendMessage = Triple_DES.EncodeFunction(updateData);
		if(debugMode) Debug.Log("[user]userData sendMessage : " + sendMessage);
		
		savePhp = new WWW(savePage + sendMessage);
		yield return savePhp;
		if(savePhp.error != null)
			this.creatNetworkErrorMessage(GlobalVariable.state);
		getMessage = savePhp.text;
		if(debugMode) Debug.Log("[user]Receive data : " + getMessage);
		
        // The reply text decides the next step. Full success triggers the money and cash uploads;
        // other codes lead to quitting, resending or kicking the player.
        switch(getMessage) {
            case "OK":
				// Money is uploaded before cash. UpdateCash is given GlobalVariable.state, which
				// is still updateState here, so it restores updateState and the final line of this
				// method applies stateBuffer.
				yield return StartCoroutine(this.UpdateMoney());
				yield return StartCoroutine(this.UpdateCash(GlobalVariable.state, coinMessage));
				UpdateUserDone = true;
                if(debugMode) {
                	Debug.Log("Update Data Done.");
                	Debug.Log("user : " + getMessage); 
                }
                break;
            // "A2" shows an error, waits five seconds and then closes the application.
            case "A2":
				// Reuses an ErrorMessage object already in the scene, so repeated errors do not
				// stack copies.
				if(GameObject.Find("ErrorMessage"))                	
					obj = GameObject.Find("ErrorMessage");
				else
                	obj = Instantiate(Resources.Load("Prefab/Common/ErrorMessage", typeof(GameObject))) as GameObject;
				obj.GetComponent<errorMessage>().message = "連線發生錯誤";
				yield return new WaitForSeconds(5f);
				Application.Quit();
                break;
			// "timeout" shows a notice, calls getServerTime and then resends through the
			// two-argument overload. The default message replaces coinMessage on that resend.
			case "timeout":
				if(GameObject.Find("ErrorMessage"))                	
					obj = GameObject.Find("ErrorMessage");
				else
                	obj = Instantiate(Resources.Load("Prefab/Common/ErrorMessage", typeof(GameObject))) as GameObject;
				obj.GetComponent<errorMessage>().message = "連線逾時, 重新發送中";
				// The notice is destroyed after three seconds, matching the wait that follows.
				Destroy(obj, 3);
				yield return new WaitForSeconds(3f);
				yield return StartCoroutine(this.getServerTime());
				// The resend receives updateState as its stateBuffer, so the restore after this
				// switch is what returns the caller's state.
				yield return StartCoroutine(this.UpdateUserInfo(GlobalVariable.state));
				break;
            case "kick":
				this.kickPlayer();
                break;                
            default:
				// The length check keeps Substring from throwing on replies shorter than two
				// characters. A reply such as "OK1" counts as success, exactly like "OK".
				if(getMessage.Length >= 2 && getMessage.Substring(0, 2) == "OK") {
					yield return StartCoroutine(this.UpdateMoney());
					yield return StartCoroutine(this.UpdateCash(GlobalVariable.state, coinMessage));
					UpdateUserDone = true;
	                if(debugMode) {
	                	Debug.Log("Update Data Done.");
	                	Debug.Log("user : " + getMessage); 
	                }
				}
				else {
					if(GameObject.Find("ErrorMessage"))                	
						obj = GameObject.Find("ErrorMessage");
					else
                    	obj = Instantiate(Resources.Load("Prefab/Common/ErrorMessage", typeof(GameObject))) as GameObject;
                    // Any other reply is shown as an error code, and after three seconds the same
                    // upload is sent again.
                    obj.GetComponent<errorMessage>().message = "錯誤代碼 : " + getMessage + ", 資料重新發送中";
					Destroy(obj, 3);
					yield return new WaitForSeconds(3f);
					yield return StartCoroutine(this.UpdateUserInfo(GlobalVariable.state));
					} 
                break;
		}
		// Runs after every branch except the "A2" branch, which quits during its wait.
		GlobalVariable.state = stateBuffer;
	}


	/// <summary>
	/// Sends login, password and player info through UpdatePhp without the time or token fields. It
	/// leaves GlobalVariable.state untouched and sets no flag.
	/// </summary>
	public virtual IEnumerator UpdateUserInfoNoReceiver() {
		string updateData;
		string sendMessage;
		WWW savePhp;
		updateData = "login=" + GlobalVariable.user_id + "&passwd=" + GlobalVariable.password + GlobalVariable.player.getPlayerInfoStr();
		if(debugMode) Debug.Log("[Update UserInfo No Receiver]");
		yield return StartCoroutine(this.UpdatePhp(savePage, updateData));
	}


	// ---------
	/*
	 * Update map
	 */
	public virtual IEnumerator UpdateMapProgress(int map, string area, int block, stateType stateBuffer) {
		GlobalVariable.state = updateState;
		string updateData;
		string sendMessage;
		string getMessage; 
		WWW mapProgressPhp;
		GameObject obj;		
		string time = "&time=" + GlobalVariable.localTime.ToString(dateTimeFormat);
		string token = "&token=" + GlobalVariable.token;
		// Identifies the player by GlobalVariable.id rather than the login used for user info. The
		// map, area and block values go in as given.
		updateData =  "user_id=" + GlobalVariable.id + "&map=" + map + 
					  "&area=" + area + "&block=" + block + time + token;
		if(debugMode) Debug.Log("[Map]Update data : user_id=" + GlobalVariable.id + "&map=" + map + "&area=" + area + "&block=" + block + time);
		
		sendMessage = Triple_DES.EncodeFunction(updateData);
		if(debugMode) Debug.Log("[Map]map sendMessage : " + sendMessage);
		
		mapProgressPhp = new WWW(mapProgressPage + sendMessage);
		yield return mapProgressPhp;
		if(mapProgressPhp.error != null)
			this.creatNetworkErrorMessage(GlobalVariable.state);
		getMessage = mapProgressPhp.text;
		if(debugMode) Debug.Log("[Map]Receive data : " + getMessage);
		// Unlike user info, success here triggers no follow-up uploads; it only sets
		// UpdateMapProgressDone.
		switch(getMessage) {
            case "OK":
				UpdateMapProgressDone = true;
                break;
            case "A2":
				if(GameObject.Find("ErrorMessage"))                	
					obj = GameObject.Find("ErrorMessage");
				else
                	obj = Instantiate(Resources.Load("Prefab/Common/ErrorMessage", typeof(GameObject))) as GameObject;
				obj.GetComponent<errorMessage>().message = "連線發生錯誤";
				yield return new WaitForSeconds(5f);
				Application.Quit();
                break;
			// "A4" and "A5" are accepted as completion, the same as "OK".
			case "A4":
				UpdateMapProgressDone = true;
				break;
			case "A5":
				UpdateMapProgressDone = true;
				break;
            case "kick":
				this.kickPlayer();
                break;                
            default:
				if(getMessage.Length >= 2 && getMessage.Substring(0, 2) == "OK") {
					UpdateMapProgressDone = true;
				}
				else {
					if(GameObject.Find("ErrorMessage"))                	
						obj = GameObject.Find("ErrorMessage");
					else
                    	obj = Instantiate(Resources.Load("Prefab/Common/ErrorMessage", typeof(GameObject))) as GameObject;
					obj.GetComponent<errorMessage>().message = "錯誤代碼 : " + getMessage + ", 資料重新發送中";
					Destroy(obj, 3);
					yield return new WaitForSeconds(3f);
					// Resends the same map, area and block with updateState as the buffer, leaving
					// the outer restore to apply stateBuffer.
					yield return StartCoroutine(this.UpdateMapProgress(map, area, block, GlobalVariable.state));
					} 
                break;
		}
		GlobalVariable.state = stateBuffer;
	}


	/// <summary>
	/// Sends the map step through UpdatePhp without the time and token fields and without checking
	/// the reply.
	/// </summary>
	public virtual IEnumerator UpdateMapProgressNoReceiver(int map, string area, int block, stateType stateBuffer) { 
		GlobalVariable.state = updateState;
		string updateData;
		string sendMessage;
		WWW mapProgressPhp;		
		updateData =  "user_id=" + GlobalVariable.id + "&map=" + map + 
					  "&area=" + area + "&block=" + block;
		if(debugMode) Debug.Log("[Update Map Progress No Receiver] : " + stateBuffer);
		yield return StartCoroutine(this.UpdatePhp(mapProgressPage, updateData));
		GlobalVariable.state = stateBuffer;
	}	


	// ---------
	/*
	 * Update props 
	 */
	public virtual IEnumerator UpdateProps(int index) {
		// Sends the item number and count of one backpack slot. The index must be a valid backpack
		// slot.
		string updateData;
		updateData =  "user_id=" + GlobalVariable.id + "&item_id=" + GlobalVariable.player.backpack[index].nr + 
					  "&count=" + GlobalVariable.player.backpack[index].getCount();
		yield return StartCoroutine(this.UpdatePhp(propsPage, updateData));
	}


	/// <summary>
	/// Wraps the single-slot upload in the usual state swap.
	/// </summary>
	public virtual IEnumerator UpdateProps(int index, stateType stateBuffer) { 
		GlobalVariable.state = updateState;
		if(debugMode) Debug.Log("[Update Prop] : " + index + ", " + stateBuffer);
		yield return StartCoroutine(this.UpdateProps(index));
		GlobalVariable.state = stateBuffer;
	}


	public virtual IEnumerator UpdateAllProps(stateType stateBuffer) { 
		GlobalVariable.state = updateState;
		if(debugMode) Debug.Log("[Update All Props] : " + stateBuffer);
		yield return StartCoroutine(this.UpdateAllProps());
		GlobalVariable.state = stateBuffer;
	}


	public virtual IEnumerator UpdateAllProps() {
		// First pass: one request per slot, skipping empty slots and slots whose count is zero.
		for(int i = 0; i < Player.totalBackpack; i++) {
			if(!GlobalVariable.player.backpack[i].isEmpty() && GlobalVariable.player.backpack[i].getCount() != 0) {
				yield return StartCoroutine(this.UpdateProps(i));
			}
		}


		// Second pass: one combined request for every non-empty slot, including slots with a count
		// of zero. The first slot supplies the user_id, item_id and count pairs; each later slot
		// adds "$nr~count". For slots holding (5, 3) and (7, 1) the result is
		// "user_id=ID&item_id=5&count=3$7~1".
		string updateData="";
		for(int i=0;i<Player.totalBackpack;++i){
			if(!GlobalVariable.player.backpack[i].isEmpty()){
				if(updateData == ""){
					updateData = "user_id=" + GlobalVariable.id + 
								 "&item_id=" + GlobalVariable.player.backpack[i].nr + 
								 "&count=" + GlobalVariable.player.backpack[i].getCount();
					if(debugMode) Debug.Log("add the data into update data!! i = "+i);
				}else{
					updateData += "$" + GlobalVariable.player.backpack[i].nr + 
								 "~" + GlobalVariable.player.backpack[i].getCount();
				}
			}
		}
		if(debugMode) Debug.Log("updatePropsData : " + updateData);
		// The combined request is skipped when no slot holds an item.
		if(updateData != ""){
			yield return StartCoroutine(this.UpdatePhp(propsPage, updateData));
		}


			
	}




	public virtual string AddProps(){
		return null;
	}


	// ---------
	/*
	 * Update fairies
	 */
	public virtual IEnumerator UpdateFairy(int index) {
		string updateData;
		// getFairyInfoStr(index) supplies the fairy's pairs, which are appended straight after
		// user_id.
		updateData =  "user_id=" + GlobalVariable.id + 
					   GlobalVariable.player.getFairyInfoStr(index);
		if(debugMode) Debug.Log(updateData);
		yield return StartCoroutine(this.UpdatePhp(fairyPage, updateData));
	}


	public virtual IEnumerator UpdateFairy(int index, stateType stateBuffer) {
		GlobalVariable.state = updateState;
		if(debugMode) Debug.Log("[Update Fairy] : " + stateBuffer);
		yield return StartCoroutine(this.UpdateFairy(index));
		GlobalVariable.state = stateBuffer;
	}


	public virtual IEnumerator UpdateFairy(string databaseID, stateType stateBuffer) {
		GlobalVariable.state = updateState;
		if(debugMode) Debug.Log("[Update Fairy With DatabaseID] : " + stateBuffer);
		yield return StartCoroutine(this.UpdateFairy(databaseID));
		GlobalVariable.state = stateBuffer;
	}


	public virtual IEnumerator UpdateFairy(string databaseID) {
		// Looks up the fairy by database ID and uploads it by its index. The ID must resolve to a
		// Fairies held by the player, because the result's index is read without a check.
		yield return StartCoroutine(this.UpdateFairy((GlobalVariable.player.query(databaseID, typeof(Fairies)) as Fairies).index));
	}


	public virtual IEnumerator UpdateAllFairy(stateType stateBuffer) { 
		GlobalVariable.state = updateState;
		for(int i = 0; i < Player.totalFairy; i++) {
			// Slots equal to Fairies.nullFairy are skipped. GlobalVariable.state reads
			// resetFairyState while each fairy uploads and returns to stateBuffer after the loop.
			if(!GlobalVariable.player.fairies[i].Equals(Fairies.nullFairy)) {
				GlobalVariable.state = stateType.resetFairyState;
				yield return StartCoroutine(this.UpdateFairy(i));
			}
		}
		GlobalVariable.state = stateBuffer;
	}


	public virtual string AddFairy(){
		return null;
	}


	// ---------
	/*
	 * Delete fairies
	 */
	public virtual IEnumerator DeleteFairy(string fairyDatabaseID, int fairyNr, stateType stateBuffer) {
		GlobalVariable.state = updateState;
		string updateData;
		// Sends both the database ID and the fairy number to the removal endpoint.
		updateData =  "user_id=" + GlobalVariable.id +
					  "&db_id=" + fairyDatabaseID + 
					  "&fairy_id=" + fairyNr;
		if(debugMode) Debug.Log("[Delete Fairy] : " + fairyDatabaseID);
		yield return StartCoroutine(this.UpdatePhp(deleteFairyPage, updateData));
		GlobalVariable.state = stateBuffer;
	}


	// ---------
	/*
	 * Update rings 
	 */
	public virtual IEnumerator UpdateRing(int index) {
		string updateData = null;
		// A databaseIdentifier of "0" makes the request leave out db_id. Any other value is sent
		// as db_id together with the ring number and level.
		if(GlobalVariable.player.rings[index].databaseIdentifier == "0") {
			updateData = "user_id=" + GlobalVariable.id + "&ring_id=" + GlobalVariable.player.rings[index].nr +
						 "&lv=" + GlobalVariable.player.rings[index].level;
			if(debugMode) Debug.Log("Add new one");
		}
		else {
			updateData = "user_id=" + GlobalVariable.id +
						 "&db_id=" + GlobalVariable.player.rings[index].databaseIdentifier +
						 "&ring_id=" + GlobalVariable.player.rings[index].nr +
						 "&lv=" + GlobalVariable.player.rings[index].level;
			if(debugMode) Debug.Log("Update old one");
		}
		
		yield return StartCoroutine(this.UpdatePhp(ringPage, updateData));
	}


	public virtual IEnumerator UpdateRing(int index, stateType stateBuffer) {
		GlobalVariable.state = updateState;
		if(debugMode) Debug.Log("[Update Ring] : " + index);
		yield return StartCoroutine(this.UpdateRing(index));
		GlobalVariable.state = stateBuffer;
	}


	public virtual IEnumerator UpdateAllRings(stateType stateBuffer) {
		GlobalVariable.state = updateState;
		// Uploads every non-empty ring slot in order, holding resetRingState while each request
		// runs.
		for(int i = 0; i < Player.totalRing; i++) {
			if(!GlobalVariable.player.rings[i].isEmpty()) {
				GlobalVariable.state = stateType.resetRingState;
				yield return StartCoroutine(this.UpdateRing(i));
			}
		}
		GlobalVariable.state = stateBuffer;
	}


	public virtual string AddRing(){
		return null;
	}


	/// <summary>
	/// Removal goes to the same ringPage endpoint as updates and is told apart by remove=1.
	/// </summary>
	public virtual IEnumerator DeleteRing(string ringDatabaseID, stateType stateBuffer) {
		GlobalVariable.state = updateState;
		string updateData;
		updateData =  "user_id=" + GlobalVariable.id +
					  "&db_id=" + ringDatabaseID +
					  "&remove=1";
		if(debugMode) Debug.Log("[Delete Ring] : " + ringDatabaseID);
		yield return StartCoroutine(this.UpdatePhp(ringPage, updateData));
		GlobalVariable.state = stateBuffer;
	}


	// ---------
	/*
	 * Update armors 
	 */
	public virtual IEnumerator UpdateArmor(int index) {
		string updateData = null;
		// Follows the same db_id rule as UpdateRing, but sends eq_id to armorPage.
		if(GlobalVariable.player.armors[index].databaseIdentifier == "0") {
			updateData = "user_id=" + GlobalVariable.id + "&eq_id=" + GlobalVariable.player.armors[index].nr +
						 "&lv=" + GlobalVariable.player.armors[index].level;
			if(debugMode) Debug.Log("Add new one");
		}
		else {
			updateData = "user_id=" + GlobalVariable.id + 
						 "&db_id=" + GlobalVariable.player.armors[index].databaseIdentifier +
						 "&eq_id=" + GlobalVariable.player.armors[index].nr +
						 "&lv=" + GlobalVariable.player.armors[index].level;
			if(debugMode) Debug.Log("Update old one");
		}
		yield return StartCoroutine(this.UpdatePhp(armorPage, updateData));
		
	}


	public virtual IEnumerator UpdateArmor(int index, stateType stateBuffer) {
		GlobalVariable.state = updateState;
		if(debugMode) Debug.Log("[Update Armor] : " + index);
		yield return StartCoroutine(this.UpdateArmor(index));
		GlobalVariable.state = stateBuffer;
	}


	public virtual IEnumerator UpdateAllArmors(stateType stateBuffer) {
		GlobalVariable.state = updateState;
		if(debugMode) Debug.Log("[Update All Armors] : " + stateBuffer);
		// With no armor entries the state is restored before yield break, since the restore at the
		// end would be skipped.
		if(GlobalVariable.player.armors.Length == 0) {
			GlobalVariable.state = stateBuffer;
			yield break;
		}
		// The loop runs to Player.totalArmor, so a non-empty armors array must have at least that
		// many entries.
		for(int i = 0; i < Player.totalArmor; i++) {
			if(!GlobalVariable.player.armors[i].isEmpty()) {
				GlobalVariable.state = stateType.resetArmorState;
				yield return StartCoroutine(this.UpdateArmor(i));
			}
		}
		// After every armor upload, getArmorData runs before the state is restored.
		yield return StartCoroutine(this.getArmorData());
		GlobalVariable.state = stateBuffer;
	}


	public virtual string AddArmor(){
		return null;
	}


	/// <summary>
	/// Like DeleteRing, this marks removal with remove=1, but on armorPage.
	/// </summary>
	public virtual IEnumerator DeleteArmor(string armorDatabaseID, stateType stateBuffer) {
		GlobalVariable.state = updateState;
		string updateData;
		updateData =  "user_id=" + GlobalVariable.id +
					  "&db_id=" + armorDatabaseID +
					  "&remove=1";
		if(debugMode) Debug.Log("[Delete Armor] : " + armorDatabaseID);
		yield return StartCoroutine(this.UpdatePhp(armorPage, updateData));
		GlobalVariable.state = stateBuffer;
	}


	// ---------
	/*
	 * Update money
	 */
	public virtual IEnumerator UpdateMoney() {
		string updateData;
		// getMoneyInfoStr supplies the money pairs, which are appended after user_id.
		updateData =  "user_id=" + GlobalVariable.id + GlobalVariable.player.getMoneyInfoStr();
		if(debugMode) Debug.Log("[Update Money]");
		yield return StartCoroutine(this.UpdatePhp(moneyPage, updateData));
		// Once the request finishes, the player's current money is copied into the money buffer.
		GlobalVariable.player.setMoneyBuffer(GlobalVariable.player.getMoney());
	}


	// ---------
	/*
	 * Update cash
	 */
	public virtual IEnumerator UpdateCash(stateType stateBuffer, string message) { 
		GlobalVariable.state = updateState;
		string updateData;
		// The caller's message is appended as the msg value after the cash pairs from
		// getCashInfoStr.
		updateData =  "user_id=" + GlobalVariable.id + GlobalVariable.player.getCashInfoStr() + "&msg=" + message;
		if(debugMode) Debug.Log("[Update Cash] : " + stateBuffer);
		yield return StartCoroutine(this.UpdatePhp(cashPage, updateData));
		// Once the request finishes, the current cash is copied into the cash buffer, and then the
		// state is restored.
		GlobalVariable.player.setCashBuffer(GlobalVariable.player.getCash());
		GlobalVariable.state = stateBuffer;
	}
}
