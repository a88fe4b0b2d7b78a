/*
 * Fills in the mail detail panel for the mail that the shared Mail_Generator marks as current.
 * After one frame, Start finds the generator. setInfo then copies the current index, attachment
 * number and count into fields, and mailSet walks every child transform, handing each one by name
 * to a setter. Each setter switches on the generator's current mail type. Mails without an
 * attachment hide their part. Prop, ring, armor and fairy mails pull names, textures, elements and
 * rarity from the GlobalVariable databases, indexed by the attachment number. setInfo must run
 * before mailSet, because every setter reads index, nr and spVar.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Mail_Detail : MonoBehaviour {
	/// <summary>
	/// Source of the current mail list, index and type; it is only assigned in Start, so no setter
	/// can work before then.
	/// </summary>
	private Mail_Generator mails;
	private string[] info;
	private string dbID;
	private int classification;
	/// <summary>
	/// index is the current mail's position in mails.mails, and nr is its attachment number, used
	/// as the database index. spVar is its count: a quantity for props and a level for rings, armor
	/// and fairies.
	/// </summary>
	private int index, nr, spVar;
	/// <summary>
	/// tt puts the AM/PM designator before a 12-hour hour.
	/// </summary>
	private string dateTimeFormat = "yyyy/MM/dd tthh:mm";
	private string fairyTexturePath = "Texture/UI/Fairy/";
	private string armorTexturePath = "Texture/UI/Equipment/";
	private string ringTexturePath = "Texture/UI/Equipment/";
	private string propsTexturePath = "Texture/UI/Props/";
	/// <summary>
	/// Texture shown for an element of E_None.
	/// </summary>
	private string none = "Texture/UI/Common/none";

	public virtual IEnumerator Start() {
		// The generator lookup and the reads of its current mail wait until the end of the first
		// frame.
		yield return new WaitForEndOfFrame();

		mails = GameObject.Find("MailBox Generator").GetComponent<Mail_Generator>();	

		setInfo();
		mailSet();
	}

	public virtual void setInfo() {
		index = mails.currectMailIndex;
		nr = mails.mails[index].attachment;
		spVar = mails.mails[index].count;
	}

	public virtual void mailSet() {
		Transform[] subObjects;

		subObjects = GetComponentsInChildren<Transform>();

		// GetComponentsInChildren also returns this object's own transform, which the name check
		// skips; inside the loop, continue and break both just move on to the next child.
		foreach(Transform subObject in subObjects) {
			if(subObject.name != gameObject.name)
				switch(subObject.name) {
				case "Board Camera":
					// do not needs to set
					continue;
				case "Mail Detail Attach":
					setAttach(subObject);
					break;
				case "Mail Detail Attach Icon":
					setAttachIcon(subObject);
					break;
				case "Mail Detail Background":
					// do not needs to set
					continue;
				case "Mail Detail Cancel":
					// do not needs to set
					continue;
				case "Mail Detail Confirm":
					setConfirm(subObject);
					break;
				case "Mail Detail Confirm Warming":
					setWarming(subObject);
					break;
				case "Mail Detail Content":
					setContent(subObject);
					break;
				case "Mail Detail Delete Cover A":
				case "Mail Detail Delete Cover B":
					setCover(subObject);
					break;
				case "Mail Detail Frame":
					// do not needs to set
					continue;
				case "Mail Detail ReceiveTime":
					setReceiveTime(subObject);
					break;
				case "Mail Detail Title":
					setTitle(subObject);
					break;
				case "Mail Detail Unit":
					setUnit(subObject);
					break;
				case "Mail Detail Unit Attribute":
					setAttribute(subObject);
					break;
				case "Mail Detail Unit Count":
					setCount(subObject);
					break;
				case "Mail Detail Unit Lv":
					setLvIcon(subObject);
					break;
				case "Mail Detail Unit Lv Value":
					setLv(subObject);
					break;
				case "Mail Detail Unit Name":
					setName(subObject);
					break;
				case "Mail Detail Unit Rare":
					setRare(subObject);
					break;
				case "Unit Rare 0":
					// do not needs to set
					continue;
				case "Unit Rare 1":
					// do not needs to set
					continue;
				case "Unit Rare 2":
					// do not needs to set
					continue;
				case "Unit Rare 3":
					// do not needs to set
					continue;
				case "Unit Rare 4":
					// do not needs to set
					continue;
				case "Mail Detail Unit X":
					setUnitX(subObject);
					break;
				// A child with an unlisted name is only logged and left as it is.
				default:
					Debug.Log("SubObject no one own the name, " + subObject.name);
					break;
				}
		}
	}

	public virtual void setReceiveTime(Transform part) {
		string showText;

		showText = mails.mails[index].date.ToString(dateTimeFormat);

		part.GetComponent<TextMesh>().text = showText;
	}

	public virtual void setTitle(Transform part) {
		string showText;

		showText = mails.mails[index].title;

		// Title and content both pass through StringProcess.composing, with 26 here and 30 for the
		// content.
		showText = StringProcess.composing(showText, 26);

		part.GetComponent<TextMesh>().text = showText;	
	}

	public virtual void setContent(Transform part) {
		string showText;

		showText = mails.mails[index].content;
		showText = StringProcess.composing(showText, 30);

		part.GetComponent<TextMesh>().text = showText;
	}

	/// <summary>
	/// Shows the attachment as its name plus count or level. For example, a prop named Potion with
	/// spVar 3 gives PotionX3, and a ring at spVar 5 gives its name followed by LV5. Mail types
	/// without an attachment hide the part and leave the text null.
	/// </summary>
	public virtual void setAttach(Transform part) {
		string showText = null;

		part.renderer.enabled = true;

		switch (mails.currectMailType) {
		case MailType.mailNone:
		case MailType.mailSystem:
		case MailType.mailOverTime:
			part.renderer.enabled = false;
			break;
		case MailType.mailProp:
			showText = GlobalVariable.propsDatabase[nr].name + "X" + spVar;
			break;
		case MailType.mailRing:
			showText = GlobalVariable.ringDatabase[nr].name + "LV" + spVar;
			break;
		case MailType.mailArmor:
			showText = GlobalVariable.armorDatabase[nr].name + "LV" + spVar;
			break;
		case MailType.mailFairy:
			showText = GlobalVariable.fairyDatabase[nr].name + "LV" + spVar;
			break;
		default:
			Debug.Log("mail no the type.");		
			break;
		}

		part.GetComponent<TextMesh>().text = showText;
	}

	/// <summary>
	/// Builds the same text as setAttach, but only to measure its length, which sets how far the
	/// icon is moved.
	/// </summary>
	public virtual void setAttachIcon(Transform part) {
		string showText = null;
		bool EMPTY = true;

		part.renderer.enabled = true;

		switch (mails.currectMailType) {
		case MailType.mailNone:
		case MailType.mailSystem:
		case MailType.mailOverTime:
			part.renderer.enabled = false;
			break;
		case MailType.mailProp:
			showText = GlobalVariable.propsDatabase[nr].name + "X" + spVar;
			break;
		case MailType.mailRing:
			showText = GlobalVariable.ringDatabase[nr].name + "LV" + spVar;
			break;
		case MailType.mailArmor:
			showText = GlobalVariable.armorDatabase[nr].name + "LV" + spVar;
			break;
		case MailType.mailFairy:
			showText = GlobalVariable.fairyDatabase[nr].name + "LV" + spVar;
			break;
		default:
			Debug.Log("mail no the type.");		
			break;
		}
		
		// EMPTY holds true, so this only checks that the switch left the renderer on. The icon
		// then moves left 2.4 units per character, so an 8-character text shifts it by 19.2. The
		// shift is relative to the current localPosition, so each call moves it again.
		if(part.renderer.enabled == EMPTY) {
			Vector3 position = part.localPosition;
			position.x = part.localPosition.x - showText.Length * 2.4f;
			part.localPosition = position;
		}
	}

	/// <summary>
	/// Loads the large attachment picture from Resources. Props use the database's picNr, while
	/// rings, armor and fairies use nr itself, so a ring with nr 4 loads ring_4_155. Types without
	/// an attachment return early and keep whatever texture was there.
	/// </summary>
	public virtual void setUnit(Transform part) {
		int itemIndex;
		bool EMPTY = true;
	
		part.renderer.enabled = true;

		switch (mails.currectMailType) {
		case MailType.mailNone:
		case MailType.mailSystem:
		case MailType.mailOverTime:
			part.renderer.enabled = false;
			return;
		case MailType.mailProp:
			itemIndex = GlobalVariable.propsDatabase[nr].picNr;
			part.renderer.material.mainTexture = (Texture)Resources.Load(propsTexturePath + "item_" + itemIndex + "_192", typeof(Texture));
			break;
		case MailType.mailRing:
			part.renderer.material.mainTexture = (Texture)Resources.Load(ringTexturePath + "ring_" + nr + "_155", typeof(Texture));
			break;
		case MailType.mailArmor:
			part.renderer.material.mainTexture = (Texture)Resources.Load(armorTexturePath + "armor_" + nr + "_192", typeof(Texture));
			break;
		case MailType.mailFairy:
			// EMPTY is true here as well, so a fairy whose isMature returns true for level spVar
			// gets the b picture; otherwise it gets the a picture.
			if(GlobalVariable.fairyDatabase[nr].isMature(spVar) == EMPTY)
				part.renderer.material.mainTexture = (Texture)Resources.Load(fairyTexturePath + "eq_fairy_" + nr + "b_192", typeof(Texture));
			else
				part.renderer.material.mainTexture = (Texture)Resources.Load(fairyTexturePath + "eq_fairy_" + nr + "a_192", typeof(Texture));
			break;
		default:
			Debug.Log("mail no the type.");		
			break;
		}
	}

	/// <summary>
	/// Props and types without an attachment hide the part but still reach the texture load with
	/// E_None, so they get the none texture. For the other types, the icon path ends with the
	/// element's enum name.
	/// </summary>
	public virtual void setAttribute(Transform part) {
		elements attribute = elements.E_None;

		part.renderer.enabled = true;
	
		switch (mails.currectMailType) {
		case MailType.mailNone:
		case MailType.mailSystem:
		case MailType.mailOverTime:
		case MailType.mailProp:
			part.renderer.enabled = false;
			break;
		case MailType.mailRing:
			attribute = GlobalVariable.ringDatabase[nr].element;
			break;
		case MailType.mailArmor:
			attribute = GlobalVariable.armorDatabase[nr].element;
			break;
		case MailType.mailFairy:
			attribute = GlobalVariable.fairyDatabase[nr].atkElement;
			break;
		default:
			Debug.Log("mail no the type.");		
			break;
		}

		if(attribute == elements.E_None)
			part.renderer.material.mainTexture = (Texture)Resources.Load(none, typeof(Texture));
		else
			part.renderer.material.mainTexture = (Texture)Resources.Load("Texture/UI/Common/attribute_" + attribute.ToString(), typeof(Texture));
	}

	/// <summary>
	/// Props show their quantity spVar, and rings, armor and fairies always show 1; hidden types
	/// still get the text 0.
	/// </summary>
	public virtual void setCount(Transform part) {
		int showText = 0;
		
		part.renderer.enabled = true;

		switch (mails.currectMailType) {
		case MailType.mailNone:
		case MailType.mailSystem:
		case MailType.mailOverTime:
			part.renderer.enabled = false;
			break;
		case MailType.mailProp:
			showText = spVar;
			break;
		case MailType.mailRing:
		case MailType.mailArmor:
		case MailType.mailFairy:
			showText = 1;
			break;
		default:
			Debug.Log("mail no the type.");		
			break;
		}

		part.GetComponent<TextMesh>().text = showText.ToString();
	}

	/// <summary>
	/// The level icon stays visible only for ring, armor and fairy mails.
	/// </summary>
	public virtual void setLvIcon(Transform part) {
		part.renderer.enabled = true;

		switch (mails.currectMailType) {
		case MailType.mailNone:
		case MailType.mailSystem:
		case MailType.mailOverTime:
		case MailType.mailProp:
			part.renderer.enabled = false;
			return;
		case MailType.mailRing:
		case MailType.mailArmor:
		case MailType.mailFairy:
			return;
		default:
			Debug.Log("mail no the type.");		
			return;
		}
	}

	public virtual void setLv(Transform part) {
		int showText = 0;

		// Hidden types write 0 behind a disabled renderer.
		part.renderer.enabled = true;

		switch (mails.currectMailType) {
		case MailType.mailNone:
		case MailType.mailSystem:
		case MailType.mailOverTime:
		case MailType.mailProp:
			part.renderer.enabled = false;
			break;
		case MailType.mailRing:
		case MailType.mailArmor:
		case MailType.mailFairy:
			showText = spVar;
			break;
		default:
			Debug.Log("mail no the type.");		
			break;
		}

		part.GetComponent<TextMesh>().text = showText.ToString();
	}

	public virtual void setName(Transform part) {
		string showText = null;

		// Hidden types leave the name text null.
		part.renderer.enabled = true;

		switch (mails.currectMailType) {
		case MailType.mailNone:
		case MailType.mailSystem:
		case MailType.mailOverTime:
			part.renderer.enabled = false;
			break;
		case MailType.mailProp:
			showText = GlobalVariable.propsDatabase[nr].name;
			break;
		case MailType.mailRing:
			showText = GlobalVariable.ringDatabase[nr].name;
			break;
		case MailType.mailArmor:
			showText = GlobalVariable.armorDatabase[nr].name;
			break;
		case MailType.mailFairy:
			showText = GlobalVariable.fairyDatabase[nr].name;
			break;
		default:
			Debug.Log("mail no the type.");		
			break;
		}

		part.GetComponent<TextMesh>().text = showText;
	}

	/// <summary>
	/// Lights the rarity pips for fairy attachments. Every renderer under part is turned off first,
	/// and for the other types nothing further happens.
	/// </summary>
	public virtual void setRare(Transform part) {
		int rareNr = 0;
		string rare;

		foreach(Renderer components in part.GetComponentsInChildren<Renderer>()) {
			components.enabled = false;

			switch (mails.currectMailType) {
			case MailType.mailNone:
			case MailType.mailSystem:
			case MailType.mailOverTime:
			case MailType.mailProp:
			case MailType.mailRing:
			case MailType.mailArmor:
				continue;
			case MailType.mailFairy:
				if(components.name == gameObject.name)
					continue;

				rare = GlobalVariable.fairyDatabase[nr].rare;
				
				// Rarity letters map to a pip count: C 1, U 2, R 3, R+ 4. Any other string leaves
				// rareNr unchanged, and it starts at 0.
				if(rare == "C")
					rareNr = 1;
				else if(rare == "U")
					rareNr = 2;
				else if(rare == "R")
					rareNr = 3;
				else if(rare == "R+")
					rareNr = 4;

				// In a name such as Unit Rare 2, the character at index 10 is its digit. So with R
				// (3), pips 0, 1 and 2 light up while 3 and 4 stay off. GetNumericValue gives -1
				// when that character is not a digit, and -1 is below any rareNr, so such a
				// renderer is switched on.
				if(char.GetNumericValue(components.name[10]) < rareNr)
					components.renderer.enabled = true;
				break;
			default:
				Debug.Log("mail no the type.");		
				break;
			}
		}
	}

	/// <summary>
	/// The X marker is hidden only for mails without an attachment; every attachment type keeps it
	/// visible.
	/// </summary>
	public virtual void setUnitX(Transform part) {
		part.renderer.enabled = true;

		switch (mails.currectMailType) {
		case MailType.mailNone:
		case MailType.mailSystem:
		case MailType.mailOverTime:
			part.renderer.enabled = false;
			return;
		case MailType.mailProp:
			return;
		case MailType.mailRing:
			return;
		case MailType.mailArmor:
			return;
		case MailType.mailFairy:
			return;
		default:
			Debug.Log("mail no the type.");		
			return;
		}
	}

	/// <summary>
	/// Chooses between the get and delete button, where confirmMode 0 means get and 1 means delete.
	/// System and overtime mails always get delete. Attachment mails switch to delete once isGot
	/// reports the attachment as taken.
	/// </summary>
	public virtual void setConfirm(Transform part) {
		int confirmMode = 0;
		Button button;
		Mail_Button mailButton;

		part.renderer.enabled = true;
		button = part.GetComponent<Button>();
		mailButton = part.GetComponent<Mail_Button>();

		switch (mails.currectMailType) {
		case MailType.mailNone:
			// mailNone hides the button, but confirmMode stays 0, so the get textures are still
			// loaded.
			part.renderer.enabled = false;
			break;
		case MailType.mailSystem:
		case MailType.mailOverTime:
			confirmMode = 1;
			break;
		case MailType.mailProp:
		case MailType.mailRing:
		case MailType.mailArmor:
			if(mails.mails[index].isGot())
				confirmMode = 1;
			break;
		case MailType.mailFairy:
			if(mails.mails[index].isGot())
				confirmMode = 1;
			else if(GlobalVariable.player.fairies.Length >= GlobalVariable.player.getFairyBox())
				button.canPress = false;
			else
				button.canPress = true;
			break;
		default:
			Debug.Log("mail no the type.");		
			break;
		}

		switch(confirmMode) {
		case 0:
			mailButton.type = MailButtonType.mailGet;
			button.button_up = (Texture)Resources.Load("Texture/UI/Mail Box/Button/get", typeof(Texture));
			button.button_hover = (Texture)Resources.Load("Texture/UI/Mail Box/Button/get_hover", typeof(Texture));
			// Only the get branch calls buttonStateChange; the delete branch only swaps textures.
			button.buttonStateChange();
			break;
		case 1:
			mailButton.type = MailButtonType.mailDelete;
			button.button_up = (Texture)Resources.Load("Texture/UI/Mail Box/Button/delete", typeof(Texture));
			button.button_hover = (Texture)Resources.Load("Texture/UI/Mail Box/Button/delete_hover", typeof(Texture));
			break;
		}

		// The part shows button_up from whichever branch ran.
		part.renderer.material.mainTexture = button.button_up;	
	}

	/// <summary>
	/// Makes the warning button pressable in just the case where setConfirm blocks getting a fairy:
	/// a fairy mail not yet taken and a full fairy box. For every other case it can't be pressed,
	/// and only mailNone hides its renderer.
	/// </summary>
	public virtual void setWarming(Transform part) {
		Button button;

		part.renderer.enabled = true;
		button = part.GetComponent<Button>();

		switch (mails.currectMailType) {
		case MailType.mailNone:
			part.renderer.enabled = false;
			button.canPress = false;
			break;
		case MailType.mailSystem:
		case MailType.mailOverTime:
		case MailType.mailProp:
		case MailType.mailRing:
		case MailType.mailArmor:
			button.canPress = false;
			break;
		case MailType.mailFairy:
			if(!mails.mails[index].isGot())
				if(GlobalVariable.player.fairies.Length >= GlobalVariable.player.getFairyBox())
					button.canPress = true;
				else
					button.canPress = false;
			else
				button.canPress = false;
			break;
		default:
			Debug.Log("mail no the type.");		
			break;
		}
	}

	/// <summary>
	/// Delete covers A and B start hidden for every type and appear only on attachment mails whose
	/// isGot is true.
	/// </summary>
	public virtual void setCover(Transform part) {
		part.renderer.enabled = false;

		switch (mails.currectMailType) {
		case MailType.mailNone:
		case MailType.mailSystem:
		case MailType.mailOverTime:
			return;
		case MailType.mailProp:
		case MailType.mailRing:
		case MailType.mailArmor:
		case MailType.mailFairy:
			if(mails.mails[index].isGot())
				part.renderer.enabled = true;
			return;
		default:
			Debug.Log("mail no the type.");		
			return;
		}
	}
}
