using System;
using UnityEngine;

namespace Game.Tests
{
	// The prefabs that several jobs instantiate, built as the prefab holds them (the scenes'
	// assets are not here): Instantiate(Resources.Load(path)) then copies these templates.
	// Each builder returns early when its template already holds its script, so that several
	// callers in one test may build it.
	public static class Prefabs
	{
		// ---- The parts of a template

		// A child of a template with the scripts given.
		public static GameObject Child(GameObject parent, string name, params Type[] scripts)
		{
			var child = Resources.PrefabChild(parent, name);
			foreach (var script in scripts)
				child.AddComponent(script);
			return child;
		}

		// A child that is seen: a MeshRenderer, then the scripts given.
		public static GameObject Part(GameObject parent, string name, params Type[] scripts)
		{
			var part = Child(parent, name, typeof(MeshRenderer));
			foreach (var script in scripts)
				part.AddComponent(script);
			return part;
		}

		// A part for each of the names, separated by commas.
		public static void Parts(GameObject parent, string names, params Type[] scripts)
		{
			foreach (var name in names.Split(','))
				Part(parent, name, scripts);
		}

		public static GameObject Button(GameObject parent, string name, ButtonType type)
		{
			var button = Part(parent, name, typeof(ButtonFunction));
			button.GetComponent<ButtonFunction>().buttonType = type;
			return button;
		}

		// ---- The error message

		// "Prefab/Common/ErrorMessage": the message text with its shadow text "ErrorMessageBase".
		public static void ErrorMessage()
		{
			var template = Resources.Prefab("Prefab/Common/ErrorMessage");
			if (template.GetComponent<errorMessage>()) return;
			template.AddComponent<errorMessage>();
			var shadow = Resources.PrefabChild(template, "ErrorMessageBase");
			shadow.AddComponent<TextMesh>();
			shadow.AddComponent<MeshRenderer>().material = new Material();
		}

		public static string Message()
		{
			var obj = GameObject.Find("ErrorMessage");
			return obj ? obj.GetComponent<errorMessage>().message : null;
		}

		// A click on the error message once it takes one (after its guard time).
		public static void ClickErrorMessage()
		{
			World.RunUntil(() => GameObject.Find("ErrorMessage").GetComponent<errorMessage>().canPress, 60);
			Engine.Click(GameObject.Find("ErrorMessage"));
		}

		// ---- Scene changes

		// "Prefab/Common/Transitions": the cover of a scene change.
		public static void Transitions()
		{
			var template = Resources.Prefab("Prefab/Common/Transitions");
			if (template.GetComponent<transitions>()) return;
			template.AddComponent<transitions>();
		}

		// "Prefab/Common/NowLoading" with its "Background".
		public static void NowLoading()
		{
			var template = Resources.Prefab("Prefab/Common/NowLoading");
			if (template.GetComponent<NowLoading>()) return;
			template.AddComponent<NowLoading>();
			Resources.PrefabChild(template, "Background").AddComponent<NowLoadingTransitions>();
		}

		// ---- The battle

		// "Galvorix/Prefab/Battle_IO": the battle's start, which loads "BattleSystem" additively.
		public static void BattleIO()
		{
			var template = Resources.Prefab("Galvorix/Prefab/Battle_IO");
			if (template.GetComponent<Battle_IO>()) return;
			template.AddComponent<Battle_IO>();
		}

		// "galvorix/Prefab/gui_TextMesh_Text": the texts of the battle and the shops.
		public static void GuiTextMeshText()
		{
			var template = Resources.Prefab("galvorix/Prefab/gui_TextMesh_Text");
			if (template.GetComponent<TextMesh>()) return;
			template.AddComponent<TextMesh>();
		}

		// "galvorix/Prefab/gui_TextMesh_Num": the battle's numbers.
		public static void GuiTextMeshNumber()
		{
			var template = Resources.Prefab("galvorix/Prefab/gui_TextMesh_Num");
			if (template.GetComponent<TextMesh>()) return;
			template.AddComponent<TextMesh>();
		}

		// "galvorix/Prefab/Data_Player" and "galvorix/Prefab/Data_Enemy": each side's data and attack.
		public static void BattleData()
		{
			var player = Resources.Prefab("galvorix/Prefab/Data_Player");
			if (player.GetComponent<BattleData_Player>()) return;
			player.AddComponent<BattleData_Player>();
			player.AddComponent<BattleAttack_Player>();
			var enemy = Resources.Prefab("galvorix/Prefab/Data_Enemy");
			enemy.AddComponent<BattleData_Enemy>();
			enemy.AddComponent<BattleAttack_Enemy>();
		}

		// The prefabs a battle instantiates: the transition, Battle_IO, the texts and the data objects.
		public static void Battle()
		{
			Transitions();
			BattleIO();
			GuiTextMeshText();
			GuiTextMeshNumber();
			BattleData();
		}

		// ---- The adventure map's events

		// "Prefab/Events/<name>" (GetExp, GetMoney...): the value's texts (white over black) over a guide.
		public static void EventPopup(string name)
		{
			var popup = Resources.Prefab("Prefab/Events/" + name);
			if (popup.GetComponent<eventGetValue>()) return;
			popup.AddComponent<eventGetValue>();
			Resources.PrefabChild(popup, "Guide").AddComponent<MeshRenderer>().material = new Material();
			foreach (var text in new[] { "White", "Black" })
			{
				var obj = Resources.PrefabChild(popup, text);
				obj.AddComponent<TextMesh>();
				obj.AddComponent<MeshRenderer>().material = new Material();
			}
		}

		// ---- The bag: its window, the cells and the item board

		// "Prefab/Unit Camera": the camera the lists' cells are seen and tapped through.
		public static void UnitCamera()
		{
			var template = Resources.Prefab("Prefab/Unit Camera");
			if (template.GetComponent<Camera>()) return;
			template.AddComponent<Camera>();
		}

		// "Prefab/Town/Equipment": the grid window with its slider.
		public static void Equipment()
		{
			var equipment = Resources.Prefab("Prefab/Town/Equipment");
			if (equipment.GetComponent<MenuTransitions>()) return;
			equipment.tag = "Equipment";
			equipment.AddComponent<MenuTransitions>();
			Resources.PrefabChild(equipment, "Grid Window").AddComponent<Unit_Generator>();
			Part(equipment, "Slider", typeof(Slider));
		}

		// "Prefab/Common/Unit": a cell of the grid.
		public static void Unit()
		{
			var unit = Resources.Prefab("Prefab/Common/Unit");
			if (unit.GetComponent<Unit>()) return;
			unit.AddComponent<Unit>();
			Parts(unit, "Attribute,Base_Texture,Cost_Text,Frame,Icon,Lv_Text,Prop Icon");
			Parts(unit, "Cost_Value,Lv_Value,Prop Count", typeof(TextMesh));
			Parts(Part(unit, "Rare"), "Rare_0,Rare_1,Rare_2,Rare_3,Rare_4");
			Part(unit, "Sensing Area", typeof(MeshCollider));
		}

		// "Prefab/Common/Board Prop": the item board beside the grid.
		public static void BoardProp()
		{
			var prop = Resources.Prefab("Prefab/Common/Board Prop");
			if (prop.GetComponent<Board_Prop>()) return;
			prop.AddComponent<Board_Prop>();
			Parts(prop, "Board Background,Item Effect,Item Inventory,Title,Unit");
			Parts(prop, "Item Effect Content,Item Inventory Value,Unit Name,Unit Description", typeof(TextMesh));
			Button(prop, "Check", ButtonType.propsCheckUse);
			Button(prop, "Cancel", ButtonType.propsCancel);
			Button(prop, "Sort", ButtonType.open_sort_props);
			Button(prop, "Unit Description Sensing", ButtonType.information_Equipment);
		}

		public static void Bag()
		{
			Equipment();
			UnitCamera();
			Unit();
			BoardProp();
		}

		// The tap area of the bag's cell that holds the item nr (a cell is named "..._<db id>_<nr>").
		public static GameObject PropCell(int nr)
		{
			foreach (var unit in UnityEngine.Object.FindObjectsOfType(typeof(Unit)))
			{
				var obj = ((Unit)unit).gameObject;
				if (obj.name.Split('_')[2] == nr.ToString())
					return obj.transform.Find("Sensing Area").gameObject;
			}
			return null;
		}
	}
}
