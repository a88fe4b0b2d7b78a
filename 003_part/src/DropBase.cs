using UnityEngine;
using System;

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
	
	//---------------------------------------------------------
	private static float transFloat(string _string)
	{
		float _setValue = 0;
		// Text that does not parse gives probability 0.
		return (!float.TryParse(_string,out _setValue)) ? 0 : _setValue;
	}//--
}
