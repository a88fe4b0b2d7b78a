/*
 * Fills in one cell of an inventory grid for a fairy, armor piece, ring or prop by choosing
 * textures, label texts and visibility for the objects beneath it. Start waits for the end of the
 * first frame, finds the Unit_Generator on the "Grid Window" object, copies its sort order, parses
 * this object's name with setInfo and then calls refresh. refresh picks one of four set methods by
 * the name's first segment. Each set method walks the transforms under this object and, by each
 * one's name, hands it to a unit helper. The helpers read the player's global lists or the
 * generator's backpack. setInfo must run before refresh or any helper, since they all read info,
 * index, nr and dbID.
 */
using System;
using System.Collections;
using UnityEngine;

[System.Serializable]
public class Unit : MonoBehaviour
{
    /// <summary>
    /// Assigned in Start. It supplies the starting sortKind and, for props, the backpack list that
    /// index points into.
    /// </summary>
    private Unit_Generator unitGenerator;
    /// <summary>
    /// Holds the name segments in order: classification, dbID, nr, index and an optional fifth
    /// value. The switches below test info[0], not classification.
    /// </summary>
    private string[] info; //check array [element_ID_Nr_index_sp]
    /// <summary>
    /// The constructor fills these Resources folders, and the helpers append a file name to them
    /// before calling Resources.Load.
    /// </summary>
    private string fairyTexturePath;
    private string armorTexturePath;
    private string ringTexturePath;
    private string propsTexturePath;
    private string frameTexturePath;
    private string iconTexturePath;
    private string labelTexturePath;
    /// <summary>
    /// Resources path of the blank texture, used when an attribute or equip icon does not apply.
    /// </summary>
    private string none;
    private string classification;
    /// <summary>
    /// Kept as text and compared with the player's equipped ids. In unitFrame and unitIcon the
    /// value "0" never counts as equipped.
    /// </summary>
    private string dbID;
    /// <summary>
    /// Picture number used in the fairy, armor and ring body texture names.
    /// </summary>
    private int nr;
    /// <summary>
    /// Position in the player's fairies, armors or rings list, or in the generator's backpack for
    /// props. getIndex returns it.
    /// </summary>
    private int index;
    /// <summary>
    /// Optional fifth name segment, left at 0 when the name has only four parts. Only unitSesing
    /// reads it, as an equip slot to skip.
    /// </summary>
    private int spPar;
    /// <summary>
    /// Decides which labels a fairy cell shows. Start copies it from the generator once; after
    /// that, refresh uses whatever value the field holds when it is called.
    /// </summary>
    public SortKind sortKind;
    public bool flag;

	/// <summary>
	/// Only sets the folder paths. All scene lookups wait for Start.
	/// </summary>
	public Unit ()
	{
        fairyTexturePath = "Texture/UI/Fairy/";
        armorTexturePath = "Texture/UI/Equipment/";
        ringTexturePath = "Texture/UI/Equipment/";
        propsTexturePath = "Texture/UI/Props/";
        frameTexturePath = "Texture/UI/Common/";
        iconTexturePath = "Texture/UI/Common/Icon/";
        labelTexturePath = "Texture/UI/Common/";
        none = "Texture/UI/Common/none";
	}

    /*------------------------------------------------------------*/
    /*                        Start of Unit                       */
    /*------------------------------------------------------------*/ 	
    
    public virtual IEnumerator Start()
    {
        // Because of this wait, the generator lookup and the name parsing happen only after the
        // first frame has been drawn, so anything set on this object or the generator during that
        // frame is seen.
        yield return new WaitForEndOfFrame();
        // GameObject.Find only matches an active object named "Grid Window". That object must
        // carry a Unit_Generator, or the next line fails.
        unitGenerator = GameObject.Find("Grid Window").GetComponent<Unit_Generator>();
        sortKind = unitGenerator.sortKind;
        // This must come before refresh, because refresh and every helper index into info and use
        // nr, index and dbID.
        setInfo();
        refresh();
    }

    /*------------------------------------------------------------*/
    /*                       Update of Unit                       */
    /*------------------------------------------------------------*/ 

    public virtual void Update()
    {
    }
    
    /*------------------------------------------------------------*/
    /*                        setInfo of Unit                     */
    /*------------------------------------------------------------*/ 

    public virtual void setInfo()
    {
        // Example: the name "fairy_12_3_0_1" gives classification "fairy", dbID "12", nr 3, index
        // 0 and spPar 1. A segment can never contain '_' itself.
        info = gameObject.name.Split('_');
        classification = info[0];
        dbID = info[1];
        // int.Parse throws if the third or fourth segment is not a whole number. A name with fewer
        // than four segments fails on the array index.
        nr = int.Parse(info[2]);
        index = int.Parse(info[3]);
        // The fifth segment is optional; without it, spPar keeps its previous value, which starts
        // at 0.
        if(info.Length > 4)
            spPar = int.Parse(info[4]);
    }

    /*------------------------------------------------------------*/
    /*                        fairySet of Unit                    */
    /*------------------------------------------------------------*/ 
    
    public virtual void fairySet()
    {
        Transform[] all = null;		
        // GetComponentsInChildren returns this object's own transform plus every active descendant
        // at any depth, not just the direct children.
        all = GetComponentsInChildren<Transform>();

        foreach(Transform part in all)
        {
            // This skips the object itself. Any descendant that happens to share this object's
            // name is skipped as well.
            if(part.name != this.gameObject.name)
            {
                switch (part.name)
                {
                    case "Attribute":
                        unitAttribute(part);
                        break;
                    case "Base_Texture":
                        unitBody(part);
                        break;
                    case "Cost_Text":
                        // Cost label and value are shown only in the two cost sorts. Example: with
                        // costDes, cost shows and level hides; with rareAsc, cost and level both
                        // hide and the stars show; with any other sort, only the level shows.
                        if(sortKind == SortKind.costDes || sortKind == SortKind.costAsc)
                        {
                            part.renderer.enabled = true;
                            unitCostText(part);
                        }
                        else
                            part.renderer.enabled = false;
                        break;
                    case "Cost_Value":
                        if(sortKind == SortKind.costDes || sortKind == SortKind.costAsc)
                        {
                            part.renderer.enabled = true;
                            unitCostValue(part);
                        }
                        else
                            part.renderer.enabled = false;
                        break;
                    case "Frame":
                        unitFrame(part);
                        break;
                    case "Icon":
                        unitIcon(part);
                        break;
                    case "Lv_Text":
                        // Level is shown unless the sort is a rare sort or a cost sort, so at most
                        // one of level and cost is visible.
                        if(sortKind != SortKind.rareDes && sortKind != SortKind.rareAsc
                            && sortKind != SortKind.costDes && sortKind != SortKind.costAsc)
                        {
                            part.renderer.enabled = true;
                            unitLvText(part);
                        }
                        else
                            part.renderer.enabled = false;
                        break;
                    case "Lv_Value":
                        if(sortKind != SortKind.rareDes && sortKind != SortKind.rareAsc
                            && sortKind != SortKind.costDes && sortKind != SortKind.costAsc)
                        {
                            part.renderer.enabled = true;
                            unitLvValue(part);
                        }
                        else
                            part.renderer.enabled = false;
                        break;
                    case "Prop Count":
                        // Prop count and prop icon never appear on a fairy cell.
                        part.renderer.enabled = false;
                        break;
                    case "Prop Icon":
                        part.renderer.enabled = false;
                        break;
                    case "Rare":
                        // The stars are set only in the two rare sorts; otherwise the Rare object
                        // itself is left as it is.
                        if(sortKind == SortKind.rareDes || sortKind == SortKind.rareAsc)
                            unitRare(part);
                        break;
                    case "Rare_0":
                    case "Rare_1":
                    case "Rare_2":
                    case "Rare_3":
                    case "Rare_4":
                        // In a rare sort these cases change nothing, which leaves star visibility
                        // to unitRare. In other sorts only this case touches them, so the order in
                        // which the walk reaches Rare and Rare_N does not matter.
                        if(sortKind != SortKind.rareDes && sortKind != SortKind.rareAsc)
                            part.renderer.enabled = false;
                        break;
                    case "Sensing Area":
                        // Disables picking for a fairy that is already equipped in another slot;
                        // see unitSesing.
                        unitSesing(part);
                        break;
                    default:
                        // Unknown names are only logged; the object itself is left unchanged.
                        Debug.Log("SubObject no one own the name, " + part.name);
                        break;
                }
            }
        }
    }
    
    /*------------------------------------------------------------*/
    /*                         armorSet of Unit                   */
    /*------------------------------------------------------------*/ 
    
    public virtual void armorSet()
    {
        // This is the same walk as fairySet, but it ignores sortKind: cost, level and rare are
        // always filled. For armor, the cost value therefore reads 0 and unitRare changes nothing.
        Transform[] all = null;
        all = GetComponentsInChildren<Transform>();

        foreach(Transform part in all)
        {
            if(part.name != this.gameObject.name)
            {
                switch (part.name)
                {
                    case "Attribute":
                        unitAttribute(part);
                        break;
                    case "Base_Texture":
                        unitBody(part);
                        break;
                    case "Cost_Text":
                        unitCostText(part);
                        break;
                    case "Cost_Value":
                        unitCostValue(part);
                        break;
                    case "Frame":
                        unitFrame(part);
                        break;
                    case "Icon":
                        unitIcon(part);
                        break;
                    case "Lv_Text":
                        unitLvText(part);
                        break;
                    case "Lv_Value":
                        unitLvValue(part);
                        break;
                    case "Prop Count":
                        part.renderer.enabled = false;
                        break;
                    case "Prop Icon":
                        part.renderer.enabled = false;
                        break;
                    case "Rare":
                        unitRare(part);
                        break;
                    case "Rare_0":
                    case "Rare_1":
                    case "Rare_2":
                    case "Rare_3":
                    case "Rare_4":
                        // Star objects and the sensing area keep their current state for armor.
                        break;
                    case "Sensing Area":
                        break;
                    default:
                        Debug.Log("SubObject no one own the name, " + part.name);
                        break;
                }
            }
        }
    }
    
    /*------------------------------------------------------------*/
    /*                         ringSet of Unit                   */
    /*------------------------------------------------------------*/ 
    
    public virtual void ringSet()
    {
        // Identical to armorSet except that unitBody picks the ring texture for the "rings" case.
        Transform[] all = null;
        all = GetComponentsInChildren<Transform>();

        foreach(Transform part in all)
        {
            if(part.name != this.gameObject.name)
            {
                switch (part.name)
                {
                    case "Attribute":
                        unitAttribute(part);
                        break;
                    case "Base_Texture":
                        unitBody(part);
                        break;
                    case "Cost_Text":
                        unitCostText(part);
                        break;
                    case "Cost_Value":
                        unitCostValue(part);
                        break;
                    case "Frame":
                        unitFrame(part);
                        break;
                    case "Icon":
                        unitIcon(part);
                        break;
                    case "Lv_Text":
                        unitLvText(part);
                        break;
                    case "Lv_Value":
                        unitLvValue(part);
                        break;
                    case "Prop Count":
                        part.renderer.enabled = false;
                        break;
                    case "Prop Icon":
                        part.renderer.enabled = false;
                        break;
                    case "Rare":
                        unitRare(part);
                        break;
                    case "Rare_0":
                    case "Rare_1":
                    case "Rare_2":
                    case "Rare_3":
                    case "Rare_4":
                        break;
                    case "Sensing Area":
                        break;
                    default:
                        Debug.Log("SubObject no one own the name, " + part.name);
                        break;
                }
            }
        }
    }
    
    /*------------------------------------------------------------*/
    /*                         propsSet of Unit                   */
    /*------------------------------------------------------------*/ 
    
    public virtual void propsSet()
    {
        // A prop cell shows only its body, frame and count. Attribute, cost, icon, level and star
        // objects are hidden, while Prop Icon, Rare and Sensing Area are left untouched.
        Transform[] all = null;
        all = GetComponentsInChildren<Transform>();

        foreach(Transform part in all)
        {
            if(part.name != this.gameObject.name)
            {
                switch (part.name)
                {
                    case "Attribute":
                        part.renderer.enabled = false;
                        break;
                    case "Base_Texture":
                        unitBody(part);
                        break;
                    case "Cost_Text":
                    case "Cost_Value":
                        part.renderer.enabled = false;
                        break;
                    case "Frame":
                        unitFrame(part);
                        break;
                    case "Icon":
                        part.renderer.enabled = false;
                        break;
                    case "Lv_Text":
                    case "Lv_Value":
                        part.renderer.enabled = false;
                        break;
                    case "Prop Count":
                        unitCount(part);
                        break;
                    case "Prop Icon":
                        break;
                    case "Rare":
                        break;
                    case "Rare_0":
                    case "Rare_1":
                    case "Rare_2":
                    case "Rare_3":
                    case "Rare_4":
                        part.renderer.enabled = false;
                        break;
                    case "Sensing Area":
                        break;
                    default:
                        Debug.Log("SubObject no one own the name, " + part.name);
                        break;
                }
            }
        }
    }
    
    /*------------------------------------------------------------*/
    /*                      unitAttribute of Unit                 */
    /*------------------------------------------------------------*/ 
    
    public virtual void unitAttribute(Transform part)
    {
        // Starts at the zero value. An unrecognised info[0] keeps it there, and that cell then
        // gets the blank texture.
        elements ele = new elements();
        switch (info[0])
        {
            case "fairy":
                // Fairies are keyed by their attack element; armor and rings use their own element
                // field.
                ele = GlobalVariable.player.fairies[index].atkElement;
                break;

            case "armor":
                ele = GlobalVariable.player.armors[index].element;
                break;

            case "rings":
                ele = GlobalVariable.player.rings[index].element;
                break;

            case "props":
                ele = 0;
                break;
        }

        // Zero means no attribute and loads the blank texture. Any other value loads
        // "Texture/UI/Common/attribute_" followed by ele.ToString().
        if(ele == 0)
            part.renderer.material.mainTexture = (Texture)Resources.Load(none, typeof(Texture) );
        else
            part.renderer.material.mainTexture = (Texture)Resources.Load("Texture/UI/Common/attribute_" + ele.ToString(), typeof(Texture) );
    }
    
    /*------------------------------------------------------------*/
    /*                        unitBody of Unit                    */
    /*------------------------------------------------------------*/ 

    public virtual void unitBody(Transform part)
    {
        bool flag2 = true;
        int n = 0;
        switch(info[0])
        {
            case "fairy":
                // A mature fairy gets the "b" picture, any other the "a" picture. For example, nr
                // 3 mature loads "Texture/UI/Fairy/eq_fairy_3b_192".
                if(GlobalVariable.player.fairies[index].isMature() == flag2)
                    part.renderer.material.mainTexture = (Texture)Resources.Load(fairyTexturePath + "eq_fairy_" + nr + "b_192", typeof(Texture) );
                else
                    part.renderer.material.mainTexture = (Texture)Resources.Load(fairyTexturePath + "eq_fairy_" + nr + "a_192", typeof(Texture) );
                break;
            case "armor":
                part.renderer.material.mainTexture = (Texture)Resources.Load(armorTexturePath + "armor_" + nr + "_192", typeof(Texture) );
                break;
            case "rings":
                // Ring pictures use the "_155" suffix, where the other kinds use "_192".
                part.renderer.material.mainTexture = (Texture)Resources.Load(ringTexturePath + "ring_" + nr + "_155", typeof(Texture) );
                break;
            case "props":
                // Props take their picture number from the backpack entry's picNr, not from nr in
                // the name.
                n = unitGenerator.backpack[index].picNr;
                part.renderer.material.mainTexture = (Texture)Resources.Load(propsTexturePath + "item_" + n + "_192", typeof(Texture) );
                break;
        }
    }
    
    /*------------------------------------------------------------*/
    /*                       unitFrame of Unit                    */
    /*------------------------------------------------------------*/ 
    
    public virtual void unitFrame(Transform part)
    {
        // flag3 becomes true when this item is currently equipped; flag2 is only the constant it
        // is compared with.
        bool flag2 = true;
        bool flag3 = false;
        switch (info[0])
        {
            case "fairy":
                // A fairy counts as equipped if its dbID is found in any of the player's eqElf
                // slots.
                for(int i = 0; i < GlobalVariable.player.eqElf.Length; i++)
                    if(dbID == GlobalVariable.player.eqElf[i] && dbID != "0")
                        flag3 = true;
                break;

            case "armor":
                if(dbID == GlobalVariable.player.eqArmor && dbID != "0")
                    flag3 = true;
                break;

            case "rings":
                if(dbID == GlobalVariable.player.eqRing && dbID != "0")
                    flag3 = true;
                break;

            case "props":
                break;
        }

        // An equipped item gets frame "select_item_b" and anything else gets "select_item_a", so
        // props always get "a".
        if(flag3 == flag2)
            part.renderer.material.mainTexture = (Texture)Resources.Load( frameTexturePath + "select_item_b", typeof(Texture) );
        else
            part.renderer.material.mainTexture = (Texture)Resources.Load( frameTexturePath + "select_item_a", typeof(Texture) );
    }
    
    /*------------------------------------------------------------*/
    /*                        unitIcon of Unit                    */
    /*------------------------------------------------------------*/ 
    
    public virtual void unitIcon(Transform part)
    {
        // The same equipped test as unitFrame, but here it chooses a kind-specific marker icon or
        // the blank texture.
        bool flag2 = true;
        bool flag3 = false;
        switch (info[0])
        {
            case "fairy":
                for(int i = 0; i < GlobalVariable.player.eqElf.Length; i++)
                    if(dbID == GlobalVariable.player.eqElf[i] && dbID != "0")
                        flag3 = true;

                if(flag3 == flag2)
                    part.renderer.material.mainTexture = (Texture)Resources.Load( iconTexturePath + "fairy", typeof(Texture) );
                else
                    part.renderer.material.mainTexture = (Texture)Resources.Load(none, typeof(Texture));

                break;

            case "armor":
                if(dbID == GlobalVariable.player.eqArmor && dbID != "0")
                    part.renderer.material.mainTexture = (Texture)Resources.Load( iconTexturePath + "cloak", typeof(Texture) );
                else
                    part.renderer.material.mainTexture = (Texture)Resources.Load(none, typeof(Texture));

                break;

            case "rings":
                if(dbID == GlobalVariable.player.eqRing && dbID != "0")
                    part.renderer.material.mainTexture = (Texture)Resources.Load( iconTexturePath + "ring", typeof(Texture) );
                else
                    part.renderer.material.mainTexture = (Texture)Resources.Load(none, typeof(Texture));

                break;

            // A prop's icon texture is left as it is; propsSet hides the Icon object anyway.
            case "props":
                break;
        }
    }
    
    /*------------------------------------------------------------*/
    /*                      unitCostText of Unit                  */
    /*------------------------------------------------------------*/ 
    
    public virtual void unitCostText(Transform part)
    {
        // This sets only the label texture; unitCostValue writes the number.
        part.renderer.material.mainTexture = (Texture)Resources.Load(labelTexturePath + "cost", typeof(Texture) );
    }
    
    /*------------------------------------------------------------*/
    /*                      unitCostValue of Unit                 */
    /*------------------------------------------------------------*/ 
    
    public virtual void unitCostValue(Transform part)
    {
        // Only fairies have a cost here. Armor, rings and props write 0.
        int cost = 0;
        switch (info[0])
        {
            case "fairy":
                cost = GlobalVariable.player.fairies[index].getCost();
                break;
            case "armor":
                break;
            case "rings":
                break;
            case "props":
                break;
        }

        // The part must carry a TextMesh, or GetComponent returns null and this line throws.
        part.GetComponent<TextMesh>().text = cost.ToString();
    }
    
    /// <summary>
    /// Loads the shared "lv" label texture; unitLvValue writes the number beside it.
    /// </summary>
    public virtual void unitLvText(Transform part)
    {
        part.renderer.material.mainTexture = (Texture)Resources.Load(labelTexturePath + "lv", typeof(Texture) );
    }
    
    /*------------------------------------------------------------*/
    /*                      unitLvValue of Unit                   */
    /*------------------------------------------------------------*/ 
    
    public virtual void unitLvValue(Transform part)
    {
        // Props keep 0, but propsSet hides both level objects, so that value is never seen.
        int lv = 0;
        switch (info[0])
        {
            case "fairy":
                lv = GlobalVariable.player.fairies[index].getLevel();
                break;
            case "armor":
                lv = GlobalVariable.player.armors[index].level;
                break;
            case "rings":
                lv = GlobalVariable.player.rings[index].level;
                break;
            case "props":
                break;
        }

        part.GetComponent<TextMesh>().text = lv.ToString();
    }
    
    /*------------------------------------------------------------*/
    /*                       unitRare of Unit                     */
    /*------------------------------------------------------------*/ 
    
    public virtual void unitRare(Transform part)
    {
        // For fairies, each star object under the Rare part is shown or hidden by comparing its
        // number with the fairy's rare value. Other kinds leave the stars alone.
        switch(info[0])
        {
            case "fairy":
                foreach(Transform part2 in part.GetComponentsInChildren<Transform>())
                {
                    // GetComponentsInChildren includes the Rare part itself, and that part is
                    // skipped here.
                    if(part2.name == part.name)
                        continue;
                    // The character at position 5 of "Rare_N" is the digit N. For example, with
                    // rare value 3, Rare_0 to Rare_2 are shown and Rare_3 and Rare_4 are hidden. A
                    // name shorter than six characters would throw here.
                    if(char.GetNumericValue(part2.name[5]) < GlobalVariable.player.fairies[index].getRareValue())
                        part2.renderer.enabled = true;
                    else
                        part2.renderer.enabled = false;
                }
                break;

            case "armor":
                break;
            case "rings":
                break;
            case "props":
                break;
        }
    }

    /*------------------------------------------------------------*/
    /*                       unitCount of Unit                    */
    /*------------------------------------------------------------*/ 
    
    public virtual void unitCount(Transform part)
    {
        // Only props have a count, taken from the backpack entry. Any other kind writes 0.
        int count = 0;
        switch(info[0])
        {
            case "fairy":
                break;
            case "armor":
                break;
            case "rings":
                break;
            case "props":
                count = unitGenerator.backpack[index].getCount();
                break;
        }
        // Like the other value helpers, this needs a TextMesh on the part.
        part.GetComponent<TextMesh>().text = count.ToString();
    }
    
    /*------------------------------------------------------------*/
    /*                       unitSense of Unit                    */
    /*------------------------------------------------------------*/ 
    
    public virtual void unitSesing(Transform part)
    {
        // For a fairy equipped in any slot whose number differs from spPar, the sensing area is
        // tinted with the "128_yellow" texture and its collider is turned off, so that area no
        // longer takes collider-based input.
        switch(info[0])
        {
            case "fairy":
                for(int i = 0; i < GlobalVariable.player.eqElf.Length; i++)
                    if(dbID == GlobalVariable.player.eqElf[i] && i != spPar)
                    {
                        part.renderer.material.mainTexture = (Texture)Resources.Load("Texture/UI/Common/128_yellow", typeof(Texture) );
                        // No branch here turns the collider back on or restores the texture once
                        // they have been changed.
                        part.collider.enabled = false;
                    }
                break;

            case "armor":
                break;
            case "rings":
                break;
            case "props":
                break;
        }
    }
    
    /*------------------------------------------------------------*/
    /*                         refresh of Unit                    */
    /*------------------------------------------------------------*/ 
    
    public virtual void refresh()
    {
        // The kind comes from the first name segment; an unrecognised value leaves the cell
        // untouched.
        switch (info[0])
        {
            case "fairy":
                fairySet();
                break;

            case "armor":
                armorSet();
                break;

            case "rings":
                ringSet();
                break;

            case "props":
                propsSet();
                break;
        }
    }

    /*------------------------------------------------------------*/
    /*                       getIndex of Unit                     */
    /*------------------------------------------------------------*/ 
    
    public virtual int getIndex()
    {
        // This is the list position parsed from the name, not the database id.
        return index;
    }

    public virtual void Main ()
    {
        
    }
    
}
