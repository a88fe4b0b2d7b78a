/*
 * Stores dialogue speakers and scripts in PlayerPrefs. initDialog splits each input on ';' into
 * records, reads a record's nr= or id= value with getStringData, and saves the whole record under
 * a prefix plus that value. Key and value are both encoded by Unicode2Base64, and Base64ToUnicode
 * reverses that encoding.
 */
using UnityEngine;
using System;

[Serializable]
public class Dialog : MonoBehaviour {

	public static void initDialog ( string _speaker, string _script ) {
		string speKey = "DSpeaker" ;
		string scriptKey = "DScript" ;
		string s = "," ;
		string[] _SpeakerSet = _speaker.Split ( new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries ) ;
		for ( int i = 0; i < _SpeakerSet.Length; i++ ) {
			string _nr = getStringData ( _SpeakerSet[i], "nr=", s ) ;
			// Records sharing an nr overwrite each other, and a record without nr= is stored under
			// the encoded bare prefix.
			PlayerPrefs.SetString ( Unicode2Base64 ( speKey + _nr ), Unicode2Base64 ( _SpeakerSet[i] ) ) ;
		}
		string[] _ScriptSet = _script.Split ( new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries ) ;
		for ( int i = 0; i < _ScriptSet.Length; i++ ) {
			string _id = getStringData ( _ScriptSet[i], "id=", s ) ;
			PlayerPrefs.SetString ( Unicode2Base64 ( scriptKey + _id ), Unicode2Base64 ( _ScriptSet[i] ) ) ;
		}
		PlayerPrefs.Save () ;
	}

	public static string getStringData ( string data, string indexStr, string separator ) {
		string _TempStr = null ;
		int _A=0 ;
		int _B=0 ;
		_A = data.IndexOf ( indexStr ) ;
		if ( _A == -1 ) {
			// A missing key is logged and yields an empty string rather than null.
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

	public static string Unicode2Base64 ( string data ) {
		string _back = null ;
		try {
			// Encodes the string's UTF-16 little-endian bytes, so 'A' (bytes 41 00) becomes
			// 'QQA='; on failure, such as null input, it logs and returns null.
			_back = Convert.ToBase64String ( System.Text.Encoding.Unicode.GetBytes ( data ) ) ;
		} catch ( Exception e ) {
			Debug.LogWarning ( "Error in Dialog.js Method Unicode2Base64 " + e ) ;
		}
		return _back ;
	}

	public static string Base64ToUnicode ( string data ) {
		string _back = null ;
		try {
			_back = System.Text.Encoding.Unicode.GetString ( Convert.FromBase64String ( data ) ) ;
		} catch ( Exception e ) {
			Debug.LogWarning ( "Error in Dialog.js Method Base64ToUnicode " + e ) ;
		}
		return _back ;
	}

	/// <summary>
	/// Wraps a sentence for the dialog board, as StringProcess.composing does.
	/// </summary>
	public static string composing ( string data, int count ) {
		return StringProcess.composing ( data, count ) ;
	}

} //Class End~
