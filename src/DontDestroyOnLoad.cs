/*
 * Keeps the object carrying this component alive across scene loads.
 */
using UnityEngine;

[System.Serializable]
public class DontDestroyOnLoad : MonoBehaviour
{
	void Awake ()
	{
		DontDestroyOnLoad (this);
	}
}
