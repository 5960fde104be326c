/*
 * Tests the bag window, the general store, the storage chest and the record windows by driving
 * scenes through Session, then reading PlayerInventory, the single registered chest and the
 * printed UI. AtStore walks right into the counter and presses Fire1; its optional action runs
 * after the scene loads but before the store opens, so bag or money changes show in the store
 * lists. AtChest does the same leftwards in the house. Chest uses Single, so it throws unless
 * exactly one storage is registered.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class ShopTests
{
    static PlayerInventory Bag
    {
        get { return PlayerInventory.single; }
    }

    static SaveableStorage Chest
    {
        get { return StorageManager.single.storages.Single(); }
    }

    /// <summary>In the town, facing the general store's counter with the store window open.</summary>
    static Session AtStore(System.Action before = null)
    {
        var s = new Session("03_Town");
        s.Run("wait 0.5");
        // The action runs after the first wait, so the inventory already exists, and before the
        // store reads it.
        if (before != null) before();
        s.Run("axis Horizontal 1 0.8\nkey Fire1\nwait 0.2");
        return s;
    }

    static Session AtChest()
    {
        var s = new Session("01_PlayerHouse");
        s.Run("wait 0.5\naxis Horizontal -1 0.8\nkey Fire1\nwait 0.2");
        return s;
    }

    [Fact]
    public void BagWindowListsSelectsEquipsUnequipsAndTosses()
    {
        var s = new Session("01_PlayerHouse");
        string seen = s.Run("wait 0.5\nkey escape\nclick Bag\nwait 0.1\nshow");
        // The title counts slots in use, 4 of 5, and the seeds start at 9.
        Assert.Contains("text Bag Window Title: Bag (4/5)", seen);
        Assert.Contains("text Item Name: Turnip Seeds\ntext Count: x9", seen);
        seen = s.Run("click Turnip Seeds\nclick Equip\nwait 0.1\nshow");
        // Equip puts the seeds in hand by making their slot, 4, the active item.
        Assert.Equal(4, Bag.activeItem);
        Assert.Contains("image Equipped: Equipped", seen);
        Assert.Contains("Unequip", seen);
        // Unequip returns to the bare hand (slot 0), and Toss removes one seed, 9 to 8.
        s.Run("click Unequip\nclick Turnip Seeds\nclick Toss Item\nwait 0.1");
        Assert.Equal(0, Bag.activeItem);
        Assert.Contains("text Count: x8", s.Run("show"));
        // Closing with escape and waiting two seconds lets the pending item change finish.
        s.Run("key escape\nwait 2");
        Assert.False(Bag.waitItemChange);
        Assert.DoesNotContain("Bag Window Title", s.Run("show"));
    }

    [Fact]
    public void BuyingTakesThePriceAndPutsTheAmountInTheBag()
    {
        var s = AtStore();
        string seen = s.Run("click Tomato Seeds\nclick Buy More\nclick Buy More\nshow");
        // Tomato seeds cost $30 each, so three come to $90.
        Assert.Contains("text Buy Amount Text: x3\ntext Buy Total Text: Total: $90", seen);
        seen = s.Run("click Buy\nshow");
        // Money drops from 500 to 410, and the cost is booked as the first season's outcome.
        Assert.Equal(410, Bag.money);
        Assert.Equal(90, Bag.seasonFinances[0].outcome);
        Assert.Equal(3, Bag.items.Single(i => i.index == ItemIndex.TOMATO_SEEDS).count);
        Assert.Contains("text Money: $410", seen);
        Assert.Contains("text Change Money Text: -90$", seen);
        // The -90$ notice disappears within two seconds.
        Assert.DoesNotContain("Change Money Text", s.Run("wait 2\nshow"));
        s.Run("click Close");
        // Closing the store ends the player's action and sets timeScale back to 1.
        Assert.False(PlayerAction.single.usingAction);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void SellingAddsThePriceAndRecordsTheCropAndIncome()
    {
        // Console output is captured so the leaderboard report can be read; finally restores the
        // previous writer even when an assertion fails.
        var console = new StringWriter();
        TextWriter stdout = System.Console.Out;
        System.Console.SetOut(console);
        try
        {
            // Three turnips are put in slot 5 before the store opens.
            var s = AtStore(() => Bag.items[5] = new Item(ItemIndex.TURNIP, 3));
            string seen = s.Run("click Turnip\nclick Sell More\nshow");
            // Turnips sell for $60 each, and one Sell More raises the amount to 2 for $120, so
            // money goes from 500 to 620 and one turnip is left.
            Assert.Contains("text Price: <color=#7cce0e>$60</color>", seen);
            Assert.Contains("text Sell Total Text: Total: $120", seen);
            seen = s.Run("click Sell\nshow");
            Assert.Equal(620, Bag.money);
            Assert.Equal(1, Bag.items[5].count);
            Assert.Equal(2, Bag.soldCrops.Single(c => c.index == ItemIndex.TURNIP).count);
            Assert.Equal(120, Bag.seasonFinances[0].income);
            Assert.Contains("text Change Money Text: +120$", seen);
        }
        finally
        {
            System.Console.SetOut(stdout);
        }
        // The leaderboard report goes through the Social stand-in, which refuses it.
        Assert.Contains("Failed to report score 620 to YOUR_MONEY_LEADERBOARD_ID", console.ToString());
    }

    [Fact]
    public void BuyingIsRefusedWithTooLittleMoneyOrAFullBag()
    {
        // $25 is below the tomato price, so Buy is not offered.
        var s = AtStore(() => Bag.money = 25);
        string seen = s.Run("click Tomato Seeds\nshow");
        Assert.Contains("Not Enough Money Text", seen);
        Assert.DoesNotContain(", Buy,", seen);
        // The amount wraps at what the money pays for: 25 buys one at $20.
        Assert.Contains("text Buy Amount Text: x0", s.Run("click Turnip Seeds\nclick Buy More\nshow"));

        // Bread in slot 5 fills the bag, and UpdateBag is called so the store sees the change.
        s = AtStore(() => { Bag.items[5] = new Item(ItemIndex.BREAD, 1); Bag.UpdateBag(); });
        seen = s.Run("click Pumpkin Seeds\nshow");
        Assert.Contains("text Bag Is Full Text: Your bag is full.", seen);
        Assert.DoesNotContain(", Buy,", seen);
        // A full bag still takes more of a stack it holds.
        s.Run("click Turnip Seeds\nclick Buy");
        // The stack of 9 seeds becomes 10, and $20 is taken, 500 to 480.
        Assert.Equal(10, Bag.items[4].count);
        Assert.Equal(480, Bag.money);
    }

    [Fact]
    public void ChestStoresTakesTossesAndKeepsItsItemsAcrossScenes()
    {
        var s = AtChest();
        s.Run("click Turnip Seeds\nclick Store Less\nclick Store Less\nclick Store\nclick Sickle\nclick Store");
        Assert.DoesNotContain(Bag.items, i => i.index == ItemIndex.TURNIP_SEEDS || i.index == ItemIndex.SICKLE);
        // The chest now holds 2 kinds out of its 10 places, and the bag holds neither.
        Assert.Contains("text Storage Title: Storage 2/10", s.Run("show"));

        // Leaving the house and walking back in reloads the house scene, so the chest has to keep
        // its items across the load.
        s.Run("click Close\naxis Horizontal 1 0.8\naxis Vertical 1 1.5\nwait 3\naxis Vertical 1 1\nwait 3");
        Assert.Equal("01_PlayerHouse", Application.loadedLevelName);
        string seen = s.Run("axis Vertical -1 1\naxis Horizontal -1 0.8\nkey Fire1\nwait 0.2\nshow");
        Assert.Contains("text Item Name: Turnip Seeds\ntext Count: x9", seen);

        s.Run("click Sickle\nclick Take");
        // Take puts the sickle back into bag slot 3.
        Assert.Equal(ItemIndex.SICKLE, Bag.items[3].index);
        s.Run("click Turnip Seeds\nclick Toss");
        // Toss drops one seed from the chest, 9 to 8.
        Assert.Equal(8, Chest.itemsStored.Single().count);
        s.Run("click Turnip Seeds\nclick Take Less\nclick Take Less\nclick Toss");
        // After two Take Less clicks, Toss removes all 8 seeds left.
        Assert.Empty(Chest.itemsStored);
        seen = s.Run("show");
        Assert.Contains("text Storage Title: Storage 0/10", seen);
        // Nothing is selected now, so there is nothing to toss.
        Assert.DoesNotContain(", Toss,", seen);
    }

    [Fact]
    public void ItemsAnEventDeliversLandInTheMainChest()
    {
        var s = new Session("01_PlayerFarm");
        s.Run("wait 0.5");
        LabelManager.ToDoEvent(new ToDoLabel { todo = ToDo.ADD_ITEM_ON_STORAGE, item = new Item(ItemIndex.BREAD, 2) });
        // The event fires on the farm before any storage is registered, and the bread appears in
        // the chest once the house is entered.
        Assert.Empty(StorageManager.single.storages);
        s.Run("axis Vertical 1 1\nwait 3");
        Assert.Equal(2, Chest.itemsStored.Single(i => i.index == ItemIndex.BREAD).count);
        LabelManager.ToDoEvent(new ToDoLabel { todo = ToDo.ADD_ITEM_ON_STORAGE, item = new Item(ItemIndex.BREAD, 1) });
        // With the chest registered, a further delivery adds to the same stack, 2 to 3.
        Assert.Equal(3, Chest.itemsStored.Single().count);
    }

    [Fact]
    public void RecordWindowsShowFinancesCropsAndProgress()
    {
        var s = new Session("01_PlayerFarm");
        s.Run("wait 0.5");
        Bag.AddMoney(2000);
        Bag.AddOutcome(100);
        Bag.RegisterSoldCrop(ItemIndex.TOMATO, 4);
        Bag.RegisterSoldCrop(ItemIndex.TURNIP, 5);
        Bag.RegisterSoldCrop(ItemIndex.TOMATO, 1);
        // Setting day 29 and passing a day moves the calendar to Summer, so the outcome of 40 is
        // booked there and not in Spring.
        EnvironmentController.single.totalDays = 29;
        s.Run("click Pass Day\nwait 1");
        Bag.AddOutcome(40);

        string seen = s.Run("key escape\nclick Finances\nshow");
        Assert.Contains("text Season: <color=#197b30>Summer</color>, Year 1\ntext Income: 0\ntext Outcome: 40\ntext Profit: -40", seen);
        Assert.Contains("text Season: <color=#8dc63f>Spring</color>, Year 1\ntext Income: 2000\ntext Outcome: 100\ntext Profit: 1900", seen);
        var stars = Object.FindObjectsOfType<SeasonBox>().Select(b => b.seasonRating.Count(t => t.isOn)).OrderBy(n => n);
        // Spring's profit of 1900 earns 2 stars and Summer's loss earns 0, compared after sorting.
        Assert.Equal(new[] { 0, 2 }, stars);

        seen = s.Run("click Crops\nshow");
        // The two tomato sales of 4 and 1 add to 5, and two of the 17 crop types have been sold.
        Assert.Contains("text Crops Title: Crop Types: 2/17", seen);
        Assert.Contains("text Crop Name: Turnip\ntext Crop Count: 5\n", seen);
        Assert.Contains("text Crop Name: Tomato\ntext Crop Count: 5\n", seen);

        CharacterCustomization.single.playerName = "Ann";
        BuildingManager.single.farmProgress = 0.25f;
        GameController.single.totalGameTime = 5400;
        seen = s.Run("click Progress\nshow");
        // Money is 500 + 2000 = 2500 because recorded outcomes do not lower it, and 5400 seconds
        // of play prints as 01hs30mins.
        Assert.Contains("text Player Name: Ann\ntext Player Level: Level: 1\ntext Player Money: 2500\ntext Farm Progress: 25%\ntext Play Time: 01hs30mins", seen);
    }
}
