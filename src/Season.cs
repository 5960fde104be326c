/// <summary>
/// The seasons; the int value indexes the 5-slot season arrays, slot 0 (NONE) unused.
/// </summary>
public enum Season
{
	NONE,
	SPRING = 1,
	SUMMER,
	AUTUMN,
	WINTER
}
