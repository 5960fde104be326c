/// <summary>
/// Kind of seed; the int value indexes Database.db.editablePlants, so slot 0 (NONE) is a placeholder.
/// </summary>
public enum SeedType
{
	NONE,
	TURNIP,
	TOMATO,
	PUMPKIN
}
