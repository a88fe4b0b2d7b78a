/*
 * Settles the end of a battle. ExecuteDropCheck rolls the enemy's drop through a DropSystem and,
 * for a fairy code, looks up that fairy's rarity and attack element. ExecuteFinishStep then picks
 * win, lose or escape from the two HP values and starts the GUI finish screen with scaled gold and
 * experience. Start must run first, since it finds the BattleController and adds the DropSystem,
 * and battleFinishCheckEnd marks the finish step as done for polling.
 */
using UnityEngine;

[System.Serializable]
public partial class BattleFinish : MonoBehaviour {

	//parameter-------------------------------
	public BattleController mBattleContorl;
	public DropSystem dropRate;
	public string dropNr = "";
	public int fairyRate = 0;
	public elements fairyAtkElement = elements.t;
	public bool battleFinishCheckEnd = false;
	//----------------------------------------
	
	//method----------------------------------
	public virtual void Start()
	{
		mBattleContorl = GameObject.Find("BattleSystem").GetComponent("BattleController") as BattleController;
		dropRate = gameObject.AddComponent(typeof(DropSystem)) as DropSystem;
		Reset();
	}//--
	public virtual void Reset()
	{
		dropNr = "";
		fairyRate = 0;
		fairyAtkElement = elements.t;
		battleFinishCheckEnd = false;
	}//--
	public virtual void ExecuteDropCheck()
	{
		// Clearing first means a battle without a fairy drop never reports the previous battle's
		// fairy rate or element.
		Reset();
		try
		{
			string dropData = "";
			try
			{
				// If this lookup throws, dropData stays empty; an empty string splits into no
				// entries, so DropSystem returns no drop.
				dropData = GlobalVariable.dropItemDatabase[mBattleContorl.enemyScript.GetEnemyDropItemIndex()].dropData;
			}
			catch(System.Exception anError)
			{
				Debug.LogWarning("@BattleFinish >> get dropItemDatabase error : "+anError);
			}
			dropNr = dropRate.ExecuteDropCheck(dropData);
		}
		catch(System.Exception anError)
		{
			Debug.LogWarning("@BattleFinish >> Get DropNr Error : "+anError);
		}
		
		//取得戰利精靈數據
		if(CatchFairyCheck()) getCatchedFairyData(int.Parse(dropNr.Substring(1)));
	}//--
	public virtual bool CatchFairyCheck() { return dropNr.Contains("f") || dropNr.Contains("F"); }//--
	public virtual elements CatchedFairyElements() { return fairyAtkElement; }//--
	public virtual void getCatchedFairyData(int _nr)
	{
		// Fairies are matched by their nr field; with no match, fairyRate and fairyAtkElement keep
		// the values Reset gave them.
		if(GlobalVariable.fairyDatabase.Length != 0)
		{
			foreach(Fairies _targetFairy in GlobalVariable.fairyDatabase)
			{
				if(_nr == _targetFairy.nr)
				{
					fairyRate = _targetFairy.getRareValue();
					fairyAtkElement = _targetFairy.atkElement;
					break;
				}
			}
		}
	}//--
	public virtual void ExecuteFinishStep()
	{
		BattleGUI_Controller _gui_Control = GameObject.Find("BattleGUIController").GetComponent("BattleGUI_Controller") as BattleGUI_Controller;
		// Enemy HP is checked first, so a battle where both sides reach 0 counts as a win; escape
		// is whatever case is left.
		if(mBattleContorl.enemyScript.GetEnemy_Hp() <= 0)
		{
			GameObject.Find("BattleAudio").GetComponent<BattleAudio_BGM_Manager>().AudioClipSelect(BattleBGMClip.battleWin);
			
			int dropGold = mBattleContorl.enemyScript.GetEnemyDropGold();
			int stealGold = mBattleContorl.playerScript.GetPlayer_Stealed_G();
			int dropExp = mBattleContorl.enemyScript.GetEnemyDropExp();
			string _dropName = getName(dropNr);
			string itemNumber = "";
			// Fairy codes become a number plus a case tag, e.g. "f12" gives "12a" and "F12" gives
			// "12b"; other drops send an empty item number.
			if(dropNr.Contains("f") || dropNr.Contains("F")) itemNumber = dropNr.Substring(1) + ((dropNr.Contains("f")) ? "a" : "b");
			float goldRate = EventVariables.GetRate("goldRate");
			float expRate = EventVariables.GetRate("expRate");
			// Only drop gold and experience are scaled: e.g. dropGold 100 at goldRate 1.5 rounds
			// to 150, and 20 stolen gold makes 170.
			StartCoroutine( _gui_Control.Battle_Finish(finishType.Win,Mathf.RoundToInt(dropGold*goldRate)+stealGold,Mathf.RoundToInt(dropExp*expRate),_dropName,itemNumber,fairyRate,fairyAtkElement) );
		}
		else if(mBattleContorl.playerScript.GetPlayer_Hp() <= 0)
		{
			// Clearing the code means GetDropNr reports no drop after a loss or an escape.
			dropNr = "";
			_gui_Control.Battle_Finish(finishType.Lose);
		}
		else
		{
			dropNr = "";
			_gui_Control.Battle_Finish(finishType.Escape);
		}
		battleFinishCheckEnd = true;
	}//--
	/// <summary>
	/// Display name of a drop code: a letter for the kind and the database number, e.g. "f12"
	/// (or "F12") is fairy 12; "a" armor, "i" item and "r" ring, the kinds of EventVariables'
	/// drop rates. No drop ("") gives "".
	/// </summary>
	public virtual string getName(string _dropNr)
	{
		if(_dropNr == "") return "";
		// Everything after the kind letter must parse as an integer or this throws; the number is
		// then used as an array index into the matching database.
		int _nr = int.Parse(_dropNr.Substring(1));
		switch(_dropNr.Substring(0,1))
		{
			case "f":
			case "F":
				return GlobalVariable.fairyDatabase[_nr].name;
			case "a":
				return GlobalVariable.armorDatabase[_nr].name;
			case "i":
				return GlobalVariable.propsDatabase[_nr].name;
			case "r":
				return GlobalVariable.ringDatabase[_nr].name;
		}
		return "";
	}//--
	public virtual bool GetBattleFinishCheckEnd() { return battleFinishCheckEnd; }//--
	public virtual string GetDropNr() { return dropNr; }//--
	//----------------------------------------
}
