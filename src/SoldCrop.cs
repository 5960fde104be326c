using System;

[Serializable()]
public class SoldCrop {
	public ItemIndex index;        //index of item
	public int count;            //how many were sold
	
	/// <summary>
	/// A single sale, so count starts at 1.
	/// </summary>
	public SoldCrop(ItemIndex itemIndex) {
		index = itemIndex;
		count = 1;
	}
	public SoldCrop(ItemIndex itemIndex, int _count) {
		index = itemIndex;
		count = _count;
	}
}
