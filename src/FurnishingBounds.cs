using UnityEngine;

/// <summary>
/// Sits on the room's bounds object (tag FurnishBounds): the floor area the furnish cursor and the
/// furniture must stay in.
/// </summary>
[System.Serializable]
public class FurnishingBounds : MonoBehaviour
{
    public Bounds cursorLimits;

    public void Awake()
    {
        // Limits left empty in the inspector are taken from the object's collider.
        if (cursorLimits.size == Vector3.zero && GetComponent<Collider>())
        {
            cursorLimits = GetComponent<Collider>().bounds;
        }
    }

    /// <summary>
    /// True when the given bounds reach past the limits on the floor (x or z); height is not
    /// checked.
    /// </summary>
    public bool IsOutsideMapLimits(Bounds furnitureBounds)
    {
        // A small tolerance keeps pieces that end exactly on the edge inside despite float error.
        const float tolerance = 0.01f;
        return furnitureBounds.min.x < cursorLimits.min.x - tolerance
            || furnitureBounds.max.x > cursorLimits.max.x + tolerance
            || furnitureBounds.min.z < cursorLimits.min.z - tolerance
            || furnitureBounds.max.z > cursorLimits.max.z + tolerance;
    }
}
