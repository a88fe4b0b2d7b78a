/// <summary>
/// Seven values numbered 0 to 6; there is no none member, so a default SliderType is plane.
/// </summary>
public enum SliderType{

	plane,
	vertical,
	horizontal,
	upToDown,
	downToUp,
	verticalSynchronous,
	horizontalSynchronous
	
}
