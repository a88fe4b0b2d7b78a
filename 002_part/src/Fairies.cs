/*
 * Holds one fairy's catalogue and progress data and derives its stats for two roles: a
 * player-owned fairy, through getFightingData, and a monster, through getMonsterData. Level,
 * current MP and total experience are stored only as strings encoded by Custom_Coding, and their
 * getters decode and parse them on every read. levelCheckOut, run by init and so by the copy
 * constructor, first rebuilds the level from experience against GlobalVariable.experienceTable,
 * then derives the MP cap, ATK, set-up cost, next-level threshold and equipped skill from that
 * level. Growth figures are read from the GlobalVariable.fairyDatabase entry at position nr, not
 * from this object's own base fields.
 */
using UnityEngine;

[System.Serializable]
public class Fairies
{
	//properties
	public string databaseIdentifier;					//string value:F+index-serialNumber("F019-23")
	public int index;							//F1 -> index = 1 , F1000 -> index = 1000 , F2011 -> index = 2011
	/// <summary>
	/// Used as the index into GlobalVariable.fairyDatabase by every stat formula, so it must be a
	/// valid position there; getCost treats 0 as the empty slot and returns cost 0.
	/// </summary>
	public int nr;
	/// <summary>
	/// Encoded through Custom_Coding like mp and totalExp; read them through getLevel(level), getMp
	/// and getExp rather than directly.
	/// </summary>
	private string level;								//current level
	public int levelMax;							//highest level
	public string name;
	public string race; 
	public string rare;
	public string attribute;
	public elements atkElement;						//enmey attack element
	public string description;						//comments and discreptions
	public int setUpCost;
	public int[] skillOpenLv;
	public int[] skillIndex;							//skill1 is default
	public int[] monsterSkillIndex;				//support 3 chain skills
	public int eqSkillIndex;						//equip skill
	public int atk;									//base ATK
	public int atkGrowUpBefore;						//lv 1 ~ lv n - 1
	public int atkGrowUpAfter;						//lv n ~ lv 99
	private string mp;							//current mp
	public int mpMax;								//MP
	public int mpGrowUpBefore;						//lv 1 ~ lv n - 1
	public int mpGrowUpAfter;						//lv n ~ lv 99
	public int matureLevel;							//mature level 'n'
	public float upgradeExpRate;
	private string totalExp;							//total exp in this level
	public int nextLevelExp;						//next level needed exp
	public int eqHp;								//equip status up
	public int eqAtk;
	public int eqDef;
	public int eqLuk;
	public int eqAgi;
	/// <summary>
	/// Returned by getNextLevelExp once the fairy is at levelMax, as a threshold that cannot be
	/// reached.
	/// </summary>
	private int expMax;
	//enemy status
	public int hp;
	public float hpGrow;
	public float hpPow;
	public float hpRate = 1.0f;
	public float atkGrow;
	public float atkPow;
	public float atkRate = 1.0f;								//Enemy  usage
	public int def;
	public float defGrow;
	public float defPow;
	public float defRate;
	public int money;
	public int cash;
	public string size;
	public Vector2 pos;
	public int dropTable;
	//for show 
	public bool apply;
	public int count;								//acquired number
	//store usage
	public string sale = "N";								//on sale
	public string artist;							//illustrator
	public string picVersion;						//picture version
	public string copyright;
	//book usage
	public string bookShow = "N";
	public Vector2 bookPos;
	public int picNr;
	//no fairy: a blank one; Equals compares references, so none of the player's fairies equals it
	public static Fairies nullFairy = new Fairies();
	
	//initial
	public Fairies()
	{
		// Leaves level, mp and totalExp null and does not call init; they hold values only after
		// setLevel, setMp and setExp are called.
		databaseIdentifier = "0";
		levelMax = 1;
		name = "NoName";
		rare = "C";
		attribute = "無";
		description = string.Empty;
		setUpCost = 100;
		skillOpenLv = new int[3]{50,50,50};
		skillIndex = new int[3];
		atk = 10;
		mpMax = 99;
		nextLevelExp = 500000;
		expMax = 99999999;
		hpRate = 1.0f;
		atkRate = 1.0f;
	}
	
	//copy constructor
	public Fairies(Fairies fairy) : this()
	{
		// The array fields are reference types, so the copy and the source share the same
		// skillOpenLv, skillIndex and monsterSkillIndex arrays.
		databaseIdentifier = fairy.databaseIdentifier;
		nr = fairy.nr;
		level = fairy.level;						
		levelMax = fairy.levelMax;						
		name = fairy.name;
		race = fairy.race;																
		rare = fairy.rare;							
		attribute = fairy.attribute;
		atkElement = fairy.atkElement;
		description = fairy.description;					
		setUpCost = fairy.setUpCost;
		skillOpenLv = fairy.skillOpenLv;						
		skillIndex = fairy.skillIndex;							
		monsterSkillIndex = fairy.monsterSkillIndex;				
		eqSkillIndex = fairy.eqSkillIndex;						
		atk = fairy.atk;
		atkGrowUpBefore = fairy.atkGrowUpBefore;					
		atkGrowUpAfter = fairy.atkGrowUpAfter;					
		mp = fairy.mp;							
		mpMax = fairy.mpMax;								
		mpGrowUpBefore = fairy.mpGrowUpBefore;					
		mpGrowUpAfter = fairy.mpGrowUpAfter;					
		matureLevel = fairy.matureLevel;							
		upgradeExpRate = fairy.upgradeExpRate;					
		totalExp = fairy.totalExp;						
		nextLevelExp = fairy.nextLevelExp;	//levelCheckOut() calculated					
		eqHp = fairy.eqHp;
		eqAtk = fairy.eqAtk;								
		eqDef = fairy.eqDef;
		eqLuk = fairy.eqLuk;	
		eqAgi = fairy.eqAgi;
		//enemy status										
		hp = fairy.hp;
		hpGrow = fairy.hpGrow;
		hpPow = fairy.hpPow;
		hpRate = fairy.hpRate;
		atkGrow = fairy.atkGrow;
		atkPow = fairy.atkPow;							
		atkRate = fairy.atkRate;							
		def = fairy.def;
		defGrow = fairy.defGrow;
		defPow = fairy.defPow;
		defRate = fairy.defRate;
		money = fairy.money;
		cash = fairy.cash;
		size = fairy.size;
		pos = fairy.pos;
		dropTable = fairy.dropTable;	
		//for show 					
		apply = fairy.apply;
		count = fairy.count;							
		//store usage							
		sale = fairy.sale;	
		artist = fairy.artist;						
		picVersion = fairy.picVersion;						
		copyright = fairy.copyright;
		//book usage
		bookShow = fairy.bookShow;
		bookPos = fairy.bookPos;
		picNr = fairy.picNr;
		
		// Recomputes level, mpMax, atk, setUpCost, nextLevelExp and the equipped skill from the
		// copied experience, so the copied values of those fields are replaced.
		this.init();
	}
	
	//constructor
	public Fairies(string databaseIdentifier, int index, int nr, int picNr) : this()
	{
		// Unlike the copy constructor, this does not run init; setExp and setMp must be called
		// before levelCheckOut, because it decodes both.
		this.databaseIdentifier = databaseIdentifier;
		this.index = index;
		this.nr = nr;
		this.picNr = picNr;
	}
	
	//Cross class call new function clone
	public virtual Fairies clone(Fairies fairy)
	{
		return new Fairies(fairy);
	}
	
	public virtual FairyData getFightingData()
	{
		// Passes the stored level as decoded; it is not recomputed from experience here, so a
		// levelCheckOut beforehand keeps it in step.
		return new FairyData(nr, name, this.getLevel(this.level), matureLevel, this.getMp(), mpMax, atk, this.atkElement, this.getExp(), this.nextLevelExp, upgradeExpRate, eqSkillIndex);
	}
	
	public virtual EnemyData getMonsterData()
	{
		EnemyData bufferData = new EnemyData();
		// Enemy ids are offset from nr, so nr 19 gives id 1019.
		bufferData.id = this.nr + 1000;
		bufferData.name = this.name;
		bufferData.race = this.race;
		bufferData.size = this.size;
		bufferData.pos = this.pos;
		bufferData.skillIndex = this.monsterSkillIndex;
		bufferData.hpMax = this.getHpInEnemy();
		bufferData.attack = this.getAtkInEnemy();
		bufferData.defense = this.getDefInEnemy();
		bufferData.atkElement = this.atkElement;
		bufferData.dropItemType = this.dropTable;
		bufferData.dropGold = this.money;
		bufferData.dropEXP = this.getExp();
		
		return new EnemyData(bufferData);
	}
	
	public virtual void setLevel(int lv)
	{
		level = Custom_Coding.encoding(lv);
	}

	public virtual int getLevel(string lv)
	{
		return int.Parse(Custom_Coding.decoding(lv));
	}

	public virtual int getLevel()
	{
		// Walks the table upward from level 0, keeping the last level whose threshold the
		// experience reaches; with thresholds 0, 0, 100, 300 and 150 exp, levels 0 to 2 pass, 3
		// fails and the result is 2.
		int lv = 0;
		if(levelMax > 0)
		{
			for(int i = 0; i <= levelMax; i++)
			{
				if(this.getExp() >= this.getTableExp(i))
				{
					lv = i;
				}
				else
				{
					break;
				}
			}
		}
		else
		{
			Debug.LogError("Level exp data error");
		}
		return lv;
	}
	
	public virtual int getCost()
	{
		int cost = 0;
		int costFactor = 0;
		if(this.nr != 0)
		{
			if(this.rare == "C")
				cost = 5;
			else if(this.rare == "U")
				cost = 8;
			else if(this.rare == "R")
				cost = 11;
			else if(this.rare == "R+")
				cost = 14;
			else
			{
				Debug.LogError("the fairy rare code error");
				cost = 20;
			}
			//cost save for levelUp
			costFactor = this.getLevel(this.level) / 5;
			// Every 5 levels lowers the cost by one, never below 1; rare "R" (11) at level 23
			// gives 11 - 4 = 7, and at level 60 gives 11 - 12, clamped to 1.
			cost = Mathf.Clamp(cost - costFactor, 1, cost);//min = 1 , max = cost
			return cost;		
		}
		else//when nr == 0
			return cost;
	}

	public virtual int getRareValue()
	{
		// Orders the rarity codes C < U < R < R+ as 1 to 4; an unknown code gives 0.
		int value = 0;
		if(this.rare == "C")
			value = 1;
		else if(this.rare == "U")
			value = 2;
		else if(this.rare == "R")
			value = 3;
		else if(this.rare == "R+")
			value = 4;
		else
		{
			Debug.LogError("the fairy rare code error");
			value = 0;
		}
		return value;
	}

	public virtual void setExp(int exp)
	{
		// Experience never exceeds the threshold of levelMax, so getLevel cannot report a level
		// above levelMax.
		totalExp = Custom_Coding.encoding(Mathf.Clamp(exp, 0, getTableExp(levelMax)));
	}

	public virtual int getExp()
	{
		return int.Parse(Custom_Coding.decoding(totalExp));
	}

	/**<summary>Check mp , atk , level , upgradeMoney , skills</summary> */
	public virtual void levelCheckOut()
	{
		// The level must be stored first, because getMpInFairy, getAtkInFairy, getCost and
		// skillCheckOut all decode the stored level; the MP is then clamped to the new cap.
		this.setLevel(this.getLevel());//0 <= level <= levelMax
		this.mpMax = this.getMpInFairy();//0 <= mpMax
		this.setMp(Mathf.Clamp(this.getMp(), 0, mpMax));
		this.atk = this.getAtkInFairy();//0 <= atk
		this.setUpCost = this.getCost();
		this.nextLevelExp = this.getNextLevelExp();
		this.skillCheckOut();
		this.setExp(Mathf.Clamp(this.getExp(), 0, this.getTableExp(this.levelMax)));
	}

	public virtual int getNextLevelExp()
	{	
		int exp = 0;
		int level;
		level = getLevel();
		// At the top level there is no next threshold, so expMax is reported instead; a level
		// above levelMax logs an error and returns 0.
		if(level == levelMax)
			exp = this.expMax;
		else if(level < levelMax)
			exp = getTableExp(level + 1);
		else
			Debug.LogError("Level error");
		return exp;
	}

	public virtual int getNextLevelExp(int nowLv)
	{	
		int exp = 0;
		if(nowLv == levelMax)
			exp = this.expMax;
		else if(nowLv < levelMax)
			exp = getTableExp(nowLv + 1);
		else
			Debug.LogError("Level error");
		return exp;
	}

	public virtual void getPlayerFairy(FairyData fairy)
	{
		// The level is set before the MP, because setMp clamps against getMpInFairy, which reads
		// the stored level. setUpCost and the equipped skill are not recomputed here.
		this.setLevel(fairy.level); 
		this.setMp(fairy.mp); 
		this.mpMax = fairy.mpMax; 
		this.atk = fairy.atk; 
		this.setExp(fairy.totalExp);
		this.nextLevelExp = fairy.nextLevelExp;
	}

	public virtual int getMpInFairy()
	{
		return this.getMpInFairy(this.getLevel(level));
	}

	public virtual int getMpInFairy(int lv)
	{
		int newMp = 0;
		
		// Grows by the "before" rate up to matureLevel - 1 and by the "after" rate from
		// matureLevel on; with base 20, before 2, after 5 and matureLevel 10, level 12 gives 20 +
		// 8*2 + 3*5 = 51 and level 5 gives 20 + 4*2 = 28.
		newMp = GlobalVariable.fairyDatabase[nr].mpMax +
				((lv <= matureLevel - 1 ? lv : matureLevel - 1) - 1) * GlobalVariable.fairyDatabase[nr].mpGrowUpBefore +
				(lv < matureLevel ? 0 : lv - matureLevel + 1) * GlobalVariable.fairyDatabase[nr].mpGrowUpAfter;
		return newMp;
	}
	
	public virtual int getAtkInFairy()
	{
		return this.getAtkInFairy(this.getLevel(level));
	}
	
	//for fairy atk value
	public virtual int getAtkInFairy(int lv)
	{
		int newAtk = 0;
		// Same two-rate shape as getMpInFairy, using the ATK growth fields.
		newAtk = GlobalVariable.fairyDatabase[nr].atk +
				((lv <= matureLevel - 1 ? lv : matureLevel - 1) - 1) * GlobalVariable.fairyDatabase[nr].atkGrowUpBefore +
				(lv < matureLevel ? 0 : lv - matureLevel + 1) * GlobalVariable.fairyDatabase[nr].atkGrowUpAfter;
		return newAtk;
	}
	
	public virtual int getHpInEnemy()
	{
		return this.getHpInEnemy(this.getLevel(level));
	}
	
	public virtual int getHpInEnemy(int lv)
	{
		int newEnemyHp = 0;
		newEnemyHp = this.growingFunction(lv, GlobalVariable.fairyDatabase[nr].hp, GlobalVariable.fairyDatabase[nr].hpGrow, GlobalVariable.fairyDatabase[nr].hpPow, GlobalVariable.fairyDatabase[nr].hpRate);
		
		return newEnemyHp;
	}
	
	public virtual int getAtkInEnemy()
	{
		return this.getAtkInEnemy(this.getLevel(level));
	}
	
	public virtual int getAtkInEnemy(int lv)
	{
		int newEnemyAtk = 0;
		newEnemyAtk = this.growingFunction(lv, GlobalVariable.fairyDatabase[nr].atk, GlobalVariable.fairyDatabase[nr].atkGrow, GlobalVariable.fairyDatabase[nr].atkPow, GlobalVariable.fairyDatabase[nr].atkRate);
		
		return newEnemyAtk;
	}
	
	public virtual int getDefInEnemy()
	{
		return this.getDefInEnemy(this.getLevel(level));
	}
	
	public virtual int getDefInEnemy(int lv)
	{
		int newEnemyDef = 0;
		newEnemyDef = this.growingFunction(lv, GlobalVariable.fairyDatabase[nr].def, GlobalVariable.fairyDatabase[nr].defGrow, GlobalVariable.fairyDatabase[nr].defPow, GlobalVariable.fairyDatabase[nr].defRate);
		
		return newEnemyDef;
	}
	
	public virtual int growingFunction(int lv, int baseValue, float growingValue, float growingPow, float rate)
	{
		int newValue = 0;
		// Value = (base + grow * lv^pow) * rate, truncated; base 100, grow 2, pow 2 and rate 1.5
		// at level 10 give (100 + 200) * 1.5 = 450.
		newValue = (int) ( ( (float) baseValue + (growingValue * Mathf.Pow((float) lv, growingPow)) ) * rate);
		return newValue;
	}

	public virtual void setMp(int val)
	{
		// The cap is recomputed from the stored level on each call, not read from mpMax.
		mp = Custom_Coding.encoding(Mathf.Clamp(val, 0, this.getMpInFairy()));
	}

	public virtual int getMp()
	{
		return int.Parse(Custom_Coding.decoding(mp));
	}

	public virtual void addMp(int val)
	{
		// With mp 40 and a cap of 51, adding 20 gives 51 and adding -50 gives 0.
		this.setMp(Mathf.Clamp(this.getMp() + val, 0, this.getMpInFairy()));
	}

	public virtual void init()
	{
		this.levelCheckOut();
	}

	//check out skill 
	public virtual void skillCheckOut()
	{
		bool val = false;
		// The equipped skill is kept only if it matches a slot whose unlock level in skillOpenLv
		// (same position) has been reached; otherwise slot 0 is equipped, whatever its unlock
		// level.
		for(int i = 0; i < skillIndex.Length; i++)
		{
			if(eqSkillIndex == skillIndex[i])
			{
				if(this.getLevel(level) >= skillOpenLv[i])
				{
					val = true;
					break;
				}
			}
		}
		if(val == false)
			eqSkillIndex = skillIndex[0];
	}

	//For fairy list skill selection, but save in playerData.skills
	public virtual int findDBSkillIndex()
	{
		int index = 0;
		// Returns the 1-based slot of the equipped skill, or 0 when no slot matches; if several
		// slots match, the last one wins.
		for(int i = 0; i < skillIndex.Length; i++)
		{
			if(eqSkillIndex == skillIndex[i])
				index = i + 1;//for DB
		}
		return index;
	}

	public virtual bool isMature()
	{
		return this.isMature(this.getLevel(level));
	}
	
	public virtual bool isMature(int lv)
	{
		return (lv >= matureLevel ? true : false);
	}

	//Cross struct get exp data
	public virtual int getTableExp(int lv)
	{
		int exp = 0;
		// Without a table, or for an index outside it, levels below 1 need 0 exp and every other
		// level needs 999999.
		if(GlobalVariable.experienceTable == null)
		{
			if(lv < 1)
				exp = 0;
			else
				exp = 999999;
		}
		else
		{
			try
			{
				exp = GlobalVariable.experienceTable[lv];
			}
			catch(System.Exception)
			{
				if(lv < 1)
					exp = 0;
				else
					exp = 999999;
			}
		}
		return exp;
	}
	
	public virtual string getTextureNr()
	{
		string picNr = string.Empty;
		// Picks the picture variant by maturity, so nr 19 gives "19b" once mature and "19a"
		// before.
		if(isMature() == true)
			picNr = nr + "b";
		else
			picNr = nr + "a";
		return picNr;
	}

	//drop money when be killed
	public virtual int getDropMoney()
	{
		return getDropMoney(getLevel(level));
	}
	
	//drop money when be killed
	public virtual int getDropMoney(int lv)
	{
		// Scales money by (hp / 5 + atk + def) / 15 at that level; money 3 with hp 500, atk 120
		// and def 80 gives 3 * 300 / 15 = 60.
		return (int)(money * ((getHpInEnemy(lv)/5.0f + getAtkInEnemy(lv) + getDefInEnemy(lv))/15.0f));
	}
	
	public virtual string showVariable()
	{
		// Builds a one-line debug dump; level, MP and total experience appear decoded.
		return "databaseIdentifier : " + databaseIdentifier + ", Nr : " + nr + ", level : " + getLevel(level) +", max level : " + levelMax + ", name : " + name + ", race : " + race + ", rare : " + rare + ", attribute : " + attribute + ", atkElement : " + atkElement + ", description : " + description + ", setUpCost : " + setUpCost + ", skillOpenLv : " + skillOpenLv + ", skillIndex : " + skillIndex + ", monsterSkillIndex : " + monsterSkillIndex + ", eqSkillIndex : " + eqSkillIndex + ", atk : " + atk + ", atkGrowUpBefore : " + atkGrowUpBefore + ", atkGrowUpAfter : " + atkGrowUpAfter + ", mp : " + getMp() + ", mpMax : " + mpMax + ", mpGrowUpBefore : " + mpGrowUpBefore + ", mpGrowUpAfter : " + mpGrowUpAfter + ", matureLevel : " + matureLevel + ", upgradeExpRate : " + upgradeExpRate + ", totalExp : " + getExp() + ", newtLevelExp : " + nextLevelExp + ", eqHp : " + eqHp + ", eqDef : " + eqDef + ", eqLuk : " + eqLuk + ", hp : " + hp + ", hp grow : " + hpGrow + ", hp pow : " + hpPow + ", hp rate : " + hpRate + ", atk grow : " + atkGrow + ", atk pow : " + atkPow + ", atk rate : " + atkRate + ", def : " + def + ", def grow : " + defGrow + ", def pow : " + defPow + ", def rate : " + defRate + ", money : " + money + ", case : " + cash + ", size : " + size + ", pos : " + pos + ", dropTable : " + dropTable + ", applye : " + apply + ", sale : " + sale + ", artist : " + artist + ", picVersion : " + picVersion + ", copyright : " + copyright + ", bookShow : " + bookShow + ", bookPos : " + bookPos;
	}
	
}
