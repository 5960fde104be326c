/// <summary>
/// Furniture pieces; the int value indexes Database.db.editableFurnitures.
/// </summary>
public enum FurnitureIndex
{
	NONE,
	BED,
	TABLE,
	CHAIR,
	SOFA,
	LAMP
}
