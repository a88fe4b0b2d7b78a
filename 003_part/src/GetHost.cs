using System.Collections;
using System;
using UnityEngine;

[System.Serializable]

public class GetHost : MonoBehaviour 
{
	bool testMode=false; 
	string testHost="http://www.studio.example/fairy_test/mobile/";
	string hostA="http://fairy.studio.example/mobile/host.php";
	string hostB="http://www.studio.example/fairy/mobile/host.php";
	
	public IEnumerator Start () 
	{
		const bool emg=true;
		if(testMode==emg)
			GlobalVariable.serverDomainName=testHost;
			 else{
                yield return StartCoroutine (getHost(hostA, hostB));
                }
		

			if(!string.IsNullOrEmpty(GlobalVariable.serverDomainName))
				Application.LoadLevel("OP");
	}
	
	// Update is called once per frame
	public void Update () {
	
	}

    public IEnumerator getHost(string hostPhp, string backupHostPhp)
    {
    	const bool emg=true;
        WWW www = new WWW(hostPhp);
        yield return www;

        String receiveHost=null;
        if (www.isDone== emg)
            if( !string.IsNullOrEmpty( www.error ))
            {
                // The retry passes string.Empty as its backup, so a second failure ends the chain
                // and shows the error.
                if(String.Empty == backupHostPhp)
                  errorProcess();
                else 
					yield return StartCoroutine( getHost(backupHostPhp, string.Empty));
					
                yield break;
            }else
                receiveHost=www.text;
        // Reached only after a successful download, because the error branch always exits with
        // yield break.
        GlobalVariable.serverDomainName="http://"+receiveHost;
    }
    
      
    public  void errorProcess()
    {
      GameObject errorPrefab=null;
	  // Reuses an ErrorMessage object that is already in the scene before loading the prefab from
	  // Resources.
	  if(GameObject.Find("ErrorMessage"))
	    errorPrefab=GameObject.Find("ErrorMessage");
	  else
	  	errorPrefab= (GameObject)Instantiate(Resources.Load("Prefab/Common/ErrorMessage", typeof(GameObject)));	
	  
	  errorPrefab.GetComponent<errorMessage>().message="連接不上伺服器，請確認網路狀態或伺服器狀態後再試。";
      errorPrefab.GetComponent<errorMessage>().doSomething=Application.Quit;
		
    }
}
