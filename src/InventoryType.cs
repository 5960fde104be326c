/// <summary>
/// Side and use of an inventory window list.
/// </summary>
public enum InventoryType
{
	Bag,
	BagToSell,
	Store,
	Storage
}
