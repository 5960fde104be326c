// The host's animals: their data and prefabs on AnimalManager; the chicken coop, the barn and the
// stable with their spawn points and feed and fodder slots; the animal store; the naming and adoption prompts and the
// animals window; the stable's door on the farm and a wild cat in the town. The coop's and the barn's doors on the farm come with
// their buildings (Buildings.cs).
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class Animals
{
    /// <summary>The species sold at the store, by AnimalType: chicken, cow, sheep.</summary>
    static readonly string[] Species = { "Chicken", "Cow", "Sheep" };
    static readonly int[] Prices = { 100, 250, 200 };

    /// <summary>The AnimalManager of the player being built; the Database fills in its egg prefabs.</summary>
    static AnimalManager manager;

    /// <summary>AnimalManager's inspector: the animals' prefabs and the slots of the biggest coop (10) and barn (8).</summary>
    public static void Player(AnimalManager animals)
    {
        manager = animals;
        animals.chickenCoopFeedSlots = new List<bool>(new bool[10]);
        animals.barnFodderSlots = new List<bool>(new bool[8]);
        animals.chickenPrefab = EngineLoop.Prefab(Creature("Chicken"));
        animals.cowPrefab = EngineLoop.Prefab(Creature("Cow"));
        animals.sheepPrefab = EngineLoop.Prefab(Creature("Sheep"));
        animals.horsePrefab = EngineLoop.Prefab(Creature("Horse"));
        animals.puppyDogPrefab = EngineLoop.Prefab(Creature("Puppy"));
        animals.dogPrefab = EngineLoop.Prefab(Creature("Dog"));
        animals.catPrefab = EngineLoop.Prefab(Creature("Cat"));
    }

    /// <summary>
    /// An animal: tagged Animal for the player's Pet action, its controller standing in its place (it turns and
    /// pecks, it doesn't wander), its call, its model's animator.
    /// </summary>
    static GameObject Creature(string name)
    {
        GameObject go = new GameObject(name);
        go.tag = Tags.animal;
        CharacterController body = go.AddComponent<CharacterController>();
        body.center = new Vector3(0, 0.5f, 0);
        body.height = 1;
        body.radius = 0.3f;
        go.AddComponent<AudioSource>();
        Build.Animator(Build.Obj(name + " Model", go.transform), "Idle");
        AnimalController controller = go.AddComponent<AnimalController>();
        controller.cc = body;
        controller.moveFrequency = 0;
        controller.sounds = new[] { Build.Clip(name + " Call") };
        return go;
    }

    /// <summary>
    /// The store's species (icons are blank placeholders; the index is the AnimalType), the eggs by quality (the
    /// fourth, rare one is a large egg: no item stands for it), fodder that falls into a trough (FodderSlot moves its
    /// Rigidbody).
    /// </summary>
    public static void Data(Database db)
    {
        for (int i = 0; i < Species.Length; i++)
        {
            db.editableAnimals.Add(new AnimalData
            {
                name = Species[i], type = (AnimalType)i, icon = new Sprite(Species[i]), buyPrice = Prices[i], sellPrice = Prices[i] / 2, sellable = true
            });
        }
        GameObject large = db.items[(int)ItemIndex.LARGE_EGG].prefab;
        manager.eggPrefabs = new[] { db.items[(int)ItemIndex.SMALL_EGG].prefab, db.items[(int)ItemIndex.MEDIUM_EGG].prefab, large, large };
        db.items[(int)ItemIndex.FODDER].prefab.AddComponent<Rigidbody>();
    }

    /// <summary>
    /// The prompts that UIController opens: the animal's name (typed, then OK) and the adoption (Adopt or Leave It);
    /// the pause menu's Animals tab: the counts and a box for each animal with its name and its hearts.
    /// </summary>
    public static void Ui(UIController ui, Transform canvas)
    {
        Build.Label("Name Prompt Text", ui.animalNamePrompt.transform, "What will you call it?");
        ui.animalInputField.onValueChanged.AddListener(name => UIController.single.SetAnimalName(name));
        Build.Button("Name OK", ui.animalNamePrompt.transform, () => UIController.single.FinishNamingAnimal());
        Build.Label("Adoption Text", ui.animalAdoptionPrompt.transform, "Adopt it?");
        Build.Button("Adopt", ui.animalAdoptionPrompt.transform, () => UIController.single.AdoptAnimal(true));
        Build.Button("Leave It", ui.animalAdoptionPrompt.transform, () => UIController.single.AdoptAnimal(false));

        Transform menu = canvas.Find("Pause Menu");
        GameObject window = Build.Inactive(Build.Obj("Animals Window", menu));
        AnimalsWindow animals = window.AddComponent<AnimalsWindow>();
        animals.chickensCount = Build.Label("Chickens", window.transform);
        animals.cowsCount = Build.Label("Cows", window.transform);
        animals.sheepsCount = Build.Label("Sheep", window.transform);
        animals.animalBoxesParent = Build.Obj("Animal List", window.transform).transform;
        animals.animalBox = EngineLoop.Prefab(Box());
        Build.Button("Animals", menu, () => window.SetActive(true));
        ui.returnToGameButton.onClick.AddListener(() => window.SetActive(false));
    }

    /// <summary>An animal's box: its species' icon, its name and ten hearts, the first (int)affection shown.</summary>
    static GameObject Box()
    {
        GameObject go = new GameObject("Animal Box");
        AnimalBox box = go.AddComponent<AnimalBox>();
        box.icon = Build.Add<Image>("Species", go.transform);
        box.animalName = Build.Label("Animal", go.transform);
        box.age = Build.Label("Age", go.transform);
        box.likenessObjects = new GameObject[10];
        for (int i = 0; i < 10; i++)
        {
            Image heart = Build.Add<Image>("Heart", go.transform);
            heart.sprite = new Sprite("Heart");
            box.likenessObjects[i] = Build.Inactive(heart.gameObject);
        }
        return go;
    }

    /// <summary>01_PlayerFarm: the stable's door.</summary>
    public static void Farm()
    {
        HouseAndFarm.Door("Stable Door", new Vector3(-12, 0, 8), "09_Stable", "From Farm");
        HouseAndFarm.DropPoint("From Stable", new Vector3(-12, 0, 11), 0);
    }

    /// <summary>
    /// 03_Town, east of the gate from the farm: a wild cat that can be adopted once it likes the player (a pet lives
    /// on the farm); west of the gate the animal store's counter (StoreType ANIMALS: chickens, cows, sheep)
    /// with the views that the camera takes while the player names the animal bought; its feed counter (chicken feed,
    /// fodder) north of it.
    /// </summary>
    public static void Town()
    {
        GameObject cat = Creature("Wild Cat");
        cat.transform.position = new Vector3(5, 0, -8);
        WildAnimal wild = cat.AddComponent<WildAnimal>();
        wild.animalType = AnimalType.CAT;
        wild.adoptionText = "The cat purrs and rubs against your legs. It seems to want a home.";
        wild.adoptionCriteria.minimumAffection = 0.1f;
        cat.GetComponent<AnimalController>().wildAnimal = wild;
        Store store = Buildings.Counter("Animal Store", StoreType.ANIMALS, new Vector3(-4, 0, -6));
        for (int i = 0; i < Species.Length; i++)
        {
            store.animalsToSell.Add(new BuyableAnimal(i, 0) { animalPrice = Prices[i] });
            Build.Obj("Camera Face " + Species[i] + " Transform", null, -6, 2, -8 + 2 * i).transform.rotation = Quaternion.Euler(20, 270, 0);
        }
        Store feed = Buildings.Counter("Feed Counter", StoreType.ITEMS, new Vector3(-4, 0, -3));
        feed.itemsToSell.Add(new Item(ItemIndex.CHICKEN_FEED, 1));
        feed.itemsToSell.Add(new Item(ItemIndex.FODDER, 1));
    }

    /// <summary>
    /// 05_ChickenCoop (and the big coop): ten nests (spawn points) and ten feed slots, as many as AnimalManager keeps
    /// for the biggest coop; the door back to the farm.
    /// </summary>
    public static void ChickenCoop()
    {
        Inside("Chicken Coop", "Nest", 10);
        for (int i = 0; i < 10; i++) Slot("Feed Slot " + i, DecoType.FEED_SLOT, i);
    }

    /// <summary>07_Barn (and the big barn): eight stalls and eight fodder troughs (fodder tossed into one falls in).</summary>
    public static void Barn()
    {
        Inside("Barn", "Stall", 8);
        for (int i = 0; i < 8; i++) Trough(Slot("Fodder Slot " + i, DecoType.FODDER_SLOT, i));
    }

    /// <summary>09_Stable: the horse's place and its feed and water slot.</summary>
    public static void Stable()
    {
        Inside("Stable", "Stable Spot", 1);
        Trough(Slot("Horse Feed and Water Slot", DecoType.FODDER_SLOT, 0)).buildingFamily = BuildingFamily.STABLE;
    }

    /// <summary>
    /// An animal building from the inside: the door back to the farm's drop point for it, the drop point from the farm,
    /// the spawn points (tagged "Animal Spawn Point", taken in the order of their names) in rows of five ahead of the
    /// door, the first in the middle.
    /// </summary>
    static void Inside(string building, string spot, int spots)
    {
        World.Scene(LevelType.INDOOR, StepType.DIRT, new Vector3(0, 0, -5));
        HouseAndFarm.Door(building + " Exit", new Vector3(0, 0, -7), "01_PlayerFarm", "From " + building);
        HouseAndFarm.DropPoint("From Farm", new Vector3(0, 0, -5), 0);
        for (int i = 0; i < spots; i++)
        {
            int k = i % 5;
            float x = (k + 1) / 2 * (k % 2 == 0 ? 2 : -2);
            Build.Obj(spot + " " + (i + 1).ToString("00"), null, x, 0, 2 * (i / 5)).tag = "Animal Spawn Point";
        }
    }

    /// <summary>A feed or fodder slot, five along the east wall, then five along the west one: a decoration with its food model, shown when full.</summary>
    static Decoration Slot(string name, DecoType type, int index)
    {
        GameObject go = Build.Obj(name, null, index < 5 ? 5 : -5, 0, -5 + 2 * (index % 5));
        go.tag = Tags.deco;
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.size = new Vector3(1, 1, 1.5f);
        box.center = new Vector3(0, 0.5f, 0);
        Decoration slot = go.AddComponent<Decoration>();
        slot.decoType = type;
        slot.buildingFamily = BuildingFamily.BARN;
        slot.feedSlotIndex = index;
        slot.foodModel = Build.Inactive(HouseAndFarm.Model(type == DecoType.FEED_SLOT ? "Feed" : "Fodder", go.transform.position + Vector3.up * 0.5f).gameObject);
        slot.foodModel.transform.SetParent(go.transform, true);
        return slot;
    }

    /// <summary>The trigger over a trough where tossed fodder lands.</summary>
    static Decoration Trough(Decoration slot)
    {
        GameObject go = Build.Obj("Trough", slot.transform);
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.size = new Vector3(2, 3, 2);
        box.center = new Vector3(0, 1, 0);
        go.AddComponent<FodderSlot>().deco = slot;
        return slot;
    }
}
