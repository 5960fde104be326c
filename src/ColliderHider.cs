/*
 * On start, destroys every MeshRenderer and MeshFilter on this object and its children, inactive
 * ones too. Colliders and other components stay.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Collider hider.
/// </summary>
[System.Serializable]
public class ColliderHider : MonoBehaviour
{
    public virtual void Start()
    {
        List<Component> list = new List<Component>();

        list.AddRange(GetComponentsInChildren(typeof(MeshRenderer), true));
        list.AddRange(GetComponentsInChildren(typeof(MeshFilter), true));

        foreach(Component component in list)
        {
          Object.Destroy(component);
        }
    }
}
