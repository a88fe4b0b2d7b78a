/*
 * Describes a dialogue speaker (display name, key nr, left and right positions, scale) and can
 * build one from a comma-separated key=value record. The string constructor reads each key through
 * get_StringData, get_Vector2Data and stringToFloat, and a key that is absent or unparsable keeps
 * its field default.
 */
using UnityEngine;
using System ;
using System.Globalization ;

[Serializable]
public class DSpeaker{
	
	public string displayName = "？？？" ;
	public string nr = "N0";
	public bool isUnkonow;
	public Vector2 sideL = new Vector2 ( (-320), 0 ), sideR = new Vector2 ( 320, 0 ) ;
	public float scale = 1 ;

	public DSpeaker(){
	}

	public DSpeaker ( string _name, string _nr ) {
		displayName = _name ;
		nr = _nr ;
	}

	public DSpeaker ( string _meta ) {
		// A null or empty record is only logged, so every field keeps its default.
		if ( _meta == string.Empty || _meta == null ) Debug.Log ( "DSpeaker Init String Error :[" + _meta + "]") ;
		else {
			displayName = get_StringData ( _meta, "name=" ,"," , displayName ) ;
			sideL = get_Vector2Data ( _meta , "position_l=", "," , sideL ) ;
			sideR = get_Vector2Data ( _meta , "position_r=", "," , sideR ) ;
			nr = get_StringData ( _meta, "nr=" ,"," , nr ) ;
			scale = stringToFloat (  get_StringData ( _meta, "scale=" ,"," , scale.ToString () )  ) ;
		}
	}

	/// <summary>
	/// Returns the text after the first occurrence of indexStr up to the next separator, or to the
	/// end of data when none follows; for 'name=Ann,nr=N2' and key 'nr=' that is 'N2'.
	/// </summary>
	public virtual string get_StringData ( string data, string indexStr, string separator, string _old ){
		string _TempStr = null ;
		int _A=0 ;
		int _B=0 ;
		_A = data.IndexOf ( indexStr ) ;
		if ( _A == -1 ) { return _old ; }
		else {
			_A = _A + indexStr.Length ;
			_B = data.IndexOf ( separator, _A ) ;
			if ( _B == -1 ) { _TempStr = data.Substring ( _A, data.Length - _A ) ; }
			else { _TempStr = data.Substring ( _A, _B - _A ) ; }
		}
		return _TempStr ;
	}

	public virtual Vector2 get_Vector2Data ( string data, string indexStr, string separator, Vector2 _old ) {
		string _TempStr = get_StringData ( data, indexStr, separator, ( _old.x + "|" + _old.y ).ToString () ) ;
		Vector2 _temp ;
		string[] _ss = _TempStr.Split ( "|" [0] ) ;
		// A vector is written as 'x|y' with integers, e.g. 'position_l=-300|10' gives (-300, 10);
		// a bad number or a missing second part lands in the catch and keeps _old.
		try {
			_temp = new Vector2 ( int.Parse ( _ss [0] ), int.Parse ( _ss [1] ) ) ;
		} catch ( System.Exception ) {
			_temp = _old ;
		}
		return _temp ;
	}

	public virtual float stringToFloat( string str ) {
		float n;
		return float.TryParse(str, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out n) ? n : 1;
	}

} //Class End~
