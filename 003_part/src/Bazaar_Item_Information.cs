/*
 * Fills one item's information board in the bazaar from data held by the scene's Bazaar_Generator.
 * Start looks up the generator, picks one of three board-setting routines by bazaar type and runs
 * it once. Each routine walks the board's descendant transforms and, by object name, hands the
 * name, description, picture and element-icon parts to the matching fill method. Every fill method
 * reads bazaar.bazaarType again and indexes that type's array with unitIndex, so unitIndex must be
 * set before Start and be in range for the current type's array.
 */
using UnityEngine;

[System.Serializable]
public class Bazaar_Item_Information : MonoBehaviour
{
	public Bazaar_Generator bazaar;
	
	/// <summary>
	/// Position of the shown item in the generator's array for the current type (bazaarProps,
	/// bazaarArmor, bazaarRing or bazaarFairy); every fill method reads it.
	/// </summary>
	public int unitIndex;

	/// <summary>
	/// Chosen in Start by bazaar type and invoked once there; armor and ring share the same
	/// routine.
	/// </summary>
	public System.Action boardSetting;

	/// <summary>
	/// Folder prefixes for Resources.Load; UnitBody joins each with a file name built from the
	/// unit's number.
	/// </summary>
	private string armorTexturePath = "Texture/UI/Equipment/";
	private string ringTexturePath = "Texture/UI/Equipment/";
	private string propTexturePath = "Texture/UI/Props/";
	private string fairyTexturePath = "Texture/UI/Fairy/";

	public void Start () 
	{
		// The generator is found by the object name "Bazaar Generator", so that object must exist
		// in the scene when Start runs.
		bazaar = GameObject.Find("Bazaar Generator").GetComponent<Bazaar_Generator>();
		
		switch (bazaar.bazaarType)
		{
			case BazaarType.prop:
				boardSetting = propBoardSetting;
				break;
				
			case BazaarType.armor:
				boardSetting = eqBoardSetting;
				break;
				
			case BazaarType.ring:
				boardSetting = eqBoardSetting;
				break;

			case BazaarType.fairy:
				boardSetting = fairyBoardSetting;
				break;

			default:
				Debug.Log("no this type : " + bazaar.bazaarType);
				break;
		}
		
		// The board is filled only here; later changes to the generator's data show up only if a
		// setting method is called again.
		boardSetting();
	}
	
	/// <summary>
	/// Used for armor and ring. GetComponentsInChildren returns the object's own transform along
	/// with active descendants at any depth, which is why parts named like the root are skipped.
	/// Background, camera, frame and check parts are left as they are; any other name is only
	/// logged.
	/// </summary>
	public void eqBoardSetting()
	{
        foreach (Transform part in gameObject.GetComponentsInChildren<Transform>())
        {
            if (part.name != gameObject.name)
            {
                switch (part.name)
                {
                    case "Attribute":
                        Attribute(part);
                        break;

                    case "Board Background":
                        break;

                    case "Board Camera":
                        break;

                    case "Board Information Frame":
                        break;

                    case "Check":
                        break;

                    case "Description":
                        UnitDescription(part);
                        break;

                    case "Name":
                        UnitName(part);
                        break;

                    case "Noumenon":
                        UnitBody(part);
                        break;

                    default:
                        Debug.Log(part.name + " is not existence.");
                        break;
                }
            }
        }
	}
	
	/// <summary>
	/// Same walk as eqBoardSetting, except that the Attribute part's renderer is switched off, so
	/// Attribute is never called for props.
	/// </summary>
	public void propBoardSetting()
	{
        foreach (Transform part in gameObject.GetComponentsInChildren<Transform>())
        {
            if (part.name != gameObject.name)
            {
                switch (part.name)
                {
                    case "Attribute":
                        part.renderer.enabled = false;
                        break;

                    case "Board Background":
                        break;

                    case "Board Camera":
                        break;

                    case "Board Information Frame":
                        break;

                    case "Check":
                        break;

                    case "Description":
                        UnitDescription(part);
                        break;

                    case "Name":
                        UnitName(part);
                        break;

                    case "Noumenon":
                        UnitBody(part);
                        break;

                    default:
                        Debug.Log(part.name + " is not existence.");
                        break;
                }
            }
        }
	}

	/// <summary>
	/// Same dispatch as eqBoardSetting; the difference lies in Attribute, which reads the fairy's
	/// atkElement for the icon.
	/// </summary>
	public void fairyBoardSetting()
	{
        foreach (Transform part in gameObject.GetComponentsInChildren<Transform>())
        {
            if (part.name != gameObject.name)
            {
                switch (part.name)
                {
                    case "Attribute":
                        Attribute(part);
                        break;

                    case "Board Background":
                        break;

                    case "Board Camera":
                        break;

                    case "Board Information Frame":
                        break;

                    case "Check":
                        break;

                    case "Description":
                        UnitDescription(part);
                        break;

                    case "Name":
                        UnitName(part);
                        break;

                    case "Noumenon":
                        UnitBody(part);
                        break;

                    default:
                        Debug.Log(part.name + " is not existence.");
                        break;
                }
            }
        }
	}

	/// <summary>
	/// The enum value is concatenated as its member name, so the texture must be named "attribute_"
	/// followed by that name. NONE, a prop or an unmatched type load the common "none" texture. If
	/// Resources.Load finds nothing, the cast yields null and the material is left without a
	/// texture.
	/// </summary>
	public void Attribute (Transform part)
	{
		elements index = elements.NONE;
		switch (bazaar.bazaarType)
		{
			case BazaarType.prop:
				index = elements.NONE;
				break;
				
			case BazaarType.armor:
				index = bazaar.bazaarArmor[unitIndex].element;
				break;
				
			case BazaarType.ring:
				index = bazaar.bazaarRing[unitIndex].element;
				break;

			case BazaarType.fairy:
				index = bazaar.bazaarFairy[unitIndex].atkElement;
				break;

			default:
				Debug.Log("no this type : " + bazaar.bazaarType);
				break;
		}
		
		if (index == elements.NONE)
			part.renderer.material.mainTexture = Resources.Load("Texture/UI/Common/none", typeof(Texture) ) as Texture;
		else
			part.renderer.material.mainTexture = Resources.Load("Texture/UI/Common/attribute_" + index, typeof(Texture) ) as Texture;
	}

	public void UnitDescription (Transform part)
	{
		string description = null;
		switch (bazaar.bazaarType)
		{
			case BazaarType.prop:
				description = bazaar.bazaarProps[unitIndex].description;
				break;
				
			case BazaarType.armor:
				description = bazaar.bazaarArmor[unitIndex].description;
				break;
				
			case BazaarType.ring:
				description = bazaar.bazaarRing[unitIndex].description;
				break;

			case BazaarType.fairy:
				description = bazaar.bazaarFairy[unitIndex].description;
				break;

			default:
				Debug.Log("no this type : " + bazaar.bazaarType);
				break;
		}
		
		// The text passes through StringProcess.composing with 38 before it is shown; on an
		// unmatched type the value passed in is null.
		description = StringProcess.composing(description, 38);
		
		part.GetComponent<TextMesh>().text = description;
	}

	/// <summary>
	/// The path is folder, type prefix, unit number and size suffix; for example, armor with nr 5
	/// loads "Texture/UI/Equipment/armor_5_192". Rings use "_155" instead of "_192", and fairies
	/// take their number from getTextureNr() rather than a field.
	/// </summary>
	public void UnitBody (Transform part)
	{
		Texture body = null;
		switch (bazaar.bazaarType)
		{
			case BazaarType.prop:
				body = Resources.Load( propTexturePath + "item_" + bazaar.bazaarProps[unitIndex].picNr + "_192", typeof(Texture) ) as Texture;
				break;
				
			case BazaarType.armor:
				body = Resources.Load( armorTexturePath + "armor_" + bazaar.bazaarArmor[unitIndex].nr + "_192", typeof(Texture) ) as Texture;
				break;
				
			case BazaarType.ring:
				body = Resources.Load( ringTexturePath + "ring_" + bazaar.bazaarRing[unitIndex].nr + "_155", typeof(Texture) ) as Texture;
				break;

			case BazaarType.fairy:
				body = Resources.Load( fairyTexturePath + "eq_fairy_" + bazaar.bazaarFairy[unitIndex].getTextureNr() + "_192", typeof(Texture) ) as Texture;
				break;

			default:
				Debug.Log("no this type : " + bazaar.bazaarType);
				break;
		}
		// Assigned even when no case matched; body is then still null and the material is left
		// without a texture.
		part.renderer.material.mainTexture = body;
	}

	public void UnitName (Transform part)
	{
		string name = null;
		switch (bazaar.bazaarType)
		{
			case BazaarType.prop:
				name = bazaar.bazaarProps[unitIndex].name;
				break;
				
			case BazaarType.armor:
				name = bazaar.bazaarArmor[unitIndex].name;
				break;
				
			case BazaarType.ring:
				name = bazaar.bazaarRing[unitIndex].name;
				break;

			case BazaarType.fairy:
				name = bazaar.bazaarFairy[unitIndex].name;
				break;

			default:
				Debug.Log("no this type : " + bazaar.bazaarType);
				break;
		}
		
		// On an unmatched type name is still null when it reaches the TextMesh.
		part.GetComponent<TextMesh>().text = name;
	}
}
