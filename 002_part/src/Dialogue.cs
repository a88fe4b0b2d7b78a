/*
 * Builds a dialogue from a record like 'id=7,script=Ann#Hi<br>Bob#Yo', keeping the id and
 * splitting the script on '<br>' into Sentence objects.
 */
using UnityEngine;
using System;

[Serializable]
public class Dialogue{

	public string db_id = string.Empty ;
	public string source = string.Empty ;
	public Sentence[] sentence = new Sentence[] { } ;

	public Dialogue(){
	}

	public Dialogue( string _meta ){
		// A null or empty record is only logged, leaving an empty sentence array.
		if ( _meta == string.Empty || _meta == null )Debug.Log ( "Dialogue Init String Error :[" + _meta + "]") ;
		else {
			db_id = getStringData ( _meta, "id=", "," ) ;
			// The script ends at the first ',' after 'script=', so script text cannot contain a
			// comma; a missing key gives an empty source and zero sentences.
			source = getStringData ( _meta, "script=", "," ) ;
			string[] _temp = source.Split ( new string[] { "<br>" }, StringSplitOptions.RemoveEmptyEntries ) ;
			sentence = new Sentence[ _temp.Length ] ;
			for ( int i = 0; i < sentence.Length; i++ ) {
				sentence[i] = new Sentence ( _temp[i] ) ;
			}
		}
	}

	public virtual string getStringData ( string data, string indexStr, string separator ) {
		string _TempStr = null ;
		int _A=0 ;
		int _B=0 ;
		_A = data.IndexOf ( indexStr ) ;
		if ( _A == -1 ) {
			Debug.LogWarning ( indexStr + "字串有變更[" + data + "]" ) ;
			return string.Empty ;
		} else {
			_A = _A + indexStr.Length ;
			_B = data.IndexOf ( separator, _A ) ;
			if ( _B == -1 ) { _TempStr = data.Substring ( _A, data.Length - _A ) ; }
			else { _TempStr = data.Substring ( _A, _B-_A ) ; }
		}
		return _TempStr ;
	}

} //Class End~
