/*
 * Holds the player's character, three fairy slots and bag for one battle, and applies HP, anger,
 * MP, status, reward and resurrection changes to them. ExecuteDataLoading copies character and bag
 * data from the Battle_IO object, then resets Battle_IO. It also asks the BattleAttack_Player
 * component on the same object to gather fairy combinations, and overwrites the constructor's
 * default costs and rates with BattleVariables values. Loading also snapshots HP and fairy MP into
 * dummyHp and dummyMp, which several setters resync afterward. Attack commands act as bit masks
 * over the three fairy slots, and SetFairyMp_Atk and SetPlayerAnger_Atk charge MP and anger from
 * the same command value.
 */
using UnityEngine;
using UnityScript.Lang;
using System.Collections.Generic;

[System.Serializable]
public class BattleData_Player: MonoBehaviour 
{ 
	public CharacterData  mPlayer ;
	/// <summary>
	/// Filled at loading from Battle_IO's bag; Resurrect and CheckResurrectItem work on this array.
	/// </summary>
	public props[]  mBag ;
	
	Battle_IO b_IO ;
	
	/// <summary>
	/// The constructor sets these defaults, and ExecuteDataLoading replaces each one with the
	/// matching BattleVariables value.
	/// </summary>
	int _mpRevert ;
	int _costTwins ;
	int _costTriplets ;
	int _angerAdd ;
	int _angerCost_Twins ;
	int _angerCost_Triplets ;
	float _poisonDamagePercent ;
	
	bool  executed ;
	bool  executeFinish ;
	
	/// <summary>
	/// When true, every anger setter here returns early, so anger never changes through this class.
	/// </summary>
	public bool  noAngerMode ;
	
	/// <summary>
	/// Taken at loading and refreshed by the update methods. SetFairy_DummyMp_Add changes dummyMp
	/// alone, so it can differ from real MP until UpdateFairy_DummyMp replaces the array.
	/// </summary>
	public int  dummyHp ;
	public int[] dummyMp ;
	/// <summary>
	/// Holds each fairy's experience from before the last Set_Exp_and_Gold, for Check_isNewSkill to
	/// compare; slots with id 0 keep their earlier values.
	/// </summary>
	int[] dummyOlgExp;
	
	/// <summary>
	/// Each amount recorded by SetStealed_G is stored here, and GetPlayer_Stealed_G sums them.
	/// </summary>
	public List<int> tempSteal_G ;

	public BattleData_Player ()
	{
		mPlayer = new CharacterData();
		_mpRevert = 5;
		_costTwins = 10;
		_costTriplets = 15;
		_angerAdd = 10;
		_angerCost_Twins = 100;
		_angerCost_Triplets = 200;
		_poisonDamagePercent = 0.05f;
		dummyOlgExp = new int[3];
		tempSteal_G = new List<int>();
	}

	public virtual void  Awake ()
	{
		gameObject.name = "Data_Player" ;
		
		b_IO = GameObject.Find("Battle_IO").GetComponent<Battle_IO>() ;
	}

	public virtual void  Reset ()
	{
		executed = false ;
		executeFinish = false ;
	}

	public virtual bool  UnExecuted ()
	{
		return !executed ;
	}

	public virtual bool  ExecuteFinish ()
	{
		return executeFinish ;
	}

	public virtual void  ExecuteDataLoading ()
	{
		executed = true ;
		
		mPlayer = new CharacterData( b_IO.GetBattleInfo_Player() ) ;
		
		mBag = b_IO.BackpackCopy(b_IO.bag) ;
		
		b_IO.Reset() ;
		
		// Needs a BattleAttack_Player component on the same GameObject, and runs after mPlayer has
		// been loaded.
		gameObject.GetComponent<BattleAttack_Player>().GetAllFairyCombination() ;
		
		//init Variables
        
        _mpRevert = BattleVariables.f_MpRevert;
		
		
		_costTwins = BattleVariables.f_MpCost_Twins;
		_costTriplets = BattleVariables.f_MpCost_Triplets;
		
		_angerAdd = BattleVariables.p_BeHitAngerAdd;
		_angerCost_Twins = BattleVariables.p_ComboAngerCost_Twins;
		_angerCost_Triplets = BattleVariables.p_ComboAngerCost_Triplets;
		_poisonDamagePercent = BattleVariables.p_PoisonDamage;
		
		BattleString.SetPlayerName(mPlayer.name);
		
		noAngerMode  = (GameObject.Find("Battle_IO").GetComponent<Battle_IO>().GetBattleInfo_AngerMode());
		
		// The snapshots are taken last so they reflect the loaded data, and executeFinish is set
		// only after them.
		dummyHp = GetPlayer_Hp();
		dummyMp = GetFairy_Mp();
		
		executeFinish = true ;
	}

//	====================================================================
	//PLAYER 概述取得 取得玩家資訊(成員各自用)--

	public virtual CharacterData  GetPlayer ()
	{	
		return mPlayer ;
	}
	
	public virtual int  GetPlayer_Sex ()
	{
		return (int)mPlayer.sex ;
	}
	
	public virtual int  GetPlayer_Lv ()
	{
		return mPlayer.level ;
	}

	public virtual int  GetPlayer_ExpCountDown ()
	{	
		if (mPlayer.level < mPlayer.levelMax)
		{
			// Returns the experience still needed, clamped to 0..nextLevelExp; at or above
			// levelMax, 99999999 is returned instead.
			return  Mathf.Clamp(mPlayer.nextLevelExp - mPlayer.totalExp,0,mPlayer.nextLevelExp) ;
		}
		else
		{
			return 99999999 ;
		}
	}

	public virtual float  GetPlayer_ExpPercent ()
	{
		// Gives progress within the current level from experienceTable: with entries 100 and 250
		// and a total of 175, the result is 0.5, and at max level it is 1. It reads index level+1,
		// so the table needs an entry past the current level.
		return (mPlayer.level < mPlayer.levelMax ?  Mathf.InverseLerp(GlobalVariable.experienceTable[mPlayer.level], GlobalVariable.experienceTable[(mPlayer.level+1)], mPlayer.totalExp) : 1) ;
	}

	public virtual int  GetPlayer_Hp ()
	{
		return mPlayer.GetHp() ;
	}
	
	public virtual int  GetPlayer_HpMax ()
	{
	 	return mPlayer.GetHpMax();	
	}
	
	public virtual float  GetPlayer_HpPercent ()
	{
	 	return Mathf.InverseLerp(0f,mPlayer.GetHpMax(),mPlayer.GetHp()) ;
	}

	
	public virtual int  GetPlayer_Defense ()
	{
        // defense is Figure.defFull, which already holds the armor's defence.
        return Mathf.RoundToInt(mPlayer.defense);
	}

	public virtual int  GetPlayer_Anger ()
	{	
		return mPlayer.anger ;
	}
	
	public virtual int  GetPlayer_Agi ()
	{
		return mPlayer.agi ;
	}
	
	public virtual int  GetPlayer_Luck ()
	{
		return mPlayer.luck ;
	}
	
	public virtual int  GetPlayer_Money ()
	{
		return mPlayer.money ;
	}
	
	public virtual float  GetPlayer_AtkBuffRate ()
	{
		// The three sources multiply, so item 1.2, fairy 1.5 and combo 1 give 1.8, and a 0 in any
		// of them makes the rate 0.
		return (mPlayer.atkBuff_Item * mPlayer.atkBuff_Fairy * mPlayer.atkBuff_Combo);
	}
	
	public virtual float  GetPlayer_DefBuffRate ()
	{
		return (mPlayer.defBuff_Item * mPlayer.defBuff_Fairy * mPlayer.defBuff_Combo);
	}
	
	public virtual float  GetPlayer_CriBuffRate ()
	{
		return (mPlayer.criBuff_Item * mPlayer.criBuff_Fairy* mPlayer.criBuff_Combo);
	}
	
	public virtual Armor  GetPlayer_EqArmorData ()
	{
		return mPlayer.eq_Armor ;
	}

	public virtual Ring  GetPlayer_EqRingData ()
	{
		return mPlayer.eq_Ring;
	}

	public virtual int  GetPlayerAnomalyTurns_Stone ()
	{
		return mPlayer.stateStone;
	}

	public virtual int  GetPlayerAnomalyTurns_Poison ()
	{
		return mPlayer.statePoison ;
	}

	public virtual int  GetPlayerAnomalyTurns_Blindness ()
	{
		return mPlayer.stateBlindness ;
	}

	public virtual bool  CehckPlayer_isStone ()
	{
		return (mPlayer.stateStone > 0) ;
	}

	public virtual bool  CehckPlayer_isPoison ()
	{
		return (mPlayer.statePoison > 0) ;
	}

	public virtual bool  CehckPlayer_isBlindness ()
	{
		return (mPlayer.stateBlindness > 0) ;
	}

	public virtual int  GetPlayer_PoisionDamage ()
	{
		// The percent is the single value loaded from BattleVariables, so 0.05 of 300 max HP gives
		// 15.
		return Mathf.RoundToInt(mPlayer.GetHpMax() * _poisonDamagePercent) ;
	}
	
	public virtual bool[] AnomalyRever ()
	{
		// Each flag is true when that counter has exactly one turn left before AnomalyCountDown
		// clears it.
		return new bool[3]//正常狀態下 石 毒 盲
		{ 
			(mPlayer.stateStone == 1), 
			(mPlayer.statePoison == 1), 
			(mPlayer.stateBlindness == 1), 
		} ;
	}


	public virtual int  GetPlayer_Stealed_G ()
	{
		var _steal = 0 ;
		
		foreach(var _g in tempSteal_G)
		{
			_steal += _g;
		}
		
		return _steal ;
	}


//	====================================================================
	//PLAYER 數值控制.
	public virtual void  SetPlayerHp_Add ( int _add  )
	{
		// Clamped to 0..max, then dummyHp is resynced so the snapshot matches the real HP.
		mPlayer.SetHp( Mathf.Clamp(mPlayer.GetHp() + _add,0,mPlayer.GetHpMax()) ) ;
		
		UpdatePlayer_DummyHp();
	}

	public virtual void  SetPlayerHp_Deduct ( int _deduct  )
	{
		mPlayer.SetHp( Mathf.Clamp(mPlayer.GetHp() - _deduct,0,mPlayer.GetHpMax()) );
		
		UpdatePlayer_DummyHp();
	}

	public virtual void  SetPlayerAnger_BeHit (){
		
		if(noAngerMode){
			return;
		}
		
		// Each hit adds _angerAdd to anger, capped at 500.
		mPlayer.SetAnger( Mathf.Clamp(mPlayer.GetAnger() + _angerAdd , 0, 500) ) ;
	}

	public virtual void  SetPlayerAnger_Atk ( byte _command , bool _hit  )	{
		//	0;無動作
		//	1;單攻
		//	2;單攻
		//	4;單攻
		//	3;雙攻
		//	6;雙攻
		//	5;雙攻
		//	7;三攻
		
		// Hit  怒氣直接加
		
		if(noAngerMode){
			return;
		}
		

		
		// Single-slot commands 1, 2 and 4 add that fairy skill's mpCost to anger, and only on a
		// hit. Pair commands 3, 6 and 5 and the triple command 7 subtract the combo cost whether
		// or not they hit, so anger 250 with a pair cost of 100 becomes 150, and anger 50 floors
		// at 0. Any other value leaves anger unchanged.
		switch(_command)
		{
			case 1:{
				 if (_hit)
				{
					mPlayer.SetAnger( Mathf.Clamp(mPlayer.GetAnger() + mPlayer.Fairy[0].skill.mpCost,0,500) ) ;
				}
				break ;
			}
				
			case 2:{
				 if (_hit)
				{
					mPlayer.SetAnger( Mathf.Clamp(mPlayer.GetAnger() + mPlayer.Fairy[1].skill.mpCost,0,500) ) ;
				}
				break ;
			}
				
			case 4:{
				 if (_hit)
				{
					mPlayer.SetAnger( Mathf.Clamp(mPlayer.GetAnger() + mPlayer.Fairy[2].skill.mpCost,0,500) ) ;
				}			
				break ;
			}
				
			case 3:
			case 6:
			case 5:{
				mPlayer.SetAnger( Mathf.Clamp(mPlayer.GetAnger() - _angerCost_Twins,0,500) ) ;
				break ;
			}
				
			case 7:{
				mPlayer.SetAnger( Mathf.Clamp(mPlayer.GetAnger() - _angerCost_Triplets,0,500) ) ;
				break ;
			}
		}
	}

    public virtual void  SetAtkBuff_Item ( float _rate  )	{mPlayer.atkBuff_Item = _rate ;}
    public virtual void  SetAtkBuff_Fairy ( float _rate  )	{mPlayer.atkBuff_Fairy = _rate ;}
    public virtual void  SetAtkBuff_Combine ( float _rate  )	{mPlayer.atkBuff_Combo = _rate ;}

    public virtual void  SetDefBuff_Item ( float _rate  )	{mPlayer.defBuff_Item = _rate ;}
    public virtual void  SetDefBuff_Fairy ( float _rate  )	{mPlayer.defBuff_Fairy = _rate ;}
    public virtual void  SetDefBuff_Combine ( float _rate  )	{mPlayer.defBuff_Combo = _rate ;}

    public virtual void  SetCriBuff_Item ( float _rate  )	{mPlayer.criBuff_Item = _rate ;}
    public virtual void  SetCriBuff_Fairy ( float _rate  )	{mPlayer.criBuff_Fairy = _rate ;}
    public virtual void  SetCriBuff_Combine ( float _rate  )	{mPlayer.criBuff_Combo = _rate ;}

    public virtual void  SetPlayer_StoneState ( int _turns  )	{mPlayer.SetStoneTurn(_turns) ;}
    public virtual void  SetPlayer_PoisonState ( int _turns  )	{mPlayer.SetPoisonTurn(_turns) ;}
	public virtual void  SetPlayer_BlindnessState ( int _turns  ){	mPlayer.SetBlindnessTurn(_turns) ;	}
	/// <summary>
	/// Clears poison and blindness only; stone turns are kept.
	/// </summary>
	public virtual void  SetAnomaly_Remove (){
		mPlayer.SetPoisonTurn(0) ;
		mPlayer.SetBlindnessTurn(0) ;
	}

	/// <summary>
	/// Each counter drops by one and floors at 0, through the CharacterData turn accessors rather
	/// than fields.
	/// </summary>
	public virtual void  AnomalyCountDown ()
	{
		int _stone = mPlayer.GetStoneTurn() ;
		
		_stone -= 1 ;
		
		if (_stone <= 0)
		{
			_stone = 0;
		}
		
		mPlayer.SetStoneTurn(_stone) ;
		
		int _poison = mPlayer.GetPoisonTurn() ;
		
		_poison -= 1 ;
		
		if (_poison <= 0)
		{
			_poison = 0;
		}
		
		mPlayer.SetPoisonTurn(_poison);
		
		int _blindness = mPlayer.GetBlindnessTurn() ;
		
		_blindness -= 1 ;
		
		if (_blindness <= 0)
		{
			_blindness = 0;
		}
		
		mPlayer.SetBlindnessTurn(_blindness) ;
	}

	/// <summary>
	/// The requested amount is recorded even when the player holds less. Money floors at 0, and a
	/// remainder of exactly 1 is also zeroed, so 10 gold minus 9 leaves 0.
	/// </summary>
	public virtual void  SetStealed_G ( int _G  )
	{	
		tempSteal_G.Add(_G) ;
		
		var _playerG = mPlayer.GetMoney();
		
		 _playerG -= _G;
		
		if (_playerG <= 1)
		{
			 _playerG = 0;
		}
		 mPlayer.SetMoney(_playerG);
	}


	public virtual void  SetPlayerAnger_Xmas (){
		if(noAngerMode){
			return;
		}
		
		// Subtracts a fixed 100, flooring at 0.
		mPlayer.SetAnger( Mathf.Clamp(mPlayer.GetAnger() - 100,0,500) ) ;
	}
	
	public virtual void  SetPlayerAnger_Zero (){
		if(noAngerMode){
			return;
		}
		
		mPlayer.SetAnger(0) ;
	}
	
	/// <summary>
	/// Deducts like SetStealed_G but records nothing in tempSteal_G, so GetPlayer_Stealed_G does
	/// not count this amount.
	/// </summary>
	public virtual void  SetNianStealed_G ( int _G  )
	{	
		var _playerG = mPlayer.GetMoney();
		
		 _playerG -= _G;
		
		if (_playerG <= 1)
		{
			 _playerG = 0;
		}
		 mPlayer.SetMoney(_playerG);
	}

//	====================================================================
	//FAIRY 概述取得 取得精靈資訊或狀態(成員各自用)--	
	public virtual FairyData[] GetFairy_Data (){
		return mPlayer.Fairy ;
	}
	
	//Fairy
	public virtual int[] GetFairy_ID ()
	{
		// Indexes slots 0 to 2 directly, so Fairy must hold at least three entries.
		return new int[3]{ mPlayer.Fairy[0].id , mPlayer.Fairy[1].id , mPlayer.Fairy[2].id } ;
	}
	
	//Fairy
	public virtual string[] GetFairy_Name (){
		return new string[3] {mPlayer.Fairy[0].name,mPlayer.Fairy[1].name,mPlayer.Fairy[2].name} ;
	}
	
	public virtual int[] GetFairy_OldExp(){
		return dummyOlgExp;
	}
	
	public virtual bool[] GetFairy_isMature ()
	{
		return new bool[3] 
		{ 
			(mPlayer.Fairy[0].level >= mPlayer.Fairy[0].matureLevel), 
			(mPlayer.Fairy[1].level >= mPlayer.Fairy[1].matureLevel), 
			(mPlayer.Fairy[2].level >= mPlayer.Fairy[2].matureLevel), 
		} ;
	}

	public virtual int[] GetFairy_Mp (){
		return new int[3] {mPlayer.Fairy[0].GetMp(),mPlayer.Fairy[1].GetMp(),mPlayer.Fairy[2].GetMp()} ;
	}
	
	public virtual int GetFairy_Mp ( int _slot  ){
		return mPlayer.Fairy[_slot].GetMp() ;
	}

	public virtual int[] GetFairy_MpMax ()	{
		return new int[3] {mPlayer.Fairy[0].GetMpMax(),mPlayer.Fairy[1].GetMpMax(),mPlayer.Fairy[2].GetMpMax()} ;
	}
	
	public virtual int  getFairy_MpMax ( int _slot  ){
		return mPlayer.Fairy[_slot].GetMpMax() ;
	}

	public virtual float  GetFairy_MpPercent ( int _slot  )
	{
		return Mathf.InverseLerp(0f,mPlayer.Fairy[_slot].GetMpMax(),mPlayer.Fairy[_slot].GetMp()) ;
	}

	public virtual int[] GetFairy_MpRevert ()
	{
		int[] _mpRevert = new int[3];
	
		// Each slot gets the smaller of the fixed revert amount and its missing MP: max 50, MP 47
		// and revert 5 give 3, and a full slot gives 0.
		_mpRevert[0] = Mathf.Clamp(getFairy_MpMax(0) - GetFairy_Mp(0),0,this._mpRevert) ;
		_mpRevert[1] = Mathf.Clamp(getFairy_MpMax(1) - GetFairy_Mp(1),0,this._mpRevert) ;
		_mpRevert[2] = Mathf.Clamp(getFairy_MpMax(2) - GetFairy_Mp(2),0,this._mpRevert) ;
		
		return _mpRevert ;
	}
	
	public virtual int[] GetFairy_Atk (){	
		return new int[3] {mPlayer.Fairy[0].atk,mPlayer.Fairy[1].atk,mPlayer.Fairy[2].atk} ;
	}
	
	public virtual elements[] GetFairy_AtkElement (){
		return new elements[3] {mPlayer.Fairy[0].atkElement,mPlayer.Fairy[1].atkElement,mPlayer.Fairy[2].atkElement} ;
	}
	
	public virtual int[] getFairy_NowExp (){
		return new int[3]{ mPlayer.Fairy[0].totalExp , mPlayer.Fairy[1].totalExp , mPlayer.Fairy[2].totalExp } ;
	}
	
	public virtual Skill  GetFairy_Skill ( int _slot  )
	{
		return mPlayer.Fairy[_slot].skill ;
	}

	public virtual string  GetFairy_SkillName ( int _slot  )
	{
		return mPlayer.Fairy[_slot].skill.name ;
	}


	public virtual bool  CheckFairyMpCost_Single ( int _slot  )
	{
		bool _result ;
		
		// A single attack is checked against the fairy's own skill cost; the pair and triple
		// checks below use the global costs for every slot they involve.
		_result = (mPlayer.Fairy[_slot].GetMp() >= mPlayer.Fairy[_slot].skill.mpCost);

		return _result ;
	}

	public virtual bool  CheckFairyMpCost_Twins ( int _slot1 , int _slot2  )
	{
		bool _result ;
		
		// The second slot is checked only if the first passes, and both need at least _costTwins
		// MP.
		_result = (mPlayer.Fairy[_slot1].GetMp() >= _costTwins);
		
		if (_result)
		{
			_result = (mPlayer.Fairy[_slot2].GetMp() >= _costTwins);
		}

		return _result ;
	}

	public virtual bool  CheckFairyMpCost_Triplets ()
	{
		bool _result ;
		
		_result = (mPlayer.Fairy[0].GetMp() >= _costTriplets);
		
		if (_result)
		{
			_result = (mPlayer.Fairy[1].GetMp() >= _costTriplets);
		}
		
		if (_result)
		{
			_result = (mPlayer.Fairy[2].GetMp() >= _costTriplets);
		}
		
		return _result ;
	}

	public virtual void  setFairyMp_Add ( int _slot , int _add  )
	{
		mPlayer.Fairy[_slot].SetMp( Mathf.Clamp(mPlayer.Fairy[_slot].GetMp() + _add,0,mPlayer.Fairy[_slot].GetMpMax()) ) ;
	}

	public virtual void  setFairyMp_Deduct ( int _slot , int _deduct  )
	{
		mPlayer.Fairy[_slot].SetMp( Mathf.Clamp(mPlayer.Fairy[_slot].GetMp() - _deduct,0,mPlayer.Fairy[_slot].GetMpMax()) ) ;
	}

	public virtual void  SetFairyMp_Atk ( byte _command  )
	{
		//	0;無動作
		//	1;單攻
		//	2;單攻
		//	4;單攻
		//	3;雙攻
		//	6;雙攻
		//	5;雙攻
		//	7;三攻
		
		//單攻 精靈自己依據 該技能 消耗
		//雙攻 雙方皆 消耗  全局變數值的 MP
		//三攻 三方皆 消耗   全局變數值的  MP
		switch(_command)
		{
			case 1:
			{
				setFairyMp_Deduct(0,mPlayer.Fairy[0].skill.mpCost) ;
				
				break ;
			}
				
			case 2:
			{
				setFairyMp_Deduct(1,mPlayer.Fairy[1].skill.mpCost) ;
				
				break ;
			}
				
			case 4:
			{
				setFairyMp_Deduct(2,mPlayer.Fairy[2].skill.mpCost) ;
				
				break ;
			}
				
			case 3:
			{
				setFairyMp_Deduct( 0 , _costTwins) ;
				setFairyMp_Deduct( 1 , _costTwins) ;
				
				break ;
			}
				
			case 6:
			{
				setFairyMp_Deduct( 1 , _costTwins) ;
				setFairyMp_Deduct( 2 , _costTwins) ;
				
				break ;
			}
				
			case 5:
			{
				setFairyMp_Deduct( 2 , _costTwins) ;
				setFairyMp_Deduct( 0 , _costTwins) ;
				
				break ;
			}
				
			case 7:
			{
				setFairyMp_Deduct( 0 , _costTriplets) ;
				setFairyMp_Deduct( 1 , _costTriplets) ;
				setFairyMp_Deduct( 2 , _costTriplets) ;
				
				break ;
			}
		}
		
		// After the deduction, dummyMp is replaced by the real MP; a command such as 0 deducts
		// nothing but still resyncs.
		UpdateFairy_DummyMp();
	}

	public virtual void  SetFairyMp_Revert ()
    {
        // Adds _mpRevert to each slot, and the clamp in setFairyMp_Add keeps MP at or below max.
        setFairyMp_Add(0, _mpRevert);
        setFairyMp_Add(1, _mpRevert);
        setFairyMp_Add(2, _mpRevert);
		
		UpdateFairy_DummyMp();
	}
	
	public virtual void  setFairyMp_Full ()
	{
		// Adding a full max fills each slot because of the clamp, and setFairyMp_Zero uses the
		// same clamp in the other direction.
		setFairyMp_Add( 0 , getFairy_MpMax(0) ) ;
		setFairyMp_Add( 1 , getFairy_MpMax(1) ) ;
		setFairyMp_Add( 2 , getFairy_MpMax(2) ) ;
		
		UpdateFairy_DummyMp();
	}
	
	public virtual void  setFairyMp_Zero ()
	{
		setFairyMp_Deduct( 0 , getFairy_MpMax(0) ) ;
		setFairyMp_Deduct( 1 , getFairy_MpMax(1) ) ;
		setFairyMp_Deduct( 2 , getFairy_MpMax(2) ) ;
		
		UpdateFairy_DummyMp();
	}
	
	/// <summary>
	/// The player gets the full _exp. Each occupied fairy (id above 0) first saves its old total
	/// for Check_isNewSkill, then gains _exp times upgradeExpRate, truncated toward zero, so 100
	/// exp at rate 1.5 adds 150. The method returns null.
	/// </summary>
	public virtual object  Set_Exp_and_Gold ( int _gold , int _exp  )
	{
		mPlayer.SetTExp( mPlayer.GetTExp() + _exp ) ;
		
		for(int i=0 ; i<3; i++)
		{
			if (mPlayer.Fairy[i].id > 0)
			{
				//記錄原本經驗
				dummyOlgExp[i] = mPlayer.Fairy[i].totalExp;
				mPlayer.Fairy[i].totalExp = (int)(mPlayer.Fairy[i].totalExp + _exp * mPlayer.Fairy[i].upgradeExpRate) ;
			
			}
		}
		
		mPlayer.SetMoney( mPlayer.GetMoney() + _gold ) ;
		
		return null ;
	}

	public virtual bool[] Check_isLevelUp ()
	{
		// Slot 0 is the player and slots 1 to 3 are the fairies; empty fairy slots stay false.
		bool[] _levelUP = new bool[4] ;
		
		_levelUP[0] = (mPlayer.totalExp >= mPlayer.nextLevelExp) ;
		
		for(int i=0 ; i<3; i++)
		{
			if (mPlayer.Fairy[i].id > 0)
			{
				_levelUP[1+i] = (mPlayer.Fairy[i].totalExp >= mPlayer.Fairy[i].nextLevelExp) ;
			}
		}
		
		return _levelUP ;
	}

	/// <summary>
	/// For each occupied fairy, turns its first three skill-open levels into experience thresholds
	/// and reports true if any threshold lies strictly between the old and the current totals. With
	/// old 90 and now 130, a threshold of 120 triggers, while exactly 130 does not. It relies on
	/// Set_Exp_and_Gold having set dummyOlgExp first.
	/// </summary>
	public virtual bool[] Check_isNewSkill ()
	{
		//取得精靈技能
		var _fairyID = GetFairy_ID() ;
		
		var _fairyNowExp = getFairy_NowExp();
		
		var _learn = new bool[3];
		
		//取得精靈資料表
		for(int i=0 ; i<3 ; i++)
		{
			if (_fairyID[i] > 0)
			{
				var _data = new Fairies();
				
				try
				{
					_data = GlobalVariable.fairyDatabase[_fairyID[i]] ;
				}
				catch(System.Exception _error)
				{
					// If the lookup throws, a warning is logged and the thresholds are read from
					// the default Fairies object created above.
					Debug.LogWarning("Data Player Check Fairy LvUp had new Skill error : "+_error);
				}
				
				//記錄開技能等級
				var _exp = new float[]{float.PositiveInfinity,float.PositiveInfinity,float.PositiveInfinity};

				for(var _j=0 ; _j<_exp.Length ; _j++)
				{
					_exp[_j] = _data.getTableExp(_data.skillOpenLv[_j]);
				}
				//在比較
				var _learnSkill = new bool[_exp.Length];
				
				for(int _k=0; _k<_exp.Length ;_k++)
				{
					_learnSkill[_k] = (dummyOlgExp[i] < _exp[_k] && _exp[_k] < _fairyNowExp[i]);
					
					_learn[i] = (_learn[i] || _learnSkill[_k]);
				}
			}
		}

		return _learn ;
	}

	/// <summary>
	/// Restores HP, clears all three statuses, fills fairy MP and resyncs both dummy values.
	/// Outside tutorial mode it then lowers the count of the first bag entry with effectType 12 by
	/// one, flooring at 0.
	/// </summary>
	public virtual void  Resurrect ( bool _modeTutorials  )
	{
		//回復體力
		SetPlayerHp_Add( GetPlayer_HpMax() ) ;
		//解除特殊狀態
		SetPlayer_StoneState(0) ;
		SetPlayer_PoisonState(0) ;
		SetPlayer_BlindnessState(0) ;
		//回復精靈MP
		setFairyMp_Add( 0 , getFairy_MpMax(0) ) ;
		setFairyMp_Add( 1 , getFairy_MpMax(1) ) ;
		setFairyMp_Add( 2 , getFairy_MpMax(2) ) ;
		
		UpdateFairy_DummyMp();
		
		//是否扣除復活道具
		if (!_modeTutorials)
		{
			foreach(var props in mBag)
			{
				if ( props.effectType == 12 )
				{
					props.setCount(Mathf.Clamp(props.getCount()-1,0,props.maxCount)) ;
					
					break ;
				}
			}
		}
	}

	public virtual string  GetPlayer_DummyHpString ()
	{
		return dummyHp + "/" + mPlayer.hpMax;
	}
	
	public virtual float  GetPlayer_DummyHpPercent ()
	{
		// InverseLerp clamps the dummy ratio to 0..1 and gives 0 when hpMax is 0.
		return Mathf.InverseLerp(0, mPlayer.hpMax, dummyHp);
	}
	
	public virtual void  UpdatePlayer_DummyHp ()
	{
		dummyHp = GetPlayer_Hp();
	}
	
	public virtual int[] GetFairy_DummyMp ()
	{	
		return dummyMp;
	}
	
	public virtual int GetFairy_DummyMp ( int _slot  )
	{
		return dummyMp[_slot] ;
	}

	public virtual void  SetFairy_DummyMp_Add ( int _slot , int _add  )
	{
		// Changes only the snapshot, clamped to 0..that slot's max; real MP is untouched until
		// UpdateFairy_DummyMp overwrites the array.
		dummyMp[_slot] = Mathf.Clamp(dummyMp[_slot]+_add,0,getFairy_MpMax(_slot));
	}

	public virtual void  UpdateFairy_DummyMp ()
	{
		// GetFairy_Mp builds a new array each time, so arrays handed out by earlier
		// GetFairy_DummyMp calls keep their old values.
		dummyMp = GetFairy_Mp();
	}


	public virtual props[] GetBackpack ()
	{
		return mBag ;
	}
	
	
	/// <summary>
	/// Returns the count of the first bag entry with effectType 12, or 0 if none matches; later
	/// matching entries are ignored.
	/// </summary>
	public virtual int  CheckResurrectItem ()
	{
		var count = 0 ;
		
		foreach(var props in mBag)
		{
			if (props.effectType == 12)
			{
				count = props.getCount() ;
				break;
			}
		}
		
		return count ;
	}

	//Main End
	public virtual void Main(){}
}
