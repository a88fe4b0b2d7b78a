/// <summary>
/// Town dialog kinds; info is zero and is the default.
/// </summary>
public enum TownDialogType{
	
	info,		//說明
	bazaar,		//總帳
	system,		//系統
	library,	//圖鑑
}
