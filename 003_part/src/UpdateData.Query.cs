/*
 * Fetches player data from a server and loads it into GlobalVariable.player. Query sends the
 * encrypted user id, local time and token, then either retries on a "timeout" reply, kicks the
 * player on "kick", or decrypts the reply and passes it to the setting coroutine. The *Setting
 * methods parse such decrypted text as ';'-separated records of ','-separated key=value fields and
 * rebuild one player array each from a database entry. Each parser reuses a StringProcess found in
 * the scene, or adds one to this object.
 */
using UnityEngine;
using System.Collections;

public partial class UpdateData : MonoBehaviour{
	public virtual IEnumerator Query(string webPage, System.Func<string, IEnumerator > setting){
		bool done = true;
		string desText = null ;
		string desMeta = null ;
		string meta = null ;
		WWW web = null ;
		string time = null ;
		string token = null ;
		GameObject errorMessage = null ;
		
		UpdateData update = null ;
		
		// The time and token fields are rebuilt on every call, so a retried Query picks up
		// whatever GlobalVariable holds at that moment.
		time = "&time=" + GlobalVariable.localTime.ToString( dateTimeFormat );
		token = "&token=" + GlobalVariable.token;
		desText = Triple_DES.EncodeFunction( ( ( "user_id=" + GlobalVariable.id + time ) + token ) );
		
		// The encrypted text is appended directly to webPage with no separator, so webPage must
		// already end with whatever should precede it.
		web = new WWW(webPage + desText);
		
		yield return web;
		
		// If this check fails, desMeta stays null and the switch falls to the default branch.
		if( web.isDone == done ){
			if( !string.IsNullOrEmpty( web.error ) ){
				Debug.Log( "網路傳輸發生錯誤" );
				networkError();
				yield break ;
			}
			else{
				desMeta = web.text;
			}
		}
		
		switch( desMeta ){
			case "timeout":
				// An ErrorMessage object already in the scene is reused, so repeated timeouts do
				// not stack copies.
				if( GameObject.Find("ErrorMessage") )
					errorMessage = GameObject.Find("ErrorMessage");
				else
					errorMessage = (GameObject)Instantiate( (GameObject)Resources.Load("Prefab/Common/ErrorMessage", typeof(GameObject)) );
				
				errorMessage.GetComponent<errorMessage>().message = "連線逾時, 重新發送中";
				// The message is destroyed after 3 seconds, the same length as the wait below.
				Destroy( errorMessage, 3 );
				
				yield return new WaitForSeconds( 3 );
				// getServerTime runs to completion before the retry, and the retry then runs fully
				// before this branch breaks. It repeats for each consecutive "timeout" reply.
				yield return StartCoroutine( getServerTime() );
				yield return StartCoroutine( Query( webPage, setting ) );
				break;
				
			case "kick":
				kickPlayer();
				break;
			
			default :
				meta = Triple_DES.DecodeFunction( desMeta );
				// The caller's coroutine runs to completion before Query finishes, so code
				// yielding on Query sees the parsed data.
				yield return setting( meta );
				break;
		}
	}
	
	public virtual void backpackSetting( string meta ){
		char splitWord = ',';
		
		string[] splitedMeta = null ;
		
		int itemId = 0 ;
		int itemCount = 0 ;
		
		StringProcess strPro = null;
		strPro = (StringProcess)FindObjectOfType( typeof( StringProcess ) );
		if( !strPro )
			strPro = gameObject.AddComponent<StringProcess>();
		
		
		splitedMeta = meta.Split( new char[]{ ';' } );
		
		// The last split segment is not counted as a record, so the text is expected to end with
		// ';'. For example, "a;b;" splits into three parts and gives two items, and "" gives zero.
		itemCount = splitedMeta.Length - 1 ;
		
		GlobalVariable.player.backpack = new props[ itemCount ];
		
		for( int i = 0 ; i < itemCount ; i++ ){
			itemId = strPro.getValueData( splitedMeta[ i ], "item_id=", splitWord.ToString(), true );
			// The parsed id indexes propsDatabase directly, and the new props is built from that
			// entry.
			GlobalVariable.player.backpack[ i ] = new props( GlobalVariable.propsDatabase[ itemId ] );
			// getStringData gives the text after the key, so the identifier is the record's
			// ",item_id=" value, the item id itself (the key needs a field before it).
			GlobalVariable.player.backpack[ i ].databaseIdentifier = strPro.getStringData( splitedMeta[ i ] , ",item_id=", splitWord.ToString() );
			// index records the slot position in the rebuilt backpack array.
			GlobalVariable.player.backpack[ i ].index = i ;
			GlobalVariable.player.backpack[ i ].setCount( strPro.getValueData( splitedMeta[ i ], ",count=", splitWord.ToString(), true ) );
		}
		
	}
	
	public virtual void fairySetting( string meta ){
		char splitWord = ',';
		int skillType = 0 ;
		
		string[] splitedMeta = null ;
		StringProcess strPro = null ;
		
		strPro = (StringProcess)FindObjectOfType( typeof( StringProcess ) );
		if( !strPro )
			strPro = gameObject.AddComponent<StringProcess>();
		
		splitedMeta = meta.Split( new char[]{ ';' } );
		GlobalVariable.player.fairies = new Fairies[ splitedMeta.Length - 1 ];
		
		for( int i = 0 ; i < GlobalVariable.player.fairies.Length ; i++ ){
			GlobalVariable.player.fairies[ i ] = new Fairies();
			// The temporary Fairies only holds nr until the next line replaces it with a database
			// copy. That is why index and the other fields are set after the replacement and not
			// before.
			GlobalVariable.player.fairies[ i ].nr = strPro.getValueData( splitedMeta[ i ], ",fairy_id=", splitWord.ToString(), true );
			GlobalVariable.player.fairies[ i ] = new Fairies( GlobalVariable.fairyDatabase[ GlobalVariable.player.fairies[i].nr ] );
			GlobalVariable.player.fairies[ i ].index = i ;
			GlobalVariable.player.fairies[ i ].databaseIdentifier = strPro.getStringData( splitedMeta[ i ], "id=", splitWord.ToString() );
			GlobalVariable.player.fairies[ i ].setLevel( strPro.getValueData( splitedMeta[ i ], ",lv=", splitWord.ToString(), true ) );
			GlobalVariable.player.fairies[ i ].setExp( strPro.getValueData( splitedMeta[ i ], ",exp=", splitWord.ToString(), true ) );
			GlobalVariable.player.fairies[ i ].setMp( strPro.getValueData( splitedMeta[ i ], ",mp=", splitWord.ToString(), true ) );
			// The server value is shifted down by one. skill=2..4 selects skillIndex[1..3], and
			// any other value, such as 1 or 0, falls back to skillIndex[0].
			skillType = strPro.getValueData( splitedMeta[ i ], ",skill=", splitWord.ToString(), true ) - 1;
			
			switch( skillType ){
				case 1:
				case 2:
				case 3:
					GlobalVariable.player.fairies[ i ].eqSkillIndex = GlobalVariable.player.fairies[ i ].skillIndex[ skillType ];
					break;
				
				default :
					GlobalVariable.player.fairies[ i ].eqSkillIndex = GlobalVariable.player.fairies[ i ].skillIndex[ 0 ];
					break;
			}
			
			// This runs after level, exp and mp are set, so it sees this record's values.
			GlobalVariable.player.fairies[ i ].levelCheckOut();
		}
	}
	
	public virtual void ringSetting( string meta ){
		char splitWord = ',';
		
		string[] splitedMeta = null ;
		StringProcess strPro = null ;
		
		strPro = (StringProcess)FindObjectOfType( typeof( StringProcess ) );
		if( !strPro )
			strPro = gameObject.AddComponent<StringProcess>();
		
		splitedMeta = meta.Split( new char[]{ ';' } );
		
		GlobalVariable.player.rings = new Equipment[ splitedMeta.Length - 1 ];
		
		for( int i = 0 ; i < GlobalVariable.player.rings.Length ; i++ ){
			GlobalVariable.player.rings[ i ] = new Equipment();
			GlobalVariable.player.rings[ i ].nr = strPro.getValueData( splitedMeta[ i ], "ring_id=", splitWord.ToString(), true );
			// This follows the same pattern as fairies: nr is read into a blank Equipment, which
			// is then replaced by a copy of ringDatabase[nr].
			GlobalVariable.player.rings[ i ] = new Equipment( GlobalVariable.ringDatabase[ GlobalVariable.player.rings[i].nr ] );
			GlobalVariable.player.rings[ i ].index = i ;
			GlobalVariable.player.rings[ i ].databaseIdentifier = strPro.getStringData( splitedMeta[ i ], "id=", splitWord.ToString() );
			GlobalVariable.player.rings[ i ].level = strPro.getValueData( splitedMeta[ i ], "lv=", splitWord.ToString(), true );
		}
	}
	
	public virtual void armorSetting( string meta ){
		char splitWord = ',';
		
		string[] splitedMeta = null ;
		StringProcess strPro = null ;
		
		strPro = (StringProcess)FindObjectOfType( typeof( StringProcess ) );
		if( !strPro )
			strPro = gameObject.AddComponent<StringProcess>();
		
		splitedMeta = meta.Split( new char[]{ ';' } );
		
		GlobalVariable.player.armors = new Equipment[ splitedMeta.Length - 1 ];
		
		for( int i = 0 ; i < GlobalVariable.player.armors.Length ; i++ ){
			GlobalVariable.player.armors[ i ] = new Equipment();
			GlobalVariable.player.armors[ i ].nr = strPro.getValueData( splitedMeta[ i ], "eq_id=", splitWord.ToString(), true );
			// armorDatabase is indexed by the eq_id value. The fields set afterwards survive only
			// because they come after this replacement.
			GlobalVariable.player.armors[ i ] = new Equipment( GlobalVariable.armorDatabase[ GlobalVariable.player.armors[i].nr ] );
			GlobalVariable.player.armors[ i ].index = i ;
			GlobalVariable.player.armors[ i ].databaseIdentifier = strPro.getStringData( splitedMeta[ i ], "id=", splitWord.ToString() );
			GlobalVariable.player.armors[ i ].level = strPro.getValueData( splitedMeta[ i ], "lv=", splitWord.ToString(), true );
		}
		
	}
	
	public virtual void recordSetting( string meta ){
		string[] splitedMeta = null ;
		
		StringProcess strPro = null ;
		
		strPro = (StringProcess)FindObjectOfType( typeof( StringProcess ) );
		if( !strPro )
			strPro = gameObject.AddComponent<StringProcess>();
		
		splitedMeta = meta.Split( new char[]{ ';' } );
		
		// Only the first record is stored, under the key produced by
		// unicodeToBase64("dialog_record").
		PlayerPrefs.SetString( strPro.unicodeToBase64( "dialog_record" ), splitedMeta[0] );
		
		// Any entry still stored under the plain key is removed, leaving only the encoded key.
		if( PlayerPrefs.HasKey( "dialog_record" ) )
			PlayerPrefs.DeleteKey( "dialog_record" );
	}
	
	
	
	public virtual void Main(){}
}
