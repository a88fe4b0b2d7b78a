/// <summary>
/// Hatcher buttons; purchaseCoin is pinned at 10, so members added before it must keep
/// chargeHatcher at 9.
/// </summary>
public enum TownHatcherButtonType{
	
	backTown = 0,		//回到市集
	
	choseEgg,			//選擇蛋類
	purchaseEgg,		//購買蛋
	generalBackChose,	//背景的一般選擇鈕
	chargeBackChose,	//背景的儲值選擇鈕
	
	goldenHatcher,				//黃金孵蛋
	advancedGoldenHatcher,		//高級黃金孵蛋
	sliverHatcher,				//白銀孵蛋
	advancedSliveHatcher,		//高級白銀孵蛋
	chargeHatcher	,			//儲值孵蛋
	
	purchaseCoin = 10,			//購買玻麗
	
	confirm						//"購買/轉蛋"按鈕
}
