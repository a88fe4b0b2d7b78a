/// <summary>
/// Four values numbered 0 to 3, with none as the zero default.
/// </summary>
public enum XmasType{	
	none,
	Xmas,
	MerryChristmas,
	JingleBells
}
