// The scenes' root objects, as the game's code names them: for each level that the game loads,
// the objects that GameObject.Find looks up with the scripts that GetComponent takes from them.
// Inspector fields that a script reads at once get blank placeholders (the scenes' art is not here).
using System;
using UnityEngine;

public static class Levels {
	public static void Build(string level) {
		switch (level) {
		case "Pre OP":
			Make("Pre OP", typeof(GlobalVariable), typeof(GetHost));
			break;
		case "OP":
			Camera();
			Make("OP", typeof(MeshRenderer), typeof(OP)).GetComponent<OP>().background = Blank<Texture>(3);
			Make("Initialization", typeof(StringProcess), typeof(Initialization), typeof(GlobalVariable));
			Network();
			break;
		case "Town":
			var townCamera = Camera().GetComponent<Camera>();
			townCamera.orthographic = true;
			townCamera.orthographicSize = 64;
			Make("Town", typeof(AudioSource), typeof(Town), typeof(TownButtonControl)).tag = "TownUI";
			Building("Town_Home", TownButtonType.home);
			Building("Town_MainGate", TownButtonType.mainGate).AddComponent<noneFairy>();
			Building("Town_Shop", TownButtonType.shop);
			Building("Town_Fountain", TownButtonType.fountain);
			Building("Town_Library", TownButtonType.library);
			Building("Town_Pub", TownButtonType.pub);
			foreach (var panel in new[] { "Character UI", "Fairy UI", "ActionPoint UI" })
				Make(panel).tag = "MainUI";
			Make("CallUI", typeof(CallUI));
			Make("SoundEffect", typeof(SoundEffectManager));
			Make("GlobalVariable", typeof(GlobalVariable));
			Network();
			break;
		case "World Map":
			Camera();
			Make("Second Camera", typeof(Camera)).GetComponent<Camera>().orthographic = true;
			Make("World Map", typeof(WorldMap));
			Make("World Map Slider", typeof(Slider), typeof(WorldMapSlider));
			Make("CallUI", typeof(CallUI));
			Network();
			break;
		case "Adventure Map":
			Camera();
			Make("Map", typeof(Map), typeof(AudioSource)).GetComponent<Map>().groundGrid = Ground();
			Make("OpenBackpack", typeof(ButtonFunction)).GetComponent<ButtonFunction>().buttonType = ButtonType.openBackpack;
			Make("BackTown", typeof(ButtonFunction)).GetComponent<ButtonFunction>().buttonType = ButtonType.zoneToTown;
			Make("Forward", typeof(ButtonFunction)).GetComponent<ButtonFunction>().buttonType = ButtonType.forward;
			Make("Character", typeof(MeshRenderer), typeof(CharacterGIF));
			foreach (var text in new[] { "ZoneName_Black", "ZoneName_White", "ZoneProgress_Black", "ZoneProgress_White" })
				Make(text, typeof(MeshRenderer), typeof(TextMesh));
			Make("BackGround", typeof(MeshRenderer), typeof(AdventureBackground));
			Make("Directional light", typeof(Light));
			Make("Road Map", typeof(RoadMap)).transform.localPosition = new Vector3(-82, 0, 0);
			Make("CallUI", typeof(CallUI));
			Network();
			break;
		case "BattleSystem":
			// Under "BattleSystem", which BattleController tags "BattleData": its DestroyAll ends them all.
			var battle = Make("BattleSystem", typeof(BattleController)).transform;
			var battleCamera = Make("BattleCamera", typeof(Camera));
			battleCamera.tag = "MainCamera";
			battleCamera.transform.parent = battle;
			Make("BattleAudio", typeof(AudioSource), typeof(BattleAudio_BGM_Manager)).transform.parent = battle;
			Make("SoundEffect", typeof(SoundEffectManager)).transform.parent = battle;
			Make("BattleGUIController", typeof(galvorixTextureData), typeof(BattleGUI_BuffManager), typeof(BattleGUI_Controller)).transform.parent = battle;
			break;
		case "Dialog":
			// Loaded additively; the caller destroys "Dialog", so its camera is a child.
			Make("DialogCamera", typeof(Camera)).transform.parent = Make("Dialog", typeof(DialogManager), typeof(SoundEffectManager)).transform;
			break;
		case "Tutorial":
			Camera();
			Make("Tutorial Map", typeof(Tutorial_Map), typeof(AudioSource)).GetComponent<Tutorial_Map>().groundGrid = Ground();
			Make("Forward", typeof(Tutorial_Button)).GetComponent<Tutorial_Button>().type = TutorialButtonType.forward;
			Make("Character", typeof(MeshRenderer), typeof(CharacterGIF)).GetComponent<CharacterGIF>().tutorialFlag = true;
			Make("ZoneName_Black", typeof(MeshRenderer), typeof(TextMesh));
			Make("ZoneName_White", typeof(MeshRenderer), typeof(TextMesh));
			Make("Tutorial Adventure BackGround", typeof(MeshRenderer));
			Make("Directional light", typeof(Light));
			Make("CallUI", typeof(CallUI));
			Network();
			break;
		}
	}

	// Creates an object with its scripts: the fields are set before Awake, as a scene's are.
	public static GameObject Make(string name, params Type[] scripts) {
		var obj = new GameObject(name);
		obj.SetActive(false);
		foreach (var type in scripts) {
			var script = obj.AddComponent(type);
			if (script is GlobalVariable)
				((GlobalVariable)script).tSkin = new GUISkin();
		}
		obj.SetActive(true);
		return obj;
	}

	static GameObject Camera() {
		var obj = Make("Main Camera", typeof(Camera), typeof(AudioSource), typeof(AudioListener));
		obj.tag = "MainCamera";
		return obj;
	}

	// A town building of the "Town" object: its TownButton and the type its clicks open.
	static GameObject Building(string name, TownButtonType type) {
		var obj = Make(name, typeof(TownButton));
		obj.GetComponent<TownButton>().buttonType = type;
		obj.transform.parent = GameObject.Find("Town").transform;
		return obj;
	}

	// The adventure map's six ground tiles, one a step from two behind to three ahead (z marks each).
	static GameObject[] Ground() {
		var grid = new GameObject[6];
		for (int i = 0; i < 6; i++) {
			grid[i] = Make("Ground " + i, typeof(MeshRenderer));
			grid[i].transform.localPosition = new Vector3(25 * (i - 2), 12 * (i - 2), (i - 4) / 10f);
		}
		return grid;
	}

	static GameObject Network() {
		return Make("Network", typeof(StringProcess), typeof(UpdateData), typeof(Loading), typeof(TimeCenter));
	}

	static T[] Blank<T>(int count) where T : new() {
		var items = new T[count];
		for (int i = 0; i < count; i++) items[i] = new T();
		return items;
	}
}
