/*
 * Builds one of four town menu screens, chosen by dialogType, from prefabs loaded at runtime, then
 * slides and fades them into place. Start picks a builder; every builder first calls baseInit for
 * the shared frame pieces, then spawns its own title, NPC and menu labels off-screen, sets the
 * dialog text and calls approachBase plus one approachX per label. All motion runs through the
 * approachX, approachY and approachFade coroutines, which run for about one second each. The
 * pullout methods reverse the same moves using the same fields, so a builder must have run before
 * pullout does.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class TownDialog : MonoBehaviour {

	/// <summary>
	/// Chosen per instance; it picks the builder in Start and the label set that pullout moves out.
	/// </summary>
	public TownDialogType dialogType;

	private Transform back;
	private Transform blackBlock;
	private Transform dialog;

	/// <summary>
	/// Label fields are set only by the builder for the matching dialogType; the others stay null.
	/// </summary>
	private Transform label_backpack;
	private Transform label_changeEq;
	private Transform label_eqEnhance;
	private Transform label_fairyEnhance;
	private Transform label_gameSetting;
	private Transform label_itemBuy;
	private Transform label_itemSell;
	private Transform label_mailbox;
	private Transform label_news;
	private Transform label_report;
	private Transform label_purchaseCash;
	private Transform label_staff;
	private Transform label_turnEgg;
	private Transform label_booksBoss;
	private Transform label_booksFairy;
	private Transform label_booksMonster;
	private Transform label_boxBuy;
	private Transform label_weakRemove;
	private Transform label_quitGame;	
	private Transform npc;
	private Transform title;

	/// <summary>
	/// Off-screen coordinates used as the start of each slide-in and the end of each slide-out.
	/// </summary>
	private float outsideLeft = -100;
	private float outsideRight = 100;
	private float outsideUp = 64;

	/// <summary>
	/// On-screen resting coordinates; labels sit on a grid of three columns (labelPosX1..3) and two
	/// rows (labelPosY1 top, labelPosY2 bottom).
	/// </summary>
	private float backPosX = 34.8f;
	private float dialogPosX = -14.2f;
	private float labelPosX1 = 3;
	private float labelPosX2 = 20.3f;
	private float labelPosX3 = 37.6f;
	private float labelPosY1 = 14.2f;
	private float labelPosY2 = -2.3f;
	private float titlePosX = 19.4f;
	/// <summary>
	/// Never assigned in this class, so it keeps the float default 0 and the black block rests at y
	/// 0.
	/// </summary>
	private float blackBlockPosY;

	/// <summary>
	/// Serves as both the PlayerPrefs flag name and the tutorial prefab name under Prefab/Tutorial.
	/// </summary>
	private string tutorialKey = "Tutorial_02";

	private UpdateData update;

	// Use this for initialization
	public virtual IEnumerator Start () {

		// Sets the shared game state before anything else so the refresh call below receives
		// stateType.Town.
		GlobalVariable.state = stateType.Town;
		Resources.UnloadUnusedAssets();

		switch (dialogType)
		{
		// The other builders are started without waiting, so Start ends while their animations are
		// still running.
		case TownDialogType.info: StartCoroutine(dialogInitInfo()); break;
		case TownDialogType.bazaar: StartCoroutine(dialogInitBazaar()); break;
		case TownDialogType.system: StartCoroutine(dialogInitSystem()); break;
		case TownDialogType.library: 
			// Reuses an UpdateData already in the scene, or adds one to this object, so the
			// refresh below always has a target.
			if(FindObjectOfType(typeof(UpdateData)))
				update = FindObjectOfType(typeof(UpdateData)) as UpdateData;
			else
				update = gameObject.AddComponent<UpdateData>();

			// The library screen is built only after refreshPlayerData finishes.
			yield return StartCoroutine(update.refreshPlayerData(GlobalVariable.state));
			StartCoroutine(dialogInitLibrary()); 
			break;
		// An unhandled type only logs; nothing is built, and a later pullout would touch null
		// transforms.
		default: Debug.Log("no the type : " + dialogType); break;
		}
	}

	// Update is called once per frame
	public virtual void Update () {

	}

	/// <summary>
	/// Info screen: change-equipment label at column 2 top, backpack at column 3 top, mailbox at
	/// column 3 bottom.
	/// </summary>
	public virtual IEnumerator dialogInitInfo(){

		// Must run first, because the dialog text line below needs the dialog frame it creates.
		baseInit();

		// Instantiate with no parent puts the object at the scene root, so localPosition here is
		// the world position.
		title = 
			((GameObject)Instantiate
         ( (GameObject)Resources.Load("Prefab/Town/Dialog/TownDialog_Title_Info",typeof(GameObject)) )).
				transform;
		// Instantiate appends "(Clone)" to the name; renaming restores the plain prefab name for
		// lookups by name such as GameObject.Find.
		title.name = "TownDialog_Title_Info";
		title.localPosition = new Vector3(outsideRight,title.localPosition.y,title.localPosition.z);

		npc = 
			((GameObject)Instantiate
         ( (GameObject)Resources.Load("Prefab/Town/Dialog/TownDialog_Npc_Character",typeof(GameObject)) )).
				transform; 
		npc.name = "TownDialog_Npc_Character";
		// Starts the NPC fully transparent, matching the 0 start of the fade that approachBase
		// runs.
		Color color = npc.GetComponentInChildren<MeshRenderer>().material.color;
		color.a = 0;
		npc.GetComponentInChildren<MeshRenderer>().material.color = color;

		label_changeEq = 
			((GameObject)Instantiate
         ( (GameObject)Resources.Load("Prefab/Town/Dialog/TownDialog_Label_ChangeEquipment",typeof(GameObject)) )).
				transform; 
		label_changeEq.name = "TownDialog_Label_ChangeEquipment";
		// Only x is moved off-screen here; y is then set to its row, and approachX later changes
		// just x.
		label_changeEq.localPosition = new Vector3(outsideRight,label_changeEq.localPosition.y,label_changeEq.localPosition.z);
		label_changeEq.localPosition = new Vector3(label_changeEq.localPosition.x,labelPosY1,label_changeEq.localPosition.z);

		label_backpack = 
			((GameObject)Instantiate
			 ( (GameObject)Resources.Load("Prefab/Town/Dialog/TownDialog_Label_Backpack",typeof(GameObject)) )).
				transform; 
		label_backpack.name = "TownDialog_Label_Backpack";
		label_backpack.localPosition = new Vector3(outsideRight,label_backpack.localPosition.y,label_backpack.localPosition.z);
		label_backpack.localPosition = new Vector3(label_backpack.localPosition.x,labelPosY1,label_backpack.localPosition.z);

		label_mailbox = 
			((GameObject)Instantiate
         ( (GameObject)Resources.Load("Prefab/Town/Dialog/TownDialog_Label_Mailbox",typeof(GameObject)) )).
				transform; 
		label_mailbox.name = "TownDialog_Label_Mailbox";
		label_mailbox.localPosition = new Vector3(outsideRight,label_mailbox.localPosition.y,label_mailbox.localPosition.z);
		label_mailbox.localPosition = new Vector3(label_mailbox.localPosition.x,labelPosY2,label_mailbox.localPosition.z);

		dialog.GetComponentInChildren<TextMesh>().text = "冒險前請記得整備喔！！";

		// Starts the shared slides and fade without waiting; they run alongside the label slides
		// below.
		approachBase();
		StartCoroutine(approachX(outsideRight,labelPosX2,label_changeEq));
		StartCoroutine(approachX(outsideRight,labelPosX3,label_backpack));
		// Waiting on the last label slide holds the tutorial check below until the screen has
		// settled, about one second later.
		yield return StartCoroutine(approachX(outsideRight,labelPosX3,label_mailbox));

		// Tutorial
		if(!PlayerPrefs.HasKey(tutorialKey))
		{
			Instantiate
				( (GameObject)Resources.Load("Prefab/Tutorial/"+tutorialKey,typeof(GameObject)) );
			PlayerPrefs.SetInt(tutorialKey,1);
		}
	}

	/// <summary>
	/// Bazaar screen: six labels filling the whole grid, three in the top row and three in the
	/// bottom row.
	/// </summary>
	public virtual IEnumerator dialogInitBazaar(){

		baseInit();

		title = 
			((GameObject)Instantiate
         ( (GameObject)Resources.Load("Prefab/Town/Dialog/TownDialog_Title_Bazaar",typeof(GameObject)) )).
				transform;
		title.name = "TownDialog_Title_Bazaar";
		title.localPosition = new Vector3(outsideRight,title.localPosition.y,title.localPosition.z);

		npc = 
			((GameObject)Instantiate
         ( (GameObject)Resources.Load("Prefab/Town/Dialog/TownDialog_Npc_Bazaar",typeof(GameObject)) )).
				transform; 
		npc.name = "TownDialog_Npc_Bazaar";
		Color color = npc.GetComponentInChildren<MeshRenderer>().material.color;
		color.a = 0;
		npc.GetComponentInChildren<MeshRenderer>().material.color = color;

		label_itemBuy = 
			((GameObject)Instantiate
         ( (GameObject)Resources.Load("Prefab/Town/Dialog/TownDialog_Label_ItemBuy",typeof(GameObject)) )).
				transform; 
		label_itemBuy.name = "TownDialog_Label_ItemBuy";
		label_itemBuy.localPosition = new Vector3(outsideRight,label_itemBuy.localPosition.y,label_itemBuy.localPosition.z);
		label_itemBuy.localPosition = new Vector3(label_itemBuy.localPosition.x,labelPosY1,label_itemBuy.localPosition.z);

		label_purchaseCash = 
			((GameObject)Instantiate
			 ( (GameObject)Resources.Load("Prefab/Town/Dialog/TownDialog_Label_SavingCash",typeof(GameObject)) )).
				transform; 
		label_purchaseCash.name = "TownDialog_Label_SavingCash";
		label_purchaseCash.localPosition = new Vector3(outsideRight,label_purchaseCash.localPosition.y,label_purchaseCash.localPosition.z);
		label_purchaseCash.localPosition = new Vector3(label_purchaseCash.localPosition.x,labelPosY2,label_purchaseCash.localPosition.z);

		label_itemSell = 
			((GameObject)Instantiate
         ( (GameObject)Resources.Load("Prefab/Town/Dialog/TownDialog_Label_ItemSell",typeof(GameObject)) )).
				transform; 
		label_itemSell.name = "TownDialog_Label_ItemSell";
		label_itemSell.localPosition = new Vector3(outsideRight,label_itemSell.localPosition.y,label_itemSell.localPosition.z);
		label_itemSell.localPosition = new Vector3(label_itemSell.localPosition.x,labelPosY2,label_itemSell.localPosition.z);

		label_turnEgg = 
			((GameObject)Instantiate
         ( (GameObject)Resources.Load("Prefab/Town/Dialog/TownDialog_Label_TryOne'sLuck",typeof(GameObject)) )).
				transform; 
		label_turnEgg.name = "TownDialog_Label_TryOne'sLuck";
		label_turnEgg.localPosition = new Vector3(outsideRight,label_turnEgg.localPosition.y,label_turnEgg.localPosition.z);
		label_turnEgg.localPosition = new Vector3(label_turnEgg.localPosition.x,labelPosY1,label_turnEgg.localPosition.z);

		label_boxBuy = 
			((GameObject)Instantiate
         ( (GameObject)Resources.Load("Prefab/Town/Dialog/TownDialog_Label_BoxBuy",typeof(GameObject)) )).
				transform; 
		label_boxBuy.name = "TownDialog_Label_BoxBuy";
		label_boxBuy.localPosition = new Vector3(outsideRight,label_boxBuy.localPosition.y,label_boxBuy.localPosition.z);
		label_boxBuy.localPosition = new Vector3(label_boxBuy.localPosition.x,labelPosY1,label_boxBuy.localPosition.z);

		label_weakRemove = 
			((GameObject)Instantiate
			 ( (GameObject)Resources.Load("Prefab/Town/Dialog/TownDialog_Label_WeakRemove",typeof(GameObject)) )).
				transform; 
		label_weakRemove.name = "TownDialog_Label_WeakRemove";
		label_weakRemove.localPosition = new Vector3(outsideRight,label_weakRemove.localPosition.y,label_weakRemove.localPosition.z);
		label_weakRemove.localPosition = new Vector3(label_weakRemove.localPosition.x,labelPosY2,label_weakRemove.localPosition.z);


		// The frame's child TextMesh takes this screen's greeting line.
		dialog.GetComponentInChildren<TextMesh>().text = "客人您好，請問想要買什麼呢？";

		// The x targets here must match the start values used for the same labels in pullout, or a
		// label would jump before sliding out.
		approachBase();
		StartCoroutine(approachX(outsideRight,labelPosX2,label_turnEgg));
		StartCoroutine(approachX(outsideRight,labelPosX3,label_itemSell));
		StartCoroutine(approachX(outsideRight,labelPosX3,label_itemBuy));
		StartCoroutine(approachX(outsideRight,labelPosX1,label_boxBuy));
		StartCoroutine(approachX(outsideRight,labelPosX1,label_purchaseCash));
		yield return StartCoroutine(approachX(outsideRight,labelPosX2,label_weakRemove));
	}

	/// <summary>
	/// System screen: five labels, with column 1 bottom left empty.
	/// </summary>
	public virtual IEnumerator dialogInitSystem(){

		baseInit();

		title = 
			((GameObject)Instantiate
         ( (GameObject)Resources.Load("Prefab/Town/Dialog/TownDialog_Title_System",typeof(GameObject)) )).
				transform;
		title.name = "TownDialog_Title_System";
		title.localPosition = new Vector3(outsideRight,title.localPosition.y,title.localPosition.z);

		npc = 
			((GameObject)Instantiate
         ( (GameObject)Resources.Load("Prefab/Town/Dialog/TownDialog_Npc_System",typeof(GameObject)) )).
				transform; 
		npc.name = "TownDialog_Npc_System";
		Color color = npc.GetComponentInChildren<MeshRenderer>().material.color;
		color.a = 0;
		npc.GetComponentInChildren<MeshRenderer>().material.color = color;

		label_staff = 
			((GameObject)Instantiate
         ( (GameObject)Resources.Load("Prefab/Town/Dialog/TownDialog_Label_Staff",typeof(GameObject)) )).
				transform; 
		label_staff.name = "TownDialog_Label_Staff";
		label_staff.localPosition = new Vector3(outsideRight,label_staff.localPosition.y,label_staff.localPosition.z);
		label_staff.localPosition = new Vector3(label_staff.localPosition.x,labelPosY2,label_staff.localPosition.z);

		label_news = 
			((GameObject)Instantiate
         ( (GameObject)Resources.Load("Prefab/Town/Dialog/TownDialog_Label_News",typeof(GameObject)) )).
				transform; 
		label_news.name = "TownDialog_Label_News";
		label_news.localPosition = new Vector3(outsideRight,label_news.localPosition.y,label_news.localPosition.z);
		label_news.localPosition = new Vector3(label_news.localPosition.x,labelPosY1,label_news.localPosition.z);

		label_report = 
			((GameObject)Instantiate
         ( (GameObject)Resources.Load("Prefab/Town/Dialog/TownDialog_Label_Report",typeof(GameObject)) )).
				transform; 
		label_report.name = "TownDialog_Label_Report";
		label_report.localPosition = new Vector3(outsideRight,label_report.localPosition.y,label_report.localPosition.z);
		label_report.localPosition = new Vector3(label_report.localPosition.x,labelPosY1,label_report.localPosition.z);

		label_quitGame = 
			((GameObject)Instantiate
         ( (GameObject)Resources.Load("Prefab/Town/Dialog/TownDialog_Label_Quit",typeof(GameObject)) )).
				transform; 
		label_quitGame.name = "TownDialog_Label_Quit";
		label_quitGame.localPosition = new Vector3(outsideRight,label_quitGame.localPosition.y,label_quitGame.localPosition.z);
		label_quitGame.localPosition = new Vector3(label_quitGame.localPosition.x,labelPosY2,label_quitGame.localPosition.z);

		label_gameSetting = 
			((GameObject)Instantiate
         ( (GameObject)Resources.Load("Prefab/Town/Dialog/TownDialog_Label_GameSetting",typeof(GameObject)) )).
				transform; 
		label_gameSetting.name = "TownDialog_Label_GameSetting";
		label_gameSetting.localPosition = new Vector3(outsideRight,label_gameSetting.localPosition.y,label_gameSetting.localPosition.z);
		label_gameSetting.localPosition = new Vector3(label_gameSetting.localPosition.x,labelPosY1,label_gameSetting.localPosition.z);


		dialog.GetComponentInChildren<TextMesh>().text = "如有問題請至障礙回報反應";

		approachBase();
		StartCoroutine(approachX(outsideRight,labelPosX3,label_staff));
		StartCoroutine(approachX(outsideRight,labelPosX3,label_news));
		StartCoroutine(approachX(outsideRight,labelPosX2,label_report));
		StartCoroutine(approachX(outsideRight,labelPosX2,label_quitGame));
		yield return StartCoroutine(approachX(outsideRight,labelPosX1,label_gameSetting));
	}

	/// <summary>
	/// Library screen: three labels; started by Start only after the player data refresh.
	/// </summary>
	public virtual IEnumerator dialogInitLibrary(){

		baseInit();

		title = 
			((GameObject)Instantiate
         ( (GameObject)Resources.Load("Prefab/Town/Dialog/TownDialog_Title_Library",typeof(GameObject)) )).
				transform;
		title.name = "TownDialog_Title_Library";
		title.localPosition = new Vector3(outsideRight,title.localPosition.y,title.localPosition.z);

		npc = 
			((GameObject)Instantiate
         ( (GameObject)Resources.Load("Prefab/Town/Dialog/TownDialog_Npc_Library",typeof(GameObject)) )).
				transform; 
		npc.name = "TownDialog_Npc_Library";
		Color color = npc.GetComponentInChildren<MeshRenderer>().material.color;
		color.a = 0;
		npc.GetComponentInChildren<MeshRenderer>().material.color = color;

		label_booksBoss = 
			((GameObject)Instantiate
         ( (GameObject)Resources.Load("Prefab/Town/Dialog/TownDialog_Label_Books_Boss",typeof(GameObject)) )).
				transform; 
		label_booksBoss.name = "TownDialog_Label_Books_Boss";
		label_booksBoss.localPosition = new Vector3(outsideRight,label_booksBoss.localPosition.y,label_booksBoss.localPosition.z);
		label_booksBoss.localPosition = new Vector3(label_booksBoss.localPosition.x,labelPosY2,label_booksBoss.localPosition.z);

		label_booksFairy = 
			((GameObject)Instantiate
         ( (GameObject)Resources.Load("Prefab/Town/Dialog/TownDialog_Label_Books_Fairy",typeof(GameObject)) )).
				transform; 
		label_booksFairy.name = "TownDialog_Label_Books_Fairy";
		label_booksFairy.localPosition = new Vector3(outsideRight,label_booksFairy.localPosition.y,label_booksFairy.localPosition.z);
		label_booksFairy.localPosition = new Vector3(label_booksFairy.localPosition.x,labelPosY1,label_booksFairy.localPosition.z);

		label_booksMonster = 
			((GameObject)Instantiate
         ( (GameObject)Resources.Load("Prefab/Town/Dialog/TownDialog_Label_Books_Monster",typeof(GameObject)) )).
				transform; 
		label_booksMonster.name = "TownDialog_Label_Books_Monster";
		label_booksMonster.localPosition = new Vector3(outsideRight,label_booksMonster.localPosition.y,label_booksMonster.localPosition.z);
		label_booksMonster.localPosition = new Vector3(label_booksMonster.localPosition.x,labelPosY1,label_booksMonster.localPosition.z);


		dialog.GetComponentInChildren<TextMesh>().text = "您可以在這邊查看冒險歷程中見識到\n的各種精靈怪物資料唷！";

		approachBase();
		StartCoroutine(approachX(outsideRight,labelPosX3,label_booksBoss));
		StartCoroutine(approachX(outsideRight,labelPosX3,label_booksMonster));
		yield return StartCoroutine(approachX(outsideRight,labelPosX2,label_booksFairy));
	}

	/// <summary>
	/// Spawns the shared pieces: background and title area from the right, black block from above,
	/// and the dialog frame from the left.
	/// </summary>
	public virtual void baseInit(){

		back = 
			((GameObject)Instantiate
				( (GameObject)Resources.Load("Prefab/Town/Dialog/TownDialog_Back",typeof(GameObject)) )).
					transform; 
		back.name = "TownDialog_Back";
		back.localPosition = new Vector3(outsideRight,back.localPosition.y,back.localPosition.z);

		blackBlock = 
			((GameObject)Instantiate
				( (GameObject)Resources.Load("Prefab/Town/Dialog/TownDialog_BlackBlock",typeof(GameObject)) )).
					transform; 
		blackBlock.name = "TownDialog_BlackBlock";
		// The black block is moved off-screen vertically, unlike the other pieces, because
		// approachY brings it down.
		blackBlock.localPosition = new Vector3(blackBlock.localPosition.x,outsideUp,blackBlock.localPosition.z);

		dialog = 
			((GameObject)Instantiate
				( (GameObject)Resources.Load("Prefab/Town/Dialog/TownDialog_DialogFrame",typeof(GameObject)) )).
					transform; 
		dialog.name = "TownDialog_DialogFrame";
		dialog.localPosition = new Vector3(outsideLeft,dialog.localPosition.y,dialog.localPosition.z);
	}

	/// <summary>
	/// Requires baseInit and a builder to have set back, blackBlock, npc, title and dialog; all
	/// five animations start in the same frame and run in parallel.
	/// </summary>
	public virtual void approachBase(){

		StartCoroutine(approachX(outsideRight,backPosX,back));
		StartCoroutine(approachY(outsideUp,blackBlockPosY,blackBlock));
		// Fades the NPC alpha from 0 to 1 over the same duration as the slides.
		StartCoroutine(approachFade(0,1,npc));
		StartCoroutine(approachX(outsideRight,titlePosX,title));
		StartCoroutine(approachX(outsideLeft,dialogPosX,dialog));
	}

	/// <summary>
	/// Moves only x from start to end; percent grows by the frame time each frame, so the move
	/// takes about one second whatever the frame rate.
	/// </summary>
	public virtual IEnumerator approachX(float start,float end,Transform t){
		float percent =0;

		while(percent < 1){
			// Clamping makes the last step land exactly at 1, so the object ends exactly at end.
			// For example, at 60 frames per second percent rises by about 0.0167 a frame and
			// reaches 1 after roughly 60 frames.
			percent = Mathf.Clamp(percent + Time.deltaTime,0,1);
			// The position comes from Move.easeInOutCubic for the current fraction, not from a
			// straight linear step.
			float value = Move.easeInOutCubic(start,end,percent);
			// y and z are reread every frame, so a parallel approachY on the same transform does
			// not overwrite them.
			t.localPosition = new Vector3(value,t.localPosition.y,t.localPosition.z);
			yield return null;
		}
		yield break;
	}


	/// <summary>
	/// Same timing as approachX but moves y; used only for the black block.
	/// </summary>
	public virtual IEnumerator approachY(float start,float end,Transform t){
		float percent =0;

		while(percent < 1){
			percent = Mathf.Clamp(percent + Time.deltaTime,0,1);
			float value = Move.easeInOutCubic(start,end,percent);
			t.localPosition = new Vector3(t.localPosition.x,value,t.localPosition.z);
			yield return null;
		}
		yield break;
	}

	/// <summary>
	/// Same timing, but writes the eased value into the alpha of the first MeshRenderer found under
	/// t.
	/// </summary>
	public virtual IEnumerator approachFade(float start,float end,Transform t){
		float percent =0;

		while(percent < 1){
			percent = Mathf.Clamp(percent + Time.deltaTime,0,1);
			float value = Move.easeInOutCubic(start,end,percent);
			// The color is read and written again every frame so the fade changes only alpha and
			// keeps the material's RGB.
			Color color = t.GetComponentInChildren<MeshRenderer>().material.color;
			color.a =  value;
			t.GetComponentInChildren<MeshRenderer>().material.color = color;
			yield return null;
		}
		yield break;
	}

	/// <summary>
	/// Full exit: moves out every part and waits for the background fade to end.
	/// </summary>
	public virtual IEnumerator pullout(){

		yield return StartCoroutine(pullout(true,true,true,true));
	}

	/// <summary>
	/// Slides pieces back to the off-screen positions they came from; objects are moved, not
	/// destroyed.
	/// </summary>
	public virtual IEnumerator pullout(bool mainPart, bool dialogPart, bool pulloutNpc, bool pulloutBackground){
		// Raises the black block and fades out the NPC, without waiting for either.
		if(pulloutNpc == true){
			StartCoroutine(approachY(blackBlockPosY,outsideUp,blackBlock));
			StartCoroutine(approachFade(1,0,npc));
		}

		if(mainPart == true){
			StartCoroutine(approachX(backPosX,outsideRight,back));
			StartCoroutine(approachX(titlePosX,outsideRight,title));

			// The starting x for each label repeats the column its builder sent it to, so the
			// label leaves from where it rests.
			switch (dialogType)
			{
			case TownDialogType.info:
				StartCoroutine(approachX(labelPosX2,outsideRight,label_changeEq));
				StartCoroutine(approachX(labelPosX3,outsideRight,label_backpack));
				StartCoroutine(approachX(labelPosX3,outsideRight,label_mailbox));
				break;
			case TownDialogType.bazaar:
				StartCoroutine(approachX(labelPosX2,outsideRight,label_turnEgg));
				StartCoroutine(approachX(labelPosX3,outsideRight,label_itemSell));
				StartCoroutine(approachX(labelPosX3,outsideRight,label_itemBuy));
				StartCoroutine(approachX(labelPosX1,outsideRight,label_boxBuy));
				StartCoroutine(approachX(labelPosX2,outsideRight,label_weakRemove));
				StartCoroutine(approachX(labelPosX1,outsideRight,label_purchaseCash));
				break;
			case TownDialogType.system:
				StartCoroutine(approachX(labelPosX3,outsideRight,label_staff));
				StartCoroutine(approachX(labelPosX3,outsideRight,label_news));
				StartCoroutine(approachX(labelPosX2,outsideRight,label_report));
				StartCoroutine(approachX(labelPosX2,outsideRight,label_quitGame));
				StartCoroutine(approachX(labelPosX1,outsideRight,label_gameSetting));
				break;
			case TownDialogType.library:
				StartCoroutine(approachX(labelPosX3,outsideRight,label_booksBoss));
				StartCoroutine(approachX(labelPosX3,outsideRight,label_booksMonster));
				StartCoroutine(approachX(labelPosX2,outsideRight,label_booksFairy));
				break;
			default: Debug.Log("no the type : " + dialogType); break;
			}
		}

		// When only the dialog leaves, the coroutine waits for its slide; when the background also
		// goes, the slide is started without waiting and the wait falls on the curtain fade
		// instead.
		if(dialogPart == true && pulloutBackground == false)
			yield return StartCoroutine(approachX(dialogPosX,outsideLeft,dialog));
		else if(dialogPart == true && pulloutBackground == true)
			StartCoroutine(approachX(dialogPosX,outsideLeft,dialog));

		// If neither dialogPart nor pulloutBackground is true, nothing is waited on and the
		// coroutine ends at once while the started moves keep running.
		if(pulloutBackground == true)
			yield return StartCoroutine(pulloutDiglogBackground());
	}

	/// <summary>
	/// Fades the scene object named TownDialog_BlackCurtain from alpha 1 to 0 over about one
	/// second.
	/// </summary>
	public virtual IEnumerator pulloutDiglogBackground(){

		float percent =0;
		GameObject blackCurtain = null;
		// Found by name each call; if no object has that name the loop is skipped and the
		// coroutine ends at once.
		blackCurtain = GameObject.Find("TownDialog_BlackCurtain");

		if(blackCurtain) while(percent < 1){
			percent = Mathf.Clamp(percent + Time.deltaTime,0,1);
			// Always fades from 1, whatever alpha the curtain had, so a curtain already faded will
			// jump back to opaque for the first frame.
			float value = Move.easeInOutCubic(1,0,percent);
			Color color = ((MeshRenderer)blackCurtain.GetComponent<MeshRenderer>()).material.color;
			color.a =  value;
			((MeshRenderer)blackCurtain.GetComponent<MeshRenderer>()).material.color = color;
			yield return null;
		}
	}
}
