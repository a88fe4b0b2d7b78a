using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// J27-J33: the battle as the adventure map starts it (Map.fightingEnemy and the others:
	// Battle_IO loads "BattleSystem" additively), and recovery over game time.
	public class BattleTests
	{
		// Touch points of the battle's buttons (BattleController.rect_TouchButton, GUI
		// coordinates from the top left; the screen's y goes up).
		static readonly Vector2 Fairy1 = new Vector2(333, 640 - 275);
		static readonly Vector2 Escape = new Vector2(864, 640 - 560);
		static readonly Vector2 Bag = new Vector2(708, 640 - 560);
		static readonly Vector2 Pass = new Vector2(80, 640 - 560);

		// The battle's prefabs, as they hold their scripts.
		static void BattlePrefabs()
		{
			Resources.Prefab("Prefab/Common/Transitions").AddComponent<transitions>();
			Resources.Prefab("Galvorix/Prefab/Battle_IO").AddComponent<Battle_IO>();
			var player = Resources.Prefab("galvorix/Prefab/Data_Player");
			player.AddComponent<BattleData_Player>();
			player.AddComponent<BattleAttack_Player>();
			var enemy = Resources.Prefab("galvorix/Prefab/Data_Enemy");
			enemy.AddComponent<BattleData_Enemy>();
			enemy.AddComponent<BattleAttack_Enemy>();
			Resources.Prefab("galvorix/Prefab/gui_TextMesh_Text").AddComponent<TextMesh>();
			Resources.Prefab("galvorix/Prefab/gui_TextMesh_Num").AddComponent<TextMesh>();
		}

		// The adventure map's objects that a fight and its end use (the "Adventure Map" scene).
		static Map AdventureMap()
		{
			System.IO.File.WriteAllText("/tmp/battle-log.txt", "");
			Engine.LogSink = l => System.IO.File.AppendAllText("/tmp/battle-log.txt", Engine.FrameCount + " " + (Battle() ? Battle().mainBallteStep.ToString() : "-") + " " + l + "\n");
			World.Login();
			BattlePrefabs();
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

		static BattleController Battle()
		{
			var obj = GameObject.Find("BattleSystem");
			return obj ? obj.GetComponent<BattleController>() : null;
		}

		static bool WaitStep(battleStep step, int frames = 900)
		{
			return World.RunUntil(() => Battle() != null && Battle().mainBallteStep == step, frames);
		}

		// The first battle's tutorial: two pages, each taken by a tap.
		static void TapThroughTutorial()
		{
			for (int i = 0; i < 2 && WaitStep(battleStep.tutorial, 600); i++)
			{
				var gui = GameObject.Find("BattleGUIController").GetComponent<BattleGUI_Controller>();
				World.RunUntil(() => gui.battle_tutorials_check, 100);
				Engine.Click(new Vector2(480, 320));
			}
		}

		[Fact]
		public void FightBoutRunsCommandPlayerAttackEnemyAttackAndNextBout()
		{
			var map = AdventureMap();
			map.nowGrid = 3;
			map.fightingEnemy();
			TapThroughTutorial();
			Assert.True(WaitStep(battleStep.waitCommand), "no command asked " + (Battle() ? Battle().mainBallteStep.ToString() + " " + Battle().guiInitialFinish + " " + Battle().playerScript.ExecuteFinish()+ Battle().enemyScript.ExecuteFinish() : "no battle") + GlobalVariable.isFighting);
			var battle = Battle();
			int enemyHp = battle.enemyScript.GetEnemy_Hp();
			int mp = battle.playerScript.GetFairy_Mp(0);
			Engine.Click(Fairy1);
			Assert.True(World.RunUntil(() => battle.mainBallteStep == battleStep.e_attack, 600), "no player attack");
			Assert.True(WaitStep(battleStep.waitCommand), "no next bout");
			Assert.True(battle.enemyScript.GetEnemy_Hp() < enemyHp);
		}
	}
}
