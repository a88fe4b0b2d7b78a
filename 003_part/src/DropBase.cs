using UnityEngine;
using System;
using System.Globalization;

[System.Serializable]
public partial class DropBase
{
	public string dropCode = "";//掉落物代碼.
	public float dropProb;//掉落機率(XXX.X).

	public DropBase( string _init )
	{
		
		// Format is "code@probability"; empty pieces are dropped, so "@50" gives code "50" with no
		// probability.
		string[] _splitString = _init.Split(new string[]{"@"},StringSplitOptions.RemoveEmptyEntries);
		if(_splitString.Length > 0) dropCode = _splitString[0];
		if(_splitString.Length > 1) dropProb = transFloat(_splitString[1]);
	}
	
	/// <summary>
	/// One roll for this entry: dropProb is a percentage, scaled by the event's drop rate for the
	/// code's kind (f/F fairy, a armor, i item, r ring; any other code keeps rate 1). E.g. 12.5 at
	/// rate 2 drops a quarter of the time.
	/// </summary>
	public virtual bool dropCheck()
	{
		string _rateKey = "";
		if(dropCode.StartsWith("f") || dropCode.StartsWith("F")) _rateKey = "dropRate_fairy";
		else if(dropCode.StartsWith("a")) _rateKey = "dropRate_armor";
		else if(dropCode.StartsWith("i")) _rateKey = "dropRate_item";
		else if(dropCode.StartsWith("r")) _rateKey = "dropRate_ring";
		return UnityEngine.Random.Range(0f,100f) < dropProb * EventVariables.GetRate(_rateKey);
	}//--
	
	//---------------------------------------------------------
	private static float transFloat(string _string)
	{
		float _setValue = 0;
		// Text that does not parse gives probability 0.
		return (!float.TryParse(_string,NumberStyles.Float | NumberStyles.AllowThousands,CultureInfo.InvariantCulture,out _setValue)) ? 0 : _setValue;
	}//--
}
