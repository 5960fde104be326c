using System;

[Serializable()]
public class SoldCrop {
	public ItemIndex index;        //index of item
	public int count;            //how many were sold
	
	/// <summary>
	/// A single sale, so count starts at 1.
	/// </summary>
	public SoldCrop(ItemIndex i) {
		index = i;
		count = 1;
	}
	public SoldCrop(ItemIndex i, int _count) {
		index = i;
		count = _count;
	}
}
