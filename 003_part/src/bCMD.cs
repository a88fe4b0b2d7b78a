/// <summary>
/// Battle commands as BattleTouchControl builds them: the three fairy buttons are bits 1, 2 and
/// 4 and combine, escape is 8, pass 16 and the bag 32. BattleController switches on them as a
/// byte and BattleAttack_Player.PAction reads 8 and 16.
/// </summary>
public static class bCMD{
	
	public const byte fairy1 = 1;
	public const byte fairy2 = 2;
	public const byte fairy1_2 = 3;
	public const byte fairy3 = 4;
	public const byte fairy3_1 = 5;
	public const byte fairy2_3 = 6;
	public const byte fairy123 = 7;
	public const byte escape = 8;
	public const byte attack = 16;	// pass
	public const byte bag = 32;
}
