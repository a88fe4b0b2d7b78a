/// <summary>
/// Zones start at 1, so zero is not a zone; RabbitTown is 13 and Scheduled_14 to Scheduled_25 take
/// 14 to 25.
/// </summary>
public enum ZoneKind{
	
	NoviceGrassland = 1,//菜鳥草原
	KristanPlain,		//克利斯湯平原
	LaiBaifuWet,		//萊貝弗濕地
	JaniSerfausLos,		//加尼瑟法斯洛斯高地
	RephaimValley,		//雷法伊姆谷
	FFComicMarket,		//FF漫市
	OtterCave,			//水獺洞穴
	LesaDeForest,		//雷鎖森林
	HaWeiyaKingCity,	//哈威亞王都
	DeBeersMountains,	//迪比耳斯山
	DiboRatanCatacombs,	//迪波拉坦地下墓室
	AncientTemple,		//古代神殿
	RabbitTown,			//兔子小鎮
	Scheduled_14,
	Scheduled_15,
	Scheduled_16,
	Scheduled_17,
	Scheduled_18,
	Scheduled_19,
	Scheduled_20,
	Scheduled_21,
	Scheduled_22,
	Scheduled_23,
	Scheduled_24,
	Scheduled_25,
	/// <summary>
	/// SP_Show is pinned at 99, away from the numbered zones.
	/// </summary>
	SP_Show = 99		//試玩版專用
}
