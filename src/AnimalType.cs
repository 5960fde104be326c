/// <summary>
/// Animal species; cast to and from the int index of the animal database.
/// </summary>
public enum AnimalType
{
	CHICKEN,
	COW,
	SHEEP,
	HORSE,
	DOG,
	CAT
}
