/*
 * Sends requests to the game's PHP pages as coroutines and reacts to the short reply codes that
 * come back. Each request gets the local time and the session token appended and is encrypted with
 * Triple_DES. It then goes out in the URL (UpdatePhp) or as form fields (UpdatePhpPOST). A reply
 * starting with OK or C1 ends the call, timeout refetches the server time and resends, and kick
 * hands over to kickPlayer. Other codes show the shared ErrorMessage object and resend by a
 * recursive call with errorCount raised by one, and the program quits at ten. DeleteEquip wraps
 * one such call, holding GlobalVariable.state at updateState until every retry is done.
 */
using System;
using UnityEngine;
using System.Collections;

public partial class UpdateData : MonoBehaviour {
	
	/// <summary>
	/// A coroutine factory taking an index; UpdatePhpPOST takes one as its backupFunction argument.
	/// </summary>
	public delegate IEnumerator UpdateFunction(int index);

	/// <summary>
	/// Asks armorPage to remove the record with this database id. The caller passes the state to
	/// restore, because GlobalVariable.state stays updateState until the request and all its
	/// resends have finished.
	/// </summary>
	IEnumerator DeleteEquip(string armorDatabaseID, stateType stateBuffer){
		GlobalVariable.state = updateState;
		string dataStr = null;
	
		// Only the request's own pairs go here; UpdatePhp appends the time and token itself.
		dataStr = "user_id=" + GlobalVariable.id + "&db_id=" + armorDatabaseID +"&remove=1" ;
	
		if(debugMode)	Debug.Log("[Delete Armor] : " + armorDatabaseID);
	
		yield return StartCoroutine(UpdatePhp(armorPage, dataStr));
		GlobalVariable.state = stateBuffer;
		
	}
	
	/// <summary>
	public virtual IEnumerator UpdatePhp(string phpPage, string updateData){
		// Starts the attempt counter at zero; the overload below raises it on each resend.
		yield return StartCoroutine(UpdatePhp(phpPage, updateData, 0));
	}
	
	public virtual IEnumerator UpdatePhp(string phpPage, string updateData, int errorCount){
		string requestData = null;
		string time = null;
		string token = null;
		WWW www = null;
		GameObject tmpObj = null;
		string result = null;
		// The tenth attempt ends the program instead of sending. An ErrorMessage object already in
		// the scene is reused, or one is loaded from Resources; it is destroyed after three
		// seconds and Application.Quit is called.
		if(errorCount >= 10){
			tmpObj = GameObject.Find("ErrorMessage");
			if(!tmpObj)	tmpObj = (GameObject)Instantiate(Resources.Load("Prefab/Common/ErrorMessage")); 
			tmpObj.GetComponent<errorMessage>().message = "錯誤重試已達最大次數，程式即將關閉";
			Destroy(tmpObj, 3);
			Application.Quit();
		}
		else{
			// The time and token go inside the encrypted text, so the URL is phpPage followed
			// directly by the Triple_DES output.
			time = "&time=" + GlobalVariable.localTime.ToString(dateTimeFormat);
			token = "&token=" + GlobalVariable.token;
			
			requestData = Triple_DES.EncodeFunction(updateData + time + token);

			www = new WWW(phpPage + requestData);
			// Waits one frame before waiting on the download itself.
			yield return null;
			yield return www;
			if(www.error != null)
				creatNetworkErrorMessage(GlobalVariable.state, StartCoroutine(UpdatePhp(phpPage, updateData, errorCount + 1)));
			result = null;
			result = www.text;
			
			if(debugMode)	Debug.Log(phpPage + requestData + "\n[Receive data] : " + result);
			
			// Exact matches come first: timeout, A2 and kick. Any other reply goes to the prefix
			// test in the default branch.
			switch(result){
			case "timeout":
				if(GameObject.Find("ErrorMessage"))	tmpObj = GameObject.Find("ErrorMessage");
				else	tmpObj = (GameObject)Instantiate(Resources.Load("Prefab/Common/ErrorMessage")); 
				tmpObj.GetComponent<errorMessage>().message = "連線逾時, 重新發送中";
				Destroy(tmpObj, 3);
				yield return new WaitForSeconds(3);
				// The server time is fetched again before the resend, which carries errorCount +
				// 1.
				yield return StartCoroutine(getServerTime());
				yield return StartCoroutine(UpdatePhp(phpPage, updateData, errorCount + 1));
				break;
			case "A2":
				if(GameObject.Find("ErrorMessage"))	tmpObj = GameObject.Find("ErrorMessage");
				else	tmpObj = (GameObject)Instantiate(Resources.Load("Prefab/Common/ErrorMessage")); 
				tmpObj.GetComponent<errorMessage>().message = "連線發生錯誤";
				// A2 is never resent: the message stays up for five seconds and then the
				// application quits.
				yield return new WaitForSeconds(5);
				Application.Quit();
				break;
			case "kick":
				kickPlayer();
				break;
			default:
				// Substring(0,2) needs at least two characters. A shorter reply, such as an empty
				// body, takes the else branch and is resent.
				if(result.Length >= 2){	//avoid exception
					// Only the first two characters are tested, so "OK" followed by data counts as
					// success, as does any reply starting with "C1".
					if(result.Substring(0,2) == "OK" || result.Substring(0,2) =="C1"){
						
					}
					else{
						if(GameObject.Find("ErrorMessage"))	tmpObj = GameObject.Find("ErrorMessage");
						else	tmpObj = (GameObject)Instantiate(Resources.Load("Prefab/Common/ErrorMessage")); 
						tmpObj.GetComponent<errorMessage>().message = "錯誤代碼 : " + result + ", 資料重新發送中";
						Destroy(tmpObj, 3);
						yield return new WaitForSeconds(3);
						yield return StartCoroutine(UpdatePhp(phpPage, updateData, errorCount+1));
					}
				}
				else{
					if(GameObject.Find("ErrorMessage"))	tmpObj = GameObject.Find("ErrorMessage");
					else	tmpObj = (GameObject)Instantiate(Resources.Load("Prefab/Common/ErrorMessage")); 
					tmpObj.GetComponent<errorMessage>().message = "錯誤代碼 : " + result + ", 資料重新發送中";
					Destroy(tmpObj, 3);
					yield return new WaitForSeconds(3);
					yield return StartCoroutine(UpdatePhp(phpPage, updateData, errorCount+1));
				}
				break;
			}
		
		}
	}
	
	
	IEnumerator UpdatePhpPOST(string phpPage, string updateData, UpdateFunction backupFunction){
		yield return StartCoroutine(UpdatePhpPOST(phpPage, updateData, backupFunction, 0));
		yield break;
	}
	
	/// <summary>
	/// updateData holds records separated by ';'. Each record contains "&amp;token=", and the text
	/// on either side of it is rebuilt with fresh time and token values before encryption.
	/// </summary>
	IEnumerator UpdatePhpPOST(string phpPage, string updateData, UpdateFunction backupFunction, int errorCount){
			
			string time = null;
			string token = null;
			string listNum = null;
			WWW www = null;
			WWWForm form = null;
			GameObject tmpObj = null;
			string result = null;
			string[] tmpStrArray = null;
			string[] dataBuffer = null;
			string errorResult = null;
			
			if(errorCount >= 10){
				if(GameObject.Find("ErrorMessage"))	tmpObj = GameObject.Find("ErrorMessage");
				else	tmpObj = (GameObject)Instantiate(Resources.Load("Prefab/Common/ErrorMessage")); 
				tmpObj.GetComponent<errorMessage>().message = "錯誤重試已達最大次數，程式即將關閉";
				Destroy(tmpObj, 3);
				Application.Quit();
			}
			else{
				time = "&time=" + GlobalVariable.localTime.ToString(dateTimeFormat);
				token = "&token=" + GlobalVariable.token;
				
				
				form = new WWWForm();
				
				tmpStrArray = updateData.Split(';');	//split each item;
				for(int i = 0; i < tmpStrArray.Length; ++i){
					dataBuffer = tmpStrArray[i].Split(new string[]{"&token="}, StringSplitOptions.None);
					// Each record appends its own number to listNum, so records 1, 2 and 3 get
					// "1", "12" and "123".
					listNum = !string.IsNullOrEmpty(listNum) ? listNum + (i + 1).ToString() : (i + 1).ToString();
					// Field names are the zero-based record index. For the record "a=1&token=x",
					// the encrypted value is "a=1" + time + token + listNum + ";x" + time + token.
					form.AddField (i.ToString(), Triple_DES.EncodeFunction(dataBuffer[0] + time + token + listNum + 
						";" + dataBuffer[1] + time + token));
				}
				
				// Passing a form makes WWW send a POST to phpPage without a query string.
				www = new WWW(phpPage, form);
				yield return www;
				
				result = null;
				result = www.text;
				
				if(debugMode)	Debug.Log("[Receive data] : " + result);
				
				// There is no A2 case here, so an A2 reply falls to the default branch and is
				// resent like other error codes.
				switch(result){
				case "timeout":
					if(GameObject.Find("ErrorMessage"))	tmpObj = GameObject.Find("ErrorMessage");
					else	tmpObj = (GameObject)Instantiate(Resources.Load("Prefab/Common/ErrorMessage")); 
					tmpObj.GetComponent<errorMessage>().message = "連線逾時, 重新發送中";
					Destroy(tmpObj, 3);
					yield return new WaitForSeconds(3);
					yield return StartCoroutine(getServerTime());
					yield return StartCoroutine(UpdatePhpPOST(phpPage, updateData, backupFunction, errorCount + 1));
					break;
					
				case "kick":
					kickPlayer();
					break;
			
				default:
					if(result.Length >= 2){
						if(result.Substring(0,2) == "OK" || result.Substring(0,2) == "C1"){
						}
						else{
							errorResult = null;
							if(GameObject.Find("ErrorMessage"))	tmpObj = GameObject.Find("ErrorMessage");
							else	tmpObj = (GameObject)Instantiate(Resources.Load("Prefab/Common/ErrorMessage")); 
							tmpObj.GetComponent<errorMessage>().message = "錯誤代碼 : " + result + ", 資料重新發送中";
							// A3 is the only code with its own rule: after more than five
							// attempts, the message is destroyed after one second and the
							// application quits.
							errorResult = result.Substring(0,2);
							switch(errorResult){
							case "A3": 
								if(errorCount > 5){
									Destroy(tmpObj, 1);
									Application.Quit();
								}
								break;
							}
							Destroy(tmpObj, 3);
							yield return new WaitForSeconds(3);
							yield return StartCoroutine(UpdatePhpPOST(phpPage, updateData, backupFunction, errorCount + 1));
						}
						break;
					}
					else{//high possibility of server maintance
						if(GameObject.Find("ErrorMessage"))	tmpObj = GameObject.Find("ErrorMessage");
						else	tmpObj = (GameObject)Instantiate(Resources.Load("Prefab/Common/ErrorMessage")); 
						tmpObj.GetComponent<errorMessage>().message = "錯誤代碼 : " + result + ", 資料重新發送中";
						Destroy(tmpObj, 3);
						yield return new WaitForSeconds(3);
						yield return StartCoroutine(UpdatePhpPOST(phpPage, updateData, backupFunction, errorCount + 1));
						break;
					}
					
				}
		}
		
	}
	
}
