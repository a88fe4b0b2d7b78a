/*
 * Battle-screen coroutines that pair a status change with its on-screen feedback: damage, healing,
 * poison, blindness, stone, critical-hit shakes and escape results. Each one updates player or
 * enemy state through mBattleContorl or buffManager and queues Add_BattleGUIMessage text,
 * particles or flashes, yielding on those coroutines so that a caller who yields on it waits for
 * the feedback. Where _type is used, 0 means the player and any other value means the enemy.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 戦闘中に表示される、UIに関する処理をまとめています
/// </summary>
public partial class BattleGUI_Controller : MonoBehaviour
{
    /// <summary>
    /// The float is truncated before the check, so 0.9 becomes 0 and nothing happens. The message
    /// finishes before the poison and its buff icon are applied.
    /// </summary>
    IEnumerator<Coroutine> Start_PoisonAnomaly(float _anomaly, float _percent){
        int _poisonValue = (int) _anomaly;
        if (_poisonValue > 0) {
            yield return StartCoroutine_Auto(Add_BattleGUIMessage(BattleString.GetString("poisonAtk_Hit"), 4));
            mBattleContorl.enemyScript.SetEnemy_Poison(_poisonValue, _percent);
            buffManager.AddBuff_Enemy(buff.Poison);
        }
    }

    /// <summary>
    /// Same truncate, check, message and apply order as Start_PoisonAnomaly, but for blindness and
    /// with no percent.
    /// </summary>
    IEnumerator<Coroutine> Start_BlindnessAnomaly(float _anomaly){
        int _blindnessValue = (int) _anomaly;
        if (_blindnessValue > 0) {
            yield return StartCoroutine_Auto(Add_BattleGUIMessage(BattleString.GetString("blindnessAtk_Hit"), 4));
            mBattleContorl.enemyScript.SetEnemy_Blindness(_blindnessValue);
            buffManager.AddBuff_Enemy(buff.Blindness);
        }
    }

    /// <summary>
    /// Two hits on the player. The first message is not awaited, so after 0.45 s the second number
    /// appears while the first is still showing. Only the second message is waited for.
    /// </summary>
    IEnumerator<YieldInstruction> Start_EX_ATK(int _damage, int _damage2){
        mBattleContorl.playerScript.SetPlayerHp_Deduct(_damage);
        StartCoroutine_Auto(Add_BattleGUIMessage(_damage.ToString(), 0, getTextColor("red")));
        yield return new WaitForSeconds(0.45f);
    
        mBattleContorl.playerScript.SetPlayerHp_Deduct(_damage2);
        yield return StartCoroutine_Auto(Add_BattleGUIMessage(_damage2.ToString(), 0, getTextColor("red")));
    }

    /// <summary>
    /// The particle gets a 0.5 s head start before the flash. The flash and the message then play
    /// one after the other.
    /// </summary>
    IEnumerator<YieldInstruction> Start_Anomaly_ParRemove(int _show){
        BattleParticleManager.PlayerAnomalyRemove(_show);
        yield return new WaitForSeconds(0.5f);

        yield return StartCoroutine_Auto(flash(0));    
        yield return StartCoroutine_Auto(Add_BattleGUIMessage(BattleString.GetString("pReAnomaly"), 0));
    }

    /// <summary>
    /// This only plays the heal particles, the fixed removal effect 28 and the green number. It
    /// does not change the player's HP.
    /// </summary>
    IEnumerator<YieldInstruction> Start_AnomalyHpRevet(int _hpRevet){
        BattleParticleManager.PlayerHpRevert(0);
        BattleParticleManager.PlayerAnomalyRemove(28);
        yield return new WaitForSeconds(0.5f);

        yield return StartCoroutine_Auto(flash(0));    
        yield return StartCoroutine_Auto(Add_BattleGUIMessage_Green(_hpRevet.ToString(), 0));
    
    }

    /// <summary>
    /// On a critical hit against the player (_ct true, _type 0), the background, each non-null
    /// fairy and both combatants shake with 48. The target is then shaken again, with 9 for the
    /// player or 4 for the enemy.
    /// </summary>
    IEnumerator<Coroutine> GUI_AttackState(bool _ct, int _type){
        GameObject _target = _type == 0 ? gui_Player : gui_Enemy;
        
        if (_ct && _type == 0) {
            gui_Shake(gui_background, 48);
            for (int i = 0; i < gui_FairyObject.Length; i++) if(gui_FairyObject[i] != null) gui_Shake(gui_FairyObject[i], 48);
            gui_Shake(gui_Player, 48);
            gui_Shake(gui_Enemy, 48);
        }
        gui_Shake(_target, _type == 0 ? 9 : 4);
    
        if (_ct) {
            yield return StartCoroutine_Auto(Add_BattleGUIMessage(BattleString.GetString("Atk_CT"), _type));
        }
        //攻撃を受けた時にアンガ―増加
        if (_type == 0) {
            // The anger crystal display is refreshed right after the value changes, so the two
            // stay in step.
            mBattleContorl.playerScript.SetPlayerAnger_BeHit();
            AngerCrystalManager();
        }
      
    }

    IEnumerator<Coroutine> GUI_AttackMissMessageOut(int _type){
        yield return StartCoroutine_Auto(Add_BattleGUIMessage(BattleString.GetString("Atk_Miss"), _type));
    }

    /// <summary>
    /// HP is deducted before the red number appears, so the bar and the number change together.
    /// </summary>
    IEnumerator<Coroutine> GUI_AttackMessageOut(int _damage, int _type){
        if (_type == 0) mBattleContorl.playerScript.SetPlayerHp_Deduct(_damage);
        else mBattleContorl.enemyScript.SetEnemyHp_Deduct(_damage);

        yield return StartCoroutine_Auto(Add_BattleGUIMessage(_damage.ToString(), _type, getTextColor("red")));
    }

    /// <summary>
    /// Plays only particles and a flash, and only when _hpRevet is positive. No HP is changed here.
    /// </summary>
    IEnumerator<YieldInstruction> GUI_AttackStateOut(int _hpRevet, int _type, int _show){
        if (_hpRevet > 0){
            if (_type == 0) BattleParticleManager.PlayerHpRevert(_show);
            else BattleParticleManager.EnemyHpRevert(_show);
            yield return new WaitForSeconds(0.5f);
            yield return StartCoroutine_Auto(flash( _type));
        }
    }

    /// <summary>
    /// Skipped when the damage is zero. The purple text sets poison ticks apart from red hit
    /// damage.
    /// </summary>
    IEnumerator<Coroutine> Start_PoisonDamage(int _poisonDamage, int _type){
        if (_poisonDamage != 0){
            if(_type == 0){
                BattleParticleManager.PlayerPoison();
                mBattleContorl.playerScript.SetPlayerHp_Deduct(_poisonDamage);
            }else{
                BattleParticleManager.EnemyPoison();
                mBattleContorl.enemyScript.SetEnemyHp_Deduct(_poisonDamage);
            }
            yield return StartCoroutine_Auto(Add_BattleGUIMessage(_poisonDamage.ToString(), _type, getTextColor("purple")));
        }
    }

    /// <summary>
    /// The 0.2 s pause lets the shake begin before the failure message appears.
    /// </summary>
    IEnumerator<YieldInstruction> GUI_EscapeFailed(int _type){
        gui_Shake(_type == 0 ? gui_Player : gui_Enemy, 3);
        yield return new WaitForSeconds(0.2f);
    
        yield return StartCoroutine_Auto(Add_BattleGUIMessage(BattleString.GetString("EscapeFail"), _type));
    }

    /// <summary>
    /// Each nonzero value heals the enemy separately. The first message is not awaited, and the 0.3
    /// s stagger keeps the second green number from landing on top of it.
    /// </summary>
    IEnumerator<YieldInstruction> GUI_ActionAffectAnger(int _hpRevet, int _hpRevet2){
        if (_hpRevet != 0){
            BattleParticleManager.EnemyHpRevert(0);
            mBattleContorl.enemyScript.SetEnemyHp_Add(_hpRevet);
            StartCoroutine_Auto(Add_BattleGUIMessage_Green(_hpRevet.ToString(), 4));
            yield return new WaitForSeconds(0.3f);
        }
        if (_hpRevet2 != 0){
            BattleParticleManager.EnemyHpRevert(0);
            mBattleContorl.enemyScript.SetEnemyHp_Add(_hpRevet2);
            yield return StartCoroutine_Auto(Add_BattleGUIMessage_Green(_hpRevet2.ToString(), 4));
        }     
    }

    /// <summary>
    /// The array is read by position: 0 is stone, 1 is poison and 2 is blindness, so it must hold
    /// at least three entries. Each positive value waits for its message before its state and buff
    /// are set. For example, {0, 2.5, 1} applies poison 2 and then blindness 1.
    /// </summary>
    IEnumerator<Coroutine> Start_TakeStoneDamage(float[] _anomaly){
        int _stoneValue = (int) _anomaly[0];
        int _poisonValue = (int) _anomaly[1];
        int _blindnessValue = (int) _anomaly[2];

        if (_stoneValue > 0){
            yield return StartCoroutine_Auto(Add_BattleGUIMessage(BattleString.GetString("stoneAtk_Hit"), 0));
            mBattleContorl.playerScript.SetPlayer_StoneState(_stoneValue);
            buffManager.AddBuff_Player(buff.Stone);
        }
        if (_poisonValue > 0){
            yield return StartCoroutine_Auto(Add_BattleGUIMessage(BattleString.GetString("poisonAtk_Hit"), 0));
            mBattleContorl.playerScript.SetPlayer_PoisonState(_poisonValue);
            buffManager.AddBuff_Player(buff.Poison);
        }
        if (_blindnessValue > 0){
            yield return StartCoroutine_Auto(Add_BattleGUIMessage(BattleString.GetString("blindnessAtk_Hit"), 0));
            mBattleContorl.playerScript.SetPlayer_BlindnessState(_blindnessValue);
            buffManager.AddBuff_Player(buff.Blindness);
        }
    }

    /// <summary>
    /// The disappear effect and the message run together. The enemy is marked escaped only after
    /// PlayTime_MessageUpwords seconds, once the message has had time to play.
    /// </summary>
    IEnumerator<WaitForSeconds> GUI_EscapeSuccessed(){
        StartCoroutine_Auto(enemyDisappear());
        StartCoroutine_Auto(Add_BattleGUIMessage(BattleString.GetString("EscapeSuccess"), 4));
        yield return new WaitForSeconds(PlayTime_MessageUpwords);
        
        mBattleContorl.enemyScript.SetEnemy_Escaped();
    }

    /// <summary>
    /// The body is identical to GUI_EscapeSuccessed, so it also ends by calling SetEnemy_Escaped.
    /// </summary>
    IEnumerator<WaitForSeconds> GUI_EnemyEscapeSuccessed(){
        StartCoroutine_Auto(enemyDisappear());
        StartCoroutine_Auto(Add_BattleGUIMessage(BattleString.GetString("EscapeSuccess"), 4));
        yield return new WaitForSeconds(PlayTime_MessageUpwords);
        
        mBattleContorl.enemyScript.SetEnemy_Escaped();
    }
}
