/// <summary>
/// Where a tool effect is spawned.
/// </summary>
public enum FXSpawnPoint
{
	Default,
	PlayerTransform,
	TargetTransform,
	Custom
}
