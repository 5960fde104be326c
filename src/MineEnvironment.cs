/*
 * Scatters a random number of copies of a vein prefab across a collider's bounds when the scene
 * starts. It also raises ore chances in a shared static table as a static tally of exhausted veins
 * grows. Start runs the chance check, then caches the bounds, then spawns, because spawning reads
 * the cached bounds.
 */
using UnityEngine;
using System;

[Serializable]
public class MineEnvironment : MonoBehaviour {

	public Transform MineEntrance;
	public GameObject veinPrefabs;
	public int veinsAmount;

	public Collider mineSpawnBoundsCollider;
	public Bounds mineSpawnBounds;

	[NonSerialized] public static int veinsExhaustedAmount = 0;

	public virtual void Awake () {
		Decoration.mineEnv = this;
	}

	public virtual void Start () {
		this.CheckForChancesOfOreChanges();
		this.SetSpawnBounds();
		this.RandomizeMine();
	}

	public virtual void SetSpawnBounds () {
		mineSpawnBounds = mineSpawnBoundsCollider.bounds;
	}

	public virtual void RandomizeMine () {
		// Integer Range excludes its maximum, so 5 to 8 veins are spawned.
		veinsAmount = UnityEngine.Random.Range(5, 9);

		for (int i = 0; i < this.veinsAmount; i ++) {
			this.SpawnOreVein();
		}
	}

	public virtual void SpawnOreVein () {
		float xValue = UnityEngine.Random.Range(mineSpawnBounds.min.x, mineSpawnBounds.max.x);
		float zValue = UnityEngine.Random.Range(mineSpawnBounds.min.z, mineSpawnBounds.max.z);

		Vector3 spawnPos = new Vector3(xValue, 0, zValue);

		GameObject spawnedVein = GameObject.Instantiate (veinPrefabs, spawnPos, Quaternion.identity) as GameObject;

		// Veins sit at height zero, and their yaw is a whole degree from 0 to 179.
		int randomRotation = UnityEngine.Random.Range(0, 180);
		Vector3 rotation = spawnedVein.transform.eulerAngles;
		rotation.y = randomRotation;
		spawnedVein.transform.eulerAngles = rotation;
	}

	public virtual void VeinsExhausted (int count) {
		veinsExhaustedAmount += count;
		this.CheckForChancesOfOreChanges();
	}

	public virtual void CheckForChancesOfOreChanges () {
		// The thresholds are strict and cumulative: at 26 exhausted veins, the bronze and silver
		// chances are both set to 1 while gold stays unchanged.
		if (veinsExhaustedAmount > 15)
			Decoration.chancesOfOre[(int)OreType.BRONZE] = 1.0f;
		if (veinsExhaustedAmount > 25)
			Decoration.chancesOfOre[(int)OreType.SILVER] = 1.0f;
		if (veinsExhaustedAmount > 35)
			Decoration.chancesOfOre[(int)OreType.GOLD] = 1.0f;
	}

	public virtual void Main () {
	}
}
