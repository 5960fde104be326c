/*
 * Plays the farm scene through Session commands and checks tiles, the bag, stamina and the printed
 * screen after each tool use. Most tests begin with AtField, which forces a dry day and walks the
 * player until it faces the tile named Soil 2; Hold then scrolls the bag until the wanted item is
 * active. To skip days of growing, several tests set tile state directly: they plough, seed, set
 * the stage and newStage, then call CheckForPlantObject. Place teleports the player to a spot and
 * heading. Every key press is followed by a wait so its animation and effect finish before the
 * assertions run.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class FarmingTests
{
    static PlayerInventory Bag
    {
        get { return PlayerInventory.single; }
    }

    static Soil Tile(string name)
    {
        // Single throws when no tile, or more than one, has that name, so a duplicated tile name
        // fails the test here.
        return Object.FindObjectsOfType<Soil>().Single(t => t.name == name);
    }

    /// <summary>On the farm on a dry day, a step from the start towards the field: the player faces its tile "Soil 2".</summary>
    static Session AtField()
    {
        var s = new Session("01_PlayerFarm");
        // The wet flag is cleared before any step, so the run starts on a dry day whatever the
        // scene sets.
        EnvironmentController.single.isWet = false;
        // Holding Vertical at -1 for 0.3 s is the short step that ends with the player facing Soil
        // 2.
        s.Run("wait 0.5\naxis Vertical -1 0.3\nwait 1");
        return s;
    }

    static void Hold(Session s, ItemIndex item)
    {
        // Each scroll moves the selection once and waits 1.5 s for the switch to finish; after six
        // tries the loop gives up and leaves the wrong item active, so the next assertion fails.
        for (int i = 0; i < 6 && Bag.ActiveItemIndex != item; i++) s.Run("axis Mouse ScrollWheel 1 0.1\nwait 1.5");
    }

    static void Place(float x, float z, float facing)
    {
        // Height is fixed at 0 and only the yaw is set, so the player stands level on the ground.
        PlayerController.single.transform.position = new Vector3(x, 0, z);
        PlayerController.single.transform.eulerAngles = new Vector3(0, facing, 0);
    }

    [Fact]
    public void BagScrollsFire3SwitchesHandAndLastItemAndTheActionButtonShowsTheTool()
    {
        var s = AtField();
        // From the starting hand, one scroll selects the hoe and the next selects the watering
        // can.
        s.Run("axis Mouse ScrollWheel 1 0.1\nwait 1.5");
        Assert.Equal(ItemIndex.HOE, Bag.ActiveItemIndex);
        s.Run("axis Mouse ScrollWheel 1 0.1\nwait 1.5");
        Assert.Equal(ItemIndex.WATERING_CAN, Bag.ActiveItemIndex);
        // Fire3 swaps to the bare hand (activeItem 0), and the soil highlight is hidden while
        // nothing is held; a second Fire3 brings back the last item, the can.
        s.Run("key Fire3\nwait 1.5");
        Assert.Equal(0, Bag.activeItem);
        Assert.False(GameObject.Find("Soil Highlight").GetComponent<Renderer>().enabled);
        // The virtual joystick is switched on so the on-screen action and switch buttons exist and
        // can be printed.
        s.Run("key Fire3\nwait 1.5\nkey escape\nclick Settings\nclick Virtual Joystick Toggle\nclick Return to game");
        string seen = s.Run("wait 0.5\nshow");
        Assert.Contains("image Action Button Icon: Watering Can\nimage Action Button Secondary Icon: Water", seen);
        // x30 is the full can charge, the same value the pond refill gives in
        // CanChargeRunsDownAndRefillsAtThePond.
        Assert.Contains("text Action Button Amount: x30", seen);
        Assert.Contains("image Switch Button Icon: Hand", seen);
        // The highlight snaps onto the tile in front of the player, here at (0, 0, -6).
        Assert.Equal(new Vector3(0, 0, -6), GameObject.Find("Soil Highlight").transform.position);
    }

    [Fact]
    public void HoeSeedsAndCanWorkTheTileForTheirStamina()
    {
        var s = AtField();
        Soil tile = Tile("Soil 2");
        Hold(s, ItemIndex.HOE);
        string seen = s.Run("key Fire1\nwait 0.5\nshow");
        Assert.Contains("particles: Hoe Dust", seen);
        Assert.True(tile.isPlowed);
        // Hoeing costs 2 stamina out of 100, which the bar shows as 0.98.
        Assert.Contains("bar Stamina: 0.98", s.Run("wait 1\nshow"));
        Hold(s, ItemIndex.TURNIP_SEEDS);
        s.Run("key Fire1\nwait 1.5");
        Assert.Equal(SeedType.TURNIP, tile.seedPlantedHere);
        // Planting uses one of the starting 9 seeds, leaving 8.
        Assert.Equal(8, Bag.ActiveItem.count);
        Hold(s, ItemIndex.WATERING_CAN);
        s.Run("key Fire1\nwait 1.5");
        Assert.True(tile.isWet);
        // One watering takes the can from 30 charge to 29, and hoe, seeds and water together bring
        // stamina from 100 to 96.5.
        Assert.Equal(29, Bag.ActiveItem.charge);
        Assert.Equal(96.5f, PlayerAction.single.stamina);
        Assert.Contains("soil Soil 2: Watered Seed Tile\n", s.Run("show"));
    }

    [Fact]
    public void SickleCutsThePlantAndThreeHammerBlowsClearADryTile()
    {
        var s = AtField();
        Soil tile = Tile("Soil 2");
        // Setting stage 2 and newStage makes CheckForPlantObject build the stage's plant object,
        // which the sickle must then remove.
        tile.UseHoeHere();
        tile.ThrowSeedHere(SeedType.TURNIP);
        tile.plantStage = 2;
        tile.newStage = true;
        tile.CheckForPlantObject();
        Hold(s, ItemIndex.SICKLE);
        s.Run("key Fire1\nwait 1.5");
        Assert.Equal(SeedType.NONE, tile.seedPlantedHere);
        Assert.Null(tile.GetComponentsInChildren<Transform>().FirstOrDefault(t => t.name == "Turnip Sprout(Clone)"));
        // The sickle swing costs 1 stamina, taking it from 100 to 99.
        Assert.Equal(99, PlayerAction.single.stamina);

        tile.ThrowSeedHere(SeedType.TURNIP);
        // The hammer is placed in slot 5 so that Hold can scroll to it.
        Bag.items[5] = new Item(ItemIndex.HAMMER, 1);
        Hold(s, ItemIndex.HAMMER);
        // Two blows leave the seed in place, because clearing the tile takes a third blow.
        s.Run("key Fire1\nwait 1.5\nkey Fire1\nwait 1.5");
        Assert.Equal(SeedType.TURNIP, tile.seedPlantedHere);
        s.Run("key Fire1\nwait 1.5");
        Assert.Equal(SeedType.NONE, tile.seedPlantedHere);
        // The three hammer blows cost 6 stamina, from 99 to 93, which is 2 each.
        Assert.Equal(93, PlayerAction.single.stamina);
    }

    [Fact]
    public void CanChargeRunsDownAndRefillsAtThePond()
    {
        var s = AtField();
        Soil tile = Tile("Soil 2");
        tile.UseHoeHere();
        Hold(s, ItemIndex.WATERING_CAN);
        // With a charge of 1 the can waters once; the second try with the empty can leaves the
        // tile dry.
        Bag.ActiveItem.charge = 1;
        s.Run("key Fire1\nwait 1.5");
        Assert.True(tile.isWet);
        tile.isWet = false;
        s.Run("key Fire1\nwait 1.5");
        Assert.False(tile.isWet);
        // Stamina ends at 99 after the two watering attempts.
        Assert.Equal(99, PlayerAction.single.stamina);
        // From (-1.8, 0, -9) facing 270 degrees the player stands at the pond, where Fire1 refills
        // the can to 30.
        Place(-1.8f, -9, 270);
        s.Run("key Fire1\nwait 1.5");
        Assert.Equal(30, Bag.ActiveItem.charge);
    }

    [Fact]
    public void WateredTurnipGrowsADayAtATimeRipensAndIsHarvestedIntoTheBag()
    {
        var s = AtField();
        Soil tile = Tile("Soil 2");
        tile.UseHoeHere();
        tile.ThrowSeedHere(SeedType.TURNIP);
        Hold(s, ItemIndex.WATERING_CAN);
        var stages = new System.Collections.Generic.List<int>();
        for (int day = 0; day < 9; day++)
        {
            // Each loop waters the tile and then passes a day, so the plant grows every day.
            s.Run("key Fire1\nwait 1.5\nclick Pass Day\nwait 0.5");
            stages.Add(tile.plantStage);
        }
        // The trace shows stage 1 after day 1, stage 2 on days 2 to 4, stage 3 on days 5 to 8, and
        // stage 4 (ripe) on day 9.
        Assert.Equal(new[] { 1, 2, 2, 2, 3, 3, 3, 3, 4 }, stages);
        Assert.Contains("soil Soil 2: Watered Tile, Turnip Ripe\n", s.Run("click Pass Day\nwait 0.5\nshow")); // a day left unharvested, in the rain
        // Fire3 puts the can away for the bare hand, and Fire1 then picks the ripe turnip into the
        // bag.
        s.Run("key Fire3\nwait 1.5\nkey Fire1\nwait 3");
        Assert.Equal(1, Bag.items.Single(i => i.index == ItemIndex.TURNIP).count);
        // Unity's bool conversion of an object is false once the object is destroyed, as the plant
        // object is after harvest.
        Assert.False(tile.plantObject);
        Assert.Equal(SeedType.NONE, tile.seedPlantedHere);
    }

    [Fact]
    public void RegrowingTomatoStaysAfterItsHarvest()
    {
        var s = AtField();
        Soil tile = Tile("Soil 2");
        tile.UseHoeHere();
        tile.ThrowSeedHere(SeedType.TOMATO);
        // A regrowing crop at stage 4, with crop and cropAmount set, is ready to pick; the player
        // starts with the bare hand, so Fire1 alone picks it.
        tile.plantStage = 4;
        tile.crop = ItemIndex.TOMATO;
        tile.cropAmount = 1;
        tile.newStage = true;
        tile.CheckForPlantObject();
        s.Run("key Fire1\nwait 3");
        Assert.Equal(ItemIndex.TOMATO, Bag.items[5].index);
        Assert.Equal(SeedType.TOMATO, tile.seedPlantedHere);
        // After picking, the tomato drops back to stage 3 and keeps its seed instead of clearing
        // the tile.
        Assert.Equal(3, tile.plantStage);
        // The young-plant object replaces the ripe one only after this further short wait.
        s.Run("wait 0.1");
        Assert.Equal("Tomato Young(Clone)", tile.plantObject.name);
    }

    [Fact]
    public void WithoutStaminaThePlayerWalksAndEatingLetsHimRunAgain()
    {
        var s = AtField();
        Tile("Soil 2").UseHoeHere();
        Bag.items[5] = new Item(ItemIndex.BREAD, 1);
        // A stamina of 1 lets the single sickle swing bring it to exactly 0.
        PlayerAction.single.SetStamina(1);
        Hold(s, ItemIndex.SICKLE);
        s.Run("key Fire1\nwait 1.5");
        Assert.Equal(0, PlayerAction.single.stamina);
        float x = PlayerController.single.transform.position.x;
        s.Run("axis Horizontal 1 0.2\nkey Fire2 1");
        // With no stamina, the run input moves the player less than 2 units; after eating bread,
        // the same input covers more than 7.
        Assert.True(PlayerController.single.transform.position.x - x < 2, "walks and stops");
        Hold(s, ItemIndex.BREAD);
        string seen = s.Run("key Fire1\nwait 2\nshow");
        // Bread raises stamina to 30 out of 100, shown as 0.30, and uses up the only bread in slot
        // 5.
        Assert.Contains("bar Stamina: 0.30", seen);
        Assert.Equal(ItemIndex.NONE, Bag.items[5].index);
        x = PlayerController.single.transform.position.x;
        s.Run("axis Horizontal -1 0.2\nkey Fire2 1");
        Assert.True(x - PlayerController.single.transform.position.x > 7, "runs on");
    }

    [Fact]
    public void PickupIsGrabbedAndAHeldItemTossed()
    {
        var s = AtField();
        // Facing east from (1.8, 0, -7) reaches the hammer, and from (1.8, 0, -9) the wool, which
        // is carried in hand rather than stored.
        Place(1.8f, -7, 90);
        s.Run("key Fire1\nwait 3");
        Assert.Equal(ItemIndex.HAMMER, Bag.items[5].index);
        Place(1.8f, -9, 90);
        s.Run("key Fire1\nwait 3");
        Assert.Equal(ItemIndex.WOOL, Bag.ActiveItemIndex);
        Assert.True(PlayerController.single.carryingItem);
        // Fire1 while carrying throws the wool: it is unparented at once, destroyed within two
        // more seconds, and the hand is left empty.
        s.Run("key Fire1\nwait 0.5");
        PickupItem tossed = Object.FindObjectsOfType<PickupItem>().Single(p => p.index == ItemIndex.WOOL);
        Assert.Null(tossed.transform.parent);
        s.Run("wait 2");
        Assert.False(tossed);
        Assert.Equal(ItemIndex.NONE, Bag.ActiveItemIndex);
        Assert.False(PlayerController.single.carryingItem);
    }

    [Fact]
    public void HoeOnAPloughedTileAndSeedsOnUnploughedSoilChangeNothing()
    {
        var s = AtField();
        Soil tile = Tile("Soil 2");
        Hold(s, ItemIndex.TURNIP_SEEDS);
        // Seeds thrown on unploughed soil plant nothing and use neither a seed nor stamina.
        s.Run("key Fire1\nwait 1.5");
        Assert.Equal(SeedType.NONE, tile.seedPlantedHere);
        Assert.Equal(9, Bag.ActiveItem.count);
        Assert.Equal(100, PlayerAction.single.stamina);
        tile.UseHoeHere();
        tile.ThrowSeedHere(SeedType.TURNIP);
        Hold(s, ItemIndex.HOE);
        // The hoe on a tile that is already seeded keeps it ploughed and leaves the seed at stage
        // 1.
        s.Run("key Fire1\nwait 1.5");
        Assert.True(tile.isPlowed);
        Assert.Equal(SeedType.TURNIP, tile.seedPlantedHere);
        Assert.Equal(1, tile.plantStage);
    }

    [Fact]
    public void FieldAndWhatLiesThereKeepAcrossScenesHiddenElsewhereAndCropsGrowMeanwhile()
    {
        var s = new Session("01_PlayerHouse");
        // Starting in the house and walking up leads onto the farm, where the tile's collider is
        // enabled.
        s.Run("wait 0.5\naxis Vertical 1 1.5\nwait 3");
        Soil tile = Tile("Soil 2");
        Assert.True(tile.GetComponent<Collider>().enabled);
        tile.UseHoeHere();
        tile.ThrowSeedHere(SeedType.TURNIP);
        tile.plantStage = 2;
        tile.newStage = true;
        tile.CheckForPlantObject();
        tile.UseWateringCanHere();
        Place(1.8f, -7, 90);
        // Fire1 picks up the hammer before the player walks back into the house.
        s.Run("key Fire1\nwait 3");
        Place(0, -3, 0);
        s.Run("axis Vertical 1 1\nwait 3");
        Assert.Equal("01_PlayerHouse", Application.loadedLevelName);
        Assert.DoesNotContain(Object.FindObjectsOfType<PickupItem>(), p => p.index == ItemIndex.HAMMER);
        Assert.False(GameObject.Find("Stray Wool").GetComponent<Collider>().enabled);
        // The same tile object survives the scene change but is hidden: its collider is off and
        // its plant object inactive, and the picked-up hammer stays gone.
        Assert.Same(tile, Tile("Soil 2"));
        Assert.False(tile.GetComponent<Collider>().enabled);
        Assert.False(tile.plantObject.activeSelf);
        s.Run("click Pass Day\nwait 0.5");
        // Days still count for the hidden plant while the player is in the house.
        Assert.Equal(1, tile.plantDays);
    }
}
