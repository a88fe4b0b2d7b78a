/*
 * Runs a confirm/cancel dialog that spends one cash unit either to add five fairy box slots or to
 * clear the death state. Start caches UpdateData, wires the named children, saves
 * GlobalVariable.state and sets it to disabled, then premiere grows the window while fading in a
 * black curtain. Confirm changes the player data, waits for UpdateData.UpdateUserInfo, and then
 * closes. Cancel closes at once. closeWindow reverses the animation, restores the saved global
 * state, and destroys both the curtain and the dialog's root object.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class Request : MonoBehaviour
{
	public RequestType requestType;
	
	public UpdateData update;
	
	public stateType bufferState;
	
	private Vector3 startScale;
	
	private Vector3 endScale;
	
	public Request()
	{
		// The z scale stays at 1, so only x and y animate between 0.01 and 1.
		startScale = new Vector3(0.01f, 0.01f, (float) 1);
		endScale = new Vector3((float) 1, (float) 1, (float) 1);
	}
	
	public virtual void Start()
	{
		update = gameObject.GetComponent<UpdateData>();
		requestSetting();
		// The state is saved before it is disabled so closeWindow can restore it. Any change made
		// to GlobalVariable.state while the dialog is open is overwritten on close.
		bufferState = GlobalVariable.state;
		GlobalVariable.state = stateType.disable;
		transform.localScale = startScale;
		StartCoroutine_Auto(premiere());
	}
	
	public virtual void Update()
	{
	}
	
	public virtual void Main()
	{
	}
	
	public virtual void requestSetting()
	{
		Transform[] trans = null;
		trans = GetComponentsInChildren<Transform>() as Transform[];
		foreach (Transform trans_ in trans)
		{
			if (trans_.name != gameObject.name)
			{
				string stringSwitchTemp0 = trans_.name;
				switch (stringSwitchTemp0)
				{
					case "Request Background":
					{
						break;
					}
					
					case "Request O":
					{
						setRequestO(trans_);
						break;
					}
					
					case "Request Text":
					{
						setRequestText(trans_);
						break;
					}
					
					case "Request X":
					{
						setRequestX(trans_);
						break;
					}
					
					default:
					{
						Debug.Log("not yet setting object.");
						break;
					}
				}
			}
		}
	}
	
	public virtual void setRequestO(Transform part)
	{
		Button button = null;
		button = part.gameObject.GetComponent<Button>();
		// The button's condition matches the disabled global state that Start has just set.
		button.condition = stateType.disable;
		button.soundEffect = (((AudioClip) Resources.Load("Audio/SoundEffect/Button_Confirm", typeof(AudioClip))) as AudioClip);
		button.callFunction = () => { confirm(); return null; };
		RequestType stringSwitchTemp0 = requestType;
		if (stringSwitchTemp0 == RequestType.none)
			return ;
		
		if (stringSwitchTemp0 == RequestType.addFairyBox)
		{
			// addFairyBox needs at least 1 cash, while weakRemove also needs the death flag to be
			// set. For none, canPress is left as it was.
			if (GlobalVariable.player.getCash() >= 1)
				button.canPress = true;
			else
				button.canPress = false;
		}
		else if (stringSwitchTemp0 == RequestType.weakRemove)
		{
			if (GlobalVariable.player.getDeathFlag() && GlobalVariable.player.getCash() >= 1)
				button.canPress = true;
			else
				button.canPress = false;
		}
		else
		{
			Debug.Log("no the type.");
		}
	}
	
	public virtual void setRequestX(Transform part)
	{
		Button button = null;
		button = part.gameObject.GetComponent<Button>();
		button.condition = stateType.disable;
		button.soundEffect = (((AudioClip) Resources.Load("Audio/SoundEffect/Button_Confirm", typeof(AudioClip))) as AudioClip);
		button.callFunction = () => { cancel(); return null; };
	}
	
	public virtual void setRequestText(Transform part)
	{
		TextMesh text = part.gameObject.GetComponent<TextMesh>();
		RequestType stringSwitchTemp0 = requestType;
		if (stringSwitchTemp0 == RequestType.none)
			return ;
		
		// Shows before and after values. For example, a fairy box of 20 with 3 cash reads 20 → 25
		// and 3 → 2.
		if (stringSwitchTemp0 == RequestType.addFairyBox)
			text.text = "請問是否花費<color=yellow>1枚</color>白金幣擴充<color=yellow>5格</color>精靈庫\n" + "<color=red>(注意 : 精靈庫非主人公裝備點數)</color>\n\n" + "精靈庫 : " + GlobalVariable.player.getFairyBox() + " → <color=lime>" + (GlobalVariable.player.getFairyBox() + 5) + "</color>\n" + "白金幣 : " + GlobalVariable.player.getCash() + " → <color=red>" + (GlobalVariable.player.getCash() - 1) + "</color>";
		else if (stringSwitchTemp0 == RequestType.weakRemove)
			text.text = "請問是否花費<color=yellow>1枚</color>白金幣解除虛弱狀態\n" + "白金幣 : " + GlobalVariable.player.getCash() + " → <color=red>" + (GlobalVariable.player.getCash() - 1) + "</color>";
		else
			Debug.Log("no the type.");
	}
	
	public virtual void confirm()
	{
		RequestType stringSwitchTemp0 = requestType;
		if (stringSwitchTemp0 == RequestType.none)
			return ;
		
		if (stringSwitchTemp0 == RequestType.addFairyBox)
		{
			// The player data is changed locally first, then sent through updateUserInfo.
			GlobalVariable.player.addCash(-1);
			GlobalVariable.player.addFairyBoxBuy(5);
			StartCoroutine_Auto(updateUserInfo("Buy Fairy Box"));
		}
		else if (stringSwitchTemp0 == RequestType.weakRemove)
		{
			GlobalVariable.player.addCash(-1);
			GlobalVariable.player.removeDeathState();
			StartCoroutine_Auto(updateUserInfo("Weak Remove"));
		}
		else
		{
			Debug.Log("no the type.");
		}
	}
	
	public virtual IEnumerator updateUserInfo(string msg)
	{
		// Clearing requestType first makes any further confirm press return early while the save
		// runs.
		requestType = RequestType.none;
		// Passes the current global state, normally still disabled from Start, and closes only
		// after the update coroutine finishes.
		yield return StartCoroutine_Auto(update.UpdateUserInfo(GlobalVariable.state, msg));
		StartCoroutine_Auto(closeWindow());
	}
	
	public virtual void cancel()
	{
		StartCoroutine_Auto(closeWindow());
	}
	
	public virtual IEnumerator closeWindow()
	{
		float percent = 0;
		GameObject blackCurtain = null;
		// Finds the curtain by the name premiere gave it.
		blackCurtain = GameObject.Find("Request_BlackCurtain");
		while (percent < 1)
		{
			// percent grows by frame time and is clamped at 1, so the fade and shrink last about
			// one second.
			percent = Mathf.Clamp(percent + Time.deltaTime, 0, 1);
			float temOpacity = 0;
			temOpacity = Move.easeInOutCubic(1, 0, percent);
			Color curtainColor = blackCurtain.GetComponent<MeshRenderer>().material.color;
			curtainColor.a = temOpacity;
			blackCurtain.GetComponent<MeshRenderer>().material.color = curtainColor;
			transform.localScale = Move.universal(endScale, startScale, percent, Move.easeInOutCubic);
			yield return null;
		}
		GlobalVariable.state = bufferState;
		UnityEngine.Object.Destroy(blackCurtain);
		// Destroys the topmost ancestor, so the whole dialog hierarchy goes, not just this object.
		UnityEngine.Object.Destroy(transform.root.gameObject);
	}
	
	public virtual IEnumerator premiere()
	{
		float percent = 0;
		GameObject blackCurtain = null;
		// The curtain instance is renamed so closeWindow can find it, and it is placed at z -5.
		blackCurtain = ((GameObject) UnityEngine.Object.Instantiate(((GameObject) Resources.Load("Prefab/Town/TownDialog_BlackCurtain", typeof(GameObject))))) as GameObject;
		blackCurtain.name = "Request_BlackCurtain";
		Vector3 curtainPosition = blackCurtain.transform.localPosition;
		int curtainDepth = -5;
		curtainPosition.z = curtainDepth;
		blackCurtain.transform.localPosition = curtainPosition;
		int startOpacity = 0;
		Color initialColor = blackCurtain.GetComponent<MeshRenderer>().material.color;
		// Alpha starts at 0 and eases to 1 over about one second while the scale grows from 0.01
		// to 1.
		initialColor.a = startOpacity;
		blackCurtain.GetComponent<MeshRenderer>().material.color = initialColor;
		while (percent < 1)
		{
			percent = Mathf.Clamp(percent + Time.deltaTime, 0, 1);
			float temOpacity = 0;
			temOpacity = Move.easeInOutCubic(0, 1, percent);
			Color curtainColor = blackCurtain.GetComponent<MeshRenderer>().material.color;
			curtainColor.a = temOpacity;
			blackCurtain.GetComponent<MeshRenderer>().material.color = curtainColor;
			transform.localScale = Move.universal(startScale, endScale, percent, Move.easeInOutCubic);
			yield return null;
		}
	}
}
