/*
 * Shows how the unit selected in the "Grid Window" Unit_Generator compares with the fairy equipped
 * in the slot being edited, and builds combo skill boards that pair it with the other equipped
 * fairies. Start resolves that slot from the selection type, fills the stat and icon children,
 * builds the combo boards and only then sets flag, so Update stays idle until the first pass is
 * done. Update then polls currectIndex, and on a change refresh destroys the old combo boards
 * before redrawing everything for the new unit.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class Board_Addition_Information : MonoBehaviour
{
	public Unit_Generator info;
	
	public int unitIndex;
	
	public int bufferUnitIndex;
	
	public int eqElfIndex;
	
	/// <summary>
	/// Stays false until Start has finished its first pass.
	/// </summary>
	public bool flag;
	
	public virtual void Start()
	{
		info = GameObject.Find("Grid Window").GetComponent<Unit_Generator>();
		unitIndex = info.currectIndex;
		// If the selection type is none of the three fairy slots, eqElfIndex keeps its previous
		// value, which starts at 0.
		if (info.selectionType == SelectionGridType.fairy_1)
		{
			eqElfIndex = 0;
		}
		else if (info.selectionType == SelectionGridType.fairy_2)
		{
			eqElfIndex = 1;
		}
		else if (info.selectionType == SelectionGridType.fairy_3)
		{
			eqElfIndex = 2;
		}
		AdditionBoardSetting();
		createComboSkillBoard();
		flag = true;
	}

	public virtual void Update()
	{
		if (!flag)
		{
			return;
		}
		if (unitIndex != info.currectIndex)
		{
			unitIndex = info.currectIndex;
			StartCoroutine_Auto(refresh());
		}
	}

	public virtual IEnumerator refresh()
	{
		// Destroy only takes effect at the end of the frame, so waiting out deleteComboSkillBoard
		// lets the old boards vanish before new boards with the same names appear.
		yield return StartCoroutine_Auto(deleteComboSkillBoard());
		AdditionBoardSetting();
		createComboSkillBoard();
	}

	public virtual void AdditionBoardSetting()
	{
		foreach (Transform part in gameObject.GetComponentsInChildren<Transform>())
		{
			if (part.name != this.gameObject.name)
			{
				// Children are handled by name, and the board's own transform is skipped above;
				// frame, background and camera need no data, and any other name is only logged.
				switch (part.name)
				{
					case "Addition Atk":
					{
						additionAtk(part);
						break;
					}
					case "Addition Def":
					{
						additionDef(part);
						break;
					}
					case "Addition Luk":
					{
						additionLuk(part);
						break;
					}
					case "Board Addition Frame":
					{
						break;
					}
					case "Board Background":
					{
						break;
					}
					case "Board Camera":
					{
						break;
					}
					case "Head Icon":
					{
						headIcon(part);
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

	public virtual void createComboSkillBoard()
	{
		// Counts the pair boards made so far and doubles as each board's order, which sets its
		// name and vertical slot.
		int flag = 0;
		int[] comboIndex = new int[3];
		{
			for (int i = 0; i < GlobalVariable.player.eqElf.Length; i++)
			{
				// A slot gets a pair board only if it is filled (not null, empty or "0"), is not
				// the slot being edited, and holds a fairy other than the selected unit.
				if (!String.IsNullOrEmpty(GlobalVariable.player.eqElf[i]) && i != eqElfIndex && GlobalVariable.player.eqElf[i] != "0" && unitIndex != GlobalVariable.player.getEqFairy(i).index)
				{
					comboSkillBoard(unitIndex, GlobalVariable.player.getEqFairy(i).index, flag);
					flag++;
				}
			}
		}
		// With exactly two pair boards, for example editing slot 0 while slots 1 and 2 hold other
		// fairies, a third board at order 2 combines all three.
		if (flag == 2)
		{
			{
				for (int i = 0; i < GlobalVariable.player.eqElf.Length; i++)
				{
					comboIndex[i] = GlobalVariable.player.getEqFairy(i).index;
					if (i == eqElfIndex)
					{
						// The edited slot takes the selected unit in place of the fairy now
						// equipped there.
						comboIndex[i] = unitIndex;
					}
				}
			}
			comboSkillBoard(comboIndex, flag);
			flag++;
		}
	}

	public virtual IEnumerator deleteComboSkillBoard()
	{
		UnityEngine.Object.Destroy(GameObject.Find("Board Combo Skill 0"));
		UnityEngine.Object.Destroy(GameObject.Find("Board Combo Skill 1"));
		UnityEngine.Object.Destroy(GameObject.Find("Board Combo Skill 2"));
		yield return null;
	}

	public virtual void comboSkillBoard(int indexA, int indexB, int order)
	{
		// Pads the pair with -1 so both overloads give Board_ComboSkill a three-element array.
		comboSkillBoard(new int[] {indexA, indexB, -1}, order);
	}

	public virtual void comboSkillBoard(int[] comboIndex, int order)
	{
		GameObject comboSkillBoard = null;
		float _height = -8.7f;
		comboSkillBoard = (GameObject) UnityEngine.Object.Instantiate(((GameObject) Resources.Load("Prefab/Common/Board Combo Skill Unit", typeof(GameObject))));
		comboSkillBoard.name = "Board Combo Skill " + order;
		comboSkillBoard.GetComponent<Board_ComboSkill>().comboIndex = comboIndex;
		var position = comboSkillBoard.transform.localPosition;
		// Each board sits 8.7 units lower than the one before it: order 0 stays at the prefab's y,
		// order 1 moves down 8.7 and order 2 moves down 17.4.
		position.y = comboSkillBoard.transform.localPosition.y + (_height * order);
		comboSkillBoard.transform.localPosition = position;
		// Assigning the parent keeps the world position, so the offset is applied before the board
		// is attached.
		comboSkillBoard.transform.parent = this.transform;
	}

	public virtual void additionAtk(Transform part)
	{
		int _value;
		String text = default(String);
		// The attack difference is the selected unit minus the fairy in the edited slot: +5 is
		// green, +0 is white, and -3 is red with its own minus sign.
		_value = GlobalVariable.player.fairies[unitIndex].eqAtk - GlobalVariable.player.getEqFairy(eqElfIndex).eqAtk;
		if (_value > 0)
		{
			part.renderer.material.color = Color.green;
			text = "+" + _value;
		}
		else if (_value == 0)
		{
			part.renderer.material.color = Color.white;
			text = "+" + _value;
		}
		else
		{
			part.renderer.material.color = Color.red;
			text = "" + _value;
		}
		part.GetComponent<TextMesh>().text = text;
	}

	public virtual void additionDef(Transform part)
	{
		int _value;
		String text = default(String);
		// Uses the same difference and colour rules as additionAtk, applied to defence.
		_value = GlobalVariable.player.fairies[unitIndex].eqDef - GlobalVariable.player.getEqFairy(eqElfIndex).eqDef;
		if (_value > 0)
		{
			part.renderer.material.color = Color.green;
			text = "+" + _value;
		}
		else if (_value == 0)
		{
			part.renderer.material.color = Color.white;
			text = "+" + _value;
		}
		else
		{
			part.renderer.material.color = Color.red;
			text = "" + _value;
		}
		part.GetComponent<TextMesh>().text = text;
	}

	public virtual void additionLuk(Transform part)
	{
		int _value;
		String text = default(String);
		// Uses the same difference and colour rules as additionAtk, applied to luck.
		_value = GlobalVariable.player.fairies[unitIndex].eqLuk - GlobalVariable.player.getEqFairy(eqElfIndex).eqLuk;
		if (_value > 0)
		{
			part.renderer.material.color = Color.green;
			text = "+" + _value;
		}
		else if (_value == 0)
		{
			part.renderer.material.color = Color.white;
			text = "+" + _value;
		}
		else
		{
			part.renderer.material.color = Color.red;
			text = "" + _value;
		}
		part.GetComponent<TextMesh>().text = text;
	}

	public virtual void headIcon(Transform part)
	{
		Sex _sex = default(Sex);
		_sex = GlobalVariable.player.sex;
		// Any value other than Male gets the main_a texture.
		if (_sex == Sex.Male)
		{
			part.renderer.material.mainTexture = ((Texture) Resources.Load("Texture/UI/Common/Button/main_b_button_hover", typeof(Texture)));
		}
		else
		{
			part.renderer.material.mainTexture = ((Texture) Resources.Load("Texture/UI/Common/Button/main_a_button_hover", typeof(Texture)));
		}
	}
}
