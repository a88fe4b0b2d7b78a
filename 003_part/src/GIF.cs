/*
 * Animates a flat mesh by swapping its material's main texture through a numbered image sequence
 * loaded from Resources. Start puts the BaseFlat model on the MeshFilter and shows frame 1. It
 * then sets the frame count, the ticks per frame and the shader from whichOneTexture, and sets
 * flag last. From then on FixedUpdate counts physics ticks and, each time the count reaches
 * frameInterval, calls textureSetting with the current index and advances it. textureSetting
 * builds the path from the kind and the index, and loads a placeholder when no texture results.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(MeshFilter))]
[Serializable]
public class GIF : MonoBehaviour
{
	public WhichOneTexture whichOneTexture = default(WhichOneTexture);
	private MeshRenderer mesh = default(MeshRenderer);
	/// <summary>
	/// Frames are numbered from 1, so textureQuantity is both the frame count and the highest valid
	/// index.
	/// </summary>
	private int textureQuantity = 1;
	
	/// <summary>
	/// Counted in FixedUpdate ticks. frameCount climbs from 0 to this value before a swap, so a
	/// swap happens every frameInterval + 1 ticks, e.g. every 5 ticks for the loading icon's 4.
	/// </summary>
	private int frameInterval = default(int);
	private int textureIndex = 1;
	
	private int frameCount = default(int);
	private bool flag = default(bool);
	public bool refreshFlag = default(bool);
	
	public virtual void Start()
	{
		(((this.GetComponent(typeof(MeshFilter)))) as MeshFilter).mesh = ((Mesh)(Resources.Load("Model/BaseFlat", typeof(Mesh))));
		mesh = ((this.GetComponent(typeof(MeshRenderer)))) as MeshRenderer;
		// Frame 1 is loaded before the switch, so it is drawn with whatever shader the material
		// already has until a case below assigns one.
		textureSetting(textureIndex);
		switch(whichOneTexture)
		{
			case WhichOneTexture.nowLoadingIcon:
				textureQuantity = 12;
				frameInterval = 4;
				mesh.material.shader = Shader.Find("Unlit/Transparent");
				break;
			case WhichOneTexture.nowLoadingText:
				textureQuantity = 4;
				frameInterval = 12;
				mesh.material.shader = Shader.Find("Unlit/Transparent");
				break;
			case WhichOneTexture.adventure_pathSelected_arrow:
				textureQuantity = 3;
				frameInterval = 12;
				mesh.material.shader = Shader.Find("Unlit/Transparent");
				break;
			case WhichOneTexture.adventure_forward_arrow:
				textureQuantity = 3;
				frameInterval = 12;
				mesh.material.shader = Shader.Find ("UserCustom/Mask-Alpha");
				break;
			case WhichOneTexture.roadMap_pass:
				textureQuantity = 2;
				frameInterval = 24;
				mesh.material.shader = Shader.Find ("Unlit/Transparent");
				break;
			case WhichOneTexture.roadMap_noPass:
				textureQuantity = 2;
				frameInterval = 24;
				mesh.material.shader = Shader.Find ("Unlit/Transparent");
				break;
			case WhichOneTexture.character_head_icon:
				textureQuantity = 2;
				frameInterval = 24;
				mesh.material.shader = Shader.Find ("Unlit/Transparent");
				break;
		}
		// FixedUpdate does nothing until this is set, so frames start changing only after
		// textureQuantity and frameInterval hold their values for this kind.
		flag = true;
	}
	
	
	public virtual void FixedUpdate()
	{
		if (flag) //有啟動才要執行
			if (frameCount >= frameInterval)
			{
				textureSetting(textureIndex);
				textureIndex = textureIndex + 1; //換下一張圖
				while (textureIndex > textureQuantity) textureIndex = textureIndex - textureQuantity;
				frameCount = 0;
			}
			else frameCount = frameCount + 1;
	}
	
	
	public virtual void textureSetting(int index)
	{
		switch(whichOneTexture)
		{
			case WhichOneTexture.nowLoadingIcon:
				mesh.material.mainTexture = ((Texture2D)(Resources.Load((("Texture/UI/Now Loading/Loading/" + index)), typeof(Texture2D))));
				break;
			case WhichOneTexture.nowLoadingText:
				mesh.material.mainTexture = ((Texture2D)(Resources.Load((("Texture/UI/Now Loading/nowloading_" + index)), typeof(Texture2D))));
				break;
			case WhichOneTexture.adventure_pathSelected_arrow:
				mesh.material.mainTexture = ((Texture2D)(Resources.Load((("Texture/UI/AdventureMap/arrow_" + index)), typeof(Texture2D))));
				break;
			case WhichOneTexture.adventure_forward_arrow:
				mesh.material.mainTexture = ((Texture2D)(Resources.Load((("Texture/UI/AdventureMap/advance_" + index)), typeof(Texture2D))));
				break;
			case WhichOneTexture.roadMap_pass:
				mesh.material.mainTexture = ((Texture2D)(Resources.Load((("Texture/UI/AdventureMap/map_pass_" + index)), typeof(Texture2D))));
				break;
			case WhichOneTexture.roadMap_noPass:
				mesh.material.mainTexture = ((Texture2D)(Resources.Load((("Texture/UI/AdventureMap/map_notpass_" + index)), typeof(Texture2D))));
				break;
			case WhichOneTexture.character_head_icon:
				// The a or b set is chosen from the player's sex at every swap, so a change of sex
				// shows on the next frame.
				if (GlobalVariable.player.sex == Sex.boy)
					mesh.material.mainTexture = ((Texture2D)(Resources.Load((("Texture/UI/Common/Button/main_a_button_" + index)), typeof(Texture2D))));
				else
					mesh.material.mainTexture = ((Texture2D)(Resources.Load((("Texture/UI/Common/Button/main_b_button_" + index)), typeof(Texture2D))));
				break;
			default: 
				break; 
		}
		
		// A Unity object tests false when null, and Resources.Load gives null for a path with no
		// asset, so a missing frame, or an unmatched kind on a material with no texture, falls
		// back to the none image.
		if (!mesh.material.mainTexture) mesh.material.mainTexture = ((Texture2D)(Resources.Load((("Texture/UI/Common/none")), typeof(Texture2D))));
	}
	
}
