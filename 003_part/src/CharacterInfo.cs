/*
 * Prepares the character information screen: Awake renames and tags the object, sets the global
 * state, frees unused assets and shows the tutorial once, and Start resumes the music.
 */
using UnityEngine;

[System.Serializable]
public class CharacterInfo : MonoBehaviour
{
	public string tutorialKey;

	public CharacterInfo ()
	{
		tutorialKey = "Tutorial_03";
	}

	public void Awake ()
	{
		gameObject.name = "Character Infomation";
		gameObject.tag = "InfoUI";

		GlobalVariable.state = stateType.character;

		Resources.UnloadUnusedAssets();

		// The key is stored after the first showing, so later visits skip the tutorial.
		if ( !PlayerPrefs.HasKey( tutorialKey ) )
		{
			Instantiate( Resources.Load( "Prefab/Tutorial/" + tutorialKey, typeof(GameObject) ) as GameObject );
			PlayerPrefs.SetInt( tutorialKey, 1 );
		}
	}
	
	public void Start ()
	{
		// Reads the time saved by Equipment_Button.setMusicTime; volume defaults to 1.
		float time = PlayerPrefs.GetFloat( GlobalVariable.musicTimeKey );

		var music = GetComponent<AudioSource>();
		music.time = time;
		music.volume = PlayerPrefs.GetFloat( GameSetting.getBgmSaveName(), 1 );
	}

	public void OnGUI ()
	{
	}
}
