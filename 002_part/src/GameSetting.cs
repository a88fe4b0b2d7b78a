/*
 * Supplies the PlayerPrefs key names for the music and sound volumes.
 */
using UnityEngine;

[System.Serializable]
public class GameSetting {
	public static string getBgmSaveName(){
		return "bgm_volume";
	}
	
	public static string getSoundSaveName(){
		return "sound_volume";
	}
	
}
