/*
 * Keeps one global bonus event: an open and close time plus gold, experience and four drop-rate
 * multipliers. NewEventInfo fills them from a comma-separated record, and Reset feeds it a fixed
 * default record. GetRate hands out a multiplier only while the current time is inside the event
 * window, otherwise 1.
 */
using UnityEngine;
using System ;
using System.Globalization ;

[Serializable]
public class EventVariables : MonoBehaviour {

	[System.NonSerialized]
	static DateTime openDate ;
	[System.NonSerialized]
	static DateTime closeDate ;
	[System.NonSerialized]
	static float goldRate = 1 ;
	[System.NonSerialized]
	static float expRate = 1 ;
	[System.NonSerialized]
	static float dropRate_armor = 1 ;
	[System.NonSerialized]
	static float dropRate_fairy = 1 ;
	[System.NonSerialized]
	static float dropRate_item = 1 ;
	[System.NonSerialized]
	static float dropRate_ring = 1 ;

	public static void Reset () {
		NewEventInfo ( "open_date=2000/01/01 00:00,close_date=2000/01/01 00:01,GoldRate=1,ExpRate=1,DropRate_armor=1,DropRate_fairy=1,DropRate_item=1,DropRate_ring=1;" ) ;
	}

	public static void NewEventInfo ( string _data ) {
		// Null or empty input goes to Reset, which calls back here with a non-empty string, so the
		// recursion ends after one step.
		if ( string.IsNullOrEmpty ( _data ) ) Reset () ;
		else {
			// Dates are read in zh-TW culture format; each value must end with its separator, and
			// the last field, DropRate_ring, ends with ';'.
			openDate = DateTime.Parse ( getStringData ( _data, "open_date=", "," ), new CultureInfo("zh-TW", false) ) ;
			closeDate = DateTime.Parse ( getStringData ( _data, "close_date=", "," ), new CultureInfo("zh-TW", false) ) ;
			goldRate = transFloat( getStringData ( _data, "GoldRate=", "," ) ) ;
			expRate = transFloat ( getStringData ( _data, "ExpRate=", "," ) ) ;
			dropRate_armor = transFloat( getStringData ( _data, "DropRate_armor=", "," ) ) ;
			dropRate_fairy = transFloat( getStringData ( _data, "DropRate_fairy=", "," ) ) ;
			dropRate_item = transFloat( getStringData ( _data, "DropRate_item=", "," ) ) ;
			dropRate_ring = transFloat( getStringData ( _data, "DropRate_ring=", ";" ) ) ;
		}
	}

	public static float GetRate ( string _key ) {
		float _returnFloat = 1 ;
		DateTime _now = DateTime.Now ;
		// The window includes openDate and excludes closeDate: with goldRate 2,
		// GetRate("goldRate") is 2 from the opening instant until just before closing, then 1
		// again; unknown keys also give 1.
		if ( _now.CompareTo ( openDate ) >= 0 && _now.CompareTo ( closeDate ) < 0 ) {
			switch ( _key ) {
			case "goldRate":
				_returnFloat = goldRate ;
				break ;
			case "expRate":
				_returnFloat = expRate ;
				break ;
			case "dropRate_armor":
				_returnFloat = dropRate_armor ;
				break ;
			case "dropRate_fairy":
				_returnFloat = dropRate_fairy ;
				break ;
			case "dropRate_item":
				_returnFloat = dropRate_item ;
				break ;
			case "dropRate_ring":
				_returnFloat = dropRate_ring ;
				break ;
			}
		}
		return _returnFloat ;
	}

	private static string getStringData ( string data, string indexStr, string separator ) {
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

	private static float transFloat ( string _string ) {
		float _rtFloat = 1f ;
		// Unparsable or empty text yields 1, so a missing rate key leaves that multiplier neutral.
		if ( !float.TryParse ( _string, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out _rtFloat ) ) return 1f ;
		return _rtFloat ;
	}

} //Class End~
