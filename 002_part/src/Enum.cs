using System;

/// <summary>
/// Explicit values are kept because these enums are [Serializable]; renumbering or reordering a
/// member changes the meaning of any stored value.
/// </summary>
[Serializable]
public enum guiTable
{
	none = 0,
	plane_GUI = 1,
	plane_NPC = 2,
	plane_Player = 3,
	plane_FairyEffecy = 4,
	plane_FairyCombo = 5,
	plane_BattleFinish = 6,
	diaLog_GUI = 7,
	pShop_GUI = 8,
	pBook_GUI = 9,
	Tutorial = 10,
	plane_Enemy = 11,
	plane_EnemyBoss = 12,
	plane_eFairy = 13,
	plane_eFairyMature = 14,
	item_Armor = 15,
	item_Ring = 16,
	item_Props = 17,
	/// <summary>
	/// The callers' other names for the same tables, read from the ids they ask for
	/// (galvorixTextureData lists each table's ids).
	/// </summary>
	PShopGUI = pShop_GUI,
	pictorialBook = pBook_GUI,
	Book = pBook_GUI,
	dialog = diaLog_GUI,
	NoTable = plane_GUI,				// battle HUD: hp 1-3, skill 5-8, buttons 11-13, enemy 30-35, weak 47
	Center = plane_GUI,					// 97 board, 98 eye-catch (the decompiled copy passes 1)
	Dummy = plane_GUI,					// 97
	Common = plane_GUI,					// buff icons 41-46
	Battle_BG = plane_GUI,				// 90 message board, 91/92 buttons, 93 gray
	useItem = plane_GUI,				// the same 90-93
	BattleFinish = plane_BattleFinish,
	ExportTalk_HitCutin = plane_BattleFinish,	// 13/14 fairy captured
	Battle_Button = Tutorial,			// tutorial pages 0, 1
	Battle_Tutorial = Tutorial,
	FairyHalo = plane_FairyEffecy,
	Battle_ExportImage = plane_FairyEffecy,
	Light = plane_FairyEffecy,			// fairy backlight 0/1, combo lines 20/21
	PlayerAvatar = plane_Player,		// 1/2 and 101/102
	Face_Texture = plane_Player,		// 0 and 100
	GUI_card = plane_FairyCombo,		// 0 bar, 2001.. names (the decompiled copy passes 5)
	BattleFun = plane_FairyCombo,
	Enemy_Standard = plane_Enemy,
	monsterBook = plane_Enemy,
	Boss = plane_EnemyBoss,
	bossBook = plane_EnemyBoss,
	Fairy = plane_eFairy,
	fairyBook = plane_eFairy,
	FairyRelease = plane_eFairy,
	Fairy_Backup = plane_eFairyMature,
}

[Serializable]
public enum finishType
{
	none = 0,
	Win = 1,
	Lose = 2,
	Escape = 3,
	/// <summary>
	/// BattleGUI_Controller's names for the same results.
	/// </summary>
	battleWin = Win,
	battleLost = Lose,
	escape = Escape,
}

[Serializable]
public enum battleStep
{
	none = 0,
	initial = 1,
	loadingData = 2,
	boutStart = 3,
	revert = 4,
	playerStateCheck = 5,
	playerCommand = 6,
	playerAttack = 7,
	enemyAttack = 8,
	ballteFinish = 9,
	playerMenu = 10,
	item = 11,
	waitForMessage = 12,
	checkResurrect = 13,
	tutorials = 14,
	waitIO = 15,
	addExp = 16,
	escape = 17,
	/// <summary>
	/// The names BattleController sets and the touch and GUI scripts test. waitIO, addExp and
	/// escape are never set; they have values of their own because BattleController switches on
	/// waitIO and addExp beside the others.
	/// </summary>
	executeData = loadingData,
	nextBout = boutStart,
	checkResult = playerStateCheck,
	waitCommand = playerCommand,
	DeathCheck = playerCommand,			// BattleTouchControl takes the command touches in it
	p_attack = playerAttack,
	e_attack = enemyAttack,
	finish = ballteFinish,
	finish_display = ballteFinish,
	tutorial_item = item,				// set while the bag is open
	actionWait = waitForMessage,
	askResurrect = checkResurrect,
	Resurrect = checkResurrect,			// BattleTouchControl takes the yes/no touches in it
	tutorial = tutorials,
	player = tutorials,					// the GUI ends the tutorial page on a tap in it
}

[Serializable]
public enum skillType
{
	none = 0,
	normalAtk = 1,
	HpSuck = 2,
	DoubleAttack = 3,
	Bang = 4,
	RevengeAtk = 5,
	/// <summary>
	/// Values jump in groups (1-5, 10-14, 20-24, 30-35), and 23 is unused; a new skill should take
	/// a free number, not shift existing ones.
	/// </summary>
	HpRevert = 10,
	RemoveAnomaly = 11,
	Atk_Up = 12,
	Def_Up = 13,
	Critical_Up = 14,
	Stone = 20,
	Poison = 21,
	Blindness = 22,
	Death = 24,
	Escape = 30,
	Cure = 31,
	Daze0 = 32,
	Daze1 = 33,
	Daze2 = 34,
	Steal_G = 35,
	/// <summary>
	/// The battle scripts' names for the same skills; the enemy's skill is found by comparing the
	/// table's effectType with the value, so each name must land on the table's number.
	/// </summary>
	Attack = normalAtk,
	Absorb = HpSuck,					// damage times effect comes back as HP
	Cure_Hp = HpSuck,
	PowerAttack = Bang,					// damage times effect
	Cure_Value = HpRevert,				// the enemy's HP regeneration, a share of max HP
	AtkUp = Atk_Up,
	DefUp = Def_Up,
	Defense = Def_Up,					// the enemy's defense times effect
	CriticalUp = Critical_Up,
	AnomalyStone = Stone,
	AnomalyPoison = Poison,
	AnomalyBlindness = Blindness,
	AnomalyDeath = Death,
	Cure_MP = Cure,						// the enemy's heal; mpCost counts the uses left
	Daze3 = Daze0,						// the enemy tries Daze1, Daze2, Daze3: the three daze skills
	StealGold = Steal_G,
	Thief = Steal_G,					// mpCost counts the steals left
}

[Serializable]
public enum guiLayer
{
	none = 0,
	RQLayer01 = 1,
	RQLayer02 = 2,
	RQLayer03 = 3,
	RQLayer04 = 4,
	RQLayer05 = 5,
	RQLayer06 = 6,
	RQLayer07 = 7,
	RQLayer08 = 8,
	RQLayer09 = 9,
	RQLayer10 = 10,
	RQLayer11 = 11,
	RQLayer12 = 12,
	RQLayer13 = 13,
	RQLayer14 = 14,
	RQLayer15 = 15,
	RQLayer16 = 16,
	RQLayer17 = 17,
	RQLayer18 = 18,
	RQLayer19 = 19,
	RQLayer20 = 20,
	RQLayer21 = 21,
	RQLayer22 = 22,
	RQLayer23 = 23,
	RQLayer24 = 24,
	RQLayer25 = 25,
	RQLayer26 = 26,
	RQLayer27 = 27,
	RQLayer28 = 28,
	RQLayer29 = 29,
	RQLayer30 = 30,
	RQLayer31 = 31,
	RQLayer32 = 32,
	RQLayer33 = 33,
	RQLayer34 = 34,
	RQLayer35 = 35,
	RQLayer36 = 36,
	RQLayer37 = 37,
	RQLayer38 = 38,
	RQLayer39 = 39,
	RQLayer40 = 40,
	/// <summary>
	/// other follows the forty numbered layers; adding a layer means renumbering it away from 41.
	/// </summary>
	other = 41,
	/// <summary>
	/// The battle GUI's names: the number after the underscore is the layer. UI_1 to UI_4 count
	/// down from the front where the other copy of the same screens uses gui_GUI5 to gui_GUI2.
	/// </summary>
	UserGUI1_0 = none,
	BackGround2_2 = RQLayer02,
	gui_GUI2 = RQLayer02,
	gui_GUI3 = RQLayer03,
	gui_GUI4 = RQLayer04,
	gui_GUI5 = RQLayer05,
	gui_GUI6 = RQLayer06,
	gui_GUI7 = RQLayer07,
	gui_GUI8 = RQLayer08,
	UI_4 = RQLayer02,
	UI_3 = RQLayer03,
	UI_2 = RQLayer04,
	UI_1 = RQLayer05,
	UserGUI1_5 = RQLayer05,
	UserGUI3_15 = RQLayer15,
	Player = RQLayer18,					// the resurrect gray plane; the decompiled copy passes 18
	fairyfocus = RQLayer18,				// the same gray plane behind the focused fairies
	UserGUI4_19 = RQLayer19,
	UserGUI4_20 = RQLayer20,
	UserGUI4_21 = RQLayer21,
	BackGround3_24 = RQLayer24,
	UserGUI2_25 = RQLayer25,
	UserGUI2_26 = RQLayer26,
	UserGUI2_27 = RQLayer27,
	UserGUI2_28 = RQLayer28,
	UserGUI2_29 = RQLayer29,
	UserGUI5_31 = RQLayer31,
	UserGUI3_33 = RQLayer33,
	MessageText = RQLayer34,			// the combo bar, between the fairies (33) and the combo name (35)
	UserGUI8_35 = RQLayer35,
	FGimage = RQLayer40,				// the eye-catch that sweeps over the whole GUI
}

[Serializable]
public enum buttonCMD
{
	/// <summary>
	/// buttonCMD starts at bag = 0 and has no none member, so a default value reads as bag.
	/// </summary>
	bag = 0,
	escape = 1,
	pass = 2,
	cantEsc = 3,
	confirm = 4,
	cancel = 5,
	/// <summary>
	/// The battle GUI's and BattleController's names for the same buttons.
	/// </summary>
	wait = pass,
	attack = pass,
	escape_off = cantEsc,
	escape_disable = cantEsc,
	yes = confirm,
	no = cancel,
}

[Serializable]
public enum elements
{
	none = 0,
	fire = 1,
	water = 2,
	earth = 3,
	wind = 4,
	light = 5,
	dark = 6,
	/// <summary>
	/// Other spellings; Fairy_Light's colours match the battle halo colours of 2, 4, 5 and 6.
	/// </summary>
	E_None = none,
	None = none,
	NONE = none,
	t = none,
	Fire = fire,
	aqua = water,
	leaf = wind,
	thunder = light,
	liht = dark,
}

[Serializable]
public enum combine
{
	none = 0,
	single_0 = 1,
	single_1 = 2,
	single_2 = 3,
	twins_01 = 4,
	twins_12 = 5,
	twins_20 = 6,
	triplets = 7,
	/// <summary>
	/// The other vocabularies for the same seven attacks: fairy A, B, C, then AB, BC, CA (fairy 3
	/// with fairy 1), then all three. The cut-in code pairs the twins with commands 3, 6 and 5.
	/// </summary>
	A = single_0,
	B = single_1,
	C = single_2,
	AB = twins_01,
	BC = twins_12,
	AC = twins_20,
	ABC = triplets,
	TraHit = single_0,
	Assault = single_1,
	TraHit_a = single_2,
	Combine_TwinsH = twins_01,
	Combine_TwinsR = twins_12,
	Combine_TwinsL = twins_20,
	Combine_Three = triplets,
	Single_1 = single_0,
	Single_2 = single_1,
	Single_3 = single_2,
	Double_1 = twins_01,
	Double_2 = twins_12,
	Double_3 = twins_20,
	Triple = triplets,
	Lightning = single_0,
	Iron = single_1,
	Fire = single_2,
	Lightning_Iron = twins_01,
	Iron_Fire = twins_12,
	Lightning_Fire = twins_20,
	Lightning_Iron_Fire = triplets,
	fire_Fire = single_0,				// the poison tiers: singles S, twins M, three L
	water_Water = single_1,
	earth_Earth = single_2,
	fire_Earth = twins_01,
	water_Wind = twins_12,
	earth_Fire = twins_20,
	fire_Wind = triplets,
}

[Serializable]
public enum PropsEffects
{
	/// <summary>
	/// PropsEffects starts at 0 with hpRecovery, so an unset effect value means hp recovery.
	/// </summary>
	hpRecovery = 0,
	hpRecoveryPercent = 1,
	mpRecovery = 2,
	mpRecoveryPercent = 3,
	allMpRecovery = 4,
	allMpRecoveryPercent = 5,
	stoneRemove = 6,
	poisonRemove = 7,
	blindnessRemove = 8,
	apRecovery = 9,
	turnEggs = 10,
	angerRecovery = 11,
	uprise = 12,
	material = 13,
	hpAbnormalRecovery = 14,
}

[Serializable]
public enum EquipmentType
{
	/// <summary>
	/// An unset EquipmentType reads as armor, since armor is 0.
	/// </summary>
	armor = 0,
	ring = 1,
	Armor = armor,
	Ring = ring,
}

[Serializable]
public enum Sex
{
	/// <summary>
	/// Sex has no none member and male is 1, so a field left at the default value 0 reads as
	/// female. The server's sex int is cast straight to Sex (Loading) and sent back as (int)sex,
	/// and the battle GUI draws the girl pictures for 0 and the boy pictures for any other value.
	/// </summary>
	male = 1,
	female = 0,
	Male = male,
	MALE = male,
	boy = male,
	Female = female,
	FEMALE = female,
	girl = female,
}

[Serializable]
public enum MailType
{
	none = 0,
	mail = 1,
	prop = 2,
	ring = 3,
	armor = 4,
	fairy = 5,
	megaP = 6,
	mailOverTime = 7,
	/// <summary>
	/// Mail_Detail's and Mail_Filter's names (by attachment), Mail_Unit's (by icon) and
	/// Mail_Generator's book (a fairy mail also fills the picture book).
	/// </summary>
	mailNone = none,
	mailSystem = mail,
	mailProp = prop,
	mailRing = ring,
	mailArmor = armor,
	mailFairy = fairy,
	Notice = none,
	System = mail,
	Bazaar = prop,
	Hunt = armor,
	Lottery = megaP,					// Map sends the Mega-P serial as this mail
	Fairy = fairy,
	book = fairy,
}

[Serializable]
public enum stateType
{
	town_main = 0,
	town_characterInfo = 1,
	town_characterInfo_Equipment = 2,
	town_characterInfo_Equipment_Options = 3,
	town_mailBox = 4,
	town_mailBox_detail = 5,
	town_mailBox_selection = 6,
	town_dialog = 7,
	worldMap = 8,
	town_system = 9,
	town_bazaar = 10,
	town_bazaar_detail = 11,
	loading = 12,
	town_turnEgg_chosePage = 13,
	town_turnEgg_generalPage = 14,
	town_turnEgg_chargePage = 15,
	town_turnEgg_performance = 16,
	town_turnEgg_hatcher = 17,
	transition = 18,
	tutorial = 19,
	request = 20,
	networkUpdate = 21,
	adventure = 22,
	town_task = 23,
	town_task_detail = 24,
	town_task_options = 25,
	show_time = 26,
	tutorial_map = 27,
	tutorial_TP1 = 28,
	tutorial_TP2 = 29,
	OP = 30,
	shortcuts = 31,
	/// <summary>
	/// none is the last of the first group, not 0, so a default stateType is town_main. Values
	/// from 33 on are states that only the callers' names have.
	/// </summary>
	none = 32,
	filter = 33,						// the mail filter window
	showMessage = 34,					// a message window over the screen
	nonGui = 35,						// the map's forward and backpack buttons stay off
	mapEncountBoss = 36,				// the tutorial map's forward button stays off
	暫停 = 37,							// the platinum shop holds every button
	/// <summary>
	/// The callers' names for the states above: a state set under one name is tested under
	/// another, so each name has the value of the state it means.
	/// </summary>
	town = town_main,
	Town = town_main,
	townUI = town_main,
	systemoption_close = town_main,		// the town dialogs' buttons; TownDialog sets Town
	dialog = town_main,					// the dialogs' back button, in the same state
	background = town_main,
	view = town_main,					// after an item is used from the town backpack
	ViewData_LObtion_Up = town_main,
	character = town_characterInfo,
	equD = town_characterInfo,
	playerInfo = town_characterInfo,
	inEquipment = town_characterInfo_Equipment,
	equipment = town_characterInfo_Equipment,
	Unit_Up = town_characterInfo_Equipment,
	mainview = town_characterInfo_Equipment,
	boardSkill = town_characterInfo_Equipment,
	ui_Equipment = town_characterInfo_Equipment,
	board = town_characterInfo_Equipment_Options,
	boardView = town_characterInfo_Equipment_Options,
	sortview = town_characterInfo_Equipment_Options,
	BoardPropUsed_Check = town_characterInfo_Equipment_Options,
	mail = town_mailBox,
	mailBox = town_mailBox,
	Combat = town_mailBox,				// the mail list takes clicks in it
	detail = town_mailBox_detail,
	MailGet = town_mailBox_detail,
	selected = town_mailBox_selection,
	mailFilter = filter,
	Message = showMessage,
	WORLD_MAP = worldMap,
	SHOW_TIME = show_time,
	systemOption = town_system,
	inquiry = town_system,				// news and staff boards
	bazaarBuy = town_bazaar,
	inBazaar = town_bazaar,
	sbazaarOn = town_bazaar,
	bazaarItemInformationOn = town_bazaar_detail,
	LoadScene = loading,
	eggList = town_turnEgg_chosePage,
	turnEggChose = town_turnEgg_chosePage,
	turnEggGeneral = town_turnEgg_generalPage,
	turnEggCharge = town_turnEgg_chargePage,
	normal = town_turnEgg_performance,
	turnEggOpen = town_turnEgg_hatcher,
	LOCKED = transition,				// while the main UI panels slide in
	disable = request,
	newList = networkUpdate,
	resetFairyState = networkUpdate,
	resetRingState = networkUpdate,
	resetArmorState = networkUpdate,
	StatusUp = networkUpdate,			// the map's backpack waits for the update to end
	Map = adventure,
	MAP = adventure,
	map = adventure,
	taskUI = town_task,
	Task = town_task,
	Board = town_task,
	TaskDetail = town_task_detail,
	TutorialMap = tutorial_map,
	mapEvent = tutorial_map,
}

[Serializable]
public enum buff
{
	/// <summary>
	/// buff lists only the status effects and stat boosts that also appear in skillType, with
	/// different numbers; convert by name, not by casting the value.
	/// </summary>
	none = 0,
	stone = 1,
	poison = 2,
	blindness = 3,
	atk_Up = 4,
	def_Up = 5,
	critical_Up = 6,
	/// <summary>
	/// The battle GUI's names; an enemy ailment has the player ailment's value, since
	/// BattleGUI_BuffManager switches on the pBuff_ names for both sides.
	/// </summary>
	pBuff_Stone = stone,
	eBuff_Stone = stone,
	Stone = stone,
	Anomaly_Stone = stone,
	Enemy_Stone = stone,
	pBuff_Poison = poison,
	eBuff_Poison = poison,
	Poison = poison,
	Anomaly_Poison = poison,
	pBuff_Blindness = blindness,
	eBuff_Blindness = blindness,
	Blindness = blindness,
	Anomaly_Blind = blindness,
	pBuff_AtkUp = atk_Up,
	Atk_Up = atk_Up,
	Player_AtkUpBuff = atk_Up,
	pBuff_DefUp = def_Up,
	Def_Up = def_Up,
	Player_DefUpBuff = def_Up,
	pBuff_CriticalUp = critical_Up,
	Cri_Up = critical_Up,
	Player_CriUpBuff = critical_Up,
}
