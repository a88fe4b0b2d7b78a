/*
 * Scrolls the story texture from offsetY to endOffsetY over showTime seconds while raising the BGM
 * volume. In the last destroyTime seconds it fades this texture out, fades nextSceneBackGround in
 * and lowers the volume, then loads the "Tutorial" level. Pressing Space restores full opacity,
 * resets the scroll and starts the sequence again.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class Tutorial_Story : MonoBehaviour
{
	public float offsetY = 1f;
	
	public float endOffsetY = -1f;
	
	public float percent;
	
	public float percent2;
	
	public float showTime = 16f;
	
	public float destroyTime = 2f;
	
	public float delayTime;
	
	private float timeCount;
	
	public GameObject nextSceneBackGround;
	
	public GameObject bgm;
	
	public virtual void Start()
	{
		bgm = GameObject.Find("BGM");
		StartCoroutine(rede());
	}

	public virtual void Update()
	{
		if (Input.GetKeyDown(KeyCode.Space))
		{
			percent = 0;
			var color = renderer.material.color;
			color.a = 1;
			renderer.material.color = color;
			StartCoroutine(rede());
		}
	}

	public virtual IEnumerator rede()
	{
		AudioSource bgmClip = null;
		bgmClip = this.bgm.GetComponent<AudioSource>();
		// The volume drops to 0.2 and then rises by Time.deltaTime each frame, reaching 1 after
		// about 0.8 seconds.
		bgmClip.volume = 0.2f;
		while (percent < 1f)
		{
			timeCount += Time.deltaTime;
			percent += ((Time.deltaTime * 1f) / showTime);
			var offset = renderer.material.mainTextureOffset;
			offset.y = Move.linear(offsetY, endOffsetY, percent);
			renderer.material.mainTextureOffset = offset;
			bgmClip.volume = Mathf.Clamp(bgmClip.volume + Time.deltaTime, 0, 1);
			// With the defaults the fade starts once 14 seconds have passed (16 minus 2) and takes
			// the last 2 seconds, overriding the volume ramp above.
			if (!(timeCount < (showTime - destroyTime)))
			{
				percent2 += ((Time.deltaTime * 1f) / destroyTime);
				var color = renderer.material.color;
				color.a = Move.linear(1f, 0f, percent2);
				renderer.material.color = color;
				var nextColor = nextSceneBackGround.renderer.material.color;
				nextColor.a = Move.linear(0f, 1f, percent2);
				nextSceneBackGround.renderer.material.color = nextColor;
				bgmClip.volume = Move.linear(1f, 0f, percent2);
			}
			yield return null;
		}
		Application.LoadLevel("Tutorial");
	}
}
