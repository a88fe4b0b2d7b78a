/*
 * Pulses the object's scale and tints its material by the attack element of the fairy entry at
 * fairyNr. Start saves the original local scale, sets the colour once, then raises flag so that
 * Update starts animating. Update steps a note through eight scale factors, from 0.9 up to 1.1 and
 * back down, holding each one for a few frames.
 */
using UnityEngine;

[System.Serializable]
public class Fairy_Light : MonoBehaviour {

    /// <summary>
    /// Index into GlobalVariable.fairyDatabase. setColor reads it only in Start, so set it before
    /// Start runs or call setColor again.
    /// </summary>
    public int fairyNr = 1; //this variable will set by who take this script.
    private bool flag;
    private int count;
    private int interval = 3;
    private int note = 0;
    /// <summary>
    /// The scale at Start. Every pulse frame multiplies this value, not the current scale, so the
    /// size never drifts.
    /// </summary>
    private Vector3 scaleBuffer;

    public virtual void Start ()
    {
        scaleBuffer = gameObject.transform.localScale;
        setColor();
        flag = true;
    }

    public virtual void Update ()
    {
        if(!flag)
            return;

        // count runs 0, 1, 2 while setting the scale. On the frame it reaches 3, it resets and
        // advances the note without touching the scale. So each note lasts four frames and a whole
        // pulse lasts 32 frames.
        if(count < interval)
        {
            switch(note)
            {
                case 0:
                    gameObject.transform.localScale = scaleBuffer * 0.9f;
                    break;
                case 1:
                    gameObject.transform.localScale = scaleBuffer * 0.95f;
                    break;
                case 2:
                    gameObject.transform.localScale = scaleBuffer * 1.00f;
                    break;
                case 3:
                    gameObject.transform.localScale = scaleBuffer * 1.05f;
                    break;
                case 4:
                    gameObject.transform.localScale = scaleBuffer * 1.1f;
                    break;
                case 5:
                    gameObject.transform.localScale = scaleBuffer * 1.05f;
                    break;
                case 6:
                    gameObject.transform.localScale = scaleBuffer * 1.00f;
                    break;
                case 7:
                    gameObject.transform.localScale = scaleBuffer * 0.95f;
                    break;
                default:
                    Debug.Log("no the type, " + note);
                    break;
            }
            count++;
        }
        else
        {
            count = 0;
            // Repeat wraps 7 + 1 back to 0, keeping note within the eight cases.
            note = (int)Mathf.Repeat(note + 1, 8);
        }
    }

    public virtual void setColor()
    {
        // Channels are written in 0–255 and divided by 255 into Unity's 0–1 range, alpha included.
        // none is fully transparent white.
        Color none =    new Color(255, 255, 255, 0) / 255;
        Color fire =    new Color(242, 066, 031, 255) / 255;
        Color aqua =    new Color(081, 149, 234, 255) / 255;
        Color earth =   new Color(202, 145, 066, 255) / 255;
        Color leaf =    new Color(066, 172, 096, 255) / 255;
        Color thunder = new Color(255, 211, 062, 255) / 255;
        Color liht =    new Color(088, 043, 140, 255) / 255;
        
        // A default-constructed Color is all zero, so an element without a case leaves the
        // material transparent black after the log.
        Color result = new Color();
        switch(GlobalVariable.fairyDatabase[fairyNr].atkElement)
        {
            case elements.none:
                result = none;
                break;
            case elements.fire:
                result = fire;
                break;
            case elements.aqua:
                result = aqua;
                break;
            case elements.earth:
                result = earth;
                break;
            case elements.leaf:
                result = leaf;
                break;
            case elements.thunder:
                result = thunder;
                break;
            case elements.liht:
                result = liht;
                break;
            default:
                Debug.Log("no the type, " + GlobalVariable.fairyDatabase[fairyNr].atkElement);
                break;
        }
        gameObject.renderer.material.color = result;
    }

} //the end of script
