/// <summary>
/// Map grid events by the stage's event int (Map.events). Only fights reach fightingEnd: 2, 3,
/// 4 and 14 end by reopening the map, 12 and 13 by their dialog. The other names sit on the
/// map's other events.
/// </summary>
public enum eventType{
	
	NPC = 0,			//無事件
	CHEST = 1,			//金錢
	KNIGHT = 2,			//一般戰鬥
	FAIRY = 3,			//精靈戰鬥
	WIZARD = 4,			//頭目戰鬥
	TREE = 5,			//回復AP
	ITEM = 6,			//道具
	MISSION = 7,		//經驗
	PLOT = 8,			//對話
	PLANT = 9,			//回復HP
	NPC1 = 10,			//回復MP
	FIGHT = 12,			//對話後戰鬥
	CYCLE_FIGHT = 13,	//循環對話戰鬥
	MAGICIAN = 14		//進階戰鬥
}
