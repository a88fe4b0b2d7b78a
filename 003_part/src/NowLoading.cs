/*
 * Runs the data refresh behind the loading screen. mapUpdate first waits until the child
 * NowLoadingTransitions has finished sliding in and UpdateData is present. It then runs the
 * UpdateData coroutines one after another, each finishing before the next starts: user info, map
 * progress, all props, then each equipped fairy. destroySelf removes the loading object.
 */
using System;
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(UpdateData))]
[Serializable]
public class NowLoading : MonoBehaviour
{
	private NowLoadingTransitions backgroundControl = default(NowLoadingTransitions);
	private UpdateData update = default(UpdateData);
	
	public virtual void Start()
	{
		gameObject.name = "NowLoading";
	}
	
	public virtual IEnumerator mapUpdate(int nowMap, string nowAreaStr, int nowGrid)
	{
		backgroundControl = GetComponentInChildren<NowLoadingTransitions>();
		update = this.gameObject.GetComponent("UpdateData") as UpdateData;
		while (!backgroundControl.flag) yield return null;
		while (!update) yield return null;
		
		yield return StartCoroutine(update.UpdateUserInfo(GlobalVariable.state));
		yield return StartCoroutine(update.UpdateMapProgress(nowMap, nowAreaStr, nowGrid, GlobalVariable.state));
		yield return StartCoroutine(update.UpdateAllProps(GlobalVariable.state));
		
		for (int i = 0; i < 3; i++)
		{
			// A fairy slot is refreshed only when its id is not null, empty or "0".
			if (!string.IsNullOrEmpty(GlobalVariable.player.eqElf[i]) && GlobalVariable.player.eqElf[i] != "0")
				yield return StartCoroutine(update.UpdateFairy(GlobalVariable.player.eqElf[i], GlobalVariable.state));
		}
		
		yield return null;
	}
	
	public virtual void destroySelf()
	{
		Destroy(gameObject);
	}
}
