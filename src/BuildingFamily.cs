/// <summary>
/// Building a fodder slot belongs to.
/// </summary>
public enum BuildingFamily
{
	BARN,
	STABLE
}
