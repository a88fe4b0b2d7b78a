/*
 * Shows the current MP of one fairy slot as text. It tints two materials white while
 * CheckFairyMpCost_Single reports true for the slot, and red otherwise. SetInfo supplies the slot
 * and the materials. It must run before Start, which reads the slot and colors the materials at
 * once.
 */
using UnityEngine;
using System;

[Serializable]
public class BattleGUI_TM_FairyMp : MonoBehaviour
{
	public BattleController mBattleContorl;
	public BattleData_Player playerScript;
	
	public int slot;
	
	public TextMesh text;
	
	public Material material_Mp;
	public Material material_MpMax;
	
	public bool colorBuffer;
	public Color texture_White = Color.white;
	public Color texture_Red = new Color(1f, 0.1098f, 0.1098f, 1f);
	
	////////////////////////////////////////////////////////////////
	//  FUNC
	
	public virtual void Start() {
		mBattleContorl = GameObject.Find("BattleSystem").GetComponent(typeof(BattleController)) as BattleController;
		playerScript = GameObject.Find("Data_Player").GetComponent(typeof(BattleData_Player)) as BattleData_Player;
		
		text = gameObject.GetComponent(typeof(TextMesh)) as TextMesh;
		
		// colorBuffer holds the last state that was applied, so Update recolors only when the
		// check result changes, not every frame.
		colorBuffer = playerScript.CheckFairyMpCost_Single(slot);
		colorChange(colorBuffer);
	}
	
	//================================================================
	
	public virtual void Update() {
		text.text = playerScript.GetFairy_DummyMp(slot).ToString();
		
		if (colorBuffer != playerScript.CheckFairyMpCost_Single(slot)){
			colorBuffer = playerScript.CheckFairyMpCost_Single(slot);
			colorChange(colorBuffer);
		}		
	}
	//================================================================
	
	public virtual void colorChange (bool _bool){
		// Red, green and blue are copied one channel at a time, so each material keeps its own
		// alpha.
		Color value = _bool ? texture_White : texture_Red;
		
		float v1 = value.r;
		Color v2 = material_Mp.color;
		v2.r = v1;
		
		material_Mp.color = v2;
		
		float v3 = value.g;
		Color v4 = material_Mp.color;
		v4.g = v3;
		
		material_Mp.color = v4;
		
		float v5 = value.b;
		Color v6 = material_Mp.color;
		v6.b = v5;
		
		material_Mp.color = v6;
		
		/////
		
		float vv1 = value.r;
		Color vv2 = material_MpMax.color;
		vv2.r = vv1;
		
		material_MpMax.color = vv2;
		
		float vv3 = value.g;
		Color vv4 = material_MpMax.color;
		vv4.g = vv3;
		
		material_MpMax.color = vv4;
		
		float vv5 = value.b;
		Color vv6 = material_MpMax.color;
		vv6.b = vv5;
		
		material_MpMax.color = vv6;	
	}
	
	//================================================================
	
	public virtual void SetInfo (int _slot, GameObject _mp, GameObject _mpMax){
		slot = _slot;
		
		// Renderer.material returns an instance for that renderer, so the tint does not reach
		// other objects that share the original material.
		material_Mp = _mp.renderer.material;
		material_MpMax = _mpMax.renderer.material;
	}
	
	public virtual void Main (){}
}
