/*
 * Sets up the mail screen. Awake names and tags the object, switches the global state to mail and
 * frees unused assets. Start then resumes the background music from the saved time at the saved
 * BGM volume.
 */
using UnityEngine;

[System.Serializable]
public class Mail_Box : MonoBehaviour {

    public virtual void Awake ()
    {
        gameObject.name = "Mail Box";
        gameObject.tag = "MailUI";
        GlobalVariable.state = stateType.mail;
        Resources.UnloadUnusedAssets();
    }
    public virtual void Start ()
    {
        float musicTime = PlayerPrefs.GetFloat(GlobalVariable.musicTimeKey);
        audio.time = musicTime;

        // Volume defaults to 1 when no BGM setting is saved.
        audio.volume = PlayerPrefs.GetFloat(GameSetting.getBgmSaveName(),1);
    }

    public virtual void OnGUI ()
    {

    }
} //the end of Mail_Box
