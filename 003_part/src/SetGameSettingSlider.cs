/*
 * Binds a volume slider to a saved setting chosen by type, which is "bgm" or "sound". Start reads
 * the saved value, defaulting to 1, gives the bounds to the child Volume_Adjuster and places its
 * marker to match. Update turns the marker's x back into a value from 0 to 1. On any change it
 * saves that value to PlayerPrefs and applies it to the scene's audio sources.
 */
using System;
using UnityEngine;

[Serializable]
public class SetGameSettingSlider : MonoBehaviour
{
	public string type = default(string);
	private float boundLeft = -22.5f; //設定值的左邊界
	private float boundRight = 22.5f; //設定值的右邊界
	private float volume = default(float); //設定值
	private float volumeBuffer = default(float); //設定值之緩衝器
	
	private Volume_Adjuster volumeAdjuster = default(Volume_Adjuster); //調整器的收集器
	private bool flag = default(bool); //啟動時才要執行
	
	public virtual void Start()
	{
		if (type == "bgm")
		{
			if (PlayerPrefs.HasKey(GameSetting.getBgmSaveName()))
				volume = PlayerPrefs.GetFloat(GameSetting.getBgmSaveName(), 1); //讀取緩存音量大小資訊
			else volume = 1;
		}
		else if (type == "sound")
		{
			if (PlayerPrefs.HasKey(GameSetting.getSoundSaveName()))
				volume = PlayerPrefs.GetFloat(GameSetting.getSoundSaveName(), 1); //讀取緩存音量大小資訊
			else volume = 1;
		}
		else Debug.Log("請先設定type");
		volumeAdjuster = gameObject.GetComponentInChildren<Volume_Adjuster>();
		volumeAdjuster.setBound(boundLeft, boundRight); //把調整器的邊界設定給它
		//跟據緩存設定自動調整設定拉霸的長條位置
		var tmp = Mathf.Lerp(boundLeft, boundRight, volume); //跟據緩存讀取設定調整器的位置
		var tmp1 = volumeAdjuster.markObj.transform.localPosition;
		tmp1.x = tmp;
		volumeAdjuster.markObj.transform.localPosition = tmp1;
		volumeBuffer = volume; //緩衝器也賦予讀取的值，不然進度條調整助手會誤認為有新輸入
		flag = true; //讓調整器只有在啟動以後才開始工作
	}
	
	public virtual void Update()
	{
		if (!flag) return; //確認有啟動才執行
		
		//根據調整器的位置換算回設定值
		volume = Mathf.InverseLerp(boundLeft, boundRight, volumeAdjuster.markObj.transform.localPosition.x); //將調整器位置換換成數字0到1之間，從圖的最左到最右
		if (volumeBuffer == volume) return; //若進度條仍未有任何調整，則停止進行
		//換算完成後，執行以下指令
		volumeBuffer = volume; //更新快取

		
		if (type == "bgm") PlayerPrefs.SetFloat(GameSetting.getBgmSaveName(), volume);
		else if (type == "sound") PlayerPrefs.SetFloat(GameSetting.getSoundSaveName(), volume);
		else Debug.Log("no the type");
		applyGameSetting();
	}
	
	public virtual void applyGameSetting()
	{
		// A bgm value goes to every AudioSource on an object not named Main Camera, and a sound
		// value only to those on it; any other type changes no volume.
		foreach (AudioSource aS in FindObjectsOfType(typeof(AudioSource)))
		{
			if (type == "bgm")
			{
				if (aS.gameObject.name != "Main Camera") aS.volume = volume;
			}
			else if (type == "sound")
			{
				if (aS.gameObject.name == "Main Camera") aS.volume = volume;
			}
			else Debug.Log("no the type");
		}
	}
}
