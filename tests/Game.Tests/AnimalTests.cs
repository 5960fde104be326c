/*
 * Drives the animal store, the naming prompt, feeding, petting, passing days, nest placement,
 * wandering, selling and the wild cat's adoption, and checks AnimalManager's lists and flags, the
 * bag's money and items and the text that show returns. Helpers put animals straight into
 * AnimalManager's per-species lists, give the player the coop and barn from the database, and open
 * the animal store after an optional setup step.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class AnimalTests
{
    static AnimalManager Animals
    {
        get { return AnimalManager.single; }
    }

    static PlayerInventory Bag
    {
        get { return PlayerInventory.single; }
    }

    /// <summary>An animal at home: chickens in the coop, cows and sheep in the barn.</summary>
    static Animal Add(AnimalType type, string name)
    {
        // The third argument names the animal's scene: chickens get 05_ChickenCoop, cows and sheep
        // 07_Barn.
        var animal = new Animal(type, name, type == AnimalType.CHICKEN ? "05_ChickenCoop" : "07_Barn");
        (type == AnimalType.CHICKEN ? Animals.chickens : type == AnimalType.COW ? Animals.cows : Animals.sheeps).Add(animal);
        Animals.EnumerateAnimals();
        return animal;
    }

    /// <summary>The chicken coop (7) and the barn (5) are the player's.</summary>
    static void OwnCoopAndBarn()
    {
        // Index 7 is the coop and 5 the barn, added in that order, so playerBuildings[1] is the
        // barn.
        foreach (int i in new[] { 7, 5 }) BuildingManager.single.playerBuildings.Add(new BuildingObject(Database.db.editableBuildings[i]));
    }

    /// <summary>In the town with a coop and a barn, facing the animal store's counter with its window open.</summary>
    static Session AtStore(System.Action before = null)
    {
        var s = new Session("03_Town");
        s.Run("wait 0.5");
        OwnCoopAndBarn();
        // The setup runs after the buildings are owned but before the store window opens, so the
        // offers listed reflect it.
        if (before != null) before();
        // Walking left 0.8 s then Fire1 reaches the animal store's counter and opens its window.
        s.Run("axis Horizontal -1 0.8\nkey Fire1\nwait 0.2");
        return s;
    }

    static string Buy(Session s, string species, string name)
    {
        // Each purchase is named, confirmed and closed with Not Now on the share buttons; the
        // returned text is what show and the later commands printed.
        return s.Run("key Fire1\nwait 0.2\nclick " + species + "\nclick Buy\nwait 1\nshow\ntype Name " + name + "\nclick Name OK\nwait 4\nclick Not Now\nwait 1");
    }

    [Fact]
    public void BoughtAnimalsAreNamedPaidForAndLiveInTheirBuildings()
    {
        var s = AtStore(() => Bag.money = 1000);
        string seen = s.Run("click Chicken\nclick Buy\nwait 1\nshow");
        Assert.Contains("text Name Prompt Text: What will you call it?", seen);
        Assert.Contains("Name, Name OK", seen);
        s.Run("type Name Clucky\nclick Name OK\nwait 4\nclick Not Now\nwait 1");
        // 900 is 1000 less the chicken's 100; cow and sheep then take 450 together, leaving 450.
        Assert.Equal(900, Bag.money);
        Buy(s, "Cow", "Bessie");
        Buy(s, "Sheep", "Dolly");
        Assert.Equal(450, Bag.money);
        // After the purchases the player is no longer in an action.
        Assert.False(PlayerAction.single.usingAction);

        // Scenes are loaded directly here instead of being walked to.
        Application.LoadLevel("05_ChickenCoop");
        Assert.Contains("animal Chicken Clucky:", s.Run("wait 1\nshow"));
        Application.LoadLevel("07_Barn");
        seen = s.Run("wait 1\nshow");
        Assert.Contains("animal Cow Bessie:", seen);
        Assert.Contains("animal Sheep Dolly:", seen);
    }

    [Fact]
    public void StoreOffersAnimalsOnlyWhereABuildingHasRoom()
    {
        var s = AtStore(() =>
        {
            BuildingManager.single.playerBuildings.RemoveAt(1);
            foreach (string name in new[] { "A", "B", "C", "D", "E" }) Add(AnimalType.CHICKEN, name);
        });
        string seen = s.Run("show");
        // With the barn removed and five chickens, neither chickens nor cows are offered.
        Assert.Contains("text Bag Title: My Animals: 5", seen);
        Assert.DoesNotContain("Item Name: Chicken", seen);
        Assert.DoesNotContain("Item Name: Cow", seen);
        Animals.chickens.RemoveAt(0);
        // One chicken fewer frees a place: after closing and reopening, chickens are offered
        // again.
        Assert.Contains("text Item Name: Chicken", s.Run("click Close\nkey Fire1\nwait 0.2\nshow"));
    }

    [Fact]
    public void AnimalWithoutANameIsNotBought()
    {
        var s = AtStore();
        // Name OK with nothing typed leaves the prompt up, buys nothing and takes no money, so the
        // session's 500 stays.
        string seen = s.Run("click Chicken\nclick Buy\nwait 1\nclick Name OK\nwait 1\nshow");
        Assert.Contains("Name Prompt Text", seen);
        Assert.Empty(Animals.chickens);
        Assert.Equal(500, Bag.money);
    }

    [Fact]
    public void FedAndPettedChickenLaysAnEggNextDayTheUnfedOneDoesNot()
    {
        var s = new Session("05_ChickenCoop");
        OwnCoopAndBarn();
        Animal clucky = Add(AnimalType.CHICKEN, "Clucky"), plucky = Add(AnimalType.CHICKEN, "Plucky");
        // Slot 5 is filled directly, so UpdateBag is called to bring the bag up to date.
        Bag.items[5] = new Item(ItemIndex.CHICKEN_FEED, 1);
        Bag.UpdateBag();
        s.Run("wait 1\naxis Mouse ScrollWheel -1 0.1\nwait 2\naxis Horizontal 1 1\nkey Fire1\nwait 2");
        // The single feed went into the coop's slot 0, its food model shows and bag slot 5 is
        // empty.
        Assert.True(Animals.chickenCoopFeedSlots[0]);
        Assert.True(GameObject.Find("Feed Slot 0").GetComponent<Decoration>().foodModel.activeSelf);
        Assert.Equal(ItemIndex.NONE, Bag.items[5].index);
        clucky.Affection();
        plucky.Affection();

        s.Run("click Pass Day\nwait 1\naxis Horizontal -1 1\naxis Vertical -1 0.8\nwait 4\naxis Vertical -1 1\nwait 4");
        Assert.False(Animals.chickenCoopFeedSlots[0]);
        // Both were petted, but with one feed put out Clucky will give a crop and Plucky will not.
        Assert.True(clucky.willGiveCrop);
        Assert.False(plucky.willGiveCrop);
        // Single demands exactly one egg in the scene: a small egg at (0.5, 0, 0).
        PickupItem egg = Object.FindObjectsOfType<PickupItem>().Single(p => p.name.Contains("Egg"));
        Assert.Equal(ItemIndex.SMALL_EGG, egg.index);
        Assert.Equal(new Vector3(0.5f, 0, 0), egg.transform.position);
        // Walking to the egg and pressing Fire1 puts it in the bag.
        s.Run("axis Horizontal 1 0.2\naxis Vertical 1 0.9\nkey Fire1\nwait 2");
        Assert.Contains(Bag.items, i => i.index == ItemIndex.SMALL_EGG);
    }

    [Fact]
    public void FodderTossedIntoATroughFeedsACowFirst()
    {
        var s = new Session("07_Barn");
        Animal cow = Add(AnimalType.COW, "Bessie"), sheep = Add(AnimalType.SHEEP, "Dolly");
        Bag.items[5] = new Item(ItemIndex.FODDER, 2);
        Bag.UpdateBag();
        s.Run("wait 1\naxis Mouse ScrollWheel -1 0.1\nwait 2\naxis Horizontal 1 1\nkey Fire1\nwait 2");
        // Of two fodder one went into slot 0, leaving a count of 1, and the cow ate before the
        // sheep.
        Assert.Equal(new[] { true, false }, Animals.barnFodderSlots.Take(2));
        Assert.True(GameObject.Find("Fodder Slot 0").GetComponent<Decoration>().full);
        Assert.Equal(1, Bag.items[5].count);
        Assert.True(cow.alreadyAte);
        Assert.False(sheep.alreadyAte);
        // Emptying slot 0 by hand does not feed the sheep.
        AnimalManager.SetBarnFodderSlot(0, false);
        Assert.False(sheep.alreadyAte);
    }

    [Fact]
    public void LeftoverFeedFeedsTheNextDay()
    {
        new Session("05_ChickenCoop").Run("wait 0.5");
        Animal chicken = Add(AnimalType.CHICKEN, "Clucky");
        // Marking a slot empty feeds no one.
        AnimalManager.SetChickenCoopFeedSlot(2, false);
        Assert.False(chicken.alreadyAte);
        AnimalManager.SetChickenCoopFeedSlot(0, true);
        AnimalManager.SetChickenCoopFeedSlot(1, true);
        // Two feeds for one chicken: day 1 eats slot 0 and slot 1 stays full; day 2 eats slot 1
        // and sickness stays 0; day 3 finds no feed and sickness rises to 0.1.
        AnimalManager.PassDay();
        Assert.Equal(new[] { false, true }, Animals.chickenCoopFeedSlots.Take(2));
        Assert.True(chicken.alreadyAte);
        AnimalManager.PassDay();
        Assert.False(Animals.chickenCoopFeedSlots[1]);
        Assert.Equal(0, chicken.sickness);
        AnimalManager.PassDay();
        Assert.Equal(0.1f, chicken.sickness, 4);
    }

    [Fact]
    public void EveryVisitPutsTheAnimalsOnTheNestsFromTheFirst()
    {
        var s = new Session("05_ChickenCoop");
        Add(AnimalType.CHICKEN, "Clucky");
        for (int i = 0; i < 10; i++)
        {
            Application.LoadLevel("05_ChickenCoop");
            s.Run("wait 0.2");
        }
        // After ten visits with one chicken, Clucky still takes the first nest at the origin and
        // the new Plucky the second at (-2, 0, 0), so nests are handed out from the first on each
        // visit.
        Add(AnimalType.CHICKEN, "Plucky");
        Application.LoadLevel("05_ChickenCoop");
        string seen = s.Run("wait 0.2\nshow");
        Assert.Contains("animal Chicken Clucky: (0.0, 0.0, 0.0)", seen);
        Assert.Contains("animal Chicken Plucky: (-2.0, 0.0, 0.0)", seen);
        // Marked adopted and located in 09_Stable, the horse stands on the stable's first spot at
        // the origin.
        Animals.horse.alreadyAdopted = true;
        Animals.horse.location = "09_Stable";
        Application.LoadLevel("09_Stable");
        Assert.Contains("animal Horse : (0.0, 0.0, 0.0)", s.Run("wait 0.2\nshow"));
    }

    [Fact]
    public void PettingOnceADayRaisesAffectionShownAsHearts()
    {
        var s = new Session("05_ChickenCoop");
        Animal clucky = Add(AnimalType.CHICKEN, "Clucky");
        Add(AnimalType.CHICKEN, "Plucky");
        clucky.playerAffection = 0.95f;
        s.Run("wait 1\naxis Vertical 1 0.9\nkey Fire1\nwait 2\nkey Fire1\nwait 2");
        // Two pets in one visit take 0.95 only to 1.05: the second press that day adds nothing.
        Assert.Equal(1.05f, clucky.playerAffection, 4);
        string seen = s.Run("key escape\nclick Animals\nshow");
        Assert.Contains("text Chickens: 2", seen);
        Assert.Contains("text Animal: Clucky", seen);
        Assert.Contains("text Animal: Plucky", seen);
        // At 1.05 affection exactly one heart shows on the Animals page.
        Assert.Single(Regex.Matches(seen, "image Heart: Heart"));
        s.Run("click Return to game\nclick Pass Day\nwait 1\nkey Fire1\nwait 2");
        // After Pass Day a single pet takes 1.05 to 1.12.
        Assert.Equal(1.12f, clucky.playerAffection, 4);
        clucky.playerAffection = 12;
        seen = s.Run("click Menu Button\nclick Animals\nshow");
        Assert.Contains("text Animal: Plucky", seen);
        // With Clucky at 12 the page shows ten hearts in all.
        Assert.Equal(10, Regex.Matches(seen, "image Heart: Heart").Count);
    }

    [Fact]
    public void AnAnimalFreeToWanderWalksOffItsNest()
    {
        var s = new Session("05_ChickenCoop");
        Add(AnimalType.CHICKEN, "Clucky");
        s.Run("wait 0.2");
        AnimalController clucky = Object.FindObjectOfType<AnimalController>();
        // With moveFrequency at 1, Clucky has left its nest at the origin within 10 s.
        clucky.moveFrequency = 1;
        s.Run("wait 10");
        Assert.NotEqual(Vector3.zero, clucky.transform.position);
    }

    [Fact]
    public void SellingOneAnimalThenAnotherRemovesExactlyThoseTwo()
    {
        var s = AtStore(() =>
        {
            foreach (string name in new[] { "Clucky", "Plucky", "Lucky" }) Add(AnimalType.CHICKEN, name);
            Add(AnimalType.COW, "Bessie");
        });
        // Each animal is picked by name before Sell, so only those two leave.
        s.Run("click Clucky\nclick Sell\nclick Plucky\nclick Sell");
        Assert.Equal(new[] { "Lucky" }, Animals.chickens.Select(c => c.animalName));
        Assert.Equal("Bessie", Animals.cows.Single().animalName);
        // 600 is the starting 500 plus 100 for the two chickens sold.
        Assert.Equal(600, Bag.money);
        Assert.Contains("text Bag Title: My Animals: 2", s.Run("show"));
    }

    [Fact]
    public void WildCatThatLikesThePlayerIsLeftWildOrAdoptedWithItsName()
    {
        // An animal bought first: the naming prompt then serves the adoption.
        var s = AtStore();
        Buy(s, "Chicken", "Clucky");
        Animal cat = Animals.cat;
        s.Run("axis Vertical -1 0.55\naxis Horizontal 1 1.8\nkey Fire1\nwait 3");
        // The first pet gives the cat 0.1 affection and no Adopt button yet.
        Assert.Equal(0.1f, cat.playerAffection, 4);
        Assert.DoesNotContain("Adopt", s.Run("show"));

        // A wild animal's day never resets (AnimalManager resets adopted ones): the next pet finds the affection enough.
        string seen = s.Run("key Fire1\nwait 6\nshow");
        Assert.Contains("text Dialog Text: The cat purrs and rubs against your legs.", seen);
        seen = s.Run("key Fire1\nwait 1\nshow");
        Assert.Contains("text Adoption Text: Adopt it?", seen);
        // Leave It keeps the cat wild: not adopted, its WildAnimal still enabled and the player
        // out of the action.
        s.Run("click Leave It\nwait 2");
        Assert.False(cat.alreadyAdopted);
        Assert.True(GameObject.Find("Wild Cat").GetComponent<WildAnimal>().enabled);
        Assert.False(PlayerAction.single.usingAction);

        // The field emptied after Clucky counts as empty: the prompt waits for a name.
        Assert.Contains("text Name Prompt Text", s.Run("key Fire1\nwait 6\nkey Fire1\nwait 1\nclick Adopt\nwait 4\nclick Name OK\nwait 1\nshow"));
        s.Run("type Name Whiskers\nclick Name OK\nwait 4\nclick Not Now\nwait 3");
        Assert.True(cat.alreadyAdopted);
        Assert.Equal("Whiskers", cat.animalName);
        // The adopted cat lives on the farm under the typed name, and the chicken bought earlier
        // keeps its own name.
        Assert.Equal("01_PlayerFarm", cat.location);
        Assert.Equal("Clucky", Animals.chickens.Single().animalName);
        Assert.False(PlayerAction.single.usingAction);
        Assert.Equal(1, Time.timeScale);
        Application.LoadLevel("01_PlayerFarm");
        // On the farm the cat appears exactly once.
        Assert.Single(Regex.Matches(s.Run("wait 1\nshow"), "animal .*Whiskers"));
    }
}
