/*
 * Holds the player's bag as a list whose slot 0 is the item in hand and slots 1 through
 * bagCapacity are the bag, and drives equipping, browsing, grabbing, stacking, buying, selling and
 * storage transfers on it through one shared instance. Item changes run as coroutines that set
 * waitItemChange, fire the "Change Item" animator trigger, shrink the held object with ItemScale,
 * change activeItem, then end in FinishItemChange, which refreshes the name and type, shows the
 * matching object and grows it back. UpdateBag recounts filled slots and rebuilds emptySlots, and
 * the stacking and full-bag checks read that array, so it is called after changes to items. Money
 * moves go through AddIncome and AddOutcome, which add to the newest season finance entry.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;

[Serializable]
public class PlayerInventory : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to the first instance; any later instance destroys its game object, so the
    /// static helpers here read through this one.
    /// </summary>
    [NonSerialized]
    public static PlayerInventory single;
    [Header("\tReferences:")]
    public CharacterCustomization characterCustomization;
    GameObject characterGameObject;
    /// <summary>
    /// Item database shared by all instances; FindToolsRenderers sizes itemsObjects from
    /// db.items.Count, so it must be assigned before Start runs.
    /// </summary>
    [NonSerialized]
    public static Database db;
    Animator anim;
    AudioSource audioSource;

    [Header("\tInventory Members:")]
    [Space(10)]
    public int money = 0;
    public string activeItemName;
    public int lastActiveItem = 0; //this keeps track of last selected item, so player can switch between hand and a equipped item
    public int activeItem = 0; //this keeps track of the selected item on bags array

    [Header("\tBag items:")]
    public List<Item> items = new List<Item>();
    /// <summary>
    /// Rebuilt by EnumerateUniqueItems from the bag and every storage; DoesPlayerHasThisUniqueItem
    /// reads it.
    /// </summary>
    List<Item> ownedUniqueItems = new List<Item>();
    public bool handIsBusy; //this bool is only true when player carry a item, even if the item dont use animation on the hand(letter, brochure) this is to block item scroll 
    public bool guiBusy;

    public int totalItemsInBag = 0; //number of items in the bag (that are tools/seeds/crops/eggs). This number does not include money
    public bool bagIsFull = false;
    /// <summary>
    /// Number of bag slots after the hand slot; the bag loops run i from 1 to bagCapacity
    /// inclusive.
    /// </summary>
    public int bagCapacity = 5;
    /// <summary>
    /// Slot numbers of the empty bag slots in ascending order, rebuilt by UpdateBag; a length of
    /// zero is what IsBagFull treats as full, and new items go to emptySlots[0].
    /// </summary>
    int [] emptySlots;
	
    float changeItem; //scrollwheel input
    public Transform cropsPivot; //the position where we instantiate the crop on player's  hand
    public Transform toolsPivot;
    /// <summary>
    /// Held-object cache indexed by (int)ItemIndex: filled from TOOLS_PIVOT children by
    /// FindToolsRenderers and from spawned prefabs by InstantiateItemPrefab, and cleared for one
    /// entry by TossItem.
    /// </summary>
    public GameObject[] itemsObjects;
    public ToolsController toolsController;

    public ItemType currentItemType;

    public GameObject itemInHand;
    public List<SoldCrop> soldCrops = new List<SoldCrop>();
    /// <summary>
    /// Index 0 is the current season, since NewSeasonFinance inserts at the front; AddIncome and
    /// AddOutcome write there, so the list must hold an entry before any money moves.
    /// </summary>
    public List<SeasonFinance> seasonFinances = new List<SeasonFinance>();
    /// <summary>
    /// True while an item change coroutine runs; Update and ManageItens start no browse while it is
    /// set.
    /// </summary>
    public bool waitItemChange;
    /// <summary>
    /// Current uniform scale of the held object, animated by ItemScale and used as the starting
    /// scale of the next shrink.
    /// </summary>
    public float itemScale;
    public bool debugIt;
    /// <summary>
    /// Re-entry guard for ItemScale; a second call made while one runs ends at once.
    /// </summary>
    public bool scalingItem;

    /// <summary>
    /// Set after a scroll browse so one scroll gesture does not step through several slots;
    /// ManageItens clears it.
    /// </summary>
    bool lockItemChange;
    /// <summary>
    /// Seconds the scroll has stayed non-zero while locked; above 0.3 the lock releases and
    /// browsing can repeat.
    /// </summary>
    float delayToRelease;

    [Header("\tOthers:")]
    public Sprite handSprite;

    [Header("\tAudio Clips:")]
    public AudioClip saveSwitchEquipItemClip;
    public AudioClip buySFX;

    [Header("\tGUI members:")]
    public string storeName;
    public StoreType storeType;

    /// <summary>
    /// Entries shown in the open shop or storage window; during a transfer it refers to the
    /// storage's own list, so edits there show here.
    /// </summary>
    public List<Item> itemsOnWindow = new List<Item>();
    public List<BuyableAnimal> animalsOnWindow = new List<BuyableAnimal>();
    public List<BuyableClothing> clothingsOnWindow = new List<BuyableClothing>();
    public List<FurnitureObject> furnituresOnWindow = new List<FurnitureObject>();
    public List<BuildingObject> buildingsOnWindow = new List<BuildingObject>();

    public Storage storage;

    public bool hasSelectedItem;
    public int selectedSide; //0 == left, 1 == right
    /// <summary>
    /// Index into items while shopping, or into the storage list during a take; reset to 0 whenever
    /// a selected entry is emptied.
    /// </summary>
    public int selectedItem;
    public int transferAmount;

    void Awake()
    {
        // Only the first instance keeps running; any later one destroys its whole game object.
        if (single == null) { single = this; }
        else { Destroy(gameObject); }

        audioSource = gameObject.GetComponent<AudioSource>();

        // The component stays disabled in the character customization scene, so neither Start nor
        // Update runs there.
        if (Application.loadedLevelName == "02_CharacterCustomization") { this.enabled = false; }
    }

    void Start()
    {
        // Pivots and the held-object cache must exist before UpdateCurrentItem and
        // CheckVisibleItem look up the active item's object.
        FindToolsRenderers();
        anim = gameObject.GetComponentInChildren<Animator>();
        // UpdateBag runs before anything else reads emptySlots, which stays null until it does;
        // IsBagFull and the buying code read it.
        UpdateBag();
        UpdateCurrentItem();
        StartCoroutine(CheckVisibleItem());
        EnumerateUniqueItems();
    }

    void Update()
    {
        // Scroll and hand switching are polled only in play mode at normal time scale, with no
        // action, no pending change and nothing carried, at least one item in the bag, and the
        // animator in a locomotion state; a new ManageItens coroutine starts each frame these
        // hold.
        if (!PlayerAction.single.usingAction && !GameController.gamePaused && GameController.single.gameMode == GameMode.PLAY
            && Time.timeScale == 1 && !waitItemChange && totalItemsInBag > 0 && !PlayerAction.single.usingAction
            && !PlayerAction.single.isBusy && !handIsBusy && IsAnimReadyToSwitch())
        {
            StartCoroutine(ManageItens());
        }

    }

    public void NewSeasonFinance(SeasonFinance seasonFinance)
    {
        // Inserting at the front keeps the current season at index 0, so the season that just
        // ended moves to index 1 and its income is the one reported to the leaderboard.
        seasonFinances.Insert(0, seasonFinance);

        if (seasonFinances.Count > 1)
        {
            GPGSWrapper.ReportScore((int)seasonFinances[1].income, "YOUR_WEEKLY_MONEY_LEADERBOARD_ID");
        }
    }

    void FindReferences()
    {
        anim = gameObject.GetComponentInChildren<Animator>();
    }

    public bool IsAnimReadyToSwitch()
    {
        // Ready means the base layer sits in Locomotion with no transition in progress, or is in
        // Carrying Item Locomotion.
        return (!anim.IsInTransition(0) &&
               anim.GetCurrentAnimatorStateInfo(0).IsName("Base Layer.Locomotion")) ||
               anim.GetCurrentAnimatorStateInfo(0).IsName("Base Layer.Carrying Item Locomotion");
    }

    public IEnumerator ItemScale(float startScale, float targetScale, float speed)
    {
        // Waits one frame at a time while PlayerAction reports an animator transition, before the
        // re-entry check below.
        while (PlayerAction.single.IsAnimatorInTransition())
        {
            print("<b>waiting</b>");
            yield return null;
        }
        // If another scale is running this one ends without touching itemScale, so a caller that
        // yields on it continues at once.
        if (scalingItem) { yield break; }
        scalingItem = true;
        itemScale = startScale;

        if (itemInHand) { itemInHand.transform.localScale = Vector3.one * itemScale; }

        // Mathf.MoveTowards clamps at the target, so the loop ends on an exact match; at speed 4 a
        // scale from 1 to 0 takes 0.25 seconds of frames.
        while (itemScale != targetScale)
        {
            itemScale = Mathf.MoveTowards(itemScale, targetScale, speed * Time.deltaTime);
            if (itemInHand) { itemInHand.transform.localScale = Vector3.one * itemScale; }
            yield return null;
        }

        scalingItem = false;
    }

    public void FindToolsRenderers()
    {
        // Throws if there is no direct child named character; the pivots found next are reparented
        // under it.
        characterGameObject = transform.Find("character").gameObject;

        toolsPivot = transform.Search("TOOLS_PIVOT");
        cropsPivot = transform.Search("CROPS_PIVOT");

        toolsPivot.parent = characterGameObject.transform;
        cropsPivot.parent = characterGameObject.transform;

        if (!toolsPivot.gameObject.activeInHierarchy) { toolsPivot.gameObject.SetActive(true); }

        // One entry per database item, so an ItemIndex cast to int addresses its held object
        // directly.
        Array.Resize(ref itemsObjects, db.items.Count); //initialize as the total number of items

        // Entry 0 is skipped and stays null; each other entry is filled only when TOOLS_PIVOT has
        // a child named after that database item, and the rest stay null until
        // InstantiateItemPrefab fills them.
        for (int i = 1; i < itemsObjects.Length; i++)
        {
            if (toolsPivot.Find(db.items[i].name))
            {
                itemsObjects[i] = toolsPivot.Find(db.items[i].name).gameObject;
            }
        }
    }

    public bool IsTheActiveItemEmpty()
    {
        // Slot 0 is the hand, so with activeItem at 0 this reports whether the hand slot holds
        // nothing.
        return items[activeItem].index == ItemIndex.NONE;
    }

    public bool IsCurrentItemOfType(ItemType _itemType)
    {
        return currentItemType == _itemType;
    }

    public bool IsActiveItemIndex(ItemIndex _itemIndex)
    {
        return ActiveItemIndex == _itemIndex;
    }

    /// <summary>
    /// These three read through the static instance rather than this, which is the same object
    /// while only one instance survives Awake.
    /// </summary>
    public Item ActiveItem
    {
        get { return PlayerInventory.single.items[PlayerInventory.single.activeItem]; }
    }

    public ItemIndex ActiveItemIndex
    {
        get { return PlayerInventory.single.items[PlayerInventory.single.activeItem].index; }
    }

    public ItemType ActiveItemType
    {
        get { return PlayerInventory.single.items[PlayerInventory.single.activeItem].Type(); }
    }


    IEnumerator ManageItens()
    {
        if (waitItemChange) { yield break; }
        {
            // The scroll axis is read once per run; its sign picks the browse direction and a zero
            // releases the scroll lock.
            changeItem = InputManager.single.GetAxis("Mouse ScrollWheel");

            // Fire3 toggles between the hand and the last used slot, and that change finishes
            // before the scroll is handled.
            if (InputManager.single.GetButtonDown("Fire3") && !handIsBusy)
            {
                yield return StartCoroutine(SwitchToHand());
            }

            // One browse per scroll gesture: the lock set after browsing holds until the axis
            // reads zero, or until it stays non-zero for more than 0.3 seconds, after which a held
            // scroll browses again.
            if (!lockItemChange)
            {
                delayToRelease = 0;
                if (changeItem != 0)
                {
                    PlayerController.single.TogglePlayerLocomotion(false);
                    yield return StartCoroutine(BrowseInventory(changeItem));
                    lockItemChange = true;
                }
            }
            else
            {
                if (changeItem == 0)
                {
                    lockItemChange = false;
                }
                else if (changeItem != 0)
                {
                    delayToRelease += Time.deltaTime;
                    if ((delayToRelease > 0.3f))
                    {
                        lockItemChange = false;
                    }
                }
            }

        }
    }

    public IEnumerator SwitchToHand()
    {
        print("switch from/to hand");
        // With both indexes at 0 there is nothing to toggle to.
        if (lastActiveItem == 0 && activeItem == 0) { yield break; }

        waitItemChange = true;
        PlayerController.single.TogglePlayerLocomotion(false);

        print("set trigger change item");
        anim.SetTrigger("Change Item");

        yield return StartCoroutine(ItemScale(itemScale, 0, 4));

        audioSource.PlayOneShot(saveSwitchEquipItemClip);

        // Leaving a slot stores it in lastActiveItem and leaving the hand restores it, so repeated
        // presses swap between the two.
        if (activeItem != 0) // if item isnt hand
        {
            lastActiveItem = activeItem; //save last item
            activeItem = 0; //switch to hand
            activeItemName = "Hand";
            currentItemType = ItemType.NONE;
        }
        else
        {
            activeItem = lastActiveItem; //switch to last used item
        }

        // Button 2 shows the hand icon while an item is equipped, and the stored item's icon with
        // its amount text hidden while the hand is active.
        if (activeItem != 0)
        {
            UIController.single.SetButtonActionItemImage(2, handSprite);
        }
        else
        {
            if (lastActiveItem != 0)
            {
                UIController.single.SetButtonActionItemImage(2, items[lastActiveItem].Data.icon, items[lastActiveItem].Data.iconColor);
                UIController.single.SetButtonItemAmountText(2, false, 0);
            }
        }




        // Carry state follows the new slot before FinishItemChange shows its object.
        IsCarryingItem();
        yield return StartCoroutine(FinishItemChange(false));

        waitItemChange = false;
    }

    /// <summary>
    /// Steps activeItem one slot per frame in the input's direction until it lands on a non-empty
    /// slot. Stepping back from 1 reaches the hand slot 0, which stops the loop only if the hand
    /// holds an item, and stepping back from 0 wraps to bagCapacity; stepping forward from
    /// bagCapacity wraps to 1. Example: bagCapacity 5, activeItem 2, slots 3 and 4 empty and 5
    /// filled, a positive input visits 3 and 4 and stops at 5. Callers start it only when
    /// totalItemsInBag is above zero.
    /// </summary>
    public IEnumerator BrowseInventory(float input)
    {
        waitItemChange = true;
        PlayerController.single.TogglePlayerLocomotion(false);
        print("set trigger change item");
        anim.SetTrigger("Change Item");

        // The held object shrinks to 0 before activeItem moves.
        yield return StartCoroutine(ItemScale(itemScale, 0, 5));
        audioSource.PlayOneShot(saveSwitchEquipItemClip);
        while (true)
        {
            //Prev
            if (input < 0)
            {
                if (activeItem > 0) { activeItem--; } else { activeItem = bagCapacity; }
            }
            else //Next
            {
                if (activeItem < bagCapacity) { activeItem++; } else { activeItem = 1; }
            }

            // One frame passes per step, so skipping several empty slots takes several frames.
            yield return null;

            if (ActiveItem.index != ItemIndex.NONE) { break; }
        }

        if (activeItem != 0)
        {
            UIController.single.SetButtonActionItemImage(2, handSprite);
        }

        yield return StartCoroutine(FinishItemChange(false));

        waitItemChange = false;
    }

    /// <summary>
    /// Equips the given slot; with 0 the hand returns without the trigger, the 0.4 second wait or
    /// the shrink. When stayStill is false, locomotion is restored only once the animator is back
    /// in a locomotion state; FinishItemChange is told to leave it off.
    /// </summary>
    public IEnumerator EquipItem(int item, bool stayStill)
    {
        waitItemChange = true;
        PlayerController.single.TogglePlayerLocomotion(false);
        if (itemInHand)
        {
            // The current object is hidden at once rather than shrunk.
            itemInHand.transform.localScale = Vector3.zero;
        }
        activeItem = item;

        if (activeItem != 0)
        {
            UIController.single.SetButtonActionItemImage(2, handSprite);
        }

        if (activeItem != 0)
        {
            print("set trigger change item");
            anim.SetTrigger("Change Item");
            yield return new WaitForSeconds(0.4f);
            yield return StartCoroutine(ItemScale(itemScale, 0, 4));
            audioSource.PlayOneShot(saveSwitchEquipItemClip);
        }

        yield return StartCoroutine(FinishItemChange(true));

        waitItemChange = false;

        if (!stayStill)
        {
            while (!IsAnimReadyToSwitch()) { yield return null; }
            print("setting locomotion to true at equip item method after equipped " + item);
            PlayerController.single.TogglePlayerLocomotion(true);
        }
    }

    /// <summary>
    /// Shrinks whatever is shown, swaps in the active slot's name, type and object, then grows it
    /// from 0 to 1; stayStill true leaves locomotion off for the caller to restore.
    /// </summary>
    public IEnumerator FinishItemChange(bool stayStill)
    {
        IsCarryingItem();
        yield return StartCoroutine(ItemScale(itemScale, 0, 4));
        UpdateCurrentItem();
        StartCoroutine(CheckVisibleItem());
        print("scale item at finish item change");
        yield return StartCoroutine(ItemScale(0, 1, 3));
        if (!stayStill)
        {
            PlayerController.single.TogglePlayerLocomotion(true);
        }
    }

    public bool TryToUseItem(bool onSoilOnly)
    {
        // Name, type and bag counts are refreshed whether or not the use succeeded.
        bool used = items[activeItem].TryToUseThis();
        UpdateCurrentItem();
        UpdateBag();
        return used;
    }

    /// <summary>
    /// Resets the held object to full size, uses the active item and applies its eat effect, then
    /// shrinks the object and lets CheckForEmptyTossableItems return to the hand when the count
    /// reached 0 or re-equip the slot otherwise.
    /// </summary>
    public IEnumerator EatItem()
    {
        itemInHand.transform.localScale = Vector3.one;
        print("eat item!");
        if (TryToUseItem(false))
        {
            print("<color=orange>trying to use item inside EatItem</color>");
            handIsBusy = false;
        }
        // The effect is read from ActiveItem after the use, so it comes from whatever the active
        // slot holds at that point.
        PlayerAction.single.ApplyEatEffect(ActiveItem.ItemEatEffect(), ActiveItem.EatEffectValue());

        yield return StartCoroutine(ItemScale(itemScale, 0, 6));
        yield return new WaitForSeconds(0.5f);
        yield return StartCoroutine(CheckForEmptyTossableItems(false));
    }

    /// <summary>
    /// Puts the grabbed item into the hand slot, shows its object under the crops pivot, then after
    /// 0.3 seconds stores it in the bag if there is an empty slot or a stack to join; otherwise the
    /// player keeps carrying it.
    /// </summary>
    public IEnumerator GrabItem(ItemIndex item)
    {
        anim.SetBool("Bag Is Full", IsBagFull());
        handIsBusy = true;
        anim.SetBool("Grab Item", true);
        // Setting activeItem to 0 first makes ActiveItem the hand slot, which then takes the
        // grabbed index.
        activeItem = 0;
        ActiveItem.index = item;

        yield return new WaitForSeconds(0.4f);
        anim.SetBool("Grab Item", false);

        // A cached object is reused; without one a prefab is spawned a frame later, and that spawn
        // sets itemInHand itself.
        if (itemsObjects[(int)item])
        {
            itemInHand = itemsObjects[(int)item];
            itemInHand.transform.localScale = Vector3.one;
        }
        else
        {
            yield return null;
            StartCoroutine(InstantiateItemPrefab());
        }

        if (itemInHand)
        {
            itemInHand.SetActive(true);
            itemInHand.transform.parent = cropsPivot.transform;
            // The held copy's collider is turned off so it does not collide while attached to the
            // pivot.
            if (itemInHand.GetComponent<Collider>())
            {
                itemInHand.GetComponent<Collider>().enabled = false;
            }
            itemInHand.transform.localPosition = Vector3.zero;
            itemInHand.transform.localRotation = Quaternion.identity;

            UpdateBag();
        }

        yield return new WaitForSeconds(0.3f);
        // IsBagFull reads emptySlots from the last UpdateBag; CanStack lets a full bag still take
        // a stackable item it already holds.
        if (!IsBagFull() || CanStack())
        {
            print("saving item");
            StartCoroutine(SaveItem());
            StartCoroutine(CheckVisibleItem());
        }
        else
        {
            ForceCarryItem();
        }
    }

    /// <summary>
    /// Same flow as the ItemIndex overload for a world pickup, but with a count of 1 set on the
    /// hand slot, no grab delay, gravity turned off on the held copy, and PlayerAction told the
    /// player no longer carries before saving.
    /// </summary>
    public IEnumerator GrabItem(PickupItem item)
    {
        anim.SetBool("Bag Is Full", IsBagFull());
        handIsBusy = true;
        activeItem = 0;
        ActiveItem.index = item.index;
        ActiveItem.count = 1;

        if (itemsObjects[(int)item.index])
        {
            itemInHand = itemsObjects[(int)item.index];
            itemInHand.transform.localScale = Vector3.one;
        }
        else
        {
            StartCoroutine(InstantiateItemPrefab());
        }


        if (itemInHand)
        {
            itemInHand.SetActive(true);
            itemInHand.transform.parent = cropsPivot.transform;
            if (itemInHand.GetComponent<Collider>())
            {
                itemInHand.GetComponent<Collider>().enabled = false;
            }
            if (itemInHand.GetComponent<Rigidbody>())
            {
                itemInHand.GetComponent<Rigidbody>().useGravity = false;
            }
            itemInHand.transform.localPosition = Vector3.zero;
            itemInHand.transform.localRotation = Quaternion.identity;

            UpdateBag();
        }

        yield return new WaitForSeconds(0.3f);
        if (!IsBagFull() || CanStack())
        {
            PlayerAction.single.NotCarryingItem();
            StartCoroutine(SaveItem());
            StartCoroutine(CheckVisibleItem());
        }
        else
        {
            ForceCarryItem();
        }
    }

    /// <summary>
    /// Adds to the running total for this crop or appends a new entry; for two kinds the new total
    /// goes to a leaderboard, so selling 3 tomatoes on top of 5 reports 8. Re-sorting by index
    /// happens only on append, which keeps the list ordered because existing entries change only
    /// their counts.
    /// </summary>
    public void RegisterSoldCrop(ItemIndex crop, int _count)
    {
        foreach (SoldCrop soldCrop in soldCrops)
        {
            if (soldCrop.index == crop)
            {
                soldCrop.count = soldCrop.count + _count;
                if (crop == ItemIndex.SMALL_EGG)
                {
                    GPGSWrapper.ReportScore(soldCrop.count, "YOUR_EGGS_SOLD_LEADERBOARD_ID");
                }
                else if (crop == ItemIndex.TOMATO)
                {
                    GPGSWrapper.ReportScore(soldCrop.count, "YOUR_TOMATOES_SOLD_LEADERBOARD_ID");
                }
                return; //return here so we dont execute the code below
            }
        }
        //if foreach ends without return, then we will add a new crop to the sold crops list
        soldCrops.Add(new SoldCrop(crop, _count));
        soldCrops = soldCrops.OrderBy(f => f.index).ToList();
    }



    /// <summary>
    /// Clears the active slot outright, whatever its count, then browses forward to the next filled
    /// slot, or equips the hand when the bag is now empty.
    /// </summary>
    public void TossActiveItem()
    {
        print("<color=red>tossing item</color>");
        items[activeItem].index = ItemIndex.NONE;
        UpdateBag();
        if (totalItemsInBag > 0) { StartCoroutine(BrowseInventory(1)); }
        else { StartCoroutine(EquipItem(0, false)); }
    }

    public IEnumerator TossItem(bool stayStill)
    {
        if (itemInHand) { itemInHand.transform.localScale = Vector3.one; }
        itemInHand = null;
        // Dropping the cache entry means the next display of this item spawns a fresh prefab
        // instead of reusing the old object.
        itemsObjects[(int)ActiveItem.index] = null;

        // The count only goes down from above 0, and at 0 the check below clears the slot and
        // returns to the hand.
        if (ActiveItem.count > 0) { ActiveItem.count = ActiveItem.count - 1; }
        handIsBusy = false;

        yield return StartCoroutine(CheckForEmptyTossableItems(stayStill));

        if (!stayStill)
        {
            while (!IsAnimReadyToSwitch()) { yield return null; }
            PlayerController.single.TogglePlayerLocomotion(true);
        }
    }

    /// <summary>
    /// Reads emptySlots as left by the last UpdateBag, so a change to items without UpdateBag gives
    /// a stale answer; the result is also kept in bagIsFull.
    /// </summary>
    public bool IsBagFull()
    {
        var full = false;
        if (emptySlots.Length == 0) { full = true; }
        bagIsFull = full;
        return full;
    }

    /// <summary>
    /// True only when the active item is stackable and some bag slot 1 through bagCapacity already
    /// holds the same index; the hand slot is not searched.
    /// </summary>
    public bool CanStack()
    {
        bool canStack = false;
        if (ActiveItem.IsStackable())
        {
            for (int i = 1; i < bagCapacity + 1; i++)
            {
                if (items[i].index == ActiveItem.index)
                {
                    print("can stack true");
                    canStack = true;
                    break;
                }
                else
                {
                    canStack = false;
                }
            }
        }
        else
        {
            canStack = false;
        }

        return canStack;
    }

    /// <summary>
    /// Moves the hand slot's item into the bag: first onto a matching stack, otherwise into the
    /// first empty slot with count 1. When neither applies the item stays in the hand.
    /// </summary>
    public IEnumerator SaveItem()
    {
        anim.SetBool("Bag Is Full", IsBagFull());
        print("change item trigger");
        anim.SetTrigger("Change Item");
        if (itemInHand)
        {
            print("item scale save item");
            yield return StartCoroutine(ItemScale(itemScale, 0, 5));
            audioSource.PlayOneShot(saveSwitchEquipItemClip);
            itemInHand.SetActive(false);
        }

        var stack = default(bool);
        // Stacking onto an existing slot comes first. A stackable match adds exactly 1 to that stack, no
        // matter what count the hand held, and empties the hand. Setting i to bagCapacity ends the
        // loop after this pass.
        for (int i = 1; i < bagCapacity + 1; i++)
        {
            if (items[0].index == items[i].index && items[0].IsStackable())
            {
                Debugs.Print("stacking", debugIt);
                items[i].count = items[i].count + 1;
                stack = true;
                items[0].index = ItemIndex.NONE;
                handIsBusy = false;
                activeItemName = "Hand";
                i = bagCapacity;  //just to break the loop
            }
        }
        
        // Example: with bagCapacity 5 and slots 2 and 4 empty, emptySlots is {2, 4}, so the item
        // moves to slot 2 and the hand slot is cleared.
        if (!stack && totalItemsInBag < bagCapacity)
        {
            activeItemName = "Hand";

            if (emptySlots.Length > 0)
            {
                items[emptySlots[0]].index = items[0].index;
                items[emptySlots[0]].count = 1;
                items[0].index = ItemIndex.NONE;
                handIsBusy = false;
            }
        }
        IsBagFull(); UpdateBag();
        yield return StartCoroutine(CheckVisibleItem());
    }

    /// <summary>
    /// At count 0 the slot is cleared and the hand equipped; otherwise the same slot is equipped
    /// again so its object and name refresh.
    /// </summary>
    public IEnumerator CheckForEmptyTossableItems(bool stayStill)
    {
        if (ActiveItem.count == 0)
        {
            handIsBusy = false;
            ActiveItem.index = ItemIndex.NONE;
            yield return StartCoroutine(EquipItem(0, stayStill));
        }
        else
        {
            yield return StartCoroutine(EquipItem(activeItem, stayStill));
        }
        UpdateBag();
    }

    /// <summary>
    /// Like the check above, but locomotion is always restored and nothing is re-equipped while
    /// items remain.
    /// </summary>
    public IEnumerator CheckForEmptyTossableTool()
    {
        if (ActiveItem.count == 0)
        {
            handIsBusy = false;
            ActiveItem.index = ItemIndex.NONE;
            yield return StartCoroutine(EquipItem(0, false));
        }
        UpdateBag();
    }

    public void FillUpWaterCan(int waterCanArrayIndex)
    {
        // Refills to 30 whatever the previous charge was; the slot index is used as given, not
        // compared with activeItem.
        int waterBottleCapacity = 30;
        items[waterCanArrayIndex].charge = waterBottleCapacity;
        UpdateCurrentItem();
    }

    public void UpdateBag()
    {
        totalItemsInBag = 0;
        // A 16-entry scratch array is filled with the empty slot numbers in order and then cut to
        // the count found, so this relies on at most 16 empty slots. Example: bagCapacity 5 with
        // slots 2 and 4 empty gives emptySlots {2, 4} and totalItemsInBag 3.
        Array.Resize(ref emptySlots, 16);
        int emptyCount = 0;
        for (int i = 1; i < bagCapacity + 1; i++)
        {
            if (items[i].index == ItemIndex.NONE)
            {
                emptySlots[emptyCount] = i;
                emptyCount++;
            }
            else
            {
                totalItemsInBag++;
            }
        }
        Array.Resize(ref emptySlots, emptyCount);
    }

    public void UpdateCurrentItem()
    {
        string itemName = ActiveItem.Name;

        // The name None marks an empty slot and shows as Hand; any other name X with count 3
        // becomes "X, count 3".
        if (itemName == "None") { activeItemName = "Hand"; }
        else
        {
            activeItemName = itemName + ", count " + ActiveItem.count;
        }

        currentItemType = ActiveItem.Type();
    }

    /// <summary>
    /// Takes the cached object for the active index as itemInHand, hides every cached object, then
    /// shows only that one, or spawns the prefab when none is cached, and finally points the tools
    /// controller at it.
    /// </summary>
    public IEnumerator CheckVisibleItem()
    {
        if (itemsObjects[(int)ActiveItem.index])
        {
            itemInHand = itemsObjects[(int)ActiveItem.index];
        }
        else
        {
            itemInHand = null;
        }

        foreach (GameObject obj in itemsObjects)
        {
            if (obj)
            {
                obj.SetActive(false);
            }
        }

        if (itemsObjects[(int)ActiveItem.index])
        {
            itemsObjects[(int)ActiveItem.index].SetActive(true);
        }
        else
        {
            yield return StartCoroutine(InstantiateItemPrefab());
        }
        GetToolController();
    }

    public void IsCarryingItem()
    {
        // The active item's carry setting decides both PlayerAction's state and PlayerController's
        // carryingItem flag, which Equip checks before equipping.
        if (ActiveItem.CarryItem())
        {
            PlayerAction.single.IsCarryingItem();
            PlayerController.single.carryingItem = true;
        }
        else
        {
            PlayerAction.single.NotCarryingItem();
            PlayerController.single.carryingItem = false;
        }
    }

    /// <summary>
    /// Used when a grabbed item cannot go into the bag, so the player carries it whatever the
    /// item's own carry setting.
    /// </summary>
    public void ForceCarryItem()
    {
        PlayerAction.single.IsCarryingItem();
        PlayerController.single.carryingItem = true;
    }

    public void GetToolController()
    {
        // When the active index has no cached object the lookup throws, and the catch leaves the
        // tools controller with no current tool.
        try
        {
            ToolsController.instance.currentTool = itemsObjects[(int)ActiveItem.index].GetComponent<ToolFX>();
        }
        catch (Exception)
        {
            ToolsController.instance.currentTool = null;
        }
    }

    public IEnumerator InstantiateItemPrefab()
    {
        // Nothing spawns when the active item has no prefab, and itemInHand keeps its previous
        // value.
        if (ActiveItem.PrefabObject())
        {
            itemInHand = Instantiate(ActiveItem.PrefabObject());
            // Caching the spawned copy lets CheckVisibleItem reuse it the next time this item is
            // active.
            itemsObjects[(int)ActiveItem.index] = itemInHand;
            itemsObjects[(int)ActiveItem.index].name = ActiveItem.Name;
            if (itemsObjects[(int)ActiveItem.index].GetComponent<Collider>())
            {
                itemsObjects[(int)ActiveItem.index].GetComponent<Collider>().enabled = false;
            }
            // Its pickup behaviour is turned off so the held copy does not act as a pickup.
            if (itemsObjects[(int)ActiveItem.index].GetComponent(typeof(PickupItem)))
            {
                ((PickupItem)(itemsObjects[(int)ActiveItem.index].GetComponent(typeof(PickupItem)))).DeactivatePickableBehaviour();
            }

            itemsObjects[(int)ActiveItem.index].transform.parent = cropsPivot.transform; //have to put under crops pivot, b/c #YOLO (tfw too lazy to make a separate pivot for objects)
            itemsObjects[(int)ActiveItem.index].transform.localPosition = Vector3.zero;
            itemsObjects[(int)ActiveItem.index].transform.localRotation = Quaternion.identity;
            yield return null;
        }
    }

    public void SetButtonImageForCurrentTool()
    {
        UIController.single.SetButtonActionItemImage(0, items[activeItem].Data.icon, items[activeItem].Data.iconColor);
        SetItemButtonAmountText();
    }

    public void SetButtonPrimaryImageForCurrentTool()
    {
        UIController.single.SetButtonActionItemPrimaryImage(0, items[activeItem].Data.icon, items[activeItem].Data.iconColor);
        SetItemButtonAmountText();
    }

    public void SetItemButtonAmountText()
    {
        // Stackable items show their count on button 0, charge-based items their charge, and
        // others hide the amount text.
        if (ActiveItem.IsStackable())
        {
            UIController.single.SetButtonItemAmountText(0, true, items[activeItem].count);
        }
        else if (ActiveItem.UseCharge())
        {
            UIController.single.SetButtonItemAmountText(0, true, items[activeItem].charge);
        }
        else
        {
            UIController.single.SetButtonItemAmountText(0, false, 0);
        }
    }

    public void StartShopping(Store store)
    {
        // The game stays paused until EndShopping.
        GameController.single.PauseGame();
        storeType = store.storeType;
        storeName = store.storeName;
        // The window lists are assigned, not copied, so they refer to the store's own lists. The
        // checks cascade: ANIMALS sets all four non-item lists, CLOTHING the last three, FURNITURE
        // the last two and BUILDING only buildings.
        if (storeType == StoreType.ITEMS) { itemsOnWindow = store.itemsToSell; }
        else
        {
            if (storeType == StoreType.ANIMALS) { animalsOnWindow = store.animalsToSell; }
            if (storeType == StoreType.ANIMALS || storeType == StoreType.CLOTHING) { clothingsOnWindow = store.clothingsToSell; }
            if (storeType == StoreType.ANIMALS || storeType == StoreType.CLOTHING || storeType == StoreType.FURNITURE) { furnituresOnWindow = store.furnituresToSell; }
            if (storeType == StoreType.ANIMALS || storeType == StoreType.CLOTHING || storeType == StoreType.FURNITURE || storeType == StoreType.BUILDING) { buildingsOnWindow = store.buildingsToSell; }
        }
        UIController.single.StartShopping(store);
    }

    public void EndShopping()
    {
        // Clearing the lists drops the references to the store's lists; waitItemChange and the
        // selection are reset for normal play.
        itemsOnWindow = null;
        animalsOnWindow = null;
        furnituresOnWindow = null;
        clothingsOnWindow = null;
        buildingsOnWindow = null;
        waitItemChange = false;
        selectedItem = 0;
        hasSelectedItem = false;

        UIController.single.EndShopping();
        PlayerAction.single.EndAction();

        GameController.single.UnpauseGame();
    }

    public void StartTransfer(Storage storageToFetch)
    {
        GameController.single.PauseGame();
        storage = storageToFetch;
        // The window refers to the storage's list itself, so transfers that edit it show at once.
        itemsOnWindow = storageToFetch.storage.itemsStored;

        UIController.single.StartTransfer();
    }

    public void EndTransfer()
    {
        itemsOnWindow = null;
        waitItemChange = false;
        selectedItem = 0;
        hasSelectedItem = false;

        UIController.single.EndTransfer();
        PlayerAction.single.EndAction();

        GameController.single.UnpauseGame();
    }

    public IEnumerator Equip()
    {
        // Nothing is equipped while the player is busy or carrying an item; hasSelectedItem is
        // cleared only after the equip finishes.
        if (IsPlayerBusy || PlayerController.single.carryingItem) { yield break; }
        yield return StartCoroutine(EquipItem(selectedItem, false));
        hasSelectedItem = false;
    }

    public void Unequip()
    {
        if (IsPlayerBusy) { return; }
        StartCoroutine(EquipItem(0, false));
        hasSelectedItem = false;
    }

    public IEnumerator Switch()
    {
        if (IsPlayerBusy) { yield break; }
        yield return StartCoroutine(SwitchItems(selectedItem));
        hasSelectedItem = false;
    }

    public IEnumerator SwitchItems(int item)
    {
        if (IsPlayerBusy) { yield break; }
        waitItemChange = true;
        print("set trigger change item");
        anim.SetTrigger("Change Item");
        PlayerController.single.TogglePlayerLocomotion(false);

        // Swaps the hand slot with the selected slot and makes the hand active, so the swapped-in
        // item becomes the one held, and handIsBusy follows its carry setting.
        Item tempItem = items[0];
        items[0] = items[selectedItem];
        items[selectedItem] = tempItem;

        handIsBusy = items[0].CarryItem();
        activeItem = 0;

        yield return StartCoroutine(FinishItemChange(false));

        waitItemChange = false;
    }

    public void Sell(Buyable buyable, int amount)
    {
        // Dispatch compares the exact runtime type, so only these three types sell and any other
        // Buyable does nothing.
        Type type = buyable.GetType();
        if (type == typeof(Item)) { Sell(amount); }
        else if (type == typeof(BuyableAnimal)) { print("animal"); Sell(buyable as BuyableAnimal); }
        else if (type == typeof(FurnitureObject)) { print("furniture"); Sell(buyable as FurnitureObject); }
    }

    /// <summary>
    /// Example: a sell price of 15 and an amount of 3 adds 45 to money, takes 3 from the selected
    /// slot and records 3 sold. When the count reaches 0 the slot is cleared, the selection reset,
    /// and the hand made active if the sold slot was the active one.
    /// </summary>
    public void Sell(int amount)
    {
        int saleValue = items[selectedItem].SellPrice() * amount;
        money += saleValue;
        items[selectedItem].count -= amount;
        RegisterSoldCrop(items[selectedItem].index, amount);
        AddIncome(saleValue);
        UIController.single.PlayChangeMoneyAtBottomLeft(true, saleValue);

        if (items[selectedItem].count == 0)
        {
            if (activeItem == selectedItem) { activeItem = 0; }
            items[selectedItem].index = ItemIndex.NONE;
            hasSelectedItem = false;
            selectedItem = 0;
        }
        UpdateBag();
    }

    public void Sell(BuyableAnimal animal)
    {
        // Credits the data's sell price and removes the animal through AnimalManager; the
        // furniture sale below does the same through the furniture inventory.
        money += animal.Data.sellPrice;
        AddIncome(animal.Data.sellPrice);
        AnimalManager.single.RemoveAnimal(animal);
        UIController.single.PlayChangeMoneyAtBottomLeft(true, animal.Data.sellPrice);
    }

    public void Sell(FurnitureObject furniture)
    {
        money += furniture.Data.sellPrice;
        AddIncome(furniture.Data.sellPrice);
        FurnishSystem.single.furnitureInventory.Remove(furniture);
        UIController.single.PlayChangeMoneyAtBottomLeft(true, furniture.Data.sellPrice);
    }

    public void Buy(Buyable buyable, int amount)
    {
        print("buying");
        Type type = buyable.GetType();
        // Item purchases refresh the unique-item list afterwards so DoesPlayerHasThisUniqueItem
        // sees the new item; animals go through BuyAnimal instead.
        if (type == typeof(Item))
        {
            {
                print("buying item");
                Buy(((Item)buyable).index, amount);
                EnumerateUniqueItems();
            }
        }
        else if (type == typeof(BuyableAnimal))
        {
            //do nothing here - animals are bought through BuyAnimal
        }
        else if (type == typeof(BuyableClothing))
        {
            print("buying clothing");
            Buy(buyable as BuyableClothing);
        }
        else if (type == typeof(FurnitureObject))
        {
            print("buying furniture");
            Buy(buyable as FurnitureObject);
        }
        else if (type == typeof(BuildingObject))
        {
            print("buying building");
            Buy(buyable as BuildingObject);
        }
    }

    /// <summary>
    /// Checks run in order: money first, then space, where a full bag still accepts an item that
    /// can stack. Example: a buy price of 20 for 4 costs 80; with 100 money and a free slot, money
    /// drops to 20, 80 is added to the season outcome, and the 4 go onto an existing stack or into
    /// the first empty slot.
    /// </summary>
    public void Buy(ItemIndex itemIndex, int count)
    {
        var itemValue = db.items[(int)itemIndex].BuyPrice;
        var totalPurchasePrice = itemValue * count;

        if (money < totalPurchasePrice)
        {
            print("not enough money!");
        }
        else if (emptySlots.Length == 0 && !CanStackOnInventory(new Item(itemIndex, count)))
        {
            print("bag is full!");
        }
        else
        {
            money -= totalPurchasePrice;
            AddOutcome(totalPurchasePrice);
            UIController.single.PlayChangeMoneyAtBottomLeft(false, totalPurchasePrice);


            var stacked = default(bool);

            if (!db.items[(int)itemIndex].IsStackable)
            {
                stacked = false;
            }
            else
            {
                // Slot 0, the hand, is included in this search, so a matching item in hand
                // receives the added count.
                for (int i = 0; i < bagCapacity + 1; i++) //loop each slot at player inventory
                {
                    if (items[i].index == itemIndex)
                    {
                        items[i].count = items[i].count + (count);
                        stacked = true;
                        break; //stop once a matching stack is found
                    }
                    else
                    {
                        stacked = false;
                    }
                }
            }

            // A full bag with no stack of this item was refused above, so a slot is free here when no
            // stack was found.
            if (!stacked && emptySlots.Length > 0) //if no stack was found, create the item on the first empty slot
            {
                items[emptySlots[0]] = new Item(itemIndex, count);
            }

            UpdateBag();
        }
    }

    public void BuyAnimal(BuyableAnimal animal, string animalName)
    {
        // Only money is checked here; AnimalManager takes the animal and its name.
        if (money < animal.animalPrice)
        {
            print("not enough money!");
        }
        else
        {
            money -= animal.animalPrice;
            UIController.single.PlayChangeMoneyAtBottomLeft(false, animal.animalPrice);
            AddOutcome(animal.animalPrice);
            AnimalManager.single.AddAnimal(animal, animalName);
        }
    }

    public void Buy(BuyableClothing clothing)
    {
        // Owned clothing is refused before money is checked, so nothing is spent on a piece
        // already in the wardrobe.
        if (characterCustomization.wardrobe.HasClothing(clothing))
        {
            print("you already have this item!");
        }
        else if (money < clothing.price)
        {
            print("not enough money!");
        }
        else
        {
            money -= clothing.price;
            AddOutcome(clothing.price);
            UIController.single.PlayChangeMoneyAtBottomLeft(false, clothing.price);
            characterCustomization.wardrobe.AddClothing(clothing);
        }
    }

    public void Buy(FurnitureObject furniture)
    {
        // count is set to 1 before the price is read and before the object goes into the furniture
        // inventory.
        furniture.count = 1;
        print(furniture.Name());
        if (money < furniture.BuyPrice())
        {
            print("not enough money!");
        }
        else
        {
            money -= furniture.BuyPrice();
            AddOutcome(furniture.BuyPrice());
            UIController.single.PlayChangeMoneyAtBottomLeft(false, furniture.BuyPrice());
            FurnishSystem.single.furnitureInventory.Add(furniture);
        }
    }

    public void Buy(BuildingObject building)
    {
        print(building.Name);
        if (money < building.BuyPrice)
        {
            print("not enough money!");
        }
        else
        {
            money -= building.BuyPrice;
            AddOutcome(building.BuyPrice);
            UIController.single.PlayChangeMoneyAtBottomLeft(false, building.BuyPrice);
            BuildingManager.single.AddBuilding(building.Data);
        }
    }

    /// <summary>
    /// Adds without any payment or space check: it stacks onto a matching slot, hand included, or
    /// fills the first empty slot; with neither the item is not added.
    /// </summary>
    public void Add(ItemIndex itemIndex, int count)
    {
        var stacked = default(bool);

        if (!db.items[(int)itemIndex].IsStackable)
        {
            stacked = false;
        }
        else
        {
            for (int i = 0; (i < bagCapacity + 1); i++) //loop each slot at player inventory
            {
                if (items[i].index == itemIndex)
                {
                    items[i].count = (items[i].count + count);
                    stacked = true;
                    break; //stop once a matching stack is found
                }
            }
        }

        if (!stacked && emptySlots.Length > 0) //if no stack was found, create the item on the first empty slot
        {
            items[emptySlots[0]] = new Item(itemIndex, count);
        }

        UpdateBag();
    }

    /// <summary>
    /// Moves amountToTransfer of the selected bag slot into the open storage. A stackable match
    /// gets the amount and takes on the item's charge; otherwise a new entry is added only while
    /// storageCapacity exceeds the window count, which after StartTransfer is the storage list
    /// itself. With no room nothing moves; on success RemoveSelectedItemFromInventory takes the
    /// amount from the selected slot.
    /// </summary>
    public void TransferToStorage(Item item, int amountToTransfer)
    {
        if (amountToTransfer == 0) { return; }

        var stack = default(bool);

        if (db.items[(int)item.index].IsStackable)
        {
            for (int i = 0; i < storage.storage.itemsStored.Count; i++)
            {
                if (item.index == storage.storage.itemsStored[i].index)
                {
                    storage.storage.itemsStored[i].count = storage.storage.itemsStored[i].count + amountToTransfer;
                    storage.storage.itemsStored[i].charge = item.charge;
                    stack = true;
                    break;
                    //if not, just continue the loop
                }
            }
        }

        if (!stack)
        {
            if (storage.storage.storageCapacity > itemsOnWindow.Count)
            {
                storage.storage.itemsStored.Add(new Item(item.index, amountToTransfer, item.charge));
                // The source's charge is cleared once it has moved into the new entry.
                item.charge = 0;
            }
            else
            {
                return;
            }
        }

        RemoveSelectedItemFromInventory(amountToTransfer);
        itemsOnWindow = storage.storage.itemsStored;
    }

    /// <summary>
    /// Works the other way: stacks onto a matching bag slot, hand included, or fills the first
    /// empty slot, then takes the amount from the storage entry at selectedItem; with no stack and
    /// no slot nothing moves.
    /// </summary>
    public void TakeFromStorage(Item item, int amountToTransfer)
    {
        if (amountToTransfer == 0) { return; }
        var stack = default(bool);

        if (db.items[(int)item.index].IsStackable)
        {
            //first, loop through inventory and check for a stack
            for (int i = 0; i < bagCapacity + 1; i++)
            {
                if (items[i].index == item.index)
                {
                    items[i].count = items[i].count + amountToTransfer;
                    items[i].charge = item.charge;
                    stack = true;
                    break;
                }
            }
        }

        //if no stack was found, create a new one on an empty slot
        if (!stack)
        {
            if (emptySlots.Length > 0)
            {
                items[emptySlots[0]] = new Item(item.index, amountToTransfer);
                items[emptySlots[0]].charge = item.charge;
            }
            else
            {
                return;
            }
        }
        RemoveSelectedItemFromStorage(amountToTransfer);
        UpdateBag();
    }

    /// <summary>
    /// Takes one from the selected slot; at 0 the slot is cleared, the selection reset and, if it
    /// was active, the hand equipped.
    /// </summary>
    public void RemoveSelectedItemFromInventory()
    {
        items[selectedItem].count = items[selectedItem].count - 1;
        if (items[selectedItem].count == 0)
        {
            if (activeItem == selectedItem)
            {
                activeItem = 0;
                StartCoroutine(EquipItem(activeItem, false));
            }
            items[selectedItem].index = ItemIndex.NONE;
            hasSelectedItem = false;
            selectedItem = 0;
        }
        UpdateBag();
    }

    /// <summary>
    /// Same as above for any count; only an exact 0 clears the slot.
    /// </summary>
    public void RemoveSelectedItemFromInventory(int count)
    {
        items[selectedItem].count = items[selectedItem].count - count;
        if (items[selectedItem].count == 0)
        {
            if (activeItem == selectedItem)
            {
                activeItem = 0;
                StartCoroutine(EquipItem(activeItem, false));
            }
            items[selectedItem].index = ItemIndex.NONE;
            hasSelectedItem = false;
            selectedItem = 0;
        }
        UpdateBag();
    }

    public void RemoveSelectedItemFromStorage(int count)
    {
        // An exact match removes the entry and resets the selection, which shifts later entries
        // down one index; otherwise the count is reduced.
        if (storage.storage.itemsStored[selectedItem].count == count)
        {
            storage.storage.itemsStored.RemoveAt(selectedItem);
            hasSelectedItem = false;
            selectedItem = 0;
        }
        else
        {
            storage.storage.itemsStored[selectedItem].count = storage.storage.itemsStored[selectedItem].count - count;
        }
    }

    /// <summary>
    /// Unlike the Item overload there is no zero or capacity check: a non-stacking item is always
    /// appended.
    /// </summary>
    public void TransferToStorage(ItemIndex itemIndex, int count, int charge)
    {
        var stack = default(bool);

        if (db.items[(int)itemIndex].IsStackable)
        {
            for (int i = 0; i < storage.storage.itemsStored.Count; i++)
            {
                if (itemIndex == storage.storage.itemsStored[i].index)
                {
                    stack = true;
                    storage.storage.itemsStored[i].count = storage.storage.itemsStored[i].count + count;
                    storage.storage.itemsStored[i].charge = charge;
                    break;
                    //if not, just continue the loop
                }
                else
                {
                    stack = false;
                }
            }
        }

        if (!stack)
        {
            storage.storage.itemsStored.Add(new Item(itemIndex, count, charge));
        }

        RemoveSelectedItemFromInventory(count);
        itemsOnWindow = storage.storage.itemsStored;
    }

    /// <summary>
    /// Adds count of the item to the bag with the given charge, then takes the same count from the
    /// storage entry at selectedItem.
    /// </summary>
    public void TakeFromStorage(ItemIndex itemIndex, int count, int charge)
    {
        var stack = default(bool);

        if (db.items[(int)itemIndex].IsStackable)
        {
            for (int i = 0; i < bagCapacity + 1; i++)
            {
                if (items[i].index == itemIndex)
                {
                    items[i].count = items[i].count + count;
                    items[i].charge = charge;
                    stack = true;
                    break;
                }
            }
        }

        // With no stack and no empty slot, nothing is added and the storage count is left as it
        // is.
        if (!stack)
        {
            if (emptySlots.Length > 0)
            {
                items[emptySlots[0]] = new Item(itemIndex, count);
                items[emptySlots[0]].charge = charge;
            }
            else
            {
                return;
            }
        }

        RemoveSelectedItemFromStorage(count);
        UpdateBag();
    }

    public bool CanStackOnInventory()
    {
        bool canStack = false;
        // True only for a stackable window entry that the bag list also contains.
        if (itemsOnWindow[selectedItem].IsStackable() && items.Contains(itemsOnWindow[selectedItem]))
        {
            canStack = true;
        }
        return canStack;
    }

    /// <summary>
    /// Searches slots 0 through bagCapacity, hand included, and only when the database marks the
    /// item stackable.
    /// </summary>
    public bool CanStackOnInventory(Item item)
    {
        var index = item.index;
        if (db.items[(int)item.index].IsStackable)
        {
            for (int i = 0; i < bagCapacity + 1; i++)
            {
                if (items[i].index == index)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Reads the list as of the last EnumerateUniqueItems, matching by index only.
    /// </summary>
    public static bool DoesPlayerHasThisUniqueItem(Item storeItem)
    {
        foreach (Item item in single.ownedUniqueItems)
        {
            if (item.index == storeItem.index)
            {
                return true;
            }
        }
        return false;
    }

    public void EnumerateUniqueItems()
    {
        // Rebuilt from scratch each call from every bag slot and every storage's stored items.
        ownedUniqueItems.Clear();

        foreach (Item item in items)
        {
            if (item.Data.unique)
            {
                ownedUniqueItems.Add(item);
            }
        }

        foreach (SaveableStorage storage in StorageManager.single.storages)
        {
            foreach (Item item in storage.itemsStored)
            {
                if (item.Data.unique)
                {
                    ownedUniqueItems.Add(item);
                }
            }
        }
    }

    public bool ActiveItemIsSelectedItem()
    {
        return activeItem == selectedItem;
    }

    /// <summary>
    /// The two money helpers differ only in which money animation the UI plays.
    /// </summary>
    public void AddMoneyAtBottomLeft(int amount)
    {
        money += amount;
        AddIncome(amount);
        UIController.single.PlayChangeMoneyAtBottomLeft(true, amount);
    }

    public void AddMoney(int amount)
    {
        money += amount;
        AddIncome(amount);
        UIController.single.PlayChangeMoney(true, amount);
    }

    public void AddIncome(int value)
    {
        // Callers add to money first, so the leaderboard gets the total including this value; a
        // single gain of 10000 or more also starts a share moment, and the value adds to the
        // current season's income at index 0.
        GPGSWrapper.ReportScore(money, "YOUR_MONEY_LEADERBOARD_ID");
        if (value >= 10000)
        {
            StartCoroutine(AchievementSystem.single.AutoShareMoment("You earned more than 10000 in one sell!"));
        }
        seasonFinances[0].income = seasonFinances[0].income + value;
    }

    public void AddOutcome(int value)
    {
        // A single spend of 10000 or more starts a share moment; the value adds to the current
        // season's outcome at index 0.
        if (value >= 10000)
        {
            StartCoroutine(AchievementSystem.single.AutoShareMoment("You spent more than 10000 at once!"));
        }
        seasonFinances[0].outcome = seasonFinances[0].outcome + value;
    }

    public static int Money()
    {
        return PlayerInventory.single.money;
    }

    public bool IsPlayerBusy
    {
        // Busy means PlayerAction is busy, running an action or holding a tool; Equip, Unequip and
        // the switch methods check it.
        get { return PlayerAction.single.isBusy || PlayerAction.single.usingAction || PlayerAction.single.holdingTool; }
    }
}
