/// <summary>
/// Playing or furnishing the room.
/// </summary>
public enum GameMode
{
	PLAY,
	FURNISH
}
