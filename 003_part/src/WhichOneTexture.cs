/// <summary>
/// Textures by index; nowLoadingIcon is zero and is the default.
/// </summary>
public enum WhichOneTexture{
	nowLoadingIcon,				//loading的關圖鑑
	nowLoadingText,				//loading的文字
	adventure_pathSelected_arrow,//岔路的方向箭頭
	adventure_forward_arrow,		//前往下個岔路的指示
	roadMap_pass,				//關卡已通過
	roadMap_noPass,				//關卡未通過
	character_head_icon				//boss 大頭shot
}
