using System;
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
    /// Every field is ignored here and this always returns true.
    /// </summary>
    public bool Check()
    {
        return true;
    }
}
