/*
 * Holds one animal's saved state and its daily rules. Affection can be given once a day, and the
 * nightly reset turns that day's feeding and affection into crop eligibility or penalties, then
 * ages the animal and recomputes crop quality and the daily crop limit.
 */
using UnityEngine;

[System.Serializable]
public class Animal
{
	public string animalName;
	public AnimalType animalType;
	public int animalAge;
	public int animalDays;
	public float playerAffection;
	public bool receivedAffectionToday;
	public bool alreadyAte;
	public bool willGiveCrop;
	public int cropsGivenToday;
	public int maxCropsPerDay;
	public int cropQuality;
	public float sickness;
	public string location;
	public string house;
	public SerializableVector3 position;
	public bool alreadyAdopted;
	
	public Animal(AnimalType _animalType, string _animalName, string _location) : base()
	{
		animalType = _animalType;
		animalName = _animalName;
		location = _location;
		house = _location;
	}
	
	public virtual bool Affection()
	{
		if (!receivedAffectionToday)
		{
			playerAffection += 0.1f;
			receivedAffectionToday = true;
			SetAnimal();
			return true;
		}
		else
		{
			return false;
		}
	}
	
	public virtual void SetAnimal()
	{
		// Affection 0 gives ceil(0.25) = 1 and affection 3.1 gives ceil(1.025) = 2; the result is
		// capped at 3.
		cropQuality = (( int ) Mathf.Ceil((1f + playerAffection) / 4));
		if (cropQuality > 3)
		{
			cropQuality = 3;
		}
		// Ages 0 to 8 give 1 crop a day, 9 to 17 give 2, and 18 and up give 3.
		maxCropsPerDay = (( int ) Mathf.Ceil((1f + animalAge) / 9));
		if (maxCropsPerDay > 3)
		{
			maxCropsPerDay = 3;
		}
	}
	
	public virtual void ResetDailyStatus()
	{
		// This is computed before the flags are cleared below, so today's eating and affection
		// decide the next day's crops.
		willGiveCrop = (receivedAffectionToday && alreadyAte);
		if (!alreadyAte)
		{
			sickness += 0.1f;
			playerAffection -= 0.03f;
		}
		if (!receivedAffectionToday)
		{
			playerAffection -= 0.02f;
		}
		receivedAffectionToday = false;
		alreadyAte = false;
		cropsGivenToday = 0;
		Age();
	}
	
	public virtual Vector3 Position()
	{
		return position.GetVector3();
	}
	
	public virtual void SetNewHouse(string newHouse)
	{
		// An animal still at its old house moves with it; one kept elsewhere keeps its location.
		if (location == house)
		{
			location = newHouse;
		}
		house = newHouse;
	}
	
	public virtual bool GiveCrop()
	{
		if (cropsGivenToday < maxCropsPerDay && willGiveCrop == true)
		{
			cropsGivenToday++;
			return true;
		}
		return false;
	}
	
	public virtual void Age()
	{
		animalDays++;
		// animalDays / 4 is integer division done before the cast, so 7 days give age 1.
		animalAge = (( int ) Mathf.Floor((( float ) (animalDays / 4))));
		SetAnimal();
	}
}
