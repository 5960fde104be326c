/*
 * Decides whether a level portal is open, either always, by a time window plus weekday, or by a
 * label flag. On trigger contact it hands entry to the TryToEnterPortal coroutine of the player or
 * of a transportation object.
 */
using System;
using UnityEngine;

[Serializable]
public class Portal : MonoBehaviour
{
	[NonSerialized]
	public static LabelManager labelManager;

	public int portalLinkedToLabel;

	public OpenOptions openOptions;

	public string lockedMessage;

	public AudioClip portalEnterSound;

	public AudioClip portalCloseSound;

	public Transform doorTransform;

	public Transform secondDoorTransform;

	public string levelName;

	public string dropPointName;

	public bool touchPortal;

	public bool forceLoadLevel;

	public DaysOfWeek daysOfWeek;

	public OpenTime openTime;

	public virtual void OpenDoor()
	{
		if (doorTransform)
		{
			// Each door transform needs an Animation component containing the named clip.
			doorTransform.GetComponent<Animation>().Play("open_door");
		}
		if (secondDoorTransform)
		{
			secondDoorTransform.GetComponent<Animation>().Play("open_door_L");
		}
	}

	public virtual bool CheckIfIsOpen()
	{
		bool result = false;
		switch (openOptions)
		{
		case OpenOptions.AlwaysOpen:
			result = true;
			break;
		case OpenOptions.ByTime:
			result = IsOpenByTime();
			break;
		case OpenOptions.ByLabel:
			// Reads the static label list by index, so portalLinkedToLabel must be a valid index
			// into it.
			result = LabelManager._labels[portalLinkedToLabel].trigger;
			break;
		}
		return result;
	}

	public virtual void OnTriggerEnter(Collider other)
	{
		if (touchPortal)
		{
			if (other.tag == Tags.player)
			{
				StartCoroutine_Auto(((PlayerAction)other.gameObject.GetComponent(typeof(PlayerAction))).TryToEnterPortal(this));
			}
			else if (other.name.Contains("(transportation)"))
			{
				StartCoroutine_Auto(((Transportation)other.gameObject.GetComponent(typeof(Transportation))).TryToEnterPortal(this));
			}
		}
	}

	public virtual bool IsOpenByTime()
	{
		bool result = false;
		float currentTime = EnvironmentController.TimePassed();
		DayOfWeek day = EnvironmentController.GetDayOfWeek();
		// Both the time window and the weekday flag must pass.
		if (openTime.IsItOpen(currentTime) && daysOfWeek.IsDayTrue(day))
		{
			result = true;
		}
		return result;
	}
}
