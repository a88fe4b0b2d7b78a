/*
 * Fills one row of a mail list from the shared Mail_Generator. After the first frame ends, Start
 * finds the generator on the "MailBox Generator" object. It then parses this object's own name
 * into an id, a classification and an index into the generator's mails list. Finally it walks the
 * child transforms by name and fills each part: an icon by mail type, the receive time, the
 * shortened title, and the visibility of the read cover and the selection marker. Every setter
 * reads mails.mails[index], so the index parsed from the name must be valid in that list.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class Mail_Unit : MonoBehaviour
{
	private Mail_Generator mails;
	
	private string[] info;
	
	private string dbID;
	
	private int classification;
	
	private int index;
	
	private string dateTimeFormat;
	
	public Mail_Unit()
	{
		// Uses a twelve-hour clock with the AM/PM designator placed before the hour, following the
		// .NET custom format specifiers.
		dateTimeFormat = "yyyy/MM/dd tthh:mm";
	}
	
	public virtual IEnumerator Start()
	{
		// setInfo and mailSet run only after this wait, so the underscore-form name must be in
		// place by the end of the first frame.
		yield return new WaitForEndOfFrame();
		mails = GameObject.Find("MailBox Generator").GetComponent<Mail_Generator>();
		setInfo();
		mailSet();

	}
	
	public virtual void Main()
	{
	}
	
	public virtual void setInfo()
	{
		// "_"[0] is the char '_'. A name such as "X_abc_2_7" gives dbID "abc", classification 2
		// and index 7, and part 0 is ignored. Fewer than four parts throws, and so do non-numeric
		// third or fourth parts.
		info = gameObject.name.Split("_"[0]);
		dbID = info[1];
        classification = int.Parse(info[2]);
        index = int.Parse(info[3]);
	}
	
	public virtual void mailSet()
	{
		Transform[] trans = null;
		// GetComponentsInChildren also returns this object's own transform, which is why the name
		// check below skips it.
		trans = GetComponentsInChildren<Transform>() as Transform[];
		foreach (Transform trans_ in trans)
		{
			if (trans_.name != gameObject.name)
			{
				string stringSwitchTemp0 = trans_.name;
				switch (stringSwitchTemp0)
				{
					// Confirm and Frame children are recognised but left untouched, while any
					// other unlisted child is only logged.
					case "Mail Unit Confirm":
					break;
					
					case "Mail Unit Frame":
					break;
					
					case "Mail Unit GetCover":
					{
						setCover(trans_);
						break;
					}
					
					case "Mail Unit Icon":
					{
						setIcon(trans_);
						break;
					}
					
					case "Mail Unit ReceiveTime":
					{
						setReceiveTime(trans_);
						break;
					}
					
					case "Mail Unit Selected":
					{
						setSelected(trans_);
						break;
					}
					
					case "Mail Unit Title":
					{
						setTitle(trans_);
						break;
					}
					
					default:
					{
						Debug.Log(RuntimeServices.op_Addition("SubObject no one own the name, ", trans_.name));
						break;
					}
				}
			}
		}
	}
	
	public virtual void setIcon(Transform part)
	{
        string stringTemp = null;
        // Notice and Hunt share icon letter "a". For example, Fairy maps to "b", which loads
        // box_class_b from the icon folder.
        MailType mailTypeTemp = mails.mails[index].type;

        if (mailTypeTemp == MailType.Notice)
            stringTemp = "a";
        else if (mailTypeTemp == MailType.Fairy)
            stringTemp = "b";
        else if (mailTypeTemp == MailType.Bazaar)
            stringTemp = "c";
        else if (mailTypeTemp == MailType.Lottery)
            stringTemp = "d";
        else if (mailTypeTemp == MailType.System)
            stringTemp = "e";
        else if (mailTypeTemp == MailType.Hunt)
            stringTemp = "a";
        else
            Debug.Log("no the type in mail box");

        //set texture into icon slot.
        part.renderer.material.mainTexture = (Texture)Resources.Load(RuntimeServices.op_Addition("Texture/UI/Mail Box/Icon/box_class_", stringTemp), typeof(Texture));
	}

    public virtual void setReceiveTime(Transform part)
    {
        string stringTemp = null;
        stringTemp = mails.mails[index].date.ToString(dateTimeFormat);
        part.GetComponent<TextMesh>().text = stringTemp;
    }

    public virtual void setTitle(Transform part)
    {
        string stringTemp = null;
        stringTemp = mails.mails[index].title;
        // The title passes through StringProcess.composing with 20 before it is shown.
        stringTemp = StringProcess.composing(stringTemp, 20);
        part.GetComponent<TextMesh>().text = stringTemp;
    }

    public virtual void setCover(Transform part)
    {
        // The cover is shown only when the mail reports itself as read.
        part.renderer.enabled = mails.mails[index].isReaded();
    }

    public virtual void setSelected(Transform part)
    {
        // Every row follows the generator's single selectionState, so all markers show or hide
        // together.
        part.renderer.enabled = mails.selectionState;
    }
}
