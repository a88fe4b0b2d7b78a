/// <summary>
/// Price currency shown in the bazaar; gold is zero and is the default.
/// </summary>
public enum Currency{
	
	gold,
	credit		//玻麗 (platinum)
}
