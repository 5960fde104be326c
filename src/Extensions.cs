using UnityEngine;

/// <summary>
/// Extension methods the scripts call on engine types and arrays.
/// </summary>
public static class Extensions {

	/// <summary>
	/// Depth-first search of this transform and all its descendants for the first one with the
	/// given name; null when there is none.
	/// </summary>
	public static Transform Search (this Transform target, string name) {
		if (target.name == name)
			return target;

		for (int i = 0; i < target.childCount; i++) {
			Transform result = Search (target.GetChild (i), name);
			if (result != null)
				return result;
		}
		return null;
	}

	/// <summary>
	/// A copy of the vector with the given components replaced, e.g. v.Change(y: 0).
	/// </summary>
	public static Vector3 Change (this Vector3 vector, float? x = null, float? y = null, float? z = null) {
		if (x.HasValue) vector.x = x.Value;
		if (y.HasValue) vector.y = y.Value;
		if (z.HasValue) vector.z = z.Value;
		return vector;
	}

	/// <summary>
	/// Index of the first element equal to item, or -1.
	/// </summary>
	public static int IndexOf<T> (this T[] array, T item) {
		return System.Array.IndexOf (array, item);
	}

	public static bool Contains<T> (this T[] array, T item) {
		return System.Array.IndexOf (array, item) >= 0;
	}
}
