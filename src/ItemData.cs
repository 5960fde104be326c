using System;
using UnityEngine;

/// <summary>
/// Serializable definition of one item kind. The virtual properties below let subclasses change
/// values without touching the stored fields.
/// </summary>
[Serializable()]
public class ItemData {
	public string name;            //name of item
	public ItemIndex index;            //index of item
	public ItemType itemType;        //what type of item (tool, sellable material, equipment)
	public SeedType seedType;        //if seed, what kind it is
	public bool usable;            //if item is usable
	public bool tossable;        //able to place item in the game world when this item is being held
	public bool destroyWhenToss;    //if this item decreases count when thrown
	public float destroyDelay;        //delay of prefab destruction
	public bool sellable;            //can this be sold
	public int sellPrice;            //selling price
	public int buyPrice;
	public bool stackable;
	public bool unique = false;
	public bool infinite = false;
	public bool useCharge = false;    //if this item should not be deleted when used
	public bool chargeUse;
	public float stamina;
	public bool eatable;            //if this item is eatable
	public bool drinkAnimation;    //if animation of eating should look like drinking
	public EatEffect eatEffect;    //stat to change upon eating this
	public float eatEffectValue = 0;    //value to add to the above stat upon eating
	public ItemIndex upgrade;
	public Sprite icon;        //icon on inventory slot
	public Color iconColor;    //color of icon on inventory slot
	public GameObject prefab;
	public AudioClip soundEffect;        //sound used when item is being used
	
	//constructor
	public ItemData() {
		// Color is a struct that defaults to all zeros, alpha included, so without this the slot
		// icon would draw fully transparent.
		iconColor = Color.white;
	}
	
	//virtual functions for subclasses
	public virtual string Name { get { return name; } }
	public virtual ItemType ItemType { get { return itemType; } }
	public virtual SeedType SeedType { get { return seedType; } }
	public virtual bool IsUsable { get { return usable; } }
	public virtual bool IsTossable { get { return tossable; } }
	public virtual bool IsInfinite { get { return infinite; } }
	public virtual bool UseCharge { get { return useCharge; } }
	public virtual float Stamina { get { return stamina; } }
	public virtual bool IsEatable { get { return eatable; } }
	/// <summary>
	/// The cast truncates toward zero, so 2.7 gives 2 and -1.5 gives -1.
	/// </summary>
	public virtual int EatEffectValue() {
		return (int)eatEffectValue;
	}
	/// <summary>
	/// Only NONE, TOOL and SEED are excluded, so every other item type, including any added later,
	/// counts as carried.
	/// </summary>
	public virtual bool CarryItem() {
		if(itemType == ItemType.NONE || itemType == ItemType.TOOL || itemType == ItemType.SEED) {
			return false;
		} else {
			return true;
		}
	}
	public virtual GameObject PrefabObject { get { return prefab; } }
	public virtual bool IsSellable { get { return sellable; } }
	public virtual int SellPrice { get { return sellPrice; } }
	public virtual int BuyPrice { get { return buyPrice; } }
	public virtual bool IsStackable { get { return stackable; } }
}
