/// <summary>
/// Displayed values; members count from zero, so insertions renumber everything below.
/// </summary>
public enum showValueKind{
	
	hp,//死了顯示0或當前血量。
	hpMax,
	lv,
	exp,
	nextLvExp,
	ap,
	apMax,
	fairy_1_mp,
	fairy_1_mpMax,
	fairy_1_name,
	fairy_2_mp,
	fairy_2_mpMax,
	fairy_2_name,
	fairy_3_mp,
	fairy_3_mpMax,
	fairy_3_name,
	/// <summary>
	/// delimiter splits the members above from the later ones, so moving it changes which values
	/// fall on each side.
	/// </summary>
	delimiter,	
	hp_full,				// 玩家目前的血量　保證區
	def_full,				// 玩家目前的防禦力　保證區
	exp_full,				// 玩家目前的經驗值　保證區
	gold_full,			// 金錢　保證區
	credit_full,			// 信用點 保證區
	ap_full,				// AP 保證區
	cost_full,			// COST 保證區
	fairy_1_lv,
	fairy_2_lv,
	fairy_3_lv,
	player_name,			// 玩家的姓名
	player_anger,			// 玩家的怒氣
	player_armor,			// 玩家頭上戴的
	player_ring,			// 玩家手上戴的
	adventure_nextPath_1_name,	// 冒險岔路 1號的名稱
	adventure_nextPath_2_name,	// 冒險岔路 2號的名稱
	adventure_nextPath_3_name,	// 冒險岔路 3號的名稱
	fairy_1_mp_full,		// 小夥伴 1號的 MP 保證區
	fairy_2_mp_full,		// 小夥伴 2號的 MP 保證區
	fairy_3_mp_full,		// 小夥伴 3號的 MP 保證區
	exp_countdown,
	atk_full,				// 玩家目前的攻擊力 保證區
	crit_full,			// 玩家目前的爆擊率 保證區
	friendCode			//玩家的密碼
}
