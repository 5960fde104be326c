using UnityEngine;

/// <summary>
/// Debug output that each caller switches on or off with its own flag.
/// </summary>
public static class Debugs {

	public static void Print (string message, bool debugIt) {
		if (debugIt)
			Debug.Log (message);
	}
}
