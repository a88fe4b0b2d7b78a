/// <summary>
/// Whether the bazaar buys or sells; buy is zero and is the default.
/// </summary>
public enum BazaarBehaviour{
	
	buy,
	sell
}
