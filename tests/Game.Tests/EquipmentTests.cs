/*
 * xUnit tests that log the demo account in, open the town and drive the character screen, the
 * equipment boards, the backpack and the fairy picture book through taps and frame runs. Town,
 * CharacterInformation, Backpack and FairyBook each open one screen and wait until it is up.
 * OpenSlot and GridWithBoard wait for the grid and its board before a test looks at them. Every
 * change made on a board is checked three ways: on GlobalVariable.player, on the labels shown, and
 * in the records the test server holds. EquipmentPrefabs.Build adds the scripts and parts that the
 * character screen's prefabs need, and does so only once.
 */
using System;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// Equipment, fairy skills and boards, using items, the picture book; each from the
	// town the demo account logs into.
	public class EquipmentTests
	{
		// Logs the demo account in and opens the town, as Loading.login does after the login
		// form (the news board already seen).
		static GameObject Town()
		{
			// World.Login returns the loading script, and its allReady must be true before login
			// may be called.
			var loading = World.Login();
			Assert.True(loading.allReady);
			// Marking the news as seen lets login go straight to the town instead of stopping at
			// the news board.
			PlayerPrefs.SetString(GlobalVariable.newsKey, "true");
			loading.login();
			// The town object is found first, then its Town_Dialog_Button, so the wait ends only
			// once that script is in place.
			Assert.True(World.RunUntil(() => GameObject.Find("Town") && GameObject.Find("Town").GetComponent<Town_Dialog_Button>(), 200));
			// A few more frames let the town's own start-up finish before a test begins tapping.
			Engine.RunFrames(5);
			return GameObject.Find("Town");
		}

		// The personal button of the town's home dialog: Town_Dialog_Button.openPersonalView.
		static GameObject CharacterInformation(GameObject town)
		{
			// The prefabs must have their scripts before the view is opened, because opening it
			// instantiates them.
			EquipmentPrefabs.Build();
			town.GetComponent<Town_Dialog_Button>().openPersonalView();
			Engine.RunFrames(3);
			// The name is spelled as the prefab's object is named, and Find returns null when the
			// screen did not open.
			return GameObject.Find("Character Infomation");
		}

		// Board buttons sit left of the grid; grid cells inside Unit_Generator's preview rect.
		internal static void TapBoard(GameObject obj) { World.Tap(obj, 150, 320); }
		/// <summary>
		/// The x of 600 falls inside the grid's preview rect, while TapBoard's 150 falls on the
		/// board to its left. Both taps use a y of 320.
		/// </summary>
		internal static void TapGrid(GameObject obj) { World.Tap(obj, 600, 320); }

		// Opens a slot's grid from the character screen and waits until the grid and board are up.
		static Unit_Generator OpenSlot(string frame)
		{
			TapBoard(GameObject.Find(frame));
			// Tapping a slot frame only starts the grid; GridWithBoard does the waiting.
			return GridWithBoard();
		}

		// Waits until the grid, its cells and its board are up.
		static Unit_Generator GridWithBoard()
		{
			// The wait ends only when all three are present: the window, at least one unit cell
			// and the board's Check button.
			Assert.True(World.RunUntil(() => GameObject.Find("Grid Window") && GameObject.Find("Grid Window").GetComponent<Unit_Generator>().getUnitsCount() > 0 && GameObject.Find("Check"), 200));
			// The extra frames let the board fill in its labels after it appears.
			Engine.RunFrames(5);
			return GameObject.Find("Grid Window").GetComponent<Unit_Generator>();
		}

		/// <summary>
		/// Finds a grid cell's tap target from a database id. Every Unit object in the scene is
		/// scanned, and the one whose name holds that id after its first underscore is used.
		/// </summary>
		static GameObject Cell(string dbId)
		{
			foreach (var unit in UnityEngine.Object.FindObjectsOfType(typeof(Unit)))
			{
				var obj = ((Unit)unit).gameObject;
				// Split('_')[1] takes the text between the first and second underscores. A unit
				// named X_102 matches the id "102". This needs every Unit name to contain at least
				// one underscore.
				if (obj.name.Split('_')[1] == dbId)
					return obj.transform.Find("Sensing Area").gameObject;
			}
			// Null is returned when no cell carries the id.
			return null;
		}

		// The town's backpack button: Town_Dialog_Button.openBackpack.
		static Unit_Generator Backpack(GameObject town)
		{
			EquipmentPrefabs.Build();
			// openBackpack opens the same grid window as the slots, so the same wait is used for
			// it.
			town.GetComponent<Town_Dialog_Button>().openBackpack();
			return GridWithBoard();
		}

		[Fact]
		public void EquipTakesAFairyOutOfSlot2AndPutsItInSlot3()
		{
			var town = Town();
			Assert.NotNull(CharacterInformation(town));
			// equD is the state of the character screen when no board is open. The tests wait for
			// it again after each board closes.
			Assert.Equal(stateType.equD, GlobalVariable.state);

			// Slot 2 holds fairy 102: the board offers to remove it.
			var grid = OpenSlot("eq_fairy_2_frame");
			Assert.Equal(SelectionGridType.fairy_2, grid.selectionType);
			// eqElf and getEqFairy are zero-based, so slot 2 is index 1. The grid starts with the
			// equipped fairy already selected.
			Assert.Equal(GlobalVariable.player.getEqFairy(1).index, grid.currectIndex);
			var check = GameObject.Find("Check");
			// An occupied slot whose equipped item is selected offers removal, not equipping.
			Assert.Equal(ButtonType.removeEquipment, check.GetComponent<ButtonFunction>().buttonType);
			TapBoard(check);
			Assert.True(World.RunUntil(() => !GameObject.Find("Equipment") && GlobalVariable.state == stateType.equD, 200));
			// "0" marks an empty slot.
			Assert.Equal("0", GlobalVariable.player.eqElf[1]);
			// The server's user record holds ";;key=value;;" pairs, and removal is written there
			// as elf_slot2=0.
			Assert.Contains(";;elf_slot2=0;;", World.ServerRead("user_data.php"));
			// With slots 2 and 3 empty, the total cost is slot 1's fairy alone.
			Assert.Equal(GlobalVariable.player.getEqFairy(0).getCost(), GlobalVariable.player.getCost());

			// Slot 3 is empty; fairy 102 is free now: select it, the summed cost fits, check.
			grid = OpenSlot("eq_fairy_3_frame");
			// -1 means nothing is selected, which is how an empty slot opens.
			Assert.Equal(-1, grid.currectIndex);
			var fairy = (Fairies)GlobalVariable.player.query("102", typeof(Fairies));
			// The expected total is slot 1's cost plus fairy 102's cost, compared against the
			// limit of 20 that the board shows.
			int cost = GlobalVariable.player.getEqFairy(0).getCost() + fairy.getCost();
			TapGrid(Cell("102"));
			Assert.Equal(fairy.index, grid.currectIndex);
			// Two frames let the board redraw the cost label after the selection changes.
			Engine.RunFrames(2);
			Assert.Equal(cost + "/20", GameObject.Find("Item Total Cost Value").GetComponent<TextMesh>().text);
			check = GameObject.Find("Check");
			Assert.Equal(ButtonType.checkEquipment, check.GetComponent<ButtonFunction>().buttonType);
			// The sum fits the limit, so Check is enabled and now equips instead of removing.
			Assert.True(check.GetComponent<ButtonFunction>().canPress);
			TapBoard(check);
			Assert.True(World.RunUntil(() => !GameObject.Find("Equipment") && GlobalVariable.state == stateType.equD, 200));
			Assert.Equal("102", GlobalVariable.player.eqElf[2]);
			Assert.Contains(";;elf_slot3=102;;", World.ServerRead("user_data.php"));
			// getCost now counts both equipped fairies.
			Assert.Equal(cost, GlobalVariable.player.getCost());

			// The armor board sets the selected coat against the equipped one: removed, then
			// chosen again against nothing.
			var armor = GlobalVariable.player.getEqArmor();
			grid = OpenSlot("eq_armor_frame");
			Assert.Equal(armor.index, grid.currectIndex);
			// When the selection is the equipped armor, the defence correction is zero.
			Assert.Equal("( 0 )", GameObject.Find("Item Def Value Correction").GetComponent<TextMesh>().text);
			TapBoard(GameObject.Find("Check"));
			Assert.True(World.RunUntil(() => !GameObject.Find("Equipment") && GlobalVariable.state == stateType.equD, 200));
			// Removing the armor stores "0", and the server record's equip_id follows.
			Assert.Equal("0", GlobalVariable.player.eqArmor);
			Assert.Contains(";;equip_id=0;;", World.ServerRead("user_data.php"));
			grid = OpenSlot("eq_armor_frame");
			Assert.Equal(-1, grid.currectIndex);
			TapGrid(Cell(armor.databaseIdentifier));
			Engine.RunFrames(2);
			// Against an empty armor slot the correction is the coat's whole effectValue. An
			// effectValue of 5 would show "( +5 )".
			Assert.Equal("( +" + armor.effectValue + " )", GameObject.Find("Item Def Value Correction").GetComponent<TextMesh>().text);
			TapBoard(GameObject.Find("Check"));
			Assert.True(World.RunUntil(() => !GameObject.Find("Equipment") && GlobalVariable.state == stateType.equD, 200));
			Assert.Equal(armor.databaseIdentifier, GlobalVariable.player.eqArmor);
			Assert.Contains(";;equip_id=" + armor.databaseIdentifier + ";;", World.ServerRead("user_data.php"));

			// The ring board shows the equipped ring; cancel leaves it as it was.
			grid = OpenSlot("eq_ring_frame");
			Assert.Equal(GlobalVariable.player.getEqRing().index, grid.currectIndex);
			Assert.Equal("( 0 )", GameObject.Find("Item Atk Value Correction").GetComponent<TextMesh>().text);
			Assert.Equal(ButtonType.removeEquipment, GameObject.Find("Check").GetComponent<ButtonFunction>().buttonType);
			TapBoard(GameObject.Find("Cancel"));
			// Cancel sends nothing to the server, and the ring slot keeps 301.
			Assert.True(World.RunUntil(() => !GameObject.Find("Equipment") && GlobalVariable.state == stateType.equD, 5));
			Assert.Equal("301", GlobalVariable.player.eqRing);
		}

		[Fact]
		public void AFairyInAnotherSlotOrOverTheCostLimitCannotBeChosen()
		{
			// Fairy 102 sits in slot 2: in slot 3's grid its cell is greyed, a tap chooses nothing.
			CharacterInformation(Town());
			var grid = OpenSlot("eq_fairy_3_frame");
			var cell = Cell("102");
			// A fairy equipped in another slot gets its cell's collider switched off, so a tap on
			// it has nothing to hit.
			Assert.False(cell.GetComponent<Collider>().enabled);
			TapGrid(cell);
			Assert.Equal(-1, grid.currectIndex);
			Assert.Equal("0", GlobalVariable.player.eqElf[2]);
			TapBoard(GameObject.Find("Cancel"));
			Assert.True(World.RunUntil(() => !GameObject.Find("Equipment"), 5));

			// Over the cost limit (a limit of 12 against 101 and 102's 13) the board blocks Check.
			var player = GlobalVariable.player;
			// Lowering the limit under the 13 already equipped makes even the current setup too
			// costly.
			player.costMax = 12;
			OpenSlot("eq_fairy_2_frame");
			int cost = player.getEqFairy(0).getCost() + player.getEqFairy(1).getCost();
			// The label keeps showing the sum over the lowered limit.
			Assert.Equal(cost + "/12", GameObject.Find("Item Total Cost Value").GetComponent<TextMesh>().text);
			Assert.False(GameObject.Find("Check").GetComponent<ButtonFunction>().canPress);
			TapBoard(GameObject.Find("Check"));
			Engine.RunFrames(5);
			// A blocked Check leaves the board open and the slot unchanged.
			Assert.True(GameObject.Find("Equipment"));
			Assert.Equal("102", player.eqElf[1]);
		}

		[Fact]
		public void SkillBoardInformationComboAndSort()
		{
			var town = Town();
			var fairy = (Fairies)GlobalVariable.player.query("101", typeof(Fairies));
			// The experience is set to the table's level-5 amount, and levelCheckOut then turns it
			// into the fairy's level. That level decides which skill rows open.
			fairy.setExp(fairy.getTableExp(5));
			fairy.levelCheckOut();
			CharacterInformation(town);
			var grid = OpenSlot("eq_fairy_1_frame");
			Assert.Equal(fairy.index, grid.currectIndex);

			// The skill board offers the skills open at the fairy's level; a choice equips it.
			TapBoard(GameObject.Find("Board Skill Little"));
			Assert.True(World.RunUntil(() => GameObject.Find("Board Skill_0"), 10));
			for (int i = 0; i < 3; i++)
				Assert.Equal(fairy.getLevel() >= fairy.skillOpenLv[i], (bool)GameObject.Find("Board Skill_" + i));
			// The first skill is equipped by default before any choice.
			Assert.Equal(fairy.skillIndex[0], fairy.eqSkillIndex);
			// The tap goes to the row's Skill Sensing Area, whose MeshCollider is what takes it.
			TapBoard(GameObject.Find("Board Skill_1").transform.Find("Skill Sensing Area").gameObject);
			Engine.RunFrames(2);
			// Choosing a skill closes the skill board.
			Assert.False(GameObject.Find("Board Skill"));
			Assert.Equal(fairy.skillIndex[1], fairy.eqSkillIndex);
			// The name label shows the SkillTable entry of the skill that is now equipped.
			Assert.Equal(BattleVariables.SkillTable[fairy.eqSkillIndex].name, GameObject.Find("Item Skill Name").GetComponent<TextMesh>().text);

			// The information board, then the combo board: fairy 101 with fairy 102 of slot 2.
			TapBoard(GameObject.Find("Unit Description Sensing"));
			Engine.RunFrames(2);
			var information = GameObject.Find("Board Information");
			Assert.Equal(fairy.name, information.transform.Find("Name").GetComponent<TextMesh>().text);
			TapBoard(information.transform.Find("Check").gameObject);
			Engine.RunFrames(1);
			Assert.False(GameObject.Find("Board Information"));
			TapBoard(GameObject.Find("Unit Info"));
			Engine.RunFrames(2);
			// The addition board shows "+0" attack for this pair of fairies.
			Assert.Equal("+0", GameObject.Find("Addition Atk").GetComponent<TextMesh>().text);
			var combo = GameObject.Find("Board Combo Skill 0").GetComponent<Board_ComboSkill>().comboIndex;
			// comboIndex always holds three entries. The empty slot 3 shows as -1, and only one
			// combo row is built for this pair.
			Assert.Equal(new[] { fairy.index, GlobalVariable.player.getEqFairy(1).index, -1 }, combo);
			Assert.False(GameObject.Find("Board Combo Skill 1"));
			// Tapping the frame closes the addition board.
			TapBoard(GameObject.Find("Board Addition Frame"));
			Engine.RunFrames(1);
			Assert.False(GameObject.Find("Board Addition Info"));

			// The sort wheel: one choice down from orderAsc is orderDes; fairy 102 comes first.
			Assert.Equal(SortKind.orderAsc, grid.sortKind);
			SortBy(SortKind.orderDes, 100);
			Assert.False(GameObject.Find("Sort Selection"));
			Assert.Equal(SortKind.orderDes, grid.sortKind);
			// The chosen order is kept in PlayerPrefs as its int value under "Sort_Fairy".
			Assert.Equal((int)SortKind.orderDes, PlayerPrefs.GetInt("Sort_Fairy"));
			// Cells run left to right in sort order, so a smaller parent x means an earlier place.
			Assert.True(Cell("102").transform.parent.localPosition.x < Cell("101").transform.parent.localPosition.x);
			// A second wheel has the same ten choices: three down is costAsc, Sprout (cost 100) first.
			SortBy(SortKind.costAsc, 250);
			Assert.Equal(SortKind.costAsc, grid.sortKind);
			Assert.True(Cell("101").transform.parent.localPosition.x < Cell("102").transform.parent.localPosition.x);
		}

		// Opens the sort wheel, drags it down by the given pixels, checks where it settles and confirms.
		static void SortBy(SortKind expected, int pixels)
		{
			TapBoard(GameObject.Find("Sort"));
			Engine.RunFrames(3);
			var control = GameObject.Find("Sort Control");
			Engine.SetPointer(new Vector2(150, 500), control);
			Engine.Press();
			for (int y = 490; y >= 500 - pixels; y -= 10)
			{
				Engine.Step();
				Engine.SetPointer(new Vector2(150, y), control);
			}
			Engine.Release();
			// Thirty frames let the wheel settle on a choice before the choice is read.
			Engine.RunFrames(30);
			Assert.Equal(expected, GameObject.Find("Sort Selection").GetComponent<Sort>().sortKind);
			// Sort Control is listed behind the pointer while Sort Check is tapped. It is cleared
			// afterwards so that later taps are not affected.
			Engine.PointerBehind = new[] { control };
			TapBoard(GameObject.Find("Sort Check"));
			Engine.PointerBehind = null;
			Engine.RunFrames(2);
		}

		[Fact]
		public void TheSkillBoardNeedsAChosenFairy()
		{
			CharacterInformation(Town());
			var grid = OpenSlot("eq_fairy_3_frame");
			Assert.Equal(-1, grid.currectIndex);
			TapBoard(GameObject.Find("Board Skill Little"));
			// With no fairy chosen, the tap opens no skill board and the state stays equipment.
			Engine.RunFrames(2);
			Assert.False(GameObject.Find("Board Skill"));
			Assert.Equal(stateType.equipment, GlobalVariable.state);
		}

		[Fact]
		public void APotionHealsThePlayerAndAnEtherAsksWhichFairy()
		{
			var town = Town();
			var player = GlobalVariable.player;
			// addProps(3, 1) puts one of prop 3 in the backpack for the ether part of the test.
			player.addProps(3, 1);
			// Slot 2's fairy is the one later picked as the ether's target.
			var fairy = player.getEqFairy(1);

			var grid = Backpack(town);
			Assert.Equal(SelectionGridType.props_view, grid.selectionType);
			TapGrid(Prefabs.PropCell(1));
			var check = GameObject.Find("Check");
			Assert.True(check.GetComponent<ButtonFunction>().canPress);
			// Hurt (the town's natural recovery may add a little while this runs).
			player.setHp(player.hpMaxFull() - 60);
			TapBoard(check);
			Assert.True(World.RunUntil(() => !GameObject.Find("Equipment"), 30));
			Assert.True(player.getHp() >= player.hpMaxFull() - 10);
			// The potion stack goes from 5 to 4, and the server's item record shows the same
			// count.
			Assert.Equal(4, player.getPropsStock(1));
			Assert.Contains("item_id=1,count=4;", World.ServerRead("item_pack.php"));
			var user = World.ServerRead("user_data.php");
			// The hp is read out of the server text by skipping the five characters of ";;hp=" and
			// reading up to the next ";;". For ";;hp=120;;" this gives 120.
			int at = user.IndexOf(";;hp=") + 5;
			Assert.True(int.Parse(user.Substring(at, user.IndexOf(";;", at) - at)) >= player.hpMaxFull() - 10);
			Assert.Equal(stateType.town, GlobalVariable.state);

			// Ether (effect 2) works on one fairy: the board asks which, slot 2's fairy takes it.
			Backpack(town);
			TapGrid(Prefabs.PropCell(3));
			TapBoard(GameObject.Find("Check"));
			// The ether board offers a single target, Prop Using Object_1; there is no _2.
			Assert.True(World.RunUntil(() => GameObject.Find("Prop Using Object_1"), 30));
			Assert.False(GameObject.Find("Prop Using Object_2"));
			Engine.RunFrames(15);
			// Draining the MP first makes the ether's effect show.
			fairy.setMp(0);  // low on MP
			TapBoard(GameObject.Find("Prop Using Object_1").transform.Find("Sensing Area").gameObject);
			Assert.True(World.RunUntil(() => !GameObject.Find("Equipment") && !GameObject.Find("Board Prop Used"), 30));
			// The MP reaches at least 20 or the fairy's getMpInFairy value, whichever is lower.
			Assert.True(fairy.getMp() >= Math.Min(20, fairy.getMpInFairy()));
			Assert.Equal(0, player.getPropsStock(3));
			Engine.RunFrames(5);
			// The stack ends at 0, and after a few frames the server record no longer lists item
			// 3.
			Assert.DoesNotContain("item_id=3,", World.ServerRead("item_pack.php"));
		}

		[Fact]
		public void AMaterialCannotBeUsedInTown()
		{
			var town = Town();
			Backpack(town);
			TapGrid(Prefabs.PropCell(7));
			var check = GameObject.Find("Check");
			// Prop 7's Check cannot be pressed in town, so a tap on it leaves the board open and
			// the stock at 3.
			Assert.False(check.GetComponent<ButtonFunction>().canPress);
			TapBoard(check);
			Engine.RunFrames(5);
			Assert.True(GameObject.Find("Equipment"));
			Assert.Equal(3, GlobalVariable.player.getPropsStock(7));
		}

		// The town's picture-book button for fairies: Town_Dialog_Button.openBooksFairy.
		static GameObject FairyBook(GameObject town)
		{
			// The template is built once. Its pBookManager shows whether the extra parts were
			// already added.
			var template = Resources.Prefab("galvorix/Prefab/PictorialBookUI_fairy");
			if (!template.GetComponent<pBookManager>())
			{
				template.AddComponent<pBookManager>();
				// showType is set to fairyBook so that this instance lists fairies.
				template.AddComponent<pBookGUIManager>().showType = pBookShowType.fairyBook;
				Prefabs.GuiTextMeshText();
			}
			town.GetComponent<Town_Dialog_Button>().openBooksFairy();
			// The book is ready once PictorialBookUI has its list script and the first entry,
			// pBookList_1.
			Assert.True(World.RunUntil(() => GameObject.Find("PictorialBookUI") && GameObject.Find("PictorialBookUI").GetComponent<pBookGUI_List>() && GameObject.Find("pBookList_1"), 30));
			Engine.RunFrames(2);
			return GameObject.Find("PictorialBookUI");
		}

		// Taps at a point of the 960 x 640 screen given from its top left, as the book's rects are.
		static void TapBook(float x, float y, GameObject under = null)
		{
			// The screen is 640 high, so y is flipped to the engine's bottom-left origin.
			// TapBook(75, 145) taps the engine at (75, 495).
			World.Tap(under, x, 640 - y);
			Engine.RunFrames(10);
		}

		[Fact]
		public void FairyBookOpensAnEntryAndKeepsItsArtOnDisk()
		{
			var town = Town();
			var log = new System.Collections.Generic.List<string>();
			// Engine log lines are collected so that the second view can prove the art was read
			// from disk. The finally block removes the sink again.
			Engine.LogSink = log.Add;
			try
			{
				var book = FairyBook(town);
				var list = book.GetComponent<pBookGUI_List>();
				// open_fairy=F1,F2: both matured and not shown on this device yet; fairy 3 unknown.
				Assert.Equal(new[] { "9", "9", "0" }, new[] { list.listData[1], list.listData[2], list.listData[3] });
				Assert.NotNull(GameObject.Find("pBookList_1").transform.Find("NEW"));
				Assert.NotNull(GameObject.Find("pBookList_3").transform.Find("unknown"));

				TapBook(480, 320, GameObject.Find("pBookList_1"));
				var info = book.GetComponent<pBookGUI_Info>();
				var fairy = GlobalVariable.fairyDatabase[1];
				// The first of the four value labels shows the database fairy's hp.
				Assert.Equal(fairy.hp.ToString(), info.object_FourValue[0].GetComponent<TextMesh>().text);
				Assert.Equal(BattleVariables.GetSkillData(fairy.skillIndex[0]).name, GameObject.Find("sk0_name").GetComponent<TextMesh>().text);
				Assert.True(info.hadTag && info.hadChangedTag);
				TapBook(75, 145);
				// isTagNormal turns false when the tag at (75, 145) is tapped.
				Assert.False(info.isTagNormal);

				// The mature art, F1.png, comes from the server and is kept on disk by its version.
				TapBook(200, 300);
				var art = book.GetComponent<pBookGUI_Info2>();
				Assert.True(World.RunUntil(() => art.object_Photo.renderer.enabled, 30));
				Assert.Equal(1200, art.wwwTexture.width);
				Assert.Equal(fairy.picVersion, PlayerPrefs.GetString("PictorialBookKey_F1"));
				// The file name is the Base64 text of the key's UTF-16 bytes, added to
				// SaveTextureToFile's folder path.
				var file = SaveTextureToFile.GetFilePath() + Convert.ToBase64String(System.Text.Encoding.Unicode.GetBytes("PictorialBookKey_F1"));
				Assert.True(System.IO.File.Exists(file));

				// Zoom with the wheel (1.5 x 120 x 80 units), then drag right: the photo follows.
				Assert.Equal(120f, art.object_Photo.transform.localScale.x, 3);
				Assert.Equal(80f, art.object_Photo.transform.localScale.y, 3);
				Engine.ScrollWheel(0.5f);
				Engine.RunFrames(3);
				// A wheel step of 0.5 raises the scale by half, so 120 becomes 180.
				Assert.Equal(180f, art.object_Photo.transform.localScale.x, 3);
				Engine.SetPointer(new Vector2(300, 300));
				Engine.Press();
				for (int i = 1; i <= 10; i++)
				{
					Engine.Step();
					Engine.SetPointer(new Vector2(300 + 10 * i, 300));
				}
				Engine.Release();
				Engine.RunFrames(10);
				// Dragging 100 pixels to the right moves the photo right but keeps it inside a
				// bound of (180 - 96) / 2 = 42.
				Assert.True(art.object_Photo.transform.localPosition.x > 5);
				Assert.True(art.object_Photo.transform.localPosition.x <= (180 - 96) / 2f);

				// Close the art, leave the entry (no longer new), leave the book: the town sends SelfDestroy.
				TapBook(915, 45);
				TapBook(825, 567);
				// Leaving the entry clears its NEW mark.
				Assert.Null(GameObject.Find("pBookList_1").transform.Find("NEW"));
				// Ember's page: its third skill, Gust, has its row.
				TapBook(480, 320, GameObject.Find("pBookList_2"));
				Assert.Equal("Gust", GameObject.Find("sk2_name").GetComponent<TextMesh>().text);
				Assert.Equal("Swift", GameObject.Find("sk2_description").GetComponent<TextMesh>().text);
				TapBook(825, 567);
				TapBook(825, 567);
				// A second close leaves the book itself, and the wait gives the UI time to be
				// destroyed.
				Assert.True(World.RunUntil(() => !GameObject.Find("PictorialBookUI"), 90));

				// A second view: the entry is seen, the art loads from the file.
				book = FairyBook(town);
				// The entry's data turns from "9" to "2" once it has been seen.
				Assert.Equal("2", book.GetComponent<pBookGUI_List>().listData[1]);
				TapBook(480, 320, GameObject.Find("pBookList_1"));
				TapBook(75, 145);
				TapBook(200, 300);
				art = book.GetComponent<pBookGUI_Info2>();
				Assert.True(World.RunUntil(() => art.object_Photo.renderer.enabled, 30));
				// On the second view the log line shows that the key and its version were found,
				// so the texture was read from the file.
				Assert.Contains("PictorialBookKey_F1 had KEY, Version(1) check >> load file", log);
				Assert.Equal(1200, art.wwwTexture.width);
			}
			finally
			{
				Engine.LogSink = null;
			}
		}

		[Fact]
		public void AnEntryNotMetYetHasNoPage()
		{
			var book = FairyBook(Town());
			TapBook(480, 320, GameObject.Find("pBookList_3"));
			// An unknown entry builds no info page and leaves the list open for another choice.
			Assert.Null(book.GetComponent<pBookGUI_Info>());
			Assert.True(book.GetComponent<pBookGUI_List>().canSelection);
		}
	}

	// The prefabs of the character screen, its lists, boards and sort wheel, and the backpack's
	// boards, as they hold them.
	public static class EquipmentPrefabs
	{
		/// <summary>
		/// Builds a part, or a button when a ButtonType is given, and tags it with a UI_Display of
		/// the given type.
		/// </summary>
		static void Display(GameObject parent, string name, DisplayType type, ButtonType? button = null)
		{
			var display = button.HasValue ? Prefabs.Button(parent, name, button.Value) : Prefabs.Part(parent, name);
			display.AddComponent<UI_Display>().displayType = type;
		}

		public static void Build()
		{
			var info = Resources.Prefab("Prefab/Town/Character Information");
			// CharacterInfo marks a template that was already built. Every test calls Build, and
			// this check keeps the parts from being added twice.
			if (info.GetComponent<CharacterInfo>()) return;
			info.AddComponent<AudioSource>();
			info.AddComponent<CharacterInfo>();
			// Each slot has a frame, which is the button that opens its grid, and a display of the
			// item in that slot.
			Display(info, "eq_armor_frame", DisplayType.frame_eq_armor, ButtonType.armorEquipment);
			Display(info, "eq_armor", DisplayType.eq_armor);
			Display(info, "eq_ring_frame", DisplayType.frame_eq_ring, ButtonType.ringEquipment);
			Display(info, "eq_ring", DisplayType.eq_ring);
			Display(info, "eq_fairy_1_frame", DisplayType.frame_eq_fairy_1, ButtonType.fairy_1_Equipment);
			Display(info, "eq_fairy_1", DisplayType.eq_fairy_1);
			Display(info, "eq_fairy_2_frame", DisplayType.frame_eq_fairy_2, ButtonType.fairy_2_Equipment);
			Display(info, "eq_fairy_2", DisplayType.eq_fairy_2);
			Display(info, "eq_fairy_3_frame", DisplayType.frame_eq_fairy_3, ButtonType.fairy_3_Equipment);
			Display(info, "eq_fairy_3", DisplayType.eq_fairy_3);

			// The bag's window, cells and item board.
			Prefabs.Bag();

			var fairy = Resources.Prefab("Prefab/Common/Board Fairy");
			fairy.AddComponent<Board_Fairy>();
			Prefabs.Parts(fairy, "Attribute,Board Background,Item Attack,Item Cost,Item Exp,Item Lv,Item Mp,Item Skill Mp,Title,Unit,Unit Info Icon,Board Cost");
			// The second list gets TextMesh components because these are the labels that tests
			// read.
			Prefabs.Parts(fairy, "Item Attack Value,Item Cost Value,Item Exp Value,Item Lv Value,Item Mp Value,Item Skill Mp Value,Item Skill Name,Item Skill Name Black,Item Total Cost Value,Unit Name,Unit Description", typeof(TextMesh));
			Prefabs.Parts(Prefabs.Part(fairy, "Unit Rare"), "Unit Rare 0,Unit Rare 1,Unit Rare 2,Unit Rare 3,Unit Rare 4");
			Prefabs.Button(fairy, "Check", ButtonType.checkEquipment);
			Prefabs.Button(fairy, "Cancel", ButtonType.cancelEquipment);
			Prefabs.Button(fairy, "Sort", ButtonType.open_sort_fairy);
			Prefabs.Button(fairy, "Board Skill Little", ButtonType.characterInfo_Skill);
			Prefabs.Button(fairy, "Unit Info", ButtonType.open_fairy_comboSkill);
			Prefabs.Button(fairy, "Unit Description Sensing", ButtonType.information_Equipment);

			// The armor and ring boards have the same layout. Only the script and the value label
			// prefixes differ: "Item Def" for armor and "Item Atk" for the ring.
			foreach (var kind in new[] { "Armor", "Ring" })
			{
				var board = Resources.Prefab("Prefab/Common/Board " + kind);
				if (kind == "Armor") board.AddComponent<Board_Armor>(); else board.AddComponent<Board_Ring>();
				var value = kind == "Armor" ? "Item Def" : "Item Atk";
				var element = kind == "Armor" ? "Item Att Def" : "Item Att Atk";
				Prefabs.Parts(board, "Attribute,Board Background,Item Lv,Title,Unit," + value + "," + element);
				Prefabs.Parts(board, "Item Lv Value,Unit Name,Unit Description," + value + " Value," + value + " Value Correction," + element + " Value," + element + " Value Correction", typeof(TextMesh));
				Prefabs.Button(board, "Check", ButtonType.checkEquipment);
				Prefabs.Button(board, "Cancel", ButtonType.cancelEquipment);
				Prefabs.Button(board, "Sort", ButtonType.open_sort_eq);
				Prefabs.Button(board, "Unit Description Sensing", ButtonType.information_Equipment);
			}
			var skill = Resources.Prefab("Prefab/Common/Board Skill");
			skill.AddComponent<Board_Skill_Generator>();
			Resources.PrefabChild(skill, "Board Camera").AddComponent<Camera>();
			var row = Resources.Prefab("Prefab/Common/Board Skill Unit");
			row.AddComponent<Board_Skill>();
			Prefabs.Parts(row, "Skill Attribute,Skill Classification,Skill Eq Frame,Skill Frame");
			Prefabs.Parts(row, "Skill Effect,Skill Eq Name Black,Skill Eq Name White,Skill Mp,Skill Name", typeof(TextMesh));
			// The skill row's sensing area needs a MeshCollider so that taps on it register.
			Prefabs.Part(row, "Skill Sensing Area", typeof(MeshCollider));

			var information = Resources.Prefab("Prefab/Common/Board Information");
			information.AddComponent<Board_Information>();
			Prefabs.Parts(information, "Attribute,Board Background,Board Information Frame,Noumenon");
			Prefabs.Parts(information, "Description,Name", typeof(TextMesh));
			Prefabs.Parts(Prefabs.Part(information, "Rare"), "Rare 0,Rare 1,Rare 2,Rare 3,Rare 4");
			Resources.PrefabChild(information, "Board Camera").AddComponent<Camera>();
			Prefabs.Button(information, "Check", ButtonType.information_confirm);

			var addition = Resources.Prefab("Prefab/Common/Board Addition Info");
			addition.AddComponent<Board_Addition_Information>();
			Prefabs.Parts(addition, "Addition Atk,Addition Def,Addition Luk", typeof(TextMesh));
			Prefabs.Parts(addition, "Board Background,Head Icon");
			Resources.PrefabChild(addition, "Board Camera").AddComponent<Camera>();
			Prefabs.Button(addition, "Board Addition Frame", ButtonType.close_fairy_comboSkill);
			Resources.Prefab("Prefab/Common/Board Combo Skill Unit").AddComponent<Board_ComboSkill>();

			var sort = Resources.Prefab("Prefab/Common/Sort Fairy");
			sort.AddComponent<Sort>();
			// The ten sort choices are listed in wheel order, followed by the background.
			Prefabs.Parts(sort, "levelDes,levelAsc,attributeDes,attributeAsc,costDes,costAsc,rareDes,rareAsc,orderDes,orderAsc,Board Background");
			Resources.PrefabChild(sort, "Board Camera").AddComponent<Camera>();
			Prefabs.Part(sort, "Sort Control", typeof(Sort_Control));
			Prefabs.Button(sort, "Sort Check", ButtonType.check_sort_fairy);

			var used = Resources.Prefab("Prefab/Common/Board Prop Used");
			used.AddComponent<Board_UseOfProps>();
			Prefabs.Part(used, "Board Background");
			// The prop board's camera is placed 72 units to the left of the board's origin.
			Resources.PrefabChild(used, "Board Camera").AddComponent<Camera>().transform.localPosition = new Vector3(-72, 0, 0);
			Prefabs.Part(used, "Cancel", typeof(MeshCollider));
			var target = Resources.Prefab("Prefab/Common/Prop Using Object");
			Prefabs.Parts(target, "Attribute,Base_Texture,Frame,Icon");
			Prefabs.Part(target, "Mp", typeof(TextMesh));
			Prefabs.Part(target, "Sensing Area", typeof(MeshCollider));
		}
	}
}
