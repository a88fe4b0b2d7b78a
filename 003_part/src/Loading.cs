/*
 * Logs a player in against a PHP server, fills global player state from the reply, and separately
 * checks a serial code. Start must run first, because it puts the server domain in front of both
 * page paths and finds or adds an UpdateData component. connection encodes account, password and
 * device details with Triple_DES.EncodeFunction and sends them with WWW, then branches on the
 * reply. Error codes show an ErrorMessage prefab and wipe PlayerPrefs, while any other reply is
 * decoded and handed to load, which parses it into GlobalVariable and sets characterReady. Only
 * then does connection save the credentials and run the five UpdateData fetches in order before
 * raising allReady. verification sends the code through QueryNoDecode and confim, and polls
 * timeOut until the code is accepted or refused.
 */
using System;
using System.Globalization;
using System.Collections;
using UnityEngine;

/// <summary>
/// Loading 連線到 server 驗證使用者的正確性
/// 如果正確就抓取該玩家的 data
/// </summary>
[Serializable]
[RequireComponent(typeof(StringProcess))]
public class Loading : MonoBehaviour {
	/// <summary>
	/// Callback that QueryNoDecode hands the raw reply text to.
	/// </summary>
	public delegate void ResponseFunction(string meta);

	private StringProcess dataProcess;
	private UpdateData update;
	/// <summary>
	/// Holds a full URL only after Start has put GlobalVariable.serverDomainName in front of it.
	/// </summary>
	private string loadingPage = "login.php?str=";
	private string verificationPage = "betatest.php?str=";
	private bool characterReady = false;
	private bool backpackReady = false;
	private bool fairyReady = false;
	private bool ringReady = false;
	private bool armorReady = false;
	private bool recordReady = false;

	/// <summary>
	/// Set only by confim on an "OK" reply; the loop in verification waits on it.
	/// </summary>
	public bool verificationReady = false;
	/// <summary>
	/// Raised only after load parsed the whole reply and all five follow-up fetches have finished.
	/// </summary>
	public bool allReady = false;
	/// <summary>
	/// Set on account, password and server errors; nothing in this class resets it.
	/// </summary>
	public bool dataError = false;

	private bool beacon = false;
	/// <summary>
	/// Culture passed to DateTime.Parse in load for the last_update, last_login and death fields.
	/// </summary>
	private CultureInfo ci = new CultureInfo("zh-TW", false);
	private string dateTimeFormat = "yy/MM/dd HH:mm:ss";

    public virtual void Start()
	{
		dataProcess = gameObject.GetComponent<StringProcess>();
		// Reuses any UpdateData already in the scene and adds one to this object only when none
		// exists, so the fetches in connection always have a target.
		update = (UpdateData)FindObjectOfType(typeof(UpdateData));
		if(!update)
			update = gameObject.AddComponent<UpdateData>();
		loadingPage = GlobalVariable.serverDomainName + loadingPage;
		verificationPage = GlobalVariable.serverDomainName + verificationPage;
    }

	/// <summary>
	/// 連線到 server 檢查帳號密碼
	/// </summary>
	public virtual IEnumerator connection(string userName, string password)
	{
		// Spawns the loading overlay only when neither the full nor the small variant exists, so
		// repeated calls don't stack overlays.
		if(!GameObject.Find("NowLoading") && !GameObject.Find("Little NowLoading"))					//no animation
			Instantiate(Resources.Load("Prefab/Common/NowLoading", typeof(GameObject)));
		string desText = Triple_DES.EncodeFunction("login=" + userName + "&passwd=" + password
			+ "&device_id=" + SystemInfo.deviceUniqueIdentifier
			+ "&device=" + SystemInfo.deviceModel
			+ "&os=" + SystemInfo.operatingSystem	//operation system + version
			+ "&client_version=" + GlobalVariable.version);
		WWW loadingPhp = new WWW(loadingPage + desText);
		yield return loadingPhp;
		//先進入data轉住處理
        string getText = null;
		// A transport error becomes the sentinel "Server Error", so the switch below handles it
		// alongside the server's own codes.
		if(!string.IsNullOrEmpty(loadingPhp.error))
		{
			Debug.Log("Error : " + loadingPhp.error);
			getText = "Server Error";
		}
		else
			getText = loadingPhp.text;
		
		// Any reply other than the listed codes is treated as an encoded success payload.
		switch(getText)
		{
		case "A2":		//Wrong account
			Destroy(GameObject.Find("NowLoading"));
			GameObject errorAccount;
			if(GameObject.Find("ErrorMessage"))
				errorAccount = GameObject.Find("ErrorMessage");
			else
				errorAccount = (GameObject)Instantiate(Resources.Load("Prefab/Common/ErrorMessage", typeof(GameObject)));	//no animation
			
			errorAccount.GetComponent<errorMessage>().message = "輸入的資料錯誤";
			// Clearing all prefs also drops any remembered credentials, and characterReady stays
			// false, so no data fetches run.
			PlayerPrefs.DeleteAll();
			characterReady = false;
			dataError = true;
			break;
		case "A3":		//Wrong password
			Destroy(GameObject.Find("NowLoading"));
			GameObject errorPassword;
			if(GameObject.Find("ErrorMessage"))
				errorPassword = GameObject.Find("ErrorMessage");
			else
				errorPassword = (GameObject)Instantiate(Resources.Load("Prefab/Common/ErrorMessage", typeof(GameObject)));  //no animation
			
			errorPassword.GetComponent<errorMessage>().message = "輸入的資料錯誤";
			PlayerPrefs.DeleteAll();
			characterReady = false;
			dataError = true;
			break;
		// errorPorcess removes the overlay, shows the server message and also wipes PlayerPrefs.
		case "Server Error":
			errorPorcess();
			characterReady = false;
			dataError = true;
			break;
		default:
			getText = Triple_DES.DecodeFunction(getText);
			// The password is stored before load checks the account status, and load clears it
			// again if the account is refused.
			GlobalVariable.password = password;
			load(getText);
			break;
		}

		// Every error path, including a refused account in load, leaves this false, so credentials
		// aren't saved and allReady stays false.
		if(characterReady)
		{
			PlayerPrefs.SetString(GlobalVariable.account_ID_save_name, userName);
			PlayerPrefs.SetString(GlobalVariable.account_Password_save_name, password);

			// Each fetch waits for the one before it, so backpack, fairy, ring, armor and record
			// data arrive in that order.
			yield return StartCoroutine(update.getBackpackData());
			yield return StartCoroutine(update.getFairyData());
			yield return StartCoroutine(update.getRingData());
			yield return StartCoroutine(update.getArmorData());
			yield return StartCoroutine(update.getRecordData());

			allReady = true;
		}
	}

	public virtual void load(string data)
	{
		// Delimiter passed to every StringProcess lookup below.
		string a = ";;";
		int ap_time = 0;
		string auth;
		
		auth = dataProcess.getStringData(data, ";use=", a);
		
		// Any value but "1", an empty one included, refuses the login, and that value is shown as
		// the code in the message.
		switch(auth)
		{
		case "1":	//ok!
			break;
		default:
			characterReady = false;
			
			//拒絕登入
			GlobalVariable.autoLogin = false;
			PlayerPrefs.DeleteKey(GlobalVariable.account_Password_save_name);
			GlobalVariable.password = string.Empty;
			
			GameObject errMessage;
			if(GameObject.Find("ErrorMessage"))
				errMessage = GameObject.Find("ErrorMessage");
			else
				errMessage = (GameObject)Instantiate(Resources.Load("Prefab/Common/ErrorMessage", typeof(GameObject)));	//no animation
			
			errMessage.GetComponent<errorMessage>().message = "此帳號已被停權，如有疑問請洽管理人員。\n停權代碼 : " + auth;
			// Dismissing the message quits the application; the early return leaves every
			// GlobalVariable field below untouched and characterReady false.
			errMessage.GetComponent<errorMessage>().doSomething = () => {Application.Quit();};
			//返回程式結束
			return;
		}
		
		//把 wwwLoading 的東西存取出來
		GlobalVariable.id = dataProcess.getValueData(data, "id=", a, beacon);
		GlobalVariable.user_id = dataProcess.getStringData(data, ";login=", a);
		GlobalVariable.device_id = dataProcess.getStringData(data, ";device_id=", a);
		GlobalVariable.player.name = dataProcess.getStringData(data, ";name=", a);
		// The number from the reply is cast straight to Sex, with no range check.
		GlobalVariable.player.sex = (Sex)dataProcess.getValueData(data, ";sex=", a, beacon);
		GlobalVariable.player.setAp(dataProcess.getValueData(data, ";ap=", a, beacon));
		GlobalVariable.player.actionPointMax = dataProcess.getValueData(data, ";ap_max=", a, beacon);
		GlobalVariable.player.setActionPointAdditional(dataProcess.getValueData(data, ";ap_additional=", a, beacon));
		GlobalVariable.player.setExp(dataProcess.getValueData(data, ";exp=", a, beacon));
		GlobalVariable.player.setHp(dataProcess.getValueData(data, ";hp=", a, beacon));
		GlobalVariable.player.setLevel(dataProcess.getValueData(data, ";lv=", a, beacon));
		GlobalVariable.player.setAnger(dataProcess.getValueData(data, ";anger=", a, beacon));
		GlobalVariable.player.setMoney(dataProcess.getValueData(data, ";money=", a, beacon));
		GlobalVariable.player.setCash(dataProcess.getValueData(data, ";coin=", a, beacon));
		// Empty slot values are replaced with "0" further down.
		GlobalVariable.player.eqElf[0] = dataProcess.getStringData(data, ";elf_slot1=", a);
		GlobalVariable.player.eqElf[1] = dataProcess.getStringData(data, ";elf_slot2=", a);
		GlobalVariable.player.eqElf[2] = dataProcess.getStringData(data, ";elf_slot3=", a);
		GlobalVariable.player.eqRing = dataProcess.getStringData(data, ";ring_id=", a);
		GlobalVariable.player.eqArmor = dataProcess.getStringData(data, ";equip_id=", a);
		GlobalVariable.player.friendCode = dataProcess.getStringData(data, ";friend_code=", a);
		GlobalVariable.mapClear = dataProcess.getStringData(data, ";map_clear=", a);
		GlobalVariable.tutorial_phase = dataProcess.getStringData(data, ";tutorial=", a);
		GlobalVariable.token = dataProcess.getStringData(data, ";token=", a);
		GlobalVariable.tester = dataProcess.getStringData(data, ";tester=", a);
		
		// Each date is parsed only when present, so an absent field keeps its earlier
		// GlobalVariable value. Malformed text makes DateTime.Parse throw, which ends load before
		// characterReady is set.
		if(!string.IsNullOrEmpty(dataProcess.getStringData(data, ";last_update=", a)))	//last update
			GlobalVariable.lastUpdateTime = DateTime.Parse(dataProcess.getStringData(data, ";last_update=", a), ci);

		if(!string.IsNullOrEmpty(dataProcess.getStringData(data, ";last_login=", a)))
			GlobalVariable.lastLogin = DateTime.Parse(dataProcess.getStringData(data, ";last_login=", a), ci);
		
		if(!string.IsNullOrEmpty(dataProcess.getStringData(data, ";death=", a)))
			GlobalVariable.player.deathPunishment = DateTime.Parse(dataProcess.getStringData(data, ";death=", a), ci);

		// Kept within 0 to apRecoverTime before timeSetting uses it; with apRecoverTime 300, a
		// reply of 450 becomes 300 and -5 becomes 0.
		ap_time = Mathf.Clamp(dataProcess.getValueData(data, ";ap_time=", a, beacon), 0, GlobalVariable.apRecoverTime);
		
		GlobalVariable.player.setFairyBoxBase(dataProcess.getValueData(data, ";box_basic=", a, beacon));
		GlobalVariable.player.setFairyBoxEvent(dataProcess.getValueData(data, ";box_event=", a, beacon));
		GlobalVariable.player.setFairyBoxBuy(dataProcess.getValueData(data, ";box_buy=", a, beacon));
		// These three flags are kept as raw strings in PlayerPrefs, not in GlobalVariable, so a
		// later errorPorcess wipes them.
		PlayerPrefs.SetString("open_fairy", dataProcess.getStringData(data, ";open_fairy=", a));
		PlayerPrefs.SetString("open_monster", dataProcess.getStringData(data, ";open_monster=", a));
		PlayerPrefs.SetString("open_boss", dataProcess.getStringData(data, ";open_boss=", a));

		//檢查player身上的element是否為至乾淨
		for(int i = 0; i < GlobalVariable.player.eqElf.Length; i++)
		{
			// Gives every slot a value, so later code never meets an empty elf id.
			if(string.IsNullOrEmpty(GlobalVariable.player.eqElf[i]))
				GlobalVariable.player.eqElf[i] = "0";
		}

		// Runs after exp and level are set; the money and cash buffers then start equal to the
		// values just loaded.
		GlobalVariable.player.levelCheckOut();
		GlobalVariable.player.setMoneyBuffer(GlobalVariable.player.getMoney());
		GlobalVariable.player.setCashBuffer(GlobalVariable.player.getCash());
		GlobalVariable.timeSetting(ap_time);
		
		// Set last, so connection goes on to the data fetches only after every field above was
		// read without an exception.
		characterReady = true;
	}
	
	public virtual void timeOut(float timeRecord)
	{
		// Elapsed time on the fixed clock; a timeRecord of 10.0 read at 70.5 gives 60.5, which
		// passes the limit.
		float selectTime = Time.fixedTime - timeRecord;
		if(selectTime > 60)
		{
			GameObject errorTime = GameObject.Find("ErrorMessage");
			if(!errorTime)
				errorTime = (GameObject)Instantiate(Resources.Load("Prefab/Common/ErrorMessage", typeof(GameObject)));	//no animation
			
			errorTime.GetComponent<errorMessage>().message = "連線逾時，請確認網路狀態";
			// The message stays up, and only a left-button release in a frame after the limit
			// loads the OP scene.
			if(Input.GetMouseButtonUp(0))
				Application.LoadLevel("OP");
		}
	}

	public virtual IEnumerator verification(string code)
	{
		// The clock starts before the request, so time spent waiting for the reply counts toward
		// the 60-second limit.
		float selectTime = Time.fixedTime;
		string reply = null;
		// The lambda keeps the reply for the loop test below and also passes it to confim.
		yield return StartCoroutine(QueryNoDecode(verificationPage, meta => { reply = meta; confim(meta); }, code));
		// A refused serial ("A1") has its message already and ends the wait.
		while(!verificationReady && reply != "A1")
		{
			//time out
			timeOut(selectTime);
			// Waits one frame per check. Any reply other than "OK" or "A1" keeps the loop running,
			// with the timeout message after 60 seconds.
			yield return null;
		}
		yield break;
	}

	public virtual IEnumerator QueryNoDecode(string webPage, ResponseFunction setting, string content)
	{
		// The code is sent as "serial=" plus the code, encoded the same way as the login query.
		string sendText = Triple_DES.EncodeFunction("serial=" + content);

		WWW web = new WWW(webPage + sendText);
		yield return web;
		
		// Unlike connection, the reply goes to the callback as-is, without
		// Triple_DES.DecodeFunction, and web.error is not checked.
		string receiveText = web.text;
		setting(receiveText);
		yield return null;
		yield break;
	}
	
	public virtual void confim(string meta)
	{
		// Replies other than "OK" and "A1" change nothing, so verification keeps waiting.
		switch(meta)
		{
		case "OK":
			verificationReady = true;
			break;
		case "A1":	//wrong code
			GameObject error;
			if(GameObject.Find("ErrorMessage"))
				error = GameObject.Find("ErrorMessage");
			else
				error = (GameObject)Instantiate(Resources.Load("Prefab/Common/ErrorMessage", typeof(GameObject)));	//no animation
			
			error.GetComponent<errorMessage>().message = "認證碼錯誤";
			break;
		}
	}
	
	public virtual void errorPorcess()
	{
		// Shared handler for a failed request: removes the overlay, reuses or creates the error
		// popup, then clears every saved preference.
		Destroy(GameObject.Find("NowLoading"));
		
		GameObject errorServer;
		if(GameObject.Find("ErrorMessage"))
			errorServer = GameObject.Find("ErrorMessage");
		else
			errorServer = (GameObject)Instantiate(Resources.Load("Prefab/Common/ErrorMessage", typeof(GameObject)));	//no animation
		
		errorServer.GetComponent<errorMessage>().message = "伺服器連線錯誤";
		PlayerPrefs.DeleteAll();
	}
	
	public virtual void login()
	{
		// Every phase except "P2" loads Town; "P2" returns without changing scene.
		switch(GlobalVariable.tutorial_phase)
		{
		case "":
			Application.LoadLevel("Town");
			break;
		case "TP1":
			Application.LoadLevel("Town");
			break;
		case "P2":
			return;
		default:
			Application.LoadLevel("Town");
			break;
		}
	}
	
	public virtual void kickPlayer()
	{
		Debug.Log("Kick");
		GameObject kickPlayer;
		if(GameObject.Find("ErrorMessage"))
			kickPlayer = GameObject.Find("ErrorMessage");
		else
			kickPlayer = (GameObject)Instantiate(Resources.Load("Prefab/Common/ErrorMessage", typeof(GameObject)));	//no animation
		
		kickPlayer.GetComponent<errorMessage>().message = "此帳號已在別處登入，如有疑問請洽管理人員。";
		// Dismissing this message quits the application, the same as a refused account in load.
		kickPlayer.GetComponent<errorMessage>().doSomething = () => {Application.Quit();};
	}
	
	public virtual void backOP()		//error happened
	{
		// Loads the OP scene whenever it is called, with no checks.
		Application.LoadLevel("OP");
	}
	
	public virtual void Main () {}
}
