/// <summary>
/// Kind of virtual input control.
/// </summary>
public enum InputType
{
	AnalogStick,
	DigitalStick,
	Button
}
