/*
 * Wraps the game's server calls as coroutines on UpdateData. Requests go through UpdatePhp,
 * UpdatePhpWithResult or UpdatePhpNoStateSet. The last two add time and token, encrypt, send by
 * WWW and leave the raw reply in serverMessage for the caller to read right after yielding; a
 * "kick" reply calls kickPlayer. Many wrappers switch GlobalVariable.state to updateState for the
 * request and then restore the stateBuffer they were given. refreshPlayerData reloads the player
 * record through load and then the backpack, fairy, ring, armor and record lists; dialog events
 * are also tracked locally in PlayerPrefs.
 */
using UnityEngine;
using System.Collections;
using Boo.Lang.Runtime;
using ExitGames.Client.Photon;
using Bitfire.Common;

public partial class UpdateData : MonoBehaviour {

	/// <summary>
	/// Appends time and token to updateData, encrypts the whole string and requests phpPage plus
	/// that text; an empty updateData sends phpPage alone, with no time or token. The raw reply is
	/// left in serverMessage, and only "kick" is handled here. A failed request shows the error box
	/// but still overwrites serverMessage with php.text.
	/// </summary>
	public virtual IEnumerator UpdatePhpWithResult( string phpPage, string updateData )
	{
		bool b = true;

		string sendMessage = null;

		string time = null;
		WWW php = null;
		string token = null;
		time = "&time=" + GlobalVariable.localTime.ToString( dateTimeFormat );
		token = "&token=" + GlobalVariable.token;

		// Example: getNews passes string.Empty, so its request is newsPage itself.
		if( !string.IsNullOrEmpty( updateData ) )
			sendMessage = Triple_DES.EncodeFunction( updateData + time + token );
		else
			sendMessage = string.Empty;

		if (debugMode)
		Debug.Log( phpPage + sendMessage );

		php = new WWW( phpPage + sendMessage );

		yield return php;
		if( php.error != null )
			creatNetworkErrorMessage( GlobalVariable.state );

		// Yielding a WWW resumes only once it has finished, so this test holds whenever the code
		// reaches it.
		if( php.isDone == b )
		{
			serverMessage = php.text;
			if (debugMode)
			Debug.Log( "Receive data : " + serverMessage );

			switch (serverMessage)
			{
			case "kick":
				kickPlayer();
				break;

			default:

				break;
			}
		}

		// Waits one more frame before the caller resumes.
		yield return null;
	}

	/// <summary>
	/// Requests timePageAndroid with no data, so neither time nor token is sent; the reply lands in
	/// serverMessage.
	/// </summary>
	public virtual IEnumerator getServerTime()
	{
		if (debugMode)
		Debug.Log( "[Get Server Time] " + GlobalVariable.state );
		yield return StartCoroutine( UpdatePhpNoStateSet( timePageAndroid, string.Empty ) );
	}

	/// <summary>
	/// Same request and reply handling as UpdatePhpWithResult, without the extra frame at the end.
	/// </summary>
	public virtual IEnumerator UpdatePhpNoStateSet( string phpPage, string updateData )
	{
		bool b = true;

		string sendMessage = null;

		string time = null;
		WWW php = null;
		string token = null;
		time = "&time=" + GlobalVariable.localTime.ToString( dateTimeFormat );
		token = "&token=" + GlobalVariable.token;

		if( !string.IsNullOrEmpty( updateData ) )
		{
			sendMessage = Triple_DES.EncodeFunction( updateData + time + token );
		}
		else
			sendMessage = string.Empty;

		if (debugMode)
		Debug.Log( phpPage + sendMessage );

		php = new WWW( phpPage + sendMessage );

		yield return php;

		if( php.error != null )
		{
			creatNetworkErrorMessage( GlobalVariable.state );
		}

		if( php.isDone == b )
		{
			serverMessage = php.text;
			if (debugMode)
			Debug.Log( "Receive data : " + serverMessage );

			switch (serverMessage)
			{
			case "kick":
				kickPlayer();
				break;

			default:

				break;
			}
		}
	}

	/// <summary>
	/// Switches state to updateState while the box is found or built, then sets it to stateBuffer.
	/// Callers pass GlobalVariable.state, so the state ends as it was. Unlike createErrorMessage,
	/// this box is not destroyed on a timer.
	/// </summary>
	public virtual void creatNetworkErrorMessage( stateType stateBuffer )
	{
		GlobalVariable.state = updateState;

		GameObject errorObject = null;
		errorObject = GameObject.Find( "ErrorMessage" );
		if( !errorObject )
			errorObject = (GameObject)Instantiate( (GameObject)Resources.Load( "Prefab/Common/ErrorMessage", typeof( GameObject ) ) );
		
		if (debugMode)
		Debug.Log( ( errorObject.name ) );
		// Instantiate adds "(Clone)" to the name; resetting it lets the next
		// GameObject.Find("ErrorMessage") reuse this box instead of making another.
		errorObject.name = "ErrorMessage";
		errorObject.GetComponent<errorMessage>().message = "連線發生錯誤，請至網路訊號良好的地方再試一次。" + "\n" + "Connection error occurred." + "\n" + "Try again where signal is strong.";

		GlobalVariable.state = stateBuffer;
	}

	// UpdatePhp passes the retry it has already started; the message only tells of the error.
	public virtual void creatNetworkErrorMessage( stateType stateBuffer, Coroutine retry )
	{
		creatNetworkErrorMessage( stateBuffer );
	}

	/// <summary>
	/// Runs the user-info update and then the map-progress update, each waiting for the one before.
	/// The state passed to the second is updateState unless the first changed it.
	/// </summary>
	public virtual IEnumerator adventureActionUpdate( int map, string area, int block, stateType stateBuffer )
	{
		GlobalVariable.state = updateState;
		if (debugMode)
		Debug.Log( "Adventure Action Update" );
		yield return StartCoroutine( UpdateUserInfoNoReceiver() );
		yield return StartCoroutine( UpdateMapProgressNoReceiver( map, area, block, GlobalVariable.state ) );
		GlobalVariable.state = stateBuffer;
	}

	public virtual IEnumerator getMailBox( stateType stateBuffer )
	{
		GlobalVariable.state = updateState;
		string sendData = null;
		sendData = "user_id=" + (GlobalVariable.id).ToString();
		if (debugMode)
		Debug.Log( "[Get Mail Box] : " + stateBuffer );
		yield return StartCoroutine( UpdatePhpWithResult( mailBoxPage, sendData ) );
		// UpdatePhpWithResult leaves the reply encrypted; this replaces serverMessage with the
		// decoded mail list for the caller.
		serverMessage = Triple_DES.DecodeFunction( serverMessage );
		if (debugMode)
		Debug.Log( "[Mail Box] " + serverMessage );
		GlobalVariable.state = stateBuffer;
	}

	/// <summary>
	/// Uses the same mailBoxPage as getMailBox, but adds item_id and does not read the reply.
	/// </summary>
	public virtual IEnumerator setReadMailDate( string dbID, stateType stateBuffer )
	{
		GlobalVariable.state = updateState;
		string sendData = null;
		sendData = "user_id=" + (GlobalVariable.id).ToString()+"&item_id=" + dbID;

		if (debugMode)
		Debug.Log( "[Set Read Mail Date] : " + stateBuffer );
		yield return StartCoroutine( UpdatePhp( mailBoxPage, sendData ) );
		GlobalVariable.state = stateBuffer;
	}

	public virtual IEnumerator getMailGift( string dbID, stateType stateBuffer )
	{
		GlobalVariable.state = updateState;
		string sendData = null;
		sendData = "user_id=" + (GlobalVariable.id).ToString()+"&item_id=" + dbID;

		if (debugMode)
		Debug.Log( "[Get Mail Gift] : " + stateBuffer );
		yield return StartCoroutine( UpdatePhp( getMailPage, sendData ) );
		GlobalVariable.state = stateBuffer;
	}

	public virtual IEnumerator deleteMail( string dbID, stateType stateBuffer )
	{
		GlobalVariable.state = updateState;
		string sendData = null;
		// This page takes the mail's id under "id", not under "item_id" as the read and gift calls
		// do.
		sendData = "user_id=" + (GlobalVariable.id).ToString()+"&id="+dbID;

		if (debugMode)
		Debug.Log( "[Delete Mail] : " + stateBuffer );
		yield return StartCoroutine( UpdatePhp( deleteMailPage, sendData ) );
		GlobalVariable.state = stateBuffer;
	}

	/// <summary>
	/// Deletes one id at a time, each request waiting for the last; an empty array sends nothing,
	/// and a null one throws at mailID.Length. Passing the current state makes each deleteMail put
	/// back the state that was current before the loop.
	/// </summary>
	public virtual IEnumerator deleteMultiMails( string[] mailID )
	{
		for (int i = 0; i < mailID.Length; i++)
		{
			yield return StartCoroutine( deleteMail( mailID[ i ] , GlobalVariable.state ) );
		}
	}
	
	public virtual IEnumerator newMail( MailBox newMail, stateType stateBuffer )
	{
		GlobalVariable.state = updateState;
		string sendData = null;
		// Example: a mail with attachment 3 and count 1 sends user_id, type as getMailTypeValue's
		// number, title, content, attachment=3 and count=1, in that order.
		sendData = "user_id=" + (GlobalVariable.id).ToString() +
			"&type=" + (newMail.getMailTypeValue()).ToString() +
				"&title=" + newMail.title +
			"&content=" + newMail.content +
				"&attachment=" + (newMail.attachment).ToString() +
			"&count=" + (newMail.count).ToString();

		if (debugMode)
		Debug.Log( "[New Mail] : " + stateBuffer );
		yield return StartCoroutine( UpdatePhp( newMailPage, sendData ) );
		GlobalVariable.state = stateBuffer;
	}

	public virtual IEnumerator newMailMegaP( MailBox newMail, stateType stateBuffer )
	{
		GlobalVariable.state = updateState;
		string sendData = null;
		// Reuses the MailBox fields: title goes out as mega-p and content as sn.
		sendData = "user_id=" + (GlobalVariable.id).ToString() +
			"&type=" + (newMail.getMailTypeValue()).ToString() +
				"&mega-p=" + newMail.title +
			"&sn=" + newMail.content;

		if (debugMode)
		Debug.Log( "[New Mail For MegaP] : " + stateBuffer );
		yield return StartCoroutine( UpdatePhp( newMailPage, sendData ) );
		GlobalVariable.state = stateBuffer;
	}

	// Sends a battle drop to the mailbox: a kind letter and a database number, as BattleFinish
	// codes it ("i3" item, "r7" ring, "a5" armor, "f12"/"F12" fairy; "" no drop).
	public virtual IEnumerator getItem( string item )
	{
		MailBox dropMail = null;
		int nr = default(int);

		// An empty code means no drop, so no mail is sent.
		if( string.IsNullOrEmpty( item ) )
			yield break;

		// Everything after the first letter is the database number: "f12" gives 12, and a
		// non-number there throws FormatException.
		nr = int.Parse( item.Substring( 1 ) );
		dropMail = new MailBox();
		dropMail.attachment = nr;
		dropMail.count = 1;

		// A letter that matches no case leaves type and title unset, yet the mail below is still
		// sent with the number and count.
		switch (item.Substring( 0, 1 ))
		{
		case "i":
			dropMail.type = MailType.prop;
			// nr indexes the database directly, so it must lie within that database's range.
			dropMail.title = GlobalVariable.propsDatabase[ nr ].name;
			break;

		case "r":
			dropMail.type = MailType.ring;
			dropMail.title = GlobalVariable.ringDatabase[ nr ].name;
			break;

		case "a":
			dropMail.type = MailType.armor;
			dropMail.title = GlobalVariable.armorDatabase[ nr ].name;
			break;

		case "f":
		case "F":
			dropMail.type = MailType.fairy;
			dropMail.title = GlobalVariable.fairyDatabase[ nr ].name;
			break;
		}

		if (debugMode)
		Debug.Log( "[Get Item] : " + item );
		yield return StartCoroutine( newMail( dropMail, GlobalVariable.state ) );
	}

	public virtual IEnumerator checkMail()
	{
		string sendData = null;
		sendData = "user_id=" + (GlobalVariable.id).ToString();

		if (debugMode)
		Debug.Log( "[Check Mail]" );
		yield return StartCoroutine( UpdatePhpWithResult( checkMailPage , sendData ) );

		// The reply is compared undecoded; "", "A1" and "A2" are only logged in debug mode, and
		// every reply stays in serverMessage.
		switch (serverMessage)
		{
		case "":
			if (debugMode)
			Debug.Log( "new mail check message is null" );
			break;

		case "A1":
			if (debugMode)
			Debug.Log( "A1 Error" );
			break;

		case "A2":
			if (debugMode)
			Debug.Log( "A2 Error" );
			break;

		default:
			break;
		}
	}

	public virtual IEnumerator enemyCount( string enemy, stateType stateBuffer )
	{
		GlobalVariable.state = updateState;
		if (debugMode)
		Debug.Log( "[Enemy Count] : " + stateBuffer );
		// Delegates to the overload below, which sends the same request without touching state.
		yield return StartCoroutine( enemyCount( enemy ) );
		GlobalVariable.state = stateBuffer;
	}

	public virtual IEnumerator enemyCount( string enemy )
	{
		string sendData = null;
		sendData = "user_id=" + (GlobalVariable.id).ToString()+"&e_id="+enemy;

		yield return StartCoroutine( UpdatePhp( enemyCountPage, sendData ) );
	}

	public virtual IEnumerator mapClear( string clear, stateType stateBuffer )
	{
		GlobalVariable.state = updateState;
		string updateData = null;
		string sendMessage = null;
		WWW savePhp = null;
		// Unlike the other calls, this one identifies the player by login and password rather than
		// by user_id.
		updateData = "login=" + GlobalVariable.user_id + "&passwd=" + GlobalVariable.password + "&map_clear=" + clear;

		if (debugMode)
		Debug.Log( "[Map Clear] : " + stateBuffer );
		Debug.Log( "[Map Clear] : " + stateBuffer );
		yield return StartCoroutine( UpdatePhp( savePage, updateData ) );
		GlobalVariable.state = stateBuffer;
	}

	public virtual IEnumerator getNews( stateType stateBuffer )
	{
		GlobalVariable.state = updateState;

		if (debugMode)
		Debug.Log( "[Get News] : " + stateBuffer );
		yield return StartCoroutine( UpdatePhpWithResult( newsPage, string.Empty ) );
		GlobalVariable.state = stateBuffer;
	}

	public virtual IEnumerator getStaff( stateType stateBuffer )
	{
		GlobalVariable.state = updateState;

		if (debugMode)
		Debug.Log( "[Get Staff] : " + stateBuffer );
		yield return StartCoroutine( UpdatePhpWithResult( staffPage, string.Empty ) );
		GlobalVariable.state = stateBuffer;
	}

	/// <summary>
	/// Unlike getNews and getStaff, this leaves GlobalVariable.state as it is.
	/// </summary>
	public virtual IEnumerator getBanner()
	{
		if (debugMode)
		Debug.Log( "[Get Banner]" );
		yield return StartCoroutine( UpdatePhpWithResult( bannerPage, string.Empty ) );
	}

	public virtual IEnumerator getCachapon( string cachaponType, int count, stateType stateBuffer )
	{
		GlobalVariable.state = updateState;
		string updateData = null;
		int typeNr = default(int);
		string pay = null;

		// Maps the egg kind to a type number and a currency: SliverEgg is 1 with egg, GoldenEgg is
		// 3 with egg, ChargeEgg is 2 with coin. Example: ("GoldenEgg", 10) sends
		// user_id=<id>&type=3&num=10&pay=egg.
		switch (cachaponType)
		{
		case "SliverEgg":
			typeNr = 1;
			pay = "egg";
			break;

		case "GoldenEgg":
			typeNr = 3;
			pay = "egg";
			break;

		case "ChargeEgg":
			typeNr = 2;
			pay = "coin";
			break;

		default:
			// An unknown kind is only logged. typeNr stays 0 and the null pay joins as empty text,
			// so the request still goes out with type=0&pay=.
			Debug.Log( "no the type, " + cachaponType );
			break;
		}

		updateData = "user_id=" + (GlobalVariable.id).ToString() +
			"&type=" + (typeNr).ToString() +
				"&num=" + (count).ToString() +
			"&pay=" + pay;
		yield return StartCoroutine( UpdatePhpWithResult( cachaponPage , updateData ) );
		GlobalVariable.state = stateBuffer;
	}

	public virtual IEnumerator getCachaponSliver( int count, stateType stateBuffer )
	{
		GlobalVariable.state = updateState;
		if (debugMode)
		Debug.Log( "[Cachapon Sliver], Count : " + count.ToString() );
		// Caps the count to 0–10 before sending: 15 becomes 10 and -2 becomes 0.
		count = Mathf.Clamp( count, 0, 10 );
		// GlobalVariable.state is updateState here, so getCachapon restores updateState, and the
		// next line restores stateBuffer.
		yield return StartCoroutine( getCachapon( "SliverEgg", count, GlobalVariable.state ) );
		GlobalVariable.state = stateBuffer;
	}

	public virtual IEnumerator getCachaponGolden( int count, stateType stateBuffer )
	{
		GlobalVariable.state = updateState;

		if (debugMode)
		Debug.Log( "[Cachapon Golden], Count : " + count.ToString() );
		count = Mathf.Clamp( count, 0, 10 );
		yield return StartCoroutine( getCachapon( "GoldenEgg", count, GlobalVariable.state ) );
		GlobalVariable.state = stateBuffer;
	}

	public virtual IEnumerator getCachaponCharge( int count, stateType stateBuffer )
	{
		GlobalVariable.state = updateState;

		if (debugMode)
		Debug.Log( "[Cachapon Charge], Count : " + count.ToString() );
		count = Mathf.Clamp( count, 0, 10 );
		yield return StartCoroutine( getCachapon( "ChargeEgg", count, GlobalVariable.state ) );
		GlobalVariable.state = stateBuffer;
	}

	/// <summary>
	/// Sends the opened id without changing GlobalVariable.state.
	/// </summary>
	public virtual IEnumerator updateBookData( string data )
	{
		string updateData = null;
		updateData = "user_id=" + (GlobalVariable.id).ToString()+"&open_id="+data;
		if (debugMode)
		Debug.Log( "[Update Book Data]" );
		yield return StartCoroutine( UpdatePhp( openBookPage, updateData ) );
	}

	public virtual IEnumerator updateDialogRecord( string dialogID, stateType stateBuffer )
	{
		GlobalVariable.state = updateState;
		string updateData = null;
		updateData = "user_id=" + GlobalVariable.id + "&script=" + dialogID;
		if (debugMode)
		Debug.Log( "[Update Dialog Record] : " + stateBuffer );
		yield return StartCoroutine( UpdatePhp( dialogRecordPage, updateData ) );
		GlobalVariable.state = stateBuffer;
	}

	/// <summary>
	/// Returns true if dialogID is not yet in the local record and false if it is; an empty id
	/// returns true at once.
	/// </summary>
	public virtual bool judgeDialogEvent( string dialogID )
	{
		string[] dialogRecord = null;
		string playerPrefsName = "dialog_record";
		bool result = true;
		StringProcess stringProcess = null;

		// writeDialogEvent starts the record with a comma, so the first split entry is empty.
		// Without this check, an empty id would match that entry and return false.
		if (dialogID == string.Empty)
			return result;
		
		if( gameObject.GetComponent<StringProcess>() )
			stringProcess = gameObject.GetComponent<StringProcess>();
		else
			stringProcess = gameObject.AddComponent<StringProcess>();
		// The key is what stringProcess.unicodeToBase64 makes of "dialog_record", the same key
		// writeDialogEvent uses. Example: a stored ",a,b" splits into "", "a" and "b", so "b"
		// gives false.
		dialogRecord = PlayerPrefs.GetString( stringProcess.unicodeToBase64( playerPrefsName ) , string.Empty ).Split( new char[]{ "," [ 0 ] } );

		for( int i = 0; i < dialogRecord.Length; i++ )
		{
			if( dialogRecord[ i ] == dialogID )
			{
				result = false;
				break;
			}
		}

		return result;
	}

	public virtual void  writeDialogEvent( string dialogID )
	{
		string dialogRecord = null;
		string playerPrefsName = "dialog_record";
		StringProcess stringProcess = null;

		if( gameObject.GetComponent<StringProcess>() )
			stringProcess = gameObject.GetComponent<StringProcess>();
		else
			stringProcess = gameObject.AddComponent<StringProcess>();
		dialogRecord = PlayerPrefs.GetString( stringProcess.unicodeToBase64( playerPrefsName ), string.Empty );
		// Appends without checking for duplicates: from an empty record, writing "a" then "b"
		// stores ",a,b", and writing "a" again adds a second ",a".
		dialogRecord = dialogRecord + "," + dialogID;
		PlayerPrefs.SetString( stringProcess.unicodeToBase64( playerPrefsName ), dialogRecord );
	}

	public virtual IEnumerator getTask()
	{
		string sendData = null;
		string result = null;
		sendData = "user_id=" + (GlobalVariable.id).ToString();
		if (debugMode)
		Debug.Log( "[Get Task]" );
		yield return StartCoroutine( UpdatePhpWithResult( taskPage , sendData ) );
		// Decodes the task list into serverMessage, where the caller reads it.
		result = Triple_DES.DecodeFunction( serverMessage );
		serverMessage = result;
		if (debugMode)
		Debug.Log( "[Task] " + serverMessage );
	}

	public virtual IEnumerator completeTask( string taskID )
	{
		string sendData = null;
		sendData = "user_id=" + (GlobalVariable.id).ToString() + "&quest_id=" + taskID;

		if (debugMode)
		Debug.Log( "[Complete Task]" );
		yield return StartCoroutine( UpdatePhpWithResult( taskCompletePage , sendData ) );

		// The reply is compared raw: "OK" shows nothing, "NG" and "EXIST" show fixed texts, and
		// any other reply is shown as it came.
		switch (serverMessage)
		{
		case "OK":
			break;

		case "NG":
			createErrorMessage( "無此任務" );
			break;

		case "EXIST":
			createErrorMessage( "此任務已完成過了" );
			break;

		default:
			createErrorMessage( serverMessage );
			break;
		}

		if (debugMode)
		Debug.Log( "[Task Result] " + serverMessage );
	}

	/// <summary>
	/// Reuses or builds the shared box and renames it so Find can reuse it. It then destroys the
	/// box after 3 seconds, which also removes a box another method set up if that box was found by
	/// name.
	/// </summary>
	public virtual void createErrorMessage( string message )
	{
		GameObject errorObject = null;

		errorObject = GameObject.Find( "ErrorMessage" );
		if( !errorObject )
			errorObject = (GameObject)Instantiate( (GameObject)Resources.Load( "Prefab/Common/ErrorMessage", typeof( GameObject ) ) );
		errorObject.name = "ErrorMessage";
		errorObject.GetComponent<errorMessage>().message = message;
		Destroy( errorObject, 3 );
	}

	/// <summary>
	/// Leaves the box without a timer and gives it backOP, which loads the OP scene, as its
	/// doSomething.
	/// </summary>
	public virtual void networkError()
	{
		GameObject errorObject = null;
		
		Debug.Log( "networkError" );
		if( GameObject.Find( "ErrorMessage" ) )
			errorObject = GameObject.Find( "ErrorMessage" );
		else
			errorObject = (GameObject)Instantiate( (GameObject)Resources.Load( "Prefab/Common/ErrorMessage", typeof( GameObject ) ) );
		errorObject.GetComponent<errorMessage>().message = "網路發生錯誤，請確認連線狀態後重試。";
		errorObject.GetComponent<errorMessage>().doSomething = new System.Action( backOP );
	}

	/// <summary>
	/// Same box setup as networkError, but doSomething is Application.Quit.
	/// </summary>
	public virtual void kickPlayer()
	{
		GameObject errorObject = null;
		
		if( GameObject.Find( "ErrorMessage" ) )
			errorObject = GameObject.Find( "ErrorMessage" );
		else
			errorObject = (GameObject)Instantiate( (GameObject)Resources.Load( "Prefab/Common/ErrorMessage", typeof( GameObject ) ) );
		errorObject.GetComponent<errorMessage>().message = "Session已變動請重新登入，如有疑問請洽管理人員。";
		errorObject.GetComponent<errorMessage>().doSomething = new System.Action( Application.Quit );
	}

	public virtual void backOP()
	{
		Application.LoadLevel( "OP" );
	}

	/// <summary>
	/// Sends its own request instead of going through UpdatePhp, so no network-error box is shown
	/// here. After the reply is handled, the five list fetches run in order whatever the reply was,
	/// and then stateBuffer is restored.
	/// </summary>
	public virtual IEnumerator refreshPlayerData( stateType stateBuffer )
	{
		GlobalVariable.state = updateState;

		WWW loadingPhp = null;
		GameObject obj = null;
		string desText = null;
		string getText = null;

		if (debugMode)
		Debug.Log( "[Refresh Player Data] : " + stateBuffer );
		desText = Triple_DES.EncodeFunction( "user_id=" + (GlobalVariable.id).ToString()+
			"&time=" + GlobalVariable.localTime.ToString( dateTimeFormat )+
			"&token=" + GlobalVariable.token );
		loadingPhp = new WWW( playerDataPage + desText );
		yield return loadingPhp;
		getText = loadingPhp.text;

		if (debugMode)
		Debug.Log( "[Player Data] " + getText );
		switch (getText)
		{
		case "kick":
			kickPlayer();
			break;

		default:
			// Only the first two characters are compared; a reply shorter than two is compared
			// whole, so Substring cannot throw. Example: "A2x" goes back to OP, while "A" falls
			// through to decoding.
			switch (getText.Length >= 2 ? getText.Substring( 0, 2 ) : getText)
			{
			case "A2":
				Debug.Log( "未傳入user_id" );
				backOP();
				break;

			default:
				getText = Triple_DES.DecodeFunction( getText );
				load( getText );
				break;
			}
			break;
		}

		// Each fetch waits for the one before, so serverMessage holds one reply at a time.
		yield return StartCoroutine( getBackpackData() );
		yield return StartCoroutine( getFairyData() );
		yield return StartCoroutine( getRingData() );
		yield return StartCoroutine( getArmorData() );
		yield return StartCoroutine( getRecordData() );
		GlobalVariable.state = stateBuffer;
	}

	/// <summary>
	/// Fills GlobalVariable.player and related globals from the decoded player record. Each field
	/// is read by its ";name=" prefix, with ";;" given to StringProcess as the end marker.
	/// </summary>
	public virtual void load( string data )
	{
		if (debugMode)
		Debug.Log( "[Load Player Data]" );

		string tilde = ";;";
		StringProcess stringProcess = null;

		bool intFormat_and_dateTimeFomat_is_false = false;
		// Dates are parsed with the zh-TW culture and user overrides off, so the device's own
		// settings do not change how they are read.
		System.Globalization.CultureInfo cultureInfo = new System.Globalization.CultureInfo( "zh-TW", false );

		int tempAPTime = default(int);

		// Unlike the dialog methods, this searches the whole scene for a StringProcess and only
		// adds one here if none exists.
		stringProcess = (StringProcess)FindObjectOfType( typeof(StringProcess) );
		if( !stringProcess )
			stringProcess = gameObject.AddComponent<StringProcess>();

		GlobalVariable.player.setAp( stringProcess.getValueData( data, ";ap=", tilde, intFormat_and_dateTimeFomat_is_false ) );
		GlobalVariable.player.actionPointMax = stringProcess.getValueData( data, ";ap_max=", tilde, intFormat_and_dateTimeFomat_is_false );
		GlobalVariable.player.setActionPointAdditional( stringProcess.getValueData( data, ";ap_additional=", tilde, intFormat_and_dateTimeFomat_is_false ) );

		GlobalVariable.player.setExp( stringProcess.getValueData( data, ";exp=", tilde, intFormat_and_dateTimeFomat_is_false ) );
		GlobalVariable.player.setHp( stringProcess.getValueData( data, ";hp=", tilde, intFormat_and_dateTimeFomat_is_false ) );
		GlobalVariable.player.setLevel( stringProcess.getValueData( data, ";lv=", tilde, intFormat_and_dateTimeFomat_is_false ) );

		GlobalVariable.player.setAnger( stringProcess.getValueData( data, ";anger=", tilde, intFormat_and_dateTimeFomat_is_false ) );
		GlobalVariable.player.setMoney( stringProcess.getValueData( data, ";money=", tilde, intFormat_and_dateTimeFomat_is_false ) );

		GlobalVariable.player.setCash( stringProcess.getValueData( data, ";coin=", tilde, intFormat_and_dateTimeFomat_is_false ) );

		GlobalVariable.player.eqElf[ 0 ] = stringProcess.getStringData( data, ";elf_slot1=", tilde );
		GlobalVariable.player.eqElf[ 1 ] = stringProcess.getStringData( data, ";elf_slot2=", tilde );
		GlobalVariable.player.eqElf[ 2 ] = stringProcess.getStringData( data, ";elf_slot3=", tilde );
		GlobalVariable.player.eqRing = stringProcess.getStringData( data, ";ring_id=", tilde );
		GlobalVariable.player.eqArmor = stringProcess.getStringData( data, ";equip_id=", tilde );

		GlobalVariable.player.friendCode = stringProcess.getStringData( data, ";friend_code=", tilde );

		GlobalVariable.mapClear = stringProcess.getStringData( data, ";map_clear=", tilde );

		// An empty date field leaves the previous global value in place.
		if( !string.IsNullOrEmpty( stringProcess.getStringData( data, ";last_update=", tilde ) ) )
			GlobalVariable.lastUpdateTime = System.DateTime.Parse( stringProcess.getStringData( data, ";last_update=", tilde ), cultureInfo );

		if( !string.IsNullOrEmpty( stringProcess.getStringData( data, ";last_login=", tilde ) ) )
			GlobalVariable.lastLogin = System.DateTime.Parse( stringProcess.getStringData( data, ";last_login=", tilde ), cultureInfo );

		if( !string.IsNullOrEmpty( stringProcess.getStringData( data, ";death=", tilde ) ) )
			GlobalVariable.player.deathPunishment = System.DateTime.Parse( stringProcess.getStringData( data, ";death=", tilde ), cultureInfo );

		for( int i1 = 0; i1 < GlobalVariable.player.eqElf.Length; i1++ )
			if( string.IsNullOrEmpty( GlobalVariable.player.eqElf[ i1 ] ) )
				GlobalVariable.player.eqElf[ i1 ] = "0";

		GlobalVariable.player.levelCheckOut();

		GlobalVariable.player.setFairyBoxBase( stringProcess.getValueData( data, ";box_basic=", tilde, intFormat_and_dateTimeFomat_is_false ) );
		GlobalVariable.player.setFairyBoxEvent( stringProcess.getValueData( data, ";box_event=", tilde, intFormat_and_dateTimeFomat_is_false ) );
		GlobalVariable.player.setFairyBoxBuy( stringProcess.getValueData( data, ";box_buy=", tilde, intFormat_and_dateTimeFomat_is_false ) );

		// ap_time is read here but applied last, through GlobalVariable.timeSetting, after
		// everything else is in place.
		tempAPTime = stringProcess.getValueData( data, ";ap_time=", tilde, intFormat_and_dateTimeFomat_is_false );

		PlayerPrefs.SetString( "open_fairy", stringProcess.getStringData( data, ";open_fairy=", tilde ) );
		PlayerPrefs.SetString( "open_monster", stringProcess.getStringData( data, ";open_monster=", tilde ) );
		PlayerPrefs.SetString( "open_boss", stringProcess.getStringData( data, ";open_boss=", tilde ) );

		// Money and cash are read again after levelCheckOut and the box setters, and the buffers
		// below then copy the player's current values.
		GlobalVariable.player.setMoney( stringProcess.getValueData( data, ";money=", tilde, intFormat_and_dateTimeFomat_is_false ) );
		GlobalVariable.player.setCash( stringProcess.getValueData( data, ";coin=", tilde, intFormat_and_dateTimeFomat_is_false ) );

		GlobalVariable.player.setMoneyBuffer( GlobalVariable.player.getMoney() );
		GlobalVariable.player.setCashBuffer( GlobalVariable.player.getCash() );

		GlobalVariable.timeSetting( tempAPTime );
	}

	// The inventory replies are parsed by the Query setters (UpdateData.Query), which fill the lists
	// the game reads; a reply starting with 'A' means none, and leaves the list empty.
	// Get Backpack Data by using php
	public virtual IEnumerator getBackpackData()
	{
		string sendData = null;
		sendData = "user_id=" + GlobalVariable.id;

		// The user id is encrypted here and then encrypted again inside UpdatePhpWithResult,
		// together with time and token.
		yield return StartCoroutine( UpdatePhpWithResult( savePage + "item" , Triple_DES.EncodeFunction( sendData ) ) );

		// Any reply not starting with 'A' is passed to backpackSetting without decoding.
		if( serverMessage[ 0 ] == 'A' )
		{
			if (debugMode)
			Debug.Log( "sendData:::::" + sendData );
			if (debugMode)
			Debug.Log( "serverMessage:::::" + serverMessage );
			backpackSetting( string.Empty );
		}
		else
			backpackSetting( serverMessage );
	}

	// Get Fairy Data by using php
	public virtual IEnumerator getFairyData()
	{
		string sendData = null;
		sendData = "user_id=" + GlobalVariable.id;

		yield return StartCoroutine( UpdatePhpWithResult( savePage + "elf", Triple_DES.EncodeFunction( sendData ) ) );

		if( serverMessage[ 0 ] == 'A' )
		{
			if (debugMode)
			Debug.Log( "sendData:::::" + sendData );
			if (debugMode)
			Debug.Log( "serverMessage:::::" + serverMessage );
			fairySetting( string.Empty );
		}
		else
			fairySetting( serverMessage );
	}

	// Get Armor Data by using php
	public virtual IEnumerator getArmorData()
	{
		string url = null;
		string sendData = null;

		sendData = "user_id=" + GlobalVariable.id;
		url = savePage + "equip";

		yield return StartCoroutine( UpdatePhpWithResult( url, Triple_DES.EncodeFunction( sendData ) ) );

		if( serverMessage[ 0 ] == 'A' )
		{
			if (debugMode)
			Debug.Log( "sendData:::::" + sendData );
			if (debugMode)
			Debug.Log( "serverMessage:::::" + serverMessage );

			armorSetting( string.Empty );
		}
		else
			armorSetting( serverMessage );
	}

	// Get Ring Data by using php
	public virtual IEnumerator getRingData()
	{
		string sendData = null;
		sendData = "user_id=" + GlobalVariable.id;

		yield return StartCoroutine( UpdatePhpWithResult( savePage + "ring", Triple_DES.EncodeFunction( sendData ) ) );

		if( serverMessage[ 0 ] == 'A' )
		{
			if (debugMode)
			Debug.Log( "sendData:::::" + sendData );
			if (debugMode)
			Debug.Log( "serverMessage:::::" + serverMessage );
			ringSetting( string.Empty );
		}
		else
			ringSetting( serverMessage );
	}

	// Get Record Data by using php
	public virtual IEnumerator getRecordData()
	{
		string[] eventRecord = new string[ 0 ];
		string sendData = null;

		// eventRecord is empty here, so the script field is sent empty: user_id=<id>&script=.
		sendData = "user_id=" + GlobalVariable.id + "&script=" + string.Join( ",", eventRecord );
		yield return StartCoroutine( UpdatePhpWithResult( savePage + "script", Triple_DES.EncodeFunction( sendData ) ) );

		// Unlike the other list fetches, an 'A' reply here calls no setter, so the dialog record
		// keeps whatever it held.
		if( serverMessage[ 0 ] == 'A' )
		{
			if (debugMode)
			Debug.Log( "sendData:::::" + sendData );
			if (debugMode)
			Debug.Log( "serverMessage:::::" + serverMessage );
		}
		else
		{
			eventRecord = serverMessage.Split( new char[]{ ',' } );
			recordSetting( serverMessage );
		}
	}

}
