/// <summary>
/// Sound clips by index; Confirm is zero and is the default.
/// </summary>
public enum SoundEffectClip{
	Confirm,	// 決定
	Cancel		// 取消
}
