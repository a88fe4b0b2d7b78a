/// <summary>
/// Battle music clips; normal is zero and is the default.
/// </summary>
public enum BattleBGMClip{
	
	normal,
	boss,
	fairy,
	battleWin
}
