/*
 * Waits until the attached Animation stops playing, then loads the next scene in build order.
 */
using UnityEngine;

[System.Serializable]
public class Splash : MonoBehaviour {

	public virtual void Start () {
	}

	public virtual void Update () {
		if (GetComponent<Animation>().isPlaying)
			return;
		
		Application.LoadLevel(Application.loadedLevel + 1);
	}
}
