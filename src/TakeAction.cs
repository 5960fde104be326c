/// <summary>
/// What the actor of an event take does.
/// </summary>
public enum TakeAction
{
	Move
}
