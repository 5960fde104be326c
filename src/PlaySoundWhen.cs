/// <summary>
/// Event that plays a UI sound.
/// </summary>
public enum PlaySoundWhen
{
	Enable,
	Disable,
	PointerEnter,
	PointerExit,
	PointerClick,
	PointerDown,
	PointerUp
}
