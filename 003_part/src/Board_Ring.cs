/*
 * Shows the details of the ring selected in the shared Unit_Generator, reading ring data from
 * GlobalVariable.player.rings. Each time the selection or refresh flag changes, it walks its
 * children and fills each one by name. Attack and element-attack values are compared against the
 * ring that is currently equipped, with coloured difference labels. The two value labels are
 * placed by coroutines after the end of the frame, so their x position can follow the length of
 * the difference text. The Check button switches between set and remove depending on whether the
 * selected ring is the equipped one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang;

[System.Serializable]
public class Board_Ring : MonoBehaviour
{
	public Unit_Generator info;//取得背包資訊
	public int unitIndex;
	public int bufferUnitIndex;//用來判斷是否選取物品
	private string ringTexturePath="Texture/UI/Equipment/";
	private string emptyTexturePath="Texture/UI/Equipment/empty";
	
	public void Start()
	{
		info=GameObject.Find("Grid Window").GetComponent<Unit_Generator>();
		
		unitIndex=info.currectIndex;
		// The first draw is skipped when nothing is selected. The children keep their scene state
		// until Update sees a different index or a set refresh flag.
		if(unitIndex!=-1)boardSetting();
	}
	public void Update()
	{		
		bool flag=true;
		bufferUnitIndex=info.currectIndex;
		
		// info.refresh is shared with the generator and any other board that polls it. Clearing it
		// here means one raised flag causes one redraw, by whichever board reads it first.
		if(bufferUnitIndex!=unitIndex||info.refresh==flag)
		{
			info.refresh=false;
			unitIndex=bufferUnitIndex;
			boardSetting();
		}
	}
	public void boardSetting()
	{
		// This object is part of its own child list, so it is skipped by name. Any descendant
		// whose name is not listed is reported with print.
		for(int i=0;i<GetComponentsInChildren<Transform>().Length;i++)
		{
			if(GetComponentsInChildren<Transform>()[i].name!=gameObject.name)//會先找到本身
			{
				Transform part=GetComponentsInChildren<Transform>()[i];
				string partName=part.name;
				if(partName=="Attribute")Attribute(part);//戒指屬性
				else if(partName=="Board Background")continue;
				else if(partName=="Cancel")continue;
				else if(partName=="Check")Equip(part);//設定裝備綠色打勾
				else if(partName=="Item Atk")continue;//裝備atk
				else if(partName=="Item Atk Value")StartCoroutine(UnitAtk(part));//延遲顯示（文字置中）
				else if(partName=="Item Atk Value Correction")UnitAtkCorrection(part);//atk修正
				else if(partName=="Item Att Atk")continue;//裝備屬性atk
				else if(partName=="Item Att Atk Value")StartCoroutine(UnitAttAtk(part));//延遲顯示（文字置中）
				else if(partName=="Item Att Atk Value Correction")UnitAttAtkCorrection(part);//屬性atk修正
				else if(partName=="Item Lv")continue;//裝備等級
				else if(partName=="Item Lv Value")UnitLevel(part);//等級
				else if(partName=="Sort")UnitSort(part);//整理種類
				else if(partName=="Title")continue;//標題
				else if(partName=="Unit")UnitBody(part);//請求部件
				else if(partName=="Unit Description")continue;//裝備說明
				else if(partName=="Unit Description Sensing")continue;//裝備說感應區
				else if(partName=="Unit Name")UnitName(part);//晶片名稱
				else print(part.name+" is not existence.");
			}
		}
	}
	public void Attribute(Transform part)
	{
		elements element;
		if(unitIndex==-1)part.renderer.enabled=false;
		else
		{
			part.renderer.enabled=true;
			element=GlobalVariable.player.rings[unitIndex].element;
			// A ring with element none uses the generic none icon. Any other element adds its enum
			// name to the path, for example attribute_ plus that name.
			if(element==elements.none)part.renderer.material.mainTexture=(Texture)Resources.Load("Texture/UI/Common/none",typeof(Texture));
			else part.renderer.material.mainTexture=(Texture)Resources.Load("Texture/UI/Common/attribute_"+element.ToString(),typeof(Texture));//請求部件顯示
		}
	}
	public void Equip(Transform part)
	{
		if(unitIndex==-1)part.GetComponent<ButtonFunction>().canPress=false;//不能夠按鈕
		else part.GetComponent<ButtonFunction>().canPress=true;
		// The selected ring counts as equipped when its index matches the equipped ring's index
		// and that ring's databaseIdentifier is not "0". In that case the button becomes
		// removeEquipment with the reset textures; otherwise it becomes checkEquipment with the
		// set textures.
		if(unitIndex==GlobalVariable.player.getEqRing().index&&GlobalVariable.player.getEqRing().databaseIdentifier!="0")//編號能夠辨認
		{
			part.GetComponent<ButtonFunction>().buttonType=ButtonType.removeEquipment;//按鈕為enabe選項
			part.GetComponent<ButtonFunction>().button_up=(Texture)Resources.Load("Texture/UI/Common/Button/reset",typeof(Texture));//按鈕材質
			part.GetComponent<ButtonFunction>().button_hover=(Texture)Resources.Load("Texture/UI/Common/Button/reset_hover",typeof(Texture));//按鈕材質
			part.GetComponent<ButtonFunction>().buttonUP();//重置按鈕位置
		}
		else
		{
			part.GetComponent<ButtonFunction>().buttonType=ButtonType.checkEquipment;//按鈕為enabe選項
			part.GetComponent<ButtonFunction>().button_up=(Texture)Resources.Load("Texture/UI/Common/Button/set",typeof(Texture));//按鈕材質
			part.GetComponent<ButtonFunction>().button_hover=(Texture)Resources.Load("Texture/UI/Common/Button/set_hover",typeof(Texture));//按鈕材質
			part.GetComponent<ButtonFunction>().buttonUP();//重置按鈕位置
		}
	}
	public void LvValue(Transform part)//等級數字
	{
		int value;
		if(unitIndex==-1)part.renderer.enabled=false;
		else
		{
			part.renderer.enabled=true;
			value=GlobalVariable.player.rings[unitIndex].level;//找到等級
			part.GetComponent<TextMesh>().text=value.ToString();
		}
	}
	public void UnitBody(Transform part)
	{			
		int index;
		if(unitIndex==-1)part.renderer.material.mainTexture=(Texture)Resources.Load(emptyTexturePath,typeof(Texture));//讀取不到物品是顯示空貼圖
		else
		{
			// nr chooses the image; for example, nr 3 loads Texture/UI/Equipment/ring_3_192.
			index=GlobalVariable.player.rings[unitIndex].nr;//找出其所在晶片的頭
			part.renderer.material.mainTexture=(Texture)Resources.Load(ringTexturePath+"ring_"+index+"_192",typeof(Texture));//請求部件顯示						
		}
	}
	public void UnitName(Transform part)//晶片名稱
	{
		string texts;
		if(unitIndex==-1)part.renderer.enabled=false;
		else
		{
			part.renderer.enabled=true;
			texts=GlobalVariable.player.rings[unitIndex].name;//找到裝備編號
			part.GetComponent<TextMesh>().text=texts;
		}
	}
	public void UnitSort(Transform part)//裝備小圖示
	{
		int index;
		index=(int)info.sortKind;
		part.renderer.material.mainTexture=(Texture)Resources.Load("Texture/UI/Common/Sort/select_"+index,typeof(Texture));//請求部件顯示
	}
	public IEnumerator UnitAttAtk(Transform part)//計算atk位置，置中
	{
		string elementEffect;
		int shiftWords;//字數偏移
		if(unitIndex==-1)
		{
			part.renderer.enabled=false;
			yield break;
		}
		else
		{
			part.renderer.enabled=true;//本來隱藏
			elementEffect=GlobalVariable.player.rings[unitIndex].elementEffectValue.ToString();//找到屬性atk
			// Waiting until the end of the frame lets UnitAttAtkCorrection, which runs in the same
			// boardSetting pass, write its text first, whatever the order of the children.
			yield return new WaitForEndOfFrame();
			shiftWords=GameObject.Find("Item Att Atk Value Correction").GetComponent<TextMesh>().text.Length;//字元數計算
			// The correction label is found by name anywhere in the scene. Each character beyond 4
			// moves this value 2 units further left: "( +12 )" has 7 characters and gives x =
			// -24.9 - 2*3 = -30.9, while "( 0 )" gives -26.9.
			float point=-24.9f-2*(shiftWords-4);
			Vector3 location=part.localPosition;
			location.x=point;
			part.localPosition=location;
			part.GetComponent<TextMesh>().text=elementEffect;
		}
	}
	public void UnitAttAtkCorrection(Transform part)//atk修正數字
	{
		int pre;
		int pro;
		int correction;
		string text;
		if(unitIndex==-1)
		{
			part.renderer.enabled=false;			
		}
		else
		{
			part.renderer.enabled=true;//本來隱藏
			pre=GlobalVariable.player.getEqRing().elementEffectValue;
			pro=GlobalVariable.player.rings[unitIndex].elementEffectValue;
			// This is the change from the equipped ring to the selected one. If the equipped value
			// is 10 and the selected value is 7, the result is -3, shown in red as "( -3 )", with
			// the minus sign coming from the number itself. A gain of 4 shows green "( +4 )" and
			// no change shows white "( 0 )".
			correction=pro-pre;
			if(correction>0)
			{
				part.renderer.material.color=Color.green;
				text="( +"+correction+" )";
			}
			else if(correction==0)
			{
				part.renderer.material.color=Color.white;
				text="( "+correction+" )";
			}
			else
			{
				part.renderer.material.color=Color.red;
				text="( "+correction+" )";
			}
			part.GetComponent<TextMesh>().text=text;
		}
	}
	public IEnumerator UnitAtk(Transform part)//計算atk位置，置中
	{
		string atk;
		int shiftWords;//字數偏移
		if(unitIndex==-1)
		{
			part.renderer.enabled=false;
			yield break;
		}
		else
		{
			part.renderer.enabled=true;//本來隱藏
			atk=GlobalVariable.player.rings[unitIndex].effectValue.ToString();//找到atk
			// UnitAtkCorrection writes the text that is measured here, using the same width rule
			// and end-of-frame wait as UnitAttAtk.
			yield return new WaitForEndOfFrame();
			shiftWords=GameObject.Find("Item Atk Value Correction").GetComponent<TextMesh>().text.Length;//字元數計算
			float point=-24.9f-2*(shiftWords-4);
			Vector3 location=part.localPosition;
			location.x=point;
			part.localPosition=location;
			part.GetComponent<TextMesh>().text=atk;
		}
	}
	public void UnitAtkCorrection(Transform part)//atk修正數字
	{
		int pre;
		int pro;
		int correction;
		string text;
		if(unitIndex==-1)
		{
			part.renderer.enabled=false;			
		}
		else
		{
			part.renderer.enabled=true;//本來隱藏
			pre=GlobalVariable.player.getEqRing().effectValue;
			pro=GlobalVariable.player.rings[unitIndex].effectValue;
			// This uses the same sign-to-colour rule as UnitAttAtkCorrection, applied to
			// effectValue.
			correction=pro-pre;
			if(correction>0)
			{
				part.renderer.material.color=Color.green;
				text="( +"+correction+" )";
			}
			else if(correction==0)
			{
				part.renderer.material.color=Color.white;
				text="( "+correction+" )";
			}
			else
			{
				part.renderer.material.color=Color.red;
				text="( "+correction+" )";
			}
			part.GetComponent<TextMesh>().text=text;
		}
	}
	public void UnitLevel(Transform part)//等級
	{
		string level;
		if(unitIndex==-1)part.renderer.enabled=false;
		else
		{
			part.renderer.enabled=true;
			level=GlobalVariable.player.rings[unitIndex].level.ToString();
			part.GetComponent<TextMesh>().text=level;
		}
	}
}
