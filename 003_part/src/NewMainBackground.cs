/*
 * Shows the main-screen character image for the player's sex. Start loads both textures, then
 * setTexture applies the girl's texture, position and scale for Sex.girl and the boy's for any
 * other value. setTexture relies on loadTexture having run first, or it assigns null textures.
 */
using System;
using UnityEngine;

[Serializable]
public class NewMainBackground : MonoBehaviour
{
	private Texture female = default(Texture);
	private Vector3 femalePos = new Vector3(30f, 0.5f, -1.01f);
	private Vector3 femaleScale = new Vector3(45.1f, 65f, 1f);
	private Texture male = default(Texture);
	private Vector3 malePos = new Vector3(41.3f, 0.5f, -1.01f);
	private Vector3 maleScale = new Vector3(53.6f, 65f, 1f);

	public virtual void Start()
	{
		loadTexture();
		setTexture();
	}
	
	public virtual void loadTexture()
	{
		male = ((Texture)(Resources.Load("Texture/UI/Common/main_a", typeof(Texture))));
		female = ((Texture)(Resources.Load("Texture/UI/Common/main_b", typeof(Texture))));
	}
	
	public virtual void setTexture()
	{
		if (GlobalVariable.player.sex == Sex.girl) //女孩
		{
			this.renderer.material.mainTexture = female;
			this.transform.localPosition = femalePos;
			this.transform.localScale = femaleScale;
		}
		else
		{
			this.renderer.material.mainTexture = male;
			this.transform.localPosition = malePos;
			this.transform.localScale = maleScale;
		}
	}
}
