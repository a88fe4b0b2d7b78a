/*
 * Drives the battle screen's GUI for a turn-based fight by polling BattleController every frame
 * and reacting to its state. It builds the other, player and fairy GUI once the player script
 * reports it has finished, and the enemy GUI once the enemy script does. When all four are built,
 * it signals "guiInitialFinish". Each action then plays as a coroutine chain: player actions run
 * fairyCombine, then an effect, then playerPhaseEnd, and enemy actions run enemyAction_BeforeAtk
 * first and enemyPhaseEnd last. Completion is reported back through SetBoolean flags. In the calls
 * here, the integer target given to message and effect helpers is 0 for the player, 1 to 3 for
 * fairy slots and 4 for the enemy.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public partial class BattleGUI_Controller : MonoBehaviour{
	/// <summary>
	/// Looked up in Start from the scene object named "BattleSystem". Every action coroutine
	/// reports its progress back through this controller.
	/// </summary>
	public BattleController mBattleContorl;

	/// <summary>
	/// Overwritten at the start of every Update from the controller's mainBallteStep, so setting it
	/// elsewhere has no lasting effect.
	/// </summary>
	public battleStep nowBattleStep;
	public galvorixTextureData textureData;
	
	public Camera mBattleCamera;
	
	public BattleGUI_BuffManager buffManager;
	public BattleGUI_HideGameObject  hideObject;
	
	public BattleGUI_MeterAdjust  pAngerMeter;
	
	/// <summary>
	/// ButtonUp and ButtonDown route each buttonCMD to one of these five wrappers. These methods do
	/// not assign the wrappers, so they must already be set before a command arrives.
	/// </summary>
	BattleGUI_ButtonOnOff gui_button_bag;
	BattleGUI_ButtonOnOff gui_button_escape;
	BattleGUI_ButtonOnOff gui_button_pass;
	BattleGUI_ButtonOnOff gui_button_confirm;
	BattleGUI_ButtonOnOff gui_button_cancel;
	
	//tatial 判斷
	public bool battle_tutorials_check = false;
	/// <summary>
	/// Set in Start from the Battle_IO object's battle info.
	/// </summary>
	public bool noAngerMode = false;
	
	/// <summary>
	/// Update waits until all four of these flags are true before it declares the GUI initialised.
	/// </summary>
	public bool otherInitialExecuted = false;
	public bool playerInitialExecuted = false;
	public bool fairyInitialExecuted = false;
	public bool enemyInitialExecuted = false;
	/// <summary>
	/// Once true, Update returns right after the tutorial click check, so the initial routines are
	/// not polled again.
	/// </summary>
	public bool executeInitialFinish = false;
	
	/// <summary>
	/// Set by playerPhaseEnd and cleared again by Reset.
	/// </summary>
	public bool pADFinish = false;
	
	/// <summary>
	/// Cleared by Reset. Not set anywhere in this code.
	/// </summary>
	public bool eADFinish = false;

	/// <summary>
	/// True while the particle camera for fairy focus exists. FairyFocusEffect uses it to create
	/// that camera and its gray plane only once.
	/// </summary>
	public bool isFairyFocus = false;
	
	public Texture default_particle = null;
	
	/// <summary>
	/// One entry per fairy slot, with -1 meaning empty. Every check here counts a slot as filled
	/// only when its ID is greater than 0, so an ID of 0 is treated as empty too.
	/// </summary>
	public int[] fairy_ID = new int[3]{-1,-1,-1};
	public bool[] fairy_isMature = new bool[3];
	public elements[] fairy_Element = new elements[3];
	
	GameObject gui_background;
	
	
	#region player
	GameObject gui_Player;
	Material  gui_PlayerMaterial;
	Material  gui_PlayerFlash;
	ArrayList p_AngerCrystal 			= new ArrayList();
	
	#endregion
	
	#region 仙靈
	GameObject guiFolder_player;
	/// <summary>
	/// These fairy arrays hold one entry per slot (three), except the combo and clipper arrays,
	/// which hold seven and five.
	/// </summary>
	GameObject[] gui_FairyObject 		= new GameObject[3];
	GameObject[] gui_Fcombo 			= new GameObject[7];
	GameObject[] gui_Fairy 				= new GameObject[3];
	Vector3[] 	gui_FairyScale 			= new Vector3[3];
	GameObject[] gui_Fairy_Cliper 		= new GameObject[5];
	#endregion

	#region Enemy
	GameObject 	gui_Enemy;
	Material  	gui_EnemyMaterial;
	Material 	gui_EnemyFlash;

	GameObject gui_eFairyEffect;
	#endregion

	#region Fairy Particle & Lighting
	public GameObject particle_Camera;
	/// <summary>
	/// One focus particle per fairy slot, each parented to particle_Camera. Destroying that camera
	/// destroys all of them together.
	/// </summary>
	public GameObject[] fairy_Focus = new GameObject[3];
	#endregion
	
	#region Message Time
	/// <summary>
	/// Only a default value. Start replaces both message timings with the values from
	/// BattleVariables.
	/// </summary>
	public float PlayTime_MessageUpwords = 0.8f;
	float 	playTime_FinishFadeIn = 0.8f;
	#endregion

	Vector2 position_Place = new Vector2(0,-2500);
	//--------for player-----------
	public Vector2 pHpRim_Position 			= new Vector2(-270.0f	,266.5f);
	public Vector2 pHp_Position 			= new Vector2(-222.0f	,282.5f);
	public Vector2 pExp_Position 			= new Vector2(-440.5f	,270.5f);
	public Vector2 pAngerRim_Position		= new Vector2(-216.0f	,255);
	public Vector2 pAnger_Position 			= new Vector2(-301.5f	,255);
		
	public Vector2 pAngerCrystal_Position 	= new Vector2(-186.0f	,254);
	public Vector2 pAngerCrystalGap			= new Vector2(33.0f		,0);
		
	public Vector2 pAngerNum_Position		= new Vector2(-386.0f	,264);
	
	public Vector2 pHpNum_Position 			= new Vector2(-358.0f	,295.0f);
	
	public Vector2 pLvNum_Position 			= new Vector2(-439.0f	,304.0f);
	public Vector2 pExpNum_Position 		= new Vector2(-439.0f	,246.0f);
	//-----------------------------

		//-----------Button ---------
	public Vector2 pbutton_bag_Position		= new Vector2(228 ,-240);
	public Vector2 pbutton_escape_Position	= new Vector2(384 ,-240);
	public Vector2 pbutton_pass_Position	= new Vector2(-400 ,-240);
	public Vector2 pbutton_confirm_Position	= new Vector2(-120 ,-105);
	public Vector2 pbutton_cancel_Position	= new Vector2(120 ,-105);
	
	//--------for fairy-----------
	public Vector2[] fairy_Position = new Vector2[3];


	public Vector2 weakBuff_Position	= new Vector2(-350		,215);



	//--------for enemy-----------
	public Vector2 eHpRim_Position 			= new Vector2(279.0f	,266.5f);
	public Vector2 eHp_Position 			= new Vector2(218.0f	,282.5f);
	public Vector2 eElements_Position 		= new Vector2(440.5f	,270.5f);

	public Vector2 eNameRim_Position		= new Vector2(360.0f	,228);
	public Vector2 eName_Position			= new Vector2(360.0f	,238);
	
	public Vector2 eHpNum_Position 			= new Vector2(355.0f	,295.0f);
	
	public Vector2 eLvNum_Position 			= new Vector2(439.0f	,304.0f);
	//-----------------------------
	
	public string[] path_button_bag = new string[2]{
		"Texture/UI/AdventureMap/item",
		"Texture/UI/AdventureMap/item_hover"};
	
	public string[] path_button_escape = new string[3]{
		"galvorix/Texture/UI/button/escape",
		"galvorix/Texture/UI/button/escape_hover",
		"galvorix/Texture/UI/button/escape_lock"};
	
	public string[] path_button_pass = new string[2]{
		"galvorix/Texture/UI/button/wait",
		"galvorix/Texture/UI/button/wait_hover"};
	
	public string[] path_button_confirm = new string[2]{
		"Texture/UI/Common/Button/confirm_c",
		"Texture/UI/Common/Button/confirm_c_hover"};
	
	public string[] path_button_remove = new string[2]{
		"Texture/UI/Common/Button/remove",
		"Texture/UI/Common/Button/remove_hover"};
	
	/// <summary>
	/// Seven entries, one per elements value in enum order, so an element can index these tables
	/// directly.
	/// </summary>
	public string[] path_fairyElement = new string[7]{
		"",//elements.none
		"Texture/UI/Common/attribute_fire",
		"Texture/UI/Common/attribute_water",
		"Texture/UI/Common/attribute_earth",
		"Texture/UI/Common/attribute_wind",
		"Texture/UI/Common/attribute_light",
		"Texture/UI/Common/attribute_dark"};
	
	public string path_fairyOutline = "galvorix/Texture/fairyOutline/";
	
	public string path_fairyMatureOutline = "galvorix/Texture/fairyOutline/fairyMature/";
	
	public string path_fairyAvatar_A = "Texture/UI/Fairy/eq_fairy_";
	
	public string path_fairyAvatar_B = "_192";
	
	public string[] path_fairyComboElement = new string[7]{
		"",//elements.none
		"galvorix/Texture/effect/interim_fire",
		"galvorix/Texture/effect/interim_water",
		"galvorix/Texture/effect/interim_earth",
		"galvorix/Texture/effect/interim_wind",
		"galvorix/Texture/effect/interim_light",
		"galvorix/Texture/effect/interim_dark"
	};
	
	
	public string[] path_fairyVeloceLine = new string[2]{
		"galvorix/Texture/effect/VeloceLine1",
		"galvorix/Texture/effect/VeloceLine2"};
	
	public string[] path_eElement = new string[7]{
		"galvorix/Texture/UI/enemy/enemy_hp_c_none",//elements.none
		"galvorix/Texture/UI/enemy/enemy_hp_c_fire",
		"galvorix/Texture/UI/enemy/enemy_hp_c_water",
		"galvorix/Texture/UI/enemy/enemy_hp_c_earth",
		"galvorix/Texture/UI/enemy/enemy_hp_wind",
		"galvorix/Texture/UI/enemy/enemy_hp_c_light",
		"galvorix/Texture/UI/enemy/enemy_hp_c_dark"};
	
	public string[] path_eFairyElementFrame = new string[7]{
		"",//elements.none
		"galvorix/Texture/effect/frame_fire",
		"galvorix/Texture/effect/frame_water",
		"galvorix/Texture/effect/frame_earth",
		"galvorix/Texture/effect/frame_wind",
		"galvorix/Texture/effect/frame_light",
		"galvorix/Texture/effect/frame_dark"};
	
	public string path_eFairy = "galvorix/Texture/enemyFairy/";
	
	public string path_eFairyMature = "galvorix/Texture/enemyFairy/enemyFairyMature/";
	
	public string path_nu_37x55 = "galvorix/Texture/UI/common/nu_37x55";
	
	public string path_nu_24x34_w = "galvorix/Texture/UI/common/nu_24x34_w";

	public string path_Map = "Texture/Map/map_";

	public string path_StampHilight = "galvorix/Texture/UI/finish/fairycaptured_c";
		
	/// <summary>
	/// Finds its collaborators by the scene names "BattleCamera", "BattleSystem" and "Battle_IO",
	/// and takes the texture data and buff manager from this GameObject. A missing object or
	/// component would throw here. A fresh BattleGUI_HideGameObject component is added on each
	/// call.
	/// </summary>
	public virtual void Start () {
		mBattleCamera = GameObject.Find("BattleCamera").GetComponent<Camera>();
		mBattleContorl = GameObject.Find("BattleSystem").GetComponent<BattleController>();
		textureData = gameObject.GetComponent<galvorixTextureData>();
		buffManager = gameObject.GetComponent<BattleGUI_BuffManager>();
		
		noAngerMode = GameObject.Find("Battle_IO").GetComponent<Battle_IO>().GetBattleInfo_AngerMode();
		
		PlayTime_MessageUpwords = BattleVariables.PlayTime_MessageUpwords;
		playTime_FinishFadeIn = BattleVariables.PlayTime_FinishFadeIn;
		
		hideObject = (BattleGUI_HideGameObject)gameObject.AddComponent(typeof(BattleGUI_HideGameObject));
	}

	/// <summary>
	/// Runs the tutorial click check before the initialisation early return, so it keeps working
	/// after setup is done.
	/// </summary>
	public virtual void Update(){
		nowBattleStep = mBattleContorl.mainBallteStep;
		
		switch(nowBattleStep){
		case battleStep.player:
			// On a left-button release during the player step, plays the sound effect once and
			// then clears the flag so later clicks are ignored.
			if(Input.GetMouseButtonUp(0) && battle_tutorials_check){
				mBattleContorl.PlaySE(true);
				battle_tutorials_check = false;
			}
			break;
		}
		
		if(executeInitialFinish == true)return;

		// The other, player and fairy GUI are built together, and retried every frame until the
		// player script reports it has finished.
		if(playerInitialExecuted == false){
			if(mBattleContorl.playerScript.ExecuteFinish()){		
				otherGUI_Initial();
				playerGUI_Initial();
				fairyGUI_Initial();
			}
		}

		if(enemyInitialExecuted == false){
			if(mBattleContorl.enemyScript.ExecuteFinish()){
				enemyGUI_Initial();
			}
		}

		// Setup completes only once all four parts report done. The eye-catch plane slides from
		// the centre 1300 units to the right over 0.7 s and is destroyed at that same moment.
		// Unused assets are unloaded afterwards.
		if(otherInitialExecuted && playerInitialExecuted && fairyInitialExecuted 
		   && enemyInitialExecuted && executeInitialFinish == false){
			executeInitialFinish = true;
			mBattleContorl.SetBoolean("guiInitialFinish" ,true);
			
			GameObject tempObj = null;
			tempObj = createGUI_Plane("EyeCatch" ,guiLayer.FGimage ,new Vector2(0 ,0) ,guiTable.Center ,98);
			gui_Move(tempObj ,new Vector2(0 ,0) ,new Vector2(1300 ,0) ,0.7f);
			Destroy(tempObj ,0.7f);
			
			Resources.UnloadUnusedAssets();
		}
	}
	
	
	
	
	/// <summary>
	/// Clears both side-finished flags ready for the next round.
	/// </summary>
	public virtual void Reset(){
		pADFinish = false;
		eADFinish = false;
	}

	
	/// <summary>
	/// _mp holds one MP revert amount per fairy slot. A slot shows a green message only if it holds
	/// a fairy and its amount is non-zero. For example, IDs {12,-1,7} with _mp {5,4,3} show "5" at
	/// target 1 and "3" at target 3, while slot 1 is skipped because it is empty.
	/// </summary>
	public virtual IEnumerator SetRevertInfoAndRun( int[] _mp ,int _poisonDamage ,bool _pRevert ,bool _eRevert ,bool _bossRemoveStone ){

		#region fairy MP revert
		bool[] _mpRevert = new bool[3]{false ,false ,false};
		string[] _mpString = new string[3]{"" ,"" ,""};

		for (int i = 0 ; i < 3 ; i++){
			if (fairy_ID[i] > 0 && _mp[i] != 0){
				_mpRevert[i] = true;
				_mpString[i] = _mp[i].ToString();
			}
				
		}	

		FairyMpRevertEffect(_mpRevert);
		mBattleContorl.playerScript.SetFairyMp_Revert();

		bool _hadMessage = false;
		for (int i = 0 ; i < 3 ; i++){
			if (_mpRevert[i] == true){
				// These messages are started without waiting, so they rise while the poison effect
				// plays.
				StartCoroutine(Add_BattleGUIMessage_Green(_mpString[i] ,i + 1));
				_hadMessage = true;
			}		
		}
		
		#endregion
		// Anomaly countdowns and stone removal happen only after the poison display has finished.
		yield return  StartCoroutine(poisonEffect(_poisonDamage ,0));
		
		mBattleContorl.playerScript.AnomalyCountDown();
		mBattleContorl.enemyScript.AnomalyCountDown();


		if(_bossRemoveStone){
			mBattleContorl.enemyScript.SetEnemy_Stone(0);
		}

		// Both revert messages use the "pReAnomaly" string, on the player side (0) and the enemy
		// side (4). A single wait covers both messages, since they run at the same time.
		if(_pRevert || _eRevert){
			if(_pRevert) StartCoroutine(Add_BattleGUIMessage(BattleString.GetString("pReAnomaly") ,0));
			if(_eRevert) StartCoroutine(Add_BattleGUIMessage(BattleString.GetString("pReAnomaly") ,4));
			
			yield return new WaitForSeconds(PlayTime_MessageUpwords);
		}

		// Tells the controller that the whole revert sequence has been shown.
		mBattleContorl.SetBoolean("revertDisplayFinish" ,true);
	} 
	

	
	/// <summary>
	/// escape_off puts the escape button into its locked look. Every other listed command returns
	/// its button to the up state, and unlisted commands do nothing.
	/// </summary>
	public virtual void ButtonUp(buttonCMD _type){
		switch (_type){
			case buttonCMD.escape_off:	
				gui_button_escape.CantUse();
				break;
			case buttonCMD.escape:		
				gui_button_escape.SetUp();
				break;
			case buttonCMD.bag:
				gui_button_bag.SetUp();		
				break;
			case buttonCMD.wait:
				gui_button_pass.SetUp();
				break;
			case buttonCMD.confirm:
				gui_button_confirm.SetUp();
				break;
			case buttonCMD.cancel:
				gui_button_cancel.SetUp();
				break;
		}
	}
	
	/// <summary>
	/// There is no escape_off case here, so pressing a locked escape button does not change its
	/// look.
	/// </summary>
	public virtual void ButtonDown(buttonCMD _type){
		switch (_type){
			case buttonCMD.escape:		
				gui_button_escape.SetDown();
				break;
			case buttonCMD.bag:
				gui_button_bag.SetDown();		
				break;
			case buttonCMD.wait:
				gui_button_pass.SetDown();	
				break;
			case buttonCMD.confirm:
				gui_button_confirm.SetDown();
				break;
			case buttonCMD.cancel:
				gui_button_cancel.SetDown();
				break;
		}
	}

	/// <summary>
	/// _source flags which of the three fairy slots are focused. If any slot is focused, the
	/// particle camera and gray plane are created once, and each slot's focus particle is then
	/// created or destroyed to match its flag. If no slot is focused, the camera is destroyed along
	/// with its child particles.
	/// </summary>
	public virtual void FairyFocusEffect(bool[] _source){
		if(_source[0] || _source[1] || _source[2]){
			if(isFairyFocus == false){
				isFairyFocus = true;

				#region creat light
				particle_Camera = BattleParticleManager.InstantiateParticleCamera();
				GameObject grayObj = createGUI_Plane("grayPlane" ,guiLayer.fairyfocus ,new Vector2(0 ,0) ,guiTable.Center ,97);
				grayObj.transform.parent = particle_Camera.transform;

				#endregion
			}

			for (int i = 0 ; i < 3 ; i++){
				if(_source[i]){
					// After the camera has been destroyed, Unity's overloaded == makes the stale
					// entries compare equal to null, so they are recreated on the next focus.
					if(fairy_Focus[i] == null){
						fairy_Focus[i] = BattleParticleManager.FairyFocus(i);
						fairy_Focus[i].transform.parent = particle_Camera.transform;
					}
				}
				else Destroy(fairy_Focus[i]);
			}


		}
		else{
			isFairyFocus = false;
			Destroy(particle_Camera);
		}
	}
	
	
	
	/// <summary>
	/// Every player action coroutine brackets its display between playerTurnStart and
	/// playerPhaseEnd. The phase end is what lets the controller continue.
	/// </summary>
	public virtual IEnumerator PlayerPass(){
		playerTurnStart();
		yield return StartCoroutine(Add_BattleGUIMessage(BattleString.GetString("pass") ,0));		
		playerPhaseEnd();
	}
	
	
	public virtual IEnumerator Player_Action_EscapeFail(){
		playerTurnStart();
		yield return StartCoroutine(escapeFail(0));
		playerPhaseEnd();
	}
	
	
	public virtual IEnumerator Player_Action_Atk_Miss(pMotion _motion){
		playerTurnStart();
		yield return  StartCoroutine(fairyCombine(_motion));
		yield return  StartCoroutine(playerAction_Atk(_motion.show ,false ,false));
		playerPhaseEnd();
	}
	
	/// <summary>
	/// Combine animation, then attack, then damage shown on the enemy (target 4), each awaited in
	/// that order.
	/// </summary>
	public virtual IEnumerator Player_Action_Atk_Hit(pMotion _motion ,bool _critical ,int _damage){
		playerTurnStart();	
		yield return  StartCoroutine(fairyCombine(_motion));
		yield return  StartCoroutine(playerAction_Atk(_motion.show ,true ,_critical));
		yield return  StartCoroutine(hpDamage(_damage ,4));
		playerPhaseEnd();
	}
	
	/// <summary>
	/// When the revert amount is 0 or less, only the combine plays. Otherwise the HP is added after
	/// its effect and before the green number appears.
	/// </summary>
	public virtual IEnumerator Player_Action_HpRevert(pMotion _motion ,int _hpRevet){
		playerTurnStart();
		yield return  StartCoroutine(fairyCombine(_motion));	
		if (_hpRevet > 0){
			yield return  StartCoroutine(HpRevertEffect(_hpRevet ,0 ,_motion.show));
			mBattleContorl.playerScript.SetPlayerHp_Add(_hpRevet);
			yield return StartCoroutine(Add_BattleGUIMessage_Green(_hpRevet.ToString() ,0));
		}
		playerPhaseEnd();
	}
	
	public virtual IEnumerator Player_Action_RemoveAnomaly(pMotion _motion){
		playerTurnStart();
		yield return StartCoroutine(fairyCombine(_motion));
		yield return StartCoroutine(playerAnomaly_Remove(_motion));
		
		playerPhaseEnd();
	}
	

	public virtual IEnumerator Player_Action_Atk_Up(pMotion _motion){
		playerTurnStart();
		yield return StartCoroutine(fairyCombine(_motion));
		yield return StartCoroutine(playerAtk_Up(_motion));
		
		playerPhaseEnd();
	}
	
	public virtual IEnumerator Player_Action_Def_Up(pMotion _motion){
		playerTurnStart();
		yield return StartCoroutine(fairyCombine(_motion));
		yield return StartCoroutine(playerDef_Up(_motion));
		
		playerPhaseEnd();
	}
	public virtual IEnumerator Player_Action_Critical_Up(pMotion _motion){
		playerTurnStart();
		yield return StartCoroutine(fairyCombine(_motion));
		yield return StartCoroutine(playerCri_Up(_motion));
		
		playerPhaseEnd();
	}
	
	
	public virtual IEnumerator Player_Action_AnomalyAtk_Miss(pMotion _motion){
		playerTurnStart();
		yield return StartCoroutine(fairyCombine(_motion));
		yield return StartCoroutine(playerAction_Atk(_motion.show ,false ,false));
		playerPhaseEnd();
	}
	
	
	public virtual IEnumerator Player_Action_AnomalyAtk_Stone(pMotion _motion){
		playerTurnStart();
		// The anomaly value is read from the motion before any animation plays.
		float _anomaly = _motion.actionEffect;			
		yield return StartCoroutine(fairyCombine(_motion));
		yield return StartCoroutine(playerAction_Atk(_motion.show ,true ,false));
		yield return StartCoroutine(playerAnomaly_Stone(_anomaly));	
		playerPhaseEnd();
	}
	
	
	public virtual IEnumerator Player_Action_AnomalyAtk_Poison(pMotion _motion){
		playerTurnStart();
		float _anomaly = _motion.actionEffect;
		float _percent = 0;
		
		// Picks the poison damage tier from the fairy combination, for example fire_Earth gives
		// e_PoisonDamage_M. Any combination not listed keeps a percent of 0.
		switch(_motion.combine_Type){
			case combine.fire_Fire:
			case combine.water_Water:
			case combine.earth_Earth:
				_percent = BattleVariables.e_PoisonDamage_S;
				break;
				
			case combine.fire_Earth:
			case combine.water_Wind:
			case combine.earth_Fire:
				_percent = BattleVariables.e_PoisonDamage_M;
				break;
				
			case combine.fire_Wind:
				_percent = BattleVariables.e_PoisonDamage_L;
				break;
		}

		yield return StartCoroutine(fairyCombine(_motion));
		yield return StartCoroutine(playerAction_Atk(_motion.show ,true ,false));	
		yield return StartCoroutine(playerAnomaly_Poison(_anomaly ,_percent));
		playerPhaseEnd();
	}
	
	
	public virtual IEnumerator Player_Action_AnomalyAtk_Blindness(pMotion _motion){
		playerTurnStart();
		float _anomaly = _motion.actionEffect;
		yield return StartCoroutine(fairyCombine(_motion));
		yield return StartCoroutine(playerAction_Atk(_motion.show ,true ,false));	
		yield return StartCoroutine(playerAnomaly_Blindness(_anomaly));
		playerPhaseEnd();
	}
	
	
	/// <summary>
	/// Shows the hit and its damage on the enemy only. No anomaly helper is called for this case.
	/// </summary>
	public virtual IEnumerator Player_Action_AnomalyAtk_Death(pMotion _motion ,int _damage){ 
		playerTurnStart();
		yield return StartCoroutine(fairyCombine(_motion));
		yield return StartCoroutine(playerAction_Atk(_motion.show ,true ,false));	
		yield return StartCoroutine(hpDamage(_damage ,4));
		playerPhaseEnd();
	}
	
	/// <summary>
	/// Empty hook run at the start of every player action. Subclasses may override it.
	/// </summary>
	public virtual void playerTurnStart(){
		
	}
	
	/// <summary>
	/// Show 3014 skips the hit or miss logic. It flashes the enemy, then waits frame by frame until
	/// the shake component returned by gui_Shake compares equal to null. This means the loop ends
	/// only once that component is destroyed.
	/// </summary>
	public virtual IEnumerator playerAction_Atk(int _show ,bool _hit ,bool _critical){
		yield return StartCoroutine(playerAttackEffect(_show ,_hit));
		if(_show == 3014){
			
			yield return StartCoroutine(flash(4));
			BattleGUI_ObjectShake _shockScript = gui_Shake(gui_Enemy ,9);
			while(_shockScript != null){
				yield return null;
			}
		}
		else if(_hit){
			yield return StartCoroutine(flash(4));
			yield return StartCoroutine(atk_Hit(_critical ,4));
		}
		else yield return StartCoroutine(atk_Miss(4));
	}
	
	/// <summary>
	/// Sets both the controller flag and pADFinish, so either one can be polled for the end of the
	/// player's display.
	/// </summary>
	public virtual void playerPhaseEnd(){
		mBattleContorl.SetBoolean("pAtkDisplayFinish" ,true);
		pADFinish = true;
	}


	
	
	/// <summary>
	/// The pass message is not awaited. A fixed wait of PlayTime_MessageUpwords plus 0.2 s covers
	/// it instead.
	/// </summary>
	public virtual IEnumerator EnemyPass(){
		enemyTurnStart();
		yield return new WaitForSeconds(0.25f);
		StartCoroutine(Add_BattleGUIMessage(BattleString.GetString("pass") ,4));	
		yield return new WaitForSeconds(PlayTime_MessageUpwords +0.2f);
		enemyPhaseEnd();
	}
	
	
	/// <summary>
	/// The enemy's pending HP revert and poison are shown first. CatchFairyCheck then decides
	/// whether the enemy fades out or is captured.
	/// </summary>
	public virtual IEnumerator EnemyAction_Death(int _hpRevet ,int _poisonDamage){
		yield return StartCoroutine(enemyAction_BeforeAtk(_hpRevet ,_poisonDamage));
		if(mBattleContorl.CatchFairyCheck() == false) yield return StartCoroutine(enemyDisappear());
		else yield return StartCoroutine(catchEnemyFairy());
		enemyPhaseEnd();
	}
	
	
	public virtual IEnumerator EnemyAction_Daze(int _hpRevet ,int _poisonDamage ,string _name){
		yield return StartCoroutine(enemyAction_BeforeAtk(_hpRevet ,_poisonDamage));
		yield return StartCoroutine(Add_BattleGUIMessage(_name ,4));
		enemyPhaseEnd();
	}
	
	
	/// <summary>
	/// When the cure succeeds, its message rises alongside the HP revert effect, and the enemy's HP
	/// changes only after that effect ends.
	/// </summary>
	public virtual IEnumerator EnemyAction_Cure(int _hpRevet ,int _poisonDamage ,bool _bool ,int _cure){
		yield return StartCoroutine(enemyAction_BeforeAtk(_hpRevet ,_poisonDamage));
		if(_bool){
			StartCoroutine(Add_BattleGUIMessage(BattleString.GetString("CureSuccess") ,4));	
			yield return StartCoroutine(HpRevertEffect(_cure ,4 ,0));
			
			mBattleContorl.enemyScript.Cure(_cure);
			enemyPhaseEnd();
		}
		else{
			yield return StartCoroutine(Add_BattleGUIMessage(BattleString.GetString("CureFail") ,4));	
			enemyPhaseEnd();
		}
	}
	
	
	public virtual IEnumerator EnemyAction_Escape(int _hpRevet ,int _poisonDamage  ,bool _bool){
		yield return StartCoroutine(enemyAction_BeforeAtk(_hpRevet ,_poisonDamage));
		if(_bool){		
			yield return StartCoroutine(enemyEscaped());
			enemyPhaseEnd();
		}
		else{
			yield return StartCoroutine(escapeFail(4));
			enemyPhaseEnd();
		}
	}
	
	
	/// <summary>
	/// The steal announcement always plays. The amount message and SetStealed_G happen only when
	/// the steal succeeds, otherwise a fail message follows.
	/// </summary>
	public virtual IEnumerator EnemyAction_Steal_G(int _hpRevet ,int _poisonDamage  ,bool _bool,int _G){
		yield return StartCoroutine(enemyAction_BeforeAtk(_hpRevet ,_poisonDamage));	
		yield return StartCoroutine(enemyMoveIn());

		yield return StartCoroutine(Add_BattleGUIMessage(BattleString.GetString("eSteal_G") ,4));
		if(_bool){
			yield return StartCoroutine(Add_BattleGUIMessage(_G.ToString() + " G" ,4));
			#region call score
			mBattleContorl.playerScript.SetStealed_G(_G);
			#endregion
		}
		else yield return StartCoroutine(Add_BattleGUIMessage(BattleString.GetString("eFail") ,4));
		
		enemyPhaseEnd();
	}
	
	
	public virtual IEnumerator EnemyAction_Atk_Miss(int _hpRevet ,int _poisonDamage ,int _show){
		yield return StartCoroutine(enemyAction_BeforeAtk(_hpRevet ,_poisonDamage));	
		yield return StartCoroutine(enemyAction_Atk(_show ,false ,false));
		enemyPhaseEnd();
	}
	
	
	/// <summary>
	/// _atkState holds [critical flag, bang flag, suck amount], where 1 means true. For example,
	/// {0,1,15} is a normal hit with a bang message that drains 15 HP back to the enemy.
	/// </summary>
	public virtual IEnumerator EnemyAction_Atk_Hit(int _hpRevet ,int _poisonDamage ,int _show
	                                                ,int[] _atkState ,int _damage ,float[] _anomaly){		
		yield return StartCoroutine(enemyAction_BeforeAtk(_hpRevet ,_poisonDamage));
		
		bool _critical = (_atkState[0] == 1)? true : false;
		bool _bang = (_atkState[1] == 1)? true : false;
		int _suck = _atkState[2];
		
		yield return StartCoroutine(enemyAction_Atk(_show ,true ,_critical));
		
		// The bang message appears on the player side (0) and is awaited before the damage.
		if(_bang) yield return StartCoroutine(Add_BattleGUIMessage(BattleString.GetString("eBang") ,0));	
		if(_suck > 0){
			// The suck message is not awaited, so it overlaps the damage display. The enemy's HP
			// is added only after its revert effect.
			StartCoroutine(Add_BattleGUIMessage(BattleString.GetString("eHpSuck") ,4));	
		}
		
		yield return StartCoroutine(hpDamage(_damage ,0));
		
		if(_suck > 0){
			yield return StartCoroutine(HpRevertEffect(_suck  ,4 ,0));
			mBattleContorl.enemyScript.SetEnemyHp_Add(_suck);
			yield return StartCoroutine(Add_BattleGUIMessage_Green(_suck.ToString() ,4));
		}
		
		yield return StartCoroutine(enemyAnomalyAtk(_anomaly));
		
		enemyPhaseEnd();
		
	}
	
	/// <summary>
	/// Like the single hit, but _atkState has a fourth entry holding the second hit's suck amount.
	/// Either suck value being positive shows the suck message.
	/// </summary>
	public virtual IEnumerator EnemyAction_Atk_2Hit(int _hpRevet ,int _poisonDamage ,int _show
	                                                 ,int[] _atkState ,int _damage ,int _damage2 ,float[] _anomaly){
		yield return StartCoroutine(enemyAction_BeforeAtk(_hpRevet ,_poisonDamage));
		
		bool _critical = (_atkState[0] == 1)? true : false;
		bool _bang = (_atkState[1] == 1)? true : false;
		int _suck = _atkState[2];
		int _suck2 = _atkState[3];

		yield return StartCoroutine(Add_BattleGUIMessage(BattleString.GetString("eDoubleAttack") ,4));
		
		yield return StartCoroutine(enemyAction_Atk_Twins(_show ,_critical));
		
		if(_bang) yield return StartCoroutine(Add_BattleGUIMessage(BattleString.GetString("eBang") ,0));	
		if(_suck > 0 || _suck2 > 0){
			StartCoroutine(Add_BattleGUIMessage(BattleString.GetString("eHpSuck") ,4));	
		}
		
		yield return StartCoroutine(hpDamage_Twins(_damage ,_damage2));
		
		yield return StartCoroutine(hpRevertEffect_Twins(_suck ,_suck2));
		
		yield return StartCoroutine(enemyAnomalyAtk(_anomaly));
		
		enemyPhaseEnd();
		
	}
	
	
	/// <summary>
	/// Unlike EnemyAction_Death, this skips the pre-attack revert and poison display and just
	/// pauses 0.5 s first.
	/// </summary>
	public virtual IEnumerator EnemyDeath(){
		enemyTurnStart();
		yield return new WaitForSeconds(0.5f);

		if(mBattleContorl.CatchFairyCheck() == false) yield return StartCoroutine(enemyDisappear());
		else yield return StartCoroutine(catchEnemyFairy());
		enemyPhaseEnd();
	}



	/// <summary>
	/// Codes not matched by the switch go straight to the phase end.
	/// </summary>
	public virtual IEnumerator EnemyAction_Xmas(int _hpRevet ,int _poisonDamage ,XmasType _code){
		yield return StartCoroutine(enemyAction_BeforeAtk(_hpRevet ,_poisonDamage));

		switch(_code){
		case XmasType.Xmas :
			yield return StartCoroutine(eXmas());
			break;
		case XmasType.MerryChristmas :
			yield return StartCoroutine(eMerryChristmas());
			break;
		case XmasType.JingleBells :
			yield return StartCoroutine(eJingleBells());
			break;
		}
		enemyPhaseEnd();
	}
//---------------------XMAS-----------------------------

#region eXmas
	public virtual IEnumerator eXmas(){
		// The greeting plays before the enemy moves in, and each is awaited in turn.
		yield return StartCoroutine(Add_BattleGUIMessage("聖誕快樂!" ,4));	
		yield return StartCoroutine(enemyMoveIn());
		
		bool[] _mpRevert = new bool[3]{false ,false ,false};
		
		// Particles are requested only for slots whose fairy ID is above 0.
		for (int i = 0 ; i < 3 ; i++){
			if (fairy_ID[i] > 0)
				_mpRevert[i] = true;
		}
		
		BattleParticleManager.EnemyXmas_Xmas(_mpRevert);
		
		yield return new WaitForSeconds(0.5f);
		yield return StartCoroutine(flash(0));

		// Adds the player's full maximum HP, truncated to an int, and sets fairy MP to zero.
		int _hpRevet = (int)mBattleContorl.playerScript.GetPlayer_HpMax();
		mBattleContorl.playerScript.SetPlayerHp_Add(_hpRevet);
		mBattleContorl.playerScript.setFairyMp_Zero();
		yield return StartCoroutine(Add_BattleGUIMessage_Green(_hpRevet.ToString() ,0));
	}
#endregion

#region eMerryChristmas
	/// <summary>
	/// Mirrors eXmas, but takes HP away from the player and fills fairy MP instead.
	/// </summary>
	public virtual IEnumerator eMerryChristmas(){
		yield return StartCoroutine(Add_BattleGUIMessage("Merry Christmas!" ,4));	
		yield return StartCoroutine(enemyMoveIn());
		
		bool[] _mpRevert = new bool[3]{false ,false ,false};
		
		for (int i = 0 ; i < 3 ; i++){
			if (fairy_ID[i] > 0)
				_mpRevert[i] = true;
		}
		
		BattleParticleManager.EnemyXmas_MerryChristmas(_mpRevert);
		
		yield return new WaitForSeconds(0.5f);
		yield return StartCoroutine(flash(0));

		// The deduction is 80 % of current HP, clamped to the range from 1 to max HP and then
		// truncated. For example, 100 HP deducts 80, 7 HP deducts 5 (from 5.6), and 1 HP deducts 1
		// (0.8 clamped up).
		int _hp = (int)Mathf.Clamp(mBattleContorl.playerScript.GetPlayer_Hp() * 0.8f ,1 ,mBattleContorl.playerScript.GetPlayer_HpMax());

		mBattleContorl.playerScript.SetPlayerHp_Deduct(_hp);
		mBattleContorl.playerScript.setFairyMp_Full();
		yield return StartCoroutine(Add_BattleGUIMessage(_hp.ToString() ,0 ,getTextColor("red")));
	}
#endregion
}
