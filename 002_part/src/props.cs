/*
 * Describes one item: its identity, price, effect and owned count, where the count is kept encoded
 * through Custom_Coding. use() checks that the count is positive, sends effectType and effectValue
 * to effect(), and then takes one away. effect() picks an HP, MP, anger, AP or status-clearing
 * helper for either a CharacterData or a Figure target. setSelect() derives isNeedSelect from
 * effectType, and getEffectDescription() turns the effect into display text.
 */
using UnityEngine;


[System.Serializable]
public class props
{
	#region variables
	//==============獨特編碼
	public string databaseIdentifier;
	public int	index;
	public int	nr;
	public string	name;
	public int	effectType;
	public int	effectValue;
	public string	description;
	public int	price;
	public int	credit = 0;
	/// <summary>
	/// Holds the encoded form of the count, so read and write it only through getCount and
	/// setCount. Only the first constructor and the copy constructor give it a value.
	/// </summary>
	private string	count;
	public int	maxCount=99;
	public bool	tagFight;
	public Vector4	texPos;
	/// <summary>
	/// Set by setSelect. It is true only for effect types 2 and 3, which act on a single fairy
	/// chosen by index.
	/// </summary>
	public bool isNeedSelect;
	public int fairyIndex;
	public int picNr;
	#endregion

	#region construct function
	/// <summary>
	/// setSelect reads effectType, so it must run after effectType is assigned here.
	/// </summary>
	public props(int nr, string name, int effectType, int effectValue, string description, int price, int count, bool tagFight, Vector4 texPos, int picNr)
	{
		databaseIdentifier = "0";
		maxCount = 99;

		this.nr =nr;
		this.name = name;
		this.effectType	= effectType;
		this.effectValue = effectValue;
		this.description = description;
		this.price =price;
		setCount(count);
		this.tagFight = tagFight;
		this.texPos =texPos;
		this.picNr =picNr;
		setSelect();
	}
	
	
	public props(int nr, string name, int effectType, int effectValue, string description, int price)
	{
		databaseIdentifier = "0";
		maxCount = 99;

		this.nr				=nr;
		this.name			=name;
		this.effectType		=effectType;
		this.effectValue	=effectValue;
		this.description	=description;
		this.price			=price;
		setSelect();
	}
	
	
	public props()
	{
		databaseIdentifier = "0";
		maxCount = 99;
	}
	
	
	/// <summary>
	/// This constructor sets no effect data and does not call setSelect, so isNeedSelect stays
	/// false. maxCount is still 99 from its field initializer.
	/// </summary>
	public props(string databaseIdentifier, int index, int nr)
	{
		this.databaseIdentifier = databaseIdentifier;
		this.index = index;
		this.nr =nr;
	}
	
	
	/// <summary>
	/// The encoded count string is copied as is, without decoding and re-encoding it.
	/// databaseIdentifier is reset to "0", maxCount to 99, and fairyIndex is not copied.
	/// </summary>
	public props(props prop)
	{
		databaseIdentifier = "0";
		maxCount = 99;

		this.index =prop.index;
		this.nr =prop.nr;
	
		this.name = prop.name;
		this.effectType	= prop.effectType;
		this.effectValue = prop.effectValue;
		this.description = prop.description;
		
		this.price = prop.price;
		this.credit = prop.credit;
			
		this.count = prop.count;
		this.tagFight =prop.tagFight;
		this.texPos =prop.texPos;
		
		isNeedSelect =prop.isNeedSelect;
		
		picNr =prop.picNr;
	}
	#endregion
	
	#region functioinCount
	virtual public void setCount(int val)
	{
		count	=Custom_Coding.encoding(val);
	}
	
	virtual public int getCount()
	{
		// Decodes the stored string and parses it as an int, so the stored text must decode to
		// digits.
		return int.Parse(Custom_Coding.decoding(count));
	}
	
	virtual public void addCount(int val)
	{
		// Clamps the new total to 0..maxCount. For example, 98 + 5 gives 99 and 0 − 1 gives 0, so
		// any amount over the cap is dropped silently.
		setCount(Mathf.Clamp(getCount()+val, 0, maxCount));
	}
	
	virtual public void purchase(int addCount)		//購買增加道具量
	{
		// Because addCount caps the total, buying 10 while holding 95 leaves 99.
		this.addCount(addCount);
	}
	
	/// <summary>
	/// A slot with no item: nr 0, the blank default of propsDatabase.
	/// </summary>
	virtual public bool isEmpty()
	{
		return nr == 0;
	}
	#endregion
	
	#region functionEffect
	/// <summary>
	/// Applies the effect with fairy index 0 before spending one item. Only a positive count lets
	/// the effect run.
	/// </summary>
	virtual public void use(CharacterData target)
	{
		if(getCount()>0)
		{
			effect(effectType,effectValue,0,target);
			addCount(-1);
		}
		else
			Debug.LogWarning("道具數量不足");
	}
	
	virtual public void use(Figure target)
	{
		if(getCount()>0)
		{
			effect(effectType,effectValue,0,target);
			addCount(-1);
		}
		else
			Debug.LogWarning("道具數量不足");
	}

	/// <summary>
	/// The index chooses the fairy for the single-fairy MP effects (types 2 and 3).
	/// </summary>
	virtual public void use(CharacterData target, int index)
	{
		if(getCount()>0)
		{
			effect(effectType,effectValue,index,target);
			addCount(-1);
		}
		else
			Debug.LogWarning("道具數量不足");
	}
	
	virtual public void use(Figure target, int index)
	{
		if(getCount()>0)
		{
			effect(effectType,effectValue,index,target);
			addCount(-1);
		}
		else
			Debug.LogWarning("道具數量不足");
	}
	
	virtual public void hpRecovery(int restoration, CharacterData target)
	{
		// The result is clamped between 0 and GetHpMax, so a negative restoration cannot take HP
		// below zero.
		target.SetHp( Mathf.Clamp(target.GetHp() + restoration, 0,target.GetHpMax() ) );
	}
	
	virtual public void hpRecovery(int restoration, Figure target)
	{
		target.addHp(restoration);
		
		// The Figure version adds first and then caps at hpMaxFull. It sets no lower bound here.
		if(target.getHp() > target.hpMaxFull())
			target.setHp(target.hpMaxFull());
	}
	
	
	virtual public void hpRecoveryPercent(int percent, CharacterData target)
	{
		// The gain is a share of max HP: with max 200 and percent 25 it is +50. The sum is clamped
		// to 0..max and cast to int, which truncates.
		target.SetHp( (int)Mathf.Clamp(target.GetHp() + target.GetHpMax() *(percent*1f /100 ),0,target.GetHpMax()));
	}
	
	virtual public void hpRecoveryPercent(int percent, Figure target)
	{
		target.addHp((int)(target.hpMaxFull() *(percent*1f /100)) );
		
		if(target.getHp() > target.hpMaxFull())
			target.setHp(target.hpMaxFull());
	}
	
	virtual public void mpRecovery(int restoration, int index, CharacterData target)
	{
		target.Fairy[index].SetMp(Mathf.Clamp(target.Fairy[index].GetMp() + restoration,0,target.Fairy[index].GetMpMax()) );
	}
	
	virtual public void mpRecovery(int restoration, int index, Figure target)
	{
		// Any MP bounds for a Figure's fairy are left to addMp.
		target.getEqFairy(index).addMp(restoration);
	}
	
	virtual public void mpRecoveryPercent(int percent, int index, CharacterData target)
	{
		target.Fairy[index].SetMp( (int)Mathf.Clamp(target.Fairy[index].GetMp() + target.Fairy[index].GetMpMax() *(percent *1f /100),0,target.Fairy[index].GetMpMax() ) );
	}
	
	
	virtual public void mpRecoveryPercent(int percent, int index, Figure target)
	{
		// Example: mpMax 120 and percent 10 add 12 MP. The int cast drops any fraction.
		target.getEqFairy(index).addMp((int)(target.getEqFairy(index).mpMax*percent*1f / 100 ));
	}
	
	virtual public void allMpRecovery(int restoration, CharacterData target)
	{
		// Each fairy in Fairy is clamped on its own to 0..its GetMpMax.
		foreach(FairyData i in target.Fairy)
			i.SetMp(Mathf.Clamp( i.GetMp() + restoration,0,i.GetMpMax()));
	}
	
	virtual public void allMpRecovery(int restoration, Figure target)
	{
		// Walks every slot index up to eqElf.Length and fetches each fairy through getEqFairy.
		for(int i =0; i<target.eqElf.Length;++i)
			target.getEqFairy(i).addMp(restoration);
	}
	
	virtual public void allMpRecoveryPercent(int percent, CharacterData target)
	{
		foreach(FairyData i in target.Fairy)
			i.SetMp( (int)Mathf.Clamp( i.GetMp() + i.GetMpMax() *(percent*1f/100),0,i.GetMpMax()));
	}
	
	virtual public void allMpRecoveryPercent(int percent, Figure target)
	{
		for(int i =0; i<target.eqElf.Length;++i)
			target.getEqFairy(i).addMp((int)(target.getEqFairy(i).mpMax*percent*1f/100 ));
	}
	
	virtual public void stoneRemove(CharacterData target)
	{
		// The stone, poison and blindness removers each zero the matching turn counter.
		target.SetStoneTurn(0);
	}
	
	virtual public void poisonRemove(CharacterData target)
	{
		target.SetPoisonTurn(0);
	}
	
	virtual public void blindnessRemove(CharacterData target)
	{
		target.SetBlindnessTurn(0);
	}
	
	virtual public void apRecovery(int val)
	{
		// Ignores any target and always restores AP on GlobalVariable.player.
		GlobalVariable.player.apRecovery(val);
	}
	
	virtual public void angerRecovery(int restoration, CharacterData target)
	{
		// Anger is kept between 0 and a fixed 500.
		target.SetAnger(Mathf.Clamp(target.GetAnger() + restoration, 0, 500));
	}
	
	virtual public void angerRecovery(int restoration, Figure target)
	{
		target.addAnger(restoration);
	}
	
	/// <summary>
	/// For a Figure this only restores HP by percent. The CharacterData version also zeroes the
	/// stone, poison and blindness turns.
	/// </summary>
	virtual public void hpAbnormalRecovery(int percent, Figure target)
	{
		hpRecoveryPercent(percent,target);
	}
	
	virtual public void hpAbnormalRecovery(int percent, CharacterData target)
	{
		hpRecoveryPercent(percent,target);
		stoneRemove(target);
		poisonRemove(target);
		blindnessRemove(target);
	}
	#endregion
	
	#region functionEffectType
	/// <summary>
	/// Types 9 and 10 have no case here and reach the warning. Types 12 and 13 are accepted but
	/// change nothing. use() still spends one item in all of these cases.
	/// </summary>
	virtual public void effect(int type, int val, int index, CharacterData target)
	{
		switch(type)
		{
			case 0:
				hpRecovery(val, target);
				break;
			case 1:
				hpRecoveryPercent(val, target);
				break;
			case 2:
				mpRecovery(val, index, target);
				break;
			case 3:
				mpRecoveryPercent(val, index, target);
				break;
			case 4:
				allMpRecovery(val, target);
				break;
			case 5:
				allMpRecoveryPercent(val, target);
				break;
			case 6:
				stoneRemove(target);
				break;
			case 7:
				poisonRemove(target);
				break;
			case 8:
				blindnessRemove(target);
				break;
			case 11:
				angerRecovery(val, target);
				break;
			case 12:
				break;
			case 13: 
				break;
			case 14:
				hpAbnormalRecovery(val, target);
				break;
			default:
				Debug.LogWarning(effectType+"沒有這個效果");
				break;
		}
	}
	
	/// <summary>
	/// Types 6, 7 and 8 have no case for a Figure and reach the warning. Type 9 restores AP on the
	/// global player, and types 10, 12 and 13 change nothing.
	/// </summary>
	virtual public void effect(int type, int val, int index, Figure target)
	{
		switch(type)
		{
			case 0:
				hpRecovery(val, target);
				break;
			case 1:
				hpRecoveryPercent(val, target);
				break;
			case 2:
				mpRecovery(val, index, target);
				break;
			case 3:
				mpRecoveryPercent(val, index, target);
				break;
			case 4:
				allMpRecovery(val, target);
				break;
			case 5:
				allMpRecoveryPercent(val, target);
				break;
			case 9:
				apRecovery(val);
				break;
			case 11:
				angerRecovery(val, target);
				break;
			case 10:
				break;
			case 12:
				break;
			case 13: 
				break;
			case 14:
				hpAbnormalRecovery(val, target);
				break;
			default:
				Debug.LogWarning(effectType+"沒有這個效果");
				break;
		}
	}
	#endregion
	
	virtual public void setSelect()
	{
		// For an effectType missing from the cases, the warning is logged and isNeedSelect keeps
		// its previous value.
		switch(effectType)
		{
			case 0:
				isNeedSelect = false;
				break;
			case 1:
				isNeedSelect = false;
				break;
			case 2:
				isNeedSelect = true;
				break;
			case 3:
				isNeedSelect = true;
				break;
			case 4:
				isNeedSelect = false;
				break;
			case 5:
				isNeedSelect = false;
				break;
			case 6:
				isNeedSelect = false;
				break;
			case 7:
				isNeedSelect = false;
				break;
			case 8:
				isNeedSelect = false;
				break;
			case 9:
				isNeedSelect = false;
				break;
			case 11:
				isNeedSelect = false;
				break;
			case 12:
				isNeedSelect =false;
				break;
			case 10:
				isNeedSelect =false;
				break;
			case 13:
				isNeedSelect =false;
				break;
			case 14:
				isNeedSelect =false;
				break;
			default:
				Debug.LogWarning(effectType+"沒有這個效果");
				break;
		}
	}
	
	/// <summary>
	/// Returns null for an effectType with no text.
	/// </summary>
	virtual public string getEffectDescription()
	{
		string result = null;
		
		switch(effectType)
		{
			case 0:
				result	="回復HP : "+effectValue;
				break;
			case 1:
				result	="回復HP : "+effectValue+"%";
				break;
			case 2:
				result	="回復單一精靈MP : "+effectValue;
				break;
			case 3:
				result	="回復單一精靈MP : "+effectValue+"%";
				break;
			case 4:
				result	="回復全部精靈MP : "+effectValue;
				break;
			case 5:
				result	="回復全部精靈MP : "+effectValue+"%";
				break;
			case 6:
				result	="解除石化狀態";
				break;
			case 7:
				result	="解除中毒狀態";
				break;
			case 8:
				result	="解除失明狀態";
				break;
			case 9:
				result	="回復AP : "+effectValue;
				break;
			case 11:
				result	="增加同步率 : "+effectValue;
				break;
			case 12:
				result	="解除死亡狀態";
				break;
			case 10:
				result	="孵化精靈";
				break;
			case 13: 
				result	="任務素材";	
				break;
			case 14:
				result	="回滿HP及解除異常狀態";
				break;
			default:
				Debug.Log("no the effect");
				break;
		}
		
		return result;
	}
	
	
	virtual public string showVariable()
	{
		// count appears here in its encoded form, not as the decoded number.
		return "DBId : "+databaseIdentifier+", index : "+index+", Nr. : "+nr+", name : "+name+", effectType : "+effectType+", effectValue : "+effectValue+", description : "+description+", price : "+price+", credit : "+credit+", count : "+count
			+", maxCount : "+maxCount+", tagFight : "+tagFight +", texPos : "+texPos.ToString()	+", isNeedSelect : "+isNeedSelect+", fairyIndex : "+fairyIndex+", picNr. : "+ picNr;
	}
}
