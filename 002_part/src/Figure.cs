/*
 * Keeps one player character's progress, resources and inventory, and works out its combat stats
 * from them. Level, HP, anger, AP, cost, exp, money, cash and fairy-box counts are stored as
 * strings made by Custom_Coding.encoding and read back through decoding and int.Parse. Equipped
 * items are held as database-identifier strings, which query resolves against the owned fairies,
 * armors and rings. Stats add a level-based value, the armor or ring effect and the bonuses of the
 * three equipped fairies. getBattleCharacterData takes a snapshot before a battle, and
 * setDataFromBattleEndInfo writes the results back and then recalculates the level and caps
 * through LevelUP and levelCheckOut.
 */
using UnityEngine;
using System.Collections;
using System;

[System.Serializable]
public class Figure {
	public string name;
	public Sex sex;
	public string friendCode;
	/// <summary>
	/// Written by setLevel; getLevel ignores this field and derives the level from experience each
	/// time.
	/// </summary>
	private string level;
	/// <summary>
	/// Highest level index used with GlobalVariable.experienceTable; getLevel only works when this
	/// is above zero, and setExp clamps to the table entry at this index.
	/// </summary>
	private int levelMax;
	private string hp;
	private string anger;
	public int angerMax;
	/// <summary>
	/// getApMax combines the three ints on these lines as base + (level - 1) * rate + additional.
	/// </summary>
	private int actionPointBase;
	private int actionPointAdditional;
	private string actionPoint;
	public int actionPointMax;
	private int actionPointRate;
	private string cost;
	public int costMax;
	private string totalExp;
	public int expMax;
	public DateTime deathPunishment;
	private string money;
	private string cash;
	/// <summary>
	/// Holds the money value before a change; getMoneyInfoStr reports it as before_money next to
	/// the current money.
	/// </summary>
	private string moneyBuffer;
	private string cashBuffer;
	public props[] backpack;
	/// <summary>
	/// Three fairy slots of database identifiers; levelCheckOut, getBattleCharacterData and
	/// getPlayerInfoStr address indexes 0 to 2 directly, so the array must keep exactly three
	/// entries.
	/// </summary>
	public string[] eqElf;
	public string eqArmor;
	public string eqRing;
	public Fairies[] fairies;
	public Equipment[] armors;
	public Equipment[] rings;
	public int hpBase;
	public float hpGrow;
	public float hpPow;
	public int defBase;
	public float defGrow;
	public float defPow;
	public int atkBase;
	public int agiBase;
	public int luckBase;
	public int attackAdditional;
	public int defenseAdditional;
	private string fairyBoxBase;
	private string fairyBoxEvent;
	private string fairyBoxBuy;
	//save delete Id List
	public ArrayList deleteListFairies;
	public ArrayList deleteListArmors;
	public ArrayList deleteListRings;
	public int adventureMap;
	public int nowArea;
	public int nowGrid;
	public string mapName;
	public string mapDescription;
 	
	/// <summary>
	/// None of the encoded string fields are set here, so each one must go through its setter
	/// before its getter is called.
	/// </summary>
	public Figure() 
	{
		name="NoName";
		
		sex=Sex.female;
		angerMax=500;
		actionPointBase=10;
		actionPointMax=1000;
		actionPointRate=2;
		costMax=20;
		expMax=99999999;
		deathPunishment=new DateTime();
		// "0" marks an empty slot; atkEq and defEq skip the lookup for it, while the fairy slots
		// still go through query and get a fresh Fairies when nothing matches.
		eqElf=new string[]{"0","0","0"};
		eqArmor="0";
		eqRing="0";
		hpPow=1;
		defPow=1;
		
		deleteListFairies=new ArrayList();
		deleteListArmors=new ArrayList();
		deleteListRings=new ArrayList();
		
	}
	
	public virtual void  setLevel(int lv)
	{
	    level=Custom_Coding.encoding(lv);
	}
	/// <summary>
	/// Walks levels 0 to levelMax and keeps the last level whose table exp is at or below current
	/// exp, stopping at the first level not reached or on an exception. Example: table entries 0,
	/// 0, 100, 250 with exp 120 give 0, then 1, then 2, and break at 250, returning 2. Logs an
	/// error and returns 0 when levelMax is not positive.
	/// </summary>
	public virtual int  getLevel()
	{
		var returnValue=0;
		if(levelMax>0)
		{
			for(var i=0;i<=levelMax;i++)
			{
				try
				{
					if(getExp()>=getTableExp(i))
					{
						returnValue=i;
					}
					else
					{
						break;
					}
				}
				catch(Exception)
				{
					break;
				}
			}
		}
		else{ Debug.LogError("Level exp data error");}
		return returnValue;
	}
	
	public virtual void  setLevelMax(int maxLv)
	{
	    levelMax=maxLv;
	}
	public virtual int  getLevelMax()
	{
	    return levelMax;
	}
	
	public virtual void  setHp(int val)
	{
	    hp=Custom_Coding.encoding(val);
	}
	public virtual int  getHp()
	{
	    return int.Parse(Custom_Coding.decoding(hp));
	}	
	public virtual void  addHp(int val)
	{
	    int totalHp=0;
	    // The result stays in the range 0 to hpMaxFull, so healing never goes past the full
	    // maximum and damage never goes below zero.
	    totalHp=Mathf.Clamp(getHp()+val,0,hpMaxFull());
	    setHp(totalHp);
	}
	
	public virtual int  hpMaxFull()
	{
		return hpMax()+hpEq()+hpFairy();
	}
	public virtual int  hpMax()
	{
	    return getHpMax();
	}
	public virtual int  hpEq()
	{
		int hpEq=0;
		return hpEq;
	}
	public virtual int  hpFairy()
	{
		int totalHp=0;
		// Every slot resolves to some Fairies object, because query returns a new one for an
		// unmatched id, so this loop never reads a null.
		for(var i=0;i<eqElf.Length;i++)
		{
			totalHp+=getEqFairy(i).eqHp;
		}
		return totalHp;
	}
	
		
	public virtual void  setAnger(int val)
	{
	    anger=Custom_Coding.encoding(val);
	}
	public virtual int  getAnger()
	{
	    return int.Parse(Custom_Coding.decoding(anger));
	}
	public virtual void addAnger(int val)
	{
	    int totalAnger=0;
	    totalAnger=Mathf.Clamp(getAnger()+val,0,angerMax);
	    setAnger(totalAnger);
	}
	
	public virtual void  setAp(int val)
	{
	    actionPoint=Custom_Coding.encoding(val);
	}
	public virtual int  getAp()
	{
	    return int.Parse(Custom_Coding.decoding(actionPoint));
	}
	public virtual void  addAp(int val)
	{
	    int totalAP=0;
	    totalAP=Mathf.Clamp(getAp()+val,0,actionPointMax);
	    setAp(totalAP);
	}
	
	public virtual void  setCost(int val)
	{
	    cost=Custom_Coding.encoding(val);
	}
	public virtual int  getCost()
	{
	    return int.Parse(Custom_Coding.decoding(cost));
	}
	
	public virtual int  atkFull()
	{
		return atk()+atkEq()+atkFairy();
	}
	public virtual int  atk()
	{
	    return atkBase;
	}
	public virtual int  atkEq()
	{
		// Uses the equipped ring's effectValue as its attack bonus; defEq does the same with the
		// armor for defense.
		return eqRing!="0" ? (query(eqRing, typeof(Ring)) as Equipment).effectValue : 0;
	}
	public virtual int  atkFairy()
	{
		var totalAtk=0;
		for(var i=0;i<eqElf.Length;i++)
		{
			totalAtk+=getEqFairy(i).eqAtk;
		}
		return totalAtk;
	}
	
	public virtual int  defFull()
	{
		return def()+defEq()+defFairy();
	}
	public virtual int  def()
	{
	    return getDef();
	}
	public virtual int  defEq()
	{
		return eqArmor!="0" ? (query(eqArmor, typeof(Armor)) as Equipment).effectValue : 0;
	}
	public virtual int  defFairy()
	{
		var totalDef=0;
		for(var i=0;i<eqElf.Length;i++)
		{
			totalDef+=getEqFairy(i).eqDef;
		}
		return totalDef;
	}
	
	public virtual int  agiFull()
	{
		return agi()+agiEq()+agiFairy();
	}
	public virtual int  agi()
	{
	    return agiBase;
	}
	public virtual int  agiEq()
	{
		return 0;
	}
	public virtual int  agiFairy()
	{
		var totalAgi=0;
		for(var i=0;i<eqElf.Length;i++)
		{
			totalAgi+=getEqFairy(i).eqAgi;
		}
		return totalAgi;
	}
	
	public virtual int  luckFull()
	{
		return luck()+luckEq()+luckFairy();
	}
	public virtual int  luck()
	{
	    return luckBase;
	}
	public virtual int  luckEq()
	{
		return 0;
	}
	public virtual int  luckFairy()
	{
		var totalLuck=0;
		for(var i=0;i<eqElf.Length;i++)
		{
			totalLuck+=getEqFairy(i).eqLuk;
		}
		return totalLuck;
	}
	
	//Application result
	public virtual void setDataFromBattleEndInfo(CharacterData player)
	{
		var nextLv=0;
		setHp(player.hp);
		// Anger carried out of battle is capped at angerMax before it is stored.
		setAnger(player.anger<=angerMax ? player.anger : angerMax);
		setMoney(player.money);
		//Fairies
		for(var i=0;i<eqElf.Length;i++)
		{
			var f=null as Fairies;
			f=getEqFairy(i);
			f.setMp(player.Fairy[i].mp);
			f.setExp(player.Fairy[i].totalExp);
			f.levelCheckOut();
			if(player.Fairy[i].totalExp>=player.Fairy[i].nextLevelExp)
			{
				f.setMp(f.mpMax);
			}
		}
		//Player
		nextLv=getNextLevelExp();
		setExp(player.totalExp);
		if(getExp()>=nextLv)
		{
			LevelUP();
		}
		levelCheckOut();
	}
	
	public virtual void  setExp(int exp)
	{
		// Clamps exp to the table value of the top level, so exp cannot grow past what levelMax
		// needs; if encoding throws, the stored value stays unchanged.
		exp=Mathf.Clamp(exp,0,GlobalVariable.experienceTable[levelMax]);
		try
		{
	    	totalExp=Custom_Coding.encoding(exp);
		}
		catch(Exception)
		{
		}
	}
	public virtual int  getExp()
	{
	    return int.Parse(Custom_Coding.decoding(totalExp));
	}
	public virtual void  addExp(int val)
	{
	    setExp(getExp()+val);
	}
	
	//use to update max hp or ap after add fairy or ap
	public virtual void levelCheckOut()
	{
		// Recomputes the level from exp, caps HP at hpMaxFull without raising it, refreshes
		// actionPointMax and caps AP, sets cost to the sum of the three slot fairies' costs, and
		// re-clamps exp.
		setLevel(getLevel());
		if(getHp()>hpMaxFull())
		{	
			setHp(hpMaxFull());
		}
		actionPointMax=getApMax();
		if(getAp()>actionPointMax)
		{
			setAp(actionPointMax);
		}
		setCost(getEqFairy(0).getCost()+getEqFairy(1).getCost()+getEqFairy(2).getCost());
		setExp(getExp());
	}
	
	/// <summary>
	/// At levelMax returns expMax; below it returns the table exp of the next level, or expMax if
	/// that lookup throws; above levelMax it logs and returns 0.
	/// </summary>
	public virtual int getNextLevelExp()
	{
		var nextexp=0;
		var lv=getLevel();
		if(lv==levelMax)
		{
			nextexp=expMax;
		}
		else if(lv<levelMax)
		{
			try
			{
				nextexp=getTableExp(lv+1);
			}
			catch(Exception)
			{
				nextexp=expMax;
			}
		}else{ Debug.LogError("Level error");}
		return nextexp;
	}
	
	/// <summary>
	/// Same rules as the parameterless overload, for a given level instead of the current one.
	/// </summary>
	public virtual int getNextLevelExp(int nowLv)
	{
		var nextexp=0;
		if(nowLv==levelMax)
		{
			nextexp=expMax;
		}
		else if(nowLv<levelMax)
		{
			try
			{
				nextexp=getTableExp(nowLv+1);
			}
			catch(Exception)
			{
				nextexp=expMax;
			}
		}else{ Debug.LogError("Level error");}
		return nextexp;
	}
	
	public virtual int getApMax()
	{
		var maxAp=0;
		// Example: base 10, rate 2, level 5, additional 3 gives 10 + 8 + 3 = 21.
		maxAp=actionPointBase
			 +(getLevel()-1)*actionPointRate
			 +actionPointAdditional;
		return maxAp;
	}
	
	public virtual int getHpMax()
	{
		return getHpMax(getLevel());
	}
	
	public virtual int getHpMax(int lv)
	{
		var playerMaxHp=0;
		playerMaxHp=growingFunction(lv,hpBase,hpGrow,hpPow);
		return playerMaxHp;
	}
	
	public virtual int getDef()
	{
		return getDef(getLevel());
	}
	
	public virtual int getDef(int lv)
	{
		var playerDef=0;
		playerDef=growingFunction(lv,defBase,defGrow,defPow);
		return playerDef;
	}
	
	/// <summary>
	/// Computes base + grow * lv^pow and truncates it to an int. Example: base 50, grow 10, pow 2,
	/// lv 3 gives 50 + 90 = 140; with pow 1 it gives 80.
	/// </summary>
	public virtual int growingFunction(int lv,int baseValue,float growingValue,float growingPow)
	{
		var result=0;
		result=
			(int)(baseValue+growingValue * Mathf.Pow((float)lv,growingPow) );
		return result;
	}
	
	//return Fairies object
	public virtual Fairies getEqFairy(int slotIndex)
	{
		// Never returns null for a valid slot, since query falls back to a new Fairies; a
		// slotIndex outside eqElf throws.
		return query(eqElf[slotIndex],typeof(Fairies)) as Fairies;
	}
	//return Armor object
	public virtual Equipment getEqArmor()
	{
		return query(eqArmor,typeof(Armor)) as Equipment;
	}
	//return Ring object
	public virtual Equipment getEqRing()
	{
		return query(eqRing,typeof(Ring)) as Equipment;
	}
	
	
	public virtual CharacterData  getBattleCharacterData()
	{
		var c = new CharacterData();
		c.name=this.name;
		c.sex = this.sex;
		c.level=this.getLevel();
		c.levelMax=this.levelMax;
		c.hp=this.getHp();
		c.hpMax=this.hpMaxFull();
		c.defense=this.defFull();
		c.anger=this.getAnger()<=angerMax ? getAnger() : angerMax;
		c.agi=this.agiFull();
		c.luck=this.luckFull();
		c.totalExp=this.getExp();
		c.nextLevelExp=this.getNextLevelExp();
		c.Fairy[0]=this.getEqFairy(0).getFightingData();
		c.Fairy[1]=this.getEqFairy(1).getFightingData();
		c.Fairy[2]=this.getEqFairy(2).getFightingData();
		c.eq_Armor=this.getEqArmor().getPlayerEqArmor();
		c.eq_Ring=this.getEqRing().getPlayerEqRing();
		c.money=this.getMoney();
		var flag=true;
		// While the death penalty is active, the penalty settings string is stored in PlayerPrefs
		// for the battle; otherwise the key is removed.
		if(this.getDeathFlag()==flag)
		{
			PlayerPrefs.SetString("deathPenaltyMeta","weak_AtkRate=0.5,weak_DefRate=1.5;");
		}
		else{
			PlayerPrefs.DeleteKey("deathPenaltyMeta");		
		}
		return c;
	}
	
	/// <summary>
	/// Builds a fixed level-1 character for the tutorial with one preset fairy, ignoring the stored
	/// stats except name, sex and levelMax.
	/// </summary>
	public virtual CharacterData  getTutorialCharacterData()
	{
		var c = new CharacterData();
		//the basic
		c.name=this.name;
		c.sex = this.sex;
		c.level=1;
		c.levelMax=this.levelMax;
		c.hp=60;
		c.hpMax=60;
		c.defense=0;
		c.anger=0;
		c.luck=0;
		c.totalExp=0;
		c.nextLevelExp=getNextLevelExp(c.level);
		//temp money data
		c.money=0;
		
		c.Fairy[0]=new FairyData(41,string.Empty,1,30,10,10,6,elements.light,0,10,(float)0,44);
		return c;
	}
	
	public virtual void  LevelUP()
	{
		// levelCheckOut runs first so the level and caps match the new exp. HP is then set to
		// getHpMax, the level value without equipment or fairy bonuses, and each owned fairy that
		// is not full gains 100 MP.
		levelCheckOut();
		setHp(getHpMax());
		setAp(getApMax());
		fairyRecovery(100);
	}
	
	public virtual void setActionPointBase(int val)
	{
		actionPointBase=val;
	}
	public virtual void setActionPointRate(float val)
	{
		// The value is truncated toward zero, so 2.7 becomes 2.
		actionPointRate=(int)val;
	}
	public virtual void setActionPointAdditional(int val)
	{
		actionPointAdditional=val;
	}
	
	/*
	* query:query data
	* param dbIndex:the index in database field
	* param table:the data is in (Fairies | Armor | Ring...)
	*/
	public virtual object query(string dbIndex,object table)
	{
		var returnObj=null as object;
		if(object.Equals(table,typeof(Fairies)) || object.Equals(table,this.fairies))
		{
				returnObj=new Fairies();
				if(fairies!=null)
				{
					for(var i=0;i<fairies.Length;i++)
					{
						if(fairies[i].databaseIdentifier==dbIndex)
						{
							returnObj=fairies[i];
							break;
						}
					}
				}
		}
		else if(object.Equals(table,typeof(Armor)) || object.Equals(table,this.armors))
		{
				returnObj=new Equipment();
				if(armors!=null)
				{
					for(var i=0;i<armors.Length;i++)
					{
						if(armors[i].databaseIdentifier==dbIndex)
						{
							returnObj=armors[i];
							break;
						}
					}
				}
		}
		else if(object.Equals(table,typeof(Ring)) || object.Equals(table,this.rings))
		{
				returnObj=new Equipment();
				if(rings!=null)
				{
					for(var i=0;i<rings.Length;i++)
					{
						if(rings[i].databaseIdentifier==dbIndex)
						{
							returnObj=rings[i];
							break;
						}
					}
				}
		}
		else
		{
				Debug.Log("Error Type");
		}
		return returnObj;
	}
	
	public virtual void eqInit()
	{
		eqArmorInit();
		eqRingInit();
		eqFairyInit();
	}
	public virtual void eqArmorInit()
	{
			// Clears apply on every armor and then sets it on the equipped one; if eqArmor matches
			// nothing, the flag lands on the detached object from query and no owned armor is
			// marked.
			if(armors!=null)
			{
				foreach(Equipment armor in armors)
				{
					armor.apply=false;
				}
				(query(eqArmor,typeof(Armor)) as Equipment).apply=true;
			}
	}
	public virtual void eqRingInit()
	{
			if(rings!=null)
			{
				foreach(Equipment ring in rings)
				{
					ring.apply=false;
				}
				(query(eqRing,typeof(Ring)) as Equipment).apply=true;
			}
	}
	public virtual void eqFairyInit()
	{
			if(fairies!=null)
			{
				foreach(Fairies fairy in fairies)
				{
					fairy.apply=false;
				}
				// Marks each of the three equipped fairies; an empty or unmatched slot marks only
				// a fresh detached object.
				for(var i=0;i<eqElf.Length;i++)
				{
					(query(eqElf[i],typeof(Fairies)) as Fairies).apply=true;
				}
			}
	}
	
	/*
	* recovery all include hp and fairies
	* param:Integer:percent
	*/
	public virtual void allRecovery(int percent)
	{
		hpRecovery(percent);
		fairyRecovery(percent);
	}
	public virtual void allRecovery()
	{
		allRecovery(1);
	}
	
	/*
	* recovery hp depending on percent
	* param: percent->percent of max hp
	*/
	public virtual void hpRecovery()
	{
		hpRecovery(1);
	}
	public virtual void hpRecovery(int percent)
	{
		// Heals percent of hpMaxFull rounded up, and at least 1. Example: percent 30 with max 95
		// heals ceil(28.5) = 29; percent 1 with max 50 still heals 1.
		var recoveryVal=percent/100f;
		addHp(Mathf.Clamp(Mathf.CeilToInt( recoveryVal * hpMaxFull()), 1, hpMaxFull()));//use protected mechanism first
		if(getHp()>=hpMaxFull())
		{
			setHp(hpMaxFull());
		}
	}
	
	//all fairy
	/*
	* recovery all fairy by value
	* param: mpRecoveryValue->mp to add
	*/
	public virtual void fairyRecovery()
	{
		fairyRecovery(1);
	}
	public virtual void fairyRecovery(int mpRecoveryValue)
	{
		// Adds a flat MP amount, not a percentage, to every owned fairy rather than only the
		// equipped ones, skipping full fairies and capping at mpMax; fairies must not be null.
		for(var i=0;i<fairies.Length;i++)
		{
			if(fairies[i].getMp()==fairies[i].mpMax)
			{
				continue;
			}
			fairies[i].addMp(mpRecoveryValue);
			if(fairies[i].getMp()>=fairies[i].mpMax)
			{
				fairies[i].setMp(fairies[i].mpMax);
			}
		}
	}
	//eq fairy
	/*
	* recovery equipment fairy depending on percent
	* param: percent->percent of max mp
	*/
	public virtual void eqFairyRecovery()
	{
		eqFairyRecovery(1);
	}
	public virtual void eqFairyRecovery(int percent)
	{
		var recoveryVal=percent/100f;
		var indexNo=0; //use to fit database index
		for(var i=0;i<eqElf.Length;i++)
		{
			// Skips slots whose resolved fairy is not in the owned array, such as empty slots that
			// got a fresh object.
			if(Array.IndexOf(fairies,getEqFairy(i))<0)
			{
				continue;
			}
			// Each fairy's index is used as its position in fairies, which holds because
			// deleteFairy renumbers the array. Example: percent 25 with mpMax 30 adds ceil(7.5) =
			// 8.
			indexNo=getEqFairy(i).index;//get fit database index
			if(fairies[indexNo].getMp()==fairies[indexNo].mpMax)
			{
				continue;
			}
			fairies[indexNo].addMp(Mathf.Clamp( Mathf.CeilToInt( recoveryVal * fairies[indexNo].mpMax),1,fairies[indexNo].mpMax));
			if(fairies[indexNo].getMp()>=fairies[indexNo].mpMax)
			{
				fairies[indexNo].setMp(fairies[indexNo].mpMax);
			}
		}
	}
	
	//material
	public virtual void  apRecovery(int effectValue)
	{
		addAp(effectValue);
	}
	
	public virtual void addMoney(int val)
	{
		// A total below zero is stored as zero.
		setMoney(Mathf.Clamp(getMoney()+val,0,int.MaxValue));
	}
	public virtual void addCash(int val)
	{
		setCash(Mathf.Clamp(getCash()+val,0,int.MaxValue));
	}
	public virtual void setMoney(int val)
	{
		money=Custom_Coding.encoding(val);
	}
	public virtual int getMoney()
	{
		return int.Parse(Custom_Coding.decoding(money));
	}
	public virtual void setCash(int val)
	{
		cash=Custom_Coding.encoding(val);
	}
	public virtual int getCash()
	{
		return int.Parse(Custom_Coding.decoding(cash));
	}
	public virtual void setMoneyBuffer(int val)
	{
		moneyBuffer=Custom_Coding.encoding(val);
	}
	public virtual int getMoneyBuffer()
	{
		return int.Parse(Custom_Coding.decoding(moneyBuffer));
	}
	public virtual void setCashBuffer(int val)
	{
		cashBuffer=Custom_Coding.encoding(val);
	}
	public virtual int getCashBuffer()
	{
		return int.Parse(Custom_Coding.decoding(cashBuffer));
	}
	
	/*
	* get hero info string with server data type
	* return:string
	*
	*/
	public virtual string getPlayerInfoStr()
	{
		// Format used for the death deadline sent to the server.
		var deathDate="yyyy/MM/dd HH:mm:ss";//time format
		var strResult=null as string;
		var tempSex=(int)sex;//server only accept int
		
		// Builds a query-string fragment that starts with '&'. ap_time is the seconds since
		// timeBuffer[0], clamped to between 0 and apRecoverTime.
		strResult="&ap="+getAp()//should not add addtional property
		+"&ap_Max="+actionPointMax
		+"&exp="+getExp()
		+"&hp="+getHp()//should not add addtional property
		+"&hp_max="+hpMaxFull()
		+"&lv="+getLevel()
		+"&elf_slot1="+eqElf[0]
		+"&elf_slot2="+eqElf[1]
		+"&elf_slot3="+eqElf[2]
		+"&ring_id="+eqRing
		+"&equip_id="+eqArmor
		+"&sex="+tempSex
		+"&anger="+getAnger()//need not add addtional property
		+"&death="+deathPunishment.ToString(deathDate)
		+"&ap_time="+Mathf.Clamp((int)(GlobalVariable.localTime - GlobalVariable.timeBuffer[0]).TotalSeconds,0,GlobalVariable.apRecoverTime)
		+"&box_event="+getFairyBoxEvent()
		+"&box_buy="+getFairyBoxBuy();
		return strResult;
	}
	
	/*
	* get hero's daughter info string with server data type
	* return:string
	*
	*/
	public virtual string getFairyInfoStr(int index)
	{
		var strResult=null as string;
		// index is a position in the fairies array, not a database identifier.
		strResult="&db_id="+fairies[index].databaseIdentifier
		+"&fairy_id="+fairies[index].nr
		+"&lv="+fairies[index].getLevel()
		+"&exp="+fairies[index].getExp()
		+"&mp="+fairies[index].getMp()
		+"&skill="+fairies[index].findDBSkillIndex();
		return strResult;
	}
	
	/*
	* get hero's money and cash info string with server data type
	* return:string
	*
	*/
	public virtual string getMoneyInfoStr()
	{
		var strResult=null as string;
		strResult="&before_money="+getMoneyBuffer()
		+"&after_money="+getMoney();
		return strResult;
	}
	
	public virtual string getCashInfoStr()
	{
		var strResult=null as string;
		strResult="&before_coin="+getCashBuffer()
		+"&after_coin="+getCash();
		return strResult;
	}
	
	
	
	public virtual void addProp(int propsNr)
	{
		addProps(propsNr,1);
	}
	public virtual void addProps(int propsNr, int addValue)
	{
		var changeFlag=false;
		var currentProps=null as props;
		var arrBack=null as ArrayList;
		
		// Every backpack entry with a matching nr is increased; backpack must not be null here.
		for(var i=0;i<backpack.Length;i++)
		{
			currentProps=backpack[i];
			if(propsNr==currentProps.nr)
			{
				currentProps.purchase(addValue);
				changeFlag=true;
			}
			
		}
		//no data add get Count 0 and get data
		if(!changeFlag)
		{
			arrBack=new ArrayList(backpack);
			currentProps=new props(GlobalVariable.propsDatabase[propsNr]);
			currentProps.purchase(addValue);
			currentProps.index=arrBack.Count;
			arrBack.Add(currentProps);
			backpack=arrBack.ToArray(typeof(props)) as props[];
		}
	}
	
	/*
	* return number of props can not get any error(NullReference)
	*/
	public virtual int getPropsStock(int propsNr)
	{
		try
		{
			// getPropIndex returns -1 for an unknown item, and the exception from indexing with -1
			// is caught and turned into 0. This relies on each props.index equalling its array
			// position.
			return backpack[getPropIndex(propsNr)].getCount();
		}
		catch(Exception)
		{
			return 0;
		}
	}
	
	/*
	* return props index no error(NullReference)
	*/
	public virtual int getPropIndex(int propsNr)
	{
		var currentProps=null as props;
		var returnValue=-1;
		
		if(backpack!=null)
		{
		foreach(var p in backpack)
		{
			currentProps=p;
			if(propsNr==currentProps.nr)
			{
				returnValue=currentProps.index;
				break;
			}
		}
		}
		return returnValue;
	}
	
	
	/*
	* return exp base on level
	*/
	public virtual int getTableExp(int lv)
	{
		var returnValue=0;
		// A zero table entry means 0 exp for level 0 or 1 and 999999 for any higher level; an
		// index past the table throws, which getLevel and getNextLevelExp catch.
		if(GlobalVariable.experienceTable[lv]!=0)//avoid Overflow error
		{
			returnValue=GlobalVariable.experienceTable[lv];
		}
		else if(lv<=1)
		{
			returnValue=0;
		}
		else
		{
			returnValue=999999;
		}
		return returnValue;
	}
	
	public virtual void addArmor(int armorNr)
	{
		addArmor(armorNr,1);
	}
	public virtual void addArmor(int armorNr, int addValue)
	{
		var eqTmp=null as Equipment;
		var arrBack=new ArrayList(armors);
		// Adds addValue separate level-1 copies, each with index equal to its array position;
		// addRing does the same without setting level.
		for(var i=0;i<addValue;i++)
		{
			eqTmp=new Equipment(GlobalVariable.armorDatabase[armorNr]);
			eqTmp.index=arrBack.Count;
			eqTmp.level=1;
			arrBack.Add(eqTmp);
		}
		armors=arrBack.ToArray(typeof(Equipment)) as Equipment[];
	}
	public virtual void deleteArmor(string armorDBIndex)
	{
		var arrBack=new ArrayList(armors);
		// Looks up the armor by database identifier, records that identifier in deleteListArmors,
		// removes the item at its stored index, and then renumbers index to match the new
		// positions.
		var dbIndex=(query(armorDBIndex,armors) as Equipment).index;
		deleteListArmors.Add(armorDBIndex);
		arrBack.RemoveAt(dbIndex);
		armors=arrBack.ToArray(typeof(Equipment)) as Equipment[];
		for(var i=0;i<armors.Length;i++){armors[i].index=i;}
	}
	//return object number no error(NullReference)
	public virtual int getArmorsStock(int nr)
	{
		var count=0;
		for(var i=0;i<armors.Length;i++)
		{
			// Counts owned armors with this nr, capped at 999; the ring and fairy versions follow
			// the same rule.
			if(armors[i].nr==nr) count=Mathf.Clamp(count+1,0,999);
		}
		return count;
	}
	
	//can to pass data to specific object
	public virtual void addRing(int ringNr)
	{
		addRing(ringNr,1);
	}
	public virtual void addRing(int ringNr, int addValue)
	{
		var eqTmp=null as Equipment;
		var arrBack=new ArrayList(rings);
		for(var i=0;i<addValue;i++)
		{
			eqTmp=new Equipment(GlobalVariable.ringDatabase[ringNr]);
			eqTmp.index=arrBack.Count;
			arrBack.Add(eqTmp);
		}
		rings=arrBack.ToArray(typeof(Equipment)) as Equipment[];
	}
	public virtual void deleteRing(string ringDBIndex)
	{
		var arrBack=new ArrayList(rings);
		var dbIndex=(query(ringDBIndex,rings) as Equipment).index;
		deleteListRings.Add(ringDBIndex);
		arrBack.RemoveAt(dbIndex);
		rings=arrBack.ToArray(typeof(Equipment)) as Equipment[];
		for(var i=0;i<rings.Length;i++){rings[i].index=i;}
	}
	//return object number no error(NullReference)
	public virtual int getRingsStock(int nr)
	{
		var count=0;
		for(var i=0;i<rings.Length;i++)
		{
			if(rings[i].nr==nr) count=Mathf.Clamp(count+1,0,999);
		}
		return count;
	}
	
	//fairy management
	public virtual void deleteFairy(string fairyDBIndex)
	{
		var arrBack=new ArrayList(fairies);
		var dbIndex=(query(fairyDBIndex,fairies) as Fairies).index;
		deleteListFairies.Add(fairyDBIndex);
		arrBack.RemoveAt(dbIndex);
		fairies=arrBack.ToArray(typeof(Fairies)) as Fairies[];
		for(var i=0;i<fairies.Length;i++){fairies[i].index=i;}
	}
	//return object number no error(NullReference)
	public virtual int getFairyStock(int nr)
	{
		var count=0;
		for(var i=0;i<fairies.Length;i++)
		{
			if(fairies[i].nr==nr) count=Mathf.Clamp(count+1,0,999);
		}
		return count;
	}
	//fairyBox
	public virtual int getFairyBox()
	{
		// Total boxes are the base, event and bought counts added together.
		return getFairyBoxBase()+getFairyBoxEvent()+getFairyBoxBuy();
	}
	
	public virtual void setFairyBoxBase(int val)
	{
		fairyBoxBase=Custom_Coding.encoding(val);
	}
	public virtual int getFairyBoxBase()
	{
		return int.Parse(Custom_Coding.decoding(fairyBoxBase));
	}
	
	public virtual void setFairyBoxEvent(int val)
	{
		fairyBoxEvent=Custom_Coding.encoding(val);
	}
	public virtual int getFairyBoxEvent()
	{
		return int.Parse(Custom_Coding.decoding(fairyBoxEvent));
	}
	
	public virtual void setFairyBoxBuy(int val)
	{
		fairyBoxBuy=Custom_Coding.encoding(val);
	}
	public virtual int getFairyBoxBuy()
	{
		return int.Parse(Custom_Coding.decoding(fairyBoxBuy));
	}
	public virtual void addFairyBoxBuy(int val)
	{
		setFairyBoxBuy(getFairyBoxBuy()+val);
	}
	
	public virtual bool getDeathFlag()
	{
		// True only while localTime is before deathPunishment; the minimum DateTime set by the
		// constructor and removeDeathState never counts as active.
		return GlobalVariable.localTime.CompareTo(deathPunishment)<0 ? true : false;
	}
	
	public virtual void setDeath()
	{
		var deathLvFactor=3;//minute
		// The penalty lasts three minutes per level, so level 7 gives 21 minutes after localTime.
		// It is written to GlobalVariable.player's deadline, not to this object's own field.
		var time=getLevel()*deathLvFactor;
		GlobalVariable.player.deathPunishment=GlobalVariable.localTime+new TimeSpan(0,time,0);
	}
	
	public virtual string getWeakCountdown()
	{
		var strResult=string.Empty;
		if(getDeathFlag())
		{
			// TimeSpan text of the time left on GlobalVariable.player's deadline; empty while no
			// penalty is active.
			strResult=(GlobalVariable.player.deathPunishment-GlobalVariable.localTime).ToString();
		}
		return strResult;
	}
	
	public virtual void removeDeathState()
	{
		deathPunishment=new DateTime();
	}
	
	public virtual string showArmors()
	{
		var s=null as string;
		// Joins one line per armor with newlines; an empty array returns null, because s starts as
		// null.
		for(var i=0;i<armors.Length;i++)
		{
			if(i!=0) s+="\n";
			s+="index : "+armors[i].index+", nr : "+armors[i].nr+", name : "+armors[i].name+", level :"+armors[i].level;
			}
		return s;
	}
	public virtual string showRings()
	{
		var s=null as string;
		for(var i=0;i<rings.Length;i++)
		{
			if(i!=0) s+="\n";
			s+="index : "+rings[i].index+", nr : "+rings[i].nr+", name : "+rings[i].name+", level :"+rings[i].level;
	}
		return s;
	}
		public virtual string showFairies()
		{
		var s=null as string;
		for(var i=0;i<fairies.Length;i++)
		{
			if(i!=0) s+="\n";
			s+="index : "+fairies[i].index+", nr : "+fairies[i].nr+", name : "+fairies[i].name+", level :"+fairies[i].getLevel();
	}
		return s;
	}
	
}
