/*
 * Samples the events the server draws for one map area and tallies how often each event number and
 * parameter appears. After Initialization reports initDone, Start takes stage mapNr from
 * GlobalVariable.mapDatabase and runs eventSet statisticsCountMax times, one request after
 * another. Each request sends the map, area and user id encoded with Triple_DES, then decodes the
 * reply into event and event_para lists. Each event number selects one EventStatistics slot, and
 * every slot's totals are logged at the end.
 */
using UnityEngine;
using System;
using System.Collections;
[System.Serializable]

public class EventStatistics{
	public int eventCount;
	public Hashtable eventParRecord;
	public int hValue;

	public EventStatistics(){
		eventParRecord = new Hashtable ();
		eventCount=0;
	}

	/// <summary>
	/// A new parameter starts at 1 and a repeat adds one to it. For example, "a","a","b" leaves
	/// a=2, b=1 and eventCount 3.
	/// </summary>
	virtual public void addEvent(string eventPar){
		eventCount++;
		//if eventParRecord already have eventPar >> add hvalue +1
		if(eventParRecord.ContainsKey(eventPar))
		{
		
			hValue= (int)eventParRecord[eventPar];
			
			eventParRecord[eventPar] = hValue+1;
			
		}else 
			// else, add item in it
			eventParRecord.Add(eventPar, 1);
	}
	
	/// <summary>
	/// Returns null if nothing was recorded; otherwise entries such as "[a] count : 2;" in
	/// hashtable order.
	/// </summary>
	virtual public string showEventRecord(){
		string reValue=null;
		foreach(DictionaryEntry itemEvent in eventParRecord){
			reValue +="["+itemEvent.Key+"]"+ " count : "+ itemEvent.Value + ";";
			}
		return reValue;
	}
}

[System.Serializable]
public class MapEventStatistics : MonoBehaviour {
	public int mapNr=8;
	public int areaNr=1;
	public string userID="3";
	
	public int statisticsCount ;
	public int statisticsCountMax = 10;
	 public EventStatistics[] statistics = new EventStatistics[13];

	string mapEventPage = "map_event.php?str=";
	Stage stage;
	Initialization init;
	StringProcess strProcess;
	
	bool flag;

	// Use this for initialization
	public IEnumerator Start () {
		Application.runInBackground =true;
		
		mapEventPage = GlobalVariable.serverDomainName + mapEventPage;
		
		strProcess=gameObject.GetComponent<StringProcess>();
		if(!strProcess)
			strProcess =gameObject.AddComponent <StringProcess>();
			
		init = (Initialization)FindObjectOfType(typeof(Initialization));
		if(!init)
			init =gameObject.AddComponent <Initialization>();
		
		// Stage data is read only after initialization has finished.
		while (!init.initDone)
		{
			yield return new WaitForEndOfFrame ();			
		}
		
	        stage=GlobalVariable.mapDatabase[mapNr];
	        Debug.Log ("[Map] "+stage.nr);
	        Debug.Log ("[Area]" + stage.areas[areaNr].phpArea);
	        
	        while(statisticsCount< statisticsCountMax)
	        {
	        	statisticsCount++;
	        	yield return StartCoroutine(  eventSet(stage.nr, areaNr));
	        }
	        for(int i = 0; i<statistics.Length; i++)
	        	Debug.Log ("event nr "+i+ " : count : "+ statistics[i].eventCount+ ", record : "+ statistics[i].showEventRecord());
		flag=true;
}

public void Update () {
if(!flag)
	return;
}

public IEnumerator eventSet (int map, int areaNr){
		WWW eventPage=null;
		String message=null;
		String sendMessage=null;
		String getMessage=null;
		String @event=null;
		String[] eventS=null;
		String eventPar=null;
		String[] eventParS=null;
		
		message=
	    "map="+map+
	    "&area="+stage.areas[areaNr].phpArea+
		"&user_id="+userID;//normal player	
		sendMessage=Triple_DES.EncodeFunction(message);	
	 	eventPage = new WWW(mapEventPage+sendMessage);
		yield return eventPage;
        
        getMessage=eventPage.text;
		message=Triple_DES.DecodeFunction(getMessage);
		@event=strProcess.getStringData(message,"event:",";");
		// The event list and event_para list are split on commas and read in parallel by index.
		eventS=@event.Split(","[0]);
		
		eventPar= strProcess.getStringData(message,"event_para:",";");
		 eventParS=eventPar.Split(","[0]);
	
		// Draws are counted only when the reply has exactly one event per slot in the area.
		if(eventS.Length != stage.areas[areaNr].length)
		{
			Debug.LogWarning ("The amount of event is error.");
		}else
		{
			for(int i=0; i<stage.areas[areaNr].length; i++){
				int eventNr = strProcess.stringToInt(eventS[i],true);
				// Event numbers outside 0 to 12 (the array's bounds), and events that have no
				// matching parameter, are skipped.
				if(eventNr < 0 || eventNr >= statistics.Length || i >= eventParS.Length)
				{
					Debug.LogWarning ("The event data is out of range.");
					continue;
				}
				statistics[eventNr].addEvent(eventParS[i]);
			}
		}
	}
}
