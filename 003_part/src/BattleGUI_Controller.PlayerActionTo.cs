/*
 * Coroutines that play out, step by step, what happens after the player acts: attack effects,
 * passing, catching, curing, escaping, stealing, enemy attacks and the Xmas events. Each step
 * yields on a nested coroutine, so an animation or message finishes before the next one starts.
 * Most of them begin with enemyAction_BeforeAtk, passing on the HP and poison values. Most of them
 * end with enemyPhaseEnd. Along the way they read and change battle state through mBattleContorl.
 */
using UnityEngine;
using System.Collections;
public partial class BattleGUI_Controller : MonoBehaviour{
	
	/// <summary>
	/// Plays the player's attack effect first, then shows the result: a flash and an enemy shake
	/// for attack 3014, a flash and a hit for a hit, or a miss otherwise.
	/// </summary>
	IEnumerator playerActionTo_eAtk_1(int _pAtk,bool _bool,bool _bang)
	{
		yield return StartCoroutine(playerAttackEffect(_pAtk,_bool));
		if(_pAtk==3014)
		{
			yield return StartCoroutine(flash(4));
			// Unity's overloaded equality makes a destroyed shake object compare equal to null, so
			// this loop ends once the shake object is destroyed.
			BattleGUI_ObjectShake unit = gui_Shake(gui_Enemy,9);
			//等待直到震動光標消除
			while( unit != null)  {yield return 0;}
			
		}else if(_bool)
		{
			yield return StartCoroutine(flash(4));
			yield return StartCoroutine(atk_Hit(_bang,4));
		}else
		{
			yield return StartCoroutine(atk_Miss(4));
		}
	}
	
	IEnumerator playerActionTo_Pass()
	{
		// This starts the enemy turn itself instead of calling enemyAction_BeforeAtk.
		enemyTurnStart();
		yield return new WaitForSeconds(0.25f);
		// The message is started without waiting; the fixed wait below gives it time to scroll up,
		// plus 0.2 seconds.
		StartCoroutine(Add_BattleGUIMessage(BattleString.GetString("pass"),4));
		yield return new WaitForSeconds(PlayTime_MessageUpwords + 0.2f);
		enemyPhaseEnd();
	}
	
	IEnumerator playerActionTo_Catch(int _hpRevet,int _poisonDamage)
	{
		yield return StartCoroutine(enemyAction_BeforeAtk(_hpRevet,_poisonDamage));
		// The result of CatchFairyCheck decides between the catch animation and the enemy's
		// disappearance.
		if(mBattleContorl.CatchFairyCheck())
			yield return StartCoroutine(catchEnemyFairy());
		else{ yield return StartCoroutine(enemyDisappear());}
		enemyPhaseEnd();
	}
	
	IEnumerator playerActionTo_ChangeMonster(int _hpRevet,int _poisonDamage,string _name)
	{
		yield return StartCoroutine(enemyAction_BeforeAtk(_hpRevet,_poisonDamage));
		
		yield return StartCoroutine(Add_BattleGUIMessage( _name,4));
		
		enemyPhaseEnd();
	}
	
	IEnumerator playerActionTo_Cure(int _hpRevet,int _poisonDamage,bool _bool,int _cure)
	{
		yield return StartCoroutine(enemyAction_BeforeAtk(_hpRevet,_poisonDamage));
		if(_bool)
		{
			// This message is not awaited, so it plays alongside the HP effect. The enemy is only
			// cured after that effect finishes.
			StartCoroutine(Add_BattleGUIMessage(BattleString.GetString("CureSuccess"),4));
			yield return StartCoroutine(HpRevertEffect(_cure,4,0));
			mBattleContorl.enemyScript.Cure(_cure);
			enemyPhaseEnd();
		}
		
		else
		{
			yield return StartCoroutine(Add_BattleGUIMessage(BattleString.GetString("CureFail"),4));
			enemyPhaseEnd();
		}
	}
	
	IEnumerator playerActionTo_Escape(int _hpRevet,int _poisonDamage,bool _bool)
	{
		yield return StartCoroutine(enemyAction_BeforeAtk(_hpRevet,_poisonDamage));
		if(_bool)
		{
			yield return StartCoroutine(enemyEscaped());
			enemyPhaseEnd();
		}
		
		else
		{
			yield return StartCoroutine(escapeFail(4));
			enemyPhaseEnd();
		}
	}
	
	IEnumerator playerActionTo_eSteal(int _hpRevet,int _poisonDamage,bool _bool,int _G)
	{
		yield return StartCoroutine(enemyAction_BeforeAtk(_hpRevet,_poisonDamage));
		yield return StartCoroutine(enemyMoveIn());
		yield return StartCoroutine(Add_BattleGUIMessage(BattleString.GetString("eSteal_G"),4));
		if(_bool)
		{
			yield return StartCoroutine(Add_BattleGUIMessage(_G+" G",4));
			// The stolen amount is displayed first and only then recorded on the player.
			mBattleContorl.playerScript.SetStealed_G(_G);
		}else
		{
			yield return StartCoroutine(Add_BattleGUIMessage(BattleString.GetString("eFail"),4));
		}
		enemyPhaseEnd();
	}
	
	IEnumerator playerActionTo_eBang(int _hpRevet,int _poisonDamage,int _show)
	{
		yield return StartCoroutine(enemyAction_BeforeAtk(_hpRevet,_poisonDamage));//HP損失到底
		// Same call as the fairy attack below, but both flags are false.
		yield return StartCoroutine(enemyAction_Atk(_show,false,false));
		enemyPhaseEnd();
	}
	
	IEnumerator playerActionTo_eAtk_Fairy_eBang(int _hpRevet,int _poisonDamage,int _show, int[] _atkState,int _damage ,float[] _anomaly)
	{
		yield return StartCoroutine(enemyAction_BeforeAtk(_hpRevet,_poisonDamage));//HP損失到底
		bool _bool;
		bool _bang;
		int _suck;
		// Layout of _atkState: [0] is the hit flag, [1] is the bang flag, [2] is the HP drained.
		// For example, {1,0,5} plays a hit with no bang, deals _damage, then heals the enemy by 5,
		// and the anomaly step is skipped.
		_bool = _atkState[0] == 1;
		_bang = _atkState[1] == 1;
		_suck = _atkState[2];
		
		yield return StartCoroutine(enemyAction_Atk(_show,true,_bool));
		if(_bang)
		{
			yield return StartCoroutine(Add_BattleGUIMessage(BattleString.GetString("eBang"),0));
		}
		
		// Not awaited, so the drain message overlaps the damage animation.
		if(_suck >0) StartCoroutine(Add_BattleGUIMessage(BattleString.GetString("eHpSuck"),4));
		//HP_聚集
		yield return StartCoroutine(hpDamage(_damage,0));
		
		// Drain and anomaly exclude each other here: a positive drain skips enemyAnomalyAtk.
		if(_suck >0)
		{
			yield return StartCoroutine(HpRevertEffect(_suck,4,0));
			mBattleContorl.enemyScript.SetEnemyHp_Add(_suck);	//增加HP。
			yield return StartCoroutine(Add_BattleGUIMessage_Green(_suck.ToString(),4));
			
		}else{
			
			yield return StartCoroutine(enemyAnomalyAtk(_anomaly));
		}
		enemyPhaseEnd();
	}
	
	IEnumerator playerActionTo_Twins_eAtk(int _hpRevet,int _poisonDamage,int _show,int[] _atkState,int _damage,int _damage2 ,float[] _anomaly)
	{
		yield return StartCoroutine(enemyAction_BeforeAtk(_hpRevet,_poisonDamage));//HP損失到底
		bool _bool;
		bool _bang;
		int _suck;
		int _suck2;
		// The twin layout adds [3] for the second drain, so _atkState needs at least four entries.
		// The anomaly runs whatever the drain values are.
		_bool = _atkState[0] == 1;
		_bang = _atkState[1] == 1;
		_suck = _atkState[2];
		_suck2 = _atkState[3];
		yield return StartCoroutine(Add_BattleGUIMessage(BattleString.GetString("eDoubleAttack"),4));
		yield return StartCoroutine(enemyAction_Atk_Twins(_show,_bool));
		if(_bang)
		{
			yield return StartCoroutine(Add_BattleGUIMessage(BattleString.GetString("eBang"),0));
		}
		
		if(_suck >0||_suck2>0) StartCoroutine(Add_BattleGUIMessage(BattleString.GetString("eHpSuck"),4));
		//HP_聚集
		yield return StartCoroutine(hpDamage_Twins(_damage,_damage2));
		yield return StartCoroutine(hpRevertEffect_Twins(_suck,_suck2));
		yield return StartCoroutine(enemyAnomalyAtk(_anomaly));
		enemyPhaseEnd();
	}
	
	IEnumerator playerActionTo_eAtk_Catch()
	{
		enemyTurnStart();
		yield return new WaitForSeconds(0.5f);
		// Same outcome as playerActionTo_Catch, but it waits 0.5 seconds after enemyTurnStart and
		// does not call enemyAction_BeforeAtk.
		if(mBattleContorl.CatchFairyCheck())
			yield return StartCoroutine(catchEnemyFairy());
		else
			yield return StartCoroutine(enemyDisappear());
		enemyPhaseEnd();
	}
	
	IEnumerator playerActionTo_eXmas(int _hpRevet,int _poisonDamage,XmasType _code)
	{
		yield return StartCoroutine(enemyAction_BeforeAtk(_hpRevet,_poisonDamage));//HP損失到底
		// A value not listed here plays nothing, but the phase still ends.
		switch(_code)
		{
		case XmasType.Xmas:yield return StartCoroutine(eXmas());
			break;
		case XmasType.MerryChristmas:yield return StartCoroutine(eMerryChristmas());
			break;
		case XmasType.JingleBells:yield return StartCoroutine(eJingleBells());
			break;
		}		
		enemyPhaseEnd();
		
				
	}
	
	/// <summary>
	/// Marks the fairy slots whose ID is positive for the particle effect. After the flash, it adds
	/// the player's maximum HP, sets fairy MP to zero and shows the healed amount in green.
	/// </summary>
	IEnumerator eacti_eXmas()
	{
		yield return StartCoroutine(Add_BattleGUIMessage("聖誕快樂!",4));
		yield return StartCoroutine(enemyMoveIn());
		bool [] _fairystate = new bool [3];
		// fairy_ID must have at least three entries.
		for(int i=0;i<3;i++)
			if(fairy_ID[i]>0) _fairystate[i] = true;
		BattleParticleManager.EnemyXmas_Xmas(_fairystate);
		yield return new WaitForSeconds(0.5f);
		yield return StartCoroutine(flash(0));//閃光
		int maxHp = mBattleContorl.playerScript.GetPlayer_HpMax();
		mBattleContorl.playerScript.SetPlayerHp_Add(maxHp);
		mBattleContorl.playerScript.setFairyMp_Zero();
		yield return StartCoroutine(Add_BattleGUIMessage_Green(maxHp.ToString(),0));
		
	}
	
}
