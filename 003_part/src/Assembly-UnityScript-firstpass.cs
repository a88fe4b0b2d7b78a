/*
 * Four Unity components run an adventure map screen, reading shared player and map data from
 * GlobalVariable. AdventureBackground sets its material texture to the current map's background
 * once at start. AdventureStage waits until the end of the first frame, then caches the current
 * map's Stage record and raises dataReady. CharacterGIF loads walking frames for the player's sex
 * and, while the Map or Tutorial_Map reports isShowTime, steps through them with a footstep sound;
 * otherwise it shows a standing frame. Encounter drives a repeating warning effect, either fading
 * alpha back and forth or scrolling the texture offset.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using Boo.Lang.Runtime;
using UnityEngine;
[Serializable]
public class AdventureBackground : MonoBehaviour
{
	public virtual void Start()
	{
		int index = default(int);
		index = GlobalVariable.getMapIndex(GlobalVariable.player.adventureMap);
		// The resource path is "Texture/Map/map_" with the stage's background value appended.
		renderer.material.mainTexture = (Texture)Resources.Load(RuntimeServices.op_Addition("Texture/Map/map_", GlobalVariable.mapDatabase[index].background), typeof(Texture));
	}
	public virtual void Update()
	{
	}
	public virtual void Main()
	{
	}
}
[Serializable]
public class AdventureStage : MonoBehaviour
{
	public Stage stage;
	private int nowMap;
	private int mapIndex;
	private string mapName;
	private string mapDescription;
	public bool dataReady;
	public virtual IEnumerator Start()
	{
		// dataReady stays false until after the first frame ends, so other code should check it
		// before reading stage or the map fields.
		yield return new WaitForEndOfFrame();
		nowMap = GlobalVariable.player.adventureMap;
		mapIndex = GlobalVariable.getMapIndex();
		mapName = GlobalVariable.mapDatabase[mapIndex].name;
		mapDescription = GlobalVariable.mapDatabase[mapIndex].description;
		stage = GlobalVariable.mapDatabase[mapIndex];
		dataReady = true;
	}
	public virtual void Main()
	{
	}
}
[Serializable]
public class CharacterGIF : MonoBehaviour
{
	private Map map;
	private Tutorial_Map tutorial_map;
	private Texture[] textures;
	private int textureCount;
	private int index;
	private int intervalFrame;
	private int frameCount;
	public AudioClip effectSound;
	private AudioSource audioController;
	private bool playSoundFlag;
	public bool tutorialFlag;
	private bool flag;
	/// <summary>
	/// frameCount starts above intervalFrame, so the first show-time step advances a frame at once.
	/// After that a new frame appears every 6 fixed steps: 5 increments from 0 to 5, then the
	/// advance.
	/// </summary>
	public CharacterGIF()
	{
		textureCount = 8;
		intervalFrame = 4;
		frameCount = 8;
	}
	/// <summary>
	/// flag is set only after the first frame ends, so FixedUpdate does nothing until the map,
	/// textures and audio source are in place.
	/// </summary>
	public virtual IEnumerator Start()
	{
		bool on = true;
		if (tutorialFlag == on)
		{
			tutorial_map = (Tutorial_Map)UnityEngine.Object.FindObjectOfType(typeof(Tutorial_Map));
		}
		else
		{
			map = (Map)UnityEngine.Object.FindObjectOfType(typeof(Map));
		}
		loadTexture();
		AudioListener listener = null;
		listener = (AudioListener)UnityEngine.Object.FindObjectOfType(typeof(AudioListener));
		audioController = listener.gameObject.GetComponent<AudioSource>();
		yield return new WaitForEndOfFrame();
		if ((bool)effectSound)
		{
			playSoundFlag = on;
		}
		flag = on;
	}
	public virtual void FixedUpdate()
	{
		bool on = true;
		if (!flag)
		{
			return;
		}
		bool showTime = default(bool);
		if ((bool)map)
		{
			showTime = map.isShowTime;
		}
		else if ((bool)tutorial_map)
		{
			showTime = tutorial_map.isShowTime;
		}
		// Frame 0 is the standing pose. The walk cycle uses frames 1 to 7, and index wraps from 8
		// back to 1.
		if (showTime == on)
		{
			if (frameCount > intervalFrame)
			{
				index++;
				// The footstep sound plays once per walk cycle, on the first walking frame, also when
				// the index wraps back to it below. It needs an effectSound clip and an AudioSource on
				// the listener's object.
				if (playSoundFlag == on && (index == 1 || index >= textureCount))
				{
					playEffectSound();
				}
				if (index >= textureCount)
				{
					index = 1;
				}
				renderer.material.mainTexture = textures[index];
				frameCount = 0;
			}
			else
			{
				frameCount++;
			}
		}
		else
		{
			// Resetting to 0 means the next walk starts at frame 1, which plays the footstep sound
			// again.
			index = 0;
			renderer.material.mainTexture = textures[index];
		}
	}
	public virtual void loadTexture()
	{
		textures = new Texture[textureCount];
		int num = default(int);
		// Each path gets the loop number appended, so num 3 loads ".../Walking/mm03" for a male
		// player. If sex is neither value, that entry stays null.
		for (num = 0; num < textureCount; num++)
		{
			Sex sex = GlobalVariable.player.sex;
			if (sex == Sex.FEMALE)
			{
				textures[num] = (Texture)Resources.Load(RuntimeServices.op_Addition("Texture/AdventureMap/Walking/ww0", num), typeof(Texture));
			}
			else if (sex == Sex.MALE)
			{
				textures[num] = (Texture)Resources.Load(RuntimeServices.op_Addition("Texture/AdventureMap/Walking/mm0", num), typeof(Texture));
			}
		}
	}
	public virtual void playEffectSound()
	{
		audioController.clip = effectSound;
		audioController.Play();
	}
	public virtual void Main()
	{
	}
}
[Serializable]
public class Encounter : MonoBehaviour
{
	public encounterType type;
	private float percent;
	private float speed;
	private float start;
	private float end;
	private float buffer;
	public Encounter()
	{
		speed = 1;
		end = 1;
	}
	public virtual void Start()
	{
		encounterType type = this.type;
		if (type == encounterType.warning_alpha)
		{
			speed = 2;
			start = 0;
			end = 1;
		}
		else if (type == encounterType.warning_forward)
		{
			start = 0;
			end = 1;
		}
		else if (type == encounterType.warning_reverse)
		{
			start = 0;
			end = -1;
		}
	}
	public virtual void Update()
	{
		// With speed 2, a warning_alpha fade takes half a second. The offset types use speed 1 and
		// take one second per pass.
		percent += Time.deltaTime * speed;
		encounterType type = this.type;
		switch (type)
		{
		case encounterType.warning_alpha:
		{
			float alpha = Move.universal(start, end, percent, Move.easeInOutCubic);
			Color color = renderer.material.color;
			color.a = alpha;
			renderer.material.color = color;
			break;
		}
		case encounterType.warning_forward:
		{
			float offsetForward = Move.universal(start, end, percent, Move.linear);
			Vector2 mainTextureOffset = renderer.material.mainTextureOffset;
			mainTextureOffset.x = offsetForward;
			renderer.material.mainTextureOffset = mainTextureOffset;
			break;
		}
		case encounterType.warning_reverse:
		{
			float offsetReverse = Move.universal(start, end, percent, Move.linear);
			Vector2 mainTextureOffset2 = renderer.material.mainTextureOffset;
			mainTextureOffset2.x = offsetReverse;
			renderer.material.mainTextureOffset = mainTextureOffset2;
			break;
		}
		}
		// When percent reaches 1, warning_alpha swaps start and end, so the fade runs 0 to 1 and
		// then back to 0. The offset types restart from 0 and scroll toward 1 or -1 again. Setting
		// percent to 0 drops any overshoot past 1.
		if (!(percent < 1))
		{
			if (type == encounterType.warning_alpha)
			{
				buffer = start;
				start = end;
				end = buffer;
			}
			percent = 0;
		}
	}
	public virtual void Main()
	{
	}
}
