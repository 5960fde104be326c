/*
 * Keeps an object alive across scene loads and removes duplicates after each load. When hideObject
 * is set, it also disables the object's renderers, colliders and gravity outside its home level.
 * Awake fixes the name and collects child components, and each load waits one frame before
 * checking.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class Persistence : MonoBehaviour
{
	public string gameObjectName;

	public string levelName;

	public bool hideObject;

	private MeshRenderer[] renderers;

	private Collider[] colliders;

	public MeshRenderer mainRenderer;

	public Collider mainCollider;

	public Rigidbody rigidBody;

	public bool setPersistenceOnAwake;

	public virtual void Awake()
	{
		UnityEngine.Object.DontDestroyOnLoad(gameObject);
		if (setPersistenceOnAwake)
		{
			// The name becomes the object name followed by the instance ID, giving each instance a
			// distinct lookup name.
			gameObjectName = RuntimeServices.op_Addition(gameObject.name, GetInstanceID());
			levelName = Application.loadedLevelName;
		}
		// Instantiated clones are renamed to the stored name so the lookup in Persistency finds
		// them.
		if (gameObject.name.Contains("(Clone)"))
		{
			gameObject.name = gameObjectName;
		}
		if (hideObject)
		{
			renderers = gameObject.GetComponentsInChildren<MeshRenderer>();
			colliders = gameObject.GetComponentsInChildren<Collider>();
		}
	}

	public virtual IEnumerator OnLevelWasLoaded()
	{
		// Waits a frame so objects from the new scene exist before the duplicate check.
		yield return null;
		Persistency();
	}

	public virtual void Persistency()
	{
		GameObject foundObject = GameObject.Find(name);
		// If another object with this name is found first, this one is a duplicate and is
		// destroyed; Destroy is deferred, so the rest of the method still runs this frame.
		if (foundObject != gameObject)
		{
			UnityEngine.Object.Destroy(gameObject);
		}
		if (hideObject)
		{
			// The child arrays are filled only in Awake, and only if hideObject was already set at
			// that point.
			if (Application.loadedLevelName != levelName)
			{
				foreach (MeshRenderer childRenderer in renderers)
				{
					childRenderer.enabled = false;
				}
				foreach (Collider childCollider in colliders)
				{
					childCollider.enabled = false;
				}
				if (mainRenderer)
				{
					mainRenderer.enabled = false;
				}
				if (mainCollider)
				{
					mainCollider.enabled = false;
				}
				if (rigidBody)
				{
					rigidBody.useGravity = false;
				}
				return;
			}
			foreach (MeshRenderer childRenderer in renderers)
			{
				childRenderer.enabled = true;
			}
			foreach (Collider childCollider in colliders)
			{
				childCollider.enabled = true;
			}
			if (mainRenderer)
			{
				mainRenderer.enabled = true;
			}
			if (mainCollider)
			{
				mainCollider.enabled = true;
			}
			if (rigidBody)
			{
				rigidBody.useGravity = true;
			}
		}
	}
}
