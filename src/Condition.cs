/// <summary>
/// What an NPC's speech depends on.
/// </summary>
public enum Condition
{
	WEATHER,
	SEASON,
	DAY,
	RELATIONSHIP_STATUS,
	LOVE_STATUS
}
