/*
 * Applies the shared static vol to this object's AudioSource, adding one if missing.
 */
using UnityEngine;
using System;

[RequireComponent (typeof(AudioSource))]
[Serializable]
public class soundControl : MonoBehaviour
{
	public AudioSource sound;
	
	public float volBuffer;
	
	[NonSerialized] public static float vol = 1;
	
	public virtual void Start ()
	{
		volBuffer = vol;
		
		if (!(GetComponent (typeof(AudioSource)) as AudioSource)) {
			sound = (AudioSource)gameObject.AddComponent (typeof(AudioSource));
		} else {
			sound = gameObject.GetComponent<AudioSource>();
		}
		sound.volume = vol;
		
	}
	
	public virtual void Update ()
	{
		// volBuffer holds the last applied vol, so volume is reassigned only after something
		// changes vol.
		if (volBuffer != vol) {
			sound.volume = vol;
			
			volBuffer = vol;
		}
		
	}
	
}
