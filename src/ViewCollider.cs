using UnityEngine;

/// <summary>
/// Flags whether anything other than the safe area is inside this trigger.
/// </summary>
[System.Serializable]
public class ViewCollider : MonoBehaviour {

	public bool blockedPath;

	void OnTriggerEnter(Collider other){
		if (other.name != "SafeArea") blockedPath = true;
	}

	void OnTriggerExit(Collider other){
		// Any exit clears the flag, even while another collider is still inside.
		if (other) blockedPath = false;
	}
}
