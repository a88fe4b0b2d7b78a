/*
 * Swaps this object's material texture between two mail-box selection button images loaded from
 * Resources in Start, picking one by the public textureSwitch flag.
 */
using System;
using UnityEngine;

[Serializable]
public class Mail_SelectedTextureControl : MonoBehaviour
{
	
	public bool textureSwitch;
	
	private Texture switchOn;

	private Texture switchOff;
	
	public virtual void  Start()
	{
		switchOff = ((Texture) Resources.Load("Texture/Ui/Mail Box/Button/mail_select_a", typeof(Texture)));
		switchOn = ((Texture) Resources.Load("Texture/Ui/Mail Box/Button/mail_select_b", typeof(Texture)));
		setTexture(textureSwitch);
	}
	
	public virtual void Main()
	{
	}

    /// <summary>
    /// Stores the state and reapplies it. If called before Start has run, both textures are still
    /// null.
    /// </summary>
    public virtual void setTexture(bool state)
    {
        bool flag = true;
        textureSwitch = state;

        if (textureSwitch == flag)
            renderer.material.mainTexture = switchOn;
        else
            renderer.material.mainTexture = switchOff;
    }
}
