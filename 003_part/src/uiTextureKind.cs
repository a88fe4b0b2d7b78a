/// <summary>
/// Textures by index; slot 1 to 3 entries run in matching order within each group.
/// </summary>
public enum uiTextureKind{
	eqFairy_1_attribute,	// 玩家編輯畫面 1號小夥伴的屬性圖示
	eqFairy_2_attribute,	// 玩家編輯畫面 2號小夥伴的屬性圖示
	eqFairy_3_attribute,	// 玩家編輯畫面 3號小夥伴的屬性圖示
	eqFairy_1_avatar,		// 玩家編輯畫面 1號小夥伴
	eqFairy_2_avatar,		// 玩家編輯畫面 2號小夥伴
	eqFairy_3_avatar,		// 玩家編輯畫面 3號小夥伴
	adventure_path_1_background,	// 冒險的岔路背景 1人Q版冒險
	adventure_path_2_background,	// 冒險的岔路背景 2人Q版冒險
	adventure_path_3_background,	// 冒險的岔路背景 3人Q版冒險
	adventure_path_1_terrain,	// 冒險的岔路地形 1小隊ＣＧ
	adventure_path_2_terrain,	// 冒險的岔路地形 2小隊ＣＧ
	adventure_path_3_terrain	// 冒險的岔路地形 3小隊ＣＧ
}
