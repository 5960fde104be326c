using System;

[Serializable()]
public class BuyableAnimal : Buyable {
	public int index;            //animal's index
	public string speciesName;    //name of species
	public string animalName;    //name of animal, NOT its species name(ex. CHICKEN)
	public int indexOnInventory = 0;    //changes as down the inventoryAnimal is added or deleted, 0 == none bought
	public int animalPrice;        //price of the animal
	public AnimalType animalType;    //type
	
	public BuyableAnimal(int _index, int _indexOnInventory) {
		index = _index;
		// The index is cast straight to AnimalType, so the enum order must match the animal
		// indices.
		animalType = (AnimalType)_index;
		indexOnInventory = _indexOnInventory;
	}
	public BuyableAnimal(int _index, int _indexOnInventory, string _name) {
		index = _index;
		animalType = (AnimalType)_index;
		indexOnInventory = _indexOnInventory;
		animalName = _name;
	}
	
	public virtual AnimalData Data { get { return Database.GetAnimal((int)animalType); } }
	public virtual string Name() {
		// A null or empty personal name falls back to the species data name.
		return !string.IsNullOrEmpty(animalName) ? animalName : Data.name;
	}
}
