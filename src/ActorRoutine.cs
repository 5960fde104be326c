using UnityEngine;

[System.Serializable]
public class ActorRoutine  {

public	string description;
public	WayPath wayPath; // this is the way point
public	string map; // this is the level in which this routine will activate the npc
public	float startsAt;  // this is the time in hours in which this routine will be set to work
public	float endsAt; // this is the time in hours in which this routine willl end

// this is the context checker for the way point
public	bool spring;
public	bool summer;
public	bool autumn;
public	bool winter;

public	bool sunday;
public	bool monday;
public	bool tuesday;
public	bool wednesday;

public	bool thursday;
public	bool friday;
public	bool saturday;


/// <summary>
/// Returns boxed true when the season flag is set and null otherwise, never false; callers pass it
/// through Convert.ToBoolean, which turns null into false.
/// </summary>
public virtual object ContainsSeason ( Season season )
{
	object state = null;
	switch ( season )
		{
			case Season.SPRING:
			if ( spring ) state = true;
			break;
			
			case Season.SUMMER:
			if ( summer ) state = true;
			break;
			
			case Season.AUTUMN:
			if ( autumn ) state = true;
			break;
			
			case Season.WINTER:
			if ( winter ) state = true;
			break;

		}
		return state;

}

/// <summary>
/// Same null-or-true result as ContainsSeason, for the weekday flags.
/// </summary>
public virtual object ContainsDayOfWeek ( DayOfWeek day )
{
	object state = null;
		switch ( day )
		{
			case DayOfWeek.SUNDAY:
			if ( sunday ) state = true;
			break;
			
			case DayOfWeek.MONDAY:
			if ( monday ) state = true;
			break;
			
			case DayOfWeek.TUESDAY:
			if ( tuesday ) state = true;
			break;
			
			case DayOfWeek.WEDNESDAY:
			if ( wednesday ) state = true;
			break;
			
			case DayOfWeek.THURSDAY:
			if ( thursday ) state = true;
			break;
			
			case DayOfWeek.FRIDAY:
			if ( friday ) state = true;
			break;
			
			case DayOfWeek.SATURDAY:
			if ( saturday ) state = true;
			break;
			
		}
		return state;
}


}
