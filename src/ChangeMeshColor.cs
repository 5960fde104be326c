/*
 * Once at start, sets the "_MainColor" property of this renderer's material to the inspector
 * colour.
 */
using UnityEngine;

/// <summary>
/// Change mesh color.
/// </summary>
[System.Serializable]
public class ChangeMeshColor : MonoBehaviour
{
    public Color color;

    public virtual void Start()
    {
        GetComponent<MeshRenderer>().material.SetColor("_MainColor", color);
    }
}
