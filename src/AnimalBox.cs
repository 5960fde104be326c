/*
 * Fills one animal row in the UI. SetAnimalBox picks the icon by animal type, copies the name,
 * clamps affection to the number of heart objects, and then calls SetLikenessObjects to show that
 * many hearts.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityScript.Lang;

[System.Serializable]
public class AnimalBox : MonoBehaviour
{
	public Image icon;
	public Text animalName;
	public Text age;
	public GameObject[] likenessObjects;
	public int likeness;

	public virtual void SetAnimalBox (Animal animal)
	{
		SetAnimalIcon (animal.animalType);
		animalName.text = animal.animalName;
		// Affection is truncated, not rounded, so 2.9 shows two hearts; more affection than hearts
		// shows them all.
		likeness = Mathf.Min ((int)animal.playerAffection, likenessObjects.Length);
		SetLikenessObjects ();
	}

	/// <summary>
	/// Each type maps to a fixed slot of Database.db.editableAnimals (chicken 0, cow 1, sheep 2);
	/// any other type leaves the previous sprite in place.
	/// </summary>
	public virtual void SetAnimalIcon (AnimalType animalType)
	{
		if (animalType == AnimalType.CHICKEN) {
			icon.sprite = Database.db.editableAnimals [0].icon;
		} else if (animalType == AnimalType.COW) {
			icon.sprite = Database.db.editableAnimals [1].icon;
		} else if (animalType == AnimalType.SHEEP) {
			icon.sprite = Database.db.editableAnimals [2].icon;
		}
	}

	/// <summary>
	/// Every heart is hidden first, so a reused box never keeps hearts from an earlier animal.
	/// </summary>
	public virtual void SetLikenessObjects ()
	{
		foreach (var o in likenessObjects) {
			o.SetActive (false);
		}
		for (var i = 0; i < likeness; i++) {
			likenessObjects [i].SetActive (true);
		}
	}
}
