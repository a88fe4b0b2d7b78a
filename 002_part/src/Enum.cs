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
}

[Serializable]
public enum finishType
{
	none = 0,
	Win = 1,
	Lose = 2,
	Escape = 3,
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
}

[Serializable]
public enum skillType
{
	none = 0,
	normalAtk = 1,
	HpSuck = 2,
	DoubleAttack = 3,
	Bang = 4,
	/// <summary>
	/// Values jump in groups (1-4, 10-14, 20-24, 30-35), and 23 is unused; a new skill should take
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
}

[Serializable]
public enum Sex
{
	/// <summary>
	/// Sex has no none member and male is 1, so a field left at the default value 0 reads as
	/// female.
	/// </summary>
	male = 1,
	female = 0,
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
	/// none is the last value here, not 0, so a default stateType is town_main.
	/// </summary>
	none = 32,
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
}
