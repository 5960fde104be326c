/// <summary>
/// Kind of item held in the bag.
/// </summary>
public enum ItemType
{
	NONE,
	TOOL,
	SEED,
	CROP,
	ANIMAL_PRODUCT,
	FEED,
	MATERIAL,
	FISH,
	FOOD
}
