/// <summary>
/// Two values: none is 0 and the default, and forward is 1.
/// </summary>
public enum TutorialButtonType{
	
	none,
	forward
}
