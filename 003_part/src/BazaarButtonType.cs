/// <summary>
/// Bazaar buttons; addCount is zero and is the default.
/// </summary>
public enum BazaarButtonType{
	
	addCount,			//數量加一
	subCount,			//數量減一
	checkout,			//結帳
	leave,				//離開
	openInformation,	//打開物品資訊
	closeInformation	//關閉物品資訊
}
