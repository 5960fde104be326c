/*
 * Keeps the farm's animal roster and feeding state, and places animals in whichever scene is
 * loaded. On start and on each level load it collects tagged spawn points sorted by name, then
 * spawns every animal whose location matches the scene and gives each one its Animal record
 * through AnimalController. Feed slots are boolean lists. PassDay lets animals that ate empty
 * slots, resets daily status, refreshes slot visuals, then lets still-full slots feed animals for
 * the new day. Buying and removing use BuyableAnimal entries, whose indexes EnumerateAnimals
 * rebuilds after each change.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;

[System.Serializable]
public class AnimalManager : MonoBehaviour {
	/// <summary>
	/// Static instance used by every static method here; Awake sets it only when it is still null.
	/// </summary>
	public static AnimalManager single;

	public List<Animal> chickens;
	public List<Animal> cows;
	public List<Animal> sheeps;

	public Animal horse;
	public Animal dog;
	public Animal cat;

	/// <summary>
	/// One flag per chicken-coop feed slot, true when full; index i pairs with the scene object
	/// named "Feed Slot i".
	/// </summary>
	public List<bool> chickenCoopFeedSlots;
	/// <summary>
	/// Cows and sheep share these barn slots; index i pairs with the scene object "Fodder Slot i".
	/// </summary>
	public List<bool> barnFodderSlots;
	public bool stableFodderSlot;

	/// <summary>
	/// Flat list of every chicken, cow and sheep as BuyableAnimal entries; horse, dog and cat are
	/// not in it.
	/// </summary>
	public List<BuyableAnimal> animals;

	public GameObject chickenPrefab;
	public GameObject cowPrefab;
	public GameObject sheepPrefab;

	public GameObject horsePrefab;
	public GameObject puppyDogPrefab;
	public GameObject dogPrefab;
	public GameObject catPrefab;

	public List<GameObject> spawnPoints;
	/// <summary>
	/// Index of the next free spawn point of the loaded scene.
	/// </summary>
	public int spawnPointsUsed;

	public GameObject [] eggPrefabs;
	/// <summary>
	/// Number of animals instantiated in the current scene; FindSpawnPoints resets it to zero.
	/// </summary>
	public int animalsHere;

	public AnimalManager(){
		chickens = new List<Animal>();
		cows = new List<Animal>();
		sheeps = new List<Animal>();

		// The argument sets capacity only, so Count starts at zero here.
		chickenCoopFeedSlots = new List<bool>(10);
		barnFodderSlots = new List<bool>(8);

		animals = new List<BuyableAnimal>();
	}

	void Awake(){
		if (single == null) single = this;
		// This runs even when another instance already holds single.
		EnumerateAnimals ();
	}

	IEnumerator Start(){
		yield return null;
		FindSpawnPoints ();
		SpawnAllAnimals ();
	}

	IEnumerator OnLevelWasLoaded(){
		yield return null;
		FindSpawnPoints ();
		SpawnAllAnimals ();
		// Unlike Start, a level load also refreshes the feed slot visuals for the new scene.
		CheckAnimalsFoodVisibility ();
	}

	public void FindSpawnPoints(){
		spawnPoints = GameObject.FindGameObjectsWithTag ("Animal Spawn Point").ToList ();

		// Sorting by name gives a repeatable order, so the first animal spawned takes the
		// alphabetically first point.
		spawnPoints = spawnPoints.OrderBy (a => a.name).ToList ();
		// Both counters restart because the points belong to the scene that was just loaded.
		spawnPointsUsed = 0;
		animalsHere = 0;
	}

	public void SpawnAllAnimals(){
		// Horse, dog and cat spawn before the herds, so they claim the first spawn points.
		if(AnimalIsHere(horse.location) && horse.alreadyAdopted) SpawnAnimal(horse, horsePrefab);
		if (AnimalIsHere (dog.location) && dog.alreadyAdopted) {
			// Ages up to and including 8 use the puppy prefab; 9 and above use the adult dog.
			GameObject prefab = dog.animalAge <= 8 ? puppyDogPrefab : dogPrefab; 
			SpawnAnimal (dog, prefab);
		}
		if (AnimalIsHere (cat.location) && cat.alreadyAdopted) SpawnAnimal (cat, catPrefab);

		SpawnAnimals (chickens, chickenPrefab);
		SpawnAnimals (sheeps, sheepPrefab);
		SpawnAnimals (cows, cowPrefab);
	}

	public void SpawnAnimals(List<Animal> animalsToSpawn, GameObject animalPrefab){
		for (int i = 0; i < animalsToSpawn.Count; i++) {
			if (AnimalIsHere (animalsToSpawn [i].location)) {
				animalsToSpawn [i].SetAnimal ();

				Vector3 spawnPos = new Vector3();

				// Once every point is taken, the animal falls back to its stored position; with 5
				// points, the sixth animal here uses Position().
				if (spawnPoints != null && spawnPoints.Count > 0 && spawnPoints.Count > spawnPointsUsed) {
								spawnPos = spawnPoints [spawnPointsUsed].transform.position;
								spawnPointsUsed++;
				} else {
								spawnPos = animalsToSpawn [i].Position ();
				}

				GameObject animalObject = Instantiate (animalPrefab, spawnPos, Quaternion.identity);

				Vector3 angles = new Vector3 ();
				angles = animalObject.transform.eulerAngles;
				// The integer overload of Random.Range excludes the maximum, so the yaw is a whole
				// number from 0 to 359.
				angles.y = Random.Range (0, 360);
				animalObject.transform.eulerAngles = angles;

				AnimalController controller = (AnimalController) animalObject.GetComponent(typeof(AnimalController));
				controller.animal = animalsToSpawn[i];

				// Each chicken spawned can also drop an egg next to its spawn position.
				if (animalsToSpawn [i].animalType == AnimalType.CHICKEN) SpawnEgg (animalsToSpawn [i], spawnPos);

				animalsHere += 1;

			}
		}
	}

	public void SpawnAnimal(Animal animal, GameObject animalPrefab){
		animal.SetAnimal ();

		Vector3 spawnPos = new Vector3();

		if (spawnPoints != null && spawnPoints.Count > 0 && spawnPoints.Count > animalsHere) {
			print (spawnPointsUsed + " " + animal.animalType);
			spawnPos = spawnPoints [spawnPointsUsed].transform.position;

			print (spawnPoints [spawnPointsUsed].transform.position);
			spawnPointsUsed++;
		} else {
			spawnPos = animal.Position ();
		}		

		print (spawnPos);
		GameObject animalObject = Instantiate (animalPrefab, spawnPos, Quaternion.identity);
		print (animalObject.transform.position);

		Vector3 angles = new Vector3 ();
		angles = animalObject.transform.eulerAngles;
		angles.y = Random.Range (0, 360);
		animalObject.transform.eulerAngles = angles;

		AnimalController controller = (AnimalController) animalObject.GetComponent(typeof(AnimalController));
		controller.animal = animal;

		animalsHere += 1;
	}

	public void EnumerateAnimals(){
		animals.Clear();
		foreach (Animal chicken in chickens) {
			// The stored index is the animal's position in its own type list, which RemoveAnimal
			// passes to RemoveAt.
			animals.Add(new BuyableAnimal((int)AnimalType.CHICKEN , chickens.IndexOf(chicken), chicken.animalName));
		}
		foreach (Animal cow in cows) {
			animals.Add(new BuyableAnimal((int)AnimalType.COW , cows.IndexOf(cow), cow.animalName));
		}
		foreach (Animal sheep in sheeps) {
			animals.Add(new BuyableAnimal((int)AnimalType.SHEEP , sheeps.IndexOf(sheep), sheep.animalName));
		}
	}

	public bool AnimalIsHere(string animalLocation){
		bool continueSpawning = false;
		// An animal spawns only when its location string equals the loaded scene's name.
		if (Application.loadedLevelName == animalLocation) continueSpawning = true;
		return continueSpawning;
	}

	//Rebujo de métodos para que saquen a los animales de comer y comprueben los estado de comida de las instalaciones
	public static void PassDay(){
		// Order matters: slot consumption reads the alreadyAte flags before the daily reset runs,
		// and remaining food is handed out afterwards for the new day.
		single.CheckAnimalsThatAte ();
		single.ResetAllAnimalsDailyStatus ();
		single.CheckAnimalsFoodVisibility ();
		single.CheckRemainingAnimalFood ();
	}

	public void ResetAllAnimalsDailyStatus(){
		if (horse.alreadyAdopted) horse.ResetDailyStatus ();
		if (dog.alreadyAdopted) dog.ResetDailyStatus ();
		if (cat.alreadyAdopted) cat.ResetDailyStatus ();

		ResetDailyStatus (chickens);
		ResetDailyStatus (cows);
		ResetDailyStatus (sheeps);
	}

	public void ResetDailyStatus(List<Animal> animalsToReset){
		foreach (Animal animal in animalsToReset) {
			animal.ResetDailyStatus ();
		}
	}

	public void CheckAnimalsThatAte(){
		foreach (Animal chicken in chickens) {
			print (chicken.alreadyAte);
			if (chicken.alreadyAte) {
				// Each chicken that ate empties the first full slot; slots [true, true, false]
				// with two fed chickens become all false.
				for (int i = 0; i < chickenCoopFeedSlots.Count; i++) {
					if (chickenCoopFeedSlots[i]){
						chickenCoopFeedSlots[i] = false;
						break;
					}
				}
			}
		}

		foreach (Animal cow in cows) {
			print (cow.alreadyAte);
			if (cow.alreadyAte) {
				for (int i = 0; i < barnFodderSlots.Count; i++) {
					if (barnFodderSlots[i]){
						barnFodderSlots[i] = false;
						break;
					}
				}
			}
		}

		// Sheep draw on the same barn slots after the cows, so the cows empty slots first.
		foreach (Animal sheep in sheeps) {
			print (sheep.alreadyAte);
			if (sheep.alreadyAte) {
				for (int i = 0; i < barnFodderSlots.Count; i++) {
					if (barnFodderSlots[i]){
						barnFodderSlots[i] = false;
						break;
					}
				}
			}
		}

		if (stableFodderSlot && horse != null && horse.alreadyAdopted && horse.alreadyAte) stableFodderSlot = false;
	}

	public void CheckRemainingAnimalFood(){
		// Each slot still full feeds one unfed chicken; if every chicken already ate, the slot
		// stays full and feeds no one.
		foreach (bool feedSlot in chickenCoopFeedSlots) {
			if (feedSlot){
				foreach (Animal chicken in chickens) {
					if (!chicken.alreadyAte){
						chicken.alreadyAte = true;
						break;
					}
				}
			}
		}

		foreach (bool fodderSlot in barnFodderSlots) {
			if (fodderSlot){
				bool cowHasAlreadyAte = false;
				foreach (Animal cow in cows) {
					if (!cow.alreadyAte){
						cow.alreadyAte = true;
						cowHasAlreadyAte = true;
						break;
					}
				}

				// A barn slot feeds a sheep only when no cow was left unfed.
				if (!cowHasAlreadyAte){
					foreach (Animal sheep in sheeps) {
						if (!sheep.alreadyAte){
							sheep.alreadyAte = true;
							break;
						}
					}
				}
			}
		}

		// The stable has a single slot, and it feeds only an adopted horse.
		if (stableFodderSlot && horse != null && horse.alreadyAdopted) horse.alreadyAte = true;
	}

	public void CheckAnimalsFoodVisibility(){
		if (Application.loadedLevelName == "05_ChickenCoop" || Application.loadedLevelName == "06_ChickenCoop2") {
			CheckFeedVisibility ();
		} else if (Application.loadedLevelName == "07_Barn" || Application.loadedLevelName == "08_Barn2") {
			CheckFodderVisibility ();
		} else if (Application.loadedLevelName == "09_Stable") {
			CheckStableFodderVisibility ();
		}
	}

	public void CheckFeedVisibility(){
		for (int i = 0; i < chickenCoopFeedSlots.Count; i++) {
			GameObject feedSlot = GameObject.Find("Feed Slot " + i);
			// Slots with no matching object in this scene are skipped.
			if (feedSlot) feedSlot.GetComponent<Decoration> ().SetFull(chickenCoopFeedSlots[i]);
		}
	}

	public void CheckFodderVisibility(){
		for (int i = 0; i < barnFodderSlots.Count; i++) {
			GameObject fodderSlot = GameObject.Find("Fodder Slot " + i);
			if (fodderSlot) fodderSlot.GetComponent<Decoration> ().SetFull(barnFodderSlots[i]);
		}
	}

	public void CheckStableFodderVisibility(){
		GameObject fodderSlot = GameObject.Find ("Horse Feed and Water Slot");
		fodderSlot.GetComponent<Decoration> ().SetFull(stableFodderSlot);
	}

	//añadir y quitar animales
	public bool CanBuyThisAnimal(BuyableAnimal animal){
		bool canBuy = false;

		switch (animal.animalType){
		case AnimalType.CHICKEN:
			// Chickens need building 7 or 8; cows and sheep need 5 or 6; any other type returns
			// false.
			if (BuildingManager.single.HasBuilding(7) || BuildingManager.single.HasBuilding(8)) canBuy = true;
			break;
		case AnimalType.COW:
			if (BuildingManager.single.HasBuilding(5) || BuildingManager.single.HasBuilding(6)) canBuy = true;
			break;
		case AnimalType.SHEEP:
			if (BuildingManager.single.HasBuilding(5) || BuildingManager.single.HasBuilding(6)) canBuy = true;
			break;
		}

		return canBuy;
	}

	public void AddAnimal(BuyableAnimal animal, string animalName){
		switch (animal.animalType){
		case AnimalType.CHICKEN:
                    // A new animal lives in the level that its family's current building leads to.
                    chickens.Add(new Animal(AnimalType.CHICKEN , animalName, BuildingManager.single.CurrentBuildingOfFamily ("Chicken Coop").buildingsLeadsToLevel));
			break;
		case AnimalType.COW:
			cows.Add(new Animal(AnimalType.COW , animalName, BuildingManager.single.CurrentBuildingOfFamily ("Barn").buildingsLeadsToLevel));
			break;
		case AnimalType.SHEEP:
			sheeps.Add(new Animal(AnimalType.SHEEP , animalName, BuildingManager.single.CurrentBuildingOfFamily ("Barn").buildingsLeadsToLevel));
			break;
		}

		// Rebuilding keeps every BuyableAnimal index in step with the type lists.
		EnumerateAnimals ();

	}

	public void UpdateAnimalsHouses(){
		foreach (Animal chicken in chickens) {
			// Every herd animal is pointed at the level of its family's current building.
			chicken.SetNewHouse(BuildingManager.single.CurrentBuildingOfFamily ("Chicken Coop").buildingsLeadsToLevel);
		}
		foreach (Animal cow in cows) {
			cow.SetNewHouse(BuildingManager.single.CurrentBuildingOfFamily ("Barn").buildingsLeadsToLevel);
		}
		foreach (Animal sheep in sheeps) {
			sheep.SetNewHouse(BuildingManager.single.CurrentBuildingOfFamily ("Barn").buildingsLeadsToLevel);
		}
	}

	public void RemoveAnimal(BuyableAnimal animal){
		switch (animal.animalType){
		case AnimalType.CHICKEN:
			// RemoveAt shifts later animals down, so removing cow 0 makes cow 1 the new index 0;
			// the re-enumeration below renumbers the entries.
			chickens.RemoveAt(animal.indexOnInventory);
			break;
		case AnimalType.COW:
			cows.RemoveAt(animal.indexOnInventory);
			break;
		case AnimalType.SHEEP:
			sheeps.RemoveAt(animal.indexOnInventory);
			break;
		}

		EnumerateAnimals ();
	}

	//Métodos para poner o quitar comida/forraje
	public static void SetChickenCoopFeedSlot(int index, bool enable){

		//Si se lo echamos, necesita esperar al día siguiente para generar
		foreach (Animal chicken in single.chickens) {
			// Filling a slot marks the first unfed chicken as fed at once; clearing a slot changes
			// no animal.
			if (enable && !chicken.alreadyAte){
				chicken.alreadyAte = true;
				break;
			}
		}

		single.chickenCoopFeedSlots[index] = enable;
	}

	public static void SetBarnFodderSlot(int index, bool enable){

		//Si se lo echamos, necesita esperar al día siguiente para generar
		bool cowHasAlreadyAte = false;
		foreach (Animal cow in single.cows) {
			if (enable && !cow.alreadyAte){
				cow.alreadyAte = true;
				cowHasAlreadyAte = true;
				break;
			}
		}

		// Sheep are fed only when every cow has already eaten.
		if (enable && !cowHasAlreadyAte){
			foreach (Animal sheep in single.sheeps) {
				if (!sheep.alreadyAte){
					sheep.alreadyAte = true;
					break;
				}
			}
		}

		single.barnFodderSlots[index] = enable;
	}

	public static void SetStableFodderSlot(bool enable){
		single.stableFodderSlot = enable;

		// Filling the stable slot feeds the horse straight away, while clearing it leaves
		// alreadyAte untouched.
		if (single.horse != null && enable) single.horse.alreadyAte = true;
	}

	public void SpawnEgg(Animal chicken, Vector3 spawnPosition){
		// No egg appears unless GiveCrop returns true.
		if (chicken.GiveCrop ()) {

			// The egg sits half a unit along x from the chicken's spawn point.
			spawnPosition = new Vector3 (spawnPosition.x + 0.5f, spawnPosition.y, spawnPosition.z);
			
			int eggToSpawn;
			
			// Quality-3 chickens aged 12 or more have about a one-in-a-hundred chance of egg 4;
			// otherwise the quality picks the prefab, so quality 2 gives eggPrefabs[1].
			if (chicken.cropQuality == 3 && chicken.animalAge >= 12){
				if (Random.value > 0.99f) eggToSpawn = 4;
				else eggToSpawn = chicken.cropQuality;
			}
			else{
				eggToSpawn = chicken.cropQuality;
			}
			
			Instantiate (eggPrefabs [eggToSpawn-1], spawnPosition , Quaternion.identity);

		}

	}
}
