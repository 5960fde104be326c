/// <summary>
/// Who acts in an event take.
/// </summary>
public enum TakeActor
{
	None,
	Player,
	NPC,
	Camera,
	OtherObject
}
