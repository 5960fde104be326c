/*
 * Tests the mine's veins and boulder, pond fishing, the mushroom spawner, the scooter and the
 * waterfall entrance through Session commands, using helpers that stage the scene directly.
 * StandBefore teleports the player so it faces an object from an offset, Hold puts a tool in slot
 * 5 and scrolls onto it, and InBag sums counts across the chosen item kinds. LoneVein moves every
 * other decoration 100 units aside so nothing blocks hits or falling ore. NextDrawBetween seeds
 * UnityEngine.Random so that the game's next Random.value falls in a chosen range.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MineTests
{
    static Transform Player
    {
        get { return PlayerController.single.transform; }
    }

    /// <summary>Puts the player at an offset from the thing, facing it (where walking there would end).</summary>
    static void StandBefore(Component thing, Vector3 offset)
    {
        Player.position = thing.transform.position + offset;
        // LookRotation of the negated offset turns the player from where it stands back towards
        // the thing.
        Player.rotation = Quaternion.LookRotation(-offset);
    }

    /// <summary>A tool in the bag's last slot, taken in hand with the scroll wheel.</summary>
    static void Hold(Session s, ItemIndex tool)
    {
        PlayerInventory.single.items[5] = new Item(tool, 1);
        // One downward scroll is relied on to select slot 5 from where the bag starts.
        s.Run("axis Mouse ScrollWheel -1 0.1\nwait 0.5");
    }

    static int InBag(params ItemIndex[] indexes)
    {
        // Counts are summed over every slot, so split stacks add together, and no match gives 0.
        return PlayerInventory.single.items.Where(i => indexes.Contains(i.index)).Sum(i => i.count);
    }

    static Decoration FirstVein()
    {
        // Taking the vein with the lowest z picks the same vein each time for a given layout.
        return Object.FindObjectsOfType<Decoration>().Where(d => d.decoType == DecoType.ORE_VEIN).OrderBy(d => d.transform.position.z).First();
    }

    /// <summary>A vein with the others moved off: none stands in the way or where its ore falls (on a random side).</summary>
    static Decoration LoneVein()
    {
        Decoration vein = FirstVein();
        // Every other decoration is moved, not only the other veins.
        foreach (Decoration other in Object.FindObjectsOfType<Decoration>().Where(d => d != vein)) other.transform.position += Vector3.right * 100;
        return vein;
    }

    static Session Mine()
    {
        var s = new Session("04_Mine");
        s.Run("wait 0.5");
        return s;
    }

    static void NextDrawBetween(float from, float to)
    {
        // Seeds 0 to 999 are tried until one gives a first value in [from, to), and that seed is
        // then set again so the next draw repeats the value; First throws if no seed qualifies.
        Random.InitState(Enumerable.Range(0, 1000).First(i => { Random.InitState(i); float draw = Random.value; return draw >= from && draw < to; }));
    }

    [Fact]
    public void PickaxeBreaksASpawnedVeinIntoOreToPickUp()
    {
        var s = Mine();
        // The first Fire1 picks up the pickaxe in front of the player, and the scene spawns
        // between 5 and 8 veins.
        string seen = s.Run("key Fire1 0.1\nwait 2\nshow");
        Assert.InRange(seen.Split('\n').Count(l => l.StartsWith("object Ore Vein")), 5, 8);
        Assert.Equal(1, InBag(ItemIndex.PICKAXE));
        s.Run("axis Mouse ScrollWheel -1 0.1\nwait 0.5");
        Decoration vein = LoneVein();
        StandBefore(vein, new Vector3(0, 0, -1.5f));
        // Up to eight blows are struck, and the loop stops as soon as the vein reports exhausted.
        for (int i = 0; i < 8 && !vein.exhausted; i++) s.Run("key Fire1 0.1\nwait 1.2");
        Assert.True(vein.exhausted);
        Assert.Equal(1, MineEnvironment.veinsExhaustedAmount);

        PickupItem ore = Object.FindObjectsOfType<PickupItem>().Single(p => p.index == ItemIndex.COPPER_ORE);
        // The player is placed 1.2 units beyond the ore on the line from the vein, facing back
        // towards it; Fire3 frees the hand before Fire1 picks the ore up.
        StandBefore(ore, (ore.transform.position - vein.transform.position).normalized * 1.2f);
        s.Run("key Fire3 0.1\nwait 1.5\nkey Fire1 0.1\nwait 2");
        Assert.Equal(1, InBag(ItemIndex.COPPER_ORE));
    }

    [Fact]
    public void ExhaustedVeinsMakeBetterOresLikelier()
    {
        Mine();
        // Exhausting 15 veins enables the second ore chance, one more enables the third, and 30
        // more enable the fourth and fifth, while the first and last stay 0.
        Decoration.mineEnv.VeinsExhausted(15);
        Assert.Equal(new float[] { 0, 1, 0, 0, 0, 0 }, Decoration.chancesOfOre);
        Decoration.mineEnv.VeinsExhausted(1);
        Assert.Equal(new float[] { 0, 1, 1, 0, 0, 0 }, Decoration.chancesOfOre);
        Decoration.mineEnv.VeinsExhausted(30);
        Assert.Equal(new float[] { 0, 1, 1, 1, 1, 0 }, Decoration.chancesOfOre);
        // A draw of at least 0.99 gives gold, which then needs between 16 and 18 hits.
        NextDrawBetween(0.99f, 1);
        FirstVein().SetOre();
        Assert.Equal(OreType.GOLD, FirstVein().oreType);
        Assert.InRange(FirstVein().hitsToReleaseOre, 16, 18);
    }

    [Fact]
    public void DiamondRaisesItsShareMoment()
    {
        var s = Mine();
        Hold(s, ItemIndex.PICKAXE);
        Decoration vein = LoneVein();
        vein.oreType = OreType.DIAMOND;
        // With zero hits left, the next blow releases the diamond.
        vein.hitsToReleaseOre = 0;
        StandBefore(vein, new Vector3(0, 0, -1.5f));
        string seen = s.Run("key Fire1 0.1\nwait 1.5\nshow");
        Assert.Contains("text Achievement Text: You just found a diamond!", seen);
        Assert.Contains("object Diamond(Clone)", seen);
    }

    [Fact]
    public void HammerBreaksTheBoulder()
    {
        var s = Mine();
        Hold(s, ItemIndex.HAMMER);
        // A short walk right brings the boulder in front; the third hammer blow raises rock dust,
        // and a second later the boulder is gone.
        string seen = s.Run("axis Horizontal 1 0.4\nkey Fire1 0.1\nwait 1.2\nkey Fire1 0.1\nwait 1.2\nkey Fire1 0.1\nwait 0.6\nshow");
        Assert.Contains("Rock Dust", seen.Split('\n').Single(l => l.StartsWith("particles:")));
        Assert.DoesNotContain("object Boulder", s.Run("wait 1\nshow"));
    }

    [Fact]
    public void FishingGivesACatchDrawnByTheWatersWeights()
    {
        var s = new Session("01_PlayerFarm");
        s.Run("wait 0.5");
        Hold(s, ItemIndex.FISHING_ROD);
        Water pond = GameObject.Find("Pond").GetComponent<Water>();
        // The player stands 2.2 units east of the pond, facing west.
        StandBefore(pond, new Vector3(2.2f, 0, 0));
        string seen = s.Run("key Fire1 0.1\nwait 1\nshow");
        Assert.Contains("Fish(Clone)", seen);
        s.Run("wait 2");
        Assert.Equal(1, InBag(ItemIndex.SMALL_FISH, ItemIndex.MEDIUM_FISH, ItemIndex.LARGE_FISH));

        // The steered draws show the pond's split of [0, 1): small fish below 0.6, medium fish up
        // to 0.9, and large fish above that.
        NextDrawBetween(0, 0.6f);
        Assert.Equal(ItemIndex.SMALL_FISH, pond.GetRandomThing());
        NextDrawBetween(0.6f, 0.9f);
        Assert.Equal(ItemIndex.MEDIUM_FISH, pond.GetRandomThing());
        NextDrawBetween(0.9f, 1);
        Assert.Equal(ItemIndex.LARGE_FISH, pond.GetRandomThing());
    }

    [Fact]
    public void MushroomAppearsAtMostOnceADayALevelAndIsPickedUp()
    {
        var s = new Session("07_Waterfall");
        // The waterfall shows a share prompt on arrival, which Not Now dismisses.
        s.Run("wait 4\nclick Not Now\nwait 0.5");
        MushroomSpawner spawner = Object.FindObjectOfType<MushroomSpawner>();
        System.Func<PickupItem[]> mushrooms = () => Object.FindObjectsOfType<PickupItem>().Where(p => p.index == ItemIndex.MUSHROOM).ToArray();
        // Start is called by hand with a draw under 0.5; a second call on the same day adds no
        // second mushroom.
        NextDrawBetween(0, 0.5f);
        spawner.Start();
        Assert.Single(mushrooms());
        NextDrawBetween(0, 0.5f);
        spawner.Start();
        Assert.Single(mushrooms());

        // Once a day passes, a new draw can spawn another mushroom, giving two.
        s.Run("click Pass Day\nwait 0.5");
        NextDrawBetween(0, 0.5f);
        spawner.Start();
        Assert.Equal(2, mushrooms().Length);
        StandBefore(mushrooms()[0], new Vector3(0, 0, -1.2f));
        s.Run("key Fire1 0.1\nwait 2");
        Assert.Equal(1, InBag(ItemIndex.MUSHROOM));
        Assert.Single(mushrooms());
    }

    [Fact]
    public void ScooterRidesFasterFollowsTheGroundAndGoesThroughDoors()
    {
        var s = new Session("01_PlayerFarm");
        // Walking down for 1.75 s reaches the scooter, and Fire1 mounts it, which disables the
        // walking controller.
        s.Run("wait 0.5\naxis Vertical -1 1.75\nkey Fire1 0.1\nwait 1");
        Assert.False(PlayerController.single.enabled);
        float startZ = Player.position.z, flatY = Player.position.y, hillY = flatY;
        for (int i = 0; i < 10; i++)
        {
            s.Run("axis Vertical -1 0.1");
            // Height is sampled while z lies between -17 and -15, the stretch where the ground
            // rises 0.25.
            if (Player.position.z < -15 && Player.position.z > -17) hillY = Player.position.y;
        }
        Assert.True(startZ - Player.position.z > 6, "a walk covers at most 4 in a second");
        Assert.Equal(flatY + 0.25f, hillY, 2);
        s.Run("axis Vertical -1 1\nwait 0.5");
        // Riding on into the farm's exit loads the town with walking restored, at the x of the
        // From Farm point.
        Assert.Equal("03_Town", Application.loadedLevelName);
        Assert.True(PlayerController.single.enabled);
        Assert.Equal(GameObject.Find("From Farm").transform.position.x, Player.position.x, 1);
    }

    [Fact]
    public void ScooterTurnsRoundAndRidesBack()
    {
        var s = new Session("01_PlayerFarm");
        s.Run("wait 0.5\naxis Vertical -1 1.75\nkey Fire1 0.1\nwait 1\naxis Horizontal 1 1");
        float x = Player.position.x;
        // Holding left after riding right turns the scooter round and carries it more than 3 units
        // back.
        s.Run("axis Horizontal -1 1");
        Assert.True(x - Player.position.x > 3);
    }

    [Fact]
    public void GettingOffGivesTheWalkAndCameraBack()
    {
        var s = new Session("01_PlayerFarm");
        s.Run("wait 0.5\naxis Vertical -1 1.75\nkey Fire1 0.1\nwait 1\naxis Horizontal 1 0.5");
        // While riding, the player is parented to the scooter; getting off unparents it, stops the
        // scooter and its sound, and restores the Run icon.
        Assert.NotNull(Player.parent);
        s.Run("key Fire1 0.1\nwait 0.5");
        Assert.Null(Player.parent);
        Assert.False(Object.FindObjectOfType<ScooterController>().enabled);
        Assert.False(Object.FindObjectOfType<ScooterController>().audioSource.isPlaying);
        Assert.Equal("Run", UIController.single.buttonsActionItemImage[1].actionItemImage.sprite.name);
        float x = Player.position.x;
        s.Run("axis Horizontal 1 1");
        Assert.True(Player.position.x - x > 3);
        // The camera again follows the player at the controller's offset.
        Assert.Equal(Player.position + CameraController.single.offset, Camera.main.transform.position);
    }

    [Fact]
    public void EnteringTheWaterfallSharesItsMoment()
    {
        var s = new Session("01_PlayerFarm");
        // Walking right for 4.5 s leads into the waterfall scene.
        string seen = s.Run("wait 0.5\naxis Horizontal 1 4.5\nwait 5\nshow");
        Assert.Contains("scene: 07_Waterfall", seen);
        Assert.Contains("text Achievement Text: You found the waterfall!", seen);
    }
}
