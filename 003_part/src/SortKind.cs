/// <summary>
/// Explicitly numbered 1 to 12: odd values sort descending and even values ascending; default 0
/// matches no member.
/// </summary>
public enum SortKind{
	levelDes = 1,
	levelAsc = 2,
	attributeDes = 3,
	attributeAsc = 4,
	costDes = 5,
	costAsc = 6,
	rareDes = 7,
	rareAsc = 8,
	orderDes = 9,
	orderAsc = 10,
	countDes = 11, 	// 數量 遞減
	countAsc = 12	// 數量 遞增
}
