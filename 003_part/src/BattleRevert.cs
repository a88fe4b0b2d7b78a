/*
 * Gathers the recovery results of a battle round and hands them to the GUI: poison damage, whether
 * any anomaly ended for player or enemy, and whether a stoned boss breaks free. Start finds the
 * two controllers and runs ExecuteRevert once; after the GUI's revert coroutine finishes, the
 * component removes itself.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class BattleRevert : MonoBehaviour {
	
	public BattleController mBattleContorl;
	public BattleGUI_Controller gui_Control;
	
	private int poison_Damage;

	public virtual void Start()
	{
		mBattleContorl = GameObject.Find("BattleSystem").GetComponent<BattleController>() as BattleController;
		gui_Control = GameObject.Find("BattleGUIController").GetComponent<BattleGUI_Controller>() as BattleGUI_Controller;
		StartCoroutine( ExecuteRevert() );
	}//--
	
	
	public virtual IEnumerator ExecuteRevert()
	{
		//----------------------------------------------------------------------------------------------------
		
		//毒傷
		if(mBattleContorl.playerScript.CehckPlayer_isPoison())
		{
			// poison_Damage is only set here, so an unpoisoned player passes the field default of
			// 0.
			poison_Damage = mBattleContorl.playerScript.GetPlayer_PoisionDamage();
		}
		//異常狀態回復
		bool[] pAnomalyRevert = mBattleContorl.playerScript.AnomalyRever();
		// Any of the first three flags set means a recovery message is shown; both arrays must
		// hold at least three entries.
		bool _hadRevertMessage_player = (pAnomalyRevert[0] || pAnomalyRevert[1] || pAnomalyRevert[2]) ? true : false;
		bool[] eAnomalyRevert = mBattleContorl.enemyScript.CehckAnomalyRever();
		bool _hadRevertMessage_enemy = (eAnomalyRevert[0] || eAnomalyRevert[1] || eAnomalyRevert[2]) ? true : false;
		bool _bossRemoveStone = false;
		if(mBattleContorl.enemyScript.CehckEnemy_isBoss() && mBattleContorl.enemyScript.CehckEnemy_isStone())
		{
			// Random.value lies in [0,1], so e.g. e_BossStoneRemove 0.3 frees the boss on about
			// 30% of checks.
			_bossRemoveStone = (Random.value < BattleVariables.e_BossStoneRemove);
			Debug.Log("boss stone "+((!_bossRemoveStone) ? "fale" : "remove"));
		}
		
		if(_bossRemoveStone) _hadRevertMessage_enemy = true;
		//----------------------------------------------------------------------------------------------------
		//設置回復訊息
		yield return StartCoroutine(
			gui_Control.SetRevertInfoAndRun(
				mBattleContorl.playerScript.GetFairy_MpRevert(),
				poison_Damage,
				_hadRevertMessage_player,
				_hadRevertMessage_enemy,
				_bossRemoveStone
			)
		);

		//----------------------------------------------------------------------------------------------------
		Destroy(this);
	}//--
	
}
