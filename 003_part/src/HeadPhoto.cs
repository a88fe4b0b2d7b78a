/*
 * Shows a head picture that follows the sex chosen on the NewUser object. Start loads both
 * textures and applies one. Update polls newUser.sex each frame and reapplies only when it differs
 * from the last value seen.
 */
using System;
using UnityEngine;

[Serializable]
public class HeadPhoto : MonoBehaviour
{
	private NewUser newUser;
	private Texture female;
	private Vector3 femalePos;
	private Vector3 femaleScale;
	private Texture male;
	private Vector3 malePos;
	private Vector3 maleScale;
	private Sex sexBuffer;
	
	public HeadPhoto()
	{
		femalePos = new Vector3(-29.5f, -4.5f, -1.1f);
		femaleScale = new Vector3((float)40, (float)55, (float)1);
		malePos = new Vector3((float)(-26), -3.9f, -1.1f);
		maleScale = new Vector3((float)47, 56.2f, (float)1);
	}
	
	public virtual void Start()
	{
		newUser = GameObject.Find("NewUser").GetComponent<NewUser>();
		female = (Texture)Resources.Load("Texture/UI/Town/main2", typeof(Texture));
		male = (Texture)Resources.Load("Texture/UI/Town/main1", typeof(Texture));
		setTexture();
		// sexBuffer is set after the first setTexture, so Update does not redo the same choice on
		// its first frame.
		sexBuffer = newUser.sex;
	}
	
	public virtual void Update()
	{
		if (sexBuffer != newUser.sex)
		{
			sexBuffer = newUser.sex;
			setTexture();
		}
	}
	
	public virtual void setTexture()
	{
		// Any value other than Sex.Female gets the male texture, position and scale.
		if (newUser.sex == Sex.Female)
		{
			renderer.material.mainTexture = female;
			base.transform.localPosition = femalePos;
			base.transform.localScale = femaleScale;
		}
		else
		{
			renderer.material.mainTexture = male;
			base.transform.localPosition = malePos;
			base.transform.localScale = maleScale;
		}
	}
	
	public virtual void Main()
	{
	}
}
