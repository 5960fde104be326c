/// <summary>
/// Direction of a screen fade: IN clears the screen, OUT covers it, UNTIL stops at a given alpha.
/// </summary>
public enum FadeType
{
	IN,
	OUT,
	UNTIL
}
