/// <summary>
/// Part of the character a clothing or body piece goes on.
/// </summary>
public enum PieceType
{
	SKIN,
	EYES,
	HAIR,
	HAT,
	UPPER_BODY,
	LOWER_BODY,
	SHOES
}
