using UnityEngine;

[System.Serializable]
public class Task_Init : MonoBehaviour
{
    // Use this for initialization
    public virtual void  Start ()
    {
        // Resumes background music where the previous scene saved it; 0 when no time is stored.
        float   playTime = PlayerPrefs.GetFloat( GlobalVariable.musicTimeKey );

        this.audio.time = playTime;
        // Volume defaults to 1 when no setting is saved.
        this.audio.volume = PlayerPrefs.GetFloat( GameSetting.getBgmSaveName(), 1F );
    }
    
    // Update is called once per frame
    public virtual void  Update ()
    {
    
    }


    public virtual void  Main( )
    {
        
    }
}
