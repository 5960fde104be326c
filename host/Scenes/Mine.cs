// The host's mine, fishing and waterfall: the mine (04_Mine, its door in the town) with its ore veins and a boulder; fish in the
// farm's pond; the scooter on the farm; 07_Waterfall (its path from the farm) with its pool and its mushrooms.
using UnityEngine;

public static class Mine
{
    /// <summary>The layer of the walls that only a vehicle meets (PlayerController's "Transport Collider").</summary>
    const int TransportLayer = 9;

    /// <summary>With an empty hand, the player gets on a vehicle in front (Transportation.Ride).</summary>
    public static void Player(GameObject player)
    {
        player.GetComponent<PlayerAction>().playerActions.Add(new Action
        {
            name = "Ride", tool = ItemIndex.NONE, needsFrontObject = true, frontObjectTag = Tags.interactive, sprite = new Sprite("Ride")
        });
    }

    /// <summary>
    /// 01_PlayerFarm: the pond's fish and a rod by it; the solid ground with a low hill on the way to the town gate,
    /// the scooter before it and a wall that keeps it out of the pond; the path to the waterfall.
    /// </summary>
    public static void Farm()
    {
        GameObject.Find("Pond").GetComponent<Water>().thingsHere = Catch(6, 3, 1);
        Lying(ItemIndex.FISHING_ROD, new Vector3(-2, 0, -11));
        // The ground's top is the model's, under the soil tiles' tops, so that the aim at the soil still finds them.
        HouseAndFarm.Solid("Farm Ground", new Vector3(0, -0.6f, 0), new Vector3(60, 1, 60));
        HouseAndFarm.Solid("Hill", new Vector3(0, 0.05f, -16), new Vector3(4, 0.2f, 3));
        Scooter(new Vector3(0, 0, -12));
        GameObject walls = Build.Obj("Transport Colliders");
        walls.tag = "Transport Collider";
        GameObject wall = HouseAndFarm.Solid("Pond Wall", new Vector3(-4, 0.5f, -9), new Vector3(3, 1, 3));
        wall.layer = TransportLayer;
        wall.transform.SetParent(walls.transform, true);
        HouseAndFarm.Door("Waterfall Path", new Vector3(16, 0, -3.5f), "07_Waterfall", "From Farm");
        HouseAndFarm.DropPoint("From Waterfall", new Vector3(14, 0, -3.5f), 270);
    }

    /// <summary>03_Town: the mine's entrance.</summary>
    public static void Town()
    {
        HouseAndFarm.Door("Mine Entrance", new Vector3(14, 0, 10), "04_Mine", "From Town");
        HouseAndFarm.DropPoint("From Mine", new Vector3(14, 0, 8), 180);
    }

    /// <summary>
    /// 04_Mine: MineEnvironment spawns its veins in the bounds ahead of the entrance (a pickaxe lies there); a boulder
    /// that the hammer breaks; the way back to the town.
    /// </summary>
    public static void Scene()
    {
        World.Scene(LevelType.INDOOR_WILD, StepType.STONE, new Vector3(0, 0, -4));
        HouseAndFarm.Model("Mine Floor", new Vector3(0, -0.1f, 0));
        Portal exit = HouseAndFarm.Door("Mine Exit", new Vector3(0, 0, -6), "03_Town", "From Mine");
        HouseAndFarm.DropPoint("From Town", new Vector3(0, 0, -4), 0);
        Lying(ItemIndex.PICKAXE, new Vector3(0, 0, -2.8f));

        MineEnvironment mine = Build.Add<MineEnvironment>("Mine Environment");
        mine.MineEntrance = exit.transform;
        GameObject bounds = HouseAndFarm.Trigger("Vein Bounds", new Vector3(0, 0, 4), new Vector3(8, 2, 6));
        bounds.layer = 2;
        mine.mineSpawnBoundsCollider = bounds.GetComponent<Collider>();
        string[] ores = System.Enum.GetNames(typeof(OreType));
        Decoration vein = Rock("Ore Vein", Vector3.zero);
        vein.decoType = DecoType.ORE_VEIN;
        vein.veinsMaterials = System.Array.ConvertAll(ores, o => new Material(Shader.Find("Diffuse")) { name = "Vein " + o });
        vein.oresPrefabs = new[] { null, Ore(ItemIndex.COPPER_ORE), Ore(ItemIndex.BRONZE_ORE), Ore(ItemIndex.SILVER_ORE), Ore(ItemIndex.GOLD_ORE), Ore(ItemIndex.DIAMOND) };
        vein.oreSpawnPoint = Build.Obj("Ore Spawn Point", vein.transform, 0, 0, 1.1f).transform;
        mine.veinPrefabs = EngineLoop.Prefab(vein.gameObject);

        // DecoType has no plain kind: a slot kind keeps the ore logic out, and full keeps a carried item out.
        Decoration boulder = Rock("Boulder", new Vector3(3, 0, -4));
        boulder.decoType = DecoType.FODDER_SLOT;
        boulder.full = true;
        boulder.damage = 3;
        ParticleSystem dust = Build.Add<ParticleSystem>("Rock Dust");
        dust.loop = false;
        dust.duration = dust.startLifetime = 1;
        boulder.destructionFX = EngineLoop.Prefab(dust);
    }

    /// <summary>07_Waterfall (LevelOptions shares the moment of finding it): its pool's fish, mushrooms some days, the path back.</summary>
    public static void Waterfall()
    {
        World.Scene(LevelType.OUTDOOR_WILD, StepType.GRASS, new Vector3(0, 0, -6));
        HouseAndFarm.Model("Ground", new Vector3(0, -0.1f, 0));
        HouseAndFarm.Model("Waterfall", new Vector3(0, 4, 8));
        GameObject pool = HouseAndFarm.Solid("Waterfall Pool", new Vector3(0, 0, 5), new Vector3(6, 1, 2));
        pool.tag = Farming.WaterTag;
        pool.AddComponent<Water>().thingsHere = Catch(1, 3, 3);
        HouseAndFarm.Door("Farm Path", new Vector3(0, 0, -8), "01_PlayerFarm", "From Waterfall");
        HouseAndFarm.DropPoint("From Farm", new Vector3(0, 0, -6), 0);

        MushroomSpawner spawner = Build.Add<MushroomSpawner>("Mushroom Spawner");
        spawner.chancesOfMushroom = 0.5f;
        spawner.spawnPoints = new[] { Build.Obj("Mushroom Spot 1", null, 0, 0, -3).transform, Build.Obj("Mushroom Spot 2", null, 0, 0, -1).transform };
        GameObject mushroom = Object.Instantiate(Item(ItemIndex.MUSHROOM));
        mushroom.name = "Mushroom";
        // A spawned mushroom stays in its level across loads (hidden elsewhere) until it is picked up.
        Persistence persistence = mushroom.AddComponent<Persistence>();
        persistence.enabled = false;
        persistence.setPersistenceOnAwake = persistence.hideObject = true;
        spawner.mushroomPrefabs = new[] { EngineLoop.Prefab(mushroom) };
    }

    /// <summary>What the water gives, by weight: small, medium and large fish.</summary>
    static ThingsHere[] Catch(float small, float medium, float large)
    {
        return new[]
        {
            new ThingsHere { item = ItemIndex.SMALL_FISH, chance = small },
            new ThingsHere { item = ItemIndex.MEDIUM_FISH, chance = medium },
            new ThingsHere { item = ItemIndex.LARGE_FISH, chance = large }
        };
    }

    /// <summary>The item's model asset from this scene's Database (carried items are pickups there: Farming.Items).</summary>
    static GameObject Item(ItemIndex index)
    {
        return GameObject.Find("Database").GetComponent<Database>().items[(int)index].prefab;
    }

    /// <summary>An ore that a vein drops: a pickup with a body that the vein pushes out.</summary>
    static GameObject Ore(ItemIndex index)
    {
        GameObject ore = Item(index);
        if (!ore.GetComponent<Rigidbody>()) ore.AddComponent<Rigidbody>();
        return ore;
    }

    /// <summary>A tool lying on the ground, to be picked up.</summary>
    static void Lying(ItemIndex index, Vector3 at)
    {
        GameObject tool = HouseAndFarm.Solid(Item(index).name, at, new Vector3(0.6f, 0.6f, 0.6f));
        tool.GetComponent<BoxCollider>().center = new Vector3(0, 0.5f, 0);
        tool.tag = Tags.pickup;
        tool.AddComponent<PickupItem>().index = index;
    }

    /// <summary>A rock (a Decoration) with its two models: the rock and its vein.</summary>
    static Decoration Rock(string name, Vector3 at)
    {
        GameObject rock = HouseAndFarm.Solid(name, at, Vector3.one);
        rock.GetComponent<BoxCollider>().center = new Vector3(0, 0.5f, 0);
        rock.tag = Tags.deco;
        Decoration decoration = rock.AddComponent<Decoration>();
        decoration.oreVein = HouseAndFarm.Model(name + " Rock", at);
        decoration.oreVein.transform.SetParent(rock.transform, true);
        decoration.vein = HouseAndFarm.Model(name + " Vein", at);
        decoration.vein.transform.SetParent(rock.transform, true);
        return decoration;
    }

    /// <summary>
    /// The scooter: its controller (off until ridden) drives the model with the seat, spins the tires and raises dust by
    /// the ground's step type; its body meets the portals' triggers, whose Transportation takes the rider through.
    /// </summary>
    static void Scooter(Vector3 at)
    {
        GameObject go = HouseAndFarm.Solid("Scooter (transportation)", at, Vector3.one);
        go.tag = Tags.interactive;
        go.GetComponent<BoxCollider>().center = new Vector3(0, 0.6f, 0);
        go.AddComponent<Rigidbody>().isKinematic = true;
        go.AddComponent<AudioSource>();
        Transform model = Build.Obj("Scooter Model", go.transform).transform;
        model.gameObject.AddComponent<Animator>().AddState("Drive", 1);
        ScooterController scooter = go.AddComponent<ScooterController>();
        scooter.enabled = false;
        scooter.scooterTransform = model;
        scooter.frontTire = Build.Obj("Front Tire", model, 0, 0.2f, 0.5f).transform;
        scooter.rearTire = Build.Obj("Rear Tire", model, 0, 0.2f, -0.5f).transform;
        scooter.obstacleChecker = Build.Obj("Obstacle Checker", model, 0, 0.3f, 0.6f).transform;
        scooter.acceleration = 20;
        scooter.maxSpeed = 14;
        scooter.decceleration = 20;
        scooter.turnSpeed = 8;
        scooter.groundDistance = 0.35f;
        scooter.obstacleDistance = 1;
        scooter.groundLayer = 1;
        scooter.notGroundLayer = 1 << TransportLayer;
        scooter.scooterStartSound = Build.Clip("Scooter Start", 0.5f);
        scooter.scooterIdleSound = Build.Clip("Scooter Idle", 2);
        scooter.scooterAccelerateSound = Build.Clip("Scooter Accelerate", 2);
        scooter.accelerateLowPitch = 0.8f;
        scooter.accelerateHighPitch = 1.6f;
        scooter.gasSprite = new Sprite("Gas");
        scooter.getOutScooterSprite = new Sprite("Get Off");
        scooter.particleFXs = System.Array.ConvertAll(System.Enum.GetNames(typeof(StepType)), s =>
        {
            ParticleSystem fx = Build.Add<ParticleSystem>("Scooter Dust " + s, go.transform);
            fx.playOnAwake = false;
            return fx;
        });
        Transportation transportation = go.AddComponent<Transportation>();
        transportation.seat = Build.Obj("Seat", model, 0, 0.3f, -0.1f).transform;
        transportation.getOffPoint = Build.Obj("Get Off Point", model, 1.2f, -0.25f, 0).transform;
    }
}
