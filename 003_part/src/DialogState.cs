/// <summary>
/// DialogManager steps; none is zero, before the script is loaded. wait holds Update while a
/// step's coroutine runs.
/// </summary>
public enum DialogState{
	
	none,
	load_UI,
	show,
	waitClick,
	checkNext,
	wait,
	dialogFin
}
