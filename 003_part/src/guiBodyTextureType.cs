/// <summary>
/// Buff icon ids in galvorixTextureData's GUI table (41 to 45); the table has no 46, so the
/// critical-up icon loads nothing.
/// </summary>
public enum guiBodyTextureType{
	
	gui_pBuff_Stone = 41,
	gui_pBuff_Poison = 42,
	gui_pBuff_Blindness = 43,
	gui_pBuff_AtkUp = 44,
	gui_pBuff_DefUp = 45,
	gui_pBuff_CriticalUp = 46
}
