/*
 * Holds a store's sell and buy lists; clothing stores replace each clothing entry with the
 * Database copy for its index on Start.
 */
using UnityEngine;
using System.Collections.Generic;
[System.Serializable]
public class Store : MonoBehaviour
{
	public string storeName;

	public StoreType storeType;

	[Header("\tSells:")]
	public List<Item> itemsToSell = new List<Item>();

	public List<BuyableAnimal> animalsToSell = new List<BuyableAnimal>();

	public List<BuyableClothing> clothingsToSell = new List<BuyableClothing>();

	public List<FurnitureObject> furnituresToSell = new List<FurnitureObject>();

	public List<BuildingObject> buildingsToSell = new List<BuildingObject>();

	[Header("\tBuys:")]
	public List<Item> itemsToBuy = new List<Item>();

	public virtual void Start()
	{
		if (storeType == StoreType.CLOTHING)
		{
			for (int i = 0; i < clothingsToSell.Count; i++)
			{
				// Entries are overwritten in place, so each only needs a correct index beforehand.
				clothingsToSell[i] = Database.GetClothing(clothingsToSell[i].index);
			}
		}
	}

	public virtual void Update()
	{
	}
}
