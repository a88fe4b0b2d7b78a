/*
 * Fills a nameplate's child parts from the fairy entry at fairyNr. init walks every child
 * Transform and dispatches on its name to set the element icon, the name text or the rarity stars.
 * The background and the Rare_1 to Rare_5 stars are passed over in init, because setRare handles
 * the stars itself. Any other name is logged.
 */
using UnityEngine;

[System.Serializable]
public class Fairy_Nameplate : MonoBehaviour {

    public int fairyNr; //this variable will set by who take this script.

    public virtual void Start ()
    {
        init();
    }

    public virtual void Update ()
    {

    }

    public virtual void init()
    {
        Transform[] parts;
        parts = GetComponentsInChildren<Transform>();
        foreach(Transform p in parts)
        {
            // GetComponentsInChildren includes this object's own Transform, so it is skipped by
            // name.
            if(p.name != gameObject.name)
            {
                switch(p.name)
                {
                    case "Nameplate_Attribute":
                        setAttribute(p);
                        break;
                    case "Nameplate_BackGround":
                        // Here continue moves on to the next child in the foreach, not just out of
                        // the switch.
                        continue;
                    case "Nameplate_Name":
                        setName(p);
                        break;
                    case "Nameplate_Rare":
                        setRare(p);
                        break;
                    case "Rare_1":
                        continue;
                    case "Rare_2":
                        continue;
                    case "Rare_3":
                        continue;
                    case "Rare_4":
                        continue;
                    case "Rare_5":
                        continue;
                    default:
                        Debug.Log("no the object, " + p.name);
                        break;
                }
            }
        }
    }

    public virtual void setAttribute(Transform part)
    {
        elements ele = new elements();
        ele = GlobalVariable.fairyDatabase[fairyNr].atkElement;
        
        if(ele == elements.none)
        {
            // Element none uses its own texture. Other elements load "attribute_" plus the enum
            // name, e.g. attribute_fire for elements.fire.
            part.renderer.material.mainTexture = Resources.Load("Texture/UI/Common/none", typeof(Texture)) as Texture;
        }
        else
        {
            part.renderer.material.mainTexture = Resources.Load("Texture/UI/Common/attribute_" + ele.ToString(), typeof(Texture)) as Texture;
        }
    }
    
    public virtual void setName(Transform part)
    {
        string fairyName = "";
        fairyName = GlobalVariable.fairyDatabase[fairyNr].name;
        part.GetComponent<TextMesh>().text = fairyName;
    }

    public virtual void setRare(Transform part)
    {
        int namelength = GlobalVariable.fairyDatabase[fairyNr].name.Length;
        Transform move = GameObject.Find("Nameplate_Name").transform;
        // Places the star row after the name, at 4.2 units per character plus one spare. A
        // 5-letter name gives 4.2 × 6 = 25.2 to the right of the name's x.
        float back = move.localPosition.x + 4.2f * (namelength + 1);
        part.transform.localPosition = part.transform.localPosition = new Vector3(back, part.transform.localPosition.y, part.transform.localPosition.z);

        Transform[] rareStars = part.GetComponentsInChildren<Transform>();
        foreach (Transform one in rareStars)
        {
            if (one.name == part.name)
                continue;
            // Character 5 of a star's name is its digit, e.g. "Rare_3" gives 3. With a rare value
            // of 3, stars 1–3 are shown and stars 4–5 hidden.
            if (char.GetNumericValue(one.name[5]) > GlobalVariable.fairyDatabase[fairyNr].getRareValue())
            {
                one.renderer.enabled = false;
            }
            else
            {
                one.renderer.enabled = true;
            }
        }
        
        
    }

} //the end of script
