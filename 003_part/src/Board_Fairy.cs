/*
 * Fills a fairy details board from the player's fairy list and keeps it in step with the selection
 * grid. Start waits to the end of a frame, finds the Unit_Generator on "Grid Window", maps the
 * grid's fairy slot type to an equip slot index and draws the board once. Update then polls the
 * generator's current index and refresh flag each frame and redraws on a change. Drawing walks the
 * board's child transforms and routes each one by its name to a method that sets its text, texture
 * or visibility. A fairy index of -1 means nothing is selected.
 */
using UnityEngine;
using System;
using System.Collections;

using System.Collections.Generic;

public class Board_Fairy : MonoBehaviour
{
	/// <summary>
	/// Unit_Generator on the "Grid Window" object; it supplies the selected index, the slot type,
	/// the sort kind and the refresh flag.
	/// </summary>
	public Unit_Generator info = null;
	/// <summary>
	/// Index into GlobalVariable.player.fairies that the board currently shows; -1 means nothing is
	/// selected and most parts are hidden.
	/// </summary>
	public int unitIndex;
	/// <summary>
	/// Latest index read from the generator in Update, compared with unitIndex to spot a new
	/// selection.
	/// </summary>
	public int bufferUnitIndex;
	/// <summary>
	/// Equip slot (0 to 2) this board edits; it is left unchanged when the grid type is none of the
	/// three fairy types.
	/// </summary>
	public int eqElfIndex;
	
	private string fairyTexturePath = "Texture/UI/Fairy/";
	private string emptyTexturePath = "Texture/UI/Equipment/empty";
	
	public IEnumerator Start()
	{
		yield return new WaitForEndOfFrame();
		
		info = GameObject.Find("Grid Window").GetComponent<Unit_Generator>();
		
		SelectionGridType selectionType= info.selectionType;
		if(selectionType == SelectionGridType.fairy_1)
			eqElfIndex = 0;
		else if(selectionType == SelectionGridType.fairy_2)
			eqElfIndex = 1;
		else if(selectionType == SelectionGridType.fairy_3)
			eqElfIndex = 2;
				
		unitIndex = info.currectIndex;
		boardSetting();
	}

	public void Update ()
	{
		bool check_refresh = true;

		bufferUnitIndex = info.currectIndex;
		
		// Redraws when the selection moved or when info.refresh was raised; the flag is cleared
		// first, so one request gives one redraw.
		if(bufferUnitIndex != unitIndex || info.refresh == check_refresh)
		{
			info.refresh = false;
			unitIndex = bufferUnitIndex;
			boardSetting();		
		}
		
	}// END Update
	
	public virtual void boardSetting()
	{
		// GetComponentsInChildren also returns the board's own transform, so the name check below
		// skips it, and it skips any child that shares the board's name. Names that hit continue
		// are static parts left as they are; unknown names are only logged.
		foreach(Transform eachTransform in this.gameObject.GetComponentsInChildren<Transform>())
		{
			if(eachTransform.name != this.gameObject.name)
			{
				string eachTransformName = eachTransform.name;
				
				if(eachTransformName == "Attribute")
					Attribute(eachTransform);

				else if(eachTransformName == "Board Background")
					continue;

				else if(eachTransformName == "Board Cost")
					continue;
					
				else if(eachTransformName == "Board Skill Little")
					continue;
					
				else if(eachTransformName == "Cancel")
					continue;

				else if(eachTransformName == "Check")
					Equip( eachTransform);
				
				else if(eachTransformName == "Item Attack")
					continue;

				else if(eachTransformName == "Item Attack Value")
					AttackValue(eachTransform);
										
				else if(eachTransformName == "Item Cost")
					continue;

				else if(eachTransformName == "Item Cost Value")
					CostValue( eachTransform);

				else if(eachTransformName == "Item Exp")
					continue;
				
				else if(eachTransformName == "Item Exp Value")
					ExpValue( eachTransform);

				else if(eachTransformName == "Item Lv")
					continue;

				else if(eachTransformName == "Item Lv Value")
					LvValue( eachTransform);
				
				else if(eachTransformName == "Item Mp")
					continue;

				else if(eachTransformName == "Item Mp Value")
					MpValue( eachTransform);
						
				else if(eachTransformName == "Item Skill Mp")
					continue;

				else if(eachTransformName == "Item Skill Mp Value")
					SkillMpValue( eachTransform);
					
				else if(eachTransformName == "Item Skill Name")
					SkillName( eachTransform, Color.white);
					
				else if(eachTransformName == "Item Skill Name Black")
					SkillName( eachTransform, Color.black);
					
				else if(eachTransformName == "Item Total Cost Value")
					TotalCost(eachTransform);
					
								
				else if(eachTransformName == "Sort")
					UnitSort( eachTransform);
				
				else if(eachTransformName == "Title")
					continue;
				
				else if(eachTransformName == "Unit")
					UnitBody( eachTransform);
								
				else if(eachTransformName == "Unit Description")
					continue;

				else if(eachTransformName == "Unit Description Sensing")
					continue;
				
				else if(eachTransformName == "Unit Info")
					continue;
				
				else if(eachTransformName == "Unit Info Icon")
					continue;
				
				else if(eachTransformName == "Unit Name")
					UnitName( eachTransform);

				else if(eachTransformName == "Unit Rare")
					UnitRare( eachTransform);
										
				else if(eachTransformName == "Unit Rare 0")
					continue;

				else if(eachTransformName == "Unit Rare 1")
					continue;
				
				else if(eachTransformName == "Unit Rare 2")
					continue;

				else if(eachTransformName == "Unit Rare 3")
					continue;
				
				else if(eachTransformName == "Unit Rare 4")
					continue;
					
				else
					Debug.Log(eachTransform.name + " is not existence.");
			}
		}
	}// END boardSetting
	

	public virtual void Attribute(Transform part)
	{
		elements atkEle = 0;

		// With no fairy the part is hidden, but atkEle keeps its default, so the "none" texture is
		// still assigned.
		if(unitIndex == -1)
			part.renderer.enabled=false;
		else
		{
			part.renderer.enabled=true;
			atkEle = GlobalVariable.player.fairies[unitIndex].atkElement;
		}

		if(atkEle == default(elements))
			part.renderer.material.mainTexture = (Texture)Resources.Load("Texture/UI/Common/none", typeof(Texture));
		else
			part.renderer.material.mainTexture = (Texture)Resources.Load("Texture/UI/Common/attribute_" + atkEle.ToString(), typeof(Texture));
		
	}// END Attribute

	public virtual void Equip(Transform part)
	{
		// The button offers removal only when the selected fairy is the one equipped in this
		// board's slot and that slot's databaseIdentifier is not "0"; in every other case it
		// offers equipping with the set textures.
		if(unitIndex == GlobalVariable.player.getEqFairy(eqElfIndex).index &&
			GlobalVariable.player.getEqFairy(eqElfIndex).databaseIdentifier != "0")
		{
			part.GetComponent<ButtonFunction>().buttonType = ButtonType.removeEquipment;
			part.GetComponent<ButtonFunction>().button_up = (Texture)Resources.Load("Texture/UI/Common/Button/reset", typeof(Texture));
			part.GetComponent<ButtonFunction>().button_hover = (Texture)Resources.Load("Texture/UI/Common/Button/reset_hover", typeof(Texture));

			part.GetComponent<ButtonFunction>().buttonUP();
		}
		else
		{
			part.GetComponent<ButtonFunction>().buttonType = ButtonType.checkEquipment;
			part.GetComponent<ButtonFunction>().button_up = (Texture)Resources.Load("Texture/UI/Common/Button/set", typeof(Texture));
			part.GetComponent<ButtonFunction>().button_hover = (Texture)Resources.Load("Texture/UI/Common/Button/set_hover", typeof(Texture));
						
			part.GetComponent<ButtonFunction>().buttonUP();
		}
		
	}// END Equip
	
	public virtual void CostValue(Transform part)
	{
		int itemCost= 0;
		
		if(unitIndex == -1)
			part.renderer.enabled=false;			
		else
		{
			part.renderer.enabled=true;
			itemCost = GlobalVariable.player.fairies[unitIndex].getCost();
		}
		
		// With no fairy the hidden text still becomes "0".
		part.GetComponent<TextMesh>().text=itemCost.ToString();

	}// END CostValue
	
	
	public virtual void ExpValue(Transform part)
	{
		int item_exp= 0;
		
		if(unitIndex == -1)
			part.renderer.enabled=false;			
		else
		{
			part.renderer.enabled=true;

			// Experience still needed for the next level: nextLevelExp 120 and current exp 75 give
			// "45". At or above levelMax the text is "-----" instead. With no fairy the text is
			// left as it was.
			item_exp = GlobalVariable.player.fairies[unitIndex].nextLevelExp - GlobalVariable.player.fairies[unitIndex].getExp();

			if(GlobalVariable.player.fairies[unitIndex].getLevel() >= GlobalVariable.player.fairies[unitIndex].levelMax)
				part.GetComponent<TextMesh>().text= "-----";
			else		
				part.GetComponent<TextMesh>().text=item_exp.ToString();
		}
		
	}// END ExpValue
	
	public virtual void LvValue(Transform part)
	{
		int item_lv = 0;
		
		if(unitIndex == -1)
			part.renderer.enabled=false;			
		else
		{	
			part.renderer.enabled=true;
			item_lv = GlobalVariable.player.fairies[unitIndex].getLevel();
		}
		
		part.GetComponent<TextMesh>().text=item_lv.ToString();
		
	}// END LvValue
	
	public virtual void MpValue(Transform part)
	{
		string item_mp = null;
		
		if(unitIndex == -1)
			part.renderer.enabled=false;			
		else
		{	
			part.renderer.enabled=true;

			// Shown as current over maximum, such as "30/50"; with no fairy the text is set to
			// null.
			item_mp = GlobalVariable.player.fairies[unitIndex].getMp().ToString() + "/" + GlobalVariable.player.fairies[unitIndex].mpMax;
		}

		part.GetComponent<TextMesh>().text=item_mp;

	}// END MpValue

	
	public virtual void SkillMpValue(Transform part)
	{
		int skillIndex = 0;
		int skillMp = 0;
		
		if(unitIndex == -1)
			part.renderer.enabled=false;			
		else
		{	
			part.renderer.enabled=true;

			// The fairy's equipped skill index picks the row of BattleVariables.SkillTable whose
			// mpCost is shown; with no fairy the hidden text is "0".
			skillIndex = GlobalVariable.player.fairies[unitIndex].eqSkillIndex;
			skillMp = BattleVariables.SkillTable[skillIndex].mpCost;
		}

		part.GetComponent<TextMesh>().text=skillMp.ToString();
	}// END SkillMpValue

	public virtual void SkillName(Transform part, Color color)
	{
		int skillIndex = 0;
		string skillName = null;
		
		if(unitIndex == -1)
			part.renderer.enabled=false;			
		else
		{	
			part.renderer.enabled=true;

			skillIndex = GlobalVariable.player.fairies[unitIndex].eqSkillIndex;
			skillName = BattleVariables.SkillTable[skillIndex].name;
		}
		// The colour is set even when the part is hidden, so the white and black variants each
		// keep their own colour.
		part.renderer.material.color = color;
		part.GetComponent<TextMesh>().text=skillName;
	}// END SkillName

	public virtual void TotalCost(Transform part)
	{
		int totalCost= 0;
		int costMax = 0;
		string assignText = null;
		ButtonFunction check = null;

		if(unitIndex == -1)
		 	part.renderer.enabled=false;
		else
		{
			part.renderer.enabled=true;			
			costMax	= GlobalVariable.player.costMax;

			
			// Adds the costs of the fairies equipped in each slot except the one named by the
			// digit at position 6 of this board's name, then adds the selected fairy's cost.
			// char.GetNumericValue returns -1 for a non-digit, and then no slot is skipped.
			// Example: digit '1', slots 0 and 2 costing 5 and 8, selected fairy 6 and costMax 20
			// give "19/20".
			for(int i =0 ; i < GlobalVariable.player.eqElf.Length ; i++)
			{
				// the shortest way to convert a char to int 
				if(i != char.GetNumericValue(this.gameObject.name[6]) )
					totalCost += GlobalVariable.player.getEqFairy(i).getCost();	
			}
	
			totalCost +=  GlobalVariable.player.fairies[unitIndex].getCost();
		
			// Over the limit, the active scene object named "Check" is made unpressable and the
			// total turns red.
			if(totalCost > costMax)
			{
				check = GameObject.Find("Check").GetComponent<ButtonFunction>();	
				check.canPress = false;
				part.renderer.material.color = Color.red;
			}
			else
			{
				check = GameObject.Find("Check").GetComponent<ButtonFunction>();	
				check.canPress = true;
				
				
				// Within the limit, pressing is still blocked if a fairy with the same
				// databaseIdentifier sits in any slot other than eqElfIndex, which keeps one fairy
				// from filling two slots.
				for(int i =0 ; i < GlobalVariable.player.eqElf.Length ; i++)
				{
					
					if(eqElfIndex != i)
						if(GlobalVariable.player.fairies[unitIndex].databaseIdentifier == GlobalVariable.player.getEqFairy(i).databaseIdentifier)
							check.GetComponent<ButtonFunction>().canPress = false;
				}

				part.renderer.material.color = Color.white;
				
			}	
		}
		
		// With no fairy the hidden text reads "0/0".
		part.GetComponent<TextMesh>().text=totalCost + "/" + costMax;
		
	}// END TotalCost
	
	
	public virtual void UnitBody(Transform part)
	{
		int fairyNR = 0;
		int fairyLV = 0;
		int matureLv= 0;

		// With no fairy the empty equipment texture is loaded and the renderer's visibility is not
		// touched.
		if(unitIndex == -1)
			part.renderer.material.mainTexture = (Texture)Resources.Load(emptyTexturePath, typeof(Texture));
		else
        {
			part.renderer.enabled=true;
			fairyNR = GlobalVariable.player.fairies[unitIndex].nr;
			fairyLV = GlobalVariable.player.fairies[unitIndex].getLevel();
			matureLv= GlobalVariable.player.fairies[unitIndex].matureLevel;
			
			// Uses the "b" picture once the level reaches matureLevel and the "a" one before. For
			// example, nr 7 at level 30 with matureLevel 25 loads
			// "Texture/UI/Fairy/eq_fairy_7b_192".
			if(fairyLV >= matureLv)
				part.renderer.material.mainTexture = (Texture)Resources.Load(fairyTexturePath + "eq_fairy_" + fairyNR + "b_192", typeof(Texture));
			else
				part.renderer.material.mainTexture = (Texture)Resources.Load(fairyTexturePath + "eq_fairy_" + fairyNR + "a_192", typeof(Texture));
		}
		
	}// END UnitBody

	public virtual void UnitName(Transform part)
	{
		string item_name= null;
		
		// With no fairy the text is hidden but keeps its old value.
		if(unitIndex == -1)
			part.renderer.enabled=false;			
		else
		{
			part.renderer.enabled=true;
			item_name = GlobalVariable.player.fairies[unitIndex].name;
			part.GetComponent<TextMesh>().text=item_name;
		}
			
	}// END UnitName

	public virtual void UnitRare(Transform part)
	{
		int rare = 0;

		if(unitIndex == -1)
			rare = 0;
		else
		{
			string item_rare = GlobalVariable.player.fairies[unitIndex].rare;
			// Maps the rarity code to a count of lit marks: C 1, U 2, R 3, R+ 4. Any other code,
			// or no fairy, gives 0.
			if(item_rare == "C")
				rare = 1;
			else if(item_rare == "U")
				rare = 2;
			else if(item_rare == "R")
				rare = 3;
			else if(item_rare == "R+")
				rare = 4;
		}
		
		foreach(Transform eachTransform in part.GetComponentsInChildren<Transform>())
		{
			if(eachTransform.name == part.name)
				continue;

			// Character 10 of a child name such as "Unit Rare 2" is its digit. Marks whose digit
			// is below the count are shown, so "R" shows marks 0 to 2 and hides 3 and 4.
			if(char.GetNumericValue(eachTransform.name[10]) < rare)
				eachTransform.renderer.enabled=true;
			else
				eachTransform.renderer.enabled=false;
		}
		
	}// END UnitRare

	public virtual void UnitSort(Transform part)
	{
		int index = 0;

		// The generator's sort kind, cast to int, picks the texture select_N.
		index = (int)info.sortKind;
		
		part.renderer.material.mainTexture = (Texture)Resources.Load("Texture/UI/Common/Sort/select_" + index , typeof(Texture));
		
	}// END UnitSort
	

	public virtual void AttackValue(Transform part)
	{
		int atk = 0;
		
		if(unitIndex == -1)
			part.renderer.enabled=false;			
		else
		{
			part.renderer.enabled=true;

			// The attack comes from getAtkInFairy; with no fairy the hidden text becomes "0".
			atk = GlobalVariable.player.fairies[unitIndex].getAtkInFairy();
		}

		part.GetComponent<TextMesh>().text = atk.ToString();
		
	}// END AttackValue
}// END Board_Fairy
