/// <summary>
/// What a store sells.
/// </summary>
public enum StoreType
{
	ITEMS,
	ANIMALS,
	CLOTHING,
	FURNITURE,
	BUILDING
}
