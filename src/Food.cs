/*
 * Food is an Item subtype with no fields or behavior of its own.
 */
using System;

[Serializable()]
public class Food : Item {
	/// <summary>
	/// Uses Item's two-argument constructor, so charge stays at zero.
	/// </summary>
	public Food(ItemIndex i, int c) : base (i, c) {
	}
}
