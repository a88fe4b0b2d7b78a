/*
 * xUnit tests that log the demo account in and drive the world map, the area selection and the
 * adventure map through clicks and frame runs. OpenWorldMap goes through the town's main gate and
 * returns the stage-2 zone button. OpenAdventureMap loads the adventure map straight away at a
 * given area and grid. Step presses forward and waits for the move and the event that follows it.
 * The prefab helpers add the needed scripts to their templates only once. Results are checked both
 * on GlobalVariable.player and in the test server's user_data, item_pack and map_step records.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The world map, choosing an area, walking the adventure map.
	public class MapTests
	{
		// "Prefab/WorldMap/World Map Zone": a stage button with its clear flag and name text.
		static void WorldMapPrefabs()
		{
			var zone = Resources.Prefab("Prefab/WorldMap/World Map Zone");
			// The ZoneButton marks a template that was already built, so repeated calls return
			// early.
			if (zone.GetComponent<ZoneButton>()) return;
			zone.AddComponent<ZoneButton>();
			// The clear flag gets a renderer and a material because the zone script reads them.
			Resources.PrefabChild(zone, "MapClear_Flag").AddComponent<MeshRenderer>().material = new Material();
			Resources.PrefabChild(zone, "Zone Name").AddComponent<TextMesh>();
			var intro = Resources.Prefab("Prefab/WorldMap/Zone Introduction");
			var introduction = intro.AddComponent<ZoneIntroduction>();
			introduction.styleTitle = new GUIStyle();
			introduction.styleContent = new GUIStyle();
			Resources.Prefab("Prefab/WorldMap/World Map Adventure Cancel").AddComponent<ButtonFunction>().buttonType = ButtonType.zoneIntroduction_cancel;
			Resources.Prefab("Prefab/WorldMap/World Map Adventure Check").AddComponent<ButtonFunction>().buttonType = ButtonType.zoneIntroduction_adventure;
		}

		// "Prefab/WorldMap/Zone Selection" with its drag area and camera, and the area tile "Zone".
		static void ZoneSelectionPrefabs()
		{
			var selection = Resources.Prefab("Prefab/WorldMap/Zone Selection");
			if (selection.GetComponent<CreateZoneSelection>()) return;
			// The tag is set on the template so that each copy carries "ZoneSelection".
			selection.tag = "ZoneSelection";
			selection.AddComponent<CreateZoneSelection>();
			Resources.PrefabChild(selection, "Slider").AddComponent<Slider>();
			Resources.PrefabChild(selection, "Unit Camera").AddComponent<Camera>();
			Resources.Prefab("Prefab/WorldMap/Zone").AddComponent<Zone>();
		}

		// The adventure map's prefabs: the event popups (value text over a guide), the level-up
		// panel, the loading screen, the backpack and the fight's start.
		static void AdventureMapPrefabs()
		{
			foreach (var name in new[] { "GetExp", "GetMoney", "GetProp", "RecoverAP", "GetHp", "GetMp", "GetMegaP" })
				Prefabs.EventPopup(name);
			var level = Resources.Prefab("Prefab/Events/LevelUP");
			level.AddComponent<levelUp>();
			Resources.PrefabChild(level, "Guide").AddComponent<MeshRenderer>().material = new Material();
			Prefabs.NowLoading();
			// The backpack's grid window needs Unit_Generator before the map's backpack button can
			// open it.
			Resources.PrefabChild(Resources.Prefab("Prefab/Town/Equipment"), "Grid Window").AddComponent<Unit_Generator>();
			Prefabs.Transitions();
			Prefabs.BattleIO();
		}

		// The adventure map as WorldMap.selectZone opens it: stage 2, at the area and grid given.
		static Map OpenAdventureMap(int grid, int area = 0)
		{
			World.Login();
			AdventureMapPrefabs();
			// Stage, area and grid are set before the level loads, because the map reads them when
			// it starts.
			GlobalVariable.player.adventureMap = 2;
			GlobalVariable.player.nowArea = area;
			GlobalVariable.player.nowGrid = grid;
			Engine.OpenLevel("Adventure Map");
			var map = GameObject.Find("Map").GetComponent<Map>();
			// The map counts as started once the state is Map and forward takes presses.
			Assert.True(World.RunUntil(() => GlobalVariable.state == stateType.Map && GameObject.Find("Forward").GetComponent<ButtonFunction>().canPress, 300), "the map did not start");
			return map;
		}

		// Presses forward (once it takes presses) and runs until the next grid's event is done
		// (or a fight has begun).
		static void Step(Map map)
		{
			// The target grid is fixed before the click, and the wait compares against it.
			int next = map.nowGrid + 1;
			var forward = GameObject.Find("Forward").GetComponent<ButtonFunction>();
			Assert.True(World.RunUntil(() => forward.canPress, 200), "forward takes no press");
			Engine.Click(forward.gameObject);
			// A step also ends when a fight begins, since a fighting grid does not finish its
			// event on the map.
			Assert.True(World.RunUntil(() => map.nowGrid == next && (map.eventDone || GlobalVariable.isFighting), 600), "no step to grid " + next);
		}

		// From the login through the town's main gate to the world map, with its stage shown.
		static GameObject OpenWorldMap(System.Action afterLogin = null)
		{
			var loading = World.Login();
			Assert.True(loading.allReady);
			// The hook runs after login data is ready but before loading.login, so the world map
			// sees whatever it sets.
			if (afterLogin != null) afterLogin();
			WorldMapPrefabs();
			ZoneSelectionPrefabs();
			loading.login();
			World.RunUntil(() => Application.loadedLevelName == "Town", 10);
			var gate = GameObject.Find("Town_MainGate");
			// The gate is clicked only once it accepts presses and the town UI state is active.
			Assert.True(World.RunUntil(() => gate.GetComponent<TownButton>().canPress && GlobalVariable.state == stateType.townUI, 300));
			Engine.Click(gate);
			// The zone button must exist and area 0 of stage 2 must be open before the world map
			// counts as shown.
			Assert.True(World.RunUntil(() => GameObject.Find("Zone_KristanPlain") != null && GlobalVariable.mapDatabase[GlobalVariable.getMapIndex(2)].areas[0].isOpen, 300));
			return GameObject.Find("Zone_KristanPlain");
		}

		[Fact]
		public void WorldMapShowsTheOpenStagesAndTakesATap()
		{
			var zone = OpenWorldMap();
			Assert.Equal(stateType.WORLD_MAP, GlobalVariable.state);
			// Only the stages the account has opened get buttons.
			Assert.Null(GameObject.Find("Zone_NoviceGrassland"));
			Assert.Null(GameObject.Find("Zone_LaiBaifuWet"));
			Assert.NotNull(zone.GetComponent<GuideLine>());
			var area = GlobalVariable.mapDatabase[GlobalVariable.getMapIndex(2)].areas[0];
			Assert.Equal(2, area.recordIndex);
			// Area 0 of stage 2 has recordIndex 2 and maxStep 3.
			Assert.Equal(3, area.maxStep);
			Engine.RunFrames(5);
			Engine.Click(zone);
			Assert.True(World.RunUntil(() => GameObject.Find("World Map Adventure Cancel") != null, 200));
			Assert.Equal(2, GlobalVariable.player.adventureMap);
			Assert.Equal("Kristan Plain", GameObject.Find("Zone Introduction").GetComponent<ZoneIntroduction>().mapName);
			var cancel = GameObject.Find("World Map Adventure Cancel");
			Engine.RunFrames(2);
			Engine.Click(cancel);
			Assert.True(World.RunUntil(() => GameObject.Find("Zone Introduction") == null, 100));
			// Cancelling the introduction resets the chosen stage to -1.
			Assert.Equal(-1, GlobalVariable.player.adventureMap);
		}

		[Fact]
		public void AFirstClearIsCelebratedOnTheWorldMap()
		{
			var zone = OpenWorldMap(() => {
				// As fightingEnd.updateMapClear marks stage 2 cleared for the first time.
				PlayerPrefs.SetInt("Map Clear", 2);
				var show = Resources.Prefab("Prefab/WorldMap/Map Clear Show");
				Resources.PrefabChild(show, "Map Clear Text");
				Resources.PrefabChild(Resources.PrefabChild(show, "Platinum Coin"), "Coin").AddComponent<MeshRenderer>().material = new Material();
			});
			Assert.True(World.RunUntil(() => GameObject.Find("Map Clear Show") != null, 100), "no celebration");
			Assert.Equal(stateType.SHOW_TIME, GlobalVariable.state);
			// The second camera is centred on the cleared stage's button along x.
			Assert.Equal(zone.transform.position.x, GameObject.Find("Second Camera").transform.position.x, 3);
			Assert.True(World.RunUntil(() => GameObject.Find("Map Clear Show") == null, 300));
			Assert.Equal(stateType.WORLD_MAP, GlobalVariable.state);
			// The key is deleted when the show ends, so the celebration runs only once.
			Assert.False(PlayerPrefs.HasKey("Map Clear"));
		}

		[Fact]
		public void ChoosingAnAreaOpensTheAdventureMap()
		{
			var zone = OpenWorldMap();
			Engine.RunFrames(5);
			Engine.Click(zone);
			Assert.True(World.RunUntil(() => GameObject.Find("World Map Adventure Check") != null, 200));
			Engine.RunFrames(2);
			Engine.Click(GameObject.Find("World Map Adventure Check"));
			Assert.True(World.RunUntil(() => GameObject.Find("Zone_3") != null, 100));
			var selection = Object.FindObjectOfType(typeof(CreateZoneSelection)) as CreateZoneSelection;
			// The branch tile's position, without the terrain offset, is the base point (-22, -15)
			// plus d_1_3 and d_L.
			Assert.Equal(new Vector2(-22f, -15f) + selection.d_1_3 + selection.d_L, (Vector2)GameObject.Find("Zone_2A").transform.position - selection.terrainOffset);
			Assert.NotNull(GameObject.Find("Zone_ConnectLine_1_3"));
			Assert.NotNull(GameObject.Find("Zone_ConnectLine_3_1"));
			Engine.RunFrames(60);
			Engine.Click(GameObject.Find("Zone_3"));
			Engine.RunFrames(2);
			// Tapping Zone_3 leaves the world map loaded.
			Assert.Equal("World Map", Application.loadedLevelName);
			Engine.Click(GameObject.Find("Zone_1"));
			Assert.True(World.RunUntil(() => Application.loadedLevelName == "Adventure Map", 5));
			Assert.Equal(0, GlobalVariable.player.nowArea);
			// Zone_1 opens the adventure map at area 0, grid 2.
			Assert.Equal(2, GlobalVariable.player.nowGrid);
		}

		[Fact]
		public void AStepSpendsApGivesExpAndRunsTheGridsEvent()
		{
			var map = OpenAdventureMap(0);
			var player = GlobalVariable.player;
			int ap = player.getAp();
			int exp = player.getExp();
			int money = player.getMoney();
			Step(map);
			// One step costs 1 AP, gives 10 experience and, through this grid's event, 50 money.
			// The server record shows the new ap and exp.
			Assert.Equal(ap - 1, player.getAp());
			Assert.Equal(exp + 10, player.getExp());
			Assert.Equal(money + 50, player.getMoney());
			Assert.Contains(";;ap=" + (ap - 1) + ";;", World.ServerRead("user_data.php"));
			Assert.Contains(";;exp=" + (exp + 10) + ";;", World.ServerRead("user_data.php"));
			int potions = player.backpack[player.getPropIndex(1)].getCount();
			// Setting the experience 5 below the next level means the next step's 10 experience
			// causes a level-up.
			player.setExp(player.getNextLevelExp() - 5);
			Step(map);
			Assert.Equal(potions + 1, player.backpack[player.getPropIndex(1)].getCount());
			Assert.Contains("item_id=1,count=" + (potions + 1) + ";", World.ServerRead("item_pack.php"));
			Assert.True(World.RunUntil(() => GameObject.Find("LevelUP") != null, 30), "no level-up panel");
			// A level-up fills AP back to its maximum.
			Assert.Equal(player.getApMax(), player.getAp());
			Step(map);
			Assert.True(GlobalVariable.isFighting);
			Assert.NotNull(GameObject.Find("Battle_IO"));
			Assert.NotNull(GameObject.Find("BattleSystem"));
			// The third step starts a fight against monster 1 of the database.
			Assert.Equal(GlobalVariable.monsterDatabase[1].name, GameObject.Find("Battle_IO").GetComponent<Battle_IO>().enemy.name);
		}

		[Fact]
		public void ForwardIsGreyedWhileApIsShort()
		{
			var map = OpenAdventureMap(0);
			GlobalVariable.player.setAp(0);
			var forward = GameObject.Find("Forward");
			Engine.RunFrames(2);
			// With 0 AP, forward is greyed and a click on it moves nothing.
			Assert.False(forward.GetComponent<ButtonFunction>().canPress);
			Engine.Click(forward);
			Engine.RunFrames(60);
			Assert.Equal(0, map.nowGrid);
		}

		[Fact]
		public void AnAreasEndOffersThePathsAndMovesOn()
		{
			var map = OpenAdventureMap(4);
			var path = Resources.Prefab("Prefab/Adventure Map/Path Selected");
			// The three path arrows get buttons named after their ButtonType, so the test can find
			// them by name.
			foreach (var arrow in new[] { ButtonType.arrow_left, ButtonType.arrow_forward, ButtonType.arrow_right })
				Resources.PrefabChild(path, arrow.ToString()).AddComponent<ButtonFunction>().buttonType = arrow;
			Engine.Click(GameObject.Find("Forward"));
			Assert.True(World.RunUntil(() => GameObject.Find("arrow_forward") != null, 30), "no paths offered");
			Engine.RunFrames(2);
			Engine.Click(GameObject.Find("arrow_forward"));
			// The move is complete when the area is 2, the loading screen is gone and the map GUI
			// is back.
			Assert.True(World.RunUntil(() => map.nowArea == 2 && GameObject.Find("NowLoading") == null && map.GuiOnOff, 600), "no move to the next area");
			Assert.Equal("Slime Marsh", GameObject.Find("ZoneName_White").GetComponent<TextMesh>().text);
			Assert.Equal(0, GlobalVariable.player.nowGrid);
			// map_step records the finished area 1 at block 5 with clear 5, and the new area "2B"
			// starting at block 0.
			Assert.Contains("area=1,block=5,clear=5;", World.ServerRead("map_step.php"));
			Assert.Contains("area=2B,block=0,", World.ServerRead("map_step.php"));
		}

		[Fact]
		public void TheStagesLastAreaEndsInTheBossFight()
		{
			var map = OpenAdventureMap(2, 4);
			Engine.Click(GameObject.Find("Forward"));
			Assert.True(World.RunUntil(() => GlobalVariable.isFighting, 300), "no boss fight");
			// Area 4, grid 2 is the stage's end, so forward leads to stage 2's boss and the boss
			// flag is set.
			Assert.True(map.isStageEnd());
			var battle = GameObject.Find("Battle_IO");
			Assert.Equal(GlobalVariable.bossDatabase[2].name, battle.GetComponent<Battle_IO>().enemy.name);
			Assert.True(battle.GetComponent<fightingEnd>().bossFlag);
		}

		[Fact]
		public void TheRoadMapAndTheBackpackShowOnTheMap()
		{
			var map = OpenAdventureMap(0, 2);
			// RoadMap on "2B": the player's point, "1" one layer down, branch A on the same layer to the left.
			Assert.True(Vector3.Distance(new Vector3(23.8f, -1.8f, -5.1f), GameObject.Find("Point_2B").transform.position) < 0.001f);
			Assert.True(Vector3.Distance(new Vector3(23.8f, -1.8f - 8, -5.1f), GameObject.Find("Point_1").transform.position) < 0.001f);
			Assert.True(Vector3.Distance(new Vector3(23.8f - 6.5f, -1.8f, -5.1f), GameObject.Find("Point_2A").transform.position) < 0.001f);
			Engine.Click(GameObject.Find("OpenBackpack"));
			Assert.True(World.RunUntil(() => GameObject.Find("Grid Window") != null, 10), "no backpack");
			Assert.Equal(SelectionGridType.props, GameObject.Find("Grid Window").GetComponent<Unit_Generator>().selectionType);
			// Opening the backpack hides the map GUI.
			Assert.False(map.GuiOnOff);
		}

		[Fact]
		public void BackToTownSavesTheMap()
		{
			var map = OpenAdventureMap(3);
			Step(map);
			var back = GameObject.Find("BackTown");
			Assert.True(World.RunUntil(() => back.GetComponent<ButtonFunction>().canPress, 100));
			Engine.Click(back);
			Assert.True(World.RunUntil(() => Application.loadedLevelName == "Town", 600), "not back in town");
			// Going back to town saves the step reached. One step from grid 3 gives block 4 and
			// clear 4.
			Assert.Contains("area=1,block=4,clear=4;", World.ServerRead("map_step.php"));
		}
	}
}
