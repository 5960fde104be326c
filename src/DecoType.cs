/// <summary>
/// What a Decoration is in the level.
/// </summary>
public enum DecoType
{
	ORE_VEIN,
	FEED_SLOT,
	FODDER_SLOT
}
