/*
 * Fills an armor detail board with the armor picked in the "Grid Window" Unit_Generator, where
 * currectIndex indexes GlobalVariable.player.armors and -1 means no selection, which hides the
 * text fields and shows the empty image. Update rebuilds the board whenever the index changes or
 * the generator's refresh flag is set, and clears that flag so one request causes one rebuild.
 * boardSetting hands each child to a filler chosen by its name. The filler shows the armor's own
 * values, each next to a coloured difference from the armor currently equipped, and sets up the
 * equip button to either set or reset.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class Board_Armor : MonoBehaviour
{
	public Unit_Generator info;
	
	public int unitIndex;
	
	public int bufferUnitIndex;
	
	private String armorTexturePath = "Texture/UI/Equipment/";
	
	private String emptyTexturePath = "Texture/UI/Equipment/empty";
	
	public virtual void Start()
	{
		info = GameObject.Find("Grid Window").GetComponent<Unit_Generator>();
		unitIndex = info.currectIndex;
		boardSetting();
	}

	public virtual void Update()
	{
		// Rebuilds when either the selection has changed or an external refresh was requested.
		bool refreshFlag = true;
		bufferUnitIndex = info.currectIndex;
		if (bufferUnitIndex != unitIndex || info.refresh == refreshFlag)
		{
			// The refresh request is cleared here so the board is not rebuilt again on every
			// frame.
			info.refresh = false;
			unitIndex = bufferUnitIndex;
			boardSetting();
		}
	}

	public virtual void boardSetting()
	{
		foreach (Transform part in gameObject.GetComponentsInChildren<Transform>())
		{
			if (part.name != this.gameObject.name)
			{
				// Children that only carry fixed text or art fall through with no work, and any
				// name not listed is only logged.
				switch (part.name)
				{
					case "Attribute":
					{
						Attribute(part);
						break;
					}
					case "Board Background":
					{
						break;
					}
					case "Cancel":
					{
						break;
					}
					case "Check":
					{
						Equip(part);
						break;
					}
					case "Item Att Def":
					{
						break;
					}
					case "Item Att Def Value":
					{
						// The value fields run as coroutines because they position themselves from
						// the matching correction label's text, which is only final after this
						// pass.
						StartCoroutine_Auto(UnitAttDef(part));
						break;
					}
					case "Item Att Def Value Correction":
					{
						UnitAttDefCorrection(part);
						break;
					}
					case "Item Def":
					{
						break;
					}
					case "Item Def Value":
					{
						StartCoroutine_Auto(UnitDef(part));
						break;
					}
					case "Item Def Value Correction":
					{
						UnitDefCorrection(part);
						break;
					}
					case "Item Lv":
					{
						break;
					}
					case "Item Lv Value":
					{
						UnitLevel(part);
						break;
					}
					case "Sort":
					{
						UnitSort(part);
						break;
					}
					case "Title":
					{
						break;
					}
					case "Unit":
					{
						UnitBody(part);
						break;
					}
					case "Unit Description":
					{
						break;
					}
					case "Unit Description Sensing":
					{
						break;
					}
					case "Unit Name":
					{
						UnitName(part);
						break;
					}
					default:
					{
						Debug.Log(part.name + " is not existence.");
						break;
					}
				}
			}
		}
	}

	public virtual void Attribute(Transform part)
	{
		elements _elm = default(elements);
		if (unitIndex == -1)
		{
			part.renderer.enabled = false;
		}
		else
		{
			part.renderer.enabled = true;
			_elm = GlobalVariable.player.armors[unitIndex].element;
			if (_elm == elements.None)
			{
				part.renderer.material.mainTexture = ((Texture) Resources.Load("Texture/UI/Common/none", typeof(Texture)));
			}
			else
			{
				// The attribute texture name is built from the element's enum name, for example
				// attribute_ plus the element.
				part.renderer.material.mainTexture = ((Texture) Resources.Load("Texture/UI/Common/attribute_" + _elm, typeof(Texture)));
			}
		}
	}

	public virtual void Equip(Transform part)
	{
		// With no selection the button stays visible but cannot be pressed.
		if (unitIndex == -1)
		{
			part.GetComponent<ButtonFunction>().canPress = false;
		}
		else
		{
			part.GetComponent<ButtonFunction>().canPress = true;
		}
		// If the selected armor is the one equipped, and the equipped identifier is not "0", the
		// button becomes a reset that removes it; otherwise it is a set button that equips it.
		if (unitIndex == GlobalVariable.player.getEqArmor().index && GlobalVariable.player.getEqArmor().databaseIdentifier != "0")
		{
			part.GetComponent<ButtonFunction>().buttonType = ButtonType.removeEquipment;
			part.GetComponent<ButtonFunction>().button_up = ((Texture) Resources.Load("Texture/UI/Common/Button/reset", typeof(Texture)));
			part.GetComponent<ButtonFunction>().button_hover = ((Texture) Resources.Load("Texture/UI/Common/Button/reset_hover", typeof(Texture)));
			// buttonUP is called after swapping textures so the button shows its new resting
			// image.
			part.GetComponent<ButtonFunction>().buttonUP();
		}
		else
		{
			part.GetComponent<ButtonFunction>().buttonType = ButtonType.checkEquipment;
			part.GetComponent<ButtonFunction>().button_up = ((Texture) Resources.Load("Texture/UI/Common/Button/set", typeof(Texture)));
			part.GetComponent<ButtonFunction>().button_hover = ((Texture) Resources.Load("Texture/UI/Common/Button/set_hover", typeof(Texture)));
			part.GetComponent<ButtonFunction>().buttonUP();
		}
	}

	public virtual void LvValue(Transform part)
	{
		int _levelValue = default(int);
		if (unitIndex == -1)
		{
			part.renderer.enabled = false;
		}
		else
		{
			part.renderer.enabled = true;
			_levelValue = GlobalVariable.player.armors[unitIndex].level;
			part.GetComponent<TextMesh>().text = _levelValue.ToString();
		}
	}

	public virtual void UnitBody(Transform part)
	{
		int _nr = default(int);
		if (unitIndex == -1)
		{
			part.renderer.material.mainTexture = ((Texture) Resources.Load(emptyTexturePath, typeof(Texture)));
		}
		else
		{
			_nr = GlobalVariable.player.armors[unitIndex].nr;
			// The image path is built from the armor's nr, for example armor_7_192 for nr 7.
			part.renderer.material.mainTexture = ((Texture) Resources.Load(armorTexturePath + "armor_" + _nr + "_192", typeof(Texture)));
		}
	}

	public virtual void UnitName(Transform part)
	{
		String n = null;
		if (unitIndex == -1)
		{
			part.renderer.enabled = false;
		}
		else
		{
			part.renderer.enabled = true;
			n = GlobalVariable.player.armors[unitIndex].name;
			part.GetComponent<TextMesh>().text = n;
		}
	}

	public virtual void UnitSort(Transform part)
	{
		int w = default(int);
		// The sort icon is chosen by the sortKind enum's integer value, select_0, select_1 and so
		// on.
		w = (( int) info.sortKind);
		part.renderer.material.mainTexture = ((Texture) Resources.Load("Texture/UI/Common/Sort/select_" + w, typeof(Texture)));
	}

	public virtual IEnumerator UnitAttDef(Transform part)
	{
		String elementEffect = null;
		int shiftWords = default(int);
		if (unitIndex == -1)
		{
			part.renderer.enabled = false;
			yield break;
		}
		part.renderer.enabled = true;
		elementEffect = GlobalVariable.player.armors[unitIndex].elementEffectValue.ToString();
		// Waiting for the end of the frame lets UnitAttDefCorrection, which runs during the same
		// boardSetting pass, fill in its text first.
		yield return new WaitForEndOfFrame();
		shiftWords = GameObject.Find("Item Att Def Value Correction").GetComponent<TextMesh>().text.Length;
		var position = part.localPosition;
		// Moves the value 2 units left for each character of the correction label beyond 4: "( 0
		// )" (5 characters) puts it at -26.9, and "( +12 )" (7) puts it at -30.9.
		position.x = -24.9f - (2f * (shiftWords - 4));
		part.localPosition = position;
		part.GetComponent<TextMesh>().text = elementEffect;
	}

	public virtual void UnitAttDefCorrection(Transform part)
	{
		int _eqValue = default(int);
		int _nowValue = default(int);
		int _correctionValue = default(int);
		String text = null;
		if (unitIndex == -1)
		{
			part.renderer.enabled = false;
		}
		else
		{
			part.renderer.enabled = true;
			_eqValue = GlobalVariable.player.getEqArmor().elementEffectValue;
			_nowValue = GlobalVariable.player.armors[unitIndex].elementEffectValue;
			// Positive means the selected armor beats the equipped one: +3 shows green "( +3 )", 0
			// shows white "( 0 )", and -2 shows red "( -2 )".
			_correctionValue = _nowValue - _eqValue;
			if (_correctionValue > 0)
			{
				part.renderer.material.color = Color.green;
				text = "( +" + _correctionValue + " )";
			}
			else if (_correctionValue == 0)
			{
				part.renderer.material.color = Color.white;
				text = "( " + _correctionValue + " )";
			}
			else
			{
				part.renderer.material.color = Color.red;
				text = "( " + _correctionValue + " )";
			}
			part.GetComponent<TextMesh>().text = text;
		}
	}

	public virtual IEnumerator UnitDef(Transform part)
	{
		String effect = null;
		int shiftWords = default(int);
		if (unitIndex == -1)
		{
			part.renderer.enabled = false;
			yield break;
		}
		part.renderer.enabled = true;
		effect = GlobalVariable.player.armors[unitIndex].effectValue.ToString();
		// Waits for the same reason as UnitAttDef, since its shift depends on the defence
		// correction label.
		yield return new WaitForEndOfFrame();
		shiftWords = GameObject.Find("Item Def Value Correction").GetComponent<TextMesh>().text.Length;
		var position = part.localPosition;
		position.x = -24.9f - (2f * (shiftWords - 4));
		part.localPosition = position;
		part.GetComponent<TextMesh>().text = effect;
	}

	public virtual void UnitDefCorrection(Transform part)
	{
		int _eqValue = default(int);
		int _nowValue = default(int);
		int _correctionValue = default(int);
		String text = null;
		if (unitIndex == -1)
		{
			part.renderer.enabled = false;
		}
		else
		{
			part.renderer.enabled = true;
			_eqValue = GlobalVariable.player.getEqArmor().effectValue;
			_nowValue = GlobalVariable.player.armors[unitIndex].effectValue;
			// Uses the same colour and format rules as UnitAttDefCorrection, applied to the plain
			// effect value.
			_correctionValue = _nowValue - _eqValue;
			if (_correctionValue > 0)
			{
				part.renderer.material.color = Color.green;
				text = "( +" + _correctionValue + " )";
			}
			else if (_correctionValue == 0)
			{
				part.renderer.material.color = Color.white;
				text = "( " + _correctionValue + " )";
			}
			else
			{
				part.renderer.material.color = Color.red;
				text = "( " + _correctionValue + " )";
			}
			part.GetComponent<TextMesh>().text = text;
		}
	}

	public virtual void UnitLevel(Transform part)
	{
		String _level = null;
		if (unitIndex == -1)
		{
			part.renderer.enabled = false;
		}
		else
		{
			part.renderer.enabled = true;
			_level = GlobalVariable.player.armors[unitIndex].level.ToString();
			part.GetComponent<TextMesh>().text = _level;
		}
	}
}
