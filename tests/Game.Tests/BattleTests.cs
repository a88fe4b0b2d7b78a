using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The battle as the adventure map starts it (Map.fightingEnemy and the others:
	// Battle_IO loads "BattleSystem" additively), and recovery over game time.
	public class BattleTests
	{
		// Touch points of the battle's buttons (BattleController.rect_TouchButton, GUI
		// coordinates from the top left; the screen's y goes up).
		static readonly Vector2 Fairy1 = new Vector2(333, 640 - 275);
		static readonly Vector2 Fairy2 = new Vector2(475, 640 - 467);
		static readonly Vector2 Escape = new Vector2(864, 640 - 560);
		static readonly Vector2 Bag = new Vector2(708, 640 - 560);
		static readonly Vector2 Pass = new Vector2(80, 640 - 560);
		static readonly Vector2 Yes = new Vector2(360, 640 - 425);

		// The adventure map's objects that a fight and its end use (the "Adventure Map" scene).
		static Map AdventureMap()
		{
			World.Login();
			Prefabs.Battle();
			Prefabs.NowLoading();
			// The map's exp popup (the stage end's dialog event shows it).
			Prefabs.EventPopup("GetExp");
			return OpenMap();
		}

		static Map OpenMap()
		{
			// The world map's choice (WorldMap.selectZone): stage 2, its first area.
			GlobalVariable.player.adventureMap = 2;
			var area = GlobalVariable.mapDatabase[GlobalVariable.getMapIndex()].areas[0];
			GlobalVariable.player.nowArea = area.id;
			GlobalVariable.player.nowGrid = area.recordIndex;
			Engine.OpenLevel("Adventure Map");
			var map = GameObject.Find("Map").GetComponent<Map>();
			Assert.True(World.RunUntil(() => map.stage != null && map.stage.areas[map.nowArea].eventValue[4] != null
				&& GlobalVariable.state == stateType.Map, 300), "the map did not start");
			return map;
		}

		internal static BattleController Battle()
		{
			var obj = GameObject.Find("BattleSystem");
			return obj ? obj.GetComponent<BattleController>() : null;
		}

		internal static bool WaitStep(battleStep step, int frames = 900)
		{
			return World.RunUntil(() => Battle() != null && Battle().mainBallteStep == step, frames);
		}

		// The first battle's tutorial: two pages, each taken by a tap.
		internal static void TapThroughTutorial()
		{
			for (int i = 0; i < 2 && WaitStep(battleStep.tutorial, 600); i++)
			{
				var gui = GameObject.Find("BattleGUIController").GetComponent<BattleGUI_Controller>();
				World.RunUntil(() => gui.battle_tutorials_check, 100);
				Engine.Click(new Vector2(480, 320));
			}
		}

		// Starts the fight of the map's grid 3 (a monster) as the map's event does.
		static BattleController StartFight(Map map)
		{
			map.nowGrid = 3;
			map.fightingEnemy();
			TapThroughTutorial();
			Assert.True(WaitStep(battleStep.waitCommand), "no command asked");
			return Battle();
		}

		// Bout after bout (30 at the most) while a command is asked: a click on the command's
		// button, then the bout runs until a command is asked again or the battle is at the end given.
		internal static void Fight(BattleController battle, System.Func<Vector2> command, battleStep end)
		{
			for (int bout = 0; bout < 30 && battle.mainBallteStep == battleStep.waitCommand; bout++)
			{
				Engine.Click(command());
				World.RunUntil(() => battle.mainBallteStep != battleStep.waitCommand, 10);
				World.RunUntil(() => battle.mainBallteStep == battleStep.waitCommand || battle.mainBallteStep == end, 900);
			}
		}

		// Each bout: the first fairy with MP for its skill attacks, else the player passes.
		internal static void FightToTheEnd(BattleController battle)
		{
			Fight(battle, () =>
			{
				var data = battle.playerScript;
				if (data.CheckFairyMpCost_Single(0)) return Fairy1;
				if (data.CheckFairyMpCost_Single(1)) return Fairy2;
				return Pass;
			}, battleStep.finish);
		}

		// Each bout the player passes.
		static void PassUntil(BattleController battle, battleStep end)
		{
			Fight(battle, () => Pass, end);
		}

		// The result screen's tap: the battle writes its results back to the map.
		internal static void TapResults(BattleController battle)
		{
			Assert.True(World.RunUntil(() => battle.battleEndDisplayFinish, 900), "no result screen");
			Engine.Click(new Vector2(480, 320));
			Assert.True(World.RunUntil(() => !GlobalVariable.isFighting && !GameObject.Find("Battle_IO"), 900), "the battle did not end");
		}

		[Fact]
		public void WinGivesGoldExpAndDropThenTheMapGoesOn()
		{
			var map = AdventureMap();
			// One exp short of the next level: the result screen shows the level-up.
			GlobalVariable.player.setExp(GlobalVariable.player.getNextLevelExp() - 1);
			int level = GlobalVariable.player.getLevel();
			var battle = StartFight(map);
			int money = GlobalVariable.player.getMoney();
			int exp = GlobalVariable.player.getExp();
			int gold = battle.enemyScript.GetEnemyDropGold();
			int dropExp = battle.enemyScript.GetEnemyDropExp();
			var fairy = GlobalVariable.player.getEqFairy(0);
			int fairyExp = fairy.getExp();
			FightToTheEnd(battle);
			Assert.Equal(battleStep.finish, battle.mainBallteStep);
			Assert.True(battle.enemyScript.GetEnemy_Hp() <= 0);
			string drop = battle.finish.GetDropNr();
			Assert.True(World.RunUntil(() => battle.battleEndDisplayFinish, 900), "no result screen");
			Assert.Contains(Object.FindObjectsOfType(typeof(TextMesh)), t => ((TextMesh)t).text.EndsWith(BattleString.GetString("finish_LvUp")));
			TapResults(battle);
			Assert.Equal(level + 1, GlobalVariable.player.getLevel());
			Assert.Equal(money + Mathf.RoundToInt(gold * EventVariables.GetRate("goldRate")), GlobalVariable.player.getMoney());
			int gained = Mathf.RoundToInt(dropExp * EventVariables.GetRate("expRate"));
			Assert.Equal(exp + gained, GlobalVariable.player.getExp());
			Assert.Equal((int)(fairyExp + gained * battle.playerScript.GetFairy_Data()[0].upgradeExpRate), fairy.getExp());
			Assert.True(map.GuiOnOff && map.eventDone);
			// Sent: the money and exp, and the drop (rolled when the fight began) as a mail.
			string user = World.ServerRead("user_data.php");
			Assert.Contains(";;money=" + GlobalVariable.player.getMoney() + ";;", user);
			Assert.Contains(";;exp=" + GlobalVariable.player.getExp() + ";;", user);
			Assert.Contains("fairy_id=" + fairy.nr + ",lv=" + fairy.getLevel() + ",exp=" + fairy.getExp() + ",", World.ServerRead("fairy_libary.php"));
			if (drop.StartsWith("i"))
				Assert.Contains("title=" + GlobalVariable.propsDatabase[int.Parse(drop.Substring(1))].name + ",", World.ServerRead("mail_box.php"));
		}

		// One finger slides from fairy 1 to fairy 2: both are held, the pair (3) is asked.
		static void SlidePair()
		{
			Engine.SetPointer(Fairy1);
			Engine.Press();
			Engine.Step();
			Engine.SetPointer(Fairy2);
			Engine.Step();
			Engine.Release();
			Engine.Step();
		}

		[Fact]
		public void PairSpendsAngerAndMpAndActs()
		{
			var map = AdventureMap();
			GlobalVariable.player.setAnger(150);
			var battle = StartFight(map);
			var data = battle.playerScript;
			int[] mp = data.GetFairy_Mp();
			SlidePair();
			Assert.True(World.RunUntil(() => battle.mainBallteStep == battleStep.p_attack, 10), "no pair attack");
			Assert.Equal(150 - BattleVariables.p_ComboAngerCost_Twins, data.GetPlayer_Anger());
			Assert.Equal(mp[0] - BattleVariables.f_MpCost_Twins, data.GetFairy_Mp(0));
			Assert.Equal(mp[1] - BattleVariables.f_MpCost_Twins, data.GetFairy_Mp(1));
			Assert.True(World.RunUntil(() => battle.mainBallteStep == battleStep.e_attack, 600), "no enemy turn");
			// Earth with fire: the pair raises the attack (the combo's buff).
			Assert.Equal(skillType.AtkUp, battle.p_Attack.nowMotion.action);
			Assert.Equal(battle.p_Attack.nowMotion.actionEffect, data.GetPlayer_AtkBuffRate());
			Assert.True(WaitStep(battleStep.waitCommand), "no next bout");
		}

		[Fact]
		public void PairWithoutAngerIsRefusedAndAsksAgain()
		{
			var battle = StartFight(AdventureMap());
			Assert.True(battle.playerScript.GetPlayer_Anger() < 100);
			int[] mp = battle.playerScript.GetFairy_Mp();
			SlidePair();
			Assert.True(World.RunUntil(() => battle.mainBallteStep == battleStep.actionWait, 10));
			Assert.True(WaitStep(battleStep.waitCommand, 120));
			Assert.Equal(mp, battle.playerScript.GetFairy_Mp());
			Assert.Equal(0, battle.touchCcommand);
		}

		[Fact]
		public void FleeingFailsLettingTheEnemyActOrSucceedsWithoutReward()
		{
			var map = AdventureMap();
			int money = GlobalVariable.player.getMoney();
			int fails = 0;
			// Fights the grid's monster again until a flight has failed once (the chance is
			// GetPlayerEscapeProb, about 0.3).
			for (int fight = 0; fight < 8 && fails == 0; fight++)
			{
				var battle = StartFight(map);
				for (int i = 0; i < 20 && battle.mainBallteStep == battleStep.waitCommand; i++)
				{
					Engine.Click(Escape);
					World.RunUntil(() => battle.mainBallteStep == battleStep.e_attack || battle.mainBallteStep == battleStep.finish, 300);
					if (battle.mainBallteStep == battleStep.e_attack)
					{
						fails++;
						Assert.True(WaitStep(battleStep.waitCommand), "no bout after a failed flight");
					}
				}
				Assert.Equal(battleStep.finish, battle.mainBallteStep);
				Assert.True(battle.enemyScript.GetEnemy_Hp() > 0 && battle.playerScript.GetPlayer_Hp() > 0);
				TapResults(battle);
				Assert.Equal(money, GlobalVariable.player.getMoney());
			}
			Assert.True(fails > 0);
		}

		[Fact]
		public void NoFleeingFromABoss()
		{
			var map = AdventureMap();
			map.fightingBoss();
			TapThroughTutorial();
			Assert.True(WaitStep(battleStep.waitCommand), "no command asked");
			var battle = Battle();
			Assert.True(battle.EscapeButtonCheck());
			Engine.Click(Escape);
			Engine.RunFrames(30);
			Assert.Equal(battleStep.waitCommand, battle.mainBallteStep);
		}

		// On a device whose locale writes decimals with a comma, the battle still reads the
		// server's tunables and the death penalty's rates as they are written, with a point.
		[Fact]
		public void ACommaLocaleReadsTheBattlesDecimalsAsWritten()
		{
			var culture = System.Globalization.CultureInfo.CurrentCulture;
			System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
			try
			{
				var map = AdventureMap();
				GlobalVariable.player.setDeath();
				StartFight(map);
				Assert.Equal(0.05f, BattleVariables.p_PoisonDamage);
				Assert.Equal(0.5f, DeathPenaltyVariables.weak_AtkRate);
			}
			finally
			{
				System.Globalization.CultureInfo.CurrentCulture = culture;
			}
		}

		[Fact]
		public void LosingGivesTheDeathPenaltyAndGoesToTown()
		{
			var map = AdventureMap();
			GlobalVariable.player.setHp(1);
			var battle = StartFight(map);
			PassUntil(battle, battleStep.finish);
			Assert.Equal(battleStep.finish, battle.mainBallteStep);
			Assert.Equal(0, battle.playerScript.GetPlayer_Hp());
			var start = GlobalVariable.localTime;
			TapResults(battle);
			Assert.True(GlobalVariable.player.getDeathFlag());
			var penalty = GlobalVariable.player.deathPunishment - start;
			Assert.InRange(penalty.TotalMinutes, GlobalVariable.player.getLevel() * 3 - 1, GlobalVariable.player.getLevel() * 3);
			Assert.True(World.RunUntil(() => Application.loadedLevelName == "Town", 900), "no town");
			Assert.Equal(GlobalVariable.player.hpMaxFull(), GlobalVariable.player.getHp());
			// The position saved is the grid before the fight's.
			Assert.Contains("map=2,area=" + map.stage.areas[map.nowArea].phpArea + ",block=2,", World.ServerRead("map_step.php"));
			// Back on the map, the next fight is fought weakened.
			StartFight(OpenMap());
			Assert.Equal(0.5f, DeathPenaltyVariables.weak_AtkRate);
			Assert.Equal(1.5f, DeathPenaltyVariables.weak_DefRate);
			Assert.NotNull(GameObject.Find("gui_player_weakBuff"));
		}

		[Fact]
		public void ReviveWithAnItemRestoresAndGoesOn()
		{
			var map = AdventureMap();
			GlobalVariable.player.setHp(1);
			GlobalVariable.player.addProp(5);
			var battle = StartFight(map);
			int feathers = battle.playerScript.CheckResurrectItem();
			Assert.True(feathers > 0);
			PassUntil(battle, battleStep.askResurrect);
			Assert.Equal(battleStep.askResurrect, battle.mainBallteStep);
			World.RunUntil(() => GameObject.Find("button_confirm") != null, 60);
			Engine.Click(Yes);
			Assert.True(WaitStep(battleStep.waitCommand, 300), "no bout after reviving");
			Assert.Equal(battle.playerScript.GetPlayer_HpMax(), battle.playerScript.GetPlayer_Hp());
			Assert.Equal(battle.playerScript.GetFairy_MpMax(), battle.playerScript.GetFairy_Mp());
			Assert.Equal(feathers - 1, battle.playerScript.CheckResurrectItem());
		}

		// Game time runs on, the server's clock with it (TimeCenter syncs localTime to it).
		static void RunSeconds(int seconds)
		{
			for (int i = 0; i < seconds; i++)
			{
				World.Server.Clock = World.Server.Clock.Value.AddSeconds(1);
				Engine.RunFrames(30);
			}
		}

		[Fact]
		public void RecoveryOverGameTime()
		{
			World.Login();
			World.Server.Clock = GlobalVariable.localTime;
			Engine.OpenLevel("Town");
			RunSeconds(1);
			var player = GlobalVariable.player;
			player.addAp(-1);
			int ap = player.getAp();
			player.setHp(player.hpMaxFull() / 2);
			int hp = player.getHp();
			var fairy = player.getEqFairy(0);
			fairy.setMp(0);
			// A fight holds HP and MP where they are.
			GlobalVariable.isFighting = true;
			RunSeconds(61);
			Assert.Equal(hp, player.getHp());
			Assert.Equal(0, fairy.getMp());
			GlobalVariable.isFighting = false;
			RunSeconds(61);
			Assert.Equal(hp + Mathf.Max(1, Mathf.CeilToInt(player.hpMaxFull() / 100f)), player.getHp());
			Assert.Equal(1, fairy.getMp());
			Assert.Equal(ap, player.getAp());
			RunSeconds(60);
			Assert.Equal(ap + 1, player.getAp());
		}

		[Fact]
		public void ItemInBattleHealsInPlaceAndCostsNoTurn()
		{
			var map = AdventureMap();
			Prefabs.Bag();
			GlobalVariable.player.setHp(60);
			var battle = StartFight(map);
			var data = battle.playerScript;
			var bag = data.GetBackpack();
			int potions = System.Array.Find(bag, p => p.nr == 1).getCount();
			Engine.Click(Bag);
			Assert.True(World.RunUntil(() => GameObject.Find("Grid Window") && GameObject.Find("Grid Window").GetComponent<Unit_Generator>().getUnitsCount() > 0 && GameObject.Find("Check"), 200), "no bag");
			var grid = GameObject.Find("Grid Window").GetComponent<Unit_Generator>();
			Assert.Equal(SelectionGridType.props_fighting, grid.selectionType);
			Assert.Same(bag, grid.backpack);
			Assert.Same(data.GetPlayer(), grid.character);
			Engine.RunFrames(5);
			World.Tap(Prefabs.PropCell(1), 600, 320);
			World.Tap(GameObject.Find("Check"), 150, 320);
			Assert.True(WaitStep(battleStep.waitCommand, 300), "no command after the item");
			Assert.True(battle.e_Attack.UnExecuted());
			Assert.Equal(60 + GlobalVariable.propsDatabase[1].effectValue, data.GetPlayer_Hp());
			Assert.Equal(potions - 1, System.Array.Find(data.GetBackpack(), p => p.nr == 1).getCount());
		}

		// The stage's end as the map reaches it (Map.stageDone): the boss dialog's fight, the
		// stage's boss.
		static BattleController StartStageEndFight(Map map)
		{
			map.StartCoroutine(map.stageDone());
			TapThroughTutorial();
			Assert.True(WaitStep(battleStep.waitCommand), "no boss fight");
			Assert.True(map.isStageEnd());
			return Battle();
		}

		[Fact]
		public void WinAtTheStageEndSavesTheClearAndOpensTheWorldMap()
		{
			var map = AdventureMap();
			// A strong player: the first fairy and the player far up their levels.
			var player = GlobalVariable.player;
			player.addExp(1000000);
			player.setHp(player.hpMaxFull());
			player.getEqFairy(0).setExp(1000000);
			player.getEqFairy(0).levelCheckOut();
			int grid = map.nowGrid;
			var battle = StartStageEndFight(map);
			Assert.True(battle.enemyScript.CehckEnemy_isBoss());
			FightToTheEnd(battle);
			Assert.True(battle.enemyScript.GetEnemy_Hp() <= 0);
			TapResults(battle);
			Assert.True(World.RunUntil(() => Application.loadedLevelName == "World Map", 900), "no world map");
			Assert.True(GlobalVariable.compareMapClear(map.stage.nr));
			Assert.Contains(";;map_clear=" + GlobalVariable.mapClear + ";;", World.ServerRead("user_data.php"));
			Assert.Contains("map=2,area=" + map.stage.areas[map.nowArea].phpArea + ",block=" + (grid + 1) + ",", World.ServerRead("map_step.php"));
		}

		[Fact]
		public void LosingAtTheStageEndStillGoesToTown()
		{
			var map = AdventureMap();
			GlobalVariable.player.setHp(1);
			var battle = StartStageEndFight(map);
			PassUntil(battle, battleStep.finish);
			Assert.Equal(0, battle.playerScript.GetPlayer_Hp());
			TapResults(battle);
			// The battle's end is done, its loader gone, before the map's save opens Town.
			Assert.True(World.RunUntil(() => GameObject.Find("Little NowLoading") == null, 900));
			Assert.Equal("Adventure Map", Application.loadedLevelName);
			Assert.True(World.RunUntil(() => Application.loadedLevelName == "Town", 900), "no town");
			Assert.True(GlobalVariable.player.getDeathFlag());
		}

		[Fact]
		public void FightBoutRunsCommandPlayerAttackEnemyAttackAndNextBout()
		{
			var map = AdventureMap();
			var battle = StartFight(map);
			// The enemy is scaled to the area's level; the player's defence holds the armor once.
			var enemy = battle.enemyScript;
			var monster = GlobalVariable.monsterDatabase[1];
			int level = map.stage.areas[map.nowArea].monsterLevel;
			Assert.InRange(enemy.GetEnemy_Lv(), Mathf.Max(1, level - 2), level + 1);
			Assert.Equal(map.growingFunction(enemy.GetEnemy_Lv(), monster.hpMax, monster.hpGrow, monster.hpPow, monster.hpRate), enemy.getEnemy_HpMax());
			Assert.Equal(GlobalVariable.player.defFull(), battle.playerScript.GetPlayer_Defense());
			int enemyHp = enemy.GetEnemy_Hp();
			var fairy = battle.playerScript.GetFairy_Data()[0];
			int mp = fairy.GetMp();
			Engine.Click(Fairy1);
			Assert.True(World.RunUntil(() => battle.mainBallteStep == battleStep.p_attack, 10), "no player attack");
			Assert.True(World.RunUntil(() => battle.mainBallteStep == battleStep.e_attack, 600), "no enemy turn");
			Assert.True(enemy.GetEnemy_Hp() < enemyHp);
			Assert.Equal(mp - fairy.skill.mpCost, fairy.GetMp());
			Assert.True(WaitStep(battleStep.waitCommand), "no next bout");
			// The next bout's revert gave the fairy its MP back.
			Assert.Equal(System.Math.Min(fairy.GetMpMax(), mp - fairy.skill.mpCost + BattleVariables.f_MpRevert), fairy.GetMp());
		}
	}
}
