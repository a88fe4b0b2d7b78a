/*
 * Models one map area as a track of length grid steps, with one event slot per step, the ids of
 * the areas that follow it, and its AP cost and EXP reward. The event arrays are sized once, in
 * the constructor. nextArea grows one id at a time through setNextArea. nextPathExist and
 * getProgress both measure against length.
 */
using UnityEngine;

[System.Serializable] //不寫這個不會顯示在 Inspector 上
public class Area
{

	public int id;
	public string name;
	public string phpArea;
	public int layer;
	public int region;
	public int length;
	public int terrain;
	/// <summary>
	/// Starts empty rather than null, so setNextArea and showNextArea work before any id is added.
	/// </summary>
	public int [] nextArea = new int[0];
	public int costAp;
	public int getExp;
	public int [] @event;
	public string [] eventValue;
	public int recordIndex;
	public bool isOpen;
	public int maxStep;
	public int monsterLevel = 1;
	
	public Area( int id , string name , string phpArea , int layer , int region , int length , int terrain , int costAp , int getExp , int monsterLevel )
	{
		this.id = id;
		this.name = name;
		this.phpArea = phpArea;
		this.layer = layer;
		this.region = region;
		this.length = length;
		this.terrain = terrain;
		this.costAp = costAp;
		this.getExp = getExp;
		// Sized from the constructor's length, so a later change to the length field does not
		// resize them.
		this.@event = new int[length];
		this.eventValue = new string[length];
		this.monsterLevel = monsterLevel;
		
		
	}

	//method
	public virtual bool nextPathExist( int nowGrid )
	{
		
		// True while one more step fits: with length 5, grid 4 gives 5 <= 5 (true), and grid 5
		// gives false.
		return (nowGrid + 1) <= length;
		
	}
	
	
	public virtual bool nextAreaExist()
	{
		return nextArea != null && nextArea.Length > 0;
	}
	
	public virtual void setNextArea( int val )
	{
		
		int [] temp = null;
		
		
		temp = nextArea;
		// Grows the array by one on each call and keeps the existing order; duplicate ids are
		// kept.
		nextArea = new int[ temp.Length + 1 ];
		temp.CopyTo(nextArea,0);
		nextArea[nextArea.Length -1] = val;
		
	}
	
	
	public virtual string showVariable()
	{
		
		return ( ( ( ( ( ( ( ( ( ( ( ( "\nid : " + id ) + ", name : " ) + name ) + ", area : " ) + phpArea ) + ", length : " ) + length ) + ", nextArea : " ) + this.showNextArea()) + ", costAp : "  ) + costAp ) + ", getExp : " ) + getExp;
		
	}
	
	public virtual string showNextArea()
	{
		
		string str = "(";
		foreach ( int item in nextArea )
		{
			// Each id is followed by a comma, so ids 3 and 7 give "(3, 7, )" and an empty list
			// gives "()".
			str += ( item + ", " );
		}
		
		str += ")";
		
		return str;
		
	}

	public virtual int getProgress() 
	{
		int proValue = default(int);
		
		// With maxStep 3 and length 8 this gives 37.5, truncated to 37; a maxStep beyond length
		// clamps to 100.
		proValue = (int)Mathf.Clamp( (maxStep * 100f) / length , 0 , 100);
		
		return proValue;
	}
}
