using UnityEngine;

/// <summary>
/// Flags whether anything other than the safe area is inside this trigger.
/// </summary>
[System.Serializable]
public class ViewCollider : MonoBehaviour {

	public bool blockedPath;
	int obstacles; // colliders inside other than the safe area

	void OnTriggerEnter(Collider other){
		if (other.name != "SafeArea") blockedPath = ++obstacles > 0;
	}

	void OnTriggerExit(Collider other){
		// The flag clears only when the last obstacle has left.
		if (other && other.name != "SafeArea") blockedPath = --obstacles > 0;
	}
}
