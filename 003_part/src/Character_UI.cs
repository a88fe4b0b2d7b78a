/*
 * Keeps the character panel's new-mail badge and weak countdown in step with GlobalVariable every
 * frame. Start names and tags the panel so CallUI can find and remove it, then caches both icons
 * and their text. Update starts its checks only after one frame has passed.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Character_UI : MonoBehaviour
{//character UI block
	Transform mailNotices;//new mail icon
	Transform weak;//weak icon
	bool flag = false;
	TextMesh mailTextMesh;
	TextMesh weakTextMesh;

	// Use this for initialization
	public virtual IEnumerator Start ()
	{
		gameObject.name = "Character UI";
		gameObject.tag = "MainUI";
		mailNotices = GameObject.Find("Mail_Notices").transform;
		mailTextMesh = mailNotices.GetComponentInChildren<TextMesh>();
		weak = GameObject.Find("Weak").transform;
		weakTextMesh = weak.GetComponentInChildren<TextMesh>();
		
		if(!mailNotices || !weak)Debug.Log("no mail notices or no weak");
		
		// Update does nothing until this wait ends and flag is set.
		yield return new WaitForEndOfFrame();
		flag = true;
	}
	
	// Update is called once per frame
	public virtual void Update ()
	{
		if(!flag) return;
		mailCheck();
		setWeak();
	}
	
	public virtual void mailCheck()
	{
		const bool flag = true;
		int mailCount = 0;
		
		if(GlobalVariable.newMailCount == 0)
		{
			if(mailNotices.gameObject.activeInHierarchy == flag)mailNotices.gameObject.SetActive(false);
		}
		else
		{	
			if(!mailNotices.gameObject.activeInHierarchy)mailNotices.gameObject.SetActive(true);
			// Counts over 99 show as 99, e.g. 150 new mails displays "99".
			mailCount = Mathf.Clamp(GlobalVariable.newMailCount, 0, 99);
			mailTextMesh.text = mailCount.ToString();
		}
	}
	
	public virtual void setWeak()
	{	const bool flag = true;
	

		// The countdown text shows only while the player's death flag is set; otherwise the icon
		// is hidden.
		if(!GlobalVariable.player.getDeathFlag())
		{
			if(weak.gameObject.activeInHierarchy == flag)weak.gameObject.SetActive(false);
		}
		else
		{
			if(!weak.gameObject.activeInHierarchy)weak.gameObject.SetActive(true);
			weakTextMesh.text = GlobalVariable.player.getWeakCountdown();
		}
	}
	
	public virtual void Main ()
	{
	
	}
}
