/*
 * Runs a grid-based room furnishing mode. A persistent singleton moves a cursor (this object's
 * transform) over the room and selects one piece at a time. It slides that piece in whole-unit
 * steps and turns it in 90-degree steps. When a piece is left obstructed, it goes back to its last
 * valid pose, or back to the inventory if it came from there. Update drives Furnish each frame
 * only in FURNISH game mode; slides and turns run as coroutines whose moving and rotating flags
 * make up isBusy, which gates deselection, removal, placement, selection and box recolouring.
 * furnituresOnScene is the shared record of placed pieces, its order giving each piece's scene
 * index, and it is rebuilt from tagged scene objects or from a save, or used to respawn the room
 * after a scene load.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System.Linq;

[System.Serializable]
public class FurnishSystem : MonoBehaviour
{
    public static Database db;
    /// <summary>
    /// The instance kept across scene loads; Awake destroys any later copy, and OnLevelWasLoaded
    /// ignores every instance but this one.
    /// </summary>
    public static FurnishSystem single;
    [Header("Basic Configs")]
    public bool mobileInput;
    /// <summary>
    /// Recomputed from rotating or moving only by Update in FURNISH mode, so outside that mode it
    /// keeps its last value.
    /// </summary>
    public bool isBusy;
    [Header("References")]
    public FurnishingBounds furnishingBounds;
    [Header("References")]
    public Transform selectionBoxGeo;
    public GameObject selectionBox;
    public GameObject safeArea;
    [Header("Other Furniture Options")]
    public List<FurniturePlaced> furnituresOnScene = new List<FurniturePlaced>();
    public GameObject selectedFurnitureObject;
    public Furniture selectedFurniture;
    /// <summary>
    /// Pose recorded at selection; DeselectAllFurnitures puts the piece and cursor back here when
    /// the piece is left obstructed.
    /// </summary>
    public Vector3 lastSelectedFurniturePosition;
    public Vector3 lastSelectedFurnitureEulerAngles;
    /// <summary>
    /// Units per second for cursor movement, cursor following and piece sliding alike.
    /// </summary>
    private float scrollSpeed = 10;
    private bool scrolling = false;
    [Header("Furnish System Values")]
    public float idleTime = 0;
    public bool moving = false;
    public bool rotating = false;
    /// <summary>
    /// The rounded step of the last slide that finished; aborted slides leave it unchanged.
    /// </summary>
    public Vector2 lastMove;
    public float lastEulerAngle;
    public Material obstructedSlotMaterial;
    public Material emptySlotMaterial;
    /// <summary>
    /// Target angles of the turn in progress, read by FinishFurnitureRotation.
    /// </summary>
    Vector3 furnitureTargetRotation;
    [Header("UI Variables")]
    public GUIStyle furnitureButton;
    public List<FurnitureObject> furnitureInventory = new List<FurnitureObject>();
    /// <summary>
    /// 300 by 400 pixels; SetGUI recentres x on the screen.
    /// </summary>
    Rect furnitureInventoryWindow = new Rect(0, 20, 300, 400);
    public bool showFurnitureInventory;
    public Vector2 furnituresScroll;
    Rect furnitureBarRect;
    public int selectedFurnitureOnInventory;
    public bool hasSelectedFurniture;
    /// <summary>
    /// Parallel to furnitureInventory and indexed with the same i, so it must be refreshed after
    /// every inventory change.
    /// </summary>
    string[] furnitureNames;
    /// <summary>
    /// Marks a piece just placed from the inventory, so that deselecting it while obstructed sends
    /// it back instead of restoring a pose it never had.
    /// </summary>
    public bool furnitureFromInventory;

    public void Awake()
    {
        DontDestroyOnLoad(this);

        if (single == null)
        {
            single = this;
        }
            
        else if (single != this)
        {
            // Destroy only takes effect at the end of the frame, so disabling first keeps the
            // duplicate's Update and OnGUI from running meanwhile; the return also skips
            // FindReferences.
            enabled = false;
            Destroy(gameObject);
            return;
        }
        mobileInput = true;
        single = this;
        FindReferences();
    }

    
    public void OnLevelWasLoaded()
    {
        if (single != this) return;
        FindReferences();

        // Only when not entering from a loaded game: the scene's own tagged pieces are replaced by
        // respawning the kept list, so the layout carries across rooms.
        if (GameData.instance && !GameData.instance.loadGame)
        {
            DestroyFurnituresOnScene();
            SetRoomFurnishment();
        }
    }

    public void Start()
    {
        FindReferences();
        // Numbers each listed piece by its list position so the stored indices match the list
        // order.
        SetFurnituresIndexOnScene();
    }

    public void Update()
    {
        if (GameController.single.gameMode == GameMode.FURNISH)
        {
            Furnish();
            // Set after Furnish, and StartCoroutine runs MoveFurniture up to its first yield at
            // once, so a slide begun this frame already counts.
            isBusy = rotating || moving;
        }
    }

    public void FindReferences()
    {
        // Null when no such object exists; SetSafeArea tolerates that.
        safeArea = GameObject.Find("SafeArea");
        StartCoroutine(SearchFurnishingBounds());
    }

    /// <summary>
    /// Polls once per frame until an object tagged as furnishing bounds with a FurnishingBounds
    /// component appears; the catch absorbs the failure when no tagged object exists yet. Awake,
    /// Start and level loads each start one, so several may poll at once, and each stops once the
    /// field is set. MoveCursor and IsInsideMapLimits need the result.
    /// </summary>
    public IEnumerator SearchFurnishingBounds()
    {
        while (true)
        {
            try
            {
                furnishingBounds = GameObject.FindWithTag(Tags.furnishBounds).GetComponent<FurnishingBounds>();
            }
            catch (System.Exception) { }

            yield return null;
            // Tested after the yield, so the loop always spans at least one frame even when the
            // first search succeeds.
            if (furnishingBounds) break;
        }
    }

    #region Furnish Logic

    public void Furnish()
    {
        float horizontal = InputManager.single.GetAxis("Furniture Horizontal");
        float vertical = InputManager.single.GetAxis("Furniture Vertical");
        float rotate = InputManager.single.GetAxis("Rotate Furniture");
        if (selectedFurnitureObject)
        {
            idleTime = 0;
            // Starting a slide every frame with input is harmless because MoveFurniture exits at
            // once while moving; a turn is tried only when there is no move input.
            if (horizontal != 0 || vertical != 0) StartCoroutine(MoveFurniture(horizontal, vertical));
            else if (rotate != 0) RotateFurniture(rotate);

            GoToSelectedFurniture();

            // Deselection is refused over UI and while a slide or turn runs; the return skips the
            // obstruction recolour and the idle check for that frame.
            if (InputManager.single.GetButton("Fire2") && !GameController.OverUI())
            {
                if (isBusy) return;
                DeselectAllFurnitures();
                return;
            }
            // Recolours the box every frame to match the piece's obstruction state.
            CheckForObstruction();
            if (selectedFurnitureObject) selectionBox.transform.rotation = selectedFurnitureObject.transform.rotation;
        }
        else if (horizontal != 0 || vertical != 0)
        {
            idleTime = 0;
            // The box is hidden whenever nothing is selected.
            selectionBox.SetActive(false);
            MoveCursor(horizontal, vertical);
        }
        else
        {
            idleTime += Time.deltaTime;
            selectionBox.SetActive(false);
        }
        if (idleTime > 3) DeactivateTriggers();
    }
    #endregion
    #region Furnitures Methods
    /// <summary>
    /// At or past a cursor limit, input toward it becomes a full unit away, so the cursor bounces
    /// back inside. Example: x at max 10, moveX 0.5 becomes -1, moving about -0.17 at 60 frames per
    /// second.
    /// </summary>
    public void MoveCursor(float moveX, float moveY)
    {
        if (moveX > 0)
        {
            if (transform.position.x >= furnishingBounds.cursorLimits.max.x) moveX = -1;
        }
        else if (moveX < 0)
        {
            if (transform.position.x <= furnishingBounds.cursorLimits.min.x) moveX = 1;
        }

        if (moveY > 0)
        {
            if (transform.position.z >= furnishingBounds.cursorLimits.max.z) moveY = -1;
        }
        else if (moveY < 0)
        {
            if (transform.position.z <= furnishingBounds.cursorLimits.min.z) moveY = 1;
        }
        // Translate uses the object's local axes by default.
        transform.Translate(new Vector3(moveX, 0, moveY) * Time.deltaTime * scrollSpeed);
    }

    public void SetFurnituresIndexOnScene()
    {
        for (int i = 0; i < furnituresOnScene.Count; i++)
        {
            if (furnituresOnScene[i].furniture) furnituresOnScene[i].furniture.SetFurnitureOnSceneIndex(i);
        }
    }

    /// <summary>
    /// Rebuilds the list from tagged scene objects, then sorts by each piece's stored index so list
    /// order matches those indices; OrderBy is stable for equal indices.
    /// </summary>
    public void EnumerateFurnitures()
    {
        furnituresOnScene.Clear();

        foreach (var furnitureObject in GameObject.FindGameObjectsWithTag(Tags.furniture)) furnituresOnScene.Add(new FurniturePlaced(furnitureObject));
        furnituresOnScene = furnituresOnScene.OrderBy(f => f.furnitureOnSceneIndex).ToList();
        Furniture.furnishSystem = this;
    }

    public void ClearAndSetRoomFurnishment()
    {
        ClearRoomFurnishment();
        SetRoomFurnishment();
    }

    /// <summary>
    /// Destroys the objects but keeps the entries, so SetRoomFurnishment can respawn them.
    /// </summary>
    public void ClearRoomFurnishment()
    {
        foreach (FurniturePlaced f in furnituresOnScene)
        {
            Destroy(f.gameObject);
        }
    }

    /// <summary>
    /// Works by tag rather than the list, so it also removes pieces the list does not track; the
    /// list itself is untouched.
    /// </summary>
    public void DestroyFurnituresOnScene()
    {
        foreach (var furnitureObject in GameObject.FindGameObjectsWithTag(Tags.furniture)) Destroy(furnitureObject);
    }

    /// <summary>
    /// Respawns each entry, passing its list position as its index.
    /// </summary>
    public void SetRoomFurnishment()
    {
        for (int i = 0; i < furnituresOnScene.Count; i++)
        {
            furnituresOnScene[i].InstantiateThis(i);
        }
    }

    /// <summary>
    /// Does nothing when the pointer is over UI, and waits out any running slide or turn. It then
    /// deselects the previous piece, which may snap back or return to the inventory. The new
    /// piece's pose is recorded for a later restore, and the box is sized to scale, x by y.
    /// </summary>
    public IEnumerator SelectFurniture(Furniture furniture, GameObject furnitureObject, Vector2 scale, Quaternion rotation)
    {
        if (GameController.OverUI()) yield break;
        while (isBusy) yield return null;
        DeselectAllFurnitures();
        selectedFurniture = furniture;
        selectedFurnitureObject = furnitureObject;
        lastEulerAngle = selectedFurnitureObject.transform.eulerAngles.y;
        lastSelectedFurniturePosition = furnitureObject.transform.position;
        lastSelectedFurnitureEulerAngles = furnitureObject.transform.eulerAngles;
        selectedFurniture.SelectThis();
        SetSelectionBox(true, transform.rotation, scale);
    }

    public void GoToSelectedFurniture()
    {
        // Flattened to ground level so the cursor follows the piece at height 0.
        Vector3 destination = selectedFurnitureObject.transform.position;
        destination.y = 0;

        if (transform.position != destination)
        {
            transform.position = Vector3.MoveTowards(transform.position, destination, scrollSpeed * Time.deltaTime);
        }
    }

    /// <summary>
    /// An obstructed piece is put back with the cursor, and a piece from the inventory is removed
    /// instead. RemoveFurniture calls back in here after destroying the piece; the destroyed
    /// component then tests false in CheckForObstruction, so the branch is not re-entered.
    /// </summary>
    public void DeselectAllFurnitures()
    {
        if (CheckForObstruction())
        {
            selectedFurnitureObject.transform.position = lastSelectedFurniturePosition;
            selectedFurnitureObject.transform.eulerAngles = lastSelectedFurnitureEulerAngles;
            transform.position = lastSelectedFurniturePosition;
            if (furnitureFromInventory) RemoveFurniture(selectedFurniture, selectedFurnitureObject);
        }

        furnitureFromInventory = false;
        selectedFurnitureObject = null;
        selectedFurniture = null;

        // Refreshes every entry's stored transform and deselects it; the catch lets entries whose
        // object or script is gone not stop the loop.
        foreach (FurniturePlaced f in furnituresOnScene)
        {
            try
            {
                f.UpdateTransform();
                f.furniture.DeselectThis();
            }
            catch (System.Exception) { }
        }
    }

    public void DeactivateTriggers()
    {
        if (furnituresOnScene == null) return;
        foreach (FurniturePlaced f in furnituresOnScene)
        {
            if (f.furniture)
            {
                f.furniture.DeactivateTrigger();
            }
        }
    }

    public void ResetFurnishSystem()
    {
        // isBusy follows these on the next Update in FURNISH mode.
        moving = false;
        rotating = false;
    }

    /// <summary>
    /// Slides one whole step. Inputs round, so 0.6 becomes 1 and 0.4 becomes 0 (no move on that
    /// axis). Example: piece at (3, 0.01, 5) with input (1, -0.3) targets (4, 0.01, 5). The
    /// collider bounds shifted by the step must lie inside the map limits, or the move is dropped.
    /// </summary>
    public IEnumerator MoveFurniture(float inputX, float inputY)//Move furnitureObject
    {
        if (moving) yield break;
        moving = true;
        inputX = Mathf.Round(inputX);
        inputY = Mathf.Round(inputY);
        Vector3 targetPos = new Vector3(selectedFurnitureObject.transform.position.x + inputX, 0.01f,
            selectedFurnitureObject.transform.position.z + inputY);
        //Check if the furniture is inside the map limits.
        Bounds targetBounds = selectedFurnitureObject.GetComponent<Collider>().bounds;
        targetBounds.center += new Vector3(inputX, 0, inputY);
        if (!IsInsideMapLimits(targetBounds))
        {
            moving = false;
            yield break;
        }

        while (selectedFurnitureObject.transform.position != targetPos)
        {
            selectedFurnitureObject.transform.position = Vector3.MoveTowards(selectedFurnitureObject.transform.position, targetPos, Time.deltaTime * scrollSpeed);
            // The short wait resumes on a later frame, so the slide advances by scrollSpeed times
            // that frame's delta.
            yield return new WaitForSeconds(0.001f);
        }
        lastMove = new Vector2(inputX, inputY);
        moving = false;
    }

    public void RotateFurniture(float rotateInput)
    {
        // Turns are refused while one runs or for pieces marked as not rotatable.
        if (rotating || !selectedFurniture.canRotate) return;
        lastEulerAngle = selectedFurnitureObject.transform.eulerAngles.y;
        rotating = true;
        rotateInput = Mathf.Round(rotateInput);
        float angleStep = rotateInput * 90;
        float startAngle = selectedFurnitureObject.transform.eulerAngles.y;
        // Applies the quarter turn for an instant only to read the turned collider bounds, then
        // restores the start angle before the limit test; the visible turn is animated afterwards.
        // Example: y 90 with input 1 targets 180.
        selectedFurnitureObject.transform.eulerAngles = new Vector3(
            selectedFurnitureObject.transform.eulerAngles.x,
            selectedFurnitureObject.transform.eulerAngles.y + angleStep,
            selectedFurnitureObject.transform.eulerAngles.z);
        // Unity reports euler angles within 0 to 360, so 270 plus 90 reads back near 0;
        // MoveTowardsAngle in the coroutine handles that wrap.
        furnitureTargetRotation = selectedFurnitureObject.transform.eulerAngles;
        Bounds targetBounds = selectedFurnitureObject.GetComponent<Collider>().bounds;
        selectedFurnitureObject.transform.eulerAngles = new Vector3(selectedFurnitureObject.transform.eulerAngles.x,
           startAngle,
           selectedFurnitureObject.transform.eulerAngles.z);
        if (!IsInsideMapLimits(targetBounds))
        {
            rotating = false;
        }
        else StartCoroutine(FinishFurnitureRotation());
    }

    /// <summary>
    /// Turns at 180 degrees per second, so a quarter turn takes about half a second, and stops once
    /// the rounded angles agree.
    /// </summary>
    public IEnumerator FinishFurnitureRotation()
    {
        while (Mathf.Round(selectedFurnitureObject.transform.eulerAngles.y) != Mathf.Round(furnitureTargetRotation.y))
        {
            float angle = Mathf.MoveTowardsAngle(selectedFurnitureObject.transform.eulerAngles.y, furnitureTargetRotation.y, 180 * Time.deltaTime);
            selectedFurnitureObject.transform.eulerAngles = new Vector3(
                selectedFurnitureObject.transform.eulerAngles.x,
                angle,
                selectedFurnitureObject.transform.eulerAngles.z);
            yield return null;
        }

        // Snapping to a whole degree removes float drift so later 90-degree steps stay on whole
        // numbers.
        float roundedAngle = Mathf.Round(selectedFurnitureObject.transform.eulerAngles.y);
        selectedFurnitureObject.transform.eulerAngles = new Vector3(selectedFurnitureObject.transform.eulerAngles.x, roundedAngle,
            selectedFurnitureObject.transform.eulerAngles.z);
        rotating = false;
    }
    #endregion
    #region Selection Box
    /// <summary>
    /// Check for furniture obstruction.
    /// <returns>True when furniture is inside an invalid position.</returns>
    /// </summary>
    public bool CheckForObstruction()
    {
        // Reads the piece's own isObstructed flag; with nothing selected it returns false and
        // leaves the colour alone. The recolour waits out any running slide or turn.
        if (selectedFurniture)
            if (selectedFurniture.isObstructed)
            {
                StartCoroutine(SetSelectionBoxColor(true));
                return true;
            }
            else
            {
                StartCoroutine(SetSelectionBoxColor(false));
                return false;
            }
        return false;
    }

    public IEnumerator SetSelectionBoxColor(bool obstructed)
    {
        while (isBusy) yield return null;
        if (obstructed)
        {
            selectionBoxGeo.GetComponent<Renderer>().material = obstructedSlotMaterial;
        }
        else
        {
            selectionBoxGeo.GetComponent<Renderer>().material = emptySlotMaterial;
        }
    }

    public void SetSelectionBox(bool activate, Quaternion rotation, Vector2 scale)
    {
        selectionBox.transform.rotation = rotation;
        // The 2D footprint maps x to x and y to z; the box height is kept.
        selectionBoxGeo.localScale = new Vector3
        {
            x = scale.x,
            y = selectionBoxGeo.localScale.y,
            z = scale.y
        };
        selectionBox.SetActive(activate);
    }
    #endregion
    //Can set the safe area to true or false!
    public void SetSafeArea(bool visible)
    {
        if (safeArea && safeArea.GetComponent<Renderer>())
            safeArea.GetComponent<Renderer>().enabled = visible;
    }

    #region Map Limits
    /// <summary>
    /// Needs furnishingBounds already found by SearchFurnishingBounds.
    /// </summary>
    public bool IsInsideMapLimits(Bounds furnitureBounds)
    {
        return !furnishingBounds.IsOutsideMapLimits(furnitureBounds);
    }
    #endregion

    /// <summary>
    /// Deselects first, restoring an obstructed piece or returning one from the inventory, then
    /// clears the flags and parks the cursor at the origin.
    /// </summary>
    public void ExitFurnishMode()
    {
        SetSafeArea(false);
        DeactivateTriggers();
        DeselectAllFurnitures();
        ResetFurnishSystem();
        selectionBox.SetActive(false);
        transform.position = Vector3.zero;
    }

    public void EnterFurnishMode()
    {
        SetSafeArea(true);
        // Drops any selection references directly, without the restore or inventory handling of
        // DeselectAllFurnitures.
        selectedFurniture = null;
        selectedFurnitureObject = null;
        transform.position = Vector3.zero;
    }

    #region GUI
    /// <summary>
    /// Centres the 300-wide window with x = width / 2 - 150 and lays a 58-pixel bar along the
    /// bottom; furnitureBarRect stays empty until this runs.
    /// </summary>
    public void SetGUI()
    {
        furnitureInventoryWindow.x = Screen.width / 2 - 150;
        furnitureBarRect = new Rect(0, Screen.height - 58, Screen.width, 58);
        FetchFurnituresOnInventoryNames();
    }

    public void OnGUI()
    {
        if (GameController.single.gameMode == GameMode.FURNISH)
        {
            DoFurnitureBar();
            // GUI.Window returns the dragged position, which is stored for the next frame.
            if (showFurnitureInventory) furnitureInventoryWindow = GUI.Window(0, furnitureInventoryWindow, id => DoFurnitureInventoryWindow(), "Furnitures");
        }
    }

    public void DoFurnitureInventoryWindow()
    {
        furnituresScroll = GUILayout.BeginScrollView(furnituresScroll);
        GUILayout.BeginVertical();
        for (int i = 0; i < furnitureInventory.Count; i++)
        {
            if (GUILayout.Button(furnitureNames[i] + " x" + furnitureInventory[i].count))
            {
                hasSelectedFurniture = true;
                selectedFurnitureOnInventory = i;
            }
        }
        GUILayout.EndVertical();
        GUILayout.EndScrollView();

        // The Place button appears only after a slot is chosen; PlaceFurniture clears the choice.
        if (hasSelectedFurniture && GUILayout.Button("Place " + furnitureNames[selectedFurnitureOnInventory]))
            PlaceFurniture(furnitureInventory[selectedFurnitureOnInventory]);
    }

    public void DoFurnitureBar()
    {
        GUILayout.BeginArea(furnitureBarRect, GUI.skin.box);
        GUILayout.BeginHorizontal();

        if (selectedFurniture)
        {
            // The else-if chains let at most one bar action run per GUI pass.
            if (GUILayout.Button("Remove\nSelected\nFurniture"))
            {
                if (!isBusy) RemoveFurniture(selectedFurniture, selectedFurnitureObject);
            }
            else if (GUILayout.Button("Place/Deselect\nHighlighted\nFurniture"))
            {
                if (!isBusy) DeselectAllFurnitures();
            }
        }
        else if (!showFurnitureInventory)
        {
            if (GUILayout.Button("Open\nFurniture\nInventory")) showFurnitureInventory = true;
        }
        else if (GUILayout.Button("Close\nFurniture\nInventory")) showFurnitureInventory = false;

        GUILayout.FlexibleSpace();

        if (selectedFurniture)
        {
            // Both buttons go through the canRotate and map-limit checks in RotateFurniture.
            if (GUILayout.Button("Rotate\nFurniture\nLeft")) RotateFurniture(-1);
            else if (GUILayout.Button("Rotate\nFurniture\nRight")) RotateFurniture(1);
        }
        GUILayout.EndHorizontal();
        GUILayout.EndArea();
    }

    public void FetchFurnituresOnInventoryNames()
    {
        // Resizing a null array creates a new one, so this also works on first use.
        System.Array.Resize(ref furnitureNames, furnitureInventory.Count);

        for (int i = 0; i < furnitureInventory.Count; i++)
        {
            furnitureNames[i] = furnitureInventory[i].Name();
        }
    }
    #endregion
    #region Furniture Inventory
    public void PlaceFurniture(FurnitureObject furniture)
    {
        // Not while the selected piece still moves or turns: its selection would wait, and its
        // deselect would then read the flag set below for the new piece.
        if (isBusy) return;
        // The new piece spawns at the cursor snapped to the grid.
        Vector3 point = ClosestPointOnGrid();
        GameObject furnitureObject = Instantiate(furniture.Prefab(), point, furniture.Prefab().transform.rotation);
        Furniture furnitureScript = furnitureObject.GetComponent<Furniture>();
        furnituresOnScene.Add(new FurniturePlaced(furnitureObject));
        // Giving it the last list position keeps list order and stored indices aligned.
        furnitureScript.SetFurnitureOnSceneIndex(furnituresOnScene.Count - 1);
        StartCoroutine(SelectFurniture(furnitureScript, furnitureObject, furnitureScript.scale, Quaternion.identity));
        // Consumes the slot chosen in the window.
        RemoveFurnitureFromInventory(selectedFurnitureOnInventory);
        hasSelectedFurniture = false;
        showFurnitureInventory = false;
        furnitureFromInventory = true;
    }

    public void RemoveFurniture()
    {
        if (selectedFurniture && selectedFurnitureObject) RemoveFurniture(selectedFurniture, selectedFurnitureObject);
    }

    /// <summary>
    /// The piece goes into the inventory while its index is still readable. DestroyImmediate is
    /// used so the tag search in EnumerateFurnitures no longer finds it, since Destroy would defer
    /// removal. The remaining pieces keep their stored indices.
    /// </summary>
    public void RemoveFurniture(Furniture furniture, GameObject furnitureObject)
    {
        AddFurnitureOnInventory(furniture);
        DestroyImmediate(furnitureObject);
        EnumerateFurnitures();
        DeselectAllFurnitures();
    }

    /// <summary>
    /// Example: cursor at (2.6, 0, -1.4) gives (3, 0.01, -1); Mathf.Round sends .5 to the even
    /// neighbour, so 2.5 gives 2.
    /// </summary>
    public Vector3 ClosestPointOnGrid()
    {
        Vector3 point = transform.position;
        point.x = Mathf.Round(point.x);
        point.y = 0.01f;
        point.z = Mathf.Round(point.z);
        return point;
    }

    /// <summary>
    /// Matches pieces by their type index: an existing slot's count goes up, otherwise a slot with
    /// count 1 is appended.
    /// </summary>
    public void AddFurnitureOnInventory(Furniture furniture)
    {
        bool alreadyExists = false;
        int index = furniture.index;
        foreach (FurnitureObject item in furnitureInventory)
        {
            if ((int)item.index == index)
            {
                item.Add();
                alreadyExists = true;
                break;
            }
        }
        if (!alreadyExists) furnitureInventory.Add(new FurnitureObject(index, 1));
        FetchFurnituresOnInventoryNames();
    }

    public void RemoveFurnitureFromInventory(int arraySlot)
    {
        // A slot with count 1 is removed, shifting later slots down one place; otherwise, for
        // example, a count of 3 becomes 2.
        if (furnitureInventory[arraySlot].count == 1)
        {
            furnitureInventory.RemoveAt(arraySlot);
        }
        else furnitureInventory[arraySlot].count -= 1;
        FetchFurnituresOnInventoryNames();
    }
    #endregion
    #region About the Save File
    public List<SaveableFurniturePlaced> GetFurnishmentLayoutForSave()
    {
        // Re-enumerates first where the room is loaded, so the save reflects the objects in the
        // scene rather than a stale list; elsewhere the list kept from the room is saved.
        if (furnishingBounds) EnumerateFurnitures();
        // One saveable entry per listed piece, in list order.
        List<SaveableFurniturePlaced> furnishmentLayout = new List<SaveableFurniturePlaced>();
        foreach (FurniturePlaced f in furnituresOnScene)
        {
            furnishmentLayout.Add(new SaveableFurniturePlaced(f));
        }
        return furnishmentLayout;
    }

    public void SetFurnishmentLayoutFromSave(List<SaveableFurniturePlaced> savedFurnishmentLayout)
    {
        // Clears tagged scene objects, replaces the list with the saved entries and respawns each
        // one with its list position as index.
        DestroyFurnituresOnScene();
        List<FurniturePlaced> furnituresFromSave = new List<FurniturePlaced>();
        foreach (SaveableFurniturePlaced f in savedFurnishmentLayout)
        {
            furnituresFromSave.Add(new FurniturePlaced(f));
        }
        furnituresOnScene = furnituresFromSave;
        SetRoomFurnishment();
    }
    #endregion
}
