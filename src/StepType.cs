/// <summary>
/// Ground surface under the feet; the int value indexes the footstep sound and particle arrays.
/// </summary>
public enum StepType
{
	GRASS,
	DIRT,
	SAND,
	WOOD,
	STONE,
	SNOW
}
