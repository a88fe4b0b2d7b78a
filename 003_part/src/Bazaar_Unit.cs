/*
 * Shows one bazaar list entry (picture, name, count, price or credit, stock or level, icon) for
 * the item the generator holds at the index encoded in the object's name. Start waits until the
 * end of the first frame, finds the "Bazaar Generator", parses the index, fills the entry and then
 * sets flag so that Update may run. Update rebuilds the entry each time the generator's refresh
 * flag turns true. unitSet dispatches each descendant part by name to a set method; all of these
 * switch on bazaar.bazaarType, and some also on filterType or behaviourType.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Bazaar_Unit : MonoBehaviour
{
	private Bazaar_Generator bazaar;
	
	/// <summary>
	/// Pieces of the object name split at underscores; only the second piece is used.
	/// </summary>
	private string[] info;
	
	/// <summary>
	/// Position in the generator's array for the current bazaar type, parsed from the object name.
	/// </summary>
	private int index;

	/// <summary>
	/// oneTime makes a refresh that lasts several frames rebuild the entry only once. flag stays
	/// false until Start has found the generator, so Update never reads a null bazaar.
	/// </summary>
	private bool oneTime = true;
	private bool flag;
	
	private string armorTexturePath = "Texture/UI/Equipment/";
	private string ringTexturePath = "Texture/UI/Equipment/";
	private string propTexturePath = "Texture/UI/Props/";
	private string fairyTexturePath = "Texture/UI/Fairy/";
	private string iconTexturePath = "Texture/UI/Common/Icon/";

	public System.Collections.IEnumerator Start ()
	{
		// Lookup and setup run only after the first frame has ended, not in the first step of
		// Start.
		yield return new WaitForEndOfFrame();
		
		bazaar = GameObject.Find("Bazaar Generator").GetComponent<Bazaar_Generator>();
		
		setInfo();
		
		unitSet();

		flag = true;
	}
	
	public void setInfo ()
	{
		// "_"[0] is the char '_'. For a name such as "Unit_3", info is {"Unit","3"} and index is
		// 3. A name without an underscore throws IndexOutOfRangeException, and a non-numeric
		// second piece makes int.Parse throw FormatException.
		info = gameObject.name.Split("_"[0]);
		index = int.Parse(info[1]);
	}
	
	public void Update ()
	{
		if (!flag)
			return;

		// The entry is rebuilt on the first frame that refresh is true. Once refresh reads false
		// again, oneTime is reset, so the next true value triggers another rebuild.
		if (bazaar.refresh == true)
		{
			if (oneTime == true)
			{
				oneTime = false;
				unitSet();
			}
		}
		else
		{
			oneTime = true;
		}
	}

	/// <summary>
	/// Parts are matched by exact name at any depth. The root is skipped, the listed placeholder
	/// parts are left as they are, and unknown names are only logged.
	/// </summary>
	public void unitSet ()
	{
		Transform[] subObject = null;

		subObject = GetComponentsInChildren<Transform>();

        foreach (Transform part in subObject)
        {
            if (part.name != gameObject.name)
            {
                switch (part.name)
                {
                    case "Unit Add":
                        break;

                    case "Unit Background":
                        break;

                    case "Unit Body":
                        setBody(part);
                        break;

                    case "Unit Count":
                        setCount(part);
                        break;

                    case "Unit Icon":
                        setIcon(part);
                        break;

                    case "Unit Information":
                        break;

                    case "Unit Name":
                        setName(part);
                        break;

                    case "Unit Price":
                        // The generator's currency filter decides whether the gold price or the
                        // credit is shown; the same filter picks the "G" or "P" label in
                        // setCurrencyText.
                        switch (bazaar.filterType)
                        {
                            case Currency.gold:
                                setPrice(part);
                                break;

                            case Currency.credit:
                                setCredit(part);
                                break;

                            default:
                                Debug.Log("no this type : " + bazaar.filterType);
                                break;
                        }
                        break;

                    case "Unit Stock":
                        setStockOrLv(part);
                        break;

                    case "Unit Sub":
                        break;

                    case "Unit Text G":
                        setCurrencyText(part);
                        break;

                    case "Unit Text Sale":
                        break;

                    default:
                        Debug.Log("SubObject no one own the name, " + part.name);
                        break;
                }
            }
        }
	}

	/// <summary>
	/// picNr holds a prop's picNr or an equipment's nr; fairies pass getTextureNr() directly. Rings
	/// load the "_155" size and the others "_192".
	/// </summary>
	public void setBody (Transform part)
	{
		int picNr = 0;
		switch (bazaar.bazaarType)
		{
			case BazaarType.prop:
				picNr = bazaar.bazaarProps[index].picNr;
				part.renderer.material.mainTexture = Resources.Load( propTexturePath + "item_" + picNr + "_192", typeof(Texture) ) as Texture;
				break;
				
			case BazaarType.armor:
				picNr = bazaar.bazaarArmor[index].nr;
				
				part.renderer.material.mainTexture = Resources.Load( armorTexturePath + "armor_" + picNr + "_192", typeof(Texture) ) as Texture;
				break;
				
			case BazaarType.ring:
				picNr = bazaar.bazaarRing[index].nr;
				part.renderer.material.mainTexture = Resources.Load( ringTexturePath + "ring_" + picNr + "_155", typeof(Texture) ) as Texture;
				break;

			case BazaarType.fairy:
				part.renderer.material.mainTexture = Resources.Load( fairyTexturePath + "eq_fairy_" + bazaar.bazaarFairy[index].getTextureNr() + "_192", typeof(Texture) ) as Texture;
				break;

			default:
				Debug.Log("no this type : " + bazaar.bazaarType);
				break;
		}
	}

	/// <summary>
	/// Props use getCount() while the other types read a count field; an unmatched type shows 0.
	/// </summary>
	public void setCount (Transform part)
	{
		int count = 0;
		switch (bazaar.bazaarType)
		{
			case BazaarType.prop:
				count = bazaar.bazaarProps[index].getCount();
				break;

			case BazaarType.armor:
				count = bazaar.bazaarArmor[index].count;
				break;

			case BazaarType.ring:
				count = bazaar.bazaarRing[index].count;
				break;

            case BazaarType.fairy:
                count = bazaar.bazaarFairy[index].count;
                break;

			default:
				Debug.Log("no this type : " + bazaar.bazaarType);
				break;
		}

		part.GetComponent<TextMesh>().text = count.ToString();
	}

	/// <summary>
	/// Buying always shows the item icon with y scale 3.6. Selling shows it for props, and for
	/// armor, ring and fairy it shows the "lv" icon with y scale 2, matching setStockOrLv, which
	/// shows a level in those cases. Only the y scale changes; x and z keep their values.
	/// </summary>
	public void setIcon (Transform part)
	{
		Vector3 scale;
		switch (bazaar.behaviourType)
		{
			case BazaarBehaviour.buy:
				part.renderer.material.mainTexture = Resources.Load("Texture/UI/Common/Icon/item", typeof(Texture)) as Texture;
                scale = part.localScale;
                scale.y = 3.6f;
                part.localScale = scale;
				break;
				
			case BazaarBehaviour.sell:
				switch (bazaar.bazaarType)
				{
					case BazaarType.prop:
                        part.renderer.material.mainTexture = Resources.Load("Texture/UI/Common/Icon/item", typeof(Texture)) as Texture;
                        scale = part.localScale;
                        scale.y = 3.6f;
                        part.localScale = scale;
						break;
						
					case BazaarType.armor:
					case BazaarType.ring:
                    case BazaarType.fairy:
                        part.renderer.material.mainTexture = Resources.Load("Texture/UI/Common/lv", typeof(Texture)) as Texture;
                        scale = part.localScale;
                        scale.y = 2;
                        part.localScale = scale;
						break;
						
					default:
						Debug.Log("no this type : " + bazaar.bazaarType);
						break;
				}
				break;
				
			default:
				Debug.Log("no this type : " + bazaar.behaviourType);
				break;
		}
	}

	public void setName (Transform part)
	{
		string name = null;
		switch (bazaar.bazaarType)
		{
			case BazaarType.prop:
				name = bazaar.bazaarProps[index].name;
				break;
				
			case BazaarType.armor:
				name = bazaar.bazaarArmor[index].name;
				break;
				
			case BazaarType.ring:
				name = bazaar.bazaarRing[index].name;
				break;

			case BazaarType.fairy:
				name = bazaar.bazaarFairy[index].name;
				break;

			default:
				Debug.Log("no this type : " + bazaar.bazaarType);
				break;
		}
		
		part.GetComponent<TextMesh>().text = name;
	}

	public void setPrice (Transform part)
	{
		int price = 0;
		switch (bazaar.bazaarType)
		{
			case BazaarType.prop:
				price = bazaar.bazaarProps[index].price;
				break;
				
			case BazaarType.armor:
				price = bazaar.bazaarArmor[index].price;
				break;
				
			case BazaarType.ring:
				price = bazaar.bazaarRing[index].price;
				break;

			case BazaarType.fairy:
				// Fairies keep their gold price in money rather than price.
				price = bazaar.bazaarFairy[index].money;
				break;

			default:
				Debug.Log("no this type : " + bazaar.bazaarType);
				break;
		}
		
		part.GetComponent<TextMesh>().text = price.ToString();
	}

	public void setCredit (Transform part)
	{
		int credit = 0;
		// Only props, armor and rings have a credit case; for a fairy the default logs and 0 is
		// shown.
		switch (bazaar.bazaarType)
		{
			case BazaarType.prop:
				credit = bazaar.bazaarProps[index].credit;
				break;
				
			case BazaarType.armor:
				credit = bazaar.bazaarArmor[index].credit;
				break;
				
			case BazaarType.ring:
				credit = bazaar.bazaarRing[index].credit;
				break;

			default:
				Debug.Log("no this type : " + bazaar.bazaarType);
				break;
		}
		
		part.GetComponent<TextMesh>().text = credit.ToString();
	}

	/// <summary>
	/// When buying, this shows how many of the item the player already holds; when selling, it
	/// shows the unit's level for armor, rings and fairies. Props show the player's held count in
	/// both modes.
	/// </summary>
	public void setStockOrLv (Transform part)
	{
		int stockOrLv = 0;
		// This local hides the field of the same name, so the unit's own position is read below as
		// this.index.
		int index = 0;
		switch (bazaar.bazaarType)
		{
			case BazaarType.prop:
				index = GlobalVariable.player.getPropIndex(bazaar.bazaarProps[this.index].nr);
				// getPropIndex returns -1 when the player has no such prop; 0 is then shown and
				// backpack is not indexed.
				if (index == -1)
					stockOrLv = 0;
				else
					stockOrLv = GlobalVariable.player.backpack[index].getCount();
				break;
				
			case BazaarType.armor:
				switch (bazaar.behaviourType)
				{
					case BazaarBehaviour.buy:
						stockOrLv = GlobalVariable.player.getArmorsStock(bazaar.bazaarArmor[this.index].nr);
						break;

					case BazaarBehaviour.sell:
						stockOrLv = bazaar.bazaarArmor[this.index].level;
						break;

					default:
						Debug.Log("no this type : " + bazaar.behaviourType);
						break;
				}
				break;
				
			case BazaarType.ring:
				switch (bazaar.behaviourType)
				{
					case BazaarBehaviour.buy:
						stockOrLv = GlobalVariable.player.getRingsStock(bazaar.bazaarRing[this.index].nr);
						break;

					case BazaarBehaviour.sell:
						stockOrLv = bazaar.bazaarRing[this.index].level;
						break;

					default:
						Debug.Log("no this type : " + bazaar.behaviourType);
						break;
				}
				break;

			case BazaarType.fairy:
				// This inner switch has no default: buying a fairy only logs, and any other
				// behaviour leaves 0.
				switch (bazaar.behaviourType)
				{
					case BazaarBehaviour.buy:
						Debug.Log("no this type.");
						break;

					case BazaarBehaviour.sell:
						stockOrLv = bazaar.bazaarFairy[this.index].getLevel();
						break;
				}
				break;

			default:
				Debug.Log("no this type : " + bazaar.bazaarType);
				break;
		}
		
		part.GetComponent<TextMesh>().text = stockOrLv.ToString();
	}
	
	public void setCurrencyText (Transform part)
	{
		// Starts as "G", so a filter value other than gold or credit still shows the gold label.
		string text = "G";
		
		switch (bazaar.filterType)
		{
			case Currency.gold:
				text = "G";
				break;
				
			case Currency.credit:
				text = "P";
				break;
		}
		
		part.GetComponent<TextMesh>().text = text;
	}
}
