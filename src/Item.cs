using System;

[Serializable()]
public class Item : Buyable  {
	/// <summary>
	/// Shared by every item and kept out of serialization, so it must be assigned before any lookup
	/// below runs.
	/// </summary>
	[NonSerialized]
	public static Database db;
	public ItemIndex index;            //item's index
	public int count;            //how many items is carried, will be deleted when players use this by throwing it or attacking
	public int charge;            //charges left, used up before count
	
	public Item(ItemIndex i, int c) {
		index = i;
		count = c;
	}
	public Item(ItemIndex i, int c, int ch) {
		index = i;
		count = c;
		charge = ch;
	}
	/// <summary>
	/// A default item is one empty NONE entry with count 1.
	/// </summary>
	public Item() {
		index = ItemIndex.NONE;
		count = 1;
		return;
	}
	
	public virtual ItemData Data { get { return db.items[(int)index]; } }
	/// <summary>
	/// Order matters: infinite items never consume anything, charges are spent before count, and
	/// count only drops for tossable items. A non-tossable item with no charges fails even when
	/// count is above zero.
	/// </summary>
	public virtual bool TryToUseThis() {
		if(db.items[(int)index].IsInfinite) {
			return true; 
		} else if(UseCharge() && charge > 0) {
			charge--; //don't delete when charges left
			return true;
		} else if(count > 0 && IsTossable() == true) { //if this is tossable and it has enough count left
			count--;
			return true;
		} else {
			return false;
		}
	}
	/// <summary>
	/// Must check the same conditions as TryToUseThis but change nothing, so it can be asked before
	/// the real use.
	/// </summary>
	public virtual bool CanPlaySFX() { //same condition as here: bool TryToUseThis()
		if(db.items[(int)index].IsInfinite) {
			return true;
		} else if(UseCharge() && charge > 0) {
			return true;
		} else if(count > 0 && IsTossable() == true) { //if this is tossable and it has enough count left
			return true;
		} else {
			return false;
		}
	}
	public virtual string Name { get { return db.items[(int)index].Name; } }
	public virtual ItemType Type() {
		return db.items[(int)index].ItemType;
	}
	public virtual float Stamina() {
		return db.items[(int)index].Stamina;
	}
	public virtual bool UseCharge() {
		return db.items[(int)index].UseCharge;
	}
	public virtual bool IsTossable() {
		return db.items[(int)index].IsTossable;
	}
	public virtual bool IsEatable { get { return db.items[(int)index].IsEatable; } }
	public virtual EatEffect ItemEatEffect() {
		return db.items[(int)index].eatEffect;
	}
	public virtual int EatEffectValue() {
		return db.items[(int)index].EatEffectValue();
	}
	public virtual bool CarryItem() {
		return db.items[(int)index].CarryItem();
	}
	public virtual UnityEngine.GameObject PrefabObject() {
		return db.items[(int)index].PrefabObject;
	}
	public virtual bool IsSellable() {
		return db.items[(int)index].IsSellable;
	}
	public virtual int SellPrice() {
		return db.items[(int)index].SellPrice;
	}
	public virtual int BuyPrice() {
		return db.items[(int)index].BuyPrice;
	}
	public virtual bool IsStackable() {
		return db.items[(int)index].IsStackable;
	}
	public virtual bool sellable { get { return Data.sellable; } }
	public virtual bool tossable { get { return Data.tossable; } }
}
