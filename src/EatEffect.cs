/// <summary>
/// Player stat changed by eating an item.
/// </summary>
public enum EatEffect
{
	NONE,
	STAMINA
}
