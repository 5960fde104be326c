/// <summary>
/// Action a to-do label performs.
/// </summary>
public enum ToDo
{
	NONE,
	ADD_ITEM_ON_STORAGE
}
