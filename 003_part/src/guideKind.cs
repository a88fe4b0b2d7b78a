/// <summary>
/// Eight values numbered 0 to 7; with no none member, a default guideKind is hp.
/// </summary>
public enum guideKind{
	hp,
	exp,
	ap,
	fairy_1_mp,
	fairy_2_mp,
	fairy_3_mp,
	time,
	player_skill,
}
