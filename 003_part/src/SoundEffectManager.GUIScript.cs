/*
 * Plays confirm and cancel button sounds through the AudioSource on the scene's AudioListener
 * object. Both clips are loaded from Resources at Start.
 */
using UnityEngine;
using System;

[Serializable]
public class SoundEffectManager : MonoBehaviour
{
	
	public AudioSource audioSource;
	
	public AudioClip clip_Confirm;
	public AudioClip clip_Cancel;
	
////////////////////////////////////////////////////////////////
//  FUNC	
	
	public virtual void Start() {
		clip_Confirm = Resources.Load("Audio/SoundEffect/Button_Confirm", typeof(AudioClip)) as AudioClip;
		clip_Cancel = Resources.Load("Audio/SoundEffect/Button_Cancel", typeof(AudioClip)) as AudioClip;
		
		AudioListener _listener = FindObjectOfType(typeof(AudioListener)) as AudioListener;
		audioSource = _listener.gameObject.GetComponent<AudioSource>() as AudioSource;
		
		// Stopping here silences anything the source began playing on its own when the scene
		// loaded.
		if (audioSource != null) audioSource.Stop();
	}
	
	//================================================================
	
	public virtual void AudioClipSelect(SoundEffectClip _clip) {
		if (audioSource == null) return;
		
		switch (_clip){
			case SoundEffectClip.Confirm:
				audioSource.clip = clip_Confirm;
				break;
			case SoundEffectClip.Cancel:
				audioSource.clip = clip_Cancel;
				break;
		}
		
		// Setting a clip and calling Play restarts the source and cuts off any sound still
		// playing. Enum values other than the two handled cases replay the previous clip.
		audioSource.Play();
	}
	
	public virtual void Main (){}
}
