/*
 * Swaps this object's material texture among three button looks (up, down and can't-use) and
 * records the current look in buttonState, so asking for the look already shown does nothing.
 * SetTexture loads the textures from Resources by path and then shows the up look. The renderer is
 * hidden whenever the chosen texture is null.
 */
using UnityEngine;

[System.Serializable]
public class BattleGUI_ButtonOnOff : MonoBehaviour
{
	public Texture texture_Up;
	public Texture texture_Down;
	public Texture texture_CantUse;
	public byte buttonState;
	
	
	public BattleGUI_ButtonOnOff()
	{
		// 0xff matches none of the states 0, 1 or 2, so the first SetUp, SetDown or CantUse call
		// always applies a texture.
		buttonState	=0xff;
	}
	
	public virtual void SetUp()
	{
		if(buttonState != 0)
			buttonTextureChange(0);
	}
	
	public virtual void SetDown()
	{
		if(buttonState != 1)
			buttonTextureChange(1);
	}
	
	public virtual void CantUse()
	{
		if(buttonState != 2)
			buttonTextureChange(2);
	}
	
	void buttonTextureChange(byte _type)
	{
		switch(_type)
		{
		case 0:
			gameObject.renderer.material.mainTexture 	=texture_Up;
			break;
		case 1:
			gameObject.renderer.material.mainTexture 	=texture_Down;
			break;
		case 2:
			
			gameObject.renderer.material.mainTexture =texture_CantUse;
			break;
		}
		
		// If the selected slot holds no texture, the renderer is turned off instead of drawing the
		// material without one. For example, texture_CantUse stays unset when SetTexture gets only
		// two paths.
		gameObject.renderer.enabled =gameObject.renderer.material.mainTexture != null;
		buttonState =_type;
	}
	
	public virtual void SetTexture(string[] _path)
	{
		texture_Up 		=resourcesload_Texture(_path[0]);
		texture_Down	=resourcesload_Texture(_path[1]);
		// The third path is optional. With only two paths, texture_CantUse keeps whatever value it
		// had before.
		if(_path.Length ==3)
			texture_CantUse	=resourcesload_Texture(_path[2]);
		SetUp();
	}
	
	Texture resourcesload_Texture(string _path)
	{
		Texture tmpload;
		tmpload	=(Texture)Resources.Load(_path, typeof(Texture));
		
		if(tmpload !=null)
		{
			return tmpload;
		}
		else
		{
			Debug.LogWarning("BattleGUI_ButtonOnOff @resourcesload_Texture Null."+ _path );
			return new Texture();
		}
	}
}
