/*
 * Holds one placed furniture item's prefab index, position, rotation and scene name so it can be
 * saved and rebuilt. It is built from a live object, from raw values or from a saveable copy.
 * InstantiateThis spawns the prefab only in the recorded scene, UpdateTransform copies the live
 * transform back, and Prefab reads the shared static db.
 */
using UnityEngine;

[System.Serializable]
public class FurniturePlaced
{
	[System.NonSerialized]
	public static Database db;
	public int furnitureOnSceneIndex;
	public GameObject gameObject;
	public int index;
	public Vector3 pos, euler;
	public Furniture furniture;
	public string levelPlaced;

	public FurniturePlaced(GameObject go)
	{
		gameObject = go; 
		pos = gameObject.transform.position;
		euler = gameObject.transform.eulerAngles;
		// go must carry a Furniture component, or the next line throws.
		furniture = gameObject.GetComponent<Furniture>();
		furnitureOnSceneIndex = furniture.furnitureOnSceneIndex;
		index = furniture.index;
		levelPlaced = Application.loadedLevelName;
	}

	public FurniturePlaced(int _index, Vector3 _pos, Vector3 _euler)
	{
		index = _index;
		pos = _pos;
		euler = _euler;
		levelPlaced = Application.loadedLevelName;
	}

	public FurniturePlaced(SaveableFurniturePlaced saveableFurniturePlaced)
	{
		furnitureOnSceneIndex = saveableFurniturePlaced.furnitureOnSceneIndex;
		index = saveableFurniturePlaced.index;
		pos = saveableFurniturePlaced.pos.GetVector3();
		euler = saveableFurniturePlaced.euler.GetVector3();
		levelPlaced = saveableFurniturePlaced.levelPlaced;
	}

	public virtual void InstantiateThis(int indexOnScene)
	{
		furnitureOnSceneIndex = indexOnScene;
		// The scene index is stored even when spawning is skipped, leaving gameObject unset.
		if(levelPlaced != Application.loadedLevelName)
			return;
		gameObject = Object.Instantiate<GameObject>(Prefab());
		gameObject.transform.position = pos;
		gameObject.transform.eulerAngles = euler;	
		furniture = gameObject.GetComponent<Furniture>();
		furniture.SetFurnitureOnSceneIndex(indexOnScene);
	}

	public virtual void UpdateTransform()
	{
		// gameObject must exist, so this fails for records not spawned in this scene.
		pos = gameObject.transform.position;
		euler = gameObject.transform.eulerAngles;	
	}
	
	public virtual GameObject Prefab()
	{
		// index must be a valid position in editableFurnitures.
		return FurniturePlaced.db.editableFurnitures[index].prefab;
	}
}
