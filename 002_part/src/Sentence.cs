/*
 * Turns one '#'-separated dialogue line into a speaker name, an optional BGM index and a message.
 */
using UnityEngine;
using System;

[Serializable]
public class Sentence{
	
	public string spName = string.Empty ; // 3 for !?!
	public string spMessage = string.Empty ; //Message
	public string spBGIndex = string.Empty ; //play BGM Index

	public Sentence (  ) {
	}

	public Sentence ( string _source ) {
		// Empty pieces are dropped, so 'Ann#Hi' gives name Ann and message Hi. 'Ann#2#Hi' also
		// sets the BGM index to 2, and one piece or more than three sets only the name.
		if ( _source.Contains ( "#" ) ) {
			string[] temp = _source.Split ( new string[] { "#" }, StringSplitOptions.RemoveEmptyEntries ) ;
			spName = temp [ 0 ] ;
			if ( temp.Length == 3 ) {
				spBGIndex = temp [ 1 ] ;
				spMessage = temp [ 2 ] ;
			} else if ( temp.Length == 2 ) {
				spMessage = temp [ 1 ] ;
			}
		} else {
			Debug.Log ( "Error in Dialog.ja Method Sentence, 對話無#分隔號：" + _source ) ;
		}
	}
} //Class End~
