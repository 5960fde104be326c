/// <summary>
/// Kind of level, outdoors or indoors, tame or wild.
/// </summary>
public enum LevelType
{
	OUTDOOR,
	OUTDOOR_WILD,
	INDOOR,
	INDOOR_WILD
}
