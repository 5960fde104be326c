/// <summary>
/// Ore held by an ore vein; the int value indexes the ore prefab and vein material arrays.
/// </summary>
public enum OreType
{
	NONE,
	COPPER,
	BRONZE,
	SILVER,
	GOLD,
	DIAMOND
}
