// SpriteLoadState == 雪碧圖專用讀圖狀態
public enum sLoadState{
	
	/// <summary>
	/// Load steps in declared order; none is zero, before loading starts.
	/// </summary>
	none,
	load,
	next,
	finish
}
