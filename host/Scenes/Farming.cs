// The host's player actions and farming: the player's action table, tool animations and tools in
// hand; the farm's soil field (kept with the environment across scenes), its pond and what lies about on it.
using UnityEngine;

public static class Farming
{
    const string FarmScene = "01_PlayerFarm";
    public const string WaterTag = "Water";

    /// <summary>
    /// The action table (the first entry that fits wins: front objects before soil tiles; the name is the animator
    /// trigger; Villagers adds Talk), a use state for each tool trigger, and the tool models under TOOLS_PIVOT.
    /// </summary>
    public static void Player(GameObject player)
    {
        player.GetComponent<PlayerAction>().playerActions.AddRange(new[]
        {
            Front("Pet", ItemIndex.NONE, Tags.animal), Front("Door", ItemIndex.NONE, Tags.portal),
            Front("Shop", ItemIndex.NONE, Tags.store), Front("Chest", ItemIndex.NONE, Tags.storage),
            Front("Grab", ItemIndex.NONE, Tags.pickup), Front("Harvest", ItemIndex.NONE, Tags.crop),
            Front("Refill", ItemIndex.WATERING_CAN, WaterTag), Front("Fish", ItemIndex.FISHING_ROD, WaterTag),
            Front("Pickaxe", ItemIndex.PICKAXE, Tags.deco), Front("Hammer", ItemIndex.HAMMER, Tags.deco),
            Front("Feed", ItemIndex.CHICKEN_FEED, Tags.deco),
            OnSoil("Hoe", ItemIndex.HOE), OnSoil("Water", ItemIndex.WATERING_CAN), OnSoil("Sickle", ItemIndex.SICKLE),
            OnSoil("Hammer", ItemIndex.HAMMER), OnSoil("Sow", ItemIndex.TURNIP_SEEDS), OnSoil("Sow", ItemIndex.TOMATO_SEEDS),
            OnSoil("Sow", ItemIndex.PUMPKIN_SEEDS)
        });

        // A swing: the trail shows, the tool hits (its effect and PlayerAction's ToolImpact), then back to Locomotion.
        Animator animator = player.GetComponentInChildren<Animator>();
        foreach (string use in new[] { "Refill", "Fish", "Pickaxe", "Hammer", "Hoe", "Water", "Sickle", "Sow" })
        {
            Animator.State state = animator.AddState(use, 0.8f, Build.Event(0.1f, "EnableToolTrail"),
                Build.Event(0.4f, "PlayToolFXFromEvent"), Build.Event(0.4f, "ToolImpact"), Build.Event(0.6f, "DisableToolTrail"));
            state.loop = false;
            state.next = "Locomotion";
            animator.AddTransition("Any", use, use);
        }

        Transform pivot = player.transform.Find("character/TOOLS_PIVOT");
        Tool(pivot, "Hoe", "Hoe Dust");
        Tool(pivot, "Watering Can", "Water Splash").needsCharge = true;
        Tool(pivot, "Sickle", "Grass Cut");
        Tool(pivot, "Hammer", "Hammer Hit");
    }

    static Action Front(string name, ItemIndex tool, string tag)
    {
        return new Action { name = name, tool = tool, needsFrontObject = true, frontObjectTag = tag, sprite = new Sprite(name) };
    }

    static Action OnSoil(string name, ItemIndex tool)
    {
        return new Action { name = name, tool = tool, onSoilOnly = true, sprite = new Sprite(name) };
    }

    /// <summary>A tool in hand (named as its item) with its trail and its effect and sound on a soil tile.</summary>
    static ToolUseSituation Tool(Transform pivot, string name, string effect)
    {
        GameObject tool = Build.Obj(name, pivot);
        ToolFX fx = tool.AddComponent<ToolFX>();
        fx.trail = tool.AddComponent<TrailRenderer>();
        fx.trail.time = 0;
        ParticleSystem particles = Build.Add<ParticleSystem>(effect, tool.transform);
        particles.playOnAwake = particles.loop = false;
        particles.duration = particles.startLifetime = 0.5f;
        var onSoil = new ToolUseSituation
        {
            situationName = effect, targetTag = Tags.soil, targetNotTag = "", targetName = "", needsTarget = true,
            spawnPosition = FXSpawnPoint.TargetTransform, vfx = particles, sfx = Build.Clip(effect, 0.5f)
        };
        fx.useSituations = new[] { onSoil };
        return onSoil;
    }

    /// <summary>
    /// The soil field of 01_PlayerFarm, built with the environment that lives across scenes (EnvironmentController
    /// finds its tiles on Awake, whichever scene comes first), with a hammer and some wool lying by it (taken, they stay
    /// taken); all hide in the other scenes (Persistence), the plants too (Soil.soilIsOnLevel). Also the wild grass
    /// and diseased plant that days bring to the field.
    /// </summary>
    public static void Field(EnvironmentController environment)
    {
        GameObject grass = new GameObject("Wild Grass");
        grass.tag = "Wild Grass";
        environment.wildGrass = EngineLoop.Prefab(grass);
        environment.diseasedPlant = Data.Prefab("Diseased Plant");
        bool shown = Application.loadedLevelName == FarmScene;
        GameObject field = OnFarmOnly(Build.Obj("Farm Soils", environment.transform));
        for (int z = 0; z < 3; z++)
        {
            for (int x = 0; x < 3; x++)
            {
                GameObject tile = Build.Obj("Soil " + (z * 3 + x + 1), field.transform, x - 1, 0, -6 - z);
                tile.tag = Tags.soil;
                tile.AddComponent<MeshFilter>();
                tile.AddComponent<MeshRenderer>();
                BoxCollider box = tile.AddComponent<BoxCollider>();
                box.center = new Vector3(0, -0.05f, 0);
                box.size = new Vector3(1, 0.1f, 1);
                Shown(tile, shown);
                tile.AddComponent<Soil>().soilIsOnLevel = FarmScene;
            }
        }
        Shown(OnFarmOnly(Pickup(Build.Obj("Lost Hammer", environment.transform, 3, 0, -7), ItemIndex.HAMMER)), shown);
        Shown(OnFarmOnly(Pickup(Build.Obj("Stray Wool", environment.transform, 3, 0, -9), ItemIndex.WOOL)), shown);
    }

    /// <summary>Kept across scenes (with the environment), its renderers and colliders off outside the farm.</summary>
    static GameObject OnFarmOnly(GameObject go)
    {
        Persistence persistence = go.AddComponent<Persistence>();
        persistence.levelName = FarmScene;
        persistence.hideObject = true;
        return go;
    }

    static void Shown(GameObject thing, bool shown)
    {
        thing.GetComponent<Renderer>().enabled = thing.GetComponent<Collider>().enabled = shown;
    }

    /// <summary>The empty hand shows as a hand; carried items can lie in the world and be tossed; a ripe plant can be harvested.</summary>
    public static void Items(Database db)
    {
        db.items[(int)ItemIndex.NONE].icon = new Sprite("Hand");
        foreach (ItemData item in db.items)
        {
            if (item.CarryItem()) Pickup(item.prefab, item.index);
        }
        foreach (PlantData plant in db.editablePlants)
        {
            if (plant.stagePlants.Length == 0) continue;
            GameObject ripe = plant.stagePlants[plant.stagePlants.Length - 1];
            ripe.tag = Tags.crop;
            BoxCollider box = ripe.AddComponent<BoxCollider>();
            box.center = new Vector3(0, 0.5f, 0);
            box.size = new Vector3(0.8f, 0.8f, 0.8f);
        }
    }

    static GameObject Pickup(GameObject go, ItemIndex index)
    {
        go.tag = Tags.pickup;
        go.AddComponent<PickupItem>().index = index;
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.center = new Vector3(0, 0.5f, 0);
        box.size = new Vector3(0.6f, 0.6f, 0.6f);
        MeshRenderer renderer = go.AddComponent<MeshRenderer>();
        renderer.sharedMaterial = new Material(Shader.Find("Diffuse")) { name = go.name };
        renderer.sharedMaterial.SetColor("_MainColor", Color.white);
        return go;
    }

    /// <summary>01_PlayerFarm: the pond, where the watering can refills (Mine adds its fish).</summary>
    public static void Farm()
    {
        GameObject pond = HouseAndFarm.Model("Pond", new Vector3(-4, 0, -9)).gameObject;
        pond.tag = WaterTag;
        pond.AddComponent<BoxCollider>().size = new Vector3(2, 1, 2);
        pond.AddComponent<Water>().thingsHere = new ThingsHere[0];
    }
}
