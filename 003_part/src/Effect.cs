/// <summary>
/// Item effects by the item's effectType int, so each value is the PropsEffects number with the
/// same effect. The names come from another design: what they share with that number is where
/// the item works (props.effect, Unit_Generator.propsUse, the battle bag), which is what
/// Board_Prop enables by.
/// </summary>
public enum Effect{
	
	//在地圖與戰鬥都可用
	add_hp_fairy = 0,				// hpRecovery
	add_hp_all = 1,					// hpRecoveryPercent
	add_mp_fairy = 2,				// mpRecovery, one fairy
	strengthen_fairy = 3,			// mpRecoveryPercent, one fairy
	add_mp_all = 4,					// allMpRecovery
	strengthen_all = 5,				// allMpRecoveryPercent
	kill_monster = 11,				// angerRecovery
	change_land = 14,				// hpAbnormalRecovery
	//只在戰鬥可用
	remove_all_area_effect = 6,		// stoneRemove
	revive = 7,						// poisonRemove
	revive_full_hp = 8,				// blindnessRemove
	//只在地圖可用
	change_weather = 9,				// apRecovery
	//都不可用
	capture_monster = 10,			// turnEggs
	remove_all_debuff = 12,			// uprise, used by the battle's revive prompt
	shrink = 13						// material
}
