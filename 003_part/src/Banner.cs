/*
 * Shows a banner whose details come from a server message fetched after a one-second delay. The
 * banner image is downloaded onto the parent object's material. The attached button opens the
 * banner's page link only when that image loaded. Start must run bannerSetting before init,
 * because init reads the url_texture value that bannerSetting parses.
 */
using UnityEngine;
using System.Collections;

[RequireComponent (typeof(StringProcess))]
[RequireComponent (typeof(Button))]
[RequireComponent (typeof(UpdateData))]
[System.Serializable]
public class Banner : MonoBehaviour {

	public UpdateData update;

	public StringProcess data;

	public Button button;

	public string bannerMessage = string.Empty;
	
	public string bannerName;

	public string url_texture;

	public string hyperlink;

	public string upDate;

	public string downDate;
	
	Texture bannerTexture;
	
	string separator = ",";

	bool exist = true;

	// Use this for initialization
	IEnumerator Start () {
		update = gameObject.GetComponent<UpdateData>();
		data = gameObject.GetComponent<StringProcess>();
		button = gameObject.GetComponent<Button>();
		// The button stays disabled while the message and texture load; init sets its final state.
		button.canPress = false;
	
		yield return new WaitForSeconds (1);
		
		yield return StartCoroutine( update.getBanner () );
		bannerMessage = update.serverMessage;
		
		bannerSetting(bannerMessage);
		
		yield return StartCoroutine( init () ); 
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void bannerSetting(string meta){
		if(!string.IsNullOrEmpty(meta))
		{
			// Each field is looked up by a comma-prefixed key with separator as the delimiter; a
			// null or empty message leaves every field unchanged.
			bannerName = data.getStringData(meta, ",name=", separator);
			url_texture = data.getStringData(meta, ",banner_url=", separator);
			hyperlink = data.getStringData(meta, ",page_url=", separator);
			upDate = data.getStringData(meta, ",up_date=", separator);
			downDate = data.getStringData(meta, ",down_date=", separator);
		}
	}
	
	public IEnumerator init(){
		
		WWW www = null;
		
		if(string.IsNullOrEmpty(url_texture)){
			this.exist = false;
		}
		else{
			this.exist = true;
			
			www = new WWW(url_texture);
			yield return www;
			
			// A transport error, or a response whose body contains "404 Not Found", counts as no
			// banner even if a texture object came back.
			if(!string.IsNullOrEmpty(www.error))
				this.exist = false;
			else if(www.texture && www.text.IndexOf("404 Not Found") == -1)
				transform.parent.renderer.material.mainTexture = www.texture;
			else
				this.exist = false;
		}

		// With no URL or a failed download, exist is false and the button stays unpressable.
		button.canPress = this.exist;
		button.callFunction = () => { openURL(); return null; };

		button.soundEffect = (AudioClip)Resources.Load("Audio/SoundEffect/Button_Confirm", typeof(AudioClip));
	}

	public void openURL(){
		// An empty link makes a press do nothing.
		if(!string.IsNullOrEmpty(hyperlink))
			Application.OpenURL(hyperlink);
	}
}
