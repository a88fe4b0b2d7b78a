/// <summary>
/// Two values: none is 0 and the default, and arrowButton is 1.
/// </summary>
public enum ShortcutsButtonType{

	none,
	arrowButton
}
