using UnityEngine;

/// <summary>
/// Marks an animal that roams without an owner. AnimalController offers its adoption when the
/// player interacts with it and the criteria are met; the component is disabled once the species
/// has been adopted.
/// </summary>
[System.Serializable]
public class WildAnimal : MonoBehaviour {

	public AnimalType animalType;
	public bool canAdopt = true;
	public string adoptionText;
	public AdoptionCriteria adoptionCriteria = new AdoptionCriteria ();
}
