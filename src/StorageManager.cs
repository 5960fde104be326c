/*
 * Holds the saved contents of storage furniture, keyed by their index in the scene, behind a
 * single scene-wide instance.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

[System.Serializable]
public class SaveableStorage {

	public bool isMainStorage;
	public int furnitureOnSceneIndex, storageCapacity;
	public List<Item> itemsStored;
}

[System.Serializable]
public class StorageManager : MonoBehaviour {

	[System.NonSerialized]
	public static StorageManager single;

	public List<SaveableStorage> storages;

	public virtual void Awake () {
		// A duplicate removes only this component, not its GameObject.
		if (!single) single = this;
		else if (single != this) Destroy (this);
	}

	public virtual void SortStorages () {
		storages = storages.OrderBy (s => s.furnitureOnSceneIndex).ToList ();
	}

	/// <summary>
	/// A linear search that returns the first match, or null if no storage has that index.
	/// </summary>
	public virtual SaveableStorage FetchStorage (int furnitureOnSceneIndex) {
		foreach (SaveableStorage storage in storages) {
			if (storage.furnitureOnSceneIndex == furnitureOnSceneIndex)
				return storage;
		}

		return null;
	}

	public virtual void AddNewStorage (SaveableStorage storage) {
		storages.Add (storage);
	}

}
