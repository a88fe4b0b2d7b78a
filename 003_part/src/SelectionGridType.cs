/// <summary>
/// Grids the selection screen can show; fairy_1 to fairy_3 pick one companion slot each.
/// </summary>
public enum SelectionGridType{
	
	armor,
	ring,
	fairy,
	fairy_1,		//指定小夥伴 1 號
	fairy_2,		//指定小夥伴 2 號
	fairy_3,		//指定小夥伴 3 號
	props,
	props_fighting,	//戰鬥中的道具使用
	props_view			//道具瀏覽器
}
