/*
 * Looks up the six town buttons by GameObject name and switches their canPress flags together,
 * refreshing each tint afterwards. Start disables all of them, and TownButton re-enables them
 * through townButtonStateSetting after the back action. Town_MainGate can be enabled only when
 * GlobalVariable.player.eqElf holds at least one entry that is neither null, empty nor "0".
 */
using UnityEngine;
using System;

[Serializable]
public class TownButtonControl : MonoBehaviour 
{
	string[]		townButtonName = {"Town_Home", "Town_MainGate", "Town_Shop", "Town_Fountain", "Town_Library", "Town_Pub"};
	TownButton[] 	townButton 	   = null;

	// Use this for initialization
	public void Start () 
	{
		// create button object
		getButtonObject();
		// button initialize
		townButtonStateSetting(false);
	}
	
	// create button object
	public void getButtonObject()
	{
		townButton = new TownButton[townButtonName.Length];
		
		for (int i = 0; i < townButton.Length; i++)
		{
			// Each button starts unpressable until a state setting opens it.
			townButton[i] = GameObject.Find(townButtonName[i]).GetComponent(typeof(TownButton)) as TownButton;
			townButton[i].canPress = false;
		}
	}

	// button state change
	public void townButtonStateSetting(bool canPress)
	{
		// Stays true unless an equipped entry is found, so an empty or all-"0" eqElf keeps the
		// gate disabled even when canPress is true.
		bool tempBool = true;
		
		foreach (TownButton item in townButton)
		{
			if (item.gameObject.name == "Town_MainGate")
			{
				for (int i = 0; i < GlobalVariable.player.eqElf.Length; i++)
				{
					if (!String.IsNullOrEmpty(GlobalVariable.player.eqElf[i]) && GlobalVariable.player.eqElf[i] != "0")
						tempBool = false;
				}
				
				if (tempBool)
					item.canPress = false;
				else
					item.canPress = canPress;
			}
			else
				item.canPress = canPress;

			// Applies the new flag to the material tint right away.
			item.buttonStateChange();
		}
	}

	// button state change - only open one button
	public void onlyOpenOneTownButton(string buttonName)
	{
		// Every button except buttonName is disabled, and the named one is enabled under the same
		// main-gate rule.
		bool tempBool = true;
		
		foreach (TownButton item in townButton)
		{
			if (item.gameObject.name != buttonName)
				item.canPress = false;
			
			else
			{
				switch (item.gameObject.name)
				{
				case "Town_MainGate":	for (int i = 0; i < GlobalVariable.player.eqElf.Length; i++)
										{
											if (!String.IsNullOrEmpty(GlobalVariable.player.eqElf[i]) && GlobalVariable.player.eqElf[i] != "0")
												tempBool = false;
										}
										if (tempBool)
											item.canPress = false;
										else
											item.canPress = true; break;

				default: item.canPress = true; break;
				}
			}
			item.buttonStateChange();
		}
	}
}
