/*
 * One slot in an inventory, storage or store list. The SetItemBox overloads fill it from an item,
 * animal, clothing, furniture or building, choosing price and count text by the inventory type it
 * was spawned for. SetPieceBox fills it as a clothing piece in the customization list instead. The
 * stored index, type and buy price are read back in Select, which reports the choice to
 * PlayerInventory and to the nearest parent InventoryWindow or DoubleInventoryWindow.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityScript.Lang;

[System.Serializable]
public class ItemBox : MonoBehaviour
{
	[Header("\tProperties:")]
	public Buyable thisBuyable;
	public BuyableAnimal thisAnimal;
	public GameObject equipedIcon;
	public Image icon;
	public Text price;
	public Text itemName;
	public Text count;
	public Toggle toggle;
	/// <summary>
	/// Select copies this into PlayerInventory.single.selectedItem when the box is turned on.
	/// </summary>
	public int itemIndexOnInventory;
	/// <summary>
	/// Passed along with the buyable to DoubleInventoryWindow.SelectItem on selection.
	/// </summary>
	public InventoryType spawnedForInventoryType;
	/// <summary>
	/// Assigned only in the Store branch of each overload; other inventory types leave the value
	/// the box already held.
	/// </summary>
	public int itemBuyPrice;

	[Header("\tClothing Piece Properties:")]
	public BuyableClothing clothingPiece;

	public virtual void SetItemBox (Item item, int indexOnInventory, bool isEquiped, InventoryType inventoryType)
	{
		thisBuyable = item;
		if (item.Data.icon) {
			icon.sprite = item.Data.icon;
			// A fully transparent iconColor is treated as unset, so the icon is drawn white rather
			// than invisible.
			if (item.Data.iconColor.a == 0) {
				icon.color = Color.white;
			} else {
				icon.color = item.Data.iconColor;
			}
		} else {
			icon.sprite = null;
		}
		spawnedForInventoryType = inventoryType;

		// Bag and Storage show only the count, for example "x3"; BagToSell adds the sell price in
		// green; Store shows the buy price in red and no count. Any other type leaves the previous
		// price and count text.
		if (inventoryType == InventoryType.Bag) {
			price.text = string.Empty;
			count.text = "x" + item.count.ToString ();
		} else if (inventoryType == InventoryType.BagToSell) {
			price.text = string.Format ("<color=#7cce0e>${0}</color>", item.Data.sellPrice.ToString ());
			count.text = "x" + item.count.ToString ();
		} else if (inventoryType == InventoryType.Store) {
			price.text = string.Format ("<color=#ee1c24>${0}</color>", item.Data.buyPrice.ToString ());
			count.text = string.Empty;
			itemBuyPrice = item.Data.buyPrice;
		} else if (inventoryType == InventoryType.Storage) {
			price.text = string.Empty;
			count.text = "x" + item.count.ToString ();
		}
		itemName.text = item.Data.name;
		itemIndexOnInventory = indexOnInventory;
		// Only this Item overload honors isEquiped; the other overloads always hide the equipped
		// marker.
		if (isEquiped) {
			equipedIcon.SetActive (true);
		} else {
			equipedIcon.SetActive (false);
		}
	}

	/// <summary>
	/// Animals, clothing, furniture and buildings have no stack count, so the count text is cleared
	/// and its object hidden.
	/// </summary>
	public virtual void SetItemBox (BuyableAnimal animal, int indexOnInventory, bool isEquiped, InventoryType inventoryType)
	{
		thisBuyable = animal;
		if (animal.Data.icon) {
			icon.sprite = animal.Data.icon;
		} else {
			icon.sprite = null;
		}
		spawnedForInventoryType = inventoryType;
		count.text = string.Empty;

		if (inventoryType == InventoryType.Bag) {
			price.text = string.Empty;
		} else if (inventoryType == InventoryType.BagToSell) {
			// Unlike items, the sell price here is plain text without the green color tag.
			price.text = "$" + animal.Data.sellPrice.ToString ();
		} else if (inventoryType == InventoryType.Store) {
			price.text = string.Format ("<color=#ee1c24>${0}</color>", animal.Data.buyPrice.ToString ());
			itemBuyPrice = animal.Data.buyPrice;
		} else if (inventoryType == InventoryType.Storage) {
			price.text = string.Empty;
		}
		itemName.text = animal.Name ();
		count.gameObject.SetActive (false);
		equipedIcon.SetActive (false);
		itemIndexOnInventory = indexOnInventory;
	}

	public virtual void SetItemBox (BuyableClothing clothing, int indexOnInventory, bool isEquiped, InventoryType inventoryType)
	{
		thisBuyable = clothing;
		if (clothing.Data.icon) {
			icon.sprite = clothing.Data.icon;
		} else {
			icon.sprite = null;
		}
		spawnedForInventoryType = inventoryType;
		count.text = string.Empty;

		if (inventoryType == InventoryType.Bag) {
			price.text = string.Empty;
		} else if (inventoryType == InventoryType.BagToSell) {
			// Clothing shows no price when selling; only the Store branch reads Data.price.
			price.text = string.Empty;
		} else if (inventoryType == InventoryType.Store) {
			price.text = string.Format ("<color=#ee1c24>${0}</color>", clothing.Data.price.ToString ());
			itemBuyPrice = clothing.Data.price;
		} else if (inventoryType == InventoryType.Storage) {
			price.text = string.Empty;
		}
		itemName.text = clothing.Data.name;
		count.gameObject.SetActive (false);
		equipedIcon.SetActive (false);
		itemIndexOnInventory = indexOnInventory;
	}

	public virtual void SetItemBox (FurnitureObject furniture, int indexOnInventory, bool isEquiped, InventoryType inventoryType)
	{
		thisBuyable = furniture;
		if (furniture.Data.icon) {
			icon.sprite = furniture.Data.icon;
		} else {
			icon.sprite = null;
		}
		spawnedForInventoryType = inventoryType;
		count.text = string.Empty;

		if (inventoryType == InventoryType.Bag) {
			price.text = string.Empty;
		} else if (inventoryType == InventoryType.BagToSell) {
			price.text = "$" + furniture.Data.sellPrice.ToString ();
		} else if (inventoryType == InventoryType.Store) {
			price.text = string.Format ("<color=#ee1c24>${0}</color>", furniture.Data.buyPrice.ToString ());
			itemBuyPrice = furniture.Data.buyPrice;
		} else if (inventoryType == InventoryType.Storage) {
			price.text = string.Empty;
		}
		itemName.text = furniture.Data.name;
		count.gameObject.SetActive (false);
		equipedIcon.SetActive (false);
		itemIndexOnInventory = indexOnInventory;
	}

	public virtual void SetItemBox (BuildingObject building, int indexOnInventory, bool isEquiped, InventoryType inventoryType)
	{
		thisBuyable = building;
		if (building.Data.icon) {
			icon.sprite = building.Data.icon;
		} else {
			icon.sprite = null;
		}
		spawnedForInventoryType = inventoryType;
		count.text = string.Empty;

		if (inventoryType == InventoryType.Bag) {
			price.text = string.Empty;
		} else if (inventoryType == InventoryType.BagToSell) {
			price.text = "$" + building.Data.sellPrice.ToString ();
		} else if (inventoryType == InventoryType.Store) {
			price.text = string.Format ("<color=#ee1c24>${0}</color>", building.Data.buyPrice.ToString ());
			itemBuyPrice = building.Data.buyPrice;
		} else if (inventoryType == InventoryType.Storage) {
			price.text = string.Empty;
		}
		itemName.text = building.Data.name;
		count.gameObject.SetActive (false);
		equipedIcon.SetActive (false);
		itemIndexOnInventory = indexOnInventory;
	}

	/// <summary>
	/// Reparents the box without keeping its world position and joins the new parent's ToggleGroup,
	/// so the parent needs one. The icon is replaced only when the piece has one, otherwise the old
	/// sprite stays.
	/// </summary>
	public virtual void SetPieceBox (BuyableClothing piece, bool isEquiped, Transform parentToSet)
	{
		if (piece.icon)
			icon.sprite = piece.icon;
		itemName.text = piece.name;
		equipedIcon.SetActive (isEquiped);
		clothingPiece = piece;
		transform.SetParent (parentToSet, false);
		GetComponent<Toggle> ().group = parentToSet.GetComponent<ToggleGroup> ();
		price.text = string.Empty;
		count.text = string.Empty;
	}

	/// <summary>
	/// Ignores isOn being false, so only turning the toggle on selects this slot.
	/// </summary>
	public virtual void Select (bool isOn)
	{
		if (isOn) {
			PlayerInventory.single.selectedItem = itemIndexOnInventory;

			// An InventoryWindow parent takes precedence and receives the buyable cast to Item,
			// which is null for any buyable that is not an Item.
			if (GetComponentInParent<InventoryWindow> ()) {
				GetComponentInParent<InventoryWindow> ().SelectItem (thisBuyable as Item);
			} else if (GetComponentInParent<DoubleInventoryWindow> ()) {
				// The buy price is stored first, so it is already in place when SelectItem runs.
				GetComponentInParent<DoubleInventoryWindow> ().selectedItemBuyPrice = itemBuyPrice;
				GetComponentInParent<DoubleInventoryWindow> ().SelectItem (thisBuyable, spawnedForInventoryType);
			}
		}
	}

	/// <summary>
	/// Like Select, only the on state forwards the stored clothing piece to the customization.
	/// </summary>
	public virtual void SelectPiece (bool isOn)
	{
		if (isOn) {
			CharacterCustomization.single.SelectPiece (clothingPiece);
		}
	}

	public virtual void SetPriceVisible (bool visible)
	{
		price.gameObject.SetActive (visible);
	}

	public virtual void SetEquipedIcon (bool isEquiped)
	{
		equipedIcon.SetActive (isEquiped);
	}

	/// <summary>
	/// Turning the toggle off means a reopened list starts with nothing selected here; with isOn
	/// false, Select does nothing.
	/// </summary>
	public virtual void OnDisable ()
	{
		toggle.isOn = false;
	}
}
