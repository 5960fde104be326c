/*
 * Spawns NPC actors from a prefab list one frame after the scene starts, and again one frame after
 * each level load. A prefab is instantiated only when its ActorController accepts
 * EnvironmentController.single and its npcName is not in actorsInstances, so that list decides
 * which actors already count as present.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class ActorManager : MonoBehaviour
{
	[System.NonSerialized]
	public static ActorManager single;
	public string[] npcNames;
	public List<ActorController> actorsSpawns;
	public List<string> actorsInstances;
	public GameObject[] actorsPrefabs;
	
	public ActorManager() : base()
	{
		actorsSpawns = new List<ActorController>();
		actorsInstances = new List<string>();
	}

	public virtual void Awake()
	{
		// The first instance becomes single; any later ActorManager leaves it unchanged.
		if (single == null)
		{
			single = this;
		}
	}

	public virtual IEnumerator Start()
	{
		yield return null;
		SpawnActors();
	}

	public virtual IEnumerator OnLevelWasLoaded()
	{
		yield return null;
		SpawnActors();
	}

	public virtual void SpawnActors()
	{
		foreach (GameObject prefab in actorsPrefabs)
		{
			if (prefab.GetComponent<ActorController>().CanBeSpawned(EnvironmentController.single) && DoesNotExist(prefab.GetComponent<ActorController>().npcName))
			{
				UnityEngine.Object.Instantiate(prefab);
			}
		}
	}

	public virtual bool DoesNotExist(string actorName)
	{
		// True when the name is not listed.
		return !actorsInstances.Contains(actorName);
	}
	
	public virtual void PassDay()
	{
	}

	public virtual void Main()
	{
	}
}
