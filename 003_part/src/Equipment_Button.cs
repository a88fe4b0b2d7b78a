/*
 * Turns the object into a full-screen button that leaves the character screen for the town. After
 * the first frame, Start configures the Button and waits frame by frame until a "Main Camera"
 * exists. A press runs returnTown, which saves the music position, removes the info UI and
 * rebuilds the main and town UI.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(MeshCollider))]
[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(Button))]
[System.Serializable]
public class Equipment_Button : MonoBehaviour
{
    private Button button;
	private UpdateData update;

	public IEnumerator Start ()
	{
	    yield return new WaitForEndOfFrame();

        button = GetComponent<Button>();
        button.condition = stateType.character;

        while (!GameObject.Find("Main Camera"))
        {
            yield return new WaitForEndOfFrame();
        }

        button.usingCamera = GameObject.Find("Main Camera").camera;

        button.setArea(new Rect(0, 0, Screen.width, Screen.height));
        button.soundEffect = Resources.Load("Audio/SoundEffect/Button_Confirm", typeof(AudioClip)) as AudioClip;
        button.callFunction = returnTown;
	}

	public IEnumerator returnTown ()
	{
		GlobalVariable.state = stateType.town;
		
		setMusicTime();
		
		CallUI.instance.removeInfoUI();
		StartCoroutine(CallUI.instance.mainUI(GlobalVariable.state));
		CallUI.instance.townUI();

		// An empty enumerator is returned, so all of the above runs as soon as the method is
		// called.
		return UnityScript.Lang.UnityRuntimeServices.EmptyEnumerator;
	}

	public void setMusicTime ()
	{
		// The time of the first AudioSource found is saved for CharacterInfo.Start to resume from.
		var music = ((AudioSource)GameObject.FindObjectOfType(typeof(AudioSource))).GetComponent<AudioSource>();
		PlayerPrefs.SetFloat(GlobalVariable.musicTimeKey, music.time);
	}
}
