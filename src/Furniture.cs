using UnityEngine;

/// <summary>
/// Sits on each piece of furniture. In furnish mode the FurnishSystem object is the cursor: when
/// its trigger reaches this piece's trigger the piece asks to be selected, and while selected the
/// piece keeps isObstructed up to date as it is moved around.
/// </summary>
[System.Serializable]
public class Furniture : MonoBehaviour
{
    public static FurnishSystem furnishSystem;
    /// <summary>
    /// Index into the database's furniture list (a FurnitureIndex value).
    /// </summary>
    public int index;
    public int furnitureOnSceneIndex;
    public bool canRotate = true;
    public bool isObstructed;
    /// <summary>
    /// Floor footprint in grid cells (x by z), the size of the selection box.
    /// </summary>
    public Vector2 scale = Vector2.one;

    bool selected;
    Collider selectionTrigger;

    public void Awake()
    {
        if (!furnishSystem) furnishSystem = FurnishSystem.single;

        // The trigger the cursor touches: a trigger collider on the piece, else its own collider.
        foreach (Collider c in GetComponentsInChildren<Collider>())
        {
            if (c.isTrigger)
            {
                selectionTrigger = c;
                break;
            }
        }
        if (!selectionTrigger) selectionTrigger = GetComponent<Collider>();
    }

    public void Update()
    {
        if (!furnishSystem) furnishSystem = FurnishSystem.single;
        if (!furnishSystem || !GameController.single || GameController.single.gameMode != GameMode.FURNISH) return;

        if (selected)
        {
            isObstructed = IsOverlappingObstacle();
        }
        else if (selectionTrigger && !selectionTrigger.enabled && furnishSystem.idleTime == 0 && !furnishSystem.selectedFurniture && !IsUnderCursor())
        {
            // A trigger switched off while the cursor idled comes back once the cursor moves
            // again, but not while the cursor is still over this piece, which would select it
            // again at once.
            selectionTrigger.enabled = true;
        }
    }

    public void OnTriggerEnter(Collider other)
    {
        if (!furnishSystem || !GameController.single || GameController.single.gameMode != GameMode.FURNISH) return;
        if (other.GetComponentInParent<FurnishSystem>() != furnishSystem) return;
        // While a piece is selected the cursor follows it and passes over other pieces; those are
        // not picked up.
        if (selected || furnishSystem.selectedFurniture || furnishSystem.isBusy) return;

        furnishSystem.StartCoroutine(furnishSystem.SelectFurniture(this, gameObject, scale, transform.rotation));
    }

    public void SetFurnitureOnSceneIndex(int i)
    {
        furnitureOnSceneIndex = i;
    }

    public void SelectThis()
    {
        selected = true;
        isObstructed = IsOverlappingObstacle();
    }

    /// <summary>
    /// A piece is deselected where it is free, or after FurnishSystem has put it back where it was
    /// selected, so it is no longer obstructed.
    /// </summary>
    public void DeselectThis()
    {
        selected = false;
        isObstructed = false;
    }

    public void DeactivateTrigger()
    {
        if (selectionTrigger) selectionTrigger.enabled = false;
    }

    /// <summary>
    /// True when this piece's footprint overlaps another piece of furniture or the safe area.
    /// Pieces that only touch side by side on the grid do not count.
    /// </summary>
    bool IsOverlappingObstacle()
    {
        Collider own = GetComponent<Collider>();
        if (!own) return false;
        Bounds ownBounds = own.bounds;

        foreach (GameObject other in GameObject.FindGameObjectsWithTag(Tags.furniture))
        {
            if (other == gameObject) continue;
            Collider otherCollider = other.GetComponent<Collider>();
            if (otherCollider && OverlapOnFloor(ownBounds, otherCollider.bounds, 0.05f)) return true;
        }

        if (furnishSystem.safeArea)
        {
            Collider safeAreaCollider = furnishSystem.safeArea.GetComponent<Collider>();
            if (safeAreaCollider && OverlapOnFloor(ownBounds, safeAreaCollider.bounds, 0.05f)) return true;
        }
        return false;
    }

    bool IsUnderCursor()
    {
        Collider cursor = furnishSystem.GetComponentInChildren<Collider>();
        Bounds cursorBounds = cursor ? cursor.bounds : new Bounds(furnishSystem.transform.position, Vector3.zero);
        return OverlapOnFloor(selectionTrigger.bounds, cursorBounds, 0);
    }

    /// <summary>
    /// Overlap on the x and z axes; with a margin the boxes must reach that far into each other.
    /// </summary>
    static bool OverlapOnFloor(Bounds a, Bounds b, float margin)
    {
        return a.min.x <= b.max.x - margin && a.max.x >= b.min.x + margin
            && a.min.z <= b.max.z - margin && a.max.z >= b.min.z + margin;
    }
}
