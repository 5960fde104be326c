// The host's shops and chest: the main chest in the house, the general store in the town (PlayerAction's Shop and Chest
// entries open them), and the windows: the double inventory (store and chest), the bag, the crops, finances and progress
// records, the money pop-ups.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Shops
{
    /// <summary>What the general store sells and what it buys.</summary>
    static readonly ItemIndex[] Sells = { ItemIndex.TURNIP_SEEDS, ItemIndex.TOMATO_SEEDS, ItemIndex.PUMPKIN_SEEDS, ItemIndex.BREAD };
    static readonly ItemIndex[] Buys =
    {
        ItemIndex.TURNIP, ItemIndex.TOMATO, ItemIndex.PUMPKIN, ItemIndex.SMALL_EGG, ItemIndex.MEDIUM_EGG, ItemIndex.LARGE_EGG,
        ItemIndex.MILK, ItemIndex.WOOL, ItemIndex.COPPER_ORE, ItemIndex.BRONZE_ORE, ItemIndex.SILVER_ORE, ItemIndex.GOLD_ORE,
        ItemIndex.DIAMOND, ItemIndex.SMALL_FISH, ItemIndex.MEDIUM_FISH, ItemIndex.LARGE_FISH, ItemIndex.MUSHROOM
    };

    /// <summary>The main chest, west of where the player wakes up; its storage is kept by the StorageManager.</summary>
    public static void House()
    {
        // A one-unit solid at x = -4, tagged as storage so the Chest action can find it. It is
        // flagged as the main storage with a capacity of 10.
        GameObject chest = HouseAndFarm.Solid("Main Chest", new Vector3(-4, 0.5f, 0), Vector3.one);
        chest.tag = Tags.storage;
        Storage storage = chest.AddComponent<Storage>();
        storage.openSound = Build.Clip("Chest Open");
        storage.storage.isMainStorage = true;
        storage.storage.storageCapacity = 10;
    }

    /// <summary>The general store's counter, east of the gate from the farm.</summary>
    public static void Town()
    {
        Store store = Buildings.Counter("General Store", StoreType.ITEMS, new Vector3(4, 0, -6));
        // Each sold and bought item enters the store's lists with a count of 1.
        foreach (ItemIndex item in Sells) store.itemsToSell.Add(new Item(item, 1));
        foreach (ItemIndex item in Buys) store.itemsToBuy.Add(new Item(item, 1));
    }

    /// <summary>
    /// The canvas' windows: the double inventory and the money pop-ups on UIController; the bag, crops, finances and
    /// progress windows as tabs of the pause menu, closed again with it.
    /// </summary>
    public static void Hud(UIController ui, Transform canvas)
    {
        // The item box is built once and turned into a prefab, and both the double inventory and
        // the bag window are given that same prefab.
        GameObject itemBox = EngineLoop.Prefab(ItemBox());
        ui.doubleInventory = DoubleInventory(canvas, itemBox);
        // Two separate pop-ups come from the same builder: UIController gets one for adding money
        // and one for changing it.
        ui.addMoney = Money("Add Money", canvas);
        ui.changeMoney = Money("Change Money", canvas);

        // The pause menu is looked up by name under the canvas, so it has to exist before Hud
        // runs. The four windows and their tab buttons are parented to it.
        Transform menu = canvas.Find("Pause Menu");
        GameObject[] windows = { BagWindow(menu, itemBox), CropsWindow(menu), FinancesWindow(menu), ProgressWindow(menu) };
        foreach (GameObject window in windows)
        {
            // Each button's lambda keeps its own window. The label is the name minus " Window", so
            // "Bag Window" gets a "Bag" tab that hides all four windows and then shows itself.
            GameObject shown = window;
            Build.Button(window.name.Replace(" Window", ""), menu, () =>
            {
                foreach (GameObject other in windows) other.SetActive(false);
                shown.SetActive(true);
                InventoryWindow bag = shown.GetComponent<InventoryWindow>();
                // Only the bag window has an InventoryWindow, so only that tab is set up for the
                // bag when it is shown.
                if (bag) bag.SetForBag();
            });
        }
        // Leaving the pause menu hides every tab window, so the next opening starts with none
        // shown.
        ui.returnToGameButton.onClick.AddListener(() =>
        {
            foreach (GameObject window in windows) window.SetActive(false);
        });
    }

    /// <summary>An item's box: a toggle that selects it, with its icon, name, price, count and the equipped mark.</summary>
    static GameObject ItemBox()
    {
        // The box is one object with a Toggle, and its images and labels are child objects.
        GameObject go = Build.Obj("Item Box");
        ItemBox box = go.AddComponent<ItemBox>();
        box.toggle = go.AddComponent<Toggle>();
        // Toggling the box calls Select with the new on or off value.
        box.toggle.onValueChanged.AddListener(box.Select);
        box.equipedIcon = Build.Add<Image>("Equipped", go.transform).gameObject;
        box.equipedIcon.GetComponent<Image>().sprite = new Sprite("Equipped");
        box.icon = Build.Add<Image>("Icon", go.transform);
        box.itemName = Build.Label("Item Name", go.transform);
        box.price = Build.Label("Price", go.transform);
        box.count = Build.Label("Count", go.transform);
        return go;
    }

    /// <summary>The store and chest window: the bag on the left, the store's stock or the chest on the right.</summary>
    static DoubleInventoryWindow DoubleInventory(Transform canvas, GameObject itemBox)
    {
        // The window is built inactive, so it stays hidden until something turns it on.
        GameObject go = Build.Inactive(Build.Obj("Double Inventory Window", canvas));
        DoubleInventoryWindow w = go.AddComponent<DoubleInventoryWindow>();
        Transform t = go.transform;
        w.itemBoxPrefab = itemBox;
        w.toggleGroup = go.AddComponent<ToggleGroup>();
        w.windowDescriptionText = Build.Label("Window Description", t);
        w.bagTitle = Build.Label("Bag Title", t);
        w.bagItemsSpawnedParent = Build.Obj("Bag Items", t).transform;
        w.storageTitle = Build.Label("Storage Title", t);
        w.storageItemsSpawnedParent = Build.Obj("Storage Items", t).transform;
        w.moneyBoxGO = Build.Obj("Money Box", t);
        // The money text sits inside the money box, so hiding the box hides the text with it.
        w.moneyText = Build.Label("Money", w.moneyBoxGO.transform);

        w.storeButton = Build.Button("Store", t, w.Store).gameObject;
        // Each action has a button and an amount picker, and the picker's label comes back through
        // the out parameter into the matching text field.
        w.storeAmountGO = Amount("Store", t, w.ChangeStoreAmount, out w.storeAmountText);
        w.takeButton = Build.Button("Take", t, w.Take).gameObject;
        w.takeAmountGO = Amount("Take", t, w.ChangeTakeAmount, out w.takeAmountText);
        w.sellButton = Build.Button("Sell", t, w.Sell).gameObject;
        w.sellAmountGO = Amount("Sell", t, w.ChangeSellAmount, out w.sellAmountText);
        w.sellTotalValueGO = Build.Obj("Sell Total", t);
        w.sellTotalText = Build.Label("Sell Total Text", w.sellTotalValueGO.transform);
        w.buyButton = Build.Button("Buy", t, w.Buy).gameObject;
        w.buyAmountGO = Amount("Buy", t, w.ChangeBuyAmount, out w.buyAmountText);
        w.buyTotalValueGO = Build.Obj("Buy Total", t);
        w.buyTotalText = Build.Label("Buy Total Text", w.buyTotalValueGO.transform);
        w.tossButton = Build.Button("Toss", t, w.Toss).gameObject;

        w.bagIsFullGO = Notice("Bag Is Full", t, "Your bag is full.");
        w.storageIsFullGO = Notice("Storage Is Full", t, "The chest is full.");
        w.notEnoughMoneyGO = Notice("Not Enough Money", t, "Not enough money!");
        w.nothingToSellGO = Notice("Nothing To Sell", t, "You have nothing this store buys.");
        // The nine action controls are gathered so the window can switch them off as a set. The
        // titles, money box, totals and notices are not in the list.
        w.gameObjectsToDisable.AddRange(new[] { w.storeButton, w.storeAmountGO, w.takeButton, w.takeAmountGO, w.sellButton, w.sellAmountGO, w.buyButton, w.buyAmountGO, w.tossButton });
        // Closing the window ends the shopping or the transfer (DoubleInventoryWindow.OnDisable).
        Build.Button("Close", t, () => go.SetActive(false));
        return w;
    }

    /// <summary>An amount picker: "NAME Less", the amount shown as "xN", "NAME More".</summary>
    static GameObject Amount(string name, Transform parent, UnityAction<int> change, out Text amount)
    {
        GameObject go = Build.Obj(name + " Amount", parent);
        // Less and More call the same handler with -1 and +1, so pressing "Sell More" calls
        // ChangeSellAmount(1).
        Build.Button(name + " Less", go.transform, () => change(-1));
        // The label starts at "x1" and changes only when the handler updates it.
        amount = Build.Label(name + " Amount Text", go.transform, "x1");
        Build.Button(name + " More", go.transform, () => change(1));
        return go;
    }

    static GameObject Notice(string name, Transform parent, string text)
    {
        // The notice is built hidden with its fixed text, and the window holds the object to
        // switch on when needed.
        GameObject go = Build.Inactive(Build.Obj(name, parent));
        Build.Label(name + " Text", go.transform, text);
        return go;
    }

    /// <summary>A money pop-up: "+N$" or "-N$" for a moment (its animation ends with DeactivateMe), also over a paused game.</summary>
    static AddMoneyScript Money(string name, Transform canvas)
    {
        // The pop-up starts inactive, and its own animation switches it off again once it has
        // played.
        GameObject go = Build.Inactive(Build.Obj(name, canvas));
        AddMoneyScript money = go.AddComponent<AddMoneyScript>();
        money.addMoneyText = Build.Label(name + " Text", go.transform);
        money.outlineEffect = money.addMoneyText.gameObject.AddComponent<Outline>();
        money.changeMoneySFX = Build.Clip("Change Money");
        Animator animator = go.AddComponent<Animator>();
        // A 1.5-second state whose event at its end calls DeactivateMe.
        animator.AddState("Pop Up", 1.5f, Build.Event(1.5f, "DeactivateMe"));
        // UnscaledTime lets the animation run while Time.timeScale is 0, as in a paused game.
        animator.updateMode = AnimatorUpdateMode.UnscaledTime;
        return money;
    }

    static GameObject BagWindow(Transform menu, GameObject itemBox)
    {
        GameObject go = Build.Inactive(Build.Obj("Bag Window", menu));
        InventoryWindow w = go.AddComponent<InventoryWindow>();
        w.itemBoxPrefab = itemBox;
        w.inventoryTitle = Build.Label("Bag Window Title", go.transform);
        w.itemsSpawnedParent = Build.Obj("Bag Window Items", go.transform).transform;
        w.itemsSpawnedParent.gameObject.AddComponent<ToggleGroup>();
        w.equipButton = Build.Button("Equip", go.transform, w.Equip).gameObject;
        w.unequipButton = Build.Button("Unequip", go.transform, w.Unequip).gameObject;
        w.tossButton = Build.Button("Toss Item", go.transform, w.Toss).gameObject;
        return go;
    }

    static GameObject CropsWindow(Transform menu)
    {
        GameObject go = Build.Inactive(Build.Obj("Crops Window", menu));
        CropsWindow w = go.AddComponent<CropsWindow>();
        w.cropTypes = Build.Label("Crops Title", go.transform);
        // The count is 17, taken from the store's buy list, so every item the store takes counts
        // as a crop type here, eggs, ore and fish included.
        w.totalCropTypes = Buys.Length;
        w.cropBoxParent = Build.Obj("Crop Boxes", go.transform).transform;
        // The crop box is built in the scene, then turned into the prefab the window is given.
        GameObject box = Build.Obj("Crop Box");
        CropBox crop = box.AddComponent<CropBox>();
        crop.image = Build.Add<Image>("Crop Icon", box.transform);
        crop.cropName = Build.Label("Crop Name", box.transform);
        crop.count = Build.Label("Crop Count", box.transform);
        w.cropBox = EngineLoop.Prefab(box);
        return go;
    }

    static GameObject FinancesWindow(Transform menu)
    {
        GameObject go = Build.Inactive(Build.Obj("Finances Window", menu));
        FinancesWindow w = go.AddComponent<FinancesWindow>();
        w.seasonBoxesParent = Build.Obj("Season Boxes", go.transform).transform;
        GameObject box = Build.Obj("Season Box");
        SeasonBox season = box.AddComponent<SeasonBox>();
        season.date = Build.Label("Season", box.transform);
        season.income = Build.Label("Income", box.transform);
        season.outcome = Build.Label("Outcome", box.transform);
        season.profit = Build.Label("Profit", box.transform);
        // The three star toggles are not interactable, so the rating shows but the player cannot
        // change it.
        season.seasonRating = new Toggle[3];
        for (int i = 0; i < 3; i++)
        {
            season.seasonRating[i] = Build.Add<Toggle>("Star " + (i + 1), box.transform);
            season.seasonRating[i].interactable = false;
        }
        // Like the crop box, the season box becomes a prefab for the window.
        w.seasonBox = EngineLoop.Prefab(box);
        return go;
    }

    static GameObject ProgressWindow(Transform menu)
    {
        GameObject go = Build.Inactive(Build.Obj("Progress Window", menu));
        PlayerProgressWindow w = go.AddComponent<PlayerProgressWindow>();
        w.playerName = Build.Label("Player Name", go.transform);
        w.playerLevel = Build.Label("Player Level", go.transform);
        w.money = Build.Label("Player Money", go.transform);
        w.farm = Build.Label("Farm Progress", go.transform);
        w.gameTime = Build.Label("Play Time", go.transform);
        return go;
    }
}
