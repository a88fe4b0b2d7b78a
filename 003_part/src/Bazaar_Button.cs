/*
 * Turns a mesh into one bazaar control, chosen by the type field: raise or lower a listed item's
 * count, check out, leave, or open and close an item information panel. Start waits for the scene,
 * reads this button's item index from its parent's name, then wires the sibling Button with a
 * camera, a sound, a click callback and sometimes a view area. The count buttons change counts in
 * the Bazaar_Generator's arrays, wrapping between minValue and maxValue. Checkout applies those
 * counts to GlobalVariable.player, saves them through UpdateData coroutines, settles gold or
 * credit and rebuilds the view. Leave reloads player data and hands control back to the town UI.
 */
using UnityEngine;
using System.Collections;
using System;
using Boo.Lang;

[Serializable]
[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(Button))]
[RequireComponent(typeof(MeshCollider))]
public class Bazaar_Button : MonoBehaviour
{
	/// <summary>
	/// Runs as a coroutine. The end-of-frame wait and the loop on "Unit Camera" hold back the
	/// wiring until that object exists. bazaar and index are set before the switch because
	/// setMinMaxValue and the callbacks read them.
	/// </summary>
	public new IEnumerator Start()
	{
		yield return new WaitForEndOfFrame();
		button = GetComponent<Button>();
		// Every type starts with sbazaarOn. Only closeInformation replaces it, with
		// bazaarItemInformationOn, the state that openInfo sets.
		button.condition = stateType.sbazaarOn;
		while (GameObject.Find("Unit Camera") == null)
			yield return null;
		bazaar = GameObject.Find("Bazaar Generator").GetComponent<Bazaar_Generator>();
		setInfo();
		switch (type)
		{
			case BazaarButtonType.addCount:
				button.setArea(bazaar.viewArea());
				button.usingCamera = GameObject.Find("Unit Camera").camera;
				// Synchronous actions return null to callFunction, while checkout and leave pass
				// back their coroutine.
				button.callFunction = () => { countAdd(); return null; };
				button.soundEffect = (AudioClip) Resources.Load("Audio/SoundEffect/Store_Adjustment", typeof(AudioClip));
				setMinMaxValue();
				break;
			case BazaarButtonType.subCount:
				button.setArea(bazaar.viewArea());
				button.usingCamera = GameObject.Find("Unit Camera").camera;
				button.callFunction = () => { countSub(); return null; };
				button.soundEffect = (AudioClip) Resources.Load("Audio/SoundEffect/Store_Adjustment", typeof(AudioClip));
				setMinMaxValue();
				break;
			case BazaarButtonType.checkout:
				button.usingCamera = GameObject.Find("Board Camera").camera;
				button.callFunction = () => checkOut();
				button.soundEffect = (AudioClip) Resources.Load("Audio/SoundEffect/Checkout", typeof(AudioClip));
				// Checkout and leave need an UpdateData on this object. An existing one is reused,
				// so the object never holds two.
				if (gameObject.GetComponent<UpdateData>() == null)
					update = gameObject.AddComponent<UpdateData>();
				else
					update = gameObject.GetComponent<UpdateData>();
				break;
			case BazaarButtonType.leave:
				button.usingCamera = GameObject.Find("Board Camera").camera;
				button.callFunction = () => leave();
				button.soundEffect = (AudioClip) Resources.Load("Audio/SoundEffect/Button_Confirm", typeof(AudioClip));
				if (gameObject.GetComponent<UpdateData>() == null)
					update = gameObject.AddComponent<UpdateData>();
				else
					update = gameObject.GetComponent<UpdateData>();
				break;
			case BazaarButtonType.openInformation:
				button.setArea(bazaar.viewArea());
				button.usingCamera = GameObject.Find("Unit Camera").camera;
				button.callFunction = () => { openInfo(); return null; };
				button.soundEffect = (AudioClip) Resources.Load("Audio/SoundEffect/Button_Confirm", typeof(AudioClip));
				break;
			case BazaarButtonType.closeInformation:
				button.condition = stateType.bazaarItemInformationOn;
				button.usingCamera = GameObject.Find("Board Camera").camera;
				button.callFunction = () => { closeInfo(); return null; };
				button.soundEffect = (AudioClip) Resources.Load("Audio/SoundEffect/Button_Confirm", typeof(AudioClip));
				break;
			default:
				Debug.Log("no this type : " + type);
				break;
		}
	}

	public void setInfo()
	{
		// Splits the name on the underscore character. A parent named "bazaar_3" gives {"bazaar",
		// "3"} and index 3. Any other prefix leaves index at 0, and a non-numeric second part
		// makes int.Parse throw.
		info = transform.parent.name.Split("_"[0]);
		if (info[0] == "bazaar")
			index = int.Parse(info[1]);
	}

	/// <summary>
	/// Steps up with wrap-around. With maxValue 5, a count of 5 becomes 0 and a count of 2 becomes
	/// 3. The clamp pulls a count above maxValue back to maxValue.
	/// </summary>
	public void countAdd()
	{
		BazaarType type = bazaar.bazaarType;
		switch (type)
		{
			case BazaarType.fairy:
				if (bazaar.bazaarFairy[index].count == maxValue)
					bazaar.bazaarFairy[index].count = minValue;
				else
					bazaar.bazaarFairy[index].count = Mathf.Clamp(bazaar.bazaarFairy[index].count + 1, minValue, maxValue);
				break;
			case BazaarType.prop:
				if (bazaar.bazaarProps[index].getCount() == maxValue)
					bazaar.bazaarProps[index].setCount(minValue);
				else
					bazaar.bazaarProps[index].setCount(Mathf.Clamp(bazaar.bazaarProps[index].getCount() + 1, minValue, maxValue));
				break;
			case BazaarType.armor:
				if (bazaar.bazaarArmor[index].count == maxValue)
					bazaar.bazaarArmor[index].count = minValue;
				else
					bazaar.bazaarArmor[index].count = Mathf.Clamp(bazaar.bazaarArmor[index].count + 1, minValue, maxValue);
				break;
			case BazaarType.ring:
				if (bazaar.bazaarRing[index].count == maxValue)
					bazaar.bazaarRing[index].count = minValue;
				else
					bazaar.bazaarRing[index].count = Mathf.Clamp(bazaar.bazaarRing[index].count + 1, minValue, maxValue);
				break;
			default:
				Debug.Log("no this type : " + bazaar.bazaarType);
				break;
		}
		// The unit view is refreshed after every press, even when the default branch only logs.
		StartCoroutine(bazaar.unitRefresh());
	}

	/// <summary>
	/// Mirrors countAdd: a count at minValue 0 wraps to maxValue, and any other count drops by one
	/// within the range.
	/// </summary>
	public void countSub()
	{
		BazaarType type = bazaar.bazaarType;
		switch (type)
		{
			case BazaarType.fairy:
				if (bazaar.bazaarFairy[index].count == minValue)
					bazaar.bazaarFairy[index].count = maxValue;
				else
					bazaar.bazaarFairy[index].count = Mathf.Clamp(bazaar.bazaarFairy[index].count - 1, minValue, maxValue);
				break;
			case BazaarType.prop:
				if (bazaar.bazaarProps[index].getCount() == minValue)
					bazaar.bazaarProps[index].setCount(maxValue);
				else
					bazaar.bazaarProps[index].setCount(Mathf.Clamp(bazaar.bazaarProps[index].getCount() - 1, minValue, maxValue));
				break;
			case BazaarType.armor:
				if (bazaar.bazaarArmor[index].count == minValue)
					bazaar.bazaarArmor[index].count = maxValue;
				else
					bazaar.bazaarArmor[index].count = Mathf.Clamp(bazaar.bazaarArmor[index].count - 1, minValue, maxValue);
				break;
			case BazaarType.ring:
				if (bazaar.bazaarRing[index].count == minValue)
					bazaar.bazaarRing[index].count = maxValue;
				else
					bazaar.bazaarRing[index].count = Mathf.Clamp(bazaar.bazaarRing[index].count - 1, minValue, maxValue);
				break;
			default:
				Debug.Log("no this type : " + bazaar.bazaarType);
				break;
		}
		StartCoroutine(bazaar.unitRefresh());
	}

	public IEnumerator checkOut()
	{
		// The total is read back from the text of the "Consumption" TextMesh, so that text must be
		// a plain integer or int.Parse throws.
		int gold = int.Parse(GameObject.Find("Consumption").GetComponent<TextMesh>().text);
		GameObject nowLoading = GameObject.Find("Little NowLoading");
		if (nowLoading == null)
			nowLoading = (GameObject) Instantiate((GameObject) Resources.Load("Prefab/Common/Little NowLoading", typeof(GameObject)));
		nowLoading.name = "Little NowLoading";
		// When buying, the funds check runs before any item change, so a short balance changes
		// nothing.
		if (bazaar.behaviourType == BazaarBehaviour.buy)
		{
			if (bazaar.filterType == Currency.gold && GlobalVariable.player.getMoney() < gold)
			{
				Destroy(nowLoading);
				yield break;
			}
			if (bazaar.filterType == Currency.credit && GlobalVariable.player.getCash() < gold)
			{
				Destroy(nowLoading);
				yield break;
			}
		}
		// In the fairy bazaar only selling changes items. Buying goes straight to the currency
		// settlement.
		if (bazaar.bazaarType == BazaarType.fairy)
		{
			if (bazaar.behaviourType == BazaarBehaviour.sell)
			{
				for (int i = 0; i < bazaar.bazaarFairy.Length; i++)
				{
					if (bazaar.bazaarFairy[i].count > 0)
					{
						// Each selected fairy is deleted on the server, and the coroutine waits
						// for that before removing it from the local player. A count above 0 works
						// here as a yes/no mark.
						yield return StartCoroutine(update.DeleteFairy(bazaar.bazaarFairy[i].databaseIdentifier, bazaar.bazaarFairy[i].nr, GlobalVariable.state));
						GlobalVariable.player.deleteFairy(bazaar.bazaarFairy[i].databaseIdentifier);
					}
				}
			}
		}
		else if (bazaar.bazaarType == BazaarType.prop)
		{
			if (bazaar.behaviourType == BazaarBehaviour.buy)
			{
				// Every count is added to the player first, then a single UpdateAllProps call
				// saves the whole props list.
				for (int i = 0; i < bazaar.bazaarProps.Length; i++)
				if (bazaar.bazaarProps[i].getCount() > 0)
					GlobalVariable.player.addProps(bazaar.bazaarProps[i].nr, bazaar.bazaarProps[i].getCount());
				yield return StartCoroutine(update.UpdateAllProps(GlobalVariable.state));
			}
			else if (bazaar.behaviourType == BazaarBehaviour.sell)
			{
				for (int i = 0; i < bazaar.bazaarProps.Length; i++)
				if (bazaar.bazaarProps[i].getCount() > 0)
					GlobalVariable.player.addProps(bazaar.bazaarProps[i].nr, -1 * bazaar.bazaarProps[i].getCount());
				yield return StartCoroutine(update.UpdateAllProps(GlobalVariable.state));
			}
		}
		else if (bazaar.bazaarType == BazaarType.armor)
		{
			if (bazaar.behaviourType == BazaarBehaviour.buy)
			{
				for (int i = 0; i < bazaar.bazaarArmor.Length; i++)
					if (bazaar.bazaarArmor[i].count > 0)
						GlobalVariable.player.addArmor(bazaar.bazaarArmor[i].nr, bazaar.bazaarArmor[i].count);
				yield return StartCoroutine(update.UpdateAllArmors(GlobalVariable.state));
			}
			else if (bazaar.behaviourType == BazaarBehaviour.sell)
			{
				for (int i = 0; i < bazaar.bazaarArmor.Length; i++)
				{
					if (bazaar.bazaarArmor[i].count > 0)
					{
						// Armor and rings are sold one record at a time by databaseIdentifier, the
						// same way as fairies.
						yield return StartCoroutine(update.DeleteArmor(bazaar.bazaarArmor[i].databaseIdentifier, GlobalVariable.state));
						GlobalVariable.player.deleteArmor(bazaar.bazaarArmor[i].databaseIdentifier);
					}
				}
			}
		}
		else if (bazaar.bazaarType == BazaarType.ring)
		{
			if (bazaar.behaviourType == BazaarBehaviour.buy)
			{
				for (int i = 0; i < bazaar.bazaarRing.Length; i++)
					if (bazaar.bazaarRing[i].count > 0)
						GlobalVariable.player.addRing(bazaar.bazaarRing[i].nr, bazaar.bazaarRing[i].count);
				yield return StartCoroutine(update.UpdateAllRings(GlobalVariable.state));
			}
			else if (bazaar.behaviourType == BazaarBehaviour.sell)
			{
				for (int i = 0; i < bazaar.bazaarRing.Length; i++)
				{
					if (bazaar.bazaarRing[i].count > 0)
					{
						yield return StartCoroutine(update.DeleteRing(bazaar.bazaarRing[i].databaseIdentifier, GlobalVariable.state));
						GlobalVariable.player.deleteRing(bazaar.bazaarRing[i].databaseIdentifier);
					}
				}
			}
		}
		else
		{
			Debug.Log("No the type : " + bazaar.bazaarType);
		}
		// Currency is settled only after the item changes have been saved.
		if (bazaar.filterType == Currency.gold)
		{
			if (bazaar.behaviourType == BazaarBehaviour.buy)
			{
				// Buying checks the balance a second time before taking the gold.
				if (GlobalVariable.player.getMoney() >= gold)
				{
					GlobalVariable.player.addMoney(-gold);
					yield return StartCoroutine(update.UpdateMoney());
				}
				else yield break;
			}
			else if (bazaar.behaviourType == BazaarBehaviour.sell)
			{
				GlobalVariable.player.addMoney(gold);
				yield return StartCoroutine(update.UpdateMoney());
			}
		}
		else if (bazaar.filterType == Currency.credit)
		{
			// With credit, only buying changes the balance, and selling leaves cash untouched.
			if (bazaar.behaviourType == BazaarBehaviour.buy)
			{
				if (GlobalVariable.player.getCash() >= gold)
				{
					GlobalVariable.player.addCash(-gold);
					// UpdateCash gets the "Shop Buy" label along with the state.
					yield return StartCoroutine(update.UpdateCash(GlobalVariable.state, "Shop Buy"));
				}
				else yield break;
			}
		}
		else
		{
			Debug.Log("No the type : " + bazaar.filterType);
		}
		// The view is rebuilt and the loading overlay removed only when every step above finishes;
		// the funds checks before the item changes remove it too, the ones after them do not.
		bazaar.bazaarRefresh();
		Destroy(nowLoading);
	}

	/// <summary>
	/// The state is set to town before refreshPlayerData, which receives it. The Town control is
	/// looked up before the wait and used once the bazaar UI is gone.
	/// </summary>
	public IEnumerator leave()
	{
		TownButtonControl control = null;
		GameObject nowLoading = null;
		GlobalVariable.state = stateType.town;
		control = GameObject.Find("Town").GetComponent<TownButtonControl>();
		nowLoading = GameObject.Find("Little NowLoading");
		if (nowLoading == null)
			nowLoading = (GameObject) Instantiate((GameObject) Resources.Load("Prefab/Common/Little NowLoading", typeof(GameObject)));
		nowLoading.name = "Little NowLoading";
		yield return StartCoroutine(update.refreshPlayerData(GlobalVariable.state));
		CallUI.instance.removeBazaarUI();
		Destroy(GameObject.Find("Bazaar Background Cover"));
		// background is set before mainUI is started, and mainUI receives that state.
		GlobalVariable.state = stateType.background;
		StartCoroutine(CallUI.instance.mainUI(GlobalVariable.state));
		control.townButtonStateSetting(true);
		Destroy(nowLoading);
	}

	/// <summary>
	/// Reuses a panel already in the scene, found by name, or creates one from the prefab. The new
	/// panel is renamed so that later lookups find it.
	/// </summary>
	public void openInfo()
	{
		Bazaar_Item_Information info = null;
		if (GameObject.Find("Bazaar_Item_Information"))
			info = GameObject.Find("Bazaar_Item_Information").GetComponent<Bazaar_Item_Information>();
		else
		{
			info = ((GameObject)Instantiate((GameObject)Resources.Load("Prefab/Town/Bazaar Item Information", typeof(GameObject)))).GetComponent<Bazaar_Item_Information>();
			info.gameObject.name = "Bazaar_Item_Information";
		}
		// Passing this button's index lets the panel show the same item the count buttons change.
		info.unitIndex = index;
		GlobalVariable.state = stateType.bazaarItemInformationOn;
	}

	/// <summary>
	/// Destroys the whole hierarchy under this button's root object and puts the bazaar state back
	/// to sbazaarOn.
	/// </summary>
	public void closeInfo()
	{
		Destroy(transform.root.gameObject);
		GlobalVariable.state = stateType.sbazaarOn;
	}

	public void getUpdateComponent() { }

	/// <summary>
	/// minValue is always 0. In sell mode fairies, armor and rings are capped at 1 because checkout
	/// removes each selected one as a single record. Buying fairies matches no case here, so
	/// maxValue keeps its current value.
	/// </summary>
	public void setMinMaxValue()
	{
		minValue = 0;
		switch (bazaar.behaviourType)
		{
			case BazaarBehaviour.buy:
				switch (bazaar.bazaarType)
				{
					case BazaarType.prop:
						maxValue = bazaar.bazaarProps[index].maxCount;
						break;
					case BazaarType.armor:
						maxValue = bazaar.bazaarArmor[index].maxCount;
						break;
					case BazaarType.ring:
						maxValue = bazaar.bazaarRing[index].maxCount;
						break;
				}
				break;
			case BazaarBehaviour.sell:
				switch (bazaar.bazaarType)
				{
					case BazaarType.fairy:
						maxValue = 1;
						break;
					case BazaarType.prop:
						maxValue = bazaar.bazaarProps[index].maxCount;
						break;
					case BazaarType.armor:
						maxValue = 1;
						break;
					case BazaarType.ring:
						maxValue = 1;
						break;
				}
				break;
		}
	}

	/// <summary>
	/// Chosen in the inspector; decides which branch of Start wires this button.
	/// </summary>
	public BazaarButtonType type;
	private Button button;
	private Bazaar_Generator bazaar;
	private UpdateData update;
	private string[] info;
	/// <summary>
	/// Position of this button's item in whichever Bazaar_Generator array matches bazaarType. It is
	/// parsed from the parent name.
	/// </summary>
	private int index;
	private int minValue;
	/// <summary>
	/// 99 stays in place when setMinMaxValue matches no case, or when setMinMaxValue is never
	/// called.
	/// </summary>
	private int maxValue = 99;
}
