/*
 * Keeps a buff icon's turn counter in step with the battle data each frame. Update chooses a
 * player or enemy turn getter by the object's name, writes the value into the TextMesh, and the
 * first time the value reads 0 it sends the matching Remove message to BattleGUI_BuffManager.
 * Start has to find the objects named BattleGUIController, Data_Player and Data_Enemy before
 * Update runs.
 */
using UnityEngine;
using System;


[Serializable]
public class BattleGUI_BuffTextMeshUpdate : MonoBehaviour
{
	public BattleData_Player playerScript;
	public BattleData_Enemy enemyScript;

	public BattleGUI_BuffManager buffManager;
	
	public TextMesh tMesh;

	/// <summary>
	/// 버프 갱신에서 1턴 이상 동작하지 않게 하기 위해
	/// </summary>
	public bool oneTime = false;

	public BattleGUI_BuffTextMeshUpdate()
	{
	}
	
	public virtual void Start()
	{
		buffManager = GameObject.Find ("BattleGUIController").GetComponent<BattleGUI_BuffManager> ();
		playerScript = GameObject.Find ("Data_Player").GetComponent<BattleData_Player> ();
		enemyScript = GameObject.Find ("Data_Enemy").GetComponent<BattleData_Enemy> ();
		tMesh = gameObject.GetComponent<TextMesh> ();

	}
	
	public virtual void Update()
	{
		// For a name not listed in the switch, the text stays unchanged.
		string _name = gameObject.name;
		switch (_name) {
			case "gui_pBuff_Stone":
				tMesh.text = playerScript.GetPlayerAnomalyTurns_Stone().ToString();
			// The check compares text, so only an exact "0" triggers it. oneTime stops the message
			// from being sent again on later frames.
			if(tMesh.text == "0" && oneTime == false)
			{
				oneTime = true;
				buffManager.SendMessage("RemoveBuff_Player", new buff[] {buff.pBuff_Stone});
			}
				break;
			case "gui_pBuff_Poison":
				tMesh.text = playerScript.GetPlayerAnomalyTurns_Poison().ToString();
				if(tMesh.text == "0" && oneTime == false)
				{
					oneTime = true;
					buffManager.SendMessage("RemoveBuff_Player", new buff[] {buff.pBuff_Poison});
				}
				break;
			case "gui_pBuff_Blindness":
				tMesh.text = playerScript.GetPlayerAnomalyTurns_Blindness().ToString();
				if(tMesh.text == "0" && oneTime == false)
				{
					oneTime = true;
					buffManager.SendMessage("RemoveBuff_Player", new buff[] {buff.pBuff_Blindness});
				}
				break;

			// Enemy counters send RemoveBuff_Enemy, and each message carries a one-element array.
			case "gui_eBuff_Stone":
				tMesh.text = enemyScript.GetEnemyAnomalyTurns_Stone().ToString();
				if(tMesh.text == "0" && oneTime == false)
				{
					oneTime = true;
					buffManager.SendMessage("RemoveBuff_Enemy", new buff[] {buff.eBuff_Stone});
				}
				break;
			case "gui_eBuff_Poison":
				tMesh.text = enemyScript.GetEnemyAnomalyTurns_Poison().ToString();
				if(tMesh.text == "0" && oneTime == false)
				{
					oneTime = true;
					buffManager.SendMessage("RemoveBuff_Enemy", new buff[] {buff.eBuff_Poison});
				}
				break;
			case "gui_eBuff_Blindness":
				tMesh.text = enemyScript.GetEnemyAnomalyTurns_Blindness().ToString();
				if(tMesh.text == "0" && oneTime == false)
				{
					oneTime = true;
					buffManager.SendMessage("RemoveBuff_Enemy", new buff[] {buff.eBuff_Blindness});
				}
				break;
		}
	}
	
	public virtual void Main()
	{
	}
	
}
