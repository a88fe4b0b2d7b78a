/*
 * Holds one enemy's stats, drops, encyclopedia info, status counters, skills and growth factors.
 * Hit points are stored twice, in hp/hpMax and in rHp/rHpMax. SetHp and SetHpMax fill the second
 * pair through Custom_Coding.encoding, and GetHp and GetHpMax read it back through decoding. The
 * copy constructor duplicates another enemy, going through those setters and rebuilding the skill
 * array from skill indices via BattleVariables.GetSkillData.
 */
using UnityEngine;
using System;

[Serializable]
public class EnemyData {

	public int id, level, hp = 100, hpMax = 100 ;
	public int attack = 10, defense = 10, luck = 10 ;
	public int dropItemType, dropGold, dropEXP ;
	public string name = "NoName" ; //enemy name
	/// <summary>
	/// Encoded copies of hp and hpMax; they change only through SetHp and SetHpMax.
	/// </summary>
	public string rHp, rHpMax ;
	#region book
	public int infoUnlock ; //0:可顯示, other:need to unlock enemy's info first
	public string race = string.Empty, attribute = string.Empty, size = string.Empty ; //種族,屬性,大小
	public Vector2 pos ;
	#endregion--
	#region state
	public bool isBoss ;
	public int stateStone, statePoison ;
	public float poisonDamage ;
	public int stateBlindness ; //累計被害者受到技能"N草流夢幻泡"的次數
	#endregion--
	#region Skill
	public int[] skillIndex ;
	/// <summary>
	/// Resolved skills matching skillIndex entry by entry once AddSkill has run.
	/// </summary>
	public Skill[] skill ;
	#endregion--

	#region EnemyGrow
	public float hpGrow, hpPow, hpRate = 1 ;
	public float atkGrow, atkPow, atkRate = 1 ;
	public float defGrow, defPow, defRate ;
	#endregion--

	#region enemy info
	public string artist, picVersion, copyright ;
	public string description ;
	public string bookShow = "N" ;
	public Vector2 bookPos ;
	#endregion

	#region normal variables
	public elements atkElement ;
	#endregion--

	public EnemyData () {}

	/// <summary>
	/// Sets hp and hpMax straight to _hp without touching rHp or rHpMax, so GetHp and GetHpMax only
	/// reflect values later passed through the setters.
	/// </summary>
	public EnemyData ( int _id, string _name, int _level, int _hp, int _atk, int _defense, int _luck,
			elements _atkElement, int _dropItemType, int _dropGold, int _dropEXP ) {
		id = _id ;
		name = _name ;
		level = _level ;
		hp = _hp ;
		hpMax = _hp ;
		attack = _atk ;
		defense = _defense ;
		luck = _luck ;
		atkElement = _atkElement ;
		dropItemType = _dropItemType ;
		dropGold = _dropGold ;
		dropEXP = _dropEXP ;
	}

	public EnemyData ( EnemyData _enemy ) {
		id = _enemy.id ;
		name = _enemy.name ;
		infoUnlock = _enemy.infoUnlock ;
		race = _enemy.race ;
		attribute = _enemy.attribute ;
		size = _enemy.size ;
		pos = _enemy.pos ;
		level = _enemy.level ;
		//hp
		SetHp ( (Mathf.Clamp ( _enemy.hp, 0, _enemy.hpMax )) ) ;
		//hpMax
		SetHpMax ( _enemy.hpMax ) ;
		// The calls above clamp the copied hp into 0..hpMax, e.g. 150 with hpMax 100 becomes 100
		// and -5 becomes 0, and run the setters so the encoded fields match.
		attack = _enemy.attack ;
		defense = _enemy.defense ;
		luck = _enemy.luck ;
		atkElement = _enemy.atkElement ;
		dropItemType = _enemy.dropItemType ;
		dropGold = _enemy.dropGold ;
		dropEXP = _enemy.dropEXP ;
		isBoss = _enemy.isBoss ;
		statePoison = _enemy.statePoison ;
		poisonDamage = _enemy.poisonDamage ;
		stateBlindness = _enemy.stateBlindness ;
		stateStone = _enemy.stateStone ;
		// skillIndex is shared with the source as the same array, while skill is first shared and
		// then replaced with a freshly built array when indices exist.
		skillIndex = _enemy.skillIndex ;
		skill = _enemy.skill ;
		if ( skillIndex != null ) {
			AddSkill ( skillIndex ) ;
		}
		hpGrow = _enemy.hpGrow ;
		hpPow = _enemy.hpPow ;
		hpRate = _enemy.hpRate ;
		atkGrow = _enemy.atkGrow ;
		atkPow = _enemy.atkPow ;
		atkRate = _enemy.atkRate ;
		defGrow = _enemy.defGrow ;
		defPow = _enemy.defPow ;
		defRate = _enemy.defRate ;
		artist = _enemy.artist ;
		picVersion = _enemy.picVersion ;
		copyright = _enemy.copyright ;
		description = _enemy.description ;
		bookShow = _enemy.bookShow ;
		bookPos = _enemy.bookPos ;
	}

	public virtual void AddSkill ( int[] _sk ) {
		Skill[] tSk = new Skill[ _sk.Length ] ;
		// Builds a new array with one entry per index, in the same order, so an empty index array
		// gives an empty skill array.
		for ( int x = 0; x < tSk.Length; x++ ) tSk[ x ] = BattleVariables.GetSkillData ( _sk[ x ] ) ;
		skill = tSk ;
	}

//------------------
	public virtual void SetHp ( int _value ) {
		hp = _value ;
		rHp = Custom_Coding.encoding ( _value ) ;
	}

	public virtual int GetHp () {
		// Parses whatever decoding returns as an int, so it depends on rHp having been set through
		// SetHp.
		return int.Parse ( Custom_Coding.decoding ( rHp ) ) ;
	}
//------------------
	public virtual void SetHpMax ( int _value ) {
		hpMax = _value ;
		rHpMax = Custom_Coding.encoding ( _value ) ;
	}

	public virtual int GetHpMax () {
		return int.Parse ( Custom_Coding.decoding ( rHpMax ) ) ;
	}
//------------------
	public virtual string showVariable () {
		string rtString = "" ;
		rtString = "id : " + id
			+ ", name : " + name
			+ ", infoUnlock : " + infoUnlock
			+ ", race : " + race
			+ ", attribute : " + attribute
			+ ", size : " + size
			+ ", pos : " + pos
			+ ", level : " + level
			+ ", hp : " + hp
			+ ", hpMax : " + hpMax
			+ ", attack : " + attack
			+ ", defense : " + defense
			+ ", luck : " + luck
			+ ", atkElement : " + atkElement
			+ ", dropItemType : " + dropItemType
			+ ", dropGold : " + dropGold
			+ ", dropExp : " + dropEXP
			+ ", isBoss : " + isBoss
			+ ", stateStone : " + stateStone
			+ ", statePoison : " + statePoison
			+ ", poisonDamage : " + poisonDamage
			+ ", stateBlindness : " + stateBlindness
			+ ", skillIndex : " + skillIndex
			+ ", skill : " + skill
			+ ", hpGrow : " + hpGrow
			+ ", hpPow : " + hpPow
			+ ", hpRate : " + hpRate
			+ ", atkGrow : " + atkGrow
			+ ", atkPow : " + atkPow
			+ ", atkRate : " + atkRate
			+ ", defGrow : " + defGrow
			+ ", defPow : " + defPow
			+ ", defRate : " + defRate
			+ ", artist : " + artist
			+ ", picVersion : " + picVersion
			+ ", copyright : " + copyright
			+ ", description : " + description
			+ ", bookShow : " + bookShow
			+ ", bookPos : " + bookPos
			;
		return rtString ;
	}

} //class End~
