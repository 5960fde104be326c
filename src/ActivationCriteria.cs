using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// One condition an event checks before running, with fields grouped by the kind of check.
/// </summary>
[Serializable]
public class ActivationCriteria
{
    public string criteriaReason;
    public ActivationCriteriaOption criteriaOption;
    public bool mustMatch;

    [Header ("Clock Time Space")]
    public float fromTime;
    public float toTime;

    [Header ("Specific Game Date")]
    public int day;
    
    [Header ("Game Date Space")]
    public int fromDay;
    public int toDay;
    
    [Header ("Specific Season")] 
    public Season season;
    
    [Header ("Weather Condition")] 
    public WeatherCondition weatherCondition;
    
    [Header ("No/Player Belongings")] 
    public PlayerBelongings playerBelogings;
    public int belongingIndex;
    public int belongingsCount;
    
    [Header ("Relationship Status")] 
    public int npcId;
    public float affectionStatus;

    [Header ("Label Check (Available or not)")] 
    public int labelId;
    public bool available;

    /// <summary>
    /// Checks the fields of criteriaOption: the clock (minutes of the day, as timePassed) within
    /// fromTime..toTime, the day of the season equal to day or within fromDay..toDay, the season,
    /// the weather, at least belongingsCount of the belongings, the friend's likeness and loveness
    /// together (a friend never met has 0) at least affectionStatus, the label set or not as
    /// available says.
    /// </summary>
    public bool Check()
    {
        switch (criteriaOption)
        {
            case ActivationCriteriaOption.TIME:
                return EnvironmentController.TimePassed() >= fromTime && EnvironmentController.TimePassed() <= toTime;
            case ActivationCriteriaOption.DATE:
                return EnvironmentController.GetDayOfMonth() == day;
            case ActivationCriteriaOption.DATE_SPAN:
                return EnvironmentController.GetDayOfMonth() >= fromDay && EnvironmentController.GetDayOfMonth() <= toDay;
            case ActivationCriteriaOption.SEASON:
                return EnvironmentController.GetCurrentSeason() == season;
            case ActivationCriteriaOption.WEATHER:
                return EnvironmentController.CurrentWeather() == weatherCondition;
            case ActivationCriteriaOption.BELONGINGS:
                return CountBelongings() >= belongingsCount;
            case ActivationCriteriaOption.RELATIONSHIP:
                return RelationshipManager.single.FetchLikeness(npcId) + RelationshipManager.single.FetchLoveness(npcId) >= affectionStatus;
            case ActivationCriteriaOption.LABEL:
            default:
                return LabelManager._labels[labelId].trigger == available;
        }
    }

    /// <summary>
    /// Items of index belongingIndex in the bag and the chests, farm animals of that AnimalType,
    /// 1 for an owned building of that index, or the money.
    /// </summary>
    public int CountBelongings()
    {
        int count = 0;
        switch (playerBelogings)
        {
            case PlayerBelongings.ITEM:
                foreach (Item item in PlayerInventory.single.items.Concat(StorageManager.single.storages.SelectMany(s => s.itemsStored)))
                    if ((int)item.index == belongingIndex)
                        count += item.count;
                break;
            case PlayerBelongings.ANIMAL:
                foreach (Animal animal in AnimalManager.single.chickens.Concat(AnimalManager.single.cows).Concat(AnimalManager.single.sheeps))
                    if ((int)animal.animalType == belongingIndex)
                        count++;
                break;
            case PlayerBelongings.BUILDING:
                if (BuildingManager.single.HasBuilding(belongingIndex))
                    count = 1;
                break;
            case PlayerBelongings.MONEY:
                count = PlayerInventory.Money();
                break;
        }
        return count;
    }
}
