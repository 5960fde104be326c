/*
 * Covers the town's life: when villager Tom is spawned and how he walks, talk with choices and
 * labels, gifts and likeness, the relationships window, and game events with their criteria.
 * InTownAt sets the clock and rebuilds the town so that Tom is spawned for that time. FacingTom
 * builds on it to walk the player up to him, with an optional gift selected in slot 5. Several
 * tests call the static managers directly (LabelManager, RelationshipManager, Storage) to check
 * state the screen does not show.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class VillagerTests
{
    /// <summary>Out through the farm gate and back: the town is built again at the clock's time.</summary>
    const string BackToTown = "axis Vertical -1 1.2\nwait 3\naxis Vertical -1 1\nwait 3";

    /// <summary>
    /// Minutes count from midnight, so 600 is 10:00. The town is left and entered again after the
    /// slider moves, because villagers are only spawned for the time at which the town is built.
    /// </summary>
    static Session InTownAt(int minutes)
    {
        var s = new Session("03_Town");
        s.Run("wait 0.5\nslide Time Slider " + minutes + "\n" + BackToTown);
        return s;
    }

    /// <summary>In town at 10:00, once Tom stands at his way's end, the player walks up to face him.</summary>
    static Session FacingTom(ItemIndex inBag = ItemIndex.NONE)
    {
        Session s = InTownAt(600);
        // Name and gender are set once the town has loaded, so the dialog lines that use the name
        // read Ann.
        CharacterCustomization.single.playerName = "Ann";
        CharacterCustomization.single.playerGender = true; // male, as a new character is, and so is Tom
        // Slot 5 holds two of the gift. The scroll runs only when there is a gift, so that the
        // first Fire1 hands it over instead of opening the talk.
        PlayerInventory.single.items[5] = new Item(inBag, 2);
        s.Run("wait 6\naxis Vertical 1 2.1" + (inBag == ItemIndex.NONE ? "" : "\naxis Mouse ScrollWheel -1 0.1\nwait 1"));
        return s;
    }

    [Fact]
    public void VillagerComesInItsHoursAndWalksItsWay()
    {
        var s = new Session("03_Town");
        // At the scene's starting time Tom is outside his hours. No villager shows until the clock
        // is moved to 10:00 and the town is rebuilt.
        Assert.DoesNotContain("villager", s.Run("wait 0.5\nshow"));
        Assert.Contains("villager Tom: ", s.Run("slide Time Slider 600\n" + BackToTown + "\nshow"));
        Vector3 walking = Object.FindObjectOfType<ActorController>().transform.position;
        // Mid-walk he is somewhere between the spawn point and his first point. The loose box
        // leaves room for frame timing.
        Assert.True(walking.x > 1 && walking.x < 11 && walking.z > 0 && walking.z < 4, "on the way to its first point");
        // The same point is seen twice, five seconds apart. This shows he waits at his way's end
        // rather than walking on.
        Assert.Contains("villager Tom: (0.2, 0.0, 1.7)", s.Run("wait 6\nshow"));
        Assert.Contains("villager Tom: (0.2, 0.0, 1.7)", s.Run("wait 5\nshow"));
        ViewCollider view = Object.FindObjectOfType<ViewCollider>();
        // Two crates are placed inside the view collider, then one is moved away. blockedPath must
        // stay set while the other crate remains, so a single exit must not clear it.
        BoxCollider[] crates = { new GameObject("Crate").AddComponent<BoxCollider>(), new GameObject("Crate").AddComponent<BoxCollider>() };
        foreach (BoxCollider crate in crates) crate.transform.position = view.transform.position;
        // The half-second waits give physics a step to report each enter and exit.
        s.Run("wait 0.5");
        crates[0].transform.position += Vector3.right * 20;
        s.Run("wait 0.5");
        Assert.True(view.blockedPath, "one crate is still in Tom's view");
    }

    [Fact]
    public void RoutineNeedsItsHoursSeasonAndWeekday()
    {
        var s = new Session("03_Town");
        s.Run("wait 0.5\nslide Time Slider 600");
        // CanBeSpawned is called directly on the first prefab with the live environment, so each
        // field change is checked without rebuilding the town.
        ActorController prefab = ActorManager.single.actorsPrefabs[0].GetComponent<ActorController>();
        EnvironmentController environment = EnvironmentController.single;
        Assert.True(prefab.CanBeSpawned(environment));
        // 1020 is 17:00. It is refused while 600 passes, so the spawn window ends before 17:00.
        environment.timePassed = 1020;
        Assert.False(prefab.CanBeSpawned(environment));
        environment.timePassed = 600;
        // UpdateDate must follow each change of totalDays so that weekday and season are derived
        // again. Day 0 is Spring 1, a Sunday, which makes day 6 a Saturday and day 91 a winter
        // day.
        environment.totalDays = 6;
        environment.UpdateDate();
        Assert.False(prefab.CanBeSpawned(environment), "not on Saturday");
        environment.totalDays = 91;
        environment.UpdateDate();
        Assert.False(prefab.CanBeSpawned(environment), "not in winter");
        environment.totalDays = 1;
        environment.UpdateDate();
        Assert.True(prefab.CanBeSpawned(environment));
    }

    [Fact]
    public void TalkGoesLineByLineAndFollowsTheChoice()
    {
        Session s = FacingTom();
        Assert.Contains("text Dialog Text: Hello Ann! I'm Tom, the mayor.", s.Run("key Fire1\nwait 4\nshow"));
        Assert.Contains("text Dialog Text: Hello Ann!", s.Run("wait 2\nshow"));
        string seen = s.Run("key Fire1\nwait 3\nshow");
        Assert.Contains("text Dialog Text: Have you settled in on the farm?", seen);
        // The selected option is shown in brackets. A positive scroll moves the mark from the
        // first option to the second.
        Assert.Contains("text Dialog Choices: [Yes, thanks!] | Not yet...", seen);
        Assert.Contains("text Dialog Choices: Yes, thanks! | [Not yet...]", s.Run("axis Mouse ScrollWheel 1 0.1\nwait 2\nshow"));
        Assert.Contains("text Dialog Text: Oh dear! Let me help you, then.", s.Run("key Fire1\nwait 3\nshow"));
        // Label 2 is set by the line that promises the bread, not by the choice itself. It is
        // still false here and true once that line has passed.
        Assert.False(LabelManager._labels[2].trigger);
        Assert.Contains("bread in the chest at your house", s.Run("key Fire1\nwait 4\nshow"));
        Assert.True(LabelManager._labels[2].trigger);
        // The talk has closed. Talking again in the same session gives the greeting that follows
        // this branch.
        Assert.DoesNotContain("Dialog", s.Run("key Fire1\nwait 1\nshow"));
        Assert.Contains("text Dialog Text: Good day, Ann! How was the bread?", s.Run("key Fire1\nwait 3\nshow"));
        // The bread count is checked only after the player house has loaded. The other branch
        // leaves Storage.itemsToBeAdded empty, so the gift waits in that queue until then.
        Assert.Contains("scene: 01_PlayerHouse", s.Run("key Fire1\nwait 1\naxis Vertical -1 3\nwait 3\naxis Vertical 1 5\nwait 3\nshow"));
        Assert.Equal(3, Storage.mainStorage.storage.itemsStored.Single(i => i.index == ItemIndex.BREAD).count);
    }

    [Fact]
    public void OtherChoiceEndsOnTheDailyLine()
    {
        Session s = FacingTom();
        // No scroll comes before the third Fire1, so the first option is kept.
        s.Run("key Fire1\nwait 4\nkey Fire1\nwait 3");
        Assert.Contains("Wonderful! Come and see me any time.", s.Run("key Fire1\nwait 3\nshow"));
        Assert.Contains("text Dialog Text: Good day, Ann!", s.Run("key Fire1\nwait 1\nkey Fire1\nwait 3\nshow"));
        Assert.Empty(Storage.itemsToBeAdded);
    }

    [Fact]
    public void LikedGiftRaisesLikenessOnceADay()
    {
        Session s = FacingTom(ItemIndex.TURNIP);
        Assert.Contains("text Dialog Text: Oh, I love this!", s.Run("key Fire1\nwait 3\nshow"));
        s.Run("wait 1\nkey Fire1\nwait 1");
        // The first talk (0.001) and a liked item (0.003), halved as a new friend's first gain.
        Assert.Equal(0.002f, RelationshipManager.single.FetchLikeness(0), 5);
        // The bag held two turnips: the first gift leaves one, and the second empties slot 5 to
        // NONE. Likeness still stays at 0.002, so a second gift on the same day counts for
        // nothing.
        s.Run("key Fire1\nwait 4\nkey Fire1\nwait 1");
        Assert.Equal(ItemIndex.NONE, PlayerInventory.single.items[5].index);
        Assert.Equal(0.002f, RelationshipManager.single.FetchLikeness(0), 5);
    }

    [Fact]
    public void DislikedGiftRaisesNothing()
    {
        Session s = FacingTom(ItemIndex.COPPER_ORE);
        Assert.Contains("text Dialog Text: Oh... thank you", s.Run("key Fire1\nwait 3\nshow"));
        // SearchFriend(0) must find a relationship, made by this talk, whose likeness stays at
        // zero.
        Assert.Equal(0f, RelationshipManager.single.SearchFriend(0).likeness, 5);
    }

    [Fact]
    public void RelationshipsWindowShowsEachFriendsHearts()
    {
        var s = new Session("03_Town");
        s.Run("wait 0.5");
        // The relationship is added by hand once the scene has loaded. Only whole hearts are
        // drawn: 2.5 shows hearts up to Likeness 2 but not 3, and 1.2 shows Loveness 1 but not 2.
        RelationshipManager.single.relationships.Add(new Relationship(0, 2.5f, 1.2f));
        string seen = s.Run("click Relationships\nshow");
        Assert.Contains("text Friend Name: Tom", seen);
        Assert.Contains("image Likeness 2: Heart", seen);
        Assert.DoesNotContain("Likeness 3", seen);
        Assert.Contains("image Loveness 1: Heart", seen);
        Assert.DoesNotContain("Loveness 2", seen);
        Assert.DoesNotContain("Friend Name", s.Run("click Close Relationships\nshow"));
    }

    [Fact]
    public void EventTakesThePlayerToItsMarkAndGivesControlBack()
    {
        var s = new Session("03_Town");
        // The walk crosses the event's trigger in spring. The exact positions that follow come
        // from the event placing the player and the banner, not from the input.
        s.Run("wait 0.5\naxis Vertical 1 1.5\naxis Horizontal -1 1\nwait 4");
        Assert.Equal(new Vector3(-7, 0, 2), PlayerController.single.transform.position);
        Assert.Equal(new Vector3(-7, 2, 3), GameObject.Find("Welcome Banner").transform.position);
        // Control has come back: one second to the right carries the player past x = -4.
        s.Run("axis Horizontal 1 1");
        Assert.True(PlayerController.single.transform.position.x > -4);
    }

    [Fact]
    public void EventOutOfItsSeasonDoesNotPlay()
    {
        var s = new Session("03_Town");
        s.Run("wait 0.5");
        // The same walk in summer, out of season. The player ends where the input alone takes
        // them, about x = -3.8, and the banner stays at height 4.
        EnvironmentController.single.curSeason = Season.SUMMER;
        s.Run("axis Vertical 1 1.5\naxis Horizontal -1 1\nwait 4");
        Assert.Equal(-3.8f, PlayerController.single.transform.position.x, 1);
        Assert.Equal(new Vector3(-7, 4, 3), GameObject.Find("Welcome Banner").transform.position);
    }

    [Fact]
    public void EventCriteriaAllOrAny()
    {
        var s = new Session("03_Town");
        s.Run("wait 0.5");
        // Built in code to test CheckCriterias on its own. On Spring 1 the season criterion
        // matches but label 2 is not yet triggered, so "any" passes and "all" fails until
        // TriggerLabel(2) is called.
        var gameEvent = new GameEvent
        {
            gameEventActivationCriterias = new List<ActivationCriteria>
            {
                new ActivationCriteria { criteriaOption = ActivationCriteriaOption.SEASON, season = Season.SPRING },
                new ActivationCriteria { criteriaOption = ActivationCriteriaOption.LABEL, labelId = 2, available = true }
            }
        };
        Assert.True(gameEvent.CheckCriterias());
        gameEvent.allCriteriasMustMatch = true;
        Assert.False(gameEvent.CheckCriterias());
        LabelManager.TriggerLabel(2);
        Assert.True(gameEvent.CheckCriterias());
    }
}
