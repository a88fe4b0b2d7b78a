/// <summary>
/// Goods shown in the bazaar; prop is zero and is the category a new bazaar opens on.
/// </summary>
public enum BazaarType{
	
	prop,
	armor,
	ring,
	fairy
}
