/*
 * Refreshes a TextMesh every frame from the battle data, choosing player HP, player anger or enemy
 * HP by this object's name. Any other name leaves the text unchanged. The data objects are looked
 * up once by name in Start.
 */
using UnityEngine;
using System;

[Serializable]
public class BattleGUI_TextMeshUpdate : MonoBehaviour
{
	public BattleController mBattleContorl;
	public BattleData_Player playerScript;
	public BattleData_Enemy enemyScript;

	public TextMesh text;
		
////////////////////////////////////////////////////////////////
//  FUNC
	
	public virtual void Start() {
		mBattleContorl = GameObject.Find("BattleSystem").GetComponent(typeof(BattleController)) as BattleController;
		playerScript = GameObject.Find("Data_Player").GetComponent(typeof(BattleData_Player)) as BattleData_Player;
		enemyScript = GameObject.Find("Data_Enemy").GetComponent(typeof(BattleData_Enemy)) as BattleData_Enemy;
		
		text = gameObject.GetComponent(typeof(TextMesh)) as TextMesh;
	}
	
	//================================================================
	
	public virtual void Update(){
		string tg = gameObject.name;
		if (tg == "gui_player_Hp_number"){
			text.text = playerScript.GetPlayer_DummyHpString();
		} else if (tg == "gui_player_Anger_number"){
			// Anger is shown modulo 100, the same remainder that the anger meter fills with; 230
			// shows 30.
			text.text = Mathf.Repeat(playerScript.GetPlayer_Anger(), 100).ToString();
		} else if (tg == "gui_enemy_Hp_number"){
			text.text = enemyScript.GetEnemy_HpString();
		}
	}
	
	public virtual void Main (){}
}
