/*
 * Runs one turn-based battle as a state machine keyed on mainBallteStep. Awake spawns the player
 * and enemy data prefabs and attaches the touch and finish components, and Start scales the
 * touch-button rectangles before entering the initial step. Each frame, Update checks the current
 * step and advances once data loading ends, a touch command arrives, or a display flag set through
 * SetBoolean turns true. mainBattleStepChange runs a step's entry action and then stores the step.
 * Longer actions run as coroutines that first park the machine in actionWait, so Update does
 * nothing until they pick the next step.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class BattleController : MonoBehaviour
{
	/// <summary>
	/// Design resolution that the base rectangles are laid out in; Start replaces it with
	/// GlobalVariable.nativeResolution before scaling.
	/// </summary>
	public Vector2 resolution = new Vector2(960, 640);
	public BattleData_Player playerScript;
	public BattleData_Enemy enemyScript;
	public BattleTouchControl touchControl;
	public BattleAttack_Player p_Attack;
	public BattleAttack_Enemy e_Attack;
	public BattleFinish finish;
	/// <summary>
	/// Found by name in Awake; used for tutorial-mode checks and, at the end, to hand back the
	/// player, bag and drop result.
	/// </summary>
	private Battle_IO b_IO;
	/// <summary>
	/// Current step; only the last line of mainBattleStepChange writes it.
	/// </summary>
	public battleStep mainBallteStep;
	/// <summary>
	/// Latched touch command, where 0 means none. It is cleared by returnPlayerCommand, nextBout
	/// and entry to tutorial_item, and stays set through p_attack because PAction reads it on
	/// entry.
	/// </summary>
	public byte touchCcommand;
	/// <summary>
	/// Bout counter that nextBout uses to unload unused assets periodically.
	/// </summary>
	public int _clearCount = 0;
	
	//-----Instantiate GUI------//
	public bool isInstantiateGUI;
	/// <summary>
	/// Set once in executeData, after the GUI prefab exists; most GUI calls below depend on it.
	/// </summary>
	public BattleGUI_Controller gui_Control;
	/// <summary>
	/// These flags are set by name through SetBoolean, and Update polls them to leave waiting
	/// steps.
	/// </summary>
	public bool guiInitialFinish;
	public bool revertDisplayFinish;
	public bool pAtkDisplayFinish;
	public bool eAtkDisplayFinish;
	public bool resurrectFinish;
	
	/// <summary>
	/// The player's yes/no resurrection choice; Update reads it only after resurrectFinish turns
	/// true.
	/// </summary>
	public bool isResurrect;
	
	public bool battleEndDisplayFinish;
	
	/***/
	public GameObject backpack_camera;
	public GameObject UI_Equipment;
	/// <summary>
	/// Item counts captured when the bag opens; closeBag compares the backpack against them to find
	/// the item used.
	/// </summary>
	public int[] bagCount;
	
	/***/
	public bool retryDropCheck;
	//--------------------------//
	
	//-----RectScaling-----//
	private Rect[] baseRect_TouchButton = new Rect[]
	{
		new Rect(243, 185, 180, 180),
		new Rect(385, 377, 180, 180),
		new Rect(16, 261, 180, 180),
		new Rect(800, 496, 128, 128),
		new Rect(644, 496, 128, 128),
		new Rect(16, 496, 128, 128),
	};
	
	/// <summary>
	/// Base rectangles for the two-button set in design resolution; Start scales them into
	/// rect_TouchButton2 by index.
	/// </summary>
	private Rect[] baseRect_TouchButton2 = new Rect[]
	{
		new Rect(260, 387, 200, 76),
		new Rect(500, 387, 200, 76),
	};
	
	/// <summary>
	/// Static, so every instance shares the last scaled values; until Start runs, they hold the
	/// unscaled layout.
	/// </summary>
	[NonSerialized]
	public static Rect[] rect_TouchButton = new Rect[]
	{
		new Rect(243, 185, 180, 180),
		new Rect(385, 377, 180, 180),
		new Rect(16, 261, 180, 180),
		new Rect(800, 496, 128, 128),
		new Rect(644, 496, 128, 128),
		new Rect(16, 496, 128, 128),
	};
	
	[NonSerialized]
	public static Rect[] rect_TouchButton2 = new Rect[]
	{
		new Rect(260, 387, 200, 76),
		new Rect(500, 387, 200, 76),
	};
	
	/// <summary>
	/// Looked up lazily by PlaySE on first use.
	/// </summary>
	public SoundEffectManager se_Manager;
	//---------------------//

	public virtual void  Awake()
	{
		// Tagged so DestroyAll removes this controller along with the other battle objects.
		gameObject.tag = "BattleData";
		touchControl = (BattleTouchControl) gameObject.AddComponent(typeof(BattleTouchControl));
		
		// The player prefab carries both the data and attack components; its tag makes DestroyAll
		// remove it.
		var tmp = (GameObject)Instantiate(Resources.Load("galvorix/Prefab/Data_Player",typeof(GameObject)));
		tmp.tag = "BattleData";
		playerScript = tmp.GetComponent<BattleData_Player>();
		p_Attack = tmp.GetComponent<BattleAttack_Player>();
		
		tmp = (GameObject)Instantiate(Resources.Load("galvorix/Prefab/Data_Enemy",typeof(GameObject)));
		tmp.tag = "BattleData";
		enemyScript = tmp.GetComponent<BattleData_Enemy>();
		e_Attack = tmp.GetComponent<BattleAttack_Enemy>();
		
		finish = (BattleFinish) gameObject.AddComponent(typeof (BattleFinish));
		
		// Requires an object named Battle_IO in the scene, or GetComponent is called on null.
		b_IO = GameObject.Find("Battle_IO").GetComponent<Battle_IO>();
	}
	
	public virtual IEnumerator Start()
	{	
		resolution = GlobalVariable.nativeResolution;
		// Waits for the end of the first frame before reading the Screen size and scaling.
		yield return new WaitForEndOfFrame();
		
		// Example: on a 1920x1280 screen with a 960x640 resolution, the scaling is (2, 2), so
		// (243, 185, 180, 180) becomes (486, 370, 360, 360).
		Vector2 _scaling = new Vector2((Screen.width * 1.0f) / resolution.x , (1.0f * Screen.height) / resolution.y);
		
		for(int i=0; i < rect_TouchButton.Length; i++)
		{
			rect_TouchButton[i] = rectScaling(baseRect_TouchButton[i], _scaling);
		}
		
		rect_TouchButton2[0] = rectScaling(baseRect_TouchButton2[0], _scaling);
		rect_TouchButton2[1] = rectScaling(baseRect_TouchButton2[1], _scaling);
		
		
		
		// Aspect adjustment is applied to the already scaled rectangles, so the two passes must
		// stay in this order.
		for(int i=0; i < rect_TouchButton.Length; i++)
		{
			rect_TouchButton[i] = ScreenAspectAdjust.AdjustRect(rect_TouchButton[i], resolution);
		}
		
		rect_TouchButton2[0] = ScreenAspectAdjust.AdjustRect(rect_TouchButton2[0], resolution);
		rect_TouchButton2[1] = ScreenAspectAdjust.AdjustRect(rect_TouchButton2[1], resolution);
		
		// Entry resets data and flags; the next Update moves straight on to executeData.
		mainBattleStepChange(battleStep.initial);
	}
	
	/// <summary>
	/// Scales x and width by the x factor and y and height by the y factor, so unequal factors
	/// change the rectangle's shape.
	/// </summary>
	private Rect rectScaling(Rect _rect, Vector2 _v2)
	{
		return new Rect(_rect.x * _v2.x, _rect.y * _v2.y, _rect.width * _v2.x, _rect.height * _v2.y);
	}
	
	public virtual void Update ()
	{	
		switch(mainBallteStep)
		{
			case battleStep.initial:
				mainBattleStepChange(battleStep.executeData);
				break;
				
			case battleStep.executeData:
			    // Runs once, guarded by isInstantiateGUI, and reuses a GUI controller if one
			    // exists. Example: player level 12 against enemy level 10 stores p2eLevel 2.
			    if(playerScript.ExecuteFinish() && enemyScript.ExecuteFinish() && !isInstantiateGUI)
				{
					if(GameObject.Find("BattleGUIController") == null)
						Instantiate(Resources.Load("galvorix/Prefab/gui_Controller",typeof(GameObject)));
					if(gui_Control == null)
					gui_Control = GameObject.Find("BattleGUIController").GetComponent<BattleGUI_Controller>();
					
					isInstantiateGUI = true;
					
					BattleVariables.p2eLevel = playerScript.GetPlayer_Lv() - enemyScript.GetEnemy_Lv();
				}
				
				// Waits until the GUI reports guiInitialFinish; waitForMeter switches to
				// actionWait before its first yield, so it starts only once.
				if((playerScript.ExecuteFinish() && enemyScript.ExecuteFinish()) && guiInitialFinish)
				{
					StartCoroutine(waitForMeter());
				}
				break;
				
			case battleStep.nextBout:
				// Bout state was already reset on entry to nextBout, so this step only forwards to
				// revert.
				mainBattleStepChange(battleStep.revert);
				break;
				
			case battleStep.revert:
				if(revertDisplayFinish)
					mainBattleStepChange(battleStep.checkResult);
				break;
				
			case battleStep.checkResult:
				
				// Until the Battle_tutorials key exists, the tutorial step runs instead;
				// SetBoolean writes the key on gui_showTutorialFinish and re-enters checkResult.
				if(PlayerPrefs.HasKey("Battle_tutorials"))
				{
					//-----死亡判定-----//
					if(playerScript.GetPlayer_Hp() <= 0)
					{
						// In tutorial mode resurrection is always offered; otherwise it needs a
						// resurrect item count above 0, else the battle finishes.
						if(b_IO.IsModeTutorial() == true) 
							StartCoroutine(createTutorialResurrectGUI());
						else if(playerScript.CheckResurrectItem() > 0)
							StartCoroutine(createResurrectGUI());
						else
							mainBattleStepChange(battleStep.finish);
					}
					else
						mainBattleStepChange(battleStep.waitCommand);
					//-----------------//
				}
				else
					mainBattleStepChange(battleStep.tutorial);
				break;
			
			case battleStep.waitCommand:
				// The touch is copied and then the control is reset, so one press yields one
				// command.
				if(touchControl.IsTouch())
				{
					touchCcommand = touchControl.ReturnCommand();
					touchControl.Reset();
				}
				
				// Each handled command leaves waitCommand in this same frame (the coroutines
				// switch to actionWait before they first yield), so it is not dispatched again
				// next frame. Unknown values are cleared to 0.
				if(touchCcommand != 0)
				{
					switch(touchCcommand)
					{
					case bCMD.bag:
						PlaySE(true);
						openBag();
						break;
						
					case bCMD.attack:
						PlaySE(true);
						mainBattleStepChange(battleStep.p_attack);
						break;
						
					case bCMD.escape:
						PlaySE(true);
						StartCoroutine(command_escape());
						break;
						
					//精靈1
					case bCMD.fairy1:
					//精靈2
					case bCMD.fairy2:
					//精靈3
					case bCMD.fairy3:
					//精靈1+2
					case bCMD.fairy1_2:
					//精靈2+3
					case bCMD.fairy2_3:
					//精靈3+1
					case bCMD.fairy3_1:
					//精靈1+2+3
					case bCMD.fairy123:
						// All fairy commands, single or combined, go through command_attack, which
						// checks stone, MP and anger.
						StartCoroutine(command_attack(touchCcommand));
						break;
						
					default:
						touchCcommand = 0;
						break;
					}
				}
				// Button visuals refresh every frame while waiting, including the frame a command
				// is taken.
				buttonDisplay();
				break;
				
			case battleStep.p_attack:
				if(pAtkDisplayFinish)
					mainBattleStepChange(battleStep.e_attack);
				break;	
			
			case battleStep.e_attack:
				// Player death is tested before enemy death, so when both are at 0 HP the
				// resurrect or finish path for the player wins. An escaped enemy also ends the
				// battle.
				if(eAtkDisplayFinish)
				{
					//-----死亡判定-----//
					if(playerScript.GetPlayer_Hp() <= 0)
					{
						if(b_IO.IsModeTutorial() == true) 
							StartCoroutine(createTutorialResurrectGUI());
						else if(playerScript.CheckResurrectItem() > 0)
							StartCoroutine(createResurrectGUI());
						else
							mainBattleStepChange(battleStep.finish);
					}
					else if(enemyScript.GetEnemy_Hp() <= 0 || enemyScript.CehckEnemy_isEscaped())
						mainBattleStepChange(battleStep.finish);
					else
						mainBattleStepChange(battleStep.nextBout);
					//-----------------//
				}
				break;
				
			case battleStep.askResurrect:
				if(b_IO.IsModeTutorial() == true)
				{
					// In tutorial mode, any left-button release resurrects without reading a
					// choice.
					if(Input.GetMouseButtonUp(0))
					{
						Destroy(GameObject.Find("AskResurrect"));			
																			//-----精靈回復戰場-----//
						PlaySE(true);
						StartCoroutine(command_Resurrect(true));			//-----
																			//---------------------//
					}
				}
				else
				{	
					// Outside the tutorial, this waits for resurrectFinish and then acts on
					// isResurrect; buttonDisplay2 keeps the yes/no visuals live meanwhile.
					if(resurrectFinish)
					{	
						Destroy(GameObject.Find("AskResurrect"));
						if(isResurrect)
						{
																			//-----精靈回復戰場-----//
							PlaySE(true);
							StartCoroutine(command_Resurrect(false));		//-----
																			//---------------------//
						}
						else 
						{
							PlaySE(false);
							mainBattleStepChange(battleStep.finish);
						}
					}
					buttonDisplay2();
				}
				break;	
			
			case battleStep.finish:
				// Needs the finish check, the end display flag and a left-button release in the
				// same frame. DestroyAll then removes this object too.
				if((finish.GetBattleFinishCheckEnd()) && (Input.GetMouseButtonUp(0)) && battleEndDisplayFinish)
				{
					PlaySE(true);
					b_IO.UpdatePlayerInfo(playerScript.mPlayer, playerScript.mBag, finish.GetDropNr());
				  	DestroyAll();
				}	
				break;
				
			// waitIO, addExp and tutorial do nothing here and are left only through calls made
			// elsewhere, such as SetBoolean.
			case battleStep.waitIO:
				//-----等I/O更新-----//
				break;
				
			case battleStep.addExp:
				//-----計算經驗值-----//
				break;
				
			case battleStep.tutorial:
				//-----戰鬥教學-----//
				break;
				
			case battleStep.tutorial_item:
				// While the equipment UI exists, this keeps the global state on ui_Equipment; once
				// it is destroyed, closeBag runs, switching to actionWait so it starts once.
				if(UI_Equipment == null)
					StartCoroutine(closeBag());			
				else if(GlobalVariable.state != stateType.ui_Equipment)
					GlobalVariable.state = stateType.ui_Equipment;
				break;
				
			case battleStep.actionWait:
				break;
		}
		
		// Checked after the step switch on every frame, whatever the step.
		if(retryDropCheck)
		{
			retryDropCheck = false;
			finish.ExecuteDropCheck();
		}
	}
	
	/// <summary>
	/// Runs the entry action for _next and then stores it. checkResult, askResurrect, waitIO,
	/// addExp and actionWait have no entry action. Re-entering a step runs its action again.
	/// </summary>
	public virtual void mainBattleStepChange(battleStep _next)
	{
		switch(_next)
		{
			case battleStep.initial:
				initiation();
				break;
				
			case battleStep.executeData:
				//角色戰鬥資料選擇
				if(playerScript.UnExecuted())
					playerScript.ExecuteDataLoading();
				//敵人戰鬥資料選擇
				if(enemyScript.UnExecuted())
					enemyScript.ExecuteDataLoading();
				break;
				
			case battleStep.nextBout:
				nextBout();
				break;
				
			case battleStep.revert:
				// Adds a new BattleRevert component on each revert, and shows the objects hidden
				// during attacks.
				gameObject.AddComponent(typeof(BattleRevert));
				guiButton2Hide(true);
				break;
			
			case battleStep.waitCommand:
				touchControl.Reset();
				break;
				
			case battleStep.p_attack:
				// Hides the second button set and runs the player action with the latched command.
				// A failed escape also enters here, with the escape command still latched.
				guiButton2Hide(false);
				if(p_Attack.UnExecuted())
					p_Attack.PAction(touchCcommand);
				break;
				
			case battleStep.e_attack:
				if(e_Attack.UnExecuted())
					e_Attack.EAction();
				break;
				
			case battleStep.finish:
				finish.ExecuteFinishStep();
				break;
				
			case battleStep.tutorial_item:
				touchCcommand = 0;
				break;
				
			case battleStep.tutorial:
				StartCoroutine(guiTutorial());
				break;
		}
		
		mainBallteStep = _next;
	}
	
	/// <summary>
	/// Also called after a resurrection. The counter reaches 11 on the eleventh call, which unloads
	/// unused assets and resets it, so this happens every 11 bouts.
	/// </summary>
	public virtual void nextBout()
	{
		p_Attack.Reset();
		e_Attack.Reset();
		
		touchCcommand = 0;
		
		revertDisplayFinish = false;
		pAtkDisplayFinish = false;
		eAtkDisplayFinish = false;
		
		gui_Control.Reset();
		
		//----這是為了戰鬥到後面比較不會jam才改的------//
		_clearCount++;

		if(_clearCount > 10)
		{
			Resources.UnloadUnusedAssets();
			_clearCount = 0;
		}
		//-----------------------------------//
	}
	
	/// <summary>
	/// Button state indices read here: 3 escape, 4 attack, 5 bag and 0 to 2 the fairies. A blocked
	/// escape shows the disabled look even while pressed.
	/// </summary>
	public virtual void buttonDisplay()
	{
		bool[] _states = touchControl.ReturnButtonState();
		
		if(EscapeButtonCheck())
			gui_Control.ButtonUp(buttonCMD.escape_disable);
		else if(_states[3])
			gui_Control.ButtonDown(buttonCMD.escape);
		else
			gui_Control.ButtonUp(buttonCMD.escape);
			
		//--Attack--//
		if(_states[4])
			gui_Control.ButtonDown(buttonCMD.attack);	
		else
			gui_Control.ButtonUp(buttonCMD.attack);			
			
		//--Bag--//
		if(_states[5])
			gui_Control.ButtonDown(buttonCMD.bag);			
		else
			gui_Control.ButtonUp(buttonCMD.bag);
			
		//--Fairy--//	
		gui_Control.FairyFocusEffect(new bool[]{_states[0], _states[1], _states[2]});	
	}
	
	/// <summary>
	/// Returns true when escape is blocked, that is, when the enemy is a boss or the player is
	/// stoned.
	/// </summary>
	public virtual bool EscapeButtonCheck()
	{
		bool _escapeNotEnable = false;
					
		//-----boss是否允許逃跑-----//
		if(enemyScript.CehckEnemy_isBoss())
			_escapeNotEnable = true;
		if(playerScript.CehckPlayer_isStone())
			_escapeNotEnable = true;
		
		return _escapeNotEnable;
	}
	
	public virtual void buttonDisplay2()
	{
		bool[] _states = touchControl.ReturnButtonState();
		
		//--Yes--//
		if(_states[0])
			gui_Control.ButtonDown(buttonCMD.yes);	
		else
			gui_Control.ButtonUp(buttonCMD.yes);
		
		//--No--//
		if(_states[1])
			gui_Control.ButtonDown(buttonCMD.no);	
		else
			gui_Control.ButtonUp(buttonCMD.no);
	}
	
	/// <summary>
	/// A stoned player is sent back to waitCommand after a message. MP is checked first, so a combo
	/// lacking both MP and anger reports no MP. Single fairies need only MP, while combos also need
	/// anger.
	/// </summary>
	public virtual IEnumerator command_attack(byte _commnd)
	{
		mainBattleStepChange(battleStep.actionWait);
		
		if(playerScript.CehckPlayer_isStone())
		{
			yield return StartCoroutine(guiMessage("pStone"));
			
			returnPlayerCommand();
			yield break;
		}
		
		bool bool_mp = mpCheck(_commnd);
		bool bool_anger = angerCheck(_commnd);
		
		if(bool_mp == true)
		{	
			switch(_commnd)
			{
				case bCMD.fairy1:
				case bCMD.fairy2:
				case bCMD.fairy3:
					mainBattleStepChange(battleStep.p_attack);
					break;
					
				case bCMD.fairy1_2:
				case bCMD.fairy2_3:
				case bCMD.fairy3_1:
				case bCMD.fairy123:
					if(bool_anger == true)
						mainBattleStepChange(battleStep.p_attack);
					else
					{
						yield return StartCoroutine(guiMessage("pNoAnger"));
						returnPlayerCommand();
					}
						
					break;		
			}
		}
		else
		{
			yield return StartCoroutine(guiMessage("fNoMp")); 
			returnPlayerCommand();
		}
	}

	/// <summary>
	/// Clears the command and re-enters waitCommand, whose entry resets the touch control.
	/// </summary>
	public virtual void returnPlayerCommand()
	{
		touchCcommand = 0;
		mainBattleStepChange(battleStep.waitCommand);
	}
	
	/// <summary>
	/// Maps each command to fairy slots 0 to 2; fairy3_1 checks slots (2, 0). Unknown commands
	/// return false.
	/// </summary>
	public virtual bool mpCheck(byte _commnd)
	{
		bool mp;
		
		switch(_commnd)
		{
			case bCMD.fairy1:
				mp = playerScript.CheckFairyMpCost_Single(0);
				break;
				
			case bCMD.fairy2:
				mp = playerScript.CheckFairyMpCost_Single(1);
				break;
				
			case bCMD.fairy3:
				mp = playerScript.CheckFairyMpCost_Single(2);
				break;
				
			case bCMD.fairy1_2:
				mp = playerScript.CheckFairyMpCost_Twins(0, 1);
				break;
				
			case bCMD.fairy2_3:
				mp = playerScript.CheckFairyMpCost_Twins(1, 2);
				break;
				
			case bCMD.fairy3_1:
				mp = playerScript.CheckFairyMpCost_Twins(2, 0);
				break;
				
			case bCMD.fairy123:
				mp = playerScript.CheckFairyMpCost_Triplets();
				break;
				
			default:
				mp = false;
				break;	
		}
		
		return mp;
	}
	
	/// <summary>
	/// Two-fairy combos need 100 anger and the three-fairy combo needs 200, with exact values
	/// passing; example: 150 allows a pair but not all three. Other commands return true.
	/// </summary>
	public virtual bool angerCheck(byte _commnd)
	{
		//雙人合體技　：　100
		//三人合體技　：　200
		
		bool anger = true;
		int player_anger = playerScript.GetPlayer_Anger();
		
		switch(_commnd)
		{	
			case bCMD.fairy1_2:
			case bCMD.fairy2_3:
			case bCMD.fairy3_1:
				if(player_anger < 100)
					anger = false;
				else
					anger = true;
				break;
		
			case bCMD.fairy123:
				if(player_anger < 200)
					anger = false;
				else
					anger = true;
					
				break;	
		}
		
		return anger;
	}
	
	public virtual void openBag()
	{
		mainBattleStepChange(battleStep.actionWait);
		
		// Requires a "Grid Window" object with Unit_Generator once these prefabs exist. Both
		// instantiated objects are moved up 1000 units in local y, and the step becomes
		// tutorial_item, which Update polls.
		backpack_camera = (GameObject)Instantiate(Resources.Load("galvorix/Prefab/BackpackCamera", typeof(GameObject)));
		UI_Equipment = (GameObject)Instantiate(Resources.Load("Prefab/Town/Equipment", typeof(GameObject)));

		Unit_Generator gridwindow = GameObject.Find("Grid Window").GetComponent<Unit_Generator>();
      	gridwindow.selectionType = SelectionGridType.props_fighting;
		gridwindow.backpack = playerScript.GetBackpack();
		gridwindow.character = playerScript.GetPlayer();

		// Snapshot taken after the grid window is given the backpack, before any item can be used.
		bagCount = bagItemCount(playerScript.GetBackpack());
		
		
		float _tmpF = backpack_camera.transform.localPosition.y + 1000;
		Vector3 _v3 = backpack_camera.transform.localPosition;
		_v3.y = _tmpF;
		backpack_camera.transform.localPosition = _v3;
		
		_tmpF = UI_Equipment.transform.localPosition.y + 1000;
		_v3 = UI_Equipment.transform.localPosition;
		_v3.y = _tmpF;
		UI_Equipment.transform.localPosition = _v3;
		
		mainBattleStepChange(battleStep.tutorial_item);
	}

	/// <summary>
	/// Expects the backpack to have at least as many slots as the snapshot, since counts are
	/// compared index by index. Only the first slot whose count changed is treated as used and has
	/// its effect shown.
	/// </summary>
	public virtual IEnumerator closeBag()
	{
		mainBattleStepChange(battleStep.actionWait);
		Destroy(backpack_camera);
		
		props[] _newBag = playerScript.GetBackpack();
		bool _used = false;
		props _usedProps = null;
		int i = 0;
		
	  	for(; i < _newBag.Length; i++)
		{
			if(_newBag[i].getCount() != bagCount[i])
			{
				_used = true;
				_usedProps = _newBag[i];
				
				break;
			}	
		}	
				
		if(_used)
			yield return StartCoroutine(guiParticleEffect(_newBag[i]));
		
		mainBattleStepChange(battleStep.waitCommand);
	}

	/// <summary>
	/// A boss never escapes by chance, a stoned enemy always lets the player go, and otherwise
	/// success means Random.value is below the escape probability (0.4 succeeds about 40% of the
	/// time). Enemy ids 135 and 136 always allow escape. Failure spends the turn through p_attack.
	/// </summary>
	public virtual IEnumerator command_escape()
	{
		mainBattleStepChange(battleStep.actionWait);

		float _escapeProb = BattleVariables.GetPlayerEscapeProb();
		bool _boss = enemyScript.CehckEnemy_isBoss();
		bool _stone = enemyScript.CehckEnemy_isStone();
		
		bool _bool = false;
		
		
		if(!_boss)
		{
			if(_stone)
				_bool = true;
			else
				_bool = UnityEngine.Random.value < _escapeProb;
		}
		
		if(enemyScript.GetEnemy_Id() == 135 || enemyScript.GetEnemy_Id() == 136)
		{
			_bool = true;
		}
		
		if(_bool)
		{
			yield return StartCoroutine(guiMessage("EscapeSuccess"));
			mainBattleStepChange(battleStep.finish);
		}
		else
			mainBattleStepChange(battleStep.p_attack);
	}
	
	/// <summary>
	/// Waits for the GUI resurrect display, revives the player and resets the bout. It then clears
	/// both resurrect flags so a later prompt waits for fresh input, and returns to waitCommand
	/// without an enemy turn.
	/// </summary>
	public virtual IEnumerator command_Resurrect(bool _modeTutorials)
	{
		mainBattleStepChange(battleStep.actionWait);
		
		yield return StartCoroutine(gui_Control.Resurrect());
		playerScript.Resurrect(_modeTutorials);
		nextBout();
		guiButton2Hide(true);
		resurrectFinish = false;
		isResurrect = false;
		mainBattleStepChange(battleStep.waitCommand);
	}
	
	/// <summary>
	/// Picks the confirm or cancel clip; the manager is found on first use.
	/// </summary>
	public virtual void PlaySE(bool _confirm)
	{	
		if(se_Manager == null)
			se_Manager = (SoundEffectManager)FindObjectOfType(typeof(SoundEffectManager));
						
		se_Manager.AudioClipSelect(_confirm ? SoundEffectClip.confirm : SoundEffectClip.cancel);
	}
	
	/// <summary>
	/// Parks in actionWait until the tutorial prompt is built, then lets askResurrect handle input.
	/// </summary>
	public virtual IEnumerator createTutorialResurrectGUI()
	{
		mainBattleStepChange(battleStep.actionWait);
		
		yield return StartCoroutine(gui_Control.TutorialResurrect());
		mainBattleStepChange(battleStep.askResurrect);
	}
		
		
	public virtual IEnumerator createResurrectGUI()
	{
		mainBattleStepChange(battleStep.actionWait);
		
		yield return StartCoroutine(gui_Control.AskResurrect());
		mainBattleStepChange(battleStep.askResurrect);
	}
		
	/// <summary>
	/// true shows the hidden objects immediately; false hides them through a coroutine that is not
	/// awaited.
	/// </summary>
	public virtual void guiButton2Hide(bool _bool)
	{	
		if(_bool)
			gui_Control.hideObject.Show_GameObject();
		else
			StartCoroutine(gui_Control.hideObject.Hide_GameObject());
	}

	/// <summary>
	/// Looks the key up through BattleString and shows it with message type 0.
	/// </summary>
	public virtual IEnumerator guiMessage(string _string)
	{
		yield return StartCoroutine(gui_Control.Add_BattleGUIMessage(BattleString.GetString(_string), 0));
	}
	
	public virtual IEnumerator guiMessage_Green(string _string, int _type)
	{
		yield return StartCoroutine(gui_Control.Add_BattleGUIMessage_Green(_string, _type));
	}
	
	public virtual IEnumerator guiTutorial()
	{	
		yield return StartCoroutine(gui_Control.showTutorial());
	}
	
	/// <summary>
	/// Effect types: 0/1 flat or percent HP, 2/3 flat or percent MP for one fairy, 4/5 flat or
	/// percent MP for all, 6 to 8 anomaly cure, 11 anger gain and 14 percent HP plus cure; other
	/// types only log a warning.
	/// </summary>
	public virtual IEnumerator guiParticleEffect(props _item)
	{
		switch(_item.effectType)
		{
			case 0:
				yield return StartCoroutine(guiHpRevert(_item.effectValue, false));
				break;
				
			case 1:
				yield return StartCoroutine(guiHpRevert(_item.effectValue, true));
				break;
				
			case 2:
				yield return StartCoroutine(guiMpRevert_Single(_item.effectValue, false));
				break;
				
			case 3:
				yield return StartCoroutine(guiMpRevert_Single(_item.effectValue, true));
				break;
			
			case 4:
				yield return StartCoroutine(guiMpRevert_All(_item.effectValue, false));
				break;
				
			case 5:
				yield return StartCoroutine(guiMpRevert_All(_item.effectValue, true));
				break;
			
			case 6:
				yield return StartCoroutine(guiAnomalyRevert());
				break;
				
			case 7:
				yield return StartCoroutine(guiAnomalyRevert());
				break;
				
			case 8:
				yield return StartCoroutine(guiAnomalyRevert());
				break;
				
			case 11:
				BattleParticleManager.PlayerAddAnger();
				gui_Control.AngerCrystalManager();	
				break;
				
			case 14:
				yield return StartCoroutine(guiHpAndAnomalyRevert(_item.effectValue));
				break;
				
			default:
				Debug.LogWarning("沒有這個效果");
				break;
				
		}
	}
	
	/// <summary>
	/// The amount is computed only for the green number after the GUI effect. Example: max HP 500
	/// with a 20 percent item shows 100.
	/// </summary>
	public virtual IEnumerator guiHpRevert(int _effect, bool _isPercent)
	{
		yield return StartCoroutine(gui_Control.HpRevertEffect(_effect, 0, 0));
		
		int _hpRevert = new int();
		int _hpMax = playerScript.GetPlayer_HpMax();
		_hpRevert = _isPercent == false ? _effect : (int)((_hpMax) * (_effect * 1.0f / 100));
		
		playerScript.UpdatePlayer_DummyHp();
		yield return StartCoroutine(guiMessage_Green(_hpRevert.ToString(), 0));
	}
	
	/// <summary>
	/// The target is the first fairy whose dummy MP differs from its current MP. If none differs,
	/// the amount stays 0 and no slot flashes. Example: max MP 80 at 25 percent shows 20.
	/// </summary>
	public virtual IEnumerator guiMpRevert_Single(int _effect, bool _isPercent)
	{
		bool[] _revert = new bool[]{false, false, false};
		
		int _mpRevert = new int();
		int[] _newMp = playerScript.GetFairy_Mp();
		int[] _dummyMp = playerScript.GetFairy_DummyMp();
		int[] _mpMax = playerScript.GetFairy_MpMax();
		int _targetSlot = new int();
		
		
		
		for(int i = 0; i < 3; i++)
		{
			if(_dummyMp[i] != _newMp[i])
			{
				_mpRevert = _isPercent == false ? _effect : (int)((_mpMax[i]) * (_effect * 1.0f / 100));
				_revert[i] = true;
				_targetSlot = i;
				break;
			}
		}
		
		gui_Control.FairyMpRevertEffect(_revert);
		yield return new WaitForSeconds(0.6f);
		playerScript.UpdateFairy_DummyMp();
		
		yield return StartCoroutine(guiMessage_Green(_mpRevert.ToString(), _targetSlot + 1));
	}
	
	public virtual IEnumerator guiMpRevert_All(int _effect, bool _isPercent)
	{
		bool _bool = true;
		
		bool[] _mpRevert = new bool[]{false, false, false};
		string[] _mpString = new string[]{string.Empty, string.Empty, string.Empty};
		int[] _fairy_ID = playerScript.GetFairy_ID();							//有沒有精靈存在
		int[] _mpMax = playerScript.GetFairy_MpMax();							//精靈的最大魔力
		
		for(int j = 0; j < 3; j++)
		{
			// Percent amounts truncate; 10 percent of max MP 5 gives "0", so that slot neither
			// flashes nor shows a number, just like an empty slot with ID 0.
			_mpString[j] = _isPercent == false ? _effect.ToString() : ((int)((_mpMax[j]) * (_effect * 1.0f / 100))).ToString();
			
			if(_fairy_ID[j] > 0 && _mpString[j] != "0")
			{
				_mpRevert[j] = true;
			}	
		}
		
		gui_Control.FairyMpRevertEffect(_mpRevert);
		
		yield return new WaitForSeconds(0.6f);
		
		for(int i = 0; i < 3; i++) 
		{
			if(_mpRevert[i] == _bool)
			{
				playerScript.UpdateFairy_DummyMp();
				// Messages start without waiting, so they appear together; the final wait covers
				// their display time.
				StartCoroutine(guiMessage_Green(_mpString[i], i+1));
			}
		}
		
		yield return new WaitForSeconds(gui_Control.PlayTime_MessageUpwords);
	}
	
	public virtual IEnumerator guiAnomalyRevert()
	{
		yield return StartCoroutine(gui_Control.playerAnomaly_Item(28));
	}
	
	/// <summary>
	/// The amount is always a percent of max HP. Stone, poison or blindness switches to the
	/// combined cure display; the dummy HP syncs after either branch.
	/// </summary>
	public virtual IEnumerator guiHpAndAnomalyRevert(int _effect)
	{
		int _hpRevert = new int();
		int _hpMax = playerScript.GetPlayer_HpMax();
		_hpRevert = (int)(((_hpMax) * (_effect * 1.0f / 100)));
		
		if(playerScript.CehckPlayer_isStone() || playerScript.CehckPlayer_isPoison() || playerScript.CehckPlayer_isBlindness())
		{
			yield return StartCoroutine(gui_Control.playerHpAndAnomalyRevert_Item(_hpRevert));
			yield return new WaitForSeconds(0.5f);
		}
		else
		{
			yield return StartCoroutine(gui_Control.HpRevertEffect(_hpRevert, 0, 0));
			yield return StartCoroutine(guiMessage_Green(_hpRevert.ToString(), 0));
		}
		
		playerScript.UpdatePlayer_DummyHp();
	}
	
	/// <summary>
	/// Counts are stored in backpack order, matching the index-by-index comparison in closeBag.
	/// </summary>
	public virtual int[] bagItemCount(props[] _prop)
	{
		int[] _count = new int[_prop.Length];
		
		for(int i = 0; i < _count.Length; i++)
			_count[i] = _prop[i].getCount();
			
		return _count;
	}
	
	/// <summary>
	/// Lets other components set controller flags by name; unknown names are ignored.
	/// gui_showTutorialFinish saves the tutorial key and re-enters checkResult.
	/// </summary>
	public virtual void SetBoolean(string _fun, bool _bool)
	{
		switch(_fun)
		{
			case "guiInitialFinish":
				guiInitialFinish = _bool;
				break;
			
			case "revertDisplayFinish":
				revertDisplayFinish = _bool;
				break;
				
			case "pAtkDisplayFinish":
				pAtkDisplayFinish = _bool;
				break;
				
			case "eAtkDisplayFinish":
				eAtkDisplayFinish = _bool;
				break;
				
			case "resurrectFinish":
				resurrectFinish = _bool;
				break;
				
			case "isResurrect":
				isResurrect = _bool;
				break;
				
			case "battleEndDisplayFinish":
				battleEndDisplayFinish = _bool;
  				break;
  				
  			case "gui_showTutorialFinish":
				PlayerPrefs.SetString("Battle_tutorials", "over");
				PlayerPrefs.Save();
				mainBattleStepChange(battleStep.checkResult);
  				break;
		}
	}
	
	/// <summary>
	/// Delegates to the finish component.
	/// </summary>
	public virtual bool CatchFairyCheck()
	{
		return finish.CatchFairyCheck();
	}
	
	public virtual elements CatchedFairyElements()
	{
		return finish.CatchedFairyElements();
	}
	
	/// <summary>
	/// Resets the data scripts, finish and all display flags; touchCcommand and _clearCount are
	/// left unchanged.
	/// </summary>
	public virtual void initiation()
	{
		playerScript.Reset();
		enemyScript.Reset();
		
		finish.Reset();
		
		isInstantiateGUI = false;
		guiInitialFinish = false;
		revertDisplayFinish = false;
		pAtkDisplayFinish = false;
		eAtkDisplayFinish = false;
		resurrectFinish = false;
		isResurrect = false;
		battleEndDisplayFinish = false;	
	}
	
	/// <summary>
	/// Parks in actionWait for 0.7 seconds, runs the drop check and then goes to the tutorial or to
	/// the first bout.
	/// </summary>
	public virtual IEnumerator waitForMeter()
	{
		bool _bool = true;
		
		mainBattleStepChange(battleStep.actionWait);
		yield return new WaitForSeconds(0.7f);
		
		finish.ExecuteDropCheck();

		if(b_IO.IsModeTutorial() == _bool) 
			mainBattleStepChange(battleStep.tutorial);
		else	
			mainBattleStepChange(battleStep.nextBout);
	}

	/// <summary>
	/// Restores the ambient light, shows the hidden objects and destroys everything tagged
	/// BattleGUI or BattleData. That includes this controller and both data prefabs, which Awake
	/// tagged.
	/// </summary>
	public virtual void DestroyAll()
	{
		//------其他------------
		RenderSettings.ambientLight = BattleGUI_Define.original_ambientLight;
		guiButton2Hide(true);
		//----------------------
		GameObject[] _objects = GameObject.FindGameObjectsWithTag("BattleGUI");
		foreach(GameObject _oj in _objects)
		{
			Destroy(_oj);
		}
		
		GameObject[] _objects2 = GameObject.FindGameObjectsWithTag("BattleData");
		foreach(GameObject _oj2 in _objects2)
		{
			Destroy(_oj2);
		}
		
		Resources.UnloadUnusedAssets();
	}
}
