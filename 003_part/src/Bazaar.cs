/*
 * Sets up the bazaar screen's child objects from the shop mode (buy or sell), item category and
 * currency held by the Bazaar_Generator in the scene. Start marks the global state as in the
 * bazaar, caches that generator, then bazaarSetting walks the child transforms and hands each
 * named part to a setter that moves, shows or hides, retextures, recolors or relabels it. The
 * generator must be cached before any setter runs, since every setter reads its fields. refresh
 * repeats the same pass so the board, totals and checkout button follow later changes to the
 * generator.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Bazaar:MonoBehaviour
{	
	/// <summary>
	/// Source of bazaarType, behaviourType, filterType and the item arrays that all setters read;
	/// set once in Start.
	/// </summary>
	private Bazaar_Generator bazaar;
	
	// Use this for initialization
	public virtual void Start () 
	{
		// The rename matters because bazaarSetting skips the transform whose name equals this
		// object's name, and GetComponentsInChildren also returns the root's own transform.
		gameObject.name = "Bazaar";
		GlobalVariable.state = stateType.inBazaar;
		// GameObject.Find returns null when no active object has this name, so the GetComponent
		// call would then throw and no part would be set up.
		bazaar = GameObject.Find("Bazaar Generator").GetComponent<Bazaar_Generator>();
		bazaarSetting();
	}
	
	// Update is called once per frame
	public virtual void Update () 
	{
	
	}
	
	public virtual void  bazaarSetting ()
	{
		Transform[] bazaarParts = null;
		// Without the includeInactive argument, inactive children are not returned, so a part
		// hidden by an earlier pass is not visited again by refresh.
		bazaarParts = GetComponentsInChildren<Transform>();
		foreach (Transform part in  bazaarParts)
		{
			if(part.name != gameObject.name)
			{
				// Cases ending in continue and names that are not listed are left untouched;
				// continue and break act the same here because the switch is the last statement in
				// the loop.
				switch (part.name)
				{
					case "Arrow GIF": continue;
					case "Bazaar Board": setBoardPos(part); break;
					case "Bazaar Armor": continue;
					case "Bazaar Fairy": setBoardFairy(part); break;
					case "Bazaar Prop": continue;
					case "Bazaar Ring": continue;
					case "Bazaar Board Consumption": setBoardConsumption(part); break;
					case "Bazaar Checkout": continue;
					case "Bazaar Currency Switch": setCurrencySwitch(part); break;
					case "Bazaar Leave": continue;
					case "Bazaar Title": setTitle(part); break;
					case "Consumption": setConsumption(part);break;
					case "Own G": setOwnG(part);break;
					case "Page": continue;
					case "Page Armors": setPage(part, "Armors"); break;
					case "Page Props": setPage(part, "Props"); break;
					case "Page Rings": setPage(part, "Rings"); break;
					case "Page Fairies": setPage(part, "Fairies"); break;
					// Run as a coroutine because the slider needs the "Unit Camera" object, which
					// setSliderBound waits for.
					case "Slider Change Classification": StartCoroutine(setSliderBound(part));break;
					default : break;
				}
			}
		}
	}
	
	/// <summary>
	/// Board x offsets are 88.7 apart: fairy -177.4, prop -88.7, ring 0, armor 88.7. An unknown
	/// type logs and leaves x at 0.
	/// </summary>
	public virtual  void  setBoardPos (Transform part)
	{
		float x = 0;
	    switch (bazaar.bazaarType)
   	 	{
	        case BazaarType.fairy: x = -177.4f;break;
	        case BazaarType.prop: x = -88.7f;break;
	        case BazaarType.armor: x = 88.7f;break;
	        case BazaarType.ring: x = 0;break;
	        default : Debug.Log("The Bazaar Type Error.") ; break;
    	}
		Vector3 pos = part.localPosition;
		pos.x = x;
		part.localPosition = pos;
	}
	
	public virtual void  setBoardFairy (Transform part)
	{
		switch (bazaar.behaviourType)
		{
			case BazaarBehaviour.buy: part.gameObject.SetActive(false); break;
			case BazaarBehaviour.sell: part.gameObject.SetActive(true); break;
			default : Debug.Log("No the type : "+bazaar.behaviourType); break;
		}
	}
	
	/// <summary>
	/// Buying shows the gold or credit money icon for the selected currency; selling always shows
	/// the sell icon.
	/// </summary>
	public virtual void  setBoardConsumption (Transform part)
	{
		switch (bazaar.behaviourType)
		{
			case BazaarBehaviour.buy: 
			switch (bazaar.filterType)
			{
				case Currency.gold: part.renderer.material.mainTexture = Resources.Load("Texture/UI/Bazaar/Board/money_g",typeof (Texture)) as Texture; break;
				case Currency.credit: part.renderer.material.mainTexture = Resources.Load("Texture/UI/Bazaar/Board/money_p",typeof (Texture)) as Texture; break;
				default: break;
			} break;
			case BazaarBehaviour.sell: part.renderer.material.mainTexture = Resources.Load("Texture/UI/Bazaar/Board/money_sell",typeof (Texture)) as Texture; break;
			default : Debug.Log("No the type : "+bazaar.behaviourType); break;
		}
	}
	
	public virtual void  setCurrencySwitch (Transform part)
	{
		switch (bazaar.behaviourType)
		{
			case BazaarBehaviour.buy: part.gameObject.SetActive(true); break;
			case BazaarBehaviour.sell: part.gameObject.SetActive(false); break;
			default : Debug.Log("No the type : "+bazaar.behaviourType); break;
		}
	}
	
	public virtual void  setTitle (Transform part)
	{
		switch (bazaar.behaviourType)
		{
			case BazaarBehaviour.buy: 
			part.renderer.material.mainTexture = Resources.Load("Texture/UI/Bazaar/Title/title_shop",typeof (Texture)) as Texture; break;
			case BazaarBehaviour.sell: part.renderer.material.mainTexture = Resources.Load("Texture/UI/Bazaar/Title/title_sell",typeof (Texture)) as Texture; break;
			default : Debug.Log("No the type : "+bazaar.behaviourType); break;
		}
	}
	
	/// <summary>
	/// Sums count times unit cost over the current category's list in the selected currency, e.g.
	/// props with counts 3 and 0 at price 50 give 150, then writes the total and enables or
	/// disables checkout.
	/// </summary>
	public virtual void  setConsumption (Transform part)
	{
		int consumption = 0;
		int i = 0;
		switch (bazaar.filterType)
		{
			case Currency.gold:
				switch (bazaar.bazaarType)
				{
					case BazaarType.prop: 
						for (i=0; i < bazaar.bazaarProps.Length; i++)
							consumption += bazaar.bazaarProps[i].getCount() * bazaar.bazaarProps[i].price;
					break;
					case BazaarType.armor: 
						for (i=0; i < bazaar.bazaarArmor.Length; i++)
							consumption += bazaar.bazaarArmor[i].count * bazaar.bazaarArmor[i].price;
					break;
					case BazaarType.ring:  
						for ( i=0; i < bazaar.bazaarRing.Length; i++)
							consumption += bazaar.bazaarRing[i].count * bazaar.bazaarRing[i].price;
					break;
					case BazaarType.fairy:
						for (i=0; i < bazaar.bazaarFairy.Length; i++)
							consumption += bazaar.bazaarFairy[i].count* bazaar.bazaarFairy[i].money;
					break;
					default: Debug.Log("No the type : "+bazaar.bazaarType); break;
				}
				// The over-budget test runs first and applies only when buying; a total of 0
				// disables checkout without resetting a red color left by an earlier pass.
				if (consumption > GlobalVariable.player.getMoney() && bazaar.behaviourType == BazaarBehaviour.buy)
				{
					GameObject.Find("Bazaar Checkout").GetComponent<Button>().canPress = false;
					part.renderer.material.color = Color.red;
				}
				else if (consumption == 0)
				{
					GameObject.Find("Bazaar Checkout").GetComponent<Button>().canPress = false;						
				}
				else 
				{
					GameObject.Find("Bazaar Checkout").GetComponent<Button>().canPress = true;	
					part.renderer.material.color = Color.white;
				}
				break;
			// There is no fairy case for credit, so a fairy category priced in credit logs and
			// keeps a total of 0.
			case Currency.credit:
				switch (bazaar.bazaarType)
				{
					case BazaarType.prop: 
						for (i=0; i < bazaar.bazaarProps.Length; i++)
							consumption += bazaar.bazaarProps[i].getCount() * bazaar.bazaarProps[i].credit;
					break;
					case BazaarType.armor: 
						for (i=0; i < bazaar.bazaarArmor.Length; i++)
							consumption += bazaar.bazaarArmor[i].count * bazaar.bazaarArmor[i].credit;
					break;
					case BazaarType.ring:  
						for ( i=0; i < bazaar.bazaarRing.Length; i++)
							consumption += bazaar.bazaarRing[i].count * bazaar.bazaarRing[i].credit;
					break;
					default: Debug.Log("No the type : "+bazaar.bazaarType); break;
				}
				// Any sell in credit disables checkout and turns the total red, whatever the total
				// is.
				if (consumption > GlobalVariable.player.getCash()||bazaar.behaviourType == BazaarBehaviour.sell)
				{
					GameObject.Find("Bazaar Checkout").GetComponent<Button>().canPress = false;
					part.renderer.material.color = Color.red;
				}
				else if (consumption == 0)
				{
					GameObject.Find("Bazaar Checkout").GetComponent<Button>().canPress = false;						
				}
				else 
				{
					GameObject.Find("Bazaar Checkout").GetComponent<Button>().canPress = true;	
					part.renderer.material.color = Color.white;
				}
				break;
			default: break;
		}
		// Written for every currency; an unmatched filterType shows 0 and leaves the button
		// unchanged.
		part.GetComponent<TextMesh>().text = consumption.ToString();
	}
	
	/// <summary>
	/// Shows the gold balance or the credit balance to match the currency the totals use; an
	/// unmatched filterType shows 0.
	/// </summary>
	public virtual void  setOwnG (Transform part)
	{
		int money = 0;
		switch (bazaar.filterType)
		{
			case Currency.gold: money = GlobalVariable.player.getMoney( );break;
			case Currency.credit: money = GlobalVariable.player.getCash( );break;
			default: break;
		}
		part.GetComponent<TextMesh>().text = money.ToString();
	}
	
	/// <summary>
	/// Bounds trace: start 88.7 with step -88.7, so buy (3 boards) gives left -88.7, right 88.7,
	/// and sell (4 boards) gives left 88.7 + 3 × -88.7 = -177.4, which matches the board offsets in
	/// setBoardPos. Top and bottom stay 0, so there is no vertical range.
	/// </summary>
	public virtual  IEnumerator setSliderBound (Transform part)
	{
		Slider_Classification slider = null;
		float topBound = 0;
		float bottomBound = 0;
		float leftBound = -88.7f;
		float rightBound = 88.7f;
		float startPosX = 88.7f;
		float interval = -88.7f;
		int count = 3;
		GameObject unitCamera = null;
		slider = part.GetComponent<Slider_Classification>();
		// Waits one frame at a time until the camera exists; if it never appears, the coroutine
		// never finishes and no bounds are set.
		while(!GameObject.Find("Unit Camera"))
			yield return null;
		switch(bazaar.behaviourType)
		{
			case BazaarBehaviour.buy: 
				count = 3;
				rightBound= startPosX;
				leftBound = startPosX + (count-1)* interval;
				break;
			case BazaarBehaviour.sell: 
				count = 4;
				rightBound= startPosX;
				leftBound = startPosX + (count-1)* interval;
				break;
			// An unknown mode logs and keeps the default bounds of -88.7 to 88.7.
			default : Debug.Log("No the type : "+bazaar.bazaarType); break;
		}
		slider.setBound(topBound, bottomBound, leftBound, rightBound, GameObject.Find("Bazaar Board") , GameObject.Find("Unit Camera"));
	}
	
	/// <summary>
	/// Re-applies every setter after the generator's fields change, such as a new category,
	/// currency or item counts.
	/// </summary>
	public virtual void  refresh ()
	{ 
		bazaarSetting();
	}
	
	/// <summary>
	/// Positions each page tab and tints it: buy mode lays out three tabs at -2.9, 0 and 2.9, and
	/// sell mode lays out four at -4.35, -1.45, 1.45 and 4.35. The tab for the current category is
	/// white and the others are grey.
	/// </summary>
	public virtual void  setPage (Transform part, string kind)
	{
		Color pageColor = new Color (1,1,1, 1);
		Color currentColor = new Color (1,1,1, 1);
		Color otherColor = new Color (0.5f,0.5f,0.5f, 1);
		Vector3 pos;
		switch(kind)
		{
			case "Armors": 
				switch (bazaar.behaviourType)
				{
					case BazaarBehaviour.buy: 
						pos = part.localPosition;
						pos.x = -2.9f;
						part.localPosition = pos; break;
					case BazaarBehaviour.sell: 
						pos = part.localPosition;
						pos.x = -4.35f;
						part.localPosition = pos; break;
					default : break;
				}
				if (bazaar.bazaarType == BazaarType.armor)
					pageColor = currentColor;
				else
					pageColor = otherColor;
				break;
			case "Rings": 
				switch (bazaar.behaviourType)
				{
					case BazaarBehaviour.buy: 
						pos = part.localPosition;
						pos.x = 0;
						part.localPosition = pos; break;
					case BazaarBehaviour.sell: 
						pos = part.localPosition;
						pos.x = -1.45f;
						part.localPosition = pos; break;
					default : break;
				}
				if (bazaar.bazaarType == BazaarType.ring)
					pageColor = currentColor;
				else
					pageColor = otherColor;
				break;
			case "Props": 
				switch (bazaar.behaviourType)
				{
					case BazaarBehaviour.buy: 
						pos = part.localPosition;
						pos.x = 2.9f;
						part.localPosition = pos; break;
					case BazaarBehaviour.sell: 
						pos = part.localPosition;
						pos.x = 1.45f;
						part.localPosition = pos; break;
					default : break;
				}
				if (bazaar.bazaarType == BazaarType.prop)
					pageColor = currentColor;
				else
					pageColor = otherColor;
				break;
			case "Fairies":
				switch (bazaar.behaviourType)
				{
					case BazaarBehaviour.buy: 
						// In buy mode the fairy tab is hidden and its color stays the white
						// default.
						part.gameObject.SetActive(false);break;
					case BazaarBehaviour.sell: 
						part.gameObject.SetActive(true);
						pos = part.localPosition;
						pos.x = 4.35f;
						part.localPosition = pos;
						if (bazaar.bazaarType == BazaarType.fairy)
							pageColor = currentColor;
						else
							pageColor = otherColor;
						break;
					default : break;
				}
				break;
			// An unknown kind logs and still receives the white default color below.
			default :  Debug.Log("no the type : "+kind) ; break;
		}
		part.renderer.material.color = pageColor;
	}
}
