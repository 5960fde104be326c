using UnityEngine;

/// <summary>
/// What the player must have reached with a wild animal before it can be adopted.
/// </summary>
[System.Serializable]
public class AdoptionCriteria {
	public float minimumAffection;

	public virtual bool IsCriteriaValid (float affection) {
		return affection >= minimumAffection;
	}
}
