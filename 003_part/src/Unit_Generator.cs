/*
 * Shows a scrollable grid of selectable items (armor, rings, fairies or backpack props, chosen by
 * selectionType), lets the player pick one with the mouse, and equips or uses the picked item.
 * Start runs a menu transition, builds one Unit object per non-empty entry with createGrid, sets
 * up the camera, then sets flag so Update begins handling input. Update turns a press and release
 * inside the preview area into a selection: hover marks the pressed object, buttonUP makes it
 * current and reads currectIndex from its parent's name. While refresh is set, Update pushes
 * sortKind to every Unit, re-sorts the grid through the Compare methods and saves the sort choice
 * to PlayerPrefs. checkEquipment, propsUse and updatePorp act on currectIndex, and updatePorp
 * destroys the whole menu hierarchy when it finishes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// UpdateData is required because Start fetches it into the update field, and updatePorp sends its
/// prop and user-info updates through it.
/// </summary>
[System.Serializable]
[RequireComponent(typeof(UpdateData))]
public class Unit_Generator : MonoBehaviour
{
    /// <summary>
    /// Picks which player collection is listed, which board prefab is spawned, which PlayerPrefs
    /// sort key is used and which fields the comparers read.
    /// </summary>
    public SelectionGridType	selectionType;
    /// <summary>
    /// Overwritten in Start from PlayerPrefs, so the inspector value only lasts until Start runs.
    /// </summary>
    public SortKind				sortKind = SortKind.orderAsc;
    //攝影機
    private	Camera				usingCamera;						//正交式攝影機
    /// <summary>
    /// Set in setCamera to the inverse of the camera's normalized viewport size, then applied as
    /// this object's local scale.
    /// </summary>
    private	Vector2				scaling	= new Vector2(1, 1);		//攝影機的縮放因子
    /// <summary>
    /// Uses GUI coordinates with the origin at the top left, so Update flips mouse y before testing
    /// against it. Start multiplies it by GlobalVariable.scale only after createGrid, so
    /// setSliderBound still sees the unscaled height of 390.
    /// </summary>
    private	Rect				previewRect = new Rect(299, 120, 614, 390);	//攝影機大小
    //預置物
    private GameObject			unit;								//預置物
    /// <summary>
    /// Holds one Transform per grid cell, in display order after reSort; setCurrectIndex and the
    /// comparers read the Unit components on these objects.
    /// </summary>
    private List<Transform>		units = new List<Transform>();		//預置物位置
    /// <summary>
    /// Local position of the grid cell with order 0; every other cell is offset from it by
    /// multiples of interval.
    /// </summary>
    private	Vector3				startPos = new Vector3(-23.1f, 11.9f, 0);	//七星位置
    /// <summary>
    /// Column step on x and row step on y; the negative y makes each new row sit lower.
    /// </summary>
    private	Vector3				interval = new Vector3(15.2f, -15.2f, 0);	//位置相差
	/// <summary>
	/// Set by createGrid to the number of Units created, which equals units.Count once the grid is
	/// built.
	/// </summary>
	public	int					count;								//建立的pre,類似array裡的count
    private	int					xCount = 4;							//x軸有 xCount 張預置物
    /// <summary>
    /// Computed in setSliderBound as the number of rows needed for count items at xCount per row.
    /// </summary>
    private	int					yCount;								//y軸有 yCount 張預置物
    //Unit id
    private Fairies[]			fairies;
    //flag
    private	bool				flag;
    /// <summary>
    /// True from a valid press until the release or a drag cancels it, so a release only counts
    /// when the press started inside the grid.
    /// </summary>
    private	bool				clickCheck;
    //current
    private	Vector3				mousePos;							//現在的位置
    /// <summary>
    /// Mouse position at the last valid press; Update measures drag distance from it.
    /// </summary>
    private	Vector3				bufferMousePos;						//現在的位置
    private	Collider			coll;								//現在碰撞的物件
    public	Transform			currectUnitSensing;					//目前選到的物件
	public	string				currectClassification;				//目前的種類
	public	int					currectIndex;						//目前的物件index
	/// <summary>
	/// While true, Update refreshes and re-sorts the grid every frame.
	/// </summary>
	public	bool				refresh;							//更新吃經驗的data
    //military
    public	Transform			bufferUnitSensing;					//暫時抓到的物件
    public	Texture				whiteHover;							//滑鼠懸挺後的貼圖
    public	Texture				yellowHover;						//滑鼠懸挺後的貼圖
    public	Texture				noneTexture;						//默認貼圖
    /// <summary>
    /// Starts true so the drag check in Update stays off until a press clears it, and is set back
    /// to true once a drag has been handled so the cancel runs only once per press.
    /// </summary>
    public	bool				oneTime = true;
    //Backpack
    public	props[]				backpack;
    public	CharacterData		character;
    public	Figure				player;
    public	UpdateData			update;
    //音效
    private AudioSource			audioController;
    private AudioClip			soundEffect;

    public IEnumerator Start()
    {
        // The order below matters: createGrid instantiates unit, so the prefab has to be loaded
        // first, and setCurrectIndex reads units for props, so it must run after the grid exists.
        currectIndex = 0;
		update = gameObject.GetComponent<UpdateData>();
        switch(selectionType)
        {
            case SelectionGridType.armor:
                // Each selection type reads the same PlayerPrefs key that reSort writes, with 10
                // as the fallback when nothing is saved yet; all four fairy types share one key,
                // as do the three prop types.
                sortKind = (SortKind)PlayerPrefs.GetInt("Sort_Armor",10);
                break;
            case SelectionGridType.ring:
                sortKind = (SortKind)PlayerPrefs.GetInt("Sort_Ring",10);
                break;
            case SelectionGridType.fairy:
            case SelectionGridType.fairy_1:
            case SelectionGridType.fairy_2:
            case SelectionGridType.fairy_3:
                sortKind = (SortKind)PlayerPrefs.GetInt("Sort_Fairy",10);
                break;
            case SelectionGridType.props:
            case SelectionGridType.props_fighting:
            case SelectionGridType.props_view:
                sortKind = (SortKind)PlayerPrefs.GetInt("Sort_Prop",10);
                break;
        }
		//過場
		yield return StartCoroutine(transform.root.GetComponent<MenuTransitions>().transitionsMove());
        //取得預置物
        unit = Resources.Load("Prefab/Common/Unit", typeof(GameObject)) as GameObject;
        getTexture();
        yield return StartCoroutine(createGrid());
        //攝影機初始化
		setCamera();
        //尋找目前索引
        setCurrectIndex();
		// Sets refresh before enabling input, so the first Update pass both refreshes every Unit
		// and sorts the grid.
		refresh = true;
		flag = true;
		// Scales the hit-test area to the screen; for example, with GlobalVariable.scale of (2, 2)
		// the rect becomes (598, 240, 1228, 780).
		previewRect =  new Rect(previewRect.x * GlobalVariable.scale.x, previewRect.y * GlobalVariable.scale.y, 
								    previewRect.width * GlobalVariable.scale.x, previewRect.height * GlobalVariable.scale.y);
		//sound
		findAudioSource();
		soundEffect = Resources.Load("Audio/SoundEffect/Button_Confirm", typeof(AudioClip)) as AudioClip;
    }

    public void Update ()
    {
        // Nothing is handled until Start sets flag, and the test inside only runs on the frame the
        // button goes down.
        if(flag == true)
        {
            mousePos = Input.mousePosition;
            Ray ray = usingCamera.ScreenPointToRay(mousePos);//建立射線
            RaycastHit hit;
            //碰撞物件
            if(Physics.Raycast (ray, out hit) && Input.GetMouseButtonDown(0) && previewRect.Contains(new Vector2(mousePos.x, Screen.height - mousePos.y)) && GlobalVariable.state == stateType.Unit_Up)
            {
				// Clearing oneTime arms the drag check below for this press.
				oneTime = false;
                bufferUnitSensing = hit.transform;
                clickCheck = true;
                bufferMousePos = mousePos;
				hover();
            }
            //鬆開時
            if(Input.GetMouseButtonUp(0) && clickCheck == true)
            {
                clickCheck = false;
                buttonUP();
                callFunction();
            }
			//移動距離超過時
			if(Vector3.Distance(bufferMousePos, mousePos) > 20 && !oneTime)
			{
				oneTime = true;
                clickCheck = false;
				buttonUPNothing();
			}
			// doUnitRefresh runs before reSort so every Unit has the current sortKind before the
			// grid is reordered.
			if(refresh == true)
			{
				doUnitRefresh();
                reSort();
			}
        }
    }

    public void OnGUI () {}

    /// <summary>
    /// Runs on an accepted press: plays the click sound and marks the pressed object white before
    /// the release decides whether it becomes the selection.
    /// </summary>
    public void hover()        //滑鼠懸停
    {
		playSoundEffect();
        bufferUnitSensing.renderer.material.mainTexture = whiteHover;
    }
    /// <summary>
    /// Confirms the pressed object as the current selection; it needs bufferUnitSensing to be set,
    /// so it is only called after a press accepted in Update.
    /// </summary>
    public void buttonUP()     //滑鼠鬆開
    {
        //排除沘綎瘞鞁@星辰
        if(bufferUnitSensing.name == "Slider")
        {
            return ;
        }
        //上一個星辰從可選取變成不可選取時
        if(currectUnitSensing && bufferUnitSensing != currectUnitSensing)
        {
            if(!currectUnitSensing.collider.enabled)
            {
                currectUnitSensing.renderer.material.mainTexture = yellowHover;
            }
            else
            {
                currectUnitSensing.renderer.material.mainTexture = noneTexture;
            }
        }
		currectUnitSensing = bufferUnitSensing;
        //從Board取父物件名稱當作Index
        string[] splitResult = currectUnitSensing.parent.name.Split(new char[]{'_'});
        currectIndex = int.Parse(splitResult[3]);
        bufferUnitSensing = null;
    }
    /// <summary>
    /// Undoes the white press highlight after a drag; the object is not made the current selection.
    /// </summary>
    public void buttonUPNothing()
    {
        if(bufferUnitSensing)
        {
            bufferUnitSensing.renderer.material.mainTexture = noneTexture;
        }
    }
    public void callFunction() {}

    /// <summary>
    /// Reuses an existing object named "Unit Camera", or creates one from the prefab and gives it
    /// that name so later calls find it again.
    /// </summary>
    public void setCamera()   //設定相機
    {
        if(GameObject.Find("Unit Camera"))
        {
            //位置與外觀
            usingCamera = GameObject.Find("Unit Camera").camera;
        }
        else
        {
            usingCamera = (Instantiate(Resources.Load("Prefab/Unit Camera", typeof(GameObject))) as GameObject).camera;
            usingCamera.name = "Unit Camera";
        }
		// Places the camera's viewport on the screen in pixels, multiplied by GlobalVariable.scale
		// the same way as previewRect.
		usingCamera.pixelRect = new Rect(299 * GlobalVariable.scale.x, 130 * GlobalVariable.scale.y, 614 * GlobalVariable.scale.x, 390 * GlobalVariable.scale.y);
		// Inverts the normalized viewport size; if the viewport covers 0.6 of the screen width,
		// scaling.x is about 1.67. Setting this as the local scale of the grid's parent
		// counteracts the shrink of the smaller viewport.
		scaling = new Vector2(1 / usingCamera.rect.width, 1 / usingCamera.rect.height);
		// The camera becomes a child of this object before the scale is set, so it moves and
		// scales with the grid.
		usingCamera.transform.parent = transform;
		transform.localScale = new Vector3(scaling.x, scaling.y, 1);
		usingCamera.transform.localPosition = new Vector3(0, 0, -10);//暫時用
    }
    /// <summary>
    /// Builds the grid for the current selectionType: it spawns the matching board prefab, then
    /// creates one Unit per non-empty entry, names it after that entry and places it by order. It
    /// ends by setting the slider range from the number of Units created.
    /// </summary>
    public IEnumerator createGrid()
    {
        GameObject obj = null;
        // Stays -1 unless a fairy_1, fairy_2 or fairy_3 case sets it to 0, 1 or 2; it is added to
        // those Unit and board names.
        int boardIndex = -1;
		// count is the position of the Unit being added, since each case starts from a new empty
		// list, so units[count] is always the item just added.
		count = 0;
		//建立unit
		switch(selectionType)
        {
            case SelectionGridType.armor:
                obj = Instantiate(Resources.Load("Prefab/Common/Board Armor", typeof(GameObject))) as GameObject;
                // An empty armor array keeps the existing list instead of allocating a new one.
                if(GlobalVariable.player.armors.Length > 0)
                    units = new List<Transform>(GlobalVariable.player.armors.Length);
                foreach(Equipment armor in GlobalVariable.player.armors)
                {
                    //是空的不用計算
                    if(armor.nr == 0)							continue;
                    units.Add((Instantiate(unit) as GameObject).transform);
                    // The name is type, databaseIdentifier, nr and index joined by underscores;
                    // buttonUP and setCurrectIndex read the index back out of this name.
                    units[count].name =   "armor_" + armor.databaseIdentifier + "_" + armor.nr + "_" + armor.index;
                    setPos(units[count], count);
                    count++;
                }
                obj.name = "Board";
				break;
            case SelectionGridType.ring:
                obj = Instantiate(Resources.Load("Prefab/Common/Board Ring", typeof(GameObject))) as GameObject;
                units = new List<Transform>(GlobalVariable.player.rings.Length);
                foreach(Equipment ring in GlobalVariable.player.rings)
                {
                    //是空的不用計算
                    if(ring.nr == 0)							continue;
                    units.Add((Instantiate(unit) as GameObject).transform);
                    units[count].name =   "rings_" + ring.databaseIdentifier + "_" + ring.nr + "_" + ring.index;
                    setPos(units[count], count);
                    count++;
                }
                obj.name = "Board";
                break;
			case SelectionGridType.fairy:	//取得妖靈資料庫檔
                obj = Instantiate(Resources.Load("Prefab/Common/Board Fairy", typeof(GameObject))) as GameObject;
                units = new List<Transform>(GlobalVariable.fairyDatabase.Length);
                foreach(Fairies fairy in GlobalVariable.fairyDatabase)
                {
                    if(fairy.nr == 0)							continue;
                    units.Add((Instantiate(unit) as GameObject).transform);
                    units[count].name =   "fairy_" + fairy.databaseIdentifier + "_" + fairy.nr + "_" + fairy.index;
                    setPos(units[count], count);
                    count++;
                }
				break;
			case SelectionGridType.fairy_1:	//取得玩家所擁有的妖靈
			case SelectionGridType.fairy_2:	//取得玩家所擁有的妖靈
			case SelectionGridType.fairy_3:	//取得玩家所擁有的妖靈
				// Maps the fairy selection type to a board number: fairy_1 gives 0, fairy_2 gives
				// 1 and fairy_3 gives 2.
				if(selectionType == SelectionGridType.fairy_1){		if(boardIndex == -1)		boardIndex = 0;}
				if(selectionType == SelectionGridType.fairy_2){		if(boardIndex == -1)		boardIndex = 1;}
				if(selectionType == SelectionGridType.fairy_3){		if(boardIndex == -1)		boardIndex = 2;}
                obj = Instantiate(Resources.Load("Prefab/Common/Board Fairy", typeof(GameObject))) as GameObject;
                units = new List<Transform>(GlobalVariable.player.fairies.Length);
                foreach(Fairies fairy in GlobalVariable.player.fairies)
                {
                    if(fairy.nr == 0)							continue;
                    units.Add((Instantiate(unit) as GameObject).transform);
                    // The board number is appended after the index, so the index stays the fourth
                    // field when the name is split.
                    units[count].name =   "fairy_" + fairy.databaseIdentifier + "_" + fairy.nr + "_" + fairy.index + "_" + boardIndex;
                    setPos(units[count], count);
                    count++;
                }
                obj.name = "Board" + "_" + boardIndex;
                break;
            case SelectionGridType.props:
                //先讀取現有的backpack
                obj = Instantiate(Resources.Load("Prefab/Common/Board Prop", typeof(GameObject))) as GameObject;
                units = new List<Transform>(backpack.Length);
                foreach(props pro in backpack)
                {
                    // Skips empty slots and props with a count of zero. Inside the switch below,
                    // continue applies to the foreach, so listed effect types skip the prop
                    // entirely, while break lets it through to be added.
                    if(pro.nr == 0 || pro.getCount() == 0)			continue;
					switch(pro.effectType)															//判斷可用道具
                    {
                        // On the plain props grid, effect types 6, 7, 8 and 10 are left out.
                        case 6:		//真經文
                        case 7:		//假經文
                        case 8:		//偷窺用
                        case 10:	//曉次郎
                            continue;
						case 0:		//道具差一點
						case 1:		//道具到處跳
						case 2:		//戰鬥道具(攻擊)
						case 3:		//戰鬥道具(補血)
						case 4:		//妖靈抽取
						case 5:		//裝飾卡
						case 9:		//回復包
						case 11:	//轉蛋幣
						case 12:	//鑰匙
						case 13:	//便當
						case 14:	//整理用
							break;
						default:
							// An unknown effect type is only logged; the prop is still added to
							// the grid.
							Debug.Log("The " + pro.effectType + " effect does not exist.");
							break;
					}
                    units.Add((Instantiate(unit) as GameObject).transform);
                    units[count].name =   "props_" + pro.databaseIdentifier + "_" + pro.nr + "_" + pro.index;
                    setPos(units[count], count);
                    count++;
                }
                obj.name = "Board";
				break;
            case SelectionGridType.props_fighting:
                //先讀取現有的backpack
                obj = Instantiate(Resources.Load("Prefab/Common/Board Prop", typeof(GameObject))) as GameObject;
                units = new List<Transform>(backpack.Length);
                foreach(props pros in backpack)
                {
                    if(pros.nr == 0 || pros.getCount() == 0)		continue;
                    switch(pros.effectType)															//判斷可用道具
                    {
                        // In the fighting list, effect types 9, 10 and 13 are left out.
                        case 9:		//回復包
                        case 10:	//曉次郎
                        case 13:	//便當
                            continue;
						case 0:		//道具差一點
						case 1:		//道具到處跳
						case 2:		//戰鬥道具(攻擊)
						case 3:		//戰鬥道具(補血)
						case 4:		//妖靈抽取
						case 5:		//裝飾卡
						case 6:		//真經文
						case 7:		//假經文
						case 8:		//偷窺用
						case 11:	//轉蛋幣
						case 12:	//鑰匙
						case 14:	//整理用
							break;
						default:
							Debug.Log("Prop's effect does not exist.");
							break;
					}
                    units.Add((Instantiate(unit) as GameObject).transform);
                    units[count].name =   "props_" + pros.databaseIdentifier + "_" + pros.nr + "_" + pros.index;
                    setPos(units[count], count);
                    count++;
                }
                obj.name = "Board";
                break;
            case SelectionGridType.props_view:
                //先讀取現有的backpack
                obj = Instantiate(Resources.Load("Prefab/Common/Board Prop", typeof(GameObject))) as GameObject;
                units = new List<Transform>(backpack.Length);
                foreach(props proo in backpack)
                {
                    if(proo.nr == 0 || proo.getCount() == 0)      continue;
                    switch(proo.effectType)                         //判斷可用道具
                    {
                        // The view list shows every known effect type; unknown types are logged
                        // and shown too.
                        case 6:     //真經文
                        case 7:     //假經文
                        case 8:     //偷窺用
                        case 10:    //曉次郎
						case 0:		//道具差一點
						case 1:		//道具到處跳
						case 2:		//戰鬥道具(攻擊)
						case 3:		//戰鬥道具(補血)
						case 4:		//妖靈抽取
						case 5:		//裝飾卡
						case 9:		//回復包
						case 11:	//轉蛋幣
						case 12:	//鑰匙
						case 13:	//便當
						case 14:	//整理用
							break;
						default:
							Debug.Log("The " + proo.effectType + " effect does not exist.");
							break;
					}
                    units.Add((Instantiate(unit) as GameObject).transform);
                    units[count].name =   "props_" + proo.databaseIdentifier + "_" + proo.nr + "_" + proo.index;
                    setPos(units[count], count);
                    count++;
                }
                obj.name = "Board";
                break;
            default:
                break;
        }
        // The board is parented to the root, not to this object, so the scale set in setCamera
        // does not apply to it.
        obj.transform.parent = transform.root;
        obj.transform.localPosition = new Vector3(0, 0, -1);					//暫時用
        setSliderBound(count);
        yield break;
    }
    /// <summary>
    /// Parents the cell to this object and places it by order in rows of xCount. For order 5 the
    /// column is 5 % 4 = 1 and the row is 5 / 4 = 1, so the position is (-23.1 + 15.2, 11.9 - 15.2,
    /// 0) = (-7.9, -3.3, 0).
    /// </summary>
    public void setPos(Transform obj, int order)       //設定物件在Board上位置
    {
        obj.transform.parent = transform;
        obj.transform.localPosition = startPos + Vector3.Scale(interval, new Vector3(order % xCount, order / xCount, 0));
    }
    /// <summary>
    /// Limits how far the Slider object can scroll the grid, based on the number of rows.
    /// </summary>
    public void setSliderBound(int count)				//設定Slider旋轉邊界
    {
        Slider slider;
		float sliderValue;
        slider = GameObject.Find("Slider").GetComponent<Slider>();
        // Rounds up so a partly filled row still counts; 9 items give ceil(9 / 4.0) = 3 rows.
        yCount = Mathf.CeilToInt(count / (xCount * 1.0f));
        // The height of all rows, which is negative because interval.y is negative, plus a tenth
        // of the preview height. For 3 rows this is -45.6 + 39 = -6.6; one row gives 23.8, which
        // the next line clamps to 0, leaving no room to scroll.
        sliderValue = interval.y * yCount + previewRect.height / 10;
        sliderValue = (sliderValue >= 0) ? 0 : sliderValue;
        slider.setBound(0, sliderValue, 0, 0);
    }
    /// <summary>
    /// Loads the three highlight textures that hover, buttonUP and buttonUPNothing switch between.
    /// </summary>
    public void getTexture()                   //取得顏色貼圖
    {
        whiteHover      = Resources.Load("Texture/UI/Common/128_white", typeof(Texture)) as Texture;
        yellowHover     = Resources.Load("Texture/UI/Common/128_yellow", typeof(Texture)) as Texture;
		noneTexture		= Resources.Load("Texture/UI/Common/none", 	 typeof(Texture)) as Texture;
    }
	//目前物件設為第一項。
	public void setCurrectIndex()
	{
		switch(selectionType)
        {
			case SelectionGridType.armor:
				if(GlobalVariable.player.getEqArmor().databaseIdentifier != "0")
                {
                    currectIndex = GlobalVariable.player.getEqArmor().index;
                }
                else
                {
					currectIndex = -1;
                }
				break;
			case SelectionGridType.ring:
				if(GlobalVariable.player.getEqRing().databaseIdentifier != "0")
                {
                    currectIndex = GlobalVariable.player.getEqRing().index;
                }
                else
                {
					currectIndex = -1;
                }
				break;
			case SelectionGridType.fairy:
			case SelectionGridType.fairy_1:
				if(GlobalVariable.player.eqElf[0] != "0")
                {
                    currectIndex = GlobalVariable.player.getEqFairy(0).index;
                }
                else
                {
					currectIndex = -1;
                }
				break;
			case SelectionGridType.fairy_2:
				if(GlobalVariable.player.eqElf[1] != "0")
                {
                    currectIndex = GlobalVariable.player.getEqFairy(1).index;
                }
                else
                {
					currectIndex = -1;
                }
				break;
			case SelectionGridType.fairy_3:
				if(GlobalVariable.player.eqElf[2] != "0")
                {
                    currectIndex = GlobalVariable.player.getEqFairy(2).index;
                }
                else
                {
					currectIndex = -1;
                }
				break;
			case SelectionGridType.props:
			case SelectionGridType.props_fighting:
			case SelectionGridType.props_view:
				// For props there is no equipped item, so the first cell becomes current. reSort
				// has not run yet, so this is the first shown prop in backpack order; an empty
				// grid gives -1.
				if(units.Count > 0)
				{
                    currectIndex = int.Parse((units[0].name).Split(new char[]{'_'})[3]);//暫時用
                }
                else
                {
					currectIndex = -1;
				}
				break;
			default:
				break;
		}
	}

	/// <summary>
	/// Writes the chosen item's databaseIdentifier into the player's slot for the current selection
	/// type, or "0" when index is -1, then resets every equipment display board. index is used
	/// directly as a position in the player's armors, rings or fairies array. Plain fairy and the
	/// prop types change no slot, but the boards are still reset.
	/// </summary>
	public void checkEquipment(int index)//檢查正在裝備中的物件
	{
		string nonEqString = "0";
		// Holds 23 board object names: four for armor, four for the ring and five for each fairy
		// slot.
		string[] boardArray = {"eq_armor",		   "eq_armor_frame",		"eq_armor_lv",		"eq_armor_lv_value",			//裝備
							   "eq_ring",		   "eq_ring_frame",			"eq_ring_lv",		"eq_ring_lv_value",				//法具
							   "eq_fairy_1", "eq_fairy_1_attribute",	"eq_fairy_1_frame",	"eq_fairy_1_lv",	"eq_fairy_1_lv_value",			//妖靈1
							   "eq_fairy_2", "eq_fairy_2_attribute",	"eq_fairy_2_frame", "eq_fairy_2_lv",	"eq_fairy_2_lv_value"	,		//妖靈2
							   "eq_fairy_3", "eq_fairy_3_attribute",	"eq_fairy_3_frame", "eq_fairy_3_lv",	"eq_fairy_3_lv_value"	};		//妖靈3
        if(index == -1)
		{
			switch(selectionType)
			{
				case SelectionGridType.armor:
					GlobalVariable.player.eqArmor = nonEqString;
					break;
				case SelectionGridType.ring:
					GlobalVariable.player.eqRing = nonEqString;
					break;
				case SelectionGridType.fairy_1:
					GlobalVariable.player.eqElf[0] = nonEqString;
					break;
				case SelectionGridType.fairy_2:
					GlobalVariable.player.eqElf[1] = nonEqString;
					break;
				case SelectionGridType.fairy_3:
					GlobalVariable.player.eqElf[2] = nonEqString;
					break;
			}
            // After unequipping there is no current item, matching what setCurrectIndex gives for
            // an empty slot.
            currectIndex = -1;
        }
		else
		{
			switch(selectionType)
			{
				case SelectionGridType.armor:
					GlobalVariable.player.eqArmor = GlobalVariable.player.armors[index].databaseIdentifier;
					break;
				case SelectionGridType.ring:
					GlobalVariable.player.eqRing = GlobalVariable.player.rings[index].databaseIdentifier;
					break;
				case SelectionGridType.fairy_1:
					GlobalVariable.player.eqElf[0] = GlobalVariable.player.fairies[index].databaseIdentifier;
					break;
				case SelectionGridType.fairy_2:
					GlobalVariable.player.eqElf[1] = GlobalVariable.player.fairies[index].databaseIdentifier;
					break;
				case SelectionGridType.fairy_3:
					GlobalVariable.player.eqElf[2] = GlobalVariable.player.fairies[index].databaseIdentifier;
					break;
			}
		}
		foreach(string boardName in boardArray)
		{
			// A missing board name is logged and skipped, so the remaining boards are still reset.
			if(GameObject.Find(boardName))
			{
				GameObject.Find(boardName).GetComponent<UI_Display>().reset();
			}
			else
			{
				Debug.Log(boardName);
			}
		}				
	}
	/// <summary>
	/// Equips the current selection by passing currectIndex to checkEquipment(int).
	/// </summary>
	public void checkEquipment()				//裝備目前所選擇的物件
	{
        checkEquipment(currectIndex);
	}
    /// <summary>
    /// Clears the slot through the -1 path of checkEquipment(int).
    /// </summary>
    public void removeEquipment()				//移除目前所選擇的物件
	{
		checkEquipment(-1);
	}
	/// <summary>
	/// Copies sortKind to every Unit below this object and has each one refresh its display. The
	/// local array hides the units field, and GetComponentsInChildren leaves out inactive objects
	/// by default.
	/// </summary>
	public void doUnitRefresh()				//更新unit畫面
	{
		Unit[] units = gameObject.GetComponentsInChildren<Unit>();
		foreach(Unit i in units)
		{
			i.sortKind = sortKind;
            i.refresh();
		}
	}
    /// <summary>
    /// Sorts by database order first, then by the key for sortKind; descending kinds sort ascending
    /// and then reverse. List.Sort is not stable, so equal keys in the second sort do not keep the
    /// order of the first. For example, with levelDes, fairies with exp 30, 10 and 20 sort to 10,
    /// 20, 30, then reverse to 30, 20, 10 and are placed at orders 0, 1 and 2.
    /// </summary>
    public void reSort()						//根據sortKind進行排序
    {
		//排序
        units.Sort(CompareByOrder);
        switch(sortKind)
        {
            case SortKind.levelDes:
                units.Sort(CompareByLevel);
                units.Reverse();
                break;
            case SortKind.levelAsc:
                units.Sort(CompareByLevel);
                break;
            case SortKind.attributeDes:
                units.Sort(CompareByAttribute);
                units.Reverse();
                break;
            case SortKind.attributeAsc:
                units.Sort(CompareByAttribute);
                break;
            case SortKind.costDes:
                units.Sort(CompareByCost);
                units.Reverse();
                break;
            case SortKind.costAsc:
                units.Sort(CompareByCost);
                break;
            case SortKind.rareDes:
                units.Sort(CompareByRare);
                units.Reverse();
                break;
            case SortKind.rareAsc:
                units.Sort(CompareByRare);
                break;
            case SortKind.orderDes:
                units.Sort(CompareByOrder);
                units.Reverse();
                break;
            case SortKind.orderAsc:
                units.Sort(CompareByOrder);
                break;
            case SortKind.countDes:
                units.Sort(CompareByCount);
                units.Reverse();
                break;
            case SortKind.countAsc:
                units.Sort(CompareByCount);
                break;
        }
		//保存方式
        for(int i = 0; i < units.Count; i++)		{	setPos(units[i], i);	}
		// Saves the sort kind under the same key that Start reads, so the next time a grid of this
		// type opens it uses the same sort.
		switch(selectionType)
        {
            case SelectionGridType.armor:
                PlayerPrefs.SetInt("Sort_Armor", (int)sortKind);		//儲存"Sort_Armor"
                break;
            case SelectionGridType.ring:
                PlayerPrefs.SetInt("Sort_Ring", (int)sortKind);		//儲存"Sort_ring"
                break;
            case SelectionGridType.fairy:
            case SelectionGridType.fairy_1:
            case SelectionGridType.fairy_2:
            case SelectionGridType.fairy_3:
                PlayerPrefs.SetInt("Sort_Fairy", (int)sortKind);		//儲存"Sort_Fairy"
                break;
            case SelectionGridType.props:
            case SelectionGridType.props_fighting:
            case SelectionGridType.props_view:
                PlayerPrefs.SetInt("Sort_Prop", (int)sortKind);		//儲存"Sort_Prop"
                break;
        }
    }
    /// <summary>
    /// Builds one sort value per entry in player.fairies for the fairy types, including empty
    /// entries since nr is not checked; every other selection type returns null.
    /// </summary>
    public int[] getSortInfo()
    {
        int[] countValues = null;
        switch(selectionType)
        {
            case SelectionGridType.armor:
                break;
            case SelectionGridType.ring:
                break;
            case SelectionGridType.fairy:
            case SelectionGridType.fairy_1:
            case SelectionGridType.fairy_2:
            case SelectionGridType.fairy_3:
                countValues = new int[GlobalVariable.player.fairies.Length];
                for(int countValue = 0; countValue < countValues.Length; countValue++)
                {
                    switch(sortKind)
                    {
                        case SortKind.levelDes:
                        case SortKind.levelAsc:
                            countValues[countValue] = GlobalVariable.player.fairies[countValue].getLevel();
                            break;
                        case SortKind.attributeDes:
                        case SortKind.attributeAsc:
                            countValues[countValue] = (int)GlobalVariable.player.fairies[countValue].atkElement;
                            break;
                        case SortKind.costDes:
                        case SortKind.costAsc:
                            countValues[countValue] = GlobalVariable.player.fairies[countValue].getCost();
                            break;
                        case SortKind.rareDes:
                        case SortKind.rareAsc:
                            switch(GlobalVariable.player.fairies[countValue].rare)
                            {
                                // Rarity codes map to 1 to 4 from C to R+; any other code is
                                // logged and leaves the value at 0.
                                case "C"    :   countValues[countValue] = 1;    break;
                                case "U"    :   countValues[countValue] = 2;    break;
                                case "R"    :   countValues[countValue] = 3;    break;
                                case "R+"   :   countValues[countValue] = 4;    break;
                                default     :   Debug.Log("fairy rare code error");break;
                            }
                            break;
                        case SortKind.orderDes:
                        case SortKind.orderAsc:
                            countValues[countValue] = int.Parse(GlobalVariable.player.fairies[countValue].databaseIdentifier);
                            break;
                    }
                }
                break;
            case SelectionGridType.props:
            case SelectionGridType.props_fighting:
            case SelectionGridType.props_view:
                break;
        }
        return countValues;
    }
    /// <summary>
    /// Compares two cells by the values their Units point to: getIndex() picks the entry in the
    /// matching array, and a null Transform sorts before any other. For fairies it compares
    /// getExp() rather than a level field; props leave both values at 0, so every pair compares as
    /// equal.
    /// </summary>
    public int CompareByLevel(Transform x, Transform y)
    {
        int xValue = 0;
        int yValue = 0;
        if(x == null && y == null){     return 0;   }
        else if(x == null){				return -1;	 }
        else if(y == null){				return  1;	 }
        else
        {
            switch(selectionType)
            {
                case SelectionGridType.armor:
                    xValue = GlobalVariable.player.armors[x.GetComponent<Unit>().getIndex()].level;
                    yValue = GlobalVariable.player.armors[y.GetComponent<Unit>().getIndex()].level;
                    break;
                case SelectionGridType.ring:
                    xValue = GlobalVariable.player.rings[x.GetComponent<Unit>().getIndex()].level;
                    yValue = GlobalVariable.player.rings[y.GetComponent<Unit>().getIndex()].level;
                    break;
                case SelectionGridType.fairy:
                case SelectionGridType.fairy_1:
                case SelectionGridType.fairy_2:
                case SelectionGridType.fairy_3:
                    xValue = GlobalVariable.player.fairies[x.GetComponent<Unit>().getIndex()].getExp();
                    yValue = GlobalVariable.player.fairies[y.GetComponent<Unit>().getIndex()].getExp();
                    break;
                case SelectionGridType.props:
                case SelectionGridType.props_fighting:
                case SelectionGridType.props_view:
                    break;
                default:
					break;
            }
            return xValue.CompareTo(yValue);
        }
    }
    /// <summary>
    /// Compares by element, cast to int, for armor and rings and by atkElement for fairies; props
    /// compare as equal.
    /// </summary>
    public int CompareByAttribute(Transform x, Transform y)
    {
        int xValue = 0;
        int yValue = 0;
        if(x == null && y == null){     return 0;   }
        else if(x == null){				return -1;	 }
        else if(y == null){				return  1;	 }
        else
        {
            switch(selectionType)
            {
                case SelectionGridType.armor:
                    xValue = (int)GlobalVariable.player.armors[x.GetComponent<Unit>().getIndex()].element;
                    yValue = (int)GlobalVariable.player.armors[y.GetComponent<Unit>().getIndex()].element;
                    break;
                case SelectionGridType.ring:
                    xValue = (int)GlobalVariable.player.rings[x.GetComponent<Unit>().getIndex()].element;
                    yValue = (int)GlobalVariable.player.rings[y.GetComponent<Unit>().getIndex()].element;
                    break;
                case SelectionGridType.fairy:
                case SelectionGridType.fairy_1:
                case SelectionGridType.fairy_2:
                case SelectionGridType.fairy_3:
                    xValue = (int)GlobalVariable.player.fairies[x.GetComponent<Unit>().getIndex()].atkElement;
                    yValue = (int)GlobalVariable.player.fairies[y.GetComponent<Unit>().getIndex()].atkElement;
                    break;
                case SelectionGridType.props:
                case SelectionGridType.props_fighting:
                case SelectionGridType.props_view:
                    break;
                default:
					break;
            }
            return xValue.CompareTo(yValue);
        }
    }
    /// <summary>
    /// Only fairies have a cost; every other type leaves both values at 0, so the sort has no
    /// effect on their order.
    /// </summary>
    public int CompareByCost(Transform x, Transform y)
    {
        int xValue = 0;
        int yValue = 0;
        if(x == null && y == null){     return 0;   }
        else if(x == null){				return -1;	 }
        else if(y == null){				return  1;	 }
        else
        {
            switch(selectionType)
            {
                case SelectionGridType.armor:
                    break;
                case SelectionGridType.ring:
                    break;
                case SelectionGridType.fairy:
                case SelectionGridType.fairy_1:
                case SelectionGridType.fairy_2:
                case SelectionGridType.fairy_3:
                    xValue = GlobalVariable.player.fairies[x.GetComponent<Unit>().getIndex()].getCost();
                    yValue = GlobalVariable.player.fairies[y.GetComponent<Unit>().getIndex()].getCost();
                    break;
                case SelectionGridType.props:
                case SelectionGridType.props_fighting:
                case SelectionGridType.props_view:
                    break;
                default:
					break;
            }
            return xValue.CompareTo(yValue);
        }
    }
    /// <summary>
    /// Only fairies are ranked, by getRareValue(); other types compare as equal.
    /// </summary>
    public int CompareByRare(Transform x, Transform y)
    {
        int xValue = 0;
        int yValue = 0;
        if(x == null && y == null){     return 0;   }
        else if(x == null){				return -1;	 }
        else if(y == null){				return  1;	 }
        else
        {
            switch(selectionType)
            {
                case SelectionGridType.armor:
                    break;
                case SelectionGridType.ring:
                    break;
			case SelectionGridType.fairy:
			case SelectionGridType.fairy_1:
			case SelectionGridType.fairy_2:
			case SelectionGridType.fairy_3:
				xValue = GlobalVariable.player.fairies[x.GetComponent<Unit>().getIndex()].getRareValue();
				yValue = GlobalVariable.player.fairies[y.GetComponent<Unit>().getIndex()].getRareValue();
				break;
			case SelectionGridType.props:
			case SelectionGridType.props_fighting:
			case SelectionGridType.props_view:
				break;
			default:
				break;
            }
            return xValue.CompareTo(yValue);
        }
    }
    /// <summary>
    /// Compares by databaseIdentifier parsed as an integer, so every listed entry needs a numeric
    /// identifier or int.Parse throws. This is also the first pass of every reSort.
    /// </summary>
    public int CompareByOrder(Transform x, Transform y)
    {
        int xValue = 0;
        int yValue = 0;
        if(x == null && y == null){     return 0;   }
        else if(x == null){				return -1;	 }
        else if(y == null){				return  1;	 }
        else
        {
            switch(selectionType)
            {
                case SelectionGridType.armor:
                    xValue = int.Parse(GlobalVariable.player.armors[x.GetComponent<Unit>().getIndex()].databaseIdentifier);
                    yValue = int.Parse(GlobalVariable.player.armors[y.GetComponent<Unit>().getIndex()].databaseIdentifier);
                    break;
                case SelectionGridType.ring:
                    xValue = int.Parse(GlobalVariable.player.rings[x.GetComponent<Unit>().getIndex()].databaseIdentifier);
                    yValue = int.Parse(GlobalVariable.player.rings[y.GetComponent<Unit>().getIndex()].databaseIdentifier);
                    break;
                case SelectionGridType.fairy:
                case SelectionGridType.fairy_1:
                case SelectionGridType.fairy_2:
                case SelectionGridType.fairy_3:
                    xValue = int.Parse(GlobalVariable.player.fairies[x.GetComponent<Unit>().getIndex()].databaseIdentifier);
                    yValue = int.Parse(GlobalVariable.player.fairies[y.GetComponent<Unit>().getIndex()].databaseIdentifier);
                    break;
                case SelectionGridType.props:
                case SelectionGridType.props_fighting:
                case SelectionGridType.props_view:
                    xValue = int.Parse(backpack[x.GetComponent<Unit>().getIndex()].databaseIdentifier);
                    yValue = int.Parse(backpack[y.GetComponent<Unit>().getIndex()].databaseIdentifier);
                    break;
                default:
					break;
            }
            return xValue.CompareTo(yValue);
        }
    }
    /// <summary>
    /// Only props are ranked, by how many of each the backpack holds; every other type compares as
    /// equal.
    /// </summary>
    public int CompareByCount(Transform x, Transform y)
    {
        int xValue = 0;
        int yValue = 0;
        if(x == null && y == null){     return 0;   }
        else if(x == null){				return -1;	 }
        else if(y == null){				return  1;	 }
        else
        {
            switch(selectionType)
            {
                case SelectionGridType.armor:
                    break;
                case SelectionGridType.ring:
                    break;
                case SelectionGridType.fairy:
                case SelectionGridType.fairy_1:
                case SelectionGridType.fairy_2:
                case SelectionGridType.fairy_3:                    break;
                case SelectionGridType.props:
                case SelectionGridType.props_fighting:
                case SelectionGridType.props_view:
                    xValue = backpack[x.GetComponent<Unit>().getIndex()].getCount();
                    yValue = backpack[y.GetComponent<Unit>().getIndex()].getCount();
                    break;
                default:
					break;
            }
            return xValue.CompareTo(yValue);
        }
    }
    /// <summary>
    /// Acts on the current prop by effect type. Types 2 and 3 open the "Board Prop Used" confirm
    /// board and change the global state. The other usable types are used on player, or on
    /// character in the fighting list, and then updatePorp runs. Types 10, 12 and 13 do nothing.
    /// </summary>
    public void propsUse()
    {
        switch(backpack[currectIndex].effectType)
		{
			case 2:	//戰鬥道具(攻擊)
			case 3: //戰鬥道具(補血)
                Instantiate(Resources.Load("Prefab/Common/Board Prop Used", typeof(GameObject))).name = "Board Prop Used";
                GlobalVariable.state = stateType.BoardPropUsed_Check;
				break;
            case 0:		//道具差一點
            case 1:		//道具到處跳
            case 4:		//妖靈抽取
            case 5:		//裝飾卡
            case 6:		//真經文
            case 7:		//假經文
            case 8:		//偷窺用
            case 9:		//回復包
            case 11:	//轉蛋幣
            case 14:	//整理用
                switch(selectionType)
                {
                    case SelectionGridType.props:
						// On the plain props grid, control goes back to the map: its GUI is turned
						// on again and the global state becomes Map.
						backpack[currectIndex].use(player);
                        //重新從discovery_Cutscene.js裡面回到Map
                        GameObject.Find("Map").GetComponent<Map>().GuiOnOff = true;
                        GlobalVariable.state = stateType.Map;
                        break;
                    case SelectionGridType.props_fighting:
						backpack[currectIndex].use(character);
                        break;
                    case SelectionGridType.props_view:
                        backpack[currectIndex].use(player);
                        GlobalVariable.state = stateType.ViewData_LObtion_Up;
                        break;
                    default:
                        break;
                }
                StartCoroutine(updatePorp());
				break;
			//沒有實裝
            case 10:	//曉次郎，必須有首頁告示牌做為臨時容器
            case 12:	//鑰匙	，目前沒有上鎖的物件
            case 13:	//便當	，目前沒有飢餓狀態
				break;
			default:
                Debug.Log("Prop's effect does not exist.");
				break;
		}
    }
    /// <summary>
    /// For props and props_view, sends the used prop's index and the already changed global state
    /// to UpdateData, then waits for the user info update. For props_fighting no update is sent.
    /// </summary>
    public IEnumerator updatePorp()
    {
        switch(selectionType)
        {
            case SelectionGridType.props:
            case SelectionGridType.props_view:
                yield return StartCoroutine(update.UpdateProps(backpack[currectIndex].index, GlobalVariable.state));
                yield return StartCoroutine(update.UpdateUserInfoNoReceiver());
                break;
            case SelectionGridType.props_fighting:
                break;
        }
        //刪除所有東西(用destroy)
        Destroy((transform.root).gameObject);
    }
    /// <summary>
    /// Gives the number of cells in the grid; after createGrid this equals count.
    /// </summary>
    public int getUnitsCount()
    {
        return units.Count;
    }
    //音效控制函數
    public void findAudioSource()//尋找音效撥放的物件
    {        
        AudioListener listener;
		listener = FindObjectOfType(typeof(AudioListener)) as AudioListener;
		audioController = listener.gameObject.GetComponent<AudioSource>();
    }
    public void playSoundEffect()//播放滑鼠經過音效
    {
        // Returns without sound when no AudioSource was found, so a missing source never stops the
        // click from being handled.
        if(!audioController)			return;
        audioController.clip = soundEffect;
        audioController.Play();
    }
}
