/// <summary>
/// Here none sits mid-list, so its value is not zero; the zero default is bazaarBuy.
/// </summary>
public enum TownDialogButtonType{
	
	bazaarBuy,		//購買
	bazaarSell,		//販賣
	strengthenEquip,//強化裝備
	strengthenFairy,//強化寵物
	turnEggs,		//翻蛋
	back,			//返回
	backpackView,	//背包瀏覽器
	personal,		//玩家資訊
	mailbox,		//郵箱
	questionReport,	//回報問題
	systemNews,		//系統公告
	systemStaff,	//開發人員
	closeSystemOption,	//雜項
	cancel,
	purchaseCash,
	none,
	booksBoss,		//boss book
	booksFairy,		//小夥伴 book
	booksMonster,	//monster book
	booksBack,
	boxBuy,			//購買夥伴框
	weakRemove,	//解除虛弱化
	quitGame,
	gameSetting,	//調整遊戲設定
	closeGameSetting	//關閉遊戲設定
}
