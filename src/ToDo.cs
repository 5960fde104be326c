/// <summary>
/// Action a to-do label performs.
/// </summary>
public enum ToDo
{
	ADD_ITEM_ON_STORAGE
}
