/*
 * Sends player and mailbox data to server pages through Unity WWW coroutines and reacts to the
 * replies. UpdatePhpPOST posts an encoded payload as a form and splits the reply on commas. For
 * each code it either resends after refreshing server time or passes the code's index to a handler
 * from the caller, and "kick" calls kickPlayer. UpdatePhpNoStateSet and UpdatePhpWithResult append
 * the encoded payload to the URL and store the reply in serverMessage, which readMailBox then
 * decodes. Most wrappers set GlobalVariable.state to updateState while their request runs and
 * restore the passed state afterwards, so callers must wait for the coroutine to finish.
 */
using UnityEngine;
using System.Collections;

public partial class UpdateData : UnityEngine.MonoBehaviour {
	/// <summary>
	/// Each timeout restarts the whole coroutine with block + 1; block is not otherwise read here.
	/// </summary>
	public IEnumerator UpdatePhpPOST(string phpPage, string updateData, System.Func<int, object> errorType, int block) {
		if (debugMode)
			UnityEngine.Debug.Log ("Start Time : " + UnityEngine.Time.time);
		string tempString = null;
		string sendArrayData = null;
		WWW updater = null;
		var myForm = new WWWForm();
		GameObject errorObject = null;
		string[] errorCode = null;
		string[] sendData = null;
		string cutMark = "?str=";
		// Removes every "?str=" so the payload travels only in the form field; for example
		// "page.php?str=" becomes "page.php".
		phpPage = phpPage.Replace (cutMark, string.Empty);
		tempString = Triple_DES.EncodeFunction (updateData);
		myForm.AddField("str", tempString);
		myForm.AddField("time", GlobalVariable.localTime.ToString(dateTimeFormat));
		if (debugMode)
			UnityEngine.Debug.Log(phpPage);
		updater = new WWW(phpPage, myForm);
		// Yielding the WWW suspends the coroutine until the request finishes, so updater.text
		// holds the full reply afterwards.
		yield return updater;
		sendArrayData = updater.text;
		if (debugMode)
			UnityEngine.Debug.Log ("Receive data : " + sendArrayData);
		// Each comma-separated entry is one code, handled in order; a reply of "OK1,timeout" gives
		// two entries.
		errorCode = sendArrayData.Split(new char[]{','});
		sendData = updateData.Split(new char[]{';'});
		//資料回傳錯誤處理
		for(int i=0; i < errorCode.Length; i++){
			var currentErrorCode = errorCode[i];
			switch(currentErrorCode){
				// Waits the same 3 seconds the warning lives, requests server time, then re-runs
				// the whole POST with the same data; afterwards the loop continues with the old
				// reply's remaining codes.
				case "timeout":
				//重新發送
				if(GameObject.Find("ErrorMessage"))
					errorObject = GameObject.Find("ErrorMessage");	//警語
				else
					errorObject = UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Prefab/Common/ErrorMessage", typeof(GameObject))) as GameObject;
				// The warning reuses an existing ErrorMessage object or instantiates the prefab,
				// and Destroy with delay 3 removes it when the wait ends.
				errorObject.GetComponent<errorMessage>().message = "連線逾時, 重新發送中";
				UnityEngine.Object.Destroy(errorObject, 3);
				yield return new WaitForSeconds(3);
				yield return StartCoroutine(this.getServerTime());
				yield return StartCoroutine(UpdatePhpPOST(phpPage, updateData, errorType, block + 1));
				break;
				
				// kickPlayer runs, and the loop still goes on to any later codes.
				case "kick":
				kickPlayer();
				break;
			
				default:
				// The length check keeps Substring(0, 2) from throwing. Codes starting with "OK"
				// or "C1", such as "OK12", count as success. Anything else, including
				// one-character codes like "E", shows the code and is handed to errorType.
				if(errorCode[i].Length >= 2){					
					if(errorCode[i].Substring(0, 2) == "OK" || errorCode[i].Substring(0, 2) == "C1"){
						//正常不處理
					}
					else{
						//重新發送
						if(GameObject.Find("ErrorMessage"))
							errorObject = GameObject.Find("ErrorMessage");	//警語
						else
							errorObject = UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Prefab/Common/ErrorMessage", typeof(GameObject))) as GameObject;
						errorObject.GetComponent<errorMessage>().message = "錯誤代碼 : " + errorCode[i] + ", 資料重新發送中";
						UnityEngine.Object.Destroy(errorObject, 3);
						yield return new WaitForSeconds(3);
						// errorType receives i, the code's position in the reply, not the code
						// text. Its returned object is yielded, so a returned coroutine or
						// YieldInstruction makes this loop wait for it.
						yield return errorType(i);
					}
				}
				else{
					//重新發送
					if(GameObject.Find("ErrorMessage"))
						errorObject = GameObject.Find("ErrorMessage");	//警語
					else
						errorObject = UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Prefab/Common/ErrorMessage", typeof(GameObject))) as GameObject;
					errorObject.GetComponent<errorMessage>().message = "錯誤代碼 : " + errorCode[i] + ", 資料重新發送中";
					UnityEngine.Object.Destroy(errorObject, 3);
					yield return new WaitForSeconds(3);
					yield return errorType(i);
				}
				break;
			}
		}
		if (debugMode)
			UnityEngine.Debug.Log ("End Time : " + UnityEngine.Time.time);
	}
	
	//update data no error
	public IEnumerator UpdatePhpNoStateSet(string phpPage, string updateData){
		string tempString = null;
		WWW updater = null;
		string sendArrayData = null;
		
		// The payload, time and token are encoded together and appended to phpPage with no
		// separator. Empty data sends the bare page, which getServerTime relies on.
		if(!string.IsNullOrEmpty(updateData))
			tempString = Triple_DES.EncodeFunction(updateData + "&time=" + GlobalVariable.localTime.ToString(dateTimeFormat) + "&token=" + GlobalVariable.token);
		else
			tempString = string.Empty;
		if (debugMode)
			UnityEngine.Debug.Log(phpPage + tempString);
		
		updater = new WWW(phpPage + tempString);
		yield return updater;
		
		// A network error shows a message for the current state but does not stop the method; the
		// reply text is still read below.
		if(updater.error != null)
			creatNetworkErrorMessage(GlobalVariable.state);
		if(updater.isDone){
			this.serverMessage = updater.text;
			if (debugMode)
				UnityEngine.Debug.Log ("Receive data : " + this.serverMessage);
			sendArrayData = this.serverMessage;
			// Only the exact reply "kick" triggers action; any other text stays in serverMessage
			// for callers.
			switch(sendArrayData){
				case "kick":
				kickPlayer();
				break;
				default:
				break;
			}
		}
		
		yield return null;
	}
	
	//get server time
	public IEnumerator getServerTime(){
		if (debugMode)
			UnityEngine.Debug.Log ("[Get Server Time] " + GlobalVariable.state);
		// The time reply ends up in serverMessage, as set by UpdatePhpNoStateSet.
		yield return StartCoroutine(UpdatePhpNoStateSet(timePageAndroid, string.Empty));
	}	
	
	public IEnumerator UpdatePhpWithResult(string phpPage, string updateData){
		string tempString = null;
		WWW updater = null;
		
		// Unlike UpdatePhpNoStateSet, no token is added. The time is sent only when data is
		// non-empty, because the empty branch drops tempString.
		tempString = "&time=" + GlobalVariable.localTime.ToString(dateTimeFormat);
		
		if(!string.IsNullOrEmpty(updateData))
			tempString = Triple_DES.EncodeFunction(updateData + tempString);
		else
			tempString = string.Empty;
		if (debugMode)
			UnityEngine.Debug.Log (phpPage + tempString);
		updater = new WWW(phpPage + tempString);
		yield return updater;
		if(updater.error != null)
			creatNetworkErrorMessage(GlobalVariable.state);
		if(updater.isDone){
			this.serverMessage = updater.text;
			if (debugMode)
				UnityEngine.Debug.Log ("Receive data : " + this.serverMessage);
		}
		
		yield break;
	}
	
	//update adventure action
	public IEnumerator AdventureActionUpdate(int map, string area, int block, stateType stateBuffer){
		GlobalVariable.state = this.updateState;
		if(debugMode)
			Debug.Log ("Adventure Action Update");
		
		// The two updates run one after the other. The map update receives updateState because
		// state was just set to it.
		yield return StartCoroutine(UpdateUserInfoNoReceiver());
		yield return StartCoroutine(UpdateMapProgressNoReceiver(map, area, block, GlobalVariable.state));
		
		GlobalVariable.state = stateBuffer;
	}
	
	//read mailbox
	public IEnumerator readMailBox(stateType stateBuffer){
		GlobalVariable.state = this.updateState;
		string updateString = null;
		updateString = "user_id=" + GlobalVariable.id;
		if (debugMode)
			UnityEngine.Debug.Log ("[Get Mail Box] : " + stateBuffer);
		yield return StartCoroutine(UpdatePhpWithResult(mailBoxPage, updateString));
		// serverMessage is replaced by its decoded form, so readers must wait for this coroutine
		// to finish.
		this.serverMessage = Triple_DES.DecodeFunction(this.serverMessage);
		if (debugMode)
			UnityEngine.Debug.Log ("[Mail Box] " + this.serverMessage);
		
		GlobalVariable.state = stateBuffer;
	}
	
	//set read mail date
	public IEnumerator setReadMailDate(string dbID, stateType stateBuffer){
		GlobalVariable.state = this.updateState;
		string updateString = null;
		updateString = "user_id=" + GlobalVariable.id + "&item_id=" + dbID;
		if (debugMode)
			UnityEngine.Debug.Log ("[Set Read Mail Date] : " + stateBuffer);
		// Sends the same user_id and item_id query as getMailGift; only the page differs.
		yield return StartCoroutine(UpdatePhp(mailBoxPage, updateString));
		
		GlobalVariable.state = stateBuffer;
	}
	
	//get mail gift
	public IEnumerator getMailGift(string dbID, stateType stateBuffer){
		GlobalVariable.state = this.updateState;
		string updateString = null;
		updateString = "user_id=" + GlobalVariable.id + "&item_id=" + dbID;
		if (debugMode)
			UnityEngine.Debug.Log ("[Get Mail Gift] : " + stateBuffer);
		yield return StartCoroutine(UpdatePhp(getMailPage, updateString));
		
		GlobalVariable.state = stateBuffer;
	}	
	
	//delete mail
	public IEnumerator deleteMail(string dbID, stateType stateBuffer){
		GlobalVariable.state = this.updateState;
		string updateString = null;
		// This page takes the mail's key as "id", not "item_id".
		updateString = "user_id=" + GlobalVariable.id + "&id=" + dbID;
		if (debugMode)
			UnityEngine.Debug.Log ("[Delete Mail] : " + stateBuffer);
		yield return StartCoroutine(UpdatePhp(deleteMailPage, updateString));
		
		GlobalVariable.state = stateBuffer;
	}
	
	//delete multi mail
	public IEnumerator deleteMultiMail(string[] mailID){
		var updateString = string.Empty;
		if(debugMode)
			UnityEngine.Debug.Log ("[Delete Multi Mails]");
		// Builds one ';'-joined entry per mail, matching the ';' split in UpdatePhpPOST; IDs 5 and
		// 9 give "user_id=…&id=5&token=…;user_id=…&id=9&token=…". An empty array leaves the string
		// empty. Unlike the other wrappers, this one does not change GlobalVariable.state.
		for(var i = 0; i < mailID.Length; i++){
			if(i == 0)
				updateString += "user_id=" + GlobalVariable.id + "&id=" + mailID[i] + "&token=" + GlobalVariable.token;
			else
				updateString += ";" + "user_id=" + GlobalVariable.id + "&id=" + mailID[i] + "&token=" + GlobalVariable.token;
		}		
		yield return StartCoroutine(UpdatePhpPOST(deleteMailPage, updateString, UpdateFairy));
	}
	
	//new mail
	public IEnumerator newMail(MailBox newMail, stateType stateBuffer){
		GlobalVariable.state = this.updateState;
		string updateString = null;
		// The mail type is sent as getMailTypeValue(), and the other fields are concatenated as
		// they stand.
		updateString = "user_id=" + GlobalVariable.id + "&type=" + newMail.getMailTypeValue() + "&title=" + newMail.title + 
		"&content=" + newMail.content + "&attachment=" + newMail.attachment + "&count=" + newMail.count;
		if (debugMode)
			UnityEngine.Debug.Log ("[New Mail] : " + stateBuffer);
		yield return StartCoroutine(UpdatePhp(newMailPage, updateString));
		
		GlobalVariable.state = stateBuffer;
	}
	
	//new mail (for 冒險島 p bot)
	public IEnumerator newMailMegaP(MailBox newMail, stateType stateBuffer){
		GlobalVariable.state = this.updateState;
		string updateString = null;
		// Reuses the mail's title and content as the "mega-p" and "sn" values, posting to the same
		// newMailPage as newMail.
		updateString = "user_id=" + GlobalVariable.id + "&type=" + newMail.getMailTypeValue() + "&mega-p=" + newMail.title + "&sn=" + newMail.content;
		if (debugMode)
			UnityEngine.Debug.Log ("[New Mail For MegaP] : " + stateBuffer);
		yield return StartCoroutine(UpdatePhp(newMailPage, updateString));
		
		GlobalVariable.state = stateBuffer;
	}
}
