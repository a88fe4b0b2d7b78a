/*
 * Keeps the client in step with the server through UpdateData. It stores the reported time in
 * GlobalVariable.localTime. Outside the "OP" scene, for non-testers, it shows an ErrorMessage that
 * quits when the last login is earlier than the maintenance time, or one that returns to OP when
 * the server version is newer. Start fetches once, Update fetches again every checkCycle seconds
 * when no fight is running and the last fetch has finished, and resuming from a pause fetches
 * again.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Globalization;


[System.Serializable]
[RequireComponent(typeof(UpdateData))]
public class TimeCenter : MonoBehaviour {

	private UpdateData update;
	private float timeBuffer;
	/// <summary>
	/// Seconds between refreshes, measured on Time.fixedTime.
	/// </summary>
	private int checkCycle = 90;
	private float timeOut = 60f;
	/// <summary>
	/// Stops Update from starting overlapping fetches. It is false until the first fetch ends, and
	/// every exit path of getServerTime sets it back to true.
	/// </summary>
	private bool getTimeDone = false;
	private CultureInfo ci = new CultureInfo( "zh-TW", false );
	private string dateTimeFormat = "yy/MM/dd HH:mm:ss";
	private bool pause;


	// Use this for initialization
	public virtual IEnumerator Start () {
		update = GetComponent<UpdateData>();
		resetTimeBuffer();
		yield return StartCoroutine(getServerTime());
	}

	// Update is called once per frame
	public virtual void Update () {
			// The timer restarts each cycle even when a fetch is still running, so that cycle's
			// refresh is skipped rather than queued. During a fight the timer keeps running, so a
			// due fetch starts soon after the fight ends.
			if((Time.fixedTime - timeBuffer > checkCycle) && !GlobalVariable.isFighting)
			{
				timeBuffer = Time.fixedTime;
				if(getTimeDone == true)
				{
					getTimeDone = false;
					StartCoroutine(getServerTime());
				}
			}

		if(Input.GetKeyDown(KeyCode.Space))
		{
		}
	}

	public virtual IEnumerator OnApplicationPause(bool pauseStatus)
	{
		// Only a resume that follows a recorded pause triggers a fetch.
		if((pauseStatus == true)){
			pause = true;
		}
		else if(pause == true)
		{
			pause = false;
			yield return StartCoroutine(getServerTime());
		}
	}

	public virtual IEnumerator getServerTime() {
		string[] getTime = null;
		string[] versionMsg = null;
		GameObject disconnect = null;
		bool testVer;
		string userTester;
		// Waits for UpdateData's request, then reads its serverMessage.
		yield return StartCoroutine( update.getServerTime() );

		// Reply is comma-separated: date, version, maintenance time, maintenance message; index 0
		// is parsed before the length check, and missing indexes 2 and 3 are treated as empty.
		getTime = update.serverMessage.Split(","[0]);
        DateTime serverTime;
        // A bad date stops here and leaves localTime unchanged.
        if(!DateTime.TryParse(getTime[0], ci, DateTimeStyles.None, out serverTime))
        {
            Debug.Log("回傳的時間內容錯誤");
            getTimeDone = true;
            yield break;
        }
        // This is set before the length check, so a reply holding only a date still updates the
        // time.
        GlobalVariable.localTime = serverTime;
		if(getTime.Length < 2 ){Debug.Log("回傳的時間內容錯誤"); getTimeDone = true; yield break;}
		testVer = false;
		//日期，版本，停機時間，停機資訊
		if(Application.loadedLevelName != "OP")
		{
			// A tester flag of "Y" or "y" skips both the maintenance check and the version check.
			userTester = GlobalVariable.tester;
			if(userTester == "Y" || userTester == "y")testVer = true;
			if(testVer == true)
			{
				getTimeDone = true;
				yield break;
			}

			if(getTime.Length > 2 && !string.IsNullOrEmpty(getTime[2])){
				// The maintenance notice wins: the version is compared only when lastLogin is not
				// earlier than the time in field 2.
				if(DateTime.Compare(GlobalVariable.lastLogin, DateTime.Parse(getTime[2], ci)) < 0)
				{
					// An existing ErrorMessage object is reused, so only one dialog is shown.
					if(GameObject.Find("ErrorMessage")){disconnect = GameObject.Find("ErrorMessage");}
					else{disconnect = (GameObject)Instantiate(Resources.Load("Prefab/Common/ErrorMessage", typeof(GameObject)));}
					disconnect.GetComponent<errorMessage>().message = getTime.Length > 3 ? getTime[3] : string.Empty;
					disconnect.GetComponent<errorMessage>().doSomething = quitApp;
				}
				else if(compareVersion(GlobalVariable.version, getTime[1]) < 0)
				{
				//version didn't match, show the update message.
					versionChangeProcess(getTime[1]);
				}
			}
			else if(compareVersion(GlobalVariable.version, getTime[1]) < 0)
			{
				//version didn't match, show the update message.
				versionChangeProcess(getTime[1]);
			}

		}
		getTimeDone = true;
	}
	public virtual void resetTimeBuffer() { timeBuffer = Time.fixedTime; }

	/// <summary>
	/// Restarts the refresh timer and fetches at once, without checking getTimeDone.
	/// </summary>
	public virtual IEnumerator resetTime() {
		resetTimeBuffer();
		yield return StartCoroutine(getServerTime());
	}

	/// <summary>
	/// 任意鍵功能
	/// </summary>
	public virtual IEnumerator pressAnyKey() {
		Debug.Log("Press any key to continue.");
		// Yields one frame at a time, so a caller yielding on this resumes in the frame a key goes
		// down.
		while (true) {
			if (Input.anyKeyDown) {		
				break;
			}
			yield return null;
		}
	}
	/// <summary>
	/// 版本不一致處理程序
	/// </summary>
	/// <param name='version'>
	/// Version.
	/// </param>
	public virtual void versionChangeProcess(string version)
	{
		GameObject disconnect = null;
		
		if(GameObject.Find("ErrorMessage")){disconnect = GameObject.Find("ErrorMessage");}
		else{
			disconnect = (GameObject)Instantiate(Resources.Load("Prefab/Common/ErrorMessage", typeof(GameObject)));
		}
		disconnect.GetComponent<errorMessage>().message = "有新的版本發布，請更新至" + version + "以上";
		// Confirming the dialog loads the OP scene, where getServerTime skips these checks.
		disconnect.GetComponent<errorMessage>().doSomething = returnOP;
	}

    public static DateTime setDate(string dateString)
    {
        CultureInfo ci = new CultureInfo("zh-TW", false);
        // Any parse failure, including null input, returns a fixed fallback date instead of
        // throwing.
        try
        {
            return DateTime.Parse(dateString, ci);
        }
        catch (Exception)
        {
            return DateTime.Parse("1900/01/01 00:00:00", ci);
        }
    }
	/// <summary>
	/// Returns 1 when the client is newer, -1 when it is older and 0 when they are equal, comparing
	/// dot-separated parts as numbers; a part that isn't a number counts as 0. "1.10" vs "1.9"
	/// gives 1. When one version is a prefix of the other, the longer one counts as newer: "1.2.0"
	/// vs "1.2" gives 1, and "1.2" vs "1.2.0" gives -1. Only -1 triggers versionChangeProcess.
	/// </summary>
	public virtual int compareVersion(string clientVer, string serverVer)
	{
		string[] clientArray = null;
		string[] serverArray = null;
		int target = 0;
		int Ver = 0;
		int ser = 0;

		clientArray = clientVer.Split("."[0]);
		serverArray = serverVer.Split("."[0]);
		if(clientArray.Length > serverArray.Length)
		{
			for(int i = 0; i < serverArray.Length; i++)
			{					
				if(!int.TryParse(clientArray[i], out Ver))Ver = 0;
				if(!int.TryParse(serverArray[i], out ser))ser = 0;
				
				if(Ver > ser)
				{
					target = 1;
					break;
				}
				else if(Ver < ser)
				{
					target = -1;
					break;
				}
			}
			if(target == 0)target = 1; //以上是相同
		}
		else if(clientArray.Length < serverArray.Length)
		{
			for(int i = 0; i < clientArray.Length; i++)
			{	
				if(!int.TryParse(clientArray[i], out Ver))Ver = 0;
				if(!int.TryParse(serverArray[i], out ser))ser = 0;
				
				if(Ver > ser)
				{
					target = 1;
					break;
				}
				else if(Ver < ser)
				{
					target = -1;
					break;
				}
			}
			if(target == 0)target = -1; //以下沒有意義
		}
		else if(clientArray.Length == serverArray.Length)
		{
			for(int i = 0; i < serverArray.Length; i++)
			{
				if(!int.TryParse(clientArray[i], out Ver))Ver = 0;
				if(!int.TryParse(serverArray[i], out ser))ser = 0;
				
				if(Ver > ser)
				{
					target = 1;
					break;
				}
				else if(Ver < ser)
				{
					target = -1;
					break;
				}
			}
		}
		return target;
	}

	public virtual void quitApp()
	{
		Application.Quit();
	}

	public virtual void returnOP()
	{
		Application.LoadLevel("OP");
	}
}
