/*
 * Runs the coroutine sequences for a battle controller's holiday enemy skills, enemy turn start,
 * enemy regen and enemy attacks. Each outer GenericGenerator only stores the controller and any
 * arguments, and its GetEnumerator builds an inner enumerator whose MoveNext advances an integer
 * _state, one step per resume. Yielding a Coroutine from StartCoroutine_Auto makes Unity wait
 * until that coroutine finishes, so every step completes before the next one begins. Most skills
 * follow the same order: a banner message, enemyMoveIn, a particle call, a half-second wait and a
 * flash, then a change to player or enemy stats and a displayed number. adl chains
 * enemyAction_BeforeAtk, one turn-numbered skill and enemyPhaseEnd.
 */
using Boo.Lang;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

public partial class BattleGUI_Controller : MonoBehaviour
{
	/// <summary>
	/// adh stores only the controller, so each GetEnumerator call can hand out a fresh adi that
	/// starts at its first step.
	/// </summary>
	[Serializable]
	internal sealed class adh : GenericGenerator<YieldInstruction>
	{
		internal BattleGUI_Controller controller;

		public adh(BattleGUI_Controller self_)
		{
			controller = self_;
		}

		public override IEnumerator<YieldInstruction> GetEnumerator()
		{
			// A new adi is built on every call, so enumerating the same adh twice replays the
			// whole sequence from the start, and no adi fields are shared between runs.
			return new adi(controller);
		}

		[Serializable]
		internal sealed class adi : GenericGeneratorEnumerator<YieldInstruction>, IEnumerator
		{
			/// <summary>
			/// One flag per fairy slot, filled from controller.fairy_ID in state 3 and passed to
			/// BattleParticleManager.EnemyXmas_MerryChristmas.
			/// </summary>
			internal bool[] fairyPresent;

			internal int index;

			internal int damage;

			internal BattleGUI_Controller controller;

			public adi(BattleGUI_Controller self_)
			{
				controller = self_;
			}

			/// <summary>
			/// Each case is one resume point. Yield records the next state and the value handed to
			/// Unity. The default branch is the first call, and the banner, move-in, wait, flash
			/// and damage steps run strictly one after another.
			/// </summary>
			public override bool MoveNext()
			{
				switch (_state)
				{
				default:
					return Yield(2, controller.StartCoroutine_Auto(controller.Add_BattleGUIMessage("Merry Christmas!", 4)));
				case 2:
					return Yield(3, controller.StartCoroutine_Auto(controller.enemyMoveIn()));
				case 3:
					fairyPresent = new bool[3];
					index = 0;
					// Only indices 0 to 2 are read, so fairy_ID must hold at least three entries.
					// A slot counts as present when its ID is above zero.
					while (index < 3)
					{
						if (controller.fairy_ID[index] > 0)
						{
							fairyPresent[index] = true;
						}
						index++;
					}
					BattleParticleManager.EnemyXmas_MerryChristmas(fairyPresent);
					return Yield(4, new WaitForSeconds(0.5f));
				case 4:
					return Yield(5, controller.StartCoroutine_Auto(controller.flash(0)));
				case 5:
					// Damage is 80% of current HP, truncated to int, kept at least 1 and at most
					// max HP. For example, 250 HP gives 200, while 1 HP gives 0.8, which the clamp
					// raises to 1.
					damage = (int)Mathf.Clamp(controller.mBattleContorl.playerScript.GetPlayer_Hp() * 0.8f, 1f, controller.mBattleContorl.playerScript.GetPlayer_HpMax());
					controller.mBattleContorl.playerScript.SetPlayerHp_Deduct(damage);
					// The MP refill happens in the same step as the HP loss, before the red damage
					// number is shown.
					controller.mBattleContorl.playerScript.setFairyMp_Full();
					return Yield(6, controller.StartCoroutine_Auto(controller.Add_BattleGUIMessage(damage.ToString(), 0, controller.getTextColor("red"))));
				case 6:
					// YieldDefault(1) moves to the finished state and returning false ends the
					// coroutine. Any later MoveNext lands in case 1 and keeps returning false.
					YieldDefault(1);
					return false;
				case 1:
					return false;
				}
			}
		}
	}

	/// <summary>
	/// adj follows the same step order as adh but has no fairy scan. Its effect step changes the
	/// player's anger through SetPlayerAnger_Xmas.
	/// </summary>
	[Serializable]
	internal sealed class adj : GenericGenerator<YieldInstruction>
	{
		internal BattleGUI_Controller controller;

		public adj(BattleGUI_Controller self_)
		{
			controller = self_;
		}

		public override IEnumerator<YieldInstruction> GetEnumerator()
		{
			return new adk(controller);
		}

		[Serializable]
		internal sealed class adk : GenericGeneratorEnumerator<YieldInstruction>, IEnumerator
		{
			internal BattleGUI_Controller controller;

			public adk(BattleGUI_Controller self_)
			{
				controller = self_;
			}

			public override bool MoveNext()
			{
				switch (_state)
				{
				default:
					return Yield(2, controller.StartCoroutine_Auto(controller.Add_BattleGUIMessage("金勾臂!", 4)));
				case 2:
					return Yield(3, controller.StartCoroutine_Auto(controller.enemyMoveIn()));
				case 3:
					BattleParticleManager.EnemyXmas_JingleBells();
					return Yield(4, new WaitForSeconds(0.5f));
				case 4:
					return Yield(5, controller.StartCoroutine_Auto(controller.flash(0)));
				case 5:
					controller.mBattleContorl.playerScript.SetPlayerAnger_Xmas();
					// AngerCrystalManager runs after the anger change, the same pairing ado uses
					// after SetPlayerAnger_Zero.
					controller.AngerCrystalManager();
					return Yield(6, controller.StartCoroutine_Auto(controller.Add_BattleGUIMessage("同步率下降", 0, controller.getTextColor("red"))));
				case 6:
					YieldDefault(1);
					return false;
				case 1:
					return false;
				}
			}
		}
	}

	/// <summary>
	/// adl yields Coroutine values. It takes the HP regen, poison damage and turn number and copies
	/// them into each adm it creates.
	/// </summary>
	[Serializable]
	internal sealed class adl : GenericGenerator<Coroutine>
	{
		internal int hpRevert;

		internal int poisonDamage;

		internal int turn;

		internal BattleGUI_Controller controller;

		public adl(int _hpRevet, int _poisonDamage, int _turn, BattleGUI_Controller self_)
		{
			hpRevert = _hpRevet;
			poisonDamage = _poisonDamage;
			turn = _turn;
			controller = self_;
		}

		public override IEnumerator<Coroutine> GetEnumerator()
		{
			// The ints are copied into adm, so changes to an adm's fields during a run do not
			// reach the adl or later runs.
			return new adm(hpRevert, poisonDamage, turn, controller);
		}

		[Serializable]
		internal sealed class adm : GenericGeneratorEnumerator<Coroutine>, IEnumerator
		{
			internal int currentTurn;

			internal int hpRevert;

			internal int poisonDamage;

			internal int turn;

			internal BattleGUI_Controller controller;

			public adm(int _hpRevet, int _poisonDamage, int _turn, BattleGUI_Controller self_)
			{
				hpRevert = _hpRevet;
				poisonDamage = _poisonDamage;
				turn = _turn;
				controller = self_;
			}

			public override bool MoveNext()
			{
				switch (_state)
				{
				default:
					// The pre-attack step, given the regen and poison amounts, finishes before any
					// skill is chosen.
					return Yield(2, controller.StartCoroutine_Auto(controller.enemyAction_BeforeAtk(hpRevert, poisonDamage)));
				case 2:
					// Turns 1 to 6 map to NianSkill_1 through NianSkill_6, and turn 7 maps to
					// NianSleep, each resuming into its own state 3 to 9. Any other turn value
					// falls out of the inner switch and goes straight to enemyPhaseEnd without a
					// skill.
					currentTurn = turn;
					switch (currentTurn)
					{
					case 1:
						return Yield(3, controller.StartCoroutine_Auto(controller.NianSkill_1()));
					case 2:
						return Yield(4, controller.StartCoroutine_Auto(controller.NianSkill_2()));
					case 3:
						return Yield(5, controller.StartCoroutine_Auto(controller.NianSkill_3()));
					case 4:
						return Yield(6, controller.StartCoroutine_Auto(controller.NianSkill_4()));
					case 5:
						return Yield(7, controller.StartCoroutine_Auto(controller.NianSkill_5()));
					case 6:
						return Yield(8, controller.StartCoroutine_Auto(controller.NianSkill_6()));
					case 7:
						return Yield(9, controller.StartCoroutine_Auto(controller.NianSleep()));
					}
					break;
				// Each skill state resumes here only after its skill coroutine has finished, so
				// all of them share the single exit below.
				case 3:
				case 4:
				case 5:
				case 6:
				case 7:
				case 8:
				case 9:
					break;
				case 1:
					return false;
				}
				// enemyPhaseEnd is called once per run, either after a skill or, for an unmatched
				// turn, right after the pre-attack step.
				controller.enemyPhaseEnd();
				YieldDefault(1);
				return false;
			}
		}
	}

	/// <summary>
	/// adn drives a heal sequence: after the usual banner, move-in, particle and flash, it heals
	/// the player and zeroes anger.
	/// </summary>
	[Serializable]
	internal sealed class adn : GenericGenerator<YieldInstruction>
	{
		internal BattleGUI_Controller controller;

		public adn(BattleGUI_Controller self_)
		{
			controller = self_;
		}

		public override IEnumerator<YieldInstruction> GetEnumerator()
		{
			return new ado(controller);
		}

		[Serializable]
		internal sealed class ado : GenericGeneratorEnumerator<YieldInstruction>, IEnumerator
		{
			internal int healAmount;

			internal BattleGUI_Controller controller;

			public ado(BattleGUI_Controller self_)
			{
				controller = self_;
			}

			public override bool MoveNext()
			{
				switch (_state)
				{
				default:
					return Yield(2, controller.StartCoroutine_Auto(controller.Add_BattleGUIMessage("新年快樂!", 4)));
				case 2:
					return Yield(3, controller.StartCoroutine_Auto(controller.enemyMoveIn()));
				case 3:
					BattleParticleManager.EnemyNewYear_1();
					return Yield(4, new WaitForSeconds(0.5f));
				case 4:
					return Yield(5, controller.StartCoroutine_Auto(controller.flash(0)));
				case 5:
					// The heal amount is the player's whole max HP. The green number shows this
					// amount as passed to SetPlayerHp_Add.
					healAmount = controller.mBattleContorl.playerScript.GetPlayer_HpMax();
					controller.mBattleContorl.playerScript.SetPlayerHp_Add(healAmount);
					// Anger is zeroed before AngerCrystalManager runs, so that call comes after
					// the new value is set.
					controller.mBattleContorl.playerScript.SetPlayerAnger_Zero();
					controller.AngerCrystalManager();
					return Yield(6, controller.StartCoroutine_Auto(controller.Add_BattleGUIMessage_Green(healAmount.ToString(), 0)));
				case 6:
					YieldDefault(1);
					return false;
				case 1:
					return false;
				}
			}
		}
	}

	[Serializable]
	internal sealed class adp : GenericGenerator<YieldInstruction>
	{
		internal BattleGUI_Controller controller;

		public adp(BattleGUI_Controller self_)
		{
			controller = self_;
		}

		public override IEnumerator<YieldInstruction> GetEnumerator()
		{
			return new adq(controller);
		}

		[Serializable]
		internal sealed class adq : GenericGeneratorEnumerator<YieldInstruction>, IEnumerator
		{
			internal int playerHeal;

			internal int enemyHeal;

			internal BattleGUI_Controller controller;

			public adq(BattleGUI_Controller self_)
			{
				controller = self_;
			}

			public override bool MoveNext()
			{
				switch (_state)
				{
				default:
					return Yield(2, controller.StartCoroutine_Auto(controller.Add_BattleGUIMessage("恭喜發財!", 4)));
				case 2:
					return Yield(3, controller.StartCoroutine_Auto(controller.enemyMoveIn()));
				case 3:
					BattleParticleManager.EnemyNewYear_2();
					return Yield(4, new WaitForSeconds(0.5f));
				case 4:
					return Yield(5, controller.StartCoroutine_Auto(controller.flash(0)));
				case 5:
					// Both heals are half of each side's max HP, truncated, so a player max of 333
					// gives 166. Only the player's figure is shown in green, and the enemy heal
					// gets no message.
					playerHeal = (int)(controller.mBattleContorl.playerScript.GetPlayer_HpMax() * 0.5f);
					enemyHeal = (int)(controller.mBattleContorl.enemyScript.getEnemy_HpMax() * 0.5f);
					controller.mBattleContorl.playerScript.SetPlayerHp_Add(playerHeal);
					controller.mBattleContorl.enemyScript.SetEnemyHp_Add(enemyHeal);
					return Yield(6, controller.StartCoroutine_Auto(controller.Add_BattleGUIMessage_Green(playerHeal.ToString(), 0)));
				case 6:
					YieldDefault(1);
					return false;
				case 1:
					return false;
				}
			}
		}
	}

	[Serializable]
	internal sealed class adr : GenericGenerator<YieldInstruction>
	{
		internal BattleGUI_Controller controller;

		public adr(BattleGUI_Controller self_)
		{
			controller = self_;
		}

		public override IEnumerator<YieldInstruction> GetEnumerator()
		{
			return new ads(controller);
		}

		[Serializable]
		internal sealed class ads : GenericGeneratorEnumerator<YieldInstruction>, IEnumerator
		{
			/// <summary>
			/// The gold amount is kept in a field because it is computed in state 5 and used again
			/// in state 6, after the messages finish.
			/// </summary>
			internal int stolenMoney;

			internal BattleGUI_Controller controller;

			public ads(BattleGUI_Controller self_)
			{
				controller = self_;
			}

			public override bool MoveNext()
			{
				switch (_state)
				{
				default:
					return Yield(2, controller.StartCoroutine_Auto(controller.Add_BattleGUIMessage("紅包拿來!", 4)));
				case 2:
					return Yield(3, controller.StartCoroutine_Auto(controller.enemyMoveIn()));
				case 3:
					BattleParticleManager.EnemyNewYear_3();
					return Yield(4, new WaitForSeconds(0.5f));
				case 4:
					return Yield(5, controller.StartCoroutine_Auto(controller.flash(0)));
				case 5:
					// The amount is 100 gold per player level, clamped between 1 and the player's
					// current money. For example, level 7 with 500 G gives 700, which is clamped
					// to 500. RoundToInt turns the clamped value back into an int.
					stolenMoney = Mathf.RoundToInt(Mathf.Clamp(100 * controller.mBattleContorl.playerScript.GetPlayer_Lv(), 1, controller.mBattleContorl.playerScript.GetPlayer_Money()));
					// This red message is started but not yielded, so it plays alongside the next
					// message, and only the second message is waited for.
					controller.StartCoroutine_Auto(controller.Add_BattleGUIMessage("- " + stolenMoney.ToString() + " G", 0, controller.getTextColor("red")));
					return Yield(6, controller.StartCoroutine_Auto(controller.Add_BattleGUIMessage(stolenMoney.ToString() + " G", 4)));
				case 6:
					// The gold is passed to SetNianStealed_G only after both messages, in state 6.
					controller.mBattleContorl.playerScript.SetNianStealed_G(stolenMoney);
					YieldDefault(1);
					return false;
				case 1:
					return false;
				}
			}
		}
	}

	[Serializable]
	internal sealed class adt : GenericGenerator<YieldInstruction>
	{
		internal BattleGUI_Controller controller;

		public adt(BattleGUI_Controller self_)
		{
			controller = self_;
		}

		public override IEnumerator<YieldInstruction> GetEnumerator()
		{
			return new adu(controller);
		}

		[Serializable]
		internal sealed class adu : GenericGeneratorEnumerator<YieldInstruction>, IEnumerator
		{
			internal int damage;

			internal BattleGUI_Controller controller;

			public adu(BattleGUI_Controller self_)
			{
				controller = self_;
			}

			public override bool MoveNext()
			{
				switch (_state)
				{
				default:
					return Yield(2, controller.StartCoroutine_Auto(controller.Add_BattleGUIMessage("年年有餘!", 4)));
				case 2:
					return Yield(3, controller.StartCoroutine_Auto(controller.enemyMoveIn()));
				case 3:
					BattleParticleManager.EnemyNewYear_4();
					return Yield(4, new WaitForSeconds(0.5f));
				case 4:
					return Yield(5, controller.StartCoroutine_Auto(controller.flash(0)));
				case 5:
					// Damage is current HP minus 1, so deducting it leaves 1 HP. For example, 300
					// HP gives 299 damage, and at 1 HP the damage is 0.
					damage = controller.mBattleContorl.playerScript.GetPlayer_Hp() - 1;
					controller.mBattleContorl.playerScript.SetPlayerHp_Deduct(damage);
					return Yield(6, controller.StartCoroutine_Auto(controller.Add_BattleGUIMessage(damage.ToString(), 0, controller.getTextColor("red"))));
				case 6:
					YieldDefault(1);
					return false;
				case 1:
					return false;
				}
			}
		}
	}

	/// <summary>
	/// adv is the only sequence here that skips enemyMoveIn. It creates a sleep effect, flashes
	/// with 4 instead of 0, and then marks the enemy asleep.
	/// </summary>
	[Serializable]
	internal sealed class adv : GenericGenerator<YieldInstruction>
	{
		internal BattleGUI_Controller controller;

		public adv(BattleGUI_Controller self_)
		{
			controller = self_;
		}

		public override IEnumerator<YieldInstruction> GetEnumerator()
		{
			return new adw(controller);
		}

		[Serializable]
		internal sealed class adw : GenericGeneratorEnumerator<YieldInstruction>, IEnumerator
		{
			internal GameObject sleepObject;

			internal BattleGUI_Controller controller;

			public adw(BattleGUI_Controller self_)
			{
				controller = self_;
			}

			public override bool MoveNext()
			{
				switch (_state)
				{
				default:
					return Yield(2, controller.StartCoroutine_Auto(controller.Add_BattleGUIMessage("歲歲平安!", 4)));
				case 2:
					// The sleep object is created before the wait and the flash. It is handed to
					// the enemy only in state 4, together with SetSleep(true).
					sleepObject = BattleParticleManager.Enemy_Sleep();
					return Yield(3, new WaitForSeconds(0.5f));
				case 3:
					return Yield(4, controller.StartCoroutine_Auto(controller.flash(4)));
				case 4:
					controller.mBattleContorl.enemyScript.SetSleep(true);
					controller.mBattleContorl.enemyScript.AddSleepObject(sleepObject);
					YieldDefault(1);
					return false;
				case 1:
					return false;
				}
			}
		}
	}

	/// <summary>
	/// adx runs the same steps as adr with a different banner and reuses
	/// BattleParticleManager.EnemyNewYear_3.
	/// </summary>
	[Serializable]
	internal sealed class adx : GenericGenerator<YieldInstruction>
	{
		internal BattleGUI_Controller controller;

		public adx(BattleGUI_Controller self_)
		{
			controller = self_;
		}

		public override IEnumerator<YieldInstruction> GetEnumerator()
		{
			return new ady(controller);
		}

		[Serializable]
		internal sealed class ady : GenericGeneratorEnumerator<YieldInstruction>, IEnumerator
		{
			internal int stolenMoney;

			internal BattleGUI_Controller controller;

			public ady(BattleGUI_Controller self_)
			{
				controller = self_;
			}

			public override bool MoveNext()
			{
				switch (_state)
				{
				default:
					return Yield(2, controller.StartCoroutine_Auto(controller.Add_BattleGUIMessage("死要錢!", 4)));
				case 2:
					return Yield(3, controller.StartCoroutine_Auto(controller.enemyMoveIn()));
				case 3:
					BattleParticleManager.EnemyNewYear_3();
					return Yield(4, new WaitForSeconds(0.5f));
				case 4:
					return Yield(5, controller.StartCoroutine_Auto(controller.flash(0)));
				case 5:
					// This uses the same formula as ads: 100 G per level, clamped between 1 and
					// current money, so level 3 with 1000 G takes 300.
					stolenMoney = Mathf.RoundToInt(Mathf.Clamp(100 * controller.mBattleContorl.playerScript.GetPlayer_Lv(), 1, controller.mBattleContorl.playerScript.GetPlayer_Money()));
					controller.StartCoroutine_Auto(controller.Add_BattleGUIMessage("- " + stolenMoney.ToString() + " G", 0, controller.getTextColor("red")));
					return Yield(6, controller.StartCoroutine_Auto(controller.Add_BattleGUIMessage(stolenMoney.ToString() + " G", 4)));
				case 6:
					controller.mBattleContorl.playerScript.SetNianStealed_G(stolenMoney);
					YieldDefault(1);
					return false;
				case 1:
					return false;
				}
			}
		}
	}

	/// <summary>
	/// adz drives an enemy regen step on its own, with no banner, move-in or turn start.
	/// </summary>
	[Serializable]
	internal sealed class adz : GenericGenerator<YieldInstruction>
	{
		internal BattleGUI_Controller controller;

		public adz(BattleGUI_Controller self_)
		{
			controller = self_;
		}

		public override IEnumerator<YieldInstruction> GetEnumerator()
		{
			return new aea(controller);
		}

		[Serializable]
		internal sealed class aea : GenericGeneratorEnumerator<YieldInstruction>, IEnumerator
		{
			internal int hpRevert;

			internal BattleGUI_Controller controller;

			public aea(BattleGUI_Controller self_)
			{
				controller = self_;
			}

			public override bool MoveNext()
			{
				switch (_state)
				{
				default:
					// Regen is 5% of enemy max HP, truncated. A max of 2000 gives 100, and any max
					// below 20 gives 0, though the effect still plays.
					hpRevert = (int)(controller.mBattleContorl.enemyScript.getEnemy_HpMax() * 0.05f);
					return Yield(2, controller.StartCoroutine_Auto(controller.HpRevertEffect(hpRevert, 4, 0)));
				case 2:
					return Yield(3, new WaitForSeconds(0.5f));
				case 3:
					// HP is added only after the effect and the half-second wait, so the visual
					// plays before the value changes.
					controller.mBattleContorl.enemyScript.SetEnemyHp_Add(hpRevert);
					YieldDefault(1);
					return false;
				case 1:
					return false;
				}
			}
		}
	}

	/// <summary>
	/// aeb opens the enemy's turn with optional regen followed by poison, using the two amounts
	/// passed in and copied into each aec.
	/// </summary>
	[Serializable]
	internal sealed class aeb : GenericGenerator<YieldInstruction>
	{
		internal int hpRevert;

		internal int poisonDamage;

		internal BattleGUI_Controller controller;

		public aeb(int _hpRevet, int _poisonDamage, BattleGUI_Controller self_)
		{
			hpRevert = _hpRevet;
			poisonDamage = _poisonDamage;
			controller = self_;
		}

		public override IEnumerator<YieldInstruction> GetEnumerator()
		{
			return new aec(hpRevert, poisonDamage, controller);
		}

		[Serializable]
		internal sealed class aec : GenericGeneratorEnumerator<YieldInstruction>, IEnumerator
		{
			internal int hpRevert;

			internal int poisonDamage;

			internal BattleGUI_Controller controller;

			public aec(int _hpRevet, int _poisonDamage, BattleGUI_Controller self_)
			{
				hpRevert = _hpRevet;
				poisonDamage = _poisonDamage;
				controller = self_;
			}

			public override bool MoveNext()
			{
				switch (_state)
				{
				default:
					// enemyTurnStart runs first, then a quarter-second pause comes before any
					// effect.
					controller.enemyTurnStart();
					return Yield(2, new WaitForSeconds(0.25f));
				case 2:
				case 4:
					// Cases 2 and 4 share this body. From state 2 with positive regen it branches
					// into the heal steps. Coming back through state 4, the _state check fails, so
					// it falls through to the poison step. With hpRevert zero or below, the heal
					// is skipped and poison follows the pause directly.
					if (_state == 2 && hpRevert > 0)
					{
						return Yield(3, controller.StartCoroutine_Auto(controller.HpRevertEffect(hpRevert, 4, 0)));
					}
					// poisonEffect is started on every run, whatever the value of poisonDamage.
					return Yield(5, controller.StartCoroutine_Auto(controller.poisonEffect(poisonDamage, 4)));
				case 3:
					// The enemy gains hpRevert after the regen effect has finished, and the green
					// number is shown before the poison step.
					controller.mBattleContorl.enemyScript.SetEnemyHp_Add(hpRevert);
					return Yield(4, controller.StartCoroutine_Auto(controller.Add_BattleGUIMessage_Green(hpRevert.ToString(), 4)));
				case 5:
					YieldDefault(1);
					return false;
				case 1:
					return false;
				}
			}
		}
	}

	/// <summary>
	/// aed drives one enemy attack whose outcome is already decided by the caller through hit and
	/// critical. show is passed on to enemyAttackEffect.
	/// </summary>
	[Serializable]
	internal sealed class aed : GenericGenerator<Coroutine>
	{
		internal int show;

		internal bool hit;

		internal bool critical;

		internal BattleGUI_Controller controller;

		public aed(int _show, bool _hit, bool _critical, BattleGUI_Controller self_)
		{
			show = _show;
			hit = _hit;
			critical = _critical;
			controller = self_;
		}

		public override IEnumerator<Coroutine> GetEnumerator()
		{
			return new aee(show, hit, critical, controller);
		}

		[Serializable]
		internal sealed class aee : GenericGeneratorEnumerator<Coroutine>, IEnumerator
		{
			internal int show;

			internal bool hit;

			internal bool critical;

			internal BattleGUI_Controller controller;

			public aee(int _show, bool _hit, bool _critical, BattleGUI_Controller self_)
			{
				show = _show;
				hit = _hit;
				critical = _critical;
				controller = self_;
			}

			public override bool MoveNext()
			{
				switch (_state)
				{
				default:
					return Yield(2, controller.StartCoroutine_Auto(controller.enemyMoveIn()));
				case 2:
					return Yield(3, controller.StartCoroutine_Auto(controller.enemyAttackEffect(show, critical)));
				case 3:
					// A miss skips the flash and goes straight to atk_Miss. A hit flashes first
					// and then calls atk_Hit with the critical flag. Both branches end in the same
					// finishing state.
					if (!hit)
					{
						return Yield(6, controller.StartCoroutine_Auto(controller.atk_Miss(0)));
					}
					return Yield(4, controller.StartCoroutine_Auto(controller.flash(0)));
				case 4:
					return Yield(5, controller.StartCoroutine_Auto(controller.atk_Hit(critical, 0)));
				case 5:
				case 6:
					YieldDefault(1);
					return false;
				case 1:
					return false;
				}
			}
		}
	}

	[Serializable]
	internal sealed partial class aef : GenericGenerator<Coroutine>
	{
		/// <summary>
		/// dun holds the _show argument, duo holds _critical and dup holds the controller, and all
		/// three are copied into each aeg.
		/// </summary>
		internal int dun;

		internal bool duo;

		internal BattleGUI_Controller dup;

		public aef(int _show, bool _critical, BattleGUI_Controller self_)
		{
			dun = _show;
			duo = _critical;
			dup = self_;
		}

		public override IEnumerator<Coroutine> GetEnumerator()
		{
			return new aeg(dun, duo, dup);
		}

		[Serializable]
		internal sealed partial class aeg : GenericGeneratorEnumerator<Coroutine>, IEnumerator
		{
			/// <summary>
			/// These hold the values copied from aef: duq is _show, dur is _critical and dus is the
			/// controller.
			/// </summary>
			internal int duq;

			internal bool dur;

			internal BattleGUI_Controller dus;

			public aeg(int _show, bool _critical, BattleGUI_Controller self_)
			{
				duq = _show;
				dur = _critical;
				dus = self_;
			}
		}
	}
}
