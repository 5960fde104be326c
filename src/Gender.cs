/// <summary>
/// Gender of a character or of the characters a piece fits.
/// </summary>
public enum Gender
{
	FEMALE,
	MALE,
	UNISEX
}
