/*
 * Fills a read-only information board for the item picked in the selection grid: an armor, a ring,
 * a fairy or a backpack prop. Start reads the Unit_Generator on "Grid Window" once, takes its
 * current index and picks one of three setting passes by the grid's selection type. There is no
 * Update here, so the board is drawn only at Start. Each pass walks the child transforms by name.
 * The helpers choose their data source from the same selection type.
 */
using UnityEngine;
using System;


public class Board_Information : MonoBehaviour
{
	/// <summary>
	/// Generator on "Grid Window" giving the selection type, the current index and, for props, the
	/// backpack list.
	/// </summary>
	public Unit_Generator info = null;
	/// <summary>
	/// Index into whichever list the selection type picks; no -1 check is made here, so it has to
	/// point at an existing entry.
	/// </summary>
	public int unitIndex;
	public int bufferUnitIndex;
	/// <summary>
	/// Set only for the three fairy slot types; otherwise it keeps its previous value.
	/// </summary>
	public int eqElfIndex;
	
	private string fairyTexturePath = "Texture/UI/Fairy/";

	public void Start()
	{
		info = GameObject.Find("Grid Window").GetComponent<Unit_Generator>();
		unitIndex = info.currectIndex;
		

		SelectionGridType selectionType= info.selectionType;
		// Armor and ring share one pass, the three fairy types a second, and the three prop types
		// a third. Any other type is only logged and the board is left as it is.
		if(selectionType == SelectionGridType.armor || 
			selectionType == SelectionGridType.ring)
			eqBoardSetting();
		
		else if(selectionType == SelectionGridType.fairy_1)
		{
			eqElfIndex = 0;
			fairyBoardSetting();
		}
			
		else if(selectionType == SelectionGridType.fairy_2)
		{
			eqElfIndex = 1;
			fairyBoardSetting();
		}
			
		else if(selectionType == SelectionGridType.fairy_3)
		{
			eqElfIndex = 2;
			fairyBoardSetting();
		}
			
		else if(	selectionType == SelectionGridType.props ||
				selectionType == SelectionGridType.props_fighting ||
				selectionType ==SelectionGridType.props_view)
		{
			propBoardSetting();
		}
			
		else
			Debug.Log("no this type : " + info.selectionType);

	}
	
	public virtual void fairyBoardSetting()
	{
		foreach(Transform eachTransform in this.gameObject.GetComponentsInChildren<Transform>())
		{
			if(eachTransform.name != this.gameObject.name)
			{
				string eachTransformName = eachTransform.name;
				
				// The fairy pass fills the attribute, description, name and picture and lights the
				// rarity marks; static parts are skipped and unknown names logged.
				if(eachTransformName == "Attribute")
					Attribute(eachTransform);

				else if(eachTransformName == "Board Background")
					continue;

				else if(eachTransformName == "Board Camera")
					continue;
				
				else if(eachTransformName == "Board Information Frame")
					continue;
				
				else if(eachTransformName == "Check")
					continue;
				
				else if(eachTransformName == "Description")
					UnitDescription(eachTransform);
				
				else if(eachTransformName == "Name")
					UnitName(eachTransform);

				else if(eachTransformName == "Noumenon")
					UnitBody(eachTransform);

				else if(eachTransformName == "Rare")
					UnitRare(eachTransform);
										
				else if(eachTransformName == "Rare 0")
					continue;

				else if(eachTransformName == "Rare 1")
					continue;
				
				else if(eachTransformName == "Rare 2")
					continue;

				else if(eachTransformName == "Rare 3")
					continue;
				
				else if(eachTransformName == "Rare 4")
					continue;
					
										
				else
					Debug.Log(eachTransform.name + " is not existence.");
			}
		}
	}// END fairyBoardSetting
	
	public virtual void eqBoardSetting()
	{
		foreach(Transform eachTransform in this.gameObject.GetComponentsInChildren<Transform>())
		{
			if(eachTransform.name != this.gameObject.name)
			{
				string eachTransformName = eachTransform.name;
				
				if(eachTransformName == "Attribute")
					Attribute(eachTransform);

				else if(eachTransformName == "Board Background")
					continue;

				else if(eachTransformName == "Board Camera")
					continue;
				
				else if(eachTransformName == "Board Information Frame")
					continue;
				
				else if(eachTransformName == "Check")
					continue;
				
				else if(eachTransformName == "Description")
					UnitDescription(eachTransform);
				
				else if(eachTransformName == "Name")
					UnitName(eachTransform);

				else if(eachTransformName == "Noumenon")
					UnitBody(eachTransform);

				else if(eachTransformName == "Rare")
					continue;
					
				else if(eachTransformName == "Rare 0" || eachTransformName == "Rare 1" ||
						eachTransformName == "Rare 2" || eachTransformName == "Rare 3" ||
						eachTransformName == "Rare 4")
					eachTransform.renderer.enabled=false;
										
				else
					Debug.Log(eachTransform.name + " is not existence.");
			}
		}
	}// END eqBoardSetting
	
	public virtual void propBoardSetting()
	{
		foreach(Transform eachTransform in this.gameObject.GetComponentsInChildren<Transform>())
		{
			if(eachTransform.name != this.gameObject.name)
			{
				string eachTransformName = eachTransform.name;
				
				// For props the attribute icon is hidden instead of drawn; the other parts are
				// handled as in the equipment pass.
				if(eachTransformName == "Attribute")
						eachTransform.renderer.enabled=false;

				else if(eachTransformName == "Board Background")
					continue;

				else if(eachTransformName == "Board Camera")
					continue;
				
				else if(eachTransformName == "Board Information Frame")
					continue;
				
				else if(eachTransformName == "Check")
					continue;
				
				else if(eachTransformName == "Description")
					UnitDescription(eachTransform);
				
				else if(eachTransformName == "Name")
					UnitName(eachTransform);

				else if(eachTransformName == "Noumenon")
					UnitBody(eachTransform);

				else if(eachTransformName == "Rare")
					continue;
					
				else if(eachTransformName == "Rare 0" || eachTransformName == "Rare 1" ||
						eachTransformName == "Rare 2" || eachTransformName == "Rare 3" ||
						eachTransformName == "Rare 4")
					eachTransform.renderer.enabled=false;
					
										
				else
					Debug.Log(eachTransform.name + " is not existence.");
			}
		}
	}// END propBoardSetting
	
	public virtual void  Attribute(Transform part)
	{
		elements atkEle = 0;
		SelectionGridType selectType = info.selectionType;

		// The element comes from the armor, ring or fairy list according to the selection type.
		// For any other type it keeps its default, and the "none" texture is loaded.
		if(selectType == SelectionGridType.armor)
			atkEle = GlobalVariable.player.armors[unitIndex].element;
		else if(selectType == SelectionGridType.ring)
			atkEle = GlobalVariable.player.rings[unitIndex].element;
		else if(	selectType == SelectionGridType.fairy_1 ||
				selectType == SelectionGridType.fairy_2 ||
				selectType == SelectionGridType.fairy_3)
			
			atkEle = GlobalVariable.player.fairies[unitIndex].atkElement;
	
		if(atkEle == default(elements))
			part.renderer.material.mainTexture = (Texture)Resources.Load("Texture/UI/Common/none", typeof(Texture));
		else
			part.renderer.material.mainTexture = (Texture)Resources.Load("Texture/UI/Common/attribute_" + atkEle.ToString(), typeof(Texture));

	}// END Attribute

	

	
	public virtual void UnitDescription(Transform part)
	{
		string description = null;
		SelectionGridType selectType = info.selectionType;

		if(selectType == SelectionGridType.armor)
			description = GlobalVariable.player.armors[unitIndex].description;
		else if(selectType == SelectionGridType.ring)
			description = GlobalVariable.player.rings[unitIndex].description;
		else if(	selectType == SelectionGridType.fairy_1 ||
				selectType == SelectionGridType.fairy_2 ||
				selectType == SelectionGridType.fairy_3)
			description = GlobalVariable.player.fairies[unitIndex].description;
		else if(	selectType == SelectionGridType.props ||
				selectType == SelectionGridType.props_fighting ||
				selectType == SelectionGridType.props_view)
			description = info.backpack[unitIndex].description;
		
		// Passed through StringProcess.composing with 38 before being shown; for a type that
		// matches no branch, null goes in.
		description = StringProcess.composing(description, 38);

		part.GetComponent<TextMesh>().text = description;
	}

	public virtual void UnitBody(Transform part)
	{
		Texture unitBody = null;
		
		// Copies the texture from the active scene object named "Unit", so this board mirrors the
		// picture already drawn there. GameObject.Find returns null when no active object has that
		// name.
		unitBody = GameObject.Find("Unit").renderer.material.mainTexture;
		part.renderer.material.mainTexture = unitBody;
		
	

	}// END UnitBody

	public virtual void UnitName(Transform part)
	{
		string name= null;
		SelectionGridType selectType = info.selectionType;

		// For props the name comes from the generator's backpack rather than the player's lists;
		// any other type sets the text to null.
		if(selectType == SelectionGridType.armor)
			name = GlobalVariable.player.armors[unitIndex].name;
		else if(selectType == SelectionGridType.ring)
			name = GlobalVariable.player.rings[unitIndex].name;
		else if(	selectType == SelectionGridType.fairy_1 ||
				selectType == SelectionGridType.fairy_2 ||
				selectType == SelectionGridType.fairy_3)
			name = GlobalVariable.player.fairies[unitIndex].name;
		else if(	selectType == SelectionGridType.props ||
				selectType == SelectionGridType.props_fighting ||
				selectType == SelectionGridType.props_view)
			name = info.backpack[unitIndex].name;
		
		part.GetComponent<TextMesh>().text=name;

	}// END UnitName

	public virtual void UnitRare(Transform part)
	{
		int rare = 0;
		
		// Always reads the fairies list, and only the fairy pass calls it. C, U, R and R+ map to 1
		// to 4; anything else maps to 0.
		string item_rare = GlobalVariable.player.fairies[unitIndex].rare;
		if(item_rare == "C")
			rare = 1;
		else if(item_rare == "U")
			rare = 2;
		else if(item_rare == "R")
			rare = 3;
		else if(item_rare == "R+")
			rare = 4;
		
		
		foreach(Transform eachTransform in part.GetComponentsInChildren<Transform>())
		{
			if(eachTransform.name == part.name)
				continue;

			// Character 5 of a child name such as "Rare 3" is its digit. Marks below the count are
			// shown, so "U" gives 2 and lights Rare 0 and Rare 1.
			if(char.GetNumericValue(eachTransform.name[5]) < rare)
				eachTransform.renderer.enabled=true;
			else
				eachTransform.renderer.enabled=false;
				
		}
		
	}// END UnitRare
}// END Board_Information
