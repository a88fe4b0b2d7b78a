/*
 * Holds one equipment entry's effect and element values, its levelling and timing data, and its
 * price and stack count, and turns that entry into Armor or Ring values. Every constructor first
 * writes the same defaults (identifier "0", name "none", level, levelMax and maxCount 1) and then
 * overrides only what its arguments supply. The copy constructor takes its values from another
 * Equipment. getPlayerEqArmor and getPlayerEqRing each build a fresh object from the same two
 * effect numbers, read as defense or as attack.
 */
using UnityEngine;
using System;

[System.Serializable] //不寫這個不會顯示在 Inspector 上
public class Equipment
{
	
	public string databaseIdentifier;
	public int index;
	public int nr;
	public string name;
	public EquipmentType type; //類型
	public string description; //描述

	public int effectValue;
	public int effectValueRise;
	
	public string elementStr = "無";
	public elements element;
	public int elementEffectValue;
	public int elementEffectValueRise;
	
	
	public int level = 1;
	public int levelMax = 1;
	public int levelUpPeice;
	public TimeSpan levelUpTime;
	/// <summary>
	/// new DateTime() is DateTime.MinValue, and levelUpTime is a zero TimeSpan until it is set.
	/// </summary>
	public DateTime endTime = new DateTime();
	public int price; //購入金額
	public int credit; //購入需要的幣值
	
	/// <summary>
	/// count starts at 0 and maxCount at 1; nothing here keeps count at or below maxCount.
	/// </summary>
	public int count;
	public int maxCount = 1;
	
	public bool apply; //顯示使用裝備
	
	
	public Equipment()
	{
		this.databaseIdentifier = "0";
		this.name = "none";
		this.description = string.Empty;
		this.elementStr = "無";
		this.level = 1;
		this.levelMax = 1;
		this.endTime = new DateTime();
		this.maxCount = 1;
		
	}
	
	public Equipment( string databaseIdentifier , int index , int nr , EquipmentType type  )
	{
		// Repeats the default setup before the four arguments override their fields, so name stays
		// "none" and description stays empty.
		this.databaseIdentifier = "0";
		this.name = "none";
		this.description = string.Empty;
		this.elementStr = "無";
		this.level = 1;
		this.levelMax = 1;
		this.endTime = new DateTime();
		this.maxCount = 1;
		//===
		this.databaseIdentifier = databaseIdentifier;
		this.index = index;
		this.nr = nr;
		this.type = type;
		
	}
	
	public Equipment( EquipmentType type )
	{
		this.databaseIdentifier = "0";
		this.name = "none";
		this.description = string.Empty;
		this.elementStr = "無";
		this.level = 1;
		this.levelMax = 1;
		this.endTime = new DateTime();
		this.maxCount = 1;
		//===
		this.type = type;
		
	}
	
	/// <summary>
	/// Copies every field from eq except maxCount, which stays at 1; eq must not be null.
	/// </summary>
	public Equipment( Equipment eq )
	{
		this.databaseIdentifier = "0";
		this.name = "none";
		this.description = string.Empty;
		this.elementStr = "無";
		this.level = 1;
		this.levelMax = 1;
		this.endTime = new DateTime();
		this.maxCount = 1;
		//===
		this.databaseIdentifier = eq.databaseIdentifier;
		this.index = eq.index;
		this.nr = eq.nr;
		this.name = eq.name;
		this.type = eq.type;
		this.description = eq.description;
		this.effectValue = eq.effectValue;
		this.effectValueRise = eq.effectValueRise;
		this.elementStr = eq.elementStr;
		this.element = eq.element;
		this.elementEffectValue = eq.elementEffectValue;
		this.elementEffectValueRise = eq.elementEffectValueRise;
		this.level = eq.level;
		this.levelMax = eq.levelMax;
		this.levelUpPeice = eq.levelUpPeice;
		this.levelUpTime = eq.levelUpTime;
		this.endTime = eq.endTime;
		this.price = eq.price;
		this.credit = eq.credit;
		this.count = eq.count;
		this.apply = eq.apply;
		
	}
	
	//method
	public virtual Armor getPlayerEqArmor()
	{
		Armor armor = new Armor();

		// Uses index, not nr, as the id, and applies neither the rise values nor level, so defense
		// is the stored effectValue as it is.
		armor.id = index;
		armor.name = this.name;
		armor.element = this.element;
		armor.defense = this.effectValue;
		armor.elementDefense = this.elementEffectValue;
		
		return armor;

	}
	
	public virtual Ring getPlayerEqRing()
	{
		Ring ring = new Ring();
		
		// Mirrors getPlayerEqArmor: effectValue becomes attack and elementEffectValue becomes
		// elementAttack.
		ring.id = index;
		ring.name = this.name;
		ring.element = this.element;
		ring.attack = this.effectValue;
		ring.elementAttack = this.elementEffectValue;
		
		return ring;
		
	}
	
	/// <summary>
	/// No ring or armor here: nr 0, the blank default of the ring and armor tables.
	/// </summary>
	public virtual bool isEmpty()
	{
		return nr == 0;
	}
	
	public virtual string showVariable()
	{
		
		// Debug text of every field except maxCount.
		return "databaseIdentifier : " + databaseIdentifier + ", index : " + index + ", nr : " + nr + ", name : " + name + ", type : " + type + ", description : " + description + ", effectValue : " + effectValue + ", effectValueRise : " + effectValueRise + ", elementStr : " + elementStr + ", element : " + element + ", elementEffectValue : " + elementEffectValue + ", elementEffectValueRise : " + elementEffectValueRise + ", level : " + level + ", levelMax : " + levelMax + ", levelUpPeice : " + levelUpPeice + ", levelUpTime : " + levelUpTime + ", endTime : " + endTime + ", price : " + price + ", credit : " + credit + ", count : " + count + ", apply : " + apply;
		
	}
	
	
}
