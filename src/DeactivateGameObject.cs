/*
 * Exposes an overridable method that deactivates the GameObject it sits on.
 */
using System;
using UnityEngine;
[System.Serializable]
public class DeactivateGameObject : MonoBehaviour
{
	public virtual void DisableGameObject()
	{
		gameObject.SetActive(false);
	}
}
