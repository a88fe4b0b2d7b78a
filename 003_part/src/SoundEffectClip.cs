/// <summary>
/// Only two distinct values exist; the other four names alias Confirm (0) and Cancel (1).
/// </summary>
public enum SoundEffectClip{
	Confirm,	// 決定
	Cancel,		// 取消
	confirm = Confirm,
	cancel = Cancel,
	pBookSE_OK = Confirm,
	pBookSE_Cansel = Cancel
}
