/*
 * Fills an animal list panel each time it is enabled. It writes the counts of chickens, cows and
 * sheep from AnimalManager.single and makes one box per animal, in that order. On disable every
 * box is deactivated and returned to a pool, so reopening the panel reuses boxes instead of
 * instantiating new ones.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class AnimalsWindow : MonoBehaviour {

	public Text chickensCount;
	public Text cowsCount;
	public Text sheepsCount;

	public GameObject animalBox;
	public List<GameObject> activeAnimalBoxes;
	public List<GameObject> animalBoxPool;
	public Transform animalBoxesParent;

	public AnimalsWindow ()
	{
		this.activeAnimalBoxes = new List<GameObject>();
		this.animalBoxPool = new List<GameObject>();
	}
	public virtual void OnEnable(){

		chickensCount.text = AnimalManager.single.chickens.Count.ToString();
		cowsCount.text = AnimalManager.single.cows.Count.ToString();
		sheepsCount.text = AnimalManager.single.sheeps.Count.ToString();
		SpawnAnimalBoxes();
	}

	public virtual void OnDisable(){

		DestroyAnimalBoxes();
	}



	public virtual void SpawnAnimalBoxes(){
		foreach (Animal animal in AnimalManager.single.chickens) {

			SpawnAnimalBox(animal);

		}

		foreach (Animal animal in AnimalManager.single.cows) {

			SpawnAnimalBox(animal);
		}

		foreach (Animal animal in AnimalManager.single.sheeps) {

			SpawnAnimalBox(animal);
		}
	}

	public virtual void SpawnAnimalBox(Animal animal){
		GameObject newBox = null;

		// Pooled boxes are taken from the front of the list; a new copy of animalBox is
		// instantiated only when the pool is empty.
		if(animalBoxPool.Count > 0){
			newBox = animalBoxPool[0];
			animalBoxPool[0].SetActive(true);
			animalBoxPool.RemoveAt(0);
		}else
			newBox = Instantiate(animalBox);

		activeAnimalBoxes.Add(newBox);
		// SetParent with false keeps the box's local layout under the parent, and SetAsLastSibling
		// lists the boxes in spawn order.
		newBox.transform.SetParent(animalBoxesParent, false);
		newBox.transform.SetAsLastSibling();
		newBox.GetComponent<AnimalBox>().SetAnimalBox(animal);
	}

	public virtual void DestroyAnimalBoxes(){
		foreach (GameObject box in activeAnimalBoxes) {
			DestroyAnimalBox(box);
		}
		activeAnimalBoxes.Clear();
	}
	
	public virtual void DestroyAnimalBox(GameObject box){
		box.SetActive(false);
		animalBoxPool.Add(box);
	}
}
