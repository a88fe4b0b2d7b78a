/// <summary>
/// Object layers the battle cameras draw; GUI is the layer of the battle HUD (22), which the
/// other battle GUI planes pass as a number.
/// </summary>
public enum unitLayer{
	
	GUI = 22
}
