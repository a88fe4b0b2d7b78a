/*
 * Drives one hatcher-screen button in the town. `Start` waits for the main camera and then calls
 * `init`, which picks a handler by `type`. Most handlers only write `GlobalVariable.state`; the
 * hatcher handlers also start `showPhase_1`. `showPhase_1` draws eggs through `UpdateData` via
 * `getEgg`, parses the reply into `gain`, and hands off to `showPhase_2` for one egg or
 * `showPhase_3` for ten. Those phases spawn a confirm button whose own instance of this class,
 * through `turneggConfirm` and `callbackTrunEggUI`, tears the scene objects down by name and
 * returns to the chooser through `TurnEgg`.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(Button))]
[RequireComponent(typeof(MeshCollider))]
public partial class TownButton_Hatcher : MonoBehaviour
{

	/// <summary>
	/// Selects which handler `init` wires to the button; an unhandled value only logs a message.
	/// </summary>
	public TownHatcherButtonType type;

	private Button button;

	/// <summary>
	/// Added in `init` only for the five hatcher types, so `getEgg` and `showPhase_1` depend on it;
	/// `callbackTrunEggUI` overwrites it with whatever `UpdateData` it finds in the scene.
	/// </summary>
	private UpdateData update;

	private Initialization getLatest;

	/// <summary>
	/// Assigned in `Start` only when the loaded level is "Town"; `backTownYield` calls it.
	/// </summary>
	private TownButtonControl control;

	/// <summary>
	/// Fairy numbers from the latest draw, in reply order. `splitTurnString` refills it,
	/// `showPhase_2` consumes the first entry, and `showPhase_3` reads all entries.
	/// </summary>
	private List<int> gain = new List<int>();

	/// <summary>
	/// Written by `showPhase_2` and `showPhase_3` on the spawned confirm button's instance, and by
	/// `showPhase_2` on this instance when the draw gave nothing; `callbackTrunEggUI` branches on
	/// it.
	/// </summary>
	public string confirmType;

	public IEnumerator Start()
	{
		// Waiting one frame lets the other components in the scene finish their own setup before
		// `Start` looks them up.
		yield return new WaitForEndOfFrame();
		if (Application.loadedLevelName == "Town")
		{
			control = GameObject.Find("Town").GetComponent(typeof(TownButtonControl)) as TownButtonControl;
		}
		button = GetComponent<Button>();
		button.condition = (stateType)7;
		// Polls once per frame until the "Main Camera" object exists, because the button needs it
		// as `usingCamera` before `init` runs.
		while (!GameObject.Find("Main Camera"))
		{
			yield return null;
		}
		button.usingCamera = GameObject.Find("Main Camera").camera;
		// The hit area covers the whole screen.
		button.setArea(new Rect(0, 0, Screen.width, Screen.height));
		init();
	}

	public virtual void init()
	{
		button.soundEffect = Resources.Load("Audio/SoundEffect/Button_Confirm", typeof(AudioClip)) as AudioClip;
		// Each branch sets a `condition` and a `callFunction` and then returns. The `condition`
		// values line up with the states the handlers write: for example, `choseEgg` writes 14,
		// and the golden and sliver hatcher buttons and `generalBackChose` use 14.
		TownHatcherButtonType townHatcherButtonType = type;
		if (townHatcherButtonType == TownHatcherButtonType.backTown)
		{
			button.condition = (stateType)13;
			button.callFunction = () => { backTown(); return null; };
			return;
		}
		if (townHatcherButtonType == TownHatcherButtonType.choseEgg)
		{
			button.condition = (stateType)13;
			button.callFunction = () => { choseEgg(); return null; };
			return;
		}
		if (townHatcherButtonType == TownHatcherButtonType.purchaseEgg)
		{
			button.condition = (stateType)13;
			button.callFunction = () => { purchaseEgg(); return null; };
			return;
		}
		if (townHatcherButtonType == TownHatcherButtonType.generalBackChose)
		{
			button.condition = (stateType)14;
			button.callFunction = () => { backChose(); return null; };
			return;
		}
		if (townHatcherButtonType == TownHatcherButtonType.chargeBackChose)
		{
			button.condition = (stateType)15;
			button.callFunction = () => { backChose(); return null; };
			return;
		}
		if (townHatcherButtonType == TownHatcherButtonType.goldenHatcher)
		{
			// Only the hatcher types get their own `UpdateData`, since only they start a draw.
			update = gameObject.AddComponent<UpdateData>();
			button.condition = (stateType)14;
			button.callFunction = () => { goldenHatcher(); return null; };
			return;
		}
		if (townHatcherButtonType == TownHatcherButtonType.advancedGoldenHatcher)
		{
			update = gameObject.AddComponent<UpdateData>();
			button.condition = (stateType)14;
			button.callFunction = () => { advancedGoldenHatcher(); return null; };
			return;
		}
		if (townHatcherButtonType == TownHatcherButtonType.sliverHatcher)
		{
			update = gameObject.AddComponent<UpdateData>();
			button.condition = (stateType)14;
			button.callFunction = () => { sliverHatcher(); return null; };
			return;
		}
		if (townHatcherButtonType == TownHatcherButtonType.advancedSliveHatcher)
		{
			update = gameObject.AddComponent<UpdateData>();
			button.condition = (stateType)14;
			button.callFunction = () => { advancedSliverHatcher(); return null; };
			return;
		}
		if (townHatcherButtonType == TownHatcherButtonType.chargeHatcher)
		{
			update = gameObject.AddComponent<UpdateData>();
			button.condition = (stateType)15;
			button.callFunction = () => { chargeHatcher(); return null; };
			return;
		}
		if (townHatcherButtonType == TownHatcherButtonType.purchaseCoin)
		{
			button.condition = (stateType)15;
			button.callFunction = () => { purchaseCoin(); return null; };
			button.canPress = false;
			button.canPress = true;
			return;
		}
		if (townHatcherButtonType == TownHatcherButtonType.confirm)
		{
			button.condition = (stateType)17;
			button.callFunction = () => { turneggConfirm(); return null; };
		}
		else
		{
			Debug.Log(RuntimeServices.op_Addition("no this type : ", type));
		}
	}

	/// <summary>
	/// Resets the state to 0, removes the turn-egg UI, and then rebuilds the main UI for that
	/// state.
	/// </summary>
	public virtual void backTown()
	{
		GlobalVariable.state = (stateType)0;
		CallUI.instance.removeTurnEggUI();
		backTownYield();
	}

	public virtual void backTownYield()
	{
		StartCoroutine(CallUI.instance.mainUI(GlobalVariable.state));
		// Re-enables the town buttons; `control` is non-null only when the level loaded as "Town".
		control.townButtonStateSetting(true);
	}

	public virtual void choseEgg()
	{
		GlobalVariable.state = (stateType)14;
	}

	public virtual void purchaseEgg()
	{
		GlobalVariable.state = (stateType)15;
	}

	public virtual void backChose()
	{
		GlobalVariable.state = (stateType)13;
	}

	public virtual void goldenHatcher()
	{
		GlobalVariable.state = (stateType)17;
		StartCoroutine(showPhase_1("Golden"));
	}

	public virtual void advancedGoldenHatcher()
	{
		GlobalVariable.state = (stateType)17;
		StartCoroutine(showPhase_1("GoldenXn"));
	}

	public virtual void sliverHatcher()
	{
		GlobalVariable.state = (stateType)17;
		StartCoroutine(showPhase_1("Sliver"));
	}

	public virtual void advancedSliverHatcher()
	{
		GlobalVariable.state = (stateType)17;
		StartCoroutine(showPhase_1("SliverXn"));
	}

	public virtual void chargeHatcher()
	{
		GlobalVariable.state = (stateType)17;
		StartCoroutine(showPhase_1("Charge"));
	}

	public virtual void purchaseCoin()
	{
		GlobalVariable.state = (stateType)10;
		// Sets state 10 and then opens the cash store.
		callCashStore();
	}

	/// <summary>
	/// Runs one server draw for the egg kind and leaves the parsed result in `gain`. `count` is
	/// capped by the backpack stock: asking for 10 with 4 golden eggs held draws 4. The charge kind
	/// is not capped, and it only calls the server when a `TurnEgg` exists in the scene.
	/// </summary>
	public virtual IEnumerator getEgg(string eggType, int count)
	{
		string message = null;
		int sliverEggNr = 28;
		int goldenEggNr = 27;
		int index = 0;
		string text = eggType;
		if (text == "Sliver" || text == "SliverXn")
		{
			index = GlobalVariable.player.getPropIndex(sliverEggNr);
			if (count > GlobalVariable.player.backpack[index].getCount())
			{
				count = GlobalVariable.player.backpack[index].getCount();
			}
			yield return StartCoroutine(update.getCachaponSliver(count, GlobalVariable.state));
		}
		else if (text == "Golden" || text == "GoldenXn")
		{
			index = GlobalVariable.player.getPropIndex(goldenEggNr);
			if (count > GlobalVariable.player.backpack[index].getCount())
			{
				count = GlobalVariable.player.backpack[index].getCount();
			}
			yield return StartCoroutine(update.getCachaponGolden(count, GlobalVariable.state));
		}
		else if (text == "Charge")
		{
			if ((bool)FindObjectOfType(typeof(TurnEgg)))
			{
				yield return StartCoroutine(update.getCachaponCharge(count, GlobalVariable.state));
			}
			else
			{
				Debug.Log("some error happen");
			}
		}
		else
		{
			Debug.Log(RuntimeServices.op_Addition("no the type, ", eggType));
		}
		// Runs on every path, including the error ones, so `gain` always reflects the last
		// `serverMessage`.
		message = update.serverMessage;
		splitTurnString(message);
	}

	/// <summary>
	/// set_gacha.php answers with one fairy number for each egg drawn, separated by ",": "12" for
	/// one egg, "3,0,17,5,0,8,21,2,9,14" for ten. 0 is an egg that gave nothing, and so is a field
	/// that is not a number. The last draw's numbers are dropped first.
	/// </summary>
	public virtual void splitTurnString(string message)
	{
		string[] result = null;
		int nr = 0;
		// Clearing first stops an earlier draw's numbers from mixing into this one.
		gain.Clear();
		result = message.Split(new char[1] { ',' });
		for (int i = 0; i < result.Length; i++)
		{
			if (!int.TryParse(result[i], out nr))
			{
				nr = 0;
			}
			gain.Add(nr);
		}
	}

	/// <summary>
	/// The draw runs right after the egg is instantiated and before any animation, so the server
	/// round trip finishes before the egg starts to fall. The egg then eases from y 60 to 0 over 3
	/// seconds, because `percent` grows by `deltaTime` divided by 3.
	/// </summary>
	public virtual IEnumerator showPhase_1(string eggType)
	{
		GameObject egg = null;
		GameObject light_1 = null;
		GameObject light_2 = null;
		GameObject npc = null;
		float percent = 0;
		float startPosY;
		float endPosY = 0;
		Vector3 position;
		Color color;
		string text = eggType;
		if (text == "Sliver")
		{
			egg = Instantiate(Resources.Load("Prefab/Town/TurnEgg/SliverEgg", typeof(GameObject))) as GameObject;
			yield return StartCoroutine(getEgg(eggType, 1));
		}
		else if (text == "Golden")
		{
			egg = Instantiate(Resources.Load("Prefab/Town/TurnEgg/GoldenEgg", typeof(GameObject))) as GameObject;
			yield return StartCoroutine(getEgg(eggType, 1));
		}
		else if (text == "Charge")
		{
			egg = Instantiate(Resources.Load("Prefab/Town/TurnEgg/RainbowEgg", typeof(GameObject))) as GameObject;
			yield return StartCoroutine(getEgg(eggType, 1));
		}
		else if (text == "SliverXn")
		{
			egg = Instantiate(Resources.Load("Prefab/Town/TurnEgg/SliverEgg", typeof(GameObject))) as GameObject;
			yield return StartCoroutine(getEgg(eggType, 10));
		}
		else if (text == "GoldenXn")
		{
			egg = Instantiate(Resources.Load("Prefab/Town/TurnEgg/GoldenEgg", typeof(GameObject))) as GameObject;
			yield return StartCoroutine(getEgg(eggType, 10));
		}
		else
		{
			Debug.Log(RuntimeServices.op_Addition("no the type, ", eggType));
		}
		egg.name = "Show_Egg";
		position = egg.transform.localPosition;
		position.y = 60;
		egg.transform.localPosition = position;
		startPosY = egg.transform.localPosition.y;
		while (percent < 1f)
		{
			percent += Time.deltaTime / 3f;
			position = egg.transform.localPosition;
			position.y = Move.easeInOutCubic(startPosY, endPosY, percent);
			egg.transform.localPosition = position;
			yield return null;
		}
		percent = 0;
		light_1 = Instantiate(Resources.Load("Prefab/Town/TurnEgg/TurnEgg_Light_1", typeof(GameObject))) as GameObject;
		light_1.name = "TurnEgg_Light_1";
		color = light_1.renderer.material.color;
		color.a = 0;
		light_1.renderer.material.color = color;
		// Light 1 fades in for 0.75 seconds only; the next loop continues its fade by passing
		// `percent + 0.75`.
		while (percent < 0.75f)
		{
			percent += Time.deltaTime;
			color = light_1.renderer.material.color;
			color.a = Move.easeInOutCubic(0f, 1f, percent);
			light_1.renderer.material.color = color;
			yield return null;
		}
		percent = 0;
		light_2 = Instantiate(Resources.Load("Prefab/Town/TurnEgg/TurnEgg_Light_2", typeof(GameObject))) as GameObject;
		light_2.name = "TurnEgg_Light_2";
		color = light_2.renderer.material.color;
		color.a = 0;
		light_2.renderer.material.color = color;
		npc = GameObject.Find("TurnEgg_Npc");
		// For 1.3 seconds, light 1 keeps fading in, the NPC and every egg mesh fade out, and light
		// 2 fades in 0.3 seconds behind them.
		while (percent < 1.3f)
		{
			percent += Time.deltaTime;
			color = light_1.renderer.material.color;
			color.a = Move.easeInOutCubic(0f, 1f, percent + 0.75f);
			light_1.renderer.material.color = color;
			color = npc.renderer.material.color;
			color.a = Move.easeInOutCubic(1f, 0f, percent);
			npc.renderer.material.color = color;
			color = light_2.renderer.material.color;
			color.a = Move.easeInOutCubic(0f, 1f, percent - 0.3f);
			light_2.renderer.material.color = color;
			// The egg's renderers are fetched again every frame inside the loop.
			MeshRenderer[] eggRenderers = egg.GetComponentsInChildren<MeshRenderer>();
			for (int i = 0; i < eggRenderers.Length; i++)
			{
				color = eggRenderers[i].material.color;
				color.a = Move.easeInOutCubic(1f, 0f, percent);
				eggRenderers[i].material.color = color;
			}
			yield return null;
		}
		// Player data is refreshed after the animation so the backpack counts match the draw
		// before the result is shown.
		yield return StartCoroutine(update.refreshPlayerData(GlobalVariable.state));
		string text2 = eggType;
		if (text2 == "Sliver" || text2 == "Golden" || text2 == "Charge")
		{
			yield return StartCoroutine(showPhase_2(eggType));
		}
		else if (text2 == "SliverXn" || text2 == "GoldenXn")
		{
			yield return StartCoroutine(showPhase_3(eggType));
		}
		else
		{
			Debug.Log(RuntimeServices.op_Addition("no the type, ", eggType));
		}
	}

	/// <summary>
	/// Shows the single-egg result. It takes and removes `gain[0]`, and a 0 skips straight to
	/// `callbackTrunEggUI` with no reveal.
	/// </summary>
	public virtual IEnumerator showPhase_2(string eggType)
	{
		GameObject fairy_1 = null;
		GameObject fairy_2 = null;
		GameObject light = null;
		GameObject nameplate = null;
		GameObject confirmButton = null;
		Texture fairyPic = null;
		Vector3 startScale = new Vector3(1f, 1f, 1f);
		Vector3 finalScale = new Vector3(51.2f, 51.2f, 1f);
		float percent = 0;
		float addition = 0;
		float bufferZ = 0;
		Vector3 position;
		Color color;
		int nr = gain[0];
		gain.RemoveAt(0);
		if (nr == 0)
		{
			// Stored on this instance because `callbackTrunEggUI` runs here rather than on a
			// confirm button.
			confirmType = eggType;
			StartCoroutine(callbackTrunEggUI());
		}
		else
		{
			fairyPic = Resources.Load(RuntimeServices.op_Addition("galvorix/Texture/enemyFairy/", nr), typeof(Texture)) as Texture;
			// The target scale is the texture's pixel size divided by 10, so a 512×512 picture
			// gives 51.2 — the same as the default `finalScale`.
			finalScale.x = fairyPic.width / 10f;
			finalScale.y = fairyPic.height / 10f;
			fairy_1 = Instantiate(Resources.Load("Prefab/Town/TurnEgg/TurnEgg_FairyPic", typeof(GameObject))) as GameObject;
			fairy_1.name = "TurnEgg_Fairy_1";
			fairy_1.transform.localScale = new Vector3(1f, 1f, 1f);
			fairy_1.renderer.material.mainTexture = fairyPic;
			fairy_1.renderer.material.color = new Color(1f, 1f, 1f, 1f);
			// `fairy_2` is a half-transparent copy, 1.5 times larger, shifted 0.1 on z so the two
			// quads do not sit at the same depth.
			fairy_2 = Instantiate(fairy_1) as GameObject;
			fairy_2.name = "TurnEgg_Fairy_2";
			fairy_2.transform.localPosition = fairy_1.transform.localPosition;
			bufferZ = fairy_2.transform.localPosition.z + 0.1f;
			position = fairy_2.transform.localPosition;
			position.z = bufferZ;
			fairy_2.transform.localPosition = position;
			fairy_2.transform.localScale = fairy_1.transform.localScale * 1.5f;
			fairy_2.renderer.material.mainTexture = fairyPic;
			fairy_2.renderer.material.color = new Color(1f, 1f, 1f, 0.5f);
			while (percent < 1f)
			{
				// `addition` grows every frame and is added to `percent`, so the growth speeds up.
				// At 60 fps `addition` gains about 0.0042 per frame, so `percent` after n frames
				// is about 0.0042·n(n+1)/2 and reaches 1 after about 22 frames.
				addition += Time.deltaTime / 4f;
				percent += addition;
				fairy_1.transform.localScale = Move.universal(startScale, finalScale, percent, Move.linear);
				fairy_2.transform.localScale = Move.universal(startScale * 1.5f, finalScale * 2f, percent, Move.linear);
				yield return null;
			}
			percent = 0;
			while (percent < 1f)
			{
				percent += Time.deltaTime;
				// Over one second the copy grows from twice to ten times the final scale; it is
				// then destroyed.
				fairy_2.transform.localScale = Move.universal(finalScale * 2f, finalScale * 10f, percent, Move.linear);
				yield return null;
			}
			Destroy(fairy_2);
			light = Instantiate(Resources.Load("Prefab/Town/TurnEgg/TurnEgg_Fairy_Light", typeof(GameObject))) as GameObject;
			light.name = "TurnEgg_Fairy_Light";
			// The light and the nameplate are told the fairy number so they can show that fairy.
			light.GetComponentInChildren<Fairy_Light>().fairyNr = nr;
			nameplate = Instantiate(Resources.Load("Prefab/Town/TurnEgg/Nameplate", typeof(GameObject))) as GameObject;
			nameplate.name = "Nameplate";
			nameplate.GetComponentInChildren<Fairy_Nameplate>().fairyNr = nr;
			percent = 0;
			while (percent < 1f)
			{
				percent += Time.deltaTime;
				position = nameplate.transform.localPosition;
				// The nameplate slides in from x -96 to 0 over one second.
				position.x = Move.universal(-96f, 0f, percent, Move.easeInOutCubic);
				nameplate.transform.localPosition = position;
				yield return null;
			}
			confirmButton = Instantiate(Resources.Load("Prefab/Town/TurnEgg/TurnEgg_Confirm", typeof(GameObject))) as GameObject;
			confirmButton.name = "TurnEgg_Confirm";
			color = confirmButton.renderer.material.color;
			color.a = 0;
			confirmButton.renderer.material.color = color;
			// The confirm button is a fresh object with its own `TownButton_Hatcher`, so the egg
			// kind is copied onto it for its later `callbackTrunEggUI`.
			confirmButton.GetComponentInChildren<TownButton_Hatcher>().confirmType = eggType;
			percent = 0;
			while (percent < 1f)
			{
				percent += Time.deltaTime;
				// `callbackTrunEggUI` destroys the button by name, so it may vanish while it is
				// still fading.
				if ((bool)confirmButton)
				{
					color = confirmButton.renderer.material.color;
					color.a = Move.universal(0f, 1f, percent, Move.easeInOutCubic);
					confirmButton.renderer.material.color = color;
				}
				yield return null;
			}
		}
	}

	/// <summary>
	/// Shows the ten-egg result as cards. Cards are laid out five per row, fall in with a stagger,
	/// and a confirm button is then faded in.
	/// </summary>
	public virtual IEnumerator showPhase_3(string eggType)
	{
		List<Transform> fairyCard = new List<Transform>();
		GameObject confirmButton = null;
		GameObject light_1 = GameObject.Find("TurnEgg_Light_1");
		GameObject light_2 = GameObject.Find("TurnEgg_Light_2");
		GameObject title = GameObject.Find("TurnEgg_Title");
		GameObject dialog = GameObject.Find("TurnEgg_DialogFrame");
		float outsideRight = 96f;
		float outsideLeft = -96f;
		float titlePosX = 4.2f;
		float dialogPosX = -14.2f;
		float startPosX = -31.2f;
		float endPosY1 = 14f;
		float endPosY2 = -1.6f;
		float endPosY3 = 0f;
		float intervalX = 15.6f;
		float percent = 0;
		Vector3 position;
		Color color;
		int i = 0;
		// Zero entries get no card, but the card keeps the `gain` index in its name, so the names
		// can skip numbers.
		for (; i < gain.Count; i++)
		{
			if (gain[i] != 0)
			{
				fairyCard.Add(createFairyCard(gain[i], i));
			}
		}
		for (i = 0; i < fairyCard.Count; i++)
		{
			position = fairyCard[i].localPosition;
			// X positions repeat every five cards: card 0 at -31.2, card 4 at 31.2, and card 5
			// back at -31.2. Every card starts above the view at y 40.
			position.x = startPosX + intervalX * (i % 5);
			position.y = 40;
			fairyCard[i].localPosition = position;
		}
		// The two lights from `showPhase_1` fade out over one second and are then destroyed.
		while (percent < 1f)
		{
			percent += Time.deltaTime;
			color = light_1.renderer.material.color;
			color.a = Move.easeInOutCubic(1f, 0f, percent);
			light_1.renderer.material.color = color;
			color = light_2.renderer.material.color;
			color.a = Move.easeInOutCubic(1f, 0f, percent);
			light_2.renderer.material.color = color;
			yield return null;
		}
		Destroy(light_1);
		Destroy(light_2);
		percent = 0;
		dialog.GetComponentInChildren<TextMesh>().text = "孵育出來的精靈會送到領取箱喔!!";
		// This loop runs for 2 seconds so the staggered cards can finish. Card i starts at
		// `percent` 0.1·i, so card 9 moves from 0.9 to 1.9. The title and dialog use only the
		// first second.
		while (percent < 2f)
		{
			percent += Time.deltaTime;
			position = title.transform.localPosition;
			position.x = Move.easeInOutCubic(outsideRight, titlePosX, Mathf.Clamp(percent, 0f, 1f));
			title.transform.localPosition = position;
			position = dialog.transform.localPosition;
			position.x = Move.easeInOutCubic(outsideLeft, dialogPosX, Mathf.Clamp(percent, 0f, 1f));
			dialog.transform.localPosition = position;
			// With more than five cards, the first five land at y 14 and the rest at -1.6; five or
			// fewer all land at y 0.
			if (fairyCard.Count > 5)
			{
				for (i = 0; i < fairyCard.Count; i++)
				{
					position = fairyCard[i].localPosition;
					if (i < 5)
					{
						position.y = Move.easeInOutCubic(40f, endPosY1, Mathf.Clamp(percent - i * 0.1f, 0f, 1f));
					}
					else
					{
						position.y = Move.easeInOutCubic(40f, endPosY2, Mathf.Clamp(percent - i * 0.1f, 0f, 1f));
					}
					fairyCard[i].localPosition = position;
				}
			}
			else
			{
				for (i = 0; i < fairyCard.Count; i++)
				{
					position = fairyCard[i].localPosition;
					position.y = Move.easeInOutCubic(40f, endPosY3, Mathf.Clamp(percent - i * 0.1f, 0f, 1f));
					fairyCard[i].localPosition = position;
				}
			}
			yield return null;
		}
		confirmButton = Instantiate(Resources.Load("Prefab/Town/TurnEgg/TurnEgg_Confirm", typeof(GameObject))) as GameObject;
		confirmButton.name = "TurnEgg_Confirm";
		color = confirmButton.renderer.material.color;
		color.a = 0;
		confirmButton.renderer.material.color = color;
		confirmButton.GetComponentInChildren<TownButton_Hatcher>().confirmType = eggType;
		percent = 0;
		while (percent < 1f)
		{
			percent += Time.deltaTime;
			if ((bool)confirmButton)
			{
				color = confirmButton.renderer.material.color;
				color.a = Move.universal(0f, 1f, percent, Move.easeInOutCubic);
				confirmButton.renderer.material.color = color;
			}
			yield return null;
		}
	}

	/// <summary>
	/// Builds one card from the prefab, named "Fairy Card " plus the draw index, which is the name
	/// `removeFairyCard` searches for. Each named part gets its texture or star setting, and the
	/// other listed parts are left as they are.
	/// </summary>
	public virtual Transform createFairyCard(int nr, int count)
	{
		Transform result;
		if (nr == 0)
		{
			result = null;
		}
		else
		{
			GameObject card = Instantiate(Resources.Load("Prefab/Town/TurnEgg/Fairy Card", typeof(GameObject))) as GameObject;
			card.name = RuntimeServices.op_Addition("Fairy Card ", count);
			Transform[] parts = card.GetComponentsInChildren<Transform>();
			for (int i = 0; i < parts.Length; i++)
			{
				// `GetComponentsInChildren` includes the card's own root transform, which this
				// check skips.
				if (parts[i].name == card.name)
				{
					continue;
				}
				string partName = parts[i].name;
				switch (partName)
				{
					case "Attribute":
						setAttribute(parts[i], nr);
						break;
					case "Body":
						setBody(parts[i], nr);
						break;
					case "Rare":
						setRare(parts[i], nr);
						break;
					case "Frame":
					case "Icon":
					case "Star 0":
					case "Star 1":
					case "Star 2":
					case "Star 3":
					case "Star 4":
						break;
					default:
						Debug.Log(RuntimeServices.op_Addition("no the part, ", parts[i].name));
						break;
				}
			}
			result = card.transform;
		}
		return result;
	}

	/// <summary>
	/// Uses the "none" texture when the fairy's attack element is 0; otherwise the texture path
	/// ends in the enum name.
	/// </summary>
	public virtual void setAttribute(Transform part, int nr)
	{
		elements element = GlobalVariable.fairyDatabase[nr].atkElement;
		if (element == (elements)0)
		{
			part.renderer.material.mainTexture = Resources.Load("Texture/UI/Common/none", typeof(Texture)) as Texture;
		}
		else
		{
			part.renderer.material.mainTexture = Resources.Load(RuntimeServices.op_Addition("Texture/UI/Common/attribute_", element.ToString()), typeof(Texture)) as Texture;
		}
	}

	public virtual void setBody(Transform part, int nr)
	{
		// For fairy 12 the path is "Texture/UI/Fairy/eq_fairy_12a_192".
		part.renderer.material.mainTexture = Resources.Load(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("Texture/UI/Fairy/", "eq_fairy_"), nr), "a_192"), typeof(Texture)) as Texture;
	}

	public virtual void setRare(Transform part, int nr)
	{
		// The list includes `part` itself, hence the name check. For a child such as "Star 3", the
		// character at index 5 is the digit 3; a star is shown only when its digit is below the
		// rare value. A rare value of 3 therefore shows Star 0, Star 1 and Star 2.
		Transform[] componentsInChildren = part.GetComponentsInChildren<Transform>();
		foreach (Transform child in componentsInChildren)
		{
			if (child.name != part.name)
			{
				if (!(char.GetNumericValue(child.name[5]) >= GlobalVariable.fairyDatabase[nr].getRareValue()))
				{
					child.renderer.enabled = true;
				}
				else
				{
					child.renderer.enabled = false;
				}
			}
		}
	}

	public virtual void turneggConfirm()
	{
		StartCoroutine(callbackTrunEggUI());
	}

	/// <summary>
	/// Runs on the confirm button's instance, whose `update` was never set, so it finds an
	/// `UpdateData` in the scene. It stores the new-mail count, or 0 when the reply is empty or not
	/// a number, before tearing anything down.
	/// </summary>
	public virtual IEnumerator callbackTrunEggUI()
	{
		string message = null;
		int count = default(int);
		GameObject dialog = GameObject.Find("TurnEgg_DialogFrame");
		update = FindObjectOfType(typeof(UpdateData)) as UpdateData;
		yield return StartCoroutine(update.checkMail());
		message = update.serverMessage;
		if (!string.IsNullOrEmpty(message) && int.TryParse(message, out count))
		{
			GlobalVariable.newMailCount = count;
		}
		else
		{
			GlobalVariable.newMailCount = 0;
		}
		// Every result object is found and destroyed by its fixed name, so the names given in the
		// show phases must match these.
		Destroy(GameObject.Find("Show_Egg"));
		Destroy(GameObject.Find("TurnEgg_Light_1"));
		Destroy(GameObject.Find("TurnEgg_Light_2"));
		Destroy(GameObject.Find("TurnEgg_Fairy_1"));
		Destroy(GameObject.Find("TurnEgg_Fairy_2"));
		Destroy(GameObject.Find("TurnEgg_Fairy_Light"));
		Destroy(GameObject.Find("Nameplate"));
		// The confirm button is only hidden here, because this coroutine runs on it; it is
		// destroyed at the end, after the `TurnEgg` approach finishes.
		if ((bool)GameObject.Find("TurnEgg_Confirm"))
		{
			GameObject.Find("TurnEgg_Confirm").renderer.enabled = false;
		}
		string text = confirmType;
		if (text == "Sliver")
		{
			// Single silver and golden draws return to state 14, and charge draws to 15, before
			// `initApproach` runs.
			GlobalVariable.state = (stateType)14;
			yield return StartCoroutine(((TurnEgg)FindObjectOfType(typeof(TurnEgg))).initApproach());
		}
		else if (text == "Golden")
		{
			GlobalVariable.state = (stateType)14;
			yield return StartCoroutine(((TurnEgg)FindObjectOfType(typeof(TurnEgg))).initApproach());
		}
		else if (text == "Charge")
		{
			GlobalVariable.state = (stateType)15;
			yield return StartCoroutine(((TurnEgg)FindObjectOfType(typeof(TurnEgg))).initApproach());
		}
		else if (text == "SliverXn" || text == "GoldenXn")
		{
			// For ten-egg draws, the dialog text is replaced and the cards slide out before
			// `spApproach` runs in state 14.
			dialog.GetComponentInChildren<TextMesh>().text = "精靈轉蛋有很高機率獲得具強大\n戰力的精靈哩…";
			yield return StartCoroutine(removeFairyCard());
			GlobalVariable.state = (stateType)14;
			yield return StartCoroutine(((TurnEgg)FindObjectOfType(typeof(TurnEgg))).spApproach());
		}
		else
		{
			Debug.Log(RuntimeServices.op_Addition("no the type, ", confirmType));
		}
		Destroy(GameObject.Find("TurnEgg_Confirm"));
	}

	/// <summary>
	/// Collects whichever of "Fairy Card 0" to "Fairy Card 9" exist, remembers each start x, slides
	/// them all to x 96 over one second, and destroys them on the frame `percent` reaches 1.
	/// </summary>
	public virtual IEnumerator removeFairyCard()
	{
		List<Transform> fairyCard = new List<Transform>();
		List<float> startPosX = new List<float>();
		string searchName = null;
		float outsideRight = 96f;
		float percent = 0;
		int index = 0;
		Vector3 position;
		for (int i = 0; i < 10; i++)
		{
			searchName = RuntimeServices.op_Addition("Fairy Card ", i);
			if ((bool)GameObject.Find(searchName))
			{
				fairyCard.Add(GameObject.Find(searchName).transform);
				startPosX.Add(fairyCard[fairyCard.Count - 1].localPosition.x);
			}
		}
		while (percent < 1f)
		{
			percent += Time.deltaTime;
			index = 0;
			while (index < fairyCard.Count)
			{
				// The check covers a card already destroyed by other code during the slide.
				if ((bool)fairyCard[index])
				{
					position = fairyCard[index].localPosition;
					position.x = Move.easeInOutCubic(startPosX[index], outsideRight, percent);
					fairyCard[index].localPosition = position;
				}
				if (percent >= 1f && (bool)fairyCard[index])
				{
					Destroy(fairyCard[index].gameObject);
				}
				index++;
			}
			yield return null;
		}
	}

	public virtual void callCashStore()
	{
		GameObject gameObject = null;
		// The loading indicator lives only for the duration of the synchronous `SendMessage` call
		// that opens the shop, and it is destroyed right after.
		gameObject = Instantiate(Resources.Load("Prefab/Common/Little NowLoading", typeof(GameObject))) as GameObject;
		gameObject.name = "Little NowLoading";
		GameObject.Find("pShopManager").SendMessage("ShopGUI_OnOff", true);
		Destroy(gameObject);
	}
}
