/*
 * Gives each scene at most one spawn per day of a random mushroom at a random spawn point. The day
 * is tracked in a static list of scene names that survives scene loads until
 * ResetLevelsSpawnedToday clears it. Start checks the list, rolls the chance, spawns, and then
 * records the scene.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class MushroomSpawner : MonoBehaviour {

	public float chancesOfMushroom = 0.1f;
	public GameObject[] mushroomPrefabs;
	public Transform[] spawnPoints;
	public bool alwaysGive;
	[NonSerialized] public static List<string> alreadySpawnedToday = new List<string>(); //I hate to do this but apparently it's the only way to hold a record of levels....

	public virtual void Start () {
		if (this.DoesLevelAlreadySpawned()) return;
		// With the default of 0.1, only a roll below 0.1 spawns, about one start in ten. A scene
		// is recorded only when it spawns, so a failed roll allows another try on the next load.
		if (UnityEngine.Random.value >= chancesOfMushroom) return;

		this.SpawnMushroom();
		this.AddToLevelsSpawnedToday();
	}

	public virtual void SpawnMushroom () {
		int chosenShroom = UnityEngine.Random.Range(0, mushroomPrefabs.Length);
		int chosenSpawn = UnityEngine.Random.Range(0, spawnPoints.Length);

		GameObject mushroom = GameObject.Instantiate(mushroomPrefabs[chosenShroom], spawnPoints[chosenSpawn].position, spawnPoints[chosenSpawn].rotation) as GameObject;
		mushroom.GetComponent<Persistence>().enabled = true;
	}

	public virtual bool DoesLevelAlreadySpawned () {
		foreach (string levelName in alreadySpawnedToday) {
			print(levelName);
			if (Application.loadedLevelName == levelName)
				return true;
		}

		return false;
	}

	public virtual void AddToLevelsSpawnedToday () {
		foreach (string levelName in alreadySpawnedToday) {
			if (Application.loadedLevelName == levelName)
				return;
		}

		alreadySpawnedToday.Add(Application.loadedLevelName);
	}

	public static void ResetLevelsSpawnedToday () {
		alreadySpawnedToday.Clear();
	}

	public virtual void Main () {
	}
}
