/*
 * Runs a query for each of the props, fairy, armor, ring and dialog-record pages: each
 * Query…Routine starts Query with one page and its wrapped setter, and QueryStart performs one
 * request for such a pair. It sends the encrypted user id, time and token, then branches on the
 * reply. A network error calls networkError and stops; "timeout" shows a notice, waits three
 * seconds, calls getServerTime and starts Query again with the same page and setting. "kick" calls
 * kickPlayer, and anything else is decrypted and passed to setting.
 */
using UnityEngine;
using System.Collections;
using System;

public partial class UpdateData : MonoBehaviour
{
	System.Collections.Generic.IEnumerator<UnityEngine.Coroutine> QueryPropsRoutine (UpdateData self_)
	{
		yield return self_.StartCoroutine_Auto (
			self_.Query (self_.propsPage, CompilerGenerated.SettingAdapter.Adapt (new CompilerGenerated.MetaSetting (self_.backpackSetting))));
	}
	
	System.Collections.Generic.IEnumerator<UnityEngine.Coroutine> QueryFairyRoutine (UpdateData self_)
	{
		yield return self_.StartCoroutine_Auto (
			self_.Query (self_.fairyPage, CompilerGenerated.SettingAdapter.Adapt (new CompilerGenerated.MetaSetting (self_.fairySetting))));
	}
	
	System.Collections.Generic.IEnumerator<UnityEngine.Coroutine> QueryArmorRoutine (UpdateData self_)
	{
		yield return self_.StartCoroutine_Auto (
			self_.Query (self_.armorPage, CompilerGenerated.SettingAdapter.Adapt (new CompilerGenerated.MetaSetting (self_.armorSetting))));
	}
	
	System.Collections.Generic.IEnumerator<UnityEngine.Coroutine> QueryRingRoutine (UpdateData self_)
	{
		yield return self_.StartCoroutine_Auto (
			self_.Query (self_.ringPage, CompilerGenerated.SettingAdapter.Adapt (new CompilerGenerated.MetaSetting (self_.ringSetting))));
	}
	
	System.Collections.Generic.IEnumerator<UnityEngine.Coroutine> QueryDialogRecordRoutine (UpdateData self_)
	{
		yield return self_.StartCoroutine_Auto (
			self_.Query (self_.dialogRecordPage, CompilerGenerated.SettingAdapter.Adapt (new CompilerGenerated.MetaSetting (self_.recordSetting))));
	}
	
	System.Collections.Generic.IEnumerator<object> QueryStart (string webPage, CompilerGenerated.MetaRoutine setting, UpdateData self_)
	{
		string engStr = null;
		
		string mes = null;
		
		string time = null;
		
		WWW w = null;
		
		string times = null;
		
		string tokenText = null;
		
		GameObject obj = null;
		
		times = ("&time=" + GlobalVariable.localTime.ToString (self_.dateTimeFormat));
		
		tokenText = ("&token=" + GlobalVariable.token);
		
		engStr = Triple_DES.EncodeFunction (("user_id=" + GlobalVariable.id) + times + tokenText);
		
		// The encrypted text is appended to webPage as is, with no separator, so webPage must
		// already end where the data belongs.
		w = (new WWW (webPage + engStr));
		
		yield return w;
		
		if (w.isDone == true) {
			if (!(string.IsNullOrEmpty (w.error))) {
				UnityEngine.Debug.Log ("網路傳輸發生錯誤");
				
				self_.networkError ();
				
				yield break;
			}
			
			mes = w.text;
		}
		
		// The switch tests the raw reply, which is still encrypted, so "timeout" and "kick" are
		// matched as plain words before any decoding.
		time = mes;
		
		switch (time) {
		case "timeout":
			
			if (GameObject.Find ("ErrorMessage")) {
				obj = GameObject.Find("ErrorMessage");
			} else {
				obj = ((GameObject)UnityEngine.Object.Instantiate (((GameObject)UnityEngine.Resources.Load ("Prefab/Common/ErrorMessage", typeof(GameObject)))));
			}
			
			(obj.GetComponent<errorMessage>()).message = "連線逾時, 重新發送中";
			
			// The box is destroyed after 3 seconds, the same span as the wait below, so it
			// disappears as the resend starts.
			UnityEngine.Object.Destroy ((obj), (float)(3));
			
			yield return new WaitForSeconds (3);
			
			yield return self_.StartCoroutine_Auto (
				self_.getServerTime ());
			
			yield return self_.StartCoroutine_Auto (
				self_.Query (webPage, setting.Invoke));
			
			break;
		case "kick":
			
			self_.kickPlayer ();
			
			break;
		default:	//succeed
			
			mes = Triple_DES.DecodeFunction (mes);
			
			yield return setting (mes);
			
			break;
		}
		
	}
	
}
