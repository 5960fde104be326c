// The host's villagers: the town's villager (routine, speeches, liked items), a story event, the villagers'
// data, the player's event actor and talk action, the relationships window and the dialog box's choices.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Villagers
{
    /// <summary>
    /// The town: a solid ground the villager stands on, its way path, the ActorManager that spawns it when its
    /// routine fits, and the town square's event.
    /// </summary>
    public static void Town()
    {
        BoxCollider ground = Build.Add<BoxCollider>("Town Ground");
        ground.transform.position = new Vector3(0, -0.5f, 0);
        ground.size = new Vector3(60, 1, 60);
        WayPath path = Build.Add<WayPath>("Mayor's Way");
        path.owner = "Tom";
        path.wayPoints = new[] { Mark("Way Point 1", 0, 4), Mark("Way Point 2", 0, 1) };
        ActorManager manager = Build.Add<ActorManager>("Actor Manager");
        manager.npcNames = new[] { "Tom" };
        manager.actorsPrefabs = new[] { Mayor(path) };
        Event();
    }

    static Transform Mark(string name, float x, float z)
    {
        return Build.Obj(name, null, x, 0, z).transform;
    }

    /// <summary>
    /// Tom, the mayor: out from 8:00 to 17:00 (minutes, as the code compares) in spring, summer and autumn, every
    /// day but Saturday; he walks his way and stays at its end. He likes turnips and tomatoes, loves pumpkins and
    /// dislikes copper ore; one gift a day counts.
    /// </summary>
    static GameObject Mayor(WayPath path)
    {
        GameObject npc = Build.Obj("Tom", null, 12, 0, 0);
        npc.tag = "NPC";
        npc.AddComponent<CharacterController>().center = new Vector3(0, 1, 0);
        Build.Animator(Build.Obj("Model", npc.transform), "Locomotion");
        Build.Obj("CROPS_PIVOT", npc.transform, 0, 1.2f, 0.5f);
        // The view sits above the ground: it stops the walk only when someone stands in front.
        BoxCollider view = Build.Add<BoxCollider>("View Collider", npc.transform);
        view.transform.localPosition = new Vector3(0, 1.5f, 1);
        view.isTrigger = true;
        view.gameObject.AddComponent<ViewCollider>();

        ActorController actor = npc.AddComponent<ActorController>();
        actor.npcName = "Tom";
        actor.npcGender = true; // male, as CharacterCustomization.playerGender holds it
        actor.routines = new[]
        {
            new ActorRoutine
            {
                description = "Walks to the square", wayPath = path, map = "03_Town", startsAt = 480, endsAt = 1020,
                spring = true, summer = true, autumn = true,
                sunday = true, monday = true, tuesday = true, wednesday = true, thursday = true, friday = true
            }
        };
        SpeechText hello = Line("Hello {0}! I'm Tom, the mayor. Welcome to our village!", 1);
        SpeechText settled = Line("Have you settled in on the farm?", 0);
        settled.choices = new[] { "Yes, thanks!", "Not yet..." };
        settled.answers = new[] { 2, 3 };
        SpeechText help = Line("Oh dear! Let me help you, then.", 3);
        help.doesItTriggerNextSpeech = true;
        help.nextSpeech = 1;
        SpeechText gift = Line("I've put some bread in the chest at your house. Enjoy it!", 1);
        gift.label = 2;
        gift.todoLabel = new ToDoLabel { todo = ToDo.ADD_ITEM_ON_STORAGE, item = new Item(ItemIndex.BREAD, 3), description = "The mayor's bread" };
        actor.speeches = new[]
        {
            Speech("Welcome", hello, settled, Line("Wonderful! Come and see me any time.", 4), help, Line("Good day, {0}!", 4)),
            Speech("Bread", gift, Line("Good day, {0}! How was the bread?", 1)),
            Speech("Gift", Line("Thank you, {0}.", 0)),
            Speech("Favorite gift", Line("Oh, I love this! Thank you, {0}!", 0)),
            Speech("Disliked gift", Line("Oh... thank you, I suppose.", 0))
        };
        actor.speeches[1].hasTextsLeft = true;
        actor.receiveItemSpeech = 2;
        actor.receiveFavoriteItemSpeech = actor.receiveBestItemSpeech = 3;
        actor.receiveLessFavoriteItemSpeech = 4;
        actor.maxItemCanReceivePerDay = 1;
        actor.favoriteItems = new[] { ItemIndex.TURNIP, ItemIndex.TOMATO };
        actor.lessFavoriteItems = new[] { ItemIndex.COPPER_ORE };
        actor.bestItem = ItemIndex.PUMPKIN;
        return EngineLoop.Prefab(npc);
    }

    static Speech Speech(string description, params SpeechText[] lines)
    {
        return new Speech { speechDescription = description, speechText = lines };
    }

    /// <summary>A line that goes on to nextText; a line pointing to itself ends the talk and opens the next one.</summary>
    static SpeechText Line(string text, int nextText)
    {
        return new SpeechText { text = text, choices = new string[0], answers = new int[0], todoLabel = new ToDoLabel(), sendToNextText = true, nextText = nextText };
    }

    /// <summary>
    /// The town square's event, in spring: walking in, the player is taken to the square's mark and the welcome
    /// banner comes down, then the player walks again.
    /// </summary>
    static void Event()
    {
        GameEventTrigger trigger = HouseAndFarm.Trigger("Town Square", new Vector3(-4, 0, 0), new Vector3(2, 3, 2)).AddComponent<GameEventTrigger>();
        GameObject banner = Build.Obj("Welcome Banner", null, -7, 4, 3);
        banner.AddComponent<GameEventActor>().enabled = false;
        var season = new ActivationCriteria { criteriaReason = "Spring welcome", criteriaOption = ActivationCriteriaOption.SEASON, season = Season.SPRING };
        trigger.gameEvents.Add(new GameEvent
        {
            name = "Welcome", lockPlayer = true, allCriteriasMustMatch = true,
            takes = new List<GameEventTake> { Take(TakeActor.Player, null, Mark("Square Mark", -7, 2)), Take(TakeActor.OtherObject, banner, Build.Obj("Banner Mark", null, -7, 2, 3).transform) },
            actors = new List<GameEventActor>(),
            gameEventActivationCriterias = new List<ActivationCriteria> { season }
        });
    }

    static GameEventTake Take(TakeActor actor, GameObject actorGameObject, Transform mark)
    {
        return new GameEventTake { name = "To " + mark.name, actor = actor, actorGameObject = actorGameObject, action = TakeAction.Move, moveTargetPosition = mark, moveSpeed = 3 };
    }

    /// <summary>The villagers' data (by npcId) and, so that carried items can be given, each one's ItemId on its model.</summary>
    public static void Data(Database db)
    {
        db.editableNPCs.Add(new NPCData { name = "Tom", avatar = new Sprite("Tom") });
        foreach (ItemData item in db.items.Where(i => i.CarryItem() && i.prefab && !i.prefab.GetComponent<ItemId>()))
        {
            item.prefab.AddComponent<ItemId>().itemId = item.index;
        }
    }

    /// <summary>The player's talk action (empty hand, facing a villager) and its part in events: its control goes while one plays.</summary>
    public static void Player(GameObject player)
    {
        player.GetComponent<PlayerAction>().playerActions.Insert(0, new Action { name = "Talk", tool = ItemIndex.NONE, needsFrontObject = true, frontObjectTag = Tags.npc });
        GameEventActor actor = player.AddComponent<GameEventActor>();
        actor.isPlayer = actor.isCharacter = true;
        actor.componentsToDeactivate.Add(player.GetComponent<PlayerController>());
        actor.componentsToDeactivate.Add(player.GetComponent<PlayerAction>());
        actor.enabled = false;
    }

    /// <summary>The dialog box's choices, and the relationships window (a HUD button opens it).</summary>
    public static void Hud(UIController ui, Transform hud)
    {
        Text choices = Build.Label("Dialog Choices", hud);
        choices.gameObject.AddComponent<DialogChoices>().text = choices;
        GameObject window = Build.Inactive(Build.Obj("Relationships Window", hud));
        RelationshipsWindow relationships = window.AddComponent<RelationshipsWindow>();
        relationships.friendBoxParent = Build.Obj("Friends", window.transform).transform;
        relationships.friendBox = FriendBox();
        Build.Button("Close Relationships", window.transform, () => window.SetActive(false));
        Build.Button("Relationships", ui.topButtonsGO.transform, () => window.SetActive(true));
    }

    static GameObject FriendBox()
    {
        GameObject box = new GameObject("Friend Box");
        FriendBox friend = box.AddComponent<FriendBox>();
        friend.avatar = Build.Add<Image>("Avatar", box.transform);
        friend.friendName = Build.Label("Friend Name", box.transform);
        friend.likeness = Hearts("Likeness", box.transform);
        friend.loveness = Hearts("Loveness", box.transform);
        return EngineLoop.Prefab(box);
    }

    static GameObject[] Hearts(string name, Transform parent)
    {
        return Enumerable.Range(1, 10).Select(i => Build.Add<Image>(name + " " + i, parent)).Select(h => { h.sprite = new Sprite("Heart"); return h.gameObject; }).ToArray();
    }
}

/// <summary>The choices of the line being asked, the one taken (scroll moves it) in brackets.</summary>
public class DialogChoices : MonoBehaviour
{
    public Text text;

    void Update()
    {
        UIController ui = UIController.single;
        text.text = ui && ui.waitChoice && ui.choices != null ? string.Join(" | ", ui.choices.Select((c, i) => i == ui.choice ? "[" + c + "]" : c)) : "";
    }
}
