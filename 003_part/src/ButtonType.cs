/// <summary>
/// ButtonFunction's actions; cancelEquipment is zero and is the default.
/// </summary>
public enum ButtonType{
	
	//裝備
	cancelEquipment,
	/// <summary>
	/// Values take implicit numbers in declaration order (checkEquipment is 1, worldMapToTown is
	/// 7), so inserting or reordering entries shifts every later number and changes any value
	/// stored as a number.
	/// </summary>
	checkEquipment,
	armorEquipment,
	ringEquipment,
	fairy_1_Equipment,
	fairy_2_Equipment,
	fairy_3_Equipment,
	//世界地圖與冒險地圖
	worldMapToTown,
	zoneToTown,
	openBackpack,
	forward,
	arrow_left,
	arrow_forward,
	arrow_right,
	selectZoneToWorldMap,
	zoneIntroduction_adventure,
	zoneIntroduction_cancel,
	//道具與資訊板
	propsCheckUse,
	propsCancel,
	characterInfo_Skill,
	information_Equipment,
	open_fairy_comboSkill,
	close_fairy_comboSkill,
	removeEquipment,
	open_sort_fairy,
	open_sort_eq,
	open_sort_props,
	information_confirm,
	check_sort_fairy,
	check_sort_eq,
	check_sort_props,
	//郵箱
	mailBox_backTown,
	open_mailBox_filter,
	close_mailBox_detail,
	mailBox_get,
	mailBox_delete,
	check_mailBox_filter,
	/// <summary>
	/// Last value, numbered 37; entries added after it leave the earlier numbers unchanged.
	/// </summary>
	mailBox_warming
}
