/*
 * Holds one enable flag per weekday, all set to true on construction, and reports whether a given
 * DayOfWeek value is enabled; Portal.IsOpenByTime combines this with an OpenTime window.
 */
using System;
using UnityEngine;

[Serializable]
public class DaysOfWeek
{
	public bool sunday;

	public bool monday;

	public bool tuesday;

	public bool wednesday;

	public bool thursday;

	public bool friday;

	public bool saturday;

	/// <summary>
	/// With these defaults a new instance counts as open every day until a flag is cleared.
	/// </summary>
	public DaysOfWeek()
	{
		sunday = true;
		monday = true;
		tuesday = true;
		wednesday = true;
		thursday = true;
		friday = true;
		saturday = true;
	}

	/// <summary>
	/// Maps the enum value to its flag; a value that matches no case leaves the result false.
	/// </summary>
	public virtual bool IsDayTrue(DayOfWeek day)
	{
		bool result = false;
		switch (day)
		{
		case DayOfWeek.SUNDAY:
			if (sunday)
			{
				result = true;
			}
			break;
		case DayOfWeek.MONDAY:
			if (monday)
			{
				result = true;
			}
			break;
		case DayOfWeek.TUESDAY:
			if (tuesday)
			{
				result = true;
			}
			break;
		case DayOfWeek.WEDNESDAY:
			if (wednesday)
			{
				result = true;
			}
			break;
		case DayOfWeek.THURSDAY:
			if (thursday)
			{
				result = true;
			}
			break;
		case DayOfWeek.FRIDAY:
			if (friday)
			{
				result = true;
			}
			break;
		case DayOfWeek.SATURDAY:
			if (saturday)
			{
				result = true;
			}
			break;
		}
		return result;
	}
}
