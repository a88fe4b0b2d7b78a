using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

namespace Game.Tests
{
	// A story dialog ("Dialog" loaded additively by its caller) and the tutorial: the
	// story scroll, the tutorial map with its slides, forward steps, dialogs and the hand-over to
	// the tutorial battle, and its end in town.
	public class DialogTutorialTests
	{
		readonly ITestOutputHelper output;
		public DialogTutorialTests(ITestOutputHelper output) { this.output = output; }

		// The prefabs the tutorial instantiates, as they hold their scripts: the slides (the
		// map's Tutorial_06, the town's Tutorial_01; two pictures each), the exp popup with its
		// texts, the battle transition, the dialog's text template, and the battle's Battle_IO,
		// texts and data objects.
		static void TutorialPrefabs()
		{
			foreach (var key in new[] { "Tutorial_01", "Tutorial_06" })
				Resources.Prefab("Prefab/Tutorial/" + key).AddComponent<Tutorial>().tutorialTexture = new Texture[] { new Texture(), new Texture() };
			Prefabs.EventPopup("GetExp");
			Prefabs.Battle();
		}

		static DialogManager Dialog()
		{
			var obj = GameObject.Find("Dialog");
			return obj ? obj.GetComponent<DialogManager>() : null;
		}

		static Tutorial_Map Map()
		{
			var obj = GameObject.Find("Tutorial Map");
			return obj ? obj.GetComponent<Tutorial_Map>() : null;
		}

		static void Tap()
		{
			Engine.Click(new Vector2(480, 320));
		}

		// Taps through the slides of the Tutorial object now showing, until it goes.
		static void TapThroughSlides()
		{
			Assert.True(World.RunUntil(() => Object.FindObjectOfType(typeof(Tutorial)) != null, 300), "no slides");
			for (int i = 0; i < 20 && Object.FindObjectOfType(typeof(Tutorial)) != null; i++)
			{
				Engine.RunFrames(35);
				Tap();
			}
			Assert.True(World.RunUntil(() => Object.FindObjectOfType(typeof(Tutorial)) == null, 100), "the slides did not end");
		}

		// Waits until the dialog takes a tap (its guard time past).
		static bool DialogWaitsForTap()
		{
			return World.RunUntil(() => Dialog() == null || (Dialog().dStep == DialogState.waitClick && Dialog().firstTimeWaitOK == 2), 300);
		}

		static void TapThroughDialog()
		{
			Assert.True(World.RunUntil(() => Dialog() != null, 100), "no dialog");
			for (int i = 0; i < 20 && Dialog() != null; i++)
			{
				Assert.True(DialogWaitsForTap());
				if (Dialog() != null) Tap();
				World.RunUntil(() => Dialog() == null || Dialog().dStep != DialogState.waitClick, 60);
			}
			Assert.True(World.RunUntil(() => Dialog() == null, 10), "the dialog did not end");
		}

		// The map's forward button, once it takes a tap.
		static void Forward()
		{
			var forward = GameObject.Find("Forward");
			Assert.True(World.RunUntil(() => Map().GuiOnOff && GlobalVariable.state == stateType.TutorialMap, 600), "forward is not open");
			Engine.RunFrames(2);
			Engine.SetPointer(new Vector2(480, 100), forward);
			Engine.Click(forward);
			Assert.True(World.RunUntil(() => Map().isShowTime, 10), "forward did not move");
		}

		// The tutorial map past its slides, the player at grid 0.
		static Tutorial_Map TutorialMap()
		{
			TapThroughSlides();
			Assert.Equal(stateType.TutorialMap, GlobalVariable.state);
			return Map();
		}

		// The tutorial map's event 13 opens dialog 1 (its caller sets DialogID,
		// GameObjectName and MethodName and loads "Dialog" additively); each sentence shows its
		// speaker, a tap counts after the guard time, and the end calls the map's
		// cycleDialogEndToFight.
		[Fact]
		public void DialogShowsEachSpeakerAndCallsItsCallerBack()
		{
			World.RunLogged(output, () =>
			{
				var loading = World.Login();
				Assert.True(loading.allReady);
				var update = GameObject.Find("Network").GetComponent<UpdateData>();
				Assert.False(update.judgeDialogEvent("3"));  // the account's record, read at login
				Assert.True(update.judgeDialogEvent("1"));
				TutorialPrefabs();
				Engine.OpenLevel("Tutorial");  // as Tutorial_Story loads it
				TutorialMap();
				Forward();
				Assert.True(World.RunUntil(() => Dialog() != null && Dialog().dStep != DialogState.none, 200), "no dialog");
				Assert.False(PlayerPrefs.HasKey("DialogID") || PlayerPrefs.HasKey("GameObjectName") || PlayerPrefs.HasKey("MethodName"));
				var dialog = Dialog();
				Assert.Equal("cycleDialogEndToFight", dialog.methodName);
				Assert.Equal("Tutorial Map", dialog.goName);

				// T1: an interlude, no click indicator; an early tap is not taken.
				Assert.True(World.RunUntil(() => dialog.dStep == DialogState.waitClick, 100));
				Assert.Equal("T1", dialog.nowSpeaker.nr);
				Assert.NotNull(GameObject.Find("Intermission"));
				Assert.False(GameObject.Find("click").GetComponent<Renderer>().enabled);
				Tap();
				Assert.Equal(1, dialog.nowPointer);
				Assert.Equal(DialogState.waitClick, dialog.dStep);
				Assert.True(DialogWaitsForTap());
				Tap();
				var shown = new List<string>();
				var texts = new List<string>();
				for (int i = 0; i < 10 && Dialog() != null; i++)
				{
					Assert.True(DialogWaitsForTap());
					if (Dialog() == null) break;
					if (dialog.nowSpeaker.nr == "T0")
					{
						Engine.Step();
						Assert.NotEqual(DialogState.waitClick, dialog.dStep);
						shown.Add("T0");
						continue;
					}
					shown.Add(dialog.nowSpeaker.nr + ":" + dialog.nowSpeaker.displayName + (dialog.nowSpeaker.isUnkonow ? "!" : ""));
					Assert.True(GameObject.Find("click").GetComponent<Renderer>().enabled);
					texts.Add(string.Join("|", GameObject.Find("Dialog").GetComponentsInChildren<TextMesh>().Select(t => t.text)));
					Tap();
					World.RunUntil(() => Dialog() == null || dialog.dStep != DialogState.waitClick, 60);
				}
				// N2 from the character table, N1 the player, "M12!" hidden, T0 gone on by itself.
				Assert.Equal(new[] { "N2:Elder Rowan", "N1:Demo", "M12:？？？!", "T0", "N2:Elder Rowan" }, shown);
				Assert.Contains("grassland Demo.", texts[0].Replace("\n", " "));
				Assert.Null(GameObject.Find("Intermission"));
				// The end: the map's callback destroys "Dialog" and starts the tutorial fight.
				Assert.True(World.RunUntil(() => GlobalVariable.isFighting, 300), "the fight did not start");
				Assert.Null(GameObject.Find("Dialog"));
				Assert.Equal("M12", Map().enemyInfo);
			});
		}

		// The story scrolls and loads "Tutorial"; the map shows its slides (Tutorial_06),
		// a forward step costs AP and gives exp, event 13's dialog leads to the tutorial battle,
		// which the fairy's attacks win; then dialog 2 runs, the last step ends the stage: phase "TP1" and
		// Town, which shows its TP1 slides with their dialog callback.
		[Fact]
		public void TutorialRunsFromTheStoryToTown()
		{
			World.RunLogged(output, () =>
			{
				var loading = World.Login();
				Assert.True(loading.allReady);
				TutorialPrefabs();
				// The story's scene (no code names its level): the scroll, the next background, the music.
				Levels.Make("BGM", typeof(AudioSource));
				var next = Levels.Make("Tutorial BackGround", typeof(MeshRenderer));
				var story = Levels.Make("Tutorial Story", typeof(MeshRenderer), typeof(Tutorial_Story));
				story.GetComponent<Tutorial_Story>().nextSceneBackGround = next;
				Engine.RunFrames(300);
				Assert.Equal("OP", Application.loadedLevelName);
				Assert.True(story.GetComponent<Tutorial_Story>().percent > 0.5f);
				Assert.True(World.RunUntil(() => Application.loadedLevelName == "Tutorial", 300), "the story did not load Tutorial");

				// The slides: the state is "tutorial" while they show and comes back after.
				Assert.True(World.RunUntil(() => GlobalVariable.state == stateType.tutorial, 300));
				var map = TutorialMap();
				int ap = GlobalVariable.player.getAp(), exp = GlobalVariable.player.getExp();
				Forward();
				Assert.Equal(1, map.nowGrid);
				Assert.Equal(ap - 1, GlobalVariable.player.getAp());
				Assert.Equal(exp + 1, GlobalVariable.player.getExp());

				// Event 13: dialog 1, then the hand-over to the tutorial battle.
				TapThroughDialog();
				Assert.True(World.RunUntil(() => GlobalVariable.isFighting, 300), "the fight did not start");
				var battle = GameObject.Find("Battle_IO").GetComponent<Battle_IO>();
				Assert.True(battle.tutorialMode);
				Assert.Equal("Training Slime", battle.enemy.name);
				Assert.Equal(30, battle.enemy.hpMax);
				Assert.NotNull(battle.GetComponent<Tutorial_FightingEnd>());
				Assert.False(GameObject.Find("Main Camera").GetComponent<Camera>().enabled);

				// The battle's pages, then the fairy's attacks until the slime falls; then dialog 2
				// and the last step.
				var controller = GameObject.Find("BattleSystem").GetComponent<BattleController>();
				BattleTests.TapThroughTutorial();
				Assert.True(BattleTests.WaitStep(battleStep.waitCommand), "no command asked");
				BattleTests.FightToTheEnd(controller);
				Assert.True(controller.enemyScript.GetEnemy_Hp() <= 0);
				Assert.True(controller.playerScript.GetPlayer_Hp() > 0);
				BattleTests.TapResults(controller);
				Assert.True(GameObject.Find("Main Camera").GetComponent<Camera>().enabled);
				Assert.True(World.RunUntil(() => Dialog() != null && Dialog().methodName == "cycleDialogEventDone", 100), "no dialog 2");
				TapThroughDialog();
				Forward();
				Assert.True(World.RunUntil(() => Application.loadedLevelName == "Town", 600), "the stage did not end");
				Assert.Equal("TP1", GlobalVariable.tutorial_phase);
				Assert.Equal(ap - 2, GlobalVariable.player.getAp());
				Assert.True(World.RunUntil(() => Object.FindObjectOfType(typeof(Tutorial)) != null, 300), "no town slides");
				Assert.NotNull(((Tutorial)Object.FindObjectOfType(typeof(Tutorial))).callFunction);
			});
		}
	}
}
