/*
 * Shows the details of the backpack prop that is currently selected. It polls the shared
 * Unit_Generator on "Grid Window" for the selected index. Whenever that index changes or the
 * generator's refresh flag is set, it walks its child objects and fills each one according to its
 * name. An index of -1 means nothing is selected: text is hidden, the empty texture is shown and
 * the Check button cannot be pressed.
 */
using UnityEngine;
using Boo.Lang;

[System.Serializable]
public class Board_Prop : MonoBehaviour
{
	public Unit_Generator info;//取得背包資訊
	public int unitIndex;
	public int bufferUnitIndex;
	public int eqElfIndex;
	private string propsTexturePath="Texture/UI/Props/";
	private string emptyTexturePath="Texture/UI/Equipment/empty";
	public void Start()
	{
		// GameObject.Find needs an object named "Grid Window" in the scene. The first draw uses
		// the current selection, so the board is filled before any Update runs.
		info=GameObject.Find("Grid Window").GetComponent<Unit_Generator>();
		
		unitIndex=info.currectIndex;
		boardSetting();
	}
	public void Update()
	{		
		bool flag=true;
		// The board is redrawn when the selected index differs from the one last drawn, or when
		// another script has set info.refresh. Clearing the flag here means one request causes one
		// redraw.
		bufferUnitIndex=info.currectIndex;
		
		if(bufferUnitIndex!=unitIndex||info.refresh==flag)
		{
			info.refresh=false;
			unitIndex=bufferUnitIndex;
			boardSetting();
		}
	}
	public void boardSetting()
	{
		// GetComponentsInChildren also returns this object and every deeper descendant, which is
		// why the board's own name is skipped. Every other descendant is matched only by its name.
		for(int i=0;i<GetComponentsInChildren<Transform>().Length;i++)
		{
			if(GetComponentsInChildren<Transform>()[i].name!=gameObject.name)//會先找到本身
			{
				Transform part=GetComponentsInChildren<Transform>()[i];
				string partName=part.name;
				if(partName=="Board Background")continue;
				if(partName=="Cancel")continue;
				else if(partName=="Check")check(part);//確認是否可使用所選的道具
				else if(partName=="Item Effect")continue;//道具效果說明
				else if(partName=="Item Effect Content")effect(part);
				else if(partName=="Item Inventory")continue;
				else if(partName=="Item Inventory Value")inventory(part);//道具庫存
				else if(partName=="Sort")UnitSort(part);//Sort類別
				else if(partName=="Title")continue;
				else if(partName=="Unit")UnitBody(part);//請求部件
				else if(partName=="Unit Description")continue;//戰鬥說明
				else if(partName=="Unit Description Sensing")continue;//戰鬥說明感應區
				else if(partName=="Unit Name")UnitName(part);//式物名稱
				else print(part.name+" is not existence.");
			}
		}
	}
	public void UnitBody(Transform part)
	{			
		int index;
		if(unitIndex==-1)part.renderer.material.mainTexture=(Texture)Resources.Load(emptyTexturePath,typeof(Texture));//讀取不到物品是顯示空貼圖
		else
		{
			// picNr chooses the image; for example, picNr 5 loads Texture/UI/Props/item_5_192 from
			// Resources.
			index=info.backpack[unitIndex].picNr;//找出其所在晶片的頭
			part.renderer.material.mainTexture=(Texture)Resources.Load(propsTexturePath+"item_"+index+"_192",typeof(Texture));//請求部件顯示						
		}
	}
	public void UnitName(Transform part)//式物名稱
	{
		string texts;
		if(unitIndex==-1)part.renderer.enabled=false;
		else
		{
			part.renderer.enabled=true;
			texts=info.backpack[unitIndex].name;//找到裝備編號
			part.GetComponent<TextMesh>().text=texts;
		}
	}
	public void effect(Transform part)
	{
		string showText;
		if(unitIndex==-1)part.renderer.enabled=false;
		else
		{
			part.renderer.enabled=true;
			showText=getEffectContent();
			part.GetComponent<TextMesh>().text=showText;
		}
	}
	public void inventory(Transform part)
	{
		int inventoryCount;//裝備庫存
		if(unitIndex==-1)part.renderer.enabled=false;
		else
		{
			part.renderer.enabled=true;
			inventoryCount=info.backpack[unitIndex].getCount();//找到裝備編號
			part.GetComponent<TextMesh>().text=inventoryCount.ToString();
		}
	}
	public string getEffectContent()
	{
		int count=12;//最大長度
		// This is only reached with a valid index, because effect stops early on -1. The raw
		// description goes to StringProcess.composing together with the limit 12, and the result
		// is shown unchanged.
		string unprocess=info.backpack[unitIndex].getEffectDescription();//沒有處理過的文字
		
		return StringProcess.composing(unprocess,count);
	}
	public void UnitSort(Transform part)//物品小圖示
	{
		int index;
		// The enum value of the sort kind chooses the icon; for example, value 2 loads
		// Texture/UI/Common/Sort/select_2.
		index=(int)info.sortKind;
		part.renderer.material.mainTexture=(Texture)Resources.Load("Texture/UI/Common/Sort/select_"+index,typeof(Texture));//請求部件顯示
	}
	public void check(Transform part)
	{
		bool flag=true;
		// It starts as false, so an unknown effect or a selection type outside props leaves the
		// button disabled.
		bool enable=false;//能否使用道具
		if(unitIndex==-1)part.GetComponent<ButtonFunction>().canPress=false;//不能夠按鈕
		else
		{
			SelectionGridType selectionType=info.selectionType;//查看目前是道具種類
			// In props and props_view, revive and area-effect removal stay disabled while
			// change_weather is allowed. In props_fighting below, these are swapped: revive is
			// false here and true there.
			if(selectionType==SelectionGridType.props||selectionType==SelectionGridType.props_view)
			{
				switch((Effect)info.backpack[unitIndex].effectType)
				{
					case Effect.remove_all_area_effect:
					case Effect.revive:
					case Effect.revive_full_hp:
					case Effect.remove_all_debuff:
					case Effect.capture_monster:
					case Effect.shrink:enable=false;break;
					
					case Effect.add_hp_fairy:
					case Effect.add_hp_all:
					case Effect.add_mp_fairy:
					case Effect.add_mp_all:
					case Effect.strengthen_fairy:
					case Effect.strengthen_all:
					case Effect.change_weather:
					case Effect.kill_monster:
					case Effect.change_land:enable=true;break;
					default:print("The "+info.backpack[unitIndex].effectType+" effect does not exist.");break;
				}
			}
			else if(selectionType==SelectionGridType.props_fighting)
			{
				switch((Effect)info.backpack[unitIndex].effectType)
				{
					case Effect.change_weather:
					case Effect.remove_all_debuff:
					case Effect.capture_monster:
					case Effect.shrink:enable=false;break;
					
					case Effect.add_hp_fairy:
					case Effect.add_hp_all:
					case Effect.add_mp_fairy:
					case Effect.add_mp_all:
					case Effect.strengthen_fairy:
					case Effect.strengthen_all:
					case Effect.remove_all_area_effect:
					case Effect.revive:
					case Effect.revive_full_hp:
					case Effect.kill_monster:
					case Effect.change_land:enable=true;break;
					default:print("The "+info.backpack[unitIndex].effectType+" effect does not exist.");break;
					
				}
			}
			else print(info.selectionType+" is not in prop type.");
			// Even an allowed effect is switched off when info.getUnitsCount() returns zero or
			// less.
			if(enable==flag&&info.getUnitsCount()<=0)enable=false;
			part.GetComponent<ButtonFunction>().canPress=enable;
		}
	}
}
