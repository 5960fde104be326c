/// <summary>
/// Days of the game week; SUNDAY is 1 so the value matches the day counted from the start of the week.
/// </summary>
public enum DayOfWeek
{
	NONE,
	SUNDAY = 1,
	MONDAY,
	TUESDAY,
	WEDNESDAY,
	THURSDAY,
	FRIDAY,
	SATURDAY
}
