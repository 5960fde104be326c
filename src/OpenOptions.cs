/// <summary>
/// How a portal decides whether it is open.
/// </summary>
public enum OpenOptions
{
	AlwaysOpen,
	ByTime,
	ByLabel
}
