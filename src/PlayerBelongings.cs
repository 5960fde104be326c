/// <summary>
/// Kind of thing the player owns that an ActivationCriteria counts.
/// </summary>
public enum PlayerBelongings
{
	ITEM,
	ANIMAL,
	BUILDING,
	MONEY
}
