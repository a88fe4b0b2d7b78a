/// <summary>
/// Encounter warning effects; warning_alpha is zero and is the default.
/// </summary>
public enum encounterType{
	
	warning_alpha,		//變色警訊
	warning_forward,	//往前進的紅箭頭
	warning_reverse		//相反的紅箭頭
}
