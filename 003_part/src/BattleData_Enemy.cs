/*
 * Holds one enemy's battle state for a single fight and answers stat, status and skill queries
 * from it. Awake finds the Battle_IO object. ExecuteDataLoading then replaces the placeholder
 * EnemyData with one built from Battle_IO's enemy info, and sets executed and executeFinish so
 * callers polling UnExecuted and ExecuteFinish can tell loading has run. Reset clears those flags
 * and the escape flag but leaves mEnemy as it is. Damage, healing and status setters write
 * straight into mEnemy, while SkillCheck looks skills up by effect type and returns a three-value
 * result that GetEnemy_Def and other callers read.
 */
using UnityEngine;
using Boo.Lang;

[System.Serializable]
public class BattleData_Enemy: MonoBehaviour 
{ 
	/// <summary>
	/// Starts as an empty EnemyData from the constructor, so the getters have an object to read
	/// before ExecuteDataLoading swaps in the loaded data.
	/// </summary>
	public EnemyData mEnemy ;
	
	Battle_IO b_IO ;
	
	bool  executed ;
	bool  executeFinish ;
	bool  escapeSuccess ;
	
	/// <summary>
	/// Largest single amount passed to SetEnemyHp_Deduct so far; it only grows, and Reset does not
	/// clear it.
	/// </summary>
	public int  maxBeDameage ;
	
	/// <summary>
	/// Any HP deduction clears this flag, and clearing it through SetSleep also destroys
	/// sleepObject.
	/// </summary>
	public bool  sleepBuff ;
	public GameObject  sleepObject ;
	

	public BattleData_Enemy ()
	{
		mEnemy = new EnemyData();
	}

	public virtual void  Awake ()
	{
		gameObject.name = "Data_Enemy" ;
		
		// Finds the object by its scene name, so a GameObject called Battle_IO carrying a
		// Battle_IO component must exist when this wakes; ExecuteDataLoading reads through this
		// reference.
		b_IO = GameObject.Find("Battle_IO").GetComponent<Battle_IO>() ;
	}

	/// <summary>
	/// Rearms the loading flags so loading can be polled for again; mEnemy, its HP and its status
	/// counters are kept.
	/// </summary>
	public virtual void  Reset ()
	{
		executed = false ;
		executeFinish = false ;
		escapeSuccess = false ;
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
		
		// The enemy data is replaced by a new EnemyData built from Battle_IO's enemy info rather
		// than merged with what mEnemy held.
		mEnemy = new EnemyData( b_IO.GetBattleInfo_Enemy() ) ;

		executeFinish = true ;
	}
	
	public virtual int  GetEnemy_Id ()
	{
		return mEnemy.id ;
	}
	
	public virtual string  GetEnemy_Name ()
	{
		return mEnemy.name ;
	}
	
	public virtual int  GetEnemy_InfoUnlock ()
	{
		return mEnemy.infoUnlock ;
	}
	
	public virtual Vector2  GetEnemy_Position ()
	{
		return mEnemy.pos ;
	}
	
	public virtual int  GetEnemy_Lv ()
	{
		return mEnemy.level ;
	}

	public virtual int  GetEnemy_Hp ()
	{
		return mEnemy.GetHp() ;
	}

	public virtual int  getEnemy_HpMax ()
	{
		return mEnemy.GetHpMax() ;
	}

	public virtual float  GetEnemy_HpPercent ()
	{
		// InverseLerp clamps to 0..1, so 30 of 120 HP gives 0.25, and a max of 0 gives 0.
		return Mathf.InverseLerp(0f,mEnemy.GetHpMax(),mEnemy.GetHp()) ;
	}

	public virtual string  GetEnemy_HpString ()
	{
		return ((mEnemy.GetHp() + "/") + mEnemy.GetHpMax()) ;
	}

	/// <summary>
	/// Gives the same ratio for a caller-supplied HP value instead of the current one, which lets
	/// SkillCheck test a hypothetical HP.
	/// </summary>
	public virtual float  GetDummy_HpPercent (int _hp)
	{
		return Mathf.InverseLerp(0f,mEnemy.GetHpMax(),_hp) ;
	}

	public virtual int  GetEnemy_Atk ()
	{
		return mEnemy.attack ;
	}

	public virtual int  GetEnemy_Def ()
	{
		float  _def ;
		
		_def = mEnemy.defense ;
		
		// Index 2 of SkillCheck's result is the modifier. It stays 0 when the enemy has no Defense
		// skill or the checks fail, and the guard keeps that 0 from zeroing defense. Defense 40
		// with a modifier of 1.5 returns 60; the cast truncates toward zero.
		float[] _buffRate = SkillCheck(skillType.Defense, mEnemy.GetHp());
		
		if ( _buffRate[2] != 0 )
		{
			_def *= _buffRate[2];
		}
		
		return (int) _def ;
	}
	
	public virtual int  GetEnemy_Luck ()
	{
		return mEnemy.luck ;
	}
	
	public virtual int  GetEnemy_AtkElement ()
	{
		return (int)mEnemy.atkElement ;
	}
	
	public virtual int  GetEnemyDropItemIndex ()
	{
		return mEnemy.dropItemType ;
	}
	
	public virtual int  GetEnemyDropGold ()
	{
		return mEnemy.dropGold ;
	}
	
	public virtual int  GetEnemyDropExp ()
	{
		return mEnemy.dropEXP ;
	}

	public virtual int  GetEnemyAnomalyTurns_Stone ()
	{
		return mEnemy.stateStone ;
	}

	public virtual int  GetEnemyAnomalyTurns_Poison ()
	{
		return mEnemy.statePoison ;
	}

	public virtual int  GetEnemyAnomalyTurns_Blindness ()
	{
		return mEnemy.stateBlindness ;
	}

	public virtual bool  CehckEnemy_isBoss ()
	{
		return mEnemy.isBoss ;
	}

	public virtual bool  CehckEnemy_isStone ()
	{
		return (mEnemy.stateStone > 0) ;
	}

	public virtual bool  CehckEnemy_isPoison ()
	{
		return (mEnemy.statePoison > 0) ;
	}

	public virtual bool  CehckEnemy_isBlindness ()
	{
		return (mEnemy.stateBlindness > 0) ;
	}

	public virtual int  GetEnemy_PoisionDamage ()
	{
		// The poison tick is a fraction of max HP rounded to the nearest integer, so 200 max HP at
		// 0.05 gives 10.
		return Mathf.RoundToInt(mEnemy.GetHpMax() * mEnemy.poisonDamage) ;
	}

	public virtual bool[] CehckAnomalyRever ()
	{
		// Each flag is true when that counter has exactly one turn left, so the next
		// AnomalyCountDown brings it to 0.
		return new bool[3]//石 毒 盲
		{ 
			(mEnemy.stateStone == 1), 
			(mEnemy.statePoison == 1), 
			(mEnemy.stateBlindness == 1), 
		} ;
	}

	public virtual bool  CehckEnemy_isEscaped ()
	{
		return escapeSuccess ;
	}

	public virtual void  SetEnemyHp_Add ( int _add  )
	{
		// Clamped to 0..max HP, so any overheal is discarded and a negative _add acts as damage.
		mEnemy.SetHp( Mathf.Clamp(mEnemy.GetHp() + _add,0,mEnemy.GetHpMax()) ) ;
	}

	public virtual void  SetEnemyHp_Deduct ( int _deduct  )
	{
		// Recorded before the clamp, so a 500 hit on a 50 HP enemy stores 500.
		maxBeDameage = Mathf.Max(maxBeDameage,_deduct) ;
		
		mEnemy.SetHp( Mathf.Clamp(mEnemy.GetHp() - _deduct,0,mEnemy.GetHpMax()) ) ;
		
		
		// Any deduction, including 0, wakes a sleeping enemy.
		if (isSleep())
		{
			SetSleep(false) ;
		}
	}

	public virtual void  SetEnemy_Stone ( int _turns  )
	{
		mEnemy.stateStone = _turns ;
	}

	public virtual void  SetEnemy_Poison ( int _turns , float _percent  )
	{
		mEnemy.statePoison = _turns ;
		mEnemy.poisonDamage = _percent ;
	}

	public virtual void  SetEnemy_Blindness ( int _turns  )
	{
		mEnemy.stateBlindness = _turns ;
	}

	public virtual void  SetEnemy_Escaped ()
	{
		escapeSuccess = true ;
	}

	/// <summary>
	/// Each counter drops by one per call and floors at 0. poisonDamage is cleared only when the
	/// poison counter reaches 0, so poison 1 becomes 0 and loses its percent, while a stone count
	/// of 0 stays 0.
	/// </summary>
	public virtual void  AnomalyCountDown ()
	{
		int _stone = mEnemy.stateStone ;
		
		_stone -= 1 ;
		if (_stone <= 0)
		{
			_stone = 0 ;
		}
		mEnemy.stateStone = _stone ;
		
		int _poison = mEnemy.statePoison ;
		
		_poison -= 1 ;
		if (_poison <= 0)
		{
			_poison = 0 ;
			mEnemy.poisonDamage = 0 ;
		}
		
		mEnemy.statePoison = _poison ;
		
		int _blindness = mEnemy.stateBlindness ;
		
		_blindness -= 1 ;
		if (_blindness <= 0)
		{
			_blindness = 0 ;
		}
		mEnemy.stateBlindness = _blindness ;
	}


	public virtual int  GetMaxDameage ()
	{
		return maxBeDameage ;
	}

	/// <summary>
	/// Heals, then lowers by one the mpCost of the first Cure_MP skill; SkillCheck's Cure_MP case
	/// refuses the skill once that value is 0 or less.
	/// </summary>
	public virtual void  Cure ( int _num  )
	{
		SetEnemyHp_Add(_num) ;
		
		var _skill = getSkill(skillType.Cure_MP);
		_skill.mpCost -= 1 ;
	}

	public virtual void  SetSleep ( bool _bool  )
	{
		sleepBuff = _bool ;	

		if (!sleepBuff)
		{
			// Clearing sleep destroys whatever object AddSleepObject last stored.
			MonoBehaviour.Destroy(sleepObject) ;
		}
	}

	public virtual void  AddSleepObject ( GameObject _obj  )
	{
		sleepObject = _obj ;
	}

	public virtual bool  isSleep ()
	{
		return sleepBuff ;
	}

	/// <summary>
	/// A linear scan returns the first skill whose effectType equals the enum's integer value, or
	/// null when the list is null or has no match. GetSkillName and GetSkillShow use the same scan,
	/// falling back to an empty string and 0.
	/// </summary>
	public virtual Skill  getSkill ( skillType _skType  )
	{
		if (mEnemy.skill != null)
		{
			foreach(var _skill in mEnemy.skill)
			{
				if (_skill.effectType == ((int)_skType))
				{
					 return _skill ;
				}
			}
		}
		
		return null ;
	}

	public virtual string  GetSkillName ( skillType _skType  )
	{
		if (mEnemy.skill != null)
		{
			foreach(var _skill in mEnemy.skill)
			{
				if (_skill.effectType == ((int)_skType))
				{
					 return _skill.name ;
				}
			}
		}
		
		return string.Empty ;
	}

	public virtual int  GetSkillShow ( skillType _skType  )
	{
		if (mEnemy.skill != null)
		{
			foreach(var _skill in mEnemy.skill)
			{
				if (_skill.effectType == ((int)_skType))
				{
					 return _skill.show ;
				}
			}
		}
		
		return 0 ;
	}

	/// <summary>
	/// Every slot stays 0 when the enemy lacks the skill. By default, slot 0 is 1 when the HP ratio
	/// of _dummyHp is at or below skill.condition, and slot 1 is 1 when Random.value is at or below
	/// skill.probability.
	/// </summary>
	public virtual float[] SkillCheck ( skillType _skType , int _dummyHp  )
	{
		float[] _result = new float[3];
		//主要允許條件 次要允許機率 修改值

		var _perHp = GetDummy_HpPercent(_dummyHp) ;

		Skill _skill = getSkill( _skType ) ;

		if (_skill != null)
		{			
			//HP條件
			_result[0] = (_perHp > _skill.condition ? 0 : 1);
			//機率
			_result[1] = (Random.value > _skill.probability ? 0 : 1);
			
			switch (_skType)
			{
			   	case skillType.Cure_Value:
			   	{
			    	if (  Mathf.Approximately(_result[0],1) && 
			    		  Mathf.Approximately(_result[1],1) &&
			    		  _perHp < 1 )
			    	{
			    		// The heal is effect times max HP, capped at the missing HP: max 100, HP
			    		// 90 and effect 0.3 give 30, clamped to 10.
			    		_result[2] = Mathf.Clamp( getEnemy_HpMax() * _skill.effect ,0,(getEnemy_HpMax()-GetEnemy_Hp())) ;
			    	}
			    	
			    	break ;
			    }
			    
			    case skillType.Cure_MP:
			    {
			    	if (  Mathf.Approximately(_result[0],1) && 
			    		  Mathf.Approximately(_result[1],1) )
			    	{
			    		// Even after both checks pass, the skill is refused once its mpCost
			    		// counter is 0 or less.
			    		_result[0] = (_skill.mpCost <= 0 ? 0 : 1);
			    	}
			    	
			    	if (  Mathf.Approximately(_result[0],1) && 
			    		  Mathf.Approximately(_result[1],1) &&
			    		  _perHp < 1 )
			    	{
			    		_result[2] = Mathf.Clamp( getEnemy_HpMax() * _skill.effect ,0,(getEnemy_HpMax()-GetEnemy_Hp())) ;
			    	}
			    	
			    	break ;
			    }
			    
			    // RevengeAtk ignores the chance roll and sets its modifier unconditionally. Its HP
			    // threshold is condition divided by levelContrast, clamped to 0..1, so condition
			    // 0.3 with a level gap of 0 keeps the threshold at 0.3.
			    case skillType.RevengeAtk:
			    {
			    	//主要允許條件 次要允許機率 修改值
					_result[0] = (_perHp >  Mathf.Clamp(_skill.condition / levelContrast(),0,1) ? 0 : 1) ;
			    	_result[2] = _skill.effect ;
			    	
			    	break ;
			    }
			    
			    // Thief rerolls slots 0 and 1 without looking at HP, using condition as a second
			    // probability, and draws a gold ratio between 1 and effect on every call. A
			    // passing main roll is turned to 0 when the chance roll also passed and mpCost is
			    // below 1.
			    case skillType.Thief:
			    {
			    	//主要允許條件 次要允許機率 修改值
			    	_result[0] = (Random.value > _skill.condition ? 0 : 1) ;//才能條件
			    	
			    	_result[1] = (Random.value > _skill.probability ? 0 : 1); //機率
			    	
			    	_result[2] = Random.Range(1f,_skill.effect) ;//金錢比例
			    	
			    	if (_result[0] != 0 &&
			    	    Mathf.Approximately(_result[1],1) && 
			    		_skill.mpCost < 1 )
			    	{
			    		_result[0] = 0;
			    	}
			    	
			    	break ;
			    }
			    
			    // Unlike the two cure cases above, the raw effect is returned here, without
			    // scaling by max HP.
			    case skillType.Cure_Hp:
			    {
			    	if (  Mathf.Approximately(_result[0],1) && 
			    		  Mathf.Approximately(_result[1],1) &&
			    		  _perHp < 1 )
			    	{
			    		_result[2] = _skill.effect ;
			    	}
			    	
			    	break ;
			    }
			    
			    default:
			    {
			    	//修改值(執行)	
			    	if (  Mathf.Approximately(_result[0],1) && 
			    		  Mathf.Approximately(_result[1],1) )
			    	{	    			
		    			_result[2] = _skill.effect ;
			    	}
			    	
			    	break ;
			    }

			}
		}
		
		return _result ;
	}

	public virtual float  levelContrast ()
	{
		// Maps BattleVariables.p2eLevel from -10..10 onto 0.5..1.5, clamped at the ends: -10 gives
		// 0.5, 0 gives 1.0, and 10 or more gives 1.5.
		return Mathf.InverseLerp(-10,10,BattleVariables.p2eLevel) +0.5f ;
	}
	
	
	//Main End
	public virtual void Main(){}
}
