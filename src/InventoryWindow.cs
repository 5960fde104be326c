/*
 * Shows the player's items as a grid of toggle boxes and turns on the action buttons that fit the
 * selected item and the window mode. SetForBag loads the bag's items and starts SpawnItems, which
 * builds one ItemBox per non-empty slot one frame later. Equip, Unequip and Toss call into
 * PlayerInventory and then ResetItems rebuilds the grid so it shows the change. Boxes are recycled
 * through itemBoxPool. hasItemsSpawned stops SetForBag from spawning twice until DestroyItems
 * clears it. Opening the window turns the player animator off and closing it turns it back on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class InventoryWindow : MonoBehaviour
{
    [Header("Item Spawner Setup")]
    public bool hasItemsSpawned;
    public List<Item> itemsToSpawn = new List<Item>();
    /// <summary>
    /// Null means no boxes are spawned; DestroyItems checks for this before looping.
    /// </summary>
    List<GameObject> itemsSpawned;

    [Header("Inventory Setup")]
    public GameObject itemBoxPrefab;
    public Transform itemsSpawnedParent;
    public Text inventoryTitle;
    public InventoryType inventoryType;
    public Item selectedItem;

    [Header("Pool Properties")]
    public List<GameObject> itemBoxPool;

    [Header("Selected Item Options")]
    public GameObject equipButton;
    public GameObject unequipButton;
    public GameObject tossButton;
    public GameObject buyButton;
    public GameObject sellButton;
    public GameObject buyAmount;
    public GameObject totalValueBox;

    public virtual void OnEnable()
    {
        // Cleared on open so the buttons never act on an item chosen in an earlier session.
        selectedItem = null;
        PlayerAction.SetAnimator(false);
    }

    public virtual void OnDisable()
    {
        PlayerAction.SetAnimator(true);
        // Returning the boxes here also resets hasItemsSpawned, so the next SetForBag rebuilds the
        // grid.
        DestroyItems();
    }

    public virtual void ResetItems()
    {
        DestroyItems();
        // The rebuild happens a frame later, because SpawnItems yields before creating anything.
        StartCoroutine(SpawnItems());
    }

    public virtual void SetForBag()
    {
        inventoryType = InventoryType.Bag;

        if (!hasItemsSpawned)
        {
            int items = PlayerInventory.single.totalItemsInBag;
            int capacity = PlayerInventory.single.bagCapacity;
            inventoryTitle.text = string.Format("Bag ({0}/{1})", items, capacity);
            itemsToSpawn = PlayerInventory.single.items;
            StartCoroutine(SpawnItems());
        }
    }

    public virtual void SetForStore()
    {
        inventoryTitle.text = "Store";
    }

    public virtual void SelectItem(Item item)
    {
        selectedItem = item;

        // While the equipped item is selected, the toss button is left as it was; otherwise it
        // follows the item's tossable flag.
        if (!PlayerInventory.single.ActiveItemIsSelectedItem())
            tossButton.SetActive(item.Data.tossable);

        // shows the correct buttons depending on the situation
        if (inventoryType == InventoryType.Bag && !PlayerInventory.single.handIsBusy)
        {
            if (PlayerInventory.single.ActiveItemIsSelectedItem())
            {
                equipButton.SetActive(false);
                unequipButton.SetActive(true);
            }
            else if (!PlayerController.single.carryingItem)
            {
                unequipButton.SetActive(false);
                equipButton.SetActive(true);
            }
        }
        else
            equipButton.SetActive(false);

        // In sell mode the sell button follows the item's sellable flag.
        if (inventoryType == InventoryType.BagToSell)
            sellButton.SetActive(item.Data.sellable);

        if (inventoryType == InventoryType.Store)
            buyButton.SetActive(true);
    }

    public virtual void Buy() { }

    public virtual void Sell()
    {

    }

    public virtual void Equip()
    {
        // Equip runs as a coroutine while the grid rebuild below starts at once, so the rebuild
        // may read the inventory before equipping finishes.
        StartCoroutine(PlayerInventory.single.Equip());
        tossButton.SetActive(false);
        ResetItems();
    }

    public virtual void Unequip()
    {
        PlayerInventory.single.Unequip();
        if (!PlayerInventory.single.ActiveItemIsSelectedItem())
            tossButton.SetActive(selectedItem.Data.tossable);

        ResetItems();
    }

    public virtual void Toss()
    {
        // Nothing is tossed with no selection, an empty slot, or the item currently held as
        // active.
        if (selectedItem == null || (selectedItem != null
                && selectedItem.index == ItemIndex.NONE) ||
            selectedItem == PlayerInventory.single.ActiveItem)
            return;

        else
        {
            PlayerInventory.single.RemoveSelectedItemFromInventory();
            ResetItems();
        }

    }

    public virtual IEnumerator SpawnItems()
    {
        yield return null;

        itemsSpawned = new List<GameObject>();
        // Counts every slot, empty ones included, so the number stays the item's position in
        // itemsToSpawn and matches activeItem; with slots [A, NONE, B], B gets index 2.
        int itemIndexOnInventory = 0;

        foreach (Item item in itemsToSpawn)
        {
            if (item.index != ItemIndex.NONE)
            {
                GameObject newItemBox = CreateItemBoxInstance();

                bool isActiveItem = itemIndexOnInventory == PlayerInventory.single.activeItem;
                //if itemIndex is the active item, show it as active
                var itemBoxInstance = newItemBox.GetComponent<ItemBox>();
                itemBoxInstance.SetItemBox(item, itemIndexOnInventory, isActiveItem, inventoryType);

                newItemBox.transform.SetParent(itemsSpawnedParent.transform, false);
                // Joining the parent's ToggleGroup lets only one box be switched on at a time.
                newItemBox.GetComponent<Toggle>().group = itemsSpawnedParent.GetComponent<ToggleGroup>();

                itemsSpawned.Add(newItemBox);

                //if last selectedItem is previously this item, keep selected
                if (selectedItem != null && selectedItem == item)
                    newItemBox.GetComponent<Toggle>().isOn = true;

            }

            itemIndexOnInventory++;

        }

        // Without a real selection, every item action is hidden.
        if (selectedItem == null || (selectedItem != null && selectedItem.index == ItemIndex.NONE))
        {
            equipButton.SetActive(false);
            unequipButton.SetActive(false);
            tossButton.SetActive(false);
        }

        hasItemsSpawned = true;

    }

    public virtual void DestroyItems()
    {
        if (itemsSpawned != null)
        {
            foreach (GameObject itemBox in itemsSpawned)
            {
                DestroyItemBoxInstance(itemBox);
            }
        }

        itemsSpawned = null;
        hasItemsSpawned = false;
    }

    public virtual GameObject CreateItemBoxInstance()
    {
        GameObject newItemBox = null;

        //Use the pooled ItemBoxs first
        if (itemBoxPool.Count > 0)
        {
            itemBoxPool[0].SetActive(true);
            // Moving a reused box last keeps boxes in spawn order under the parent.
            itemBoxPool[0].transform.SetAsLastSibling();
            newItemBox = itemBoxPool[0];
            itemBoxPool.RemoveAt(0);
        }
        //Instantiate a new ItemBox
        else
        {
            newItemBox = Instantiate(itemBoxPrefab);
        }

        return newItemBox;
    }

    public virtual void DestroyItemBoxInstance(GameObject itemBox)
    {
        // Pooled boxes are only deactivated and stay under their parent, ready for
        // CreateItemBoxInstance.
        itemBoxPool.Add(itemBox);
        itemBox.SetActive(false);

    }
}
