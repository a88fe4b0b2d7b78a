/*
 * Fills one skill entry of the fairy selected in the Unit_Generator on "Grid Window". The skill
 * slot is taken from a digit in this object's name. Name, MP cost and effect text come from
 * BattleVariables.SkillTable, and the equipped skill gets its frame and two coloured name labels.
 */
using UnityEngine;
using Boo.Lang;

[System.Serializable]
public class Board_Skill : MonoBehaviour
{
	public Unit_Generator info;//取得背包資訊
	public int unitIndex;
	public int skillIndex;//技能編號
	public void Start()
	{
		info=GameObject.Find("Grid Window").GetComponent<Unit_Generator>(); //放技能視圖
		// Update is empty, so the board shows the data as it was when Start ran and is not redrawn
		// when the selection changes.
		unitIndex=info.currectIndex;//取得背包對象編號
		boardSetting();
	}
	public void Update()
	{		
	}
	public void boardSetting()
	{
		// The character at position 12 of this object's name is read as a digit and chooses the
		// fairy's skill slot. For example, a name whose thirteenth character is 2 shows
		// skillIndex[2]. The name must contain a digit at that position.
		skillIndex=GlobalVariable.player.fairies[unitIndex].skillIndex[(int)char.GetNumericValue(gameObject.name[12])];
		for(int i=0;i<GetComponentsInChildren<Transform>().Length;i++)
		{
			if(GetComponentsInChildren<Transform>()[i].name!=gameObject.name)//會先找到本身
			{
				Transform part=GetComponentsInChildren<Transform>()[i];
				string partName=part.name;
				if(partName=="Skill Attribute")skillAttribute(part);//屬性
				else if(partName=="Skill Classification")skillClassification(part);//技能分類
				else if(partName=="Skill Effect")skillEffect(part);//技能效果
				else if(partName=="Skill Eq Frame")skillEqFrame(part);///裝備技能邊框
				else if(partName=="Skill Eq Name Black")//裝備中技能名稱顏色－黑
				{
					if(skillIndex==GlobalVariable.player.fairies[unitIndex].eqSkillIndex)
					{
						part.renderer.enabled=true;
						skillName(part,Color.black);
					}
					else part.renderer.enabled=false;
				}
				else if(partName=="Skill Eq Name White")//裝備中技能名稱顏色－白
				{
					if(skillIndex==GlobalVariable.player.fairies[unitIndex].eqSkillIndex)
					{
						part.renderer.enabled=true;
						skillName(part,Color.white);
					}
					else part.renderer.enabled=false;
				}
				else if(partName=="Skill Frame")skillFrame(part);//技能邊框
				else if(partName=="Skill Mp")skillMp(part);//技能mp
				else if(partName=="Skill Name")//技能名稱
					if(skillIndex==GlobalVariable.player.fairies[unitIndex].eqSkillIndex)
					{
						part.renderer.enabled=false;
					}
					else
					{
						part.renderer.enabled=true;
						skillName(part,Color.white);
					}
				else if(partName=="Skill Sensing Area")continue;//感應區
				else print(part.name+" is not existence.");
			}
		}
	}
	public void skillAttribute(Transform part)
	{
		elements attribute;
		// The icon comes from the fairy's attack element, so every skill board of one fairy shows
		// the same attribute.
		attribute=GlobalVariable.player.fairies[unitIndex].atkElement;//取得屬性
		if(attribute==elements.none)part.renderer.material.mainTexture=(Texture)Resources.Load("Texture/UI/Common/none",typeof(Texture));
		else part.renderer.material.mainTexture=(Texture)Resources.Load("Texture/UI/Common/attribute_"+attribute.ToString(),typeof(Texture));//請求部件顯示								
	}
	public void skillClassification(Transform part)//技能分類暫時取消
	{
			
	}
	public void skillEffect(Transform part)
	{
		int index;
		string effect;
		// The skill's show number is an index into the GlobalVariable.fairySkillEffect text table.
		index=BattleVariables.SkillTable[skillIndex].show;//效果顯示編號
		effect=GlobalVariable.fairySkillEffect[index];
		part.GetComponent<TextMesh>().text=effect;
	}
	public void skillEqFrame(Transform part)
	{
		// Only the equipped skill gets the frame.
		if(skillIndex==GlobalVariable.player.fairies[unitIndex].eqSkillIndex)//是否有技能
		{
			part.renderer.enabled=true;//裝備框
		}
		else part.renderer.enabled=false;//不顯示裝備框
	}
	public void skillName(Transform part,Color color)//技能名稱
	{
		string name;
		name=BattleVariables.SkillTable[skillIndex].name;//技能名稱
		part.renderer.material.color=color;
		part.GetComponent<TextMesh>().text=name;
	}
	public void skillFrame(Transform part)//技能邊框
	{
	}
	public void skillMp(Transform part)//mp消耗
	{
		int mp;
		mp=BattleVariables.SkillTable[skillIndex].mpCost;//mp
		part.GetComponent<TextMesh>().text=mp.ToString();
	}
}
