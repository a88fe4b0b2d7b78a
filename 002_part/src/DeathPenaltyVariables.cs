/*
 * Holds two global weakness multipliers for attack and defense, filled from a record like
 * 'weak_AtkRate=x,weak_DefRate=y;' and reset to 1 when the record is null or empty.
 */
using UnityEngine;
using System ;
using System.Globalization ;

[Serializable]
public class DeathPenaltyVariables : MonoBehaviour {

	[System.NonSerialized]
	public static float weak_AtkRate = 1 ;
	[System.NonSerialized]
	public static float weak_DefRate = 1 ;

	public static void GetDeathInfo ( string _data ) {
		if ( string.IsNullOrEmpty ( _data ) ) reset () ;
		else {
			weak_AtkRate = transFloat ( getStringData ( _data, "weak_AtkRate=", "," ) ) ;
			// Unlike the attack value, the defense value must end with ';'.
			weak_DefRate = transFloat ( getStringData ( _data, "weak_DefRate=", ";" ) ) ;
		}
	}

	static void reset () {
		weak_AtkRate = 1 ;
		weak_DefRate = 1 ;
	}

	public static string getStringData ( string data, string indexStr, string separator ) {
		string _TempStr = string.Empty ;
		int _A=0 ;
		int _B=0 ;
		_A = data.IndexOf ( indexStr ) ;
		if ( _A == -1 ) {
			Debug.LogWarning ( indexStr + "字串有變更：" + data ) ;
		} else {
			_A = _A + indexStr.Length ;
			_B = data.IndexOf ( separator, _A ) ;
			_TempStr = data.Substring ( _A, _B - _A ) ;
		}
		return _TempStr ;
	}

	public static float transFloat ( string _string ) {
		float i = 1 ;
		// An empty or malformed value, such as the empty string returned for a missing key, is
		// logged and leaves the rate at 1.
		try {
			i = float.Parse ( _string, CultureInfo.InvariantCulture ) ;
		} catch ( Exception e ) {
			Debug.Log ( "DeathPenaltyVariables trans float error : " +  e ) ;
		}
		return i ;
	}
}
