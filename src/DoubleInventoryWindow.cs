/*
 * Runs a two-pane transfer window: the left pane lists the player's bag (or, in a store, the bag
 * items that store buys, owned animals or owned furniture) and the right pane lists storage
 * contents or store stock. SetWindows and SetWindowsForStore bind the source lists and fill both
 * panes through the SpawnItems overloads, which take boxes from a pool. SelectItem records the
 * chosen entry, shows the matching buttons and resets amountToTransfer, which the Change*Amount
 * methods then cycle. Store, Take, Toss, Buy and Sell act through PlayerInventory and then call
 * ResetItems, which pools every box and rebuilds the panes with the setup the onStore flag names.
 * Disabling the window pools the boxes and, unless an animal purchase cleared
 * backToGameWhenDisable, ends the transfer and shopping state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class DoubleInventoryWindow : MonoBehaviour
{
	[Header("	Item Spawner Setup")]
	public bool hasItemsSpawned;
	/// <summary>
	/// Boxes currently shown in either pane; null before the first spawn and again after
	/// DestroyItems, which is why every SpawnItems overload creates it lazily.
	/// </summary>
	private List<GameObject> itemsSpawned;
	public GameObject itemBoxPrefab;

	[Header("	Bag Side Setup")]
	public List<Item> bagItemsToSpawn = new List<Item>();
	public List<BuyableAnimal> animalsToSpawn = new List<BuyableAnimal>();
	public List<FurnitureObject> furnituresToSpawn = new List<FurnitureObject>();
	public Transform bagItemsSpawnedParent;
	public Text bagTitle;

	[Header("	Storage Side Setup")]
	public List<Item> storageItemsToSpawn = new List<Item>();
	public Transform storageItemsSpawnedParent;
	public Text storageTitle;

	[Header("	Pool Properties")]
	public List<GameObject> itemBoxPool;

	[Header("	Right Window (Storage)")]
	public GameObject takeButton, takeAmountGO, storageIsFullGO;
	public int takeAmount;
	public Text takeAmountText;

	[Header("	Left Window (Bag)")]
	public GameObject storeButton, storeAmountGO;
	public int storeAmount;
	public Text storeAmountText;
	public GameObject bagIsFullGO;

	[Header("	  Sell Side:"), Header("	Selling Mode:")]
	public GameObject sellButton, sellAmountGO;
	public int sellAmount;
	public Text sellAmountText;
	public GameObject sellTotalValueGO;
	public Text sellTotalText;

	[Header("	  Buy Side:")]
	public GameObject buyButton, buyAmountGO;
	public int buyAmount;
	public Text buyAmountText;
	public GameObject buyTotalValueGO;
	public Text buyTotalText;

	public GameObject moneyBoxGO;
	public Text moneyText;
	public GameObject nothingToSellGO;

	[Header("	Others")]
	public Text windowDescriptionText;
	/// <summary>
	/// Decides whether ResetItems rebuilds through SetWindowsForStore or SetWindows.
	/// </summary>
	public bool onStore;
	public InventoryType rightInventoryType;
	public GameObject tossButton;
	public Buyable selectedItem;
	/// <summary>
	/// Quantity shared by every action; SelectItem sets it to 1, or to 0 when money is short, and
	/// Store, Take, item Buy and item Sell return early on 0.
	/// </summary>
	public int amountToTransfer;
	public ToggleGroup toggleGroup;
	public bool bagIsFull, storageIsFull;
	public GameObject notEnoughMoneyGO;
	public Store currentStore;
	/// <summary>
	/// Compared with the player's money when a store entry is selected; no code here assigns it.
	/// </summary>
	public int selectedItemBuyPrice;
	public List<GameObject> gameObjectsToDisable;
	/// <summary>
	/// Lets Toss choose between removing from the bag and tossing from storage.
	/// </summary>
	public InventoryType selectedItemSide;
	/// <summary>
	/// Cleared only by BeginBuyAnimal, so that disabling the window during an animal purchase does
	/// not end the transfer and shopping state.
	/// </summary>
	public bool backToGameWhenDisable = true;

	public virtual void OnEnable()
	{
		// Reset on every enable, so a false left by an earlier animal purchase does not carry into
		// the next session.
		backToGameWhenDisable = true;

		foreach (GameObject go in gameObjectsToDisable) go.SetActive(false);
	}

	public virtual void OnDisable()
	{
		// Boxes go back to the pool before the window closes, so the next opening reuses them
		// instead of instantiating new ones.
		DestroyItems();
		moneyBoxGO.SetActive(false);
		if (backToGameWhenDisable)
		{
			PlayerInventory.single.EndTransfer();
			PlayerInventory.single.EndShopping();
		}
	}

	public virtual void SetWindows()
	{
		onStore = false;
		moneyBoxGO.SetActive(false);
		SetSellTotal(0, 0);
		SetBuyTotal(0, 0);
		storeButton.SetActive(false);
		storeAmountGO.SetActive(false);
		bagIsFullGO.SetActive(false);
		nothingToSellGO.SetActive(false);
		buyButton.SetActive(false);
		takeButton.SetActive(false);
		takeAmountGO.SetActive(false);
		storageIsFullGO.SetActive(false);
		notEnoughMoneyGO.SetActive(false);
		// These assignments share the PlayerInventory lists rather than copying them, so edits
		// made here, such as TossOnStorage removing an entry, change the player's own lists.
		bagItemsToSpawn = PlayerInventory.single.items;
		storageItemsToSpawn = PlayerInventory.single.itemsOnWindow;
		bagTitle.text = string.Format("Bag {0}/{1}", PlayerInventory.single.totalItemsInBag, PlayerInventory.single.bagCapacity);
		// The storage count is the number of stacks in the list, not the sum of their counts.
		storageTitle.text = string.Format("Storage {0}/{1}", storageItemsToSpawn.Count, PlayerInventory.single.storage.storage.storageCapacity);
		rightInventoryType = InventoryType.Storage;
		windowDescriptionText.text = "Select items to transfer or to take.";
		// Run before spawning so the full flags that SelectItem reads match the lists just bound.
		CheckCapacities();
		SpawnItems(bagItemsToSpawn, bagItemsSpawnedParent, InventoryType.Bag);
		SpawnItems(storageItemsToSpawn, storageItemsSpawnedParent, InventoryType.Storage);
	}

	public virtual void SetWindowsForStore(Store store)
	{
		onStore = true;
		moneyBoxGO.SetActive(true);
		moneyText.text = "$" + PlayerInventory.Money();
		SetSellTotal(0, 0);
		SetBuyTotal(0, 0);
		buyButton.SetActive(false);
		buyAmountGO.SetActive(false);
		sellButton.SetActive(false);
		sellAmountGO.SetActive(false);
		bagIsFullGO.SetActive(false);
		nothingToSellGO.SetActive(false);
		notEnoughMoneyGO.SetActive(false);
		currentStore = store;
		
		// The left pane follows the store's own storeType, while the right pane further down
		// follows PlayerInventory.single.storeType. For CLOTHING or BUILDING neither left-side
		// switch has a case, so the left pane gets no boxes and the bag title keeps its earlier
		// text.
		switch (store.storeType)
		{
		case StoreType.ITEMS:
			bagTitle.text = string.Format("Bag {0}/{1}", PlayerInventory.single.totalItemsInBag, PlayerInventory.single.bagCapacity);
			bagItemsToSpawn = PlayerInventory.single.items;
			break;
		case StoreType.ANIMALS:
			bagTitle.text = "My Animals: " + AnimalManager.single.animals.Count;
			animalsToSpawn = AnimalManager.single.animals;
			break;
		case StoreType.FURNITURE:
			bagTitle.text = "My Furnitures: " + FurnishSystem.single.furnitureInventory.Count;
			furnituresToSpawn = FurnishSystem.single.furnitureInventory;
			break;
		}

		storageItemsToSpawn = PlayerInventory.single.itemsOnWindow;
		windowDescriptionText.text = "Select items to sell or to buy.";
		storageTitle.text = PlayerInventory.single.storeName;
		rightInventoryType = InventoryType.Store;
		// With rightInventoryType set to Store, only bagIsFull is refreshed here; storageIsFull
		// keeps its last value.
		CheckCapacities();
		
		switch (currentStore.storeType)
		{
		case StoreType.ITEMS:
			SpawnItems(bagItemsToSpawn, bagItemsSpawnedParent, InventoryType.BagToSell);
			break;
		case StoreType.ANIMALS:
			SpawnItems(animalsToSpawn, bagItemsSpawnedParent, InventoryType.BagToSell);
			break;
		case StoreType.FURNITURE:
			SpawnItems(furnituresToSpawn, bagItemsSpawnedParent, InventoryType.BagToSell);
			break;
		}
		
		switch (PlayerInventory.single.storeType)
		{
		case StoreType.ITEMS:
			SpawnItems(storageItemsToSpawn, storageItemsSpawnedParent, InventoryType.Store);
			break;
		case StoreType.ANIMALS:
			SpawnItems(PlayerInventory.single.animalsOnWindow, storageItemsSpawnedParent, InventoryType.Store);
			break;
		case StoreType.CLOTHING:
			SpawnItems(PlayerInventory.single.clothingsOnWindow, storageItemsSpawnedParent, InventoryType.Store);
			break;
		case StoreType.FURNITURE:
			SpawnItems(PlayerInventory.single.furnituresOnWindow, storageItemsSpawnedParent, InventoryType.Store);
			break;
		case StoreType.BUILDING:
			SpawnItems(PlayerInventory.single.buildingsOnWindow, storageItemsSpawnedParent, InventoryType.Store);
			break;
		}
	}

	/// <summary>
	/// For each entry the store wants, in the store's order, adds the first bag item with the same
	/// index. A store buying [A, B] against a bag [B, C, A, A] yields [A (the first one), B]; a
	/// repeated index in itemsToBuy adds the same bag item twice.
	/// </summary>
	public virtual List<Item> ItemsSellableToStore(List<Item> itemList)
	{
		List<Item> list = new List<Item>();
		foreach (Item storeItem in currentStore.itemsToBuy)
		{
			foreach (Item bagItem in itemList)
			{
				if (bagItem.index == storeItem.index)
				{
					list.Add(bagItem);
					break;
				}
			}
		}
		return list;
	}

	/// <summary>
	/// Linear scan matching by index alone; an empty itemsToBuy list makes every item unsellable.
	/// </summary>
	public virtual bool DoesTheStoreBuysThis(Item bagItem)
	{
		foreach (Item item in currentStore.itemsToBuy)
		{
			if (item.index == bagItem.index) return true;
		}
		return false;
	}

	public virtual void ResetItems()
	{
		// The old boxes must be pooled first, or the rebuilt panes would be appended beside the
		// stale ones.
		DestroyItems();
		if (onStore)
		{
			SetWindowsForStore(currentStore);
		}
		else
		{
			SetWindows();
		}
	}

	public virtual void CheckCapacities()
	{
		// Fullness is an exact equality test against capacity.
		bagIsFull = (PlayerInventory.single.totalItemsInBag == PlayerInventory.single.bagCapacity);
		if (rightInventoryType == InventoryType.Storage)
		{
			storageIsFull = (storageItemsToSpawn.Count == PlayerInventory.single.storage.storage.storageCapacity);
		}
	}

	public virtual void SpawnItems(List<Item> itemList, Transform itemsParent, InventoryType listType)
	{
		if (itemsSpawned == null) itemsSpawned = new List<GameObject>();

		// The "nothing to sell" notice is shown first and hidden as soon as any item the store
		// buys is found, so an empty list leaves it visible.
		if (listType == InventoryType.BagToSell)
		{
			nothingToSellGO.SetActive(true);
			foreach (Item item in itemList)
			{
				if (!DoesTheStoreBuysThis(item)) continue; nothingToSellGO.SetActive(false);
				break;
			}
		}

		// Counts every entry, skipped ones included, so the index passed to each box stays its
		// position in the source list: in [NONE, A, B] with A not bought, B still gets index 2.
		int itemIndex = 0;
		foreach (Item item in itemList)
		{
			if (item.index != ItemIndex.NONE)
			{
				if (listType == InventoryType.BagToSell && !DoesTheStoreBuysThis(item)) { itemIndex++; continue; }
				// Store stock hides unique items the player already owns.
				if (listType == InventoryType.Store && PlayerInventory.DoesPlayerHasThisUniqueItem(item)) { itemIndex++; continue; }

				GameObject itemBoxInstance = CreateItemBoxInstance();
				bool activeItem = false;
				// Only bag boxes can be marked as the active item, by matching their list position
				// with PlayerInventory.single.activeItem.
				if (listType == InventoryType.Bag) activeItem = (itemIndex == PlayerInventory.single.activeItem);
				ItemBox itemBoxScript = itemBoxInstance.GetComponent<ItemBox>();
				itemBoxScript.SetItemBox(item, itemIndex, activeItem, listType);
				// Passing false keeps the box's local layout values instead of preserving its
				// world position under the new parent.
				itemBoxInstance.transform.SetParent(itemsParent.transform, false);
				// All boxes in both panes share one toggle group, so at most one box in the window
				// is on at a time.
				itemBoxInstance.GetComponent<Toggle>().group = toggleGroup;
				itemsSpawned.Add(itemBoxInstance);
			}
			itemIndex++;
		}

		hasItemsSpawned = true;
	}

	public virtual void SpawnItems(List<BuyableAnimal> animalList, Transform itemsParent, InventoryType listType)
	{
		if (itemsSpawned == null) itemsSpawned = new List<GameObject>();
		
		int itemIndex = 0;
		foreach (BuyableAnimal animal in animalList)
		{
			// Store animals are hidden when the player cannot buy them or has no building capacity
			// for their type; skipped entries still advance the index.
			if (listType == InventoryType.Store)
			{
				if (!AnimalManager.single.CanBuyThisAnimal(animal)) { itemIndex++; continue; }
				if (!BuildingManager.single.HasCapacity(animal.animalType)) { itemIndex++; continue; }
			}

			GameObject itemBoxInstance = CreateItemBoxInstance();
			bool activeItem = false;
			if (listType == InventoryType.Bag) activeItem = (itemIndex == PlayerInventory.single.activeItem);
			ItemBox itemBox = itemBoxInstance.GetComponent<ItemBox>();
			itemBox.SetItemBox(animal, itemIndex, activeItem, listType);
			itemBoxInstance.transform.SetParent(itemsParent.transform, false);
			itemBoxInstance.GetComponent<Toggle>().group = toggleGroup;
			itemsSpawned.Add(itemBoxInstance);
			itemIndex++;
		}

		hasItemsSpawned = true;
	}

	public virtual void SpawnItems(List<BuyableClothing> itemList, Transform itemsParent, InventoryType listType)
	{
		if (itemsSpawned == null) itemsSpawned = new List<GameObject>();

		int itemIndex = 0;
		foreach (BuyableClothing clothing in itemList)
		{
			// Owned pieces and pieces incompatible with the character's gender are skipped
			// whatever listType is; both skip paths advance the index so it stays the source
			// position.
			if (CharacterCustomization.single.wardrobe.HasClothing(clothing)) itemIndex++;
			else if (!CharacterCustomization.single.wardrobe.IsPieceCompatibleWithGender(clothing)) itemIndex++;
			else
			{
				GameObject itemBoxInstance = CreateItemBoxInstance();
				bool activeItem = false;
				if (listType == InventoryType.Bag) activeItem = (itemIndex == PlayerInventory.single.activeItem);
				ItemBox itemBox = itemBoxInstance.GetComponent<ItemBox>();
				itemBox.SetItemBox(clothing, itemIndex, activeItem, listType);
				itemBoxInstance.transform.SetParent(itemsParent.transform, false);
				itemBoxInstance.GetComponent<Toggle>().group = toggleGroup;
				itemsSpawned.Add(itemBoxInstance);
				itemIndex++;
			}
		}
		
		hasItemsSpawned = true;
	}

	public virtual void SpawnItems(List<FurnitureObject> itemList, Transform itemsParent, InventoryType listType)
	{
		if (itemsSpawned == null) itemsSpawned = new List<GameObject>();

		int itemIndex = 0;
		// Furniture is never filtered, so every entry gets a box.
		foreach (FurnitureObject furniture in itemList)
		{
			GameObject itemBoxInstance = CreateItemBoxInstance();
			bool activeItem = false;
			if (listType == InventoryType.Bag) activeItem = (itemIndex == PlayerInventory.single.activeItem);
			ItemBox itemBox = itemBoxInstance.GetComponent<ItemBox>();
			itemBox.SetItemBox(furniture, itemIndex, activeItem, listType);
			itemBoxInstance.transform.SetParent(itemsParent.transform, false);
			itemBoxInstance.GetComponent<Toggle>().group = toggleGroup;
			itemsSpawned.Add(itemBoxInstance);
			itemIndex++;
		}

		hasItemsSpawned = true;
	}

	public virtual void SpawnItems(List<BuildingObject> itemList, Transform itemsParent, InventoryType listType)
	{
		if (itemsSpawned == null) itemsSpawned = new List<GameObject>();

		int itemIndex = 0;
		foreach (BuildingObject building in itemList)
		{
			// Buildings already owned or not buildable are skipped, still advancing the index.
			if (BuildingManager.single.HasBuilding(building.Data) || !BuildingManager.single.CanBuildThis(building.Data)) itemIndex++;
			else
			{
				GameObject itemBoxInstance = CreateItemBoxInstance();
				bool activeItem = false;
				if (listType == InventoryType.Bag) activeItem = (itemIndex == PlayerInventory.single.activeItem);
				ItemBox itemBox = itemBoxInstance.GetComponent<ItemBox>();
				itemBox.SetItemBox(building, itemIndex, activeItem, listType);
				itemBoxInstance.transform.SetParent(itemsParent.transform, false);
				itemBoxInstance.GetComponent<Toggle>().group = toggleGroup;
				itemsSpawned.Add(itemBoxInstance);
				itemIndex++;
			}
		}

		hasItemsSpawned = true;
	}

	public virtual GameObject CreateItemBoxInstance()
	{
		GameObject itemBox = null;
		// A reused box is activated and moved to the end of its current parent's children; an
		// empty pool falls back to instantiating the prefab.
		if (itemBoxPool.Count > 0)
		{
			itemBoxPool[0].SetActive(true);
			itemBoxPool[0].transform.SetAsLastSibling();
			itemBox = itemBoxPool[0];
			itemBoxPool.RemoveAt(0);
		}
		else itemBox = Instantiate(itemBoxPrefab);
		return itemBox;
	}

	public virtual void DestroyItems()
	{
		if (itemsSpawned != null)
		{
			foreach (GameObject itemBox in itemsSpawned)
			{
				// Boxes are returned to the pool, not destroyed.
				DestroyItemBoxInstance(itemBox);
			}
		}
		itemsSpawned = null;
		hasItemsSpawned = false;
	}

	public virtual void DestroyItemBoxInstance(GameObject itemBox)
	{
		itemBoxPool.Add(itemBox);
		// Hiding rather than destroying keeps the object alive for CreateItemBoxInstance to hand
		// out again.
		itemBox.SetActive(false);
	}

	public virtual void SelectItem(Buyable item, InventoryType inventoryType)
	{
		selectedItem = item;
		// An exact type match, so the toss button changes only for plain Item entries; other types
		// keep its previous state unless the Store branch below hides it.
		if (item.GetType() == typeof(Item)) tossButton.SetActive(((Item)item).Data.tossable);
		// Every button, amount selector and warning is reset first, so only the branch for this
		// side decides what is shown.
		SetSellTotal(0, 0);
		SetBuyTotal(0, 0);
		takeAmountGO.SetActive(false);
		takeButton.SetActive(false);
		storeAmountGO.SetActive(false);
		storeButton.SetActive(false);
		buyButton.SetActive(false);
		buyAmountGO.SetActive(false);
		sellButton.SetActive(false);
		sellAmountGO.SetActive(false);

		storageIsFullGO.SetActive(false);
		bagIsFullGO.SetActive(false);
		notEnoughMoneyGO.SetActive(false);
		selectedItemSide = inventoryType;

		if (inventoryType == InventoryType.Bag)
		{
			// The Bag branch casts to Item, so bag entries must be Item objects.
			Item bagItem = (Item)item;
			if (bagItem.count > 1) storeAmountGO.SetActive(true);
			if (!storageIsFull) storeButton.SetActive(true);
			else storageIsFullGO.SetActive(true);
			storeAmountText.text = "x1";
			amountToTransfer = 1;
		}
		else if (inventoryType == InventoryType.BagToSell)
		{
			Item bagItem = item as Item;
			Type type = item.GetType();

			if (type == typeof(Item))
			{
				if (bagItem.Data.sellable)
				{
					sellButton.SetActive(true);
					if (bagItem.count > 1) sellAmountGO.SetActive(true);
				}
			}
			else if (type == typeof(BuyableAnimal))
			{
				sellAmountGO.SetActive(false);
				sellButton.SetActive(true);
			}
			else if (type == typeof(FurnitureObject))
			{
				sellAmountGO.SetActive(false);
				sellButton.SetActive(true);
			}

			sellAmountText.text = "x1";
			amountToTransfer = 1;
		}
		else if (inventoryType == InventoryType.Storage)
		{
			Item storageItem = (Item)item;
			if (storageItem.count > 1) takeAmountGO.SetActive(true);
			// With a full bag, taking is still allowed when the item can stack onto an existing
			// bag entry.
			if (!bagIsFull) takeButton.SetActive(true);
			else
			{
				print("bag");
				if (PlayerInventory.single.CanStackOnInventory(storageItem))
				{
					takeButton.SetActive(true);
					takeAmountGO.SetActive(true);
				}
				else bagIsFullGO.SetActive(true);
			}
			takeAmountText.text = "x1";
			amountToTransfer = 1;
		}
		else if (inventoryType == InventoryType.Store)
		{
			tossButton.SetActive(false);
			Item storeItem;
			// With a full bag in an item store, buying needs a stackable item; other store types
			// ignore bag fullness. Unique items never show an amount selector.
			if (bagIsFull)
			{
				if (PlayerInventory.single.storeType == StoreType.ITEMS)
				{
					if (PlayerInventory.single.CanStackOnInventory((Item)item))
					{
						buyButton.SetActive(true);
						print("1");
						if (item.GetType() == typeof(Item))
						{
							storeItem = (Item)item;
							buyAmountGO.SetActive(!storeItem.Data.unique);
						}
						else buyAmountGO.SetActive(false);
					}
					else
					{
						bagIsFullGO.SetActive(true);
						buyAmountGO.SetActive(false);
						buyButton.SetActive(false);
					}
				}
				else
				{
					buyButton.SetActive(true);
					if (item.GetType() == typeof(Item))
					{
						storeItem = (Item)item;
						buyAmountGO.SetActive(!storeItem.Data.unique);
					}
					else buyAmountGO.SetActive(false);
				}
			}
			else
			{
				buyButton.SetActive(true);
				if (item.GetType() == typeof(Item))
				{
					storeItem = (Item)item;
					buyAmountGO.SetActive(!storeItem.Data.unique);
				}
				else buyAmountGO.SetActive(false);
			}
			// When money is below selectedItemBuyPrice, the amount is set to 0 and the buy button
			// hidden, so an item Buy returns early.
			if (PlayerInventory.Money() < selectedItemBuyPrice)
			{
				buyAmountText.text = "x0";
				amountToTransfer = 0;
				notEnoughMoneyGO.SetActive(true);
				buyButton.SetActive(false);
			}
			else
			{
				buyAmountText.text = "x1";
				amountToTransfer = 1;
			}
		}
	}

	public virtual void Store()
	{
		// Zero means the amount selector was cycled down to nothing, so there is nothing to move.
		if (amountToTransfer == 0) return;
		PlayerInventory.single.TransferToStorage((Item)selectedItem, amountToTransfer);
		ResetItems();
	}

	public virtual void Take()
	{
		if (amountToTransfer == 0) return;
		PlayerInventory.single.TakeFromStorage((Item)selectedItem, amountToTransfer);
		ResetItems();
	}

	public virtual void Toss()
	{
		// The bag side removes through PlayerInventory's own selected item, storage goes through
		// TossOnStorage, and the Store side only refreshes.
		if (selectedItemSide == InventoryType.Bag || selectedItemSide == InventoryType.BagToSell) 
			PlayerInventory.single.RemoveSelectedItemFromInventory(amountToTransfer);
		else if (selectedItemSide == InventoryType.Storage) TossOnStorage();
		ResetItems();
	}

	public virtual void TossOnStorage()
	{
		Item item = (Item)selectedItem;
		// The count is lowered on the shared object itself. The amount comes from
		// ChangeTakeAmount, which keeps it between 0 and count, so a stack of 3 tossed by 3
		// reaches 0 and is removed.
		item.count -= amountToTransfer;
		// When the stack reaches zero, the selection is cleared so that it is not reused, and the
		// toss button goes with it.
		if (item.count == 0)
		{
			selectedItem = null;
			tossButton.SetActive(false);
			storageItemsToSpawn.Remove(item);
		}
	}

	public virtual void Buy()
	{
		// Animal purchases skip the amount check and hand off to the naming flow instead of buying
		// and refreshing here.
		if (currentStore.storeType == StoreType.ANIMALS) BeginBuyAnimal((BuyableAnimal)selectedItem);
		else
		{
			if (amountToTransfer == 0) return;
			PlayerInventory.single.Buy(selectedItem, amountToTransfer);
			ResetItems();
		}
	}

	public virtual void BeginBuyAnimal(BuyableAnimal animal)
	{
		Transform cameraFaceTransform = null;
		// The camera anchor is found by scene object name; animal types with no case leave it
		// null.
		switch (animal.animalType)
		{
		case AnimalType.CHICKEN:
			cameraFaceTransform = GameObject.Find("Camera Face Chicken Transform").transform;
			break;
		case AnimalType.COW:
			cameraFaceTransform = GameObject.Find("Camera Face Cow Transform").transform;
			break;
		case AnimalType.SHEEP:
			cameraFaceTransform = GameObject.Find("Camera Face Sheep Transform").transform;
			break;
		}
		GameController.gamePaused = true;
		CameraController.single.CopyTransformOf(cameraFaceTransform);
		CameraController.single.followTarget = false;
		UIController.single.buyableAnimal = animal;
		UIController.single.isBuyingAnimal = true;
		UIController.single.SetAnimalNamingPrompt(true);
		// Cleared before EndTransfer, so that OnDisable, whenever it runs, skips ending the
		// transfer and shopping while the naming prompt is open.
		backToGameWhenDisable = false;
		// Time scale is set back to 1 while gamePaused is raised.
		Time.timeScale = 1;
		UIController.single.EndTransfer();
	}

	public virtual void Sell()
	{
		// Item stores honour the chosen amount and its zero guard, animals and furniture always
		// sell exactly one, and other store types sell nothing but still refresh.
		switch (currentStore.storeType)
		{
		case StoreType.ITEMS:
			if (amountToTransfer == 0) return;
			PlayerInventory.single.Sell(selectedItem, amountToTransfer);
			break;
		case StoreType.ANIMALS:
			PlayerInventory.single.Sell(selectedItem, 1);
			break;
		case StoreType.FURNITURE:
			PlayerInventory.single.Sell(selectedItem, 1);
			break;
		}
		ResetItems();
	}

	public virtual void ChangeStoreAmount(int changeAmount)
	{
		amountToTransfer = amountToTransfer + changeAmount;
		// Mathf.Repeat wraps the amount into 0..count: with count 5, stepping up from 5 gives
		// Repeat(6, 6) = 0, and stepping down from 0 gives Repeat(-1, 6) = 5.
		amountToTransfer = (int)Mathf.Repeat((float)amountToTransfer, (float)(((Item)selectedItem).count + 1));
		storeAmountText.text = "x" + amountToTransfer;
	}

	public virtual void ChangeTakeAmount(int changeAmount)
	{
		amountToTransfer = amountToTransfer + changeAmount;
		amountToTransfer = (int)Mathf.Repeat((float)amountToTransfer, (float)(((Item)selectedItem).count + 1));
		takeAmountText.text = "x" + amountToTransfer;
	}

	public virtual void ChangeBuyAmount(int changeAmount)
	{
		int itemPrice = 0;

		// The price is chosen by the runtime type name; a type with no case leaves it at 0.
		switch (selectedItem.GetType().Name)
		{
		case "Item":
			itemPrice = ((Item)selectedItem).BuyPrice();
			break;

		case "BuyableAnimal":
			itemPrice = ((BuyableAnimal)selectedItem).Data.buyPrice;
			break;

		case "BuyableClothing":
			itemPrice = ((BuyableClothing)selectedItem).Data.price;
			break;

		case "FurnitureObject":
			itemPrice = ((FurnitureObject)selectedItem).Data.buyPrice;
			break;

		case "BuildingObject":
			itemPrice = ((BuildingObject)selectedItem).Data.buyPrice;
			break;
		}

		// A zero price is raised to 1 so the division below cannot divide by zero; free items then
		// cycle up to the money amount itself.
		if (itemPrice == 0) itemPrice = 1;
		amountToTransfer = amountToTransfer + changeAmount;
		// The upper bound is the number of units affordable: when Money() yields an integer, 50
		// money at price 12 gives 50 / 12 = 4, so the amount cycles through 0..4.
		amountToTransfer = (int)Mathf.Repeat((float)amountToTransfer, (float)((PlayerInventory.Money() / itemPrice) + 1));
		buyAmountText.text = "x" + amountToTransfer;
		SetBuyTotal(amountToTransfer, itemPrice);
	}

	public virtual void ChangeSellAmount(int changeAmount)
	{
		amountToTransfer = amountToTransfer + changeAmount;
		// Casts to Item, so this amount cycle applies only to item stacks; it wraps into 0..count
		// like the take and store amounts.
		amountToTransfer = (int)Mathf.Repeat((float)amountToTransfer, (float)(((Item)selectedItem).count + 1));
		sellAmountText.text = "x" + amountToTransfer;
		SetSellTotal(amountToTransfer, ((Item)selectedItem).SellPrice());
	}

	public virtual void SetSellTotal(int amount, int unitPrice)
	{
		// Amounts of 0 or 1 hide the total, which is how the (0, 0) calls clear it; selling 3 at
		// 20 shows "Total: $60".
		if (amount <= 1)
		{
			sellTotalValueGO.SetActive(false);
			return;
		}
		sellTotalText.text = string.Format("Total: ${0}", amount * unitPrice);
		sellTotalValueGO.SetActive(true);
	}

	public virtual void SetBuyTotal(int amount, int unitPrice)
	{
		// Same rule as SetSellTotal: buying 4 at 12 shows "Total: $48", and 0 or 1 hides the line.
		if (amount <= 1)
		{
			buyTotalValueGO.SetActive(false);
			return;
		}
		buyTotalText.text = string.Format("Total: ${0}", amount * unitPrice);
		buyTotalValueGO.SetActive(true);
	}
}
