/*
 * Plays the player's side of a battle turn as coroutines. Each player action sits between
 * playerTurnStart and playerPhaseEnd, and each step is awaited in order, so its effects and
 * messages finish before the phase ends. Most actions first run fairyCombine on the motion, then
 * an attack animation and a follow-up such as HP damage, healing, a buff or a status anomaly.
 * poisonDamage runs the upkeep between turns: fairy MP regain, poison damage and anomaly
 * countdowns. It then sets the "revertDisplayFinish" flag on the battle control.
 */
using UnityEngine;
using System.Collections;

public partial class BattleGUI_Controller : MonoBehaviour {

	/// <summary>
	/// Builds the text with createGUI_Text and attaches a shadow through textureData. It returns
	/// the text object itself, because the result of addGUI_Text_Shadow is discarded.
	/// </summary>
	GameObject createGUI_Text_WithShadow (string _name, guiLayer _renderQueueLayer, Vector2 _position, string _string, TextAnchor _anchor, int _fontSize, Color _fontColor, int cameraMaskLayer) {
		GameObject t_GameObject = createGUI_Text (_name, _renderQueueLayer, _position, _string, _anchor, _fontSize, _fontColor, cameraMaskLayer);
		addGUI_Text_Shadow (t_GameObject);
		return t_GameObject;
  }
  
  GameObject addGUI_Text_Shadow (GameObject _source) => textureData.AddTextShadow(_source);

  /// <summary>
  /// Fills fairy_Position with one screen offset per fairy slot, indexed 0 to 2 like fairy_ID.
  /// </summary>
  public void Main () {
		fairy_Position = new Vector2[] {
			new Vector2 (-147f, 45f),
			new Vector2 (-5f, -147f),
			new Vector2 (-374f, -31f)
		};
  }
  
  System.Collections.IEnumerator poisonDamage(int[] _mp, int _poisonDamage, bool _pRevert, bool _eRevert, bool _bossRemoveStone) {
		
		// A slot is flagged only when a fairy is present (ID above 0) and its MP change is
		// nonzero. For example, with all three fairies present, _mp = {5, 0, 3} gives _revert =
		// {true, false, true} and _string = {"5", "", "3"}.
		bool[] _revert = new bool[3] {false, false, false};
		string[] _string = new string[3] {string.Empty, string.Empty, string.Empty};
		for (int i = 0; i < 3; i++) {
			if (fairy_ID[i] > 0 && _mp[i] != 0) {
				_revert[i] = true;
				_string[i] = _mp[i].ToString();
			}
		}

		FairyMpRevertEffect(_revert);
		// The new MP values are applied to the player script after the regain effect starts.
		mBattleContorl.playerScript.SetFairyMp_Revert();
		
		bool t_revert = false;
		for (int i = 0; i < 3; i++) {
			if (_revert[i] == true) {
				// These green messages are started but not awaited, so they play alongside the
				// poison effect below. Slot i shows at message position i+1, because position 0 is
				// the player's and 4 is the enemy's.
				StartCoroutine_Auto(Add_BattleGUIMessage_Green(_string[i], (i+1)));
				t_revert = true;
			}
		}
    
    // The poison effect is awaited before the anomaly counters tick, so the countdown comes after
    // the damage is shown.
    yield return StartCoroutine_Auto (poisonEffect (_poisonDamage, 0));
    
			mBattleContorl.playerScript.AnomalyCountDown();
			mBattleContorl.enemyScript.AnomalyCountDown();

      // Passing 0 clears the boss's stone state.
      if (_bossRemoveStone) mBattleContorl.enemyScript.SetEnemy_Stone(0);
          
      // Both messages start together, so a single upward-message wait covers one or both of them.
      if (_pRevert || _eRevert) {
        if (_pRevert == true) StartCoroutine_Auto(Add_BattleGUIMessage (BattleString.GetString("pReAnomaly"),0));
        if (_eRevert == true) StartCoroutine_Auto(Add_BattleGUIMessage (BattleString.GetString("pReAnomaly"),4));
        
        yield return new WaitForSeconds (PlayTime_MessageUpwords);
      }
    
		// This flag is set on every path, and only after any messages have had time to show.
		mBattleContorl.SetBoolean("revertDisplayFinish", true);

    
  }
  
  
  
  
  /////////////////////////////////////////////////////////////////////////////////////////
  ///  Player Select  ///
  /////////////////////////////////////////////////////////////////////////////////////////
	
	
	IEnumerator playerGuardAction () {
    // Guarding skips the fairy combine and only shows the "pass" message.
    playerTurnStart();
		
		yield return StartCoroutine_Auto (Add_BattleGUIMessage (BattleString.GetString("pass"), 0));

    playerPhaseEnd();
	}
	
	
	IEnumerator playerEscapeAction () {
    playerTurnStart();
		
		// This routine always plays the failed-escape sequence at position 0.
		yield return StartCoroutine_Auto (escapeFail(0));    

    playerPhaseEnd();
	}
	

	
	IEnumerator playerFairyCombine (pMotion _motion) {
    playerTurnStart();
    
    yield return StartCoroutine_Auto (fairyCombine(_motion));
    // The attack runs with both flags false here, and no HP damage follows.
    yield return StartCoroutine_Auto (playerAction_Atk (_motion.show, false, false));
    
    playerPhaseEnd();
	}

	IEnumerator playerHpDamage (pMotion _motion, bool _critical, int _damage) {
		
    playerTurnStart();
    
    yield return StartCoroutine_Auto (fairyCombine(_motion));
		// The hit flag is true and the critical result is passed on. The damage then lands at
		// position 4.
		yield return StartCoroutine_Auto (playerAction_Atk (_motion.show, true, _critical));
		yield return StartCoroutine_Auto (hpDamage (_damage, 4));    
    
    playerPhaseEnd();
	}




	IEnumerator playerHpRevert (pMotion _motion, int _hpRevet) {
    playerTurnStart();
    
    yield return StartCoroutine_Auto (fairyCombine(_motion));
		// Healing happens only for a positive amount. The effect plays first, then the HP is
		// added, then the green number is shown.
		if (_hpRevet > 0) {
			yield return StartCoroutine_Auto (HpRevertEffect (_hpRevet, 0, _motion.show));
			
			mBattleContorl.playerScript.SetPlayerHp_Add (_hpRevet);
			yield return StartCoroutine_Auto (Add_BattleGUIMessage_Green (_hpRevet.ToString(), 0));
		}
    
    playerPhaseEnd();
	}
	
	IEnumerator playerAnoRemove (pMotion _motion) {
    playerTurnStart();
    
    yield return StartCoroutine_Auto (fairyCombine(_motion));
		yield return StartCoroutine_Auto (playerAnomaly_Remove (_motion));

    playerPhaseEnd();
	}
	
	IEnumerator playerAtkUp (pMotion _motion) {
    playerTurnStart();
    
    yield return StartCoroutine_Auto (fairyCombine(_motion));
		yield return StartCoroutine_Auto (playerAtk_Up (_motion));

    playerPhaseEnd();
	}
	
	IEnumerator playerDefUp (pMotion _motion) {
    playerTurnStart();
    
    yield return StartCoroutine_Auto (fairyCombine(_motion));
		yield return StartCoroutine_Auto (playerDef_Up (_motion));   
    
    playerPhaseEnd();
	}
	
	IEnumerator playerCriUp (pMotion _motion) {
    playerTurnStart();
    
    yield return StartCoroutine_Auto (fairyCombine(_motion));
		yield return StartCoroutine_Auto (playerCri_Up (_motion));
    
    playerPhaseEnd();
	}
	
	IEnumerator playerAtkAnomaly (pMotion _motion) {

    playerTurnStart();
		
    yield return StartCoroutine_Auto (fairyCombine(_motion));
		yield return StartCoroutine_Auto (playerAction_Atk (_motion.show, false, false));

    playerPhaseEnd();
	}
	
	IEnumerator playerStoneActivate (pMotion _motion) {
    playerTurnStart();
		
		// The motion's effect value is read here and passed on to the stone anomaly.
		float t_effect = _motion.actionEffect;
		
    yield return StartCoroutine_Auto (fairyCombine(_motion));
		yield return StartCoroutine_Auto (playerAction_Atk (_motion.show, true, false));
		
		yield return StartCoroutine_Auto (playerAnomaly_Stone (t_effect));
    
    playerPhaseEnd();
	}
	
	IEnumerator playerPoisonActivate (pMotion _motion) {
    playerTurnStart();
		
		float t_effect = _motion.actionEffect;
		float t_poison = 0;
		combine t_combine = _motion.combine_Type;
		// Poison strength follows the size of the combine: single uses the S damage, double the M
		// damage and triple the L damage. Any other combine type leaves the poison at 0.
		if (t_combine==combine.Single_1 || t_combine==combine.Single_2 || t_combine==combine.Single_3) t_poison = BattleVariables.e_PoisonDamage_S;
		else if (t_combine==combine.Double_1 || t_combine==combine.Double_2 || t_combine==combine.Double_3) t_poison = BattleVariables.e_PoisonDamage_M;
		else if (t_combine==combine.Triple) t_poison = BattleVariables.e_PoisonDamage_L;
		
    yield return StartCoroutine_Auto (fairyCombine(_motion));
		yield return StartCoroutine_Auto (playerAction_Atk (_motion.show, true, false));
		
		yield return StartCoroutine_Auto (playerAnomaly_Poison (t_effect, t_poison));
    
	  playerPhaseEnd();
	}
	
	IEnumerator playerBlindActivate (pMotion _motion) {
    playerTurnStart();
		
		float t_effect = _motion.actionEffect;
		
    yield return StartCoroutine_Auto (fairyCombine(_motion));
		yield return StartCoroutine_Auto (playerAction_Atk (_motion.show, true, false));
		
		yield return StartCoroutine_Auto (playerAnomaly_Blindness (t_effect));
    
    playerPhaseEnd();
	}
	
	
	/// <summary>
	/// This is the same sequence as playerHpDamage, except the hit is never critical.
	/// </summary>
	IEnumerator playerPillarOpen (pMotion _motion, int _damage) {
    
    playerTurnStart();
    
    yield return StartCoroutine_Auto (fairyCombine(_motion));
    yield return StartCoroutine_Auto (playerAction_Atk (_motion.show, true, false));
    yield return StartCoroutine_Auto (hpDamage (_damage, 4));
    
    playerPhaseEnd();
	}
}
