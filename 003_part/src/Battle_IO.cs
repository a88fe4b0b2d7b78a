/*
 * Carries data into and out of a battle. SetBattleInfo stores new copies of the player, enemy and
 * bag, applies mode flags, loads the BattleSystem scene additively and reads stored parameters
 * through StartInitial. The battle hands results back with UpdatePlayerInfo, which raises
 * set_Output for UpdateOK, and Reset clears that output state for the next run.
 */
using UnityEngine;

[System.Serializable]
public class Battle_IO : MonoBehaviour {
	
	//將戰鬥中使用的數據寫入BattleVar並演算後由Battle_IO輸出
	
	//Parameters---------------------------------------------------
	public bool set_Output;
	public bool get_item;//戰鬥完回傳道具.
	public CharacterData player = new CharacterData();
	public EnemyData enemy = new EnemyData();
	public props[] bag;
	public string itemNr = "";
	public int map_Index;
	public bool noAngerMode;//戰鬥無憤怒條.
	public bool tutorialMode;//教學模式.
	
	//method-------------------------------------------------------
	
	public virtual void Awake() {
		// The object gets a fixed name however it was created.
		name = "Battle_IO";
	}//--
	public virtual void StartInitial()
	{
		//----------------------------------------------------------------
		BattleVariables.UpdateBattleParameter(
			base64ToUnicode(PlayerPrefs.GetString("YgBhAHQAdABsAGUATQBlAHQAYQA="))
		);
		// Like the battle parameters above, the event data is kept in PlayerPrefs as Base64 of
		// UTF-16 text and decoded before use.
		EventVariables.NewEventInfo(
			base64ToUnicode(PlayerPrefs.GetString("ZQB2AGUAbgB0AFIAYQB0AGUATQBlAHQAYQA="))
		);
		// The mere presence of this key turns on no-anger mode; nothing in this class turns the
		// flag off again.
		if(PlayerPrefs.HasKey("noAngerMode")) noAngerMode = true;
		DeathPenaltyVariables.GetDeathInfo( PlayerPrefs.GetString("deathPenaltyMeta") );
	}//--
	public virtual void SetBattleInfo(CharacterData _player, EnemyData _enemy, props[] _bag, int _map, string _otherCommand)
	{
		// New objects are built from the inputs rather than keeping the caller's references.
		player = new CharacterData(_player);
		enemy = new EnemyData(_enemy);
		bag = BackpackCopy(_bag);
		map_Index = _map;
		//--
		switch(_otherCommand)
		{
			case "tutorial":
				noAngerMode = true;
				tutorialMode = true;
				break;
			case "noAnger":
				noAngerMode = true;
				break;
		}
		// The additive load finishes in a later frame, so StartInitial's parameters are set before
		// objects in the loaded scene start.
		Application.LoadLevelAdditive("BattleSystem");
		StartInitial();
	}//--

	public virtual void UpdatePlayerInfo(CharacterData _player, props[] _bag, string _itemNr)
	{
		player = new CharacterData(_player);
		bag = BackpackCopy(_bag);
		itemNr = _itemNr;
		set_Output = true;
	}//--
	public virtual bool UpdateOK() { return set_Output; }//--
	//--
	public virtual bool GetBattleInfo_AngerMode() { return noAngerMode; }//--
	public virtual CharacterData GetBattleInfo_Player() { return player; }//--
	public virtual EnemyData GetBattleInfo_Enemy() { return enemy; }//--
	/// <summary>
	/// Each call returns a fresh copy, so callers can't alter the stored bag through it.
	/// </summary>
	public virtual props[] GetBackpack() { return BackpackCopy(bag); }//--
	public virtual string GetItemNumber() { return itemNr; }//--
	//--
	public virtual bool IsModeTutorial() { return tutorialMode; }//--
	public virtual void Reset() {
		set_Output = false;
		get_item = false;
		itemNr = "";
	}//--
	public virtual props[] BackpackCopy(props[] _sourceBag)
	{
		// A null bag is passed through as null.
		if(_sourceBag == null) return null;
		props[] _copyBag = new props[_sourceBag.Length];
		for(int i=0; i<_copyBag.Length; i++) _copyBag[i] = new props(_sourceBag[i]);//一個個複製.
		return _copyBag;
	}//--
	public virtual string base64ToUnicode(string data)
	{
		string re_str = null;
		// FromBase64String throws on text that is not valid Base64; Encoding.Unicode reads the
		// bytes as UTF-16 little-endian.
		re_str = System.Text.Encoding.Unicode.GetString(System.Convert.FromBase64String(data));
		return re_str;
	}//--
	
	//=====================================================================================
	public virtual void DevelopTest(string _command)
	{
		// Reruns setup with the current data, map index 1 and the given mode command.
		SetBattleInfo(player, enemy, bag, 1, _command);
	}//--
	
}
