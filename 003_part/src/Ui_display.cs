/*
 * Sets this object's material texture from the player's current equipment, choosing what to show
 * by displayType. Start loads the "none" texture, waits for the end of the frame, then calls
 * reset. reset reads the player's three fairy ids in eqElf, plus eqArmor and eqRing. The "_exist"
 * types show either original or none, depending on whether a slot holds an id. The other types
 * query the player for the item and pass its nr, element or atkElement as an int to textureSelect.
 * textureSelect turns that index into a Resources path, and index 0 always means nothing is
 * equipped.
 */
using UnityEngine;
using System;
using System.Collections;

[System.Serializable]
[RequireComponent(typeof(MeshRenderer))]
public class UI_Display:MonoBehaviour{
	  
    public DisplayType displayType;
	public Texture original;
	/// <summary>
	/// Loaded in Start, so it is still null if setNone runs before Start.
	/// </summary>
	private Texture none;
	
	/// <summary>
	/// Prefix for element icons; textureSelect appends the elements enum name.
	/// </summary>
	private string attributeTexturePath = "Texture/UI/Common/";
		
	public IEnumerator Start(){
		none = Resources.Load("Texture/UI/Common/none", typeof(Texture)) as Texture;
		yield return new WaitForEndOfFrame();
		reset();
	}
	
	/// <summary>
	/// index 0 gives an empty slot for every handled type. mature only affects fairy art, where it
	/// picks the "b" texture over the "a" texture.
	/// </summary>
	public virtual void textureSelect(int index,bool mature)
	{
		switch(displayType)
		{
			case DisplayType.frame_eq_fairy_1:
			case DisplayType.frame_eq_fairy_2:
			case DisplayType.frame_eq_fairy_3:
			// Frame types need a ButtonFunction on the same object; its up and hover textures are
			// swapped so the button keeps the chosen look.
			ButtonFunction buttonComponent=null;
			buttonComponent = gameObject.GetComponent(typeof(ButtonFunction)) as ButtonFunction;
			
			if(index == 0)
			{
				buttonComponent.button_up=Resources.Load("Texture/UI/Common/empty", typeof(Texture)) as Texture;
				buttonComponent.button_hover=Resources.Load("Texture/UI/Common/empty", typeof(Texture)) as Texture;
				renderer.material.mainTexture = buttonComponent.button_up;
			}else{
				buttonComponent.button_up=Resources.Load("Texture/UI/Common/select_item_b", typeof(Texture)) as Texture;
				buttonComponent.button_hover=Resources.Load("Texture/UI/Common/select_item_b", typeof(Texture)) as Texture;
				renderer.material.mainTexture = buttonComponent.button_up;
			}
			break;
			// Example: index 3 with mature true loads "Texture/UI/Fairy/eq_fairy_3b_192".
			case DisplayType.eq_fairy_1:
			case DisplayType.eq_fairy_2:
			case DisplayType.eq_fairy_3:
			if(index == 0)renderer.material.mainTexture=Resources.Load("Texture/UI/Common/none", typeof(Texture)) as Texture;
			else if(mature)renderer.material.mainTexture=Resources.Load("Texture/UI/Fairy/eq_fairy_"+index+"b_192",typeof(Texture)) as Texture;
			else renderer.material.mainTexture=Resources.Load("Texture/UI/Fairy/eq_fairy_"+index+"a_192",typeof(Texture)) as Texture;
			
			break;
			// Armor, ring and attribute types are handled by the if chain below; any type not
			// listed leaves the texture unchanged.
			default:
			if(displayType == DisplayType.frame_eq_armor||displayType == DisplayType.frame_eq_ring)
			{
				buttonComponent = gameObject.GetComponent(typeof(ButtonFunction)) as ButtonFunction;
				if(index == 0)
				{
					buttonComponent.button_up=Resources.Load("Texture/UI/Common/empty", typeof(Texture)) as Texture;
					buttonComponent.button_hover=Resources.Load("Texture/UI/Common/empty", typeof(Texture)) as Texture;
					renderer.material.mainTexture = buttonComponent.button_up;
				}else{
					buttonComponent.button_up=Resources.Load("Texture/UI/Common/select_item_b", typeof(Texture)) as Texture;
					buttonComponent.button_hover=Resources.Load("Texture/UI/Common/select_item_b", typeof(Texture)) as Texture;
					renderer.material.mainTexture = buttonComponent.button_up;
				}

			}else if(displayType == DisplayType.eq_armor)
			{
				// Example: armor index 5 loads "armor_5_192", while rings use the "_155" suffix.
				if(index == 0)renderer.material.mainTexture=Resources.Load("Texture/UI/Common/none", typeof(Texture)) as Texture;
				else renderer.material.mainTexture=Resources.Load("Texture/UI/Equipment/armor_"+index+"_192",typeof(Texture)) as Texture;
			}else if(displayType == DisplayType.eq_ring)
			{
				if(index == 0)renderer.material.mainTexture=Resources.Load("Texture/UI/Common/none", typeof(Texture)) as Texture;
				else renderer.material.mainTexture=Resources.Load("Texture/UI/Equipment/ring_"+index+"_155",typeof(Texture)) as Texture;
			}else if(displayType == DisplayType.fairy_1_attribute
			||displayType == DisplayType.fairy_2_attribute
			||displayType == DisplayType.fairy_3_attribute
			||displayType == DisplayType.eq_armor_attribute
			||displayType == DisplayType.eq_ring_attribute)
				{
					// The file name uses the elements member for index, and an index with no
					// member yields its plain number instead.
					if(index == 0)setNone();
					else renderer.material.mainTexture=Resources.Load(attributeTexturePath+"attribute_"+System.Enum.ToObject(typeof(elements),index), typeof(Texture)) as Texture;

				}
			break;

		}
	}
	
	/// <summary>
	/// Used by every caller except the eq_fairy types, so fairy art loaded this way would be the
	/// "a" version.
	/// </summary>
	public virtual void textureSelect(int index){
		textureSelect(index,false);
	}
	
	/// <summary>
	/// Rebuilds the texture from the equipment held at call time; Start calls it once, and it is
	/// public so it can be called again.
	/// </summary>
	public virtual void reset(){
		Fairies fairy =null;
		switch(displayType)
		{

			// A slot counts as empty when its id is null, "" or "0".
			case DisplayType.fairy_1_exist:
				if(String.IsNullOrEmpty(GlobalVariable.player.eqElf[0])) setNone();
				else if(GlobalVariable.player.eqElf[0]=="0")setNone();
				else renderer.material.mainTexture=original;
				break;
			case DisplayType.fairy_2_exist:
				if(String.IsNullOrEmpty(GlobalVariable.player.eqElf[1])) setNone();
				else if(GlobalVariable.player.eqElf[1]=="0")setNone();
				else renderer.material.mainTexture=original;
				break;
			case DisplayType.fairy_3_exist:
				if(String.IsNullOrEmpty(GlobalVariable.player.eqElf[2])) setNone();
				else if(GlobalVariable.player.eqElf[2]=="0")setNone();
				else renderer.material.mainTexture=original;
				break;
				
			// Frame types pass nr only so textureSelect can tell an empty slot (0) from a filled
			// one.
			case DisplayType.frame_eq_fairy_1:
				textureSelect((GlobalVariable.player.query(GlobalVariable.player.eqElf[0],typeof(Fairies)) as Fairies).nr);
			break;
			
			case DisplayType.frame_eq_fairy_2:
			textureSelect((GlobalVariable.player.query(GlobalVariable.player.eqElf[1],typeof(Fairies)) as Fairies).nr);
			break;
			
			case DisplayType.frame_eq_fairy_3:
			textureSelect((GlobalVariable.player.query(GlobalVariable.player.eqElf[2],typeof(Fairies)) as Fairies).nr);
			break;
			
			case DisplayType.eq_fairy_1:
			fairy = GlobalVariable.player.query(GlobalVariable.player.eqElf[0],typeof(Fairies)) as Fairies;
			// Example: level 10 with matureLevel 10 counts as mature and shows the "b" art.
			textureSelect(fairy.nr,(fairy.getLevel()>=fairy.matureLevel));
			break;
			
			case DisplayType.eq_fairy_2:
			fairy = GlobalVariable.player.query(GlobalVariable.player.eqElf[1],typeof(Fairies)) as Fairies;
			textureSelect(fairy.nr,(fairy.getLevel()>=fairy.matureLevel));
			break;
			
			case DisplayType.eq_fairy_3:
			fairy = GlobalVariable.player.query(GlobalVariable.player.eqElf[2],typeof(Fairies)) as Fairies;
			textureSelect(fairy.nr,(fairy.getLevel()>=fairy.matureLevel));
			break;
			
			case DisplayType.eq_armor_exist:
				if(String.IsNullOrEmpty(GlobalVariable.player.eqArmor)) setNone();
				else if(GlobalVariable.player.eqArmor=="0")setNone();
				else renderer.material.mainTexture=original;
				break;
			case DisplayType.eq_ring_exist:
				if(String.IsNullOrEmpty(GlobalVariable.player.eqRing)) setNone();
				else if(GlobalVariable.player.eqRing=="0")setNone();
				else renderer.material.mainTexture=original;
				break;
			//eqipment
			case DisplayType.frame_eq_armor:
			// Frame and icon share one lookup; textureSelect branches on displayType to pick the
			// frame or the item picture.
			case DisplayType.eq_armor:
			textureSelect((GlobalVariable.player.query(GlobalVariable.player.eqArmor,typeof(Armor)) as Equipment).nr);

			break;
			case DisplayType.frame_eq_ring:
			case DisplayType.eq_ring:
			
			textureSelect((GlobalVariable.player.query(GlobalVariable.player.eqRing,typeof(Ring)) as Equipment).nr);
			
			break;
			
			case DisplayType.fairy_1_attribute:
			// The attack element, cast to int, indexes the elements enum for the icon name.
			textureSelect((int)(GlobalVariable.player.query(GlobalVariable.player.eqElf[0],typeof(Fairies)) as Fairies).atkElement);
			break;
			
			case DisplayType.fairy_2_attribute:
			textureSelect((int)(GlobalVariable.player.query(GlobalVariable.player.eqElf[1],typeof(Fairies)) as Fairies).atkElement);
			break;
			
			case DisplayType.fairy_3_attribute:
			textureSelect((int)(GlobalVariable.player.query(GlobalVariable.player.eqElf[2],typeof(Fairies)) as Fairies).atkElement);
			break;
			
			case DisplayType.eq_armor_attribute:
			// Armor and ring attribute icons use the item's element field, not atkElement.
			textureSelect((int)(GlobalVariable.player.query(GlobalVariable.player.eqArmor,typeof(Armor)) as Equipment).element);
			
			break;
			
			case DisplayType.eq_ring_attribute:
			textureSelect((int)(GlobalVariable.player.query(GlobalVariable.player.eqRing,typeof(Ring)) as Equipment).element);
			break;

		}		
	}
	
	public virtual void setNone()
	{
		renderer.material.mainTexture = none;
	}

	public virtual void Main(){}
}
