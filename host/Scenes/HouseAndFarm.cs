// The host's 01_PlayerHouse and 01_PlayerFarm: the doors between them and what follows the time, the weather and the season.
using UnityEngine;

public static class HouseAndFarm
{
    /// <summary>
    /// Doors pair with drop points by name: "Front Door" lands at the farm's "From House" point,
    /// and the farm's "House Door" lands at this scene's "From Farm" point, so a name changed on
    /// one side must change on the other.
    /// </summary>
    public static void House()
    {
        World.Scene(LevelType.INDOOR, StepType.WOOD, Vector3.zero);
        Door("Front Door", new Vector3(0, 0, 6), "01_PlayerFarm", "From House");
        DropPoint("From Farm", new Vector3(0, 0, 4), 180);
        // The back door leads to the farm's "Back Yard" point. The returned Portal is kept so its
        // opening can be set to go by label, with link 1, and so it can carry the message shown
        // while it stays locked.
        Portal back = Door("Back Door", new Vector3(6, 0, 0), "01_PlayerFarm", "Back Yard");
        back.openOptions = OpenOptions.ByLabel;
        back.portalLinkedToLabel = 1;
        back.lockedMessage = "The back door is locked. Its key must be somewhere in the house.";

        // The hands are empty child objects of the clock, given to ClockScript as the transforms
        // it turns.
        ClockScript clock = Build.Add<ClockScript>("Wall Clock");
        clock.transform.position = new Vector3(-3, 2, 6);
        clock.hourHand = Build.Obj("Hour Hand", clock.transform).transform;
        clock.minuteHand = Build.Obj("Minute Hand", clock.transform).transform;
        // Shown from minute 360 to 1080 of the day, which is 6:00 to 18:00. Model gives each
        // renderer its own material, so the pale yellow at 0.6 alpha set here tints only this
        // beam.
        ObjectControllerByTime sunbeam = ByTime(Model("Window Sunbeam", new Vector3(-3, 1, 5)), 360, 1080);
        sunbeam.rendererToControl.sharedMaterial.SetColor("_Color", new Color(1, 1, 0.8f, 0.6f));
        Shops.House();
        Buildings.House();
    }

    public static void Farm()
    {
        World.Scene(LevelType.OUTDOOR, StepType.GRASS, new Vector3(0, 0, -4));
        // Lands at the house's "From Farm" point. The two drop points below receive the house's
        // front door ("From House") and back door ("Back Yard").
        Door("House Door", Vector3.zero, "01_PlayerHouse", "From Farm");
        DropPoint("From House", new Vector3(0, 0, -3), 180);
        DropPoint("Back Yard", new Vector3(8, 0, 2), 90);
        Build.Add<Light>("Sun").shadows = LightShadows.Soft;
        Model("Ground", new Vector3(0, -0.1f, 0)).sharedMaterial = World.Grass.material;
        // The two props are told apart only by their tags, OnlyWinter and NotWinter, so any season
        // logic must find them by tag and not by name.
        Model("Snowman", new Vector3(4, 0, -6)).tag = "OnlyWinter";
        Model("Flower Bed", new Vector3(-3, 0, -2)).tag = "NotWinter";

        GameObject lamp = Build.Obj("Street Lamp", null, -4, 0, -6);
        ObjectControllerByTime light = Build.Add<ObjectControllerByTime>("Lamp Light", lamp.transform);
        light.lightToControl = light.gameObject.AddComponent<Light>();
        // The span starts at 1080 (18:00) and ends at 360 (6:00), so it runs across midnight. The
        // glow below is given the same span so that light and glow change together.
        light.keepActiveAt = new ActiveTime { from = 1080, to = 360 };
        light.alwaysCheck = true;
        Renderer glow = Model("Lamp Glow", new Vector3(-4, 3, -6));
        glow.sharedMaterial.SetColor("_Color", new Color(1, 0.9f, 0.6f, 1));
        ByTime(glow, 1080, 360);
        BillboardLight glowLight = glow.gameObject.AddComponent<BillboardLight>();
        glowLight.faceCamera = glowLight.varyScale = true;
        glowLight.scaleSpeed = glowLight.defaultScale = 1;
        // The scale goes 0.9, 1.1, 0.9 over the curve's 0 to 1, and the equal ends let the pulse
        // repeat without a jump.
        glowLight.scaleCurve = new AnimationCurve(new Keyframe(0, 0.9f), new Keyframe(0.5f, 1.1f), new Keyframe(1, 0.9f));
        Model("Mailbox Sign", new Vector3(3, 1, -3)).gameObject.AddComponent<LookToCamera>();
        Billboard butterfly = Model("Butterfly", new Vector3(-2, 1, -5)).gameObject.AddComponent<Billboard>();
        butterfly.faceCamera = butterfly.jump = true;
        butterfly.jumpSpeed = 1;
        butterfly.jumpAmount = 0.5f;
        butterfly.jumpOffset = 1;

        SeedsOfTheSeason seeds = Build.Add<SeedsOfTheSeason>("Seed Bags");
        seeds.transform.position = new Vector3(2, 0, 1);
        // The three arrays are parallel: bag i, at x = 2 + i * 0.5 (so 2, 2.5 and 3), pairs with
        // summer material i and autumn material i.
        seeds.bagOfSeeds = new MeshRenderer[3];
        seeds.summerMaterials = new Material[3];
        seeds.autumnMaterials = new Material[3];
        for (int i = 0; i < 3; i++)
        {
            seeds.bagOfSeeds[i] = (MeshRenderer)Model("Seed Bag " + (i + 1), new Vector3(2 + i * 0.5f, 0, 1));
            seeds.summerMaterials[i] = new Material(Shader.Find("Diffuse")) { name = "Summer Seeds " + (i + 1) };
            seeds.autumnMaterials[i] = new Material(Shader.Find("Diffuse")) { name = "Autumn Seeds " + (i + 1) };
        }

        ZoomView zoom = Trigger("Porch Zoom", new Vector3(-6, 0, -3), new Vector3(3, 3, 3)).AddComponent<ZoomView>();
        zoom.newCameraOffset = new Vector3(0, 4, -5);
        // Inside this box the footstep type becomes SAND instead of the scene's GRASS.
        Trigger("Beach Sand", new Vector3(10, 0, -10), new Vector3(6, 3, 6)).AddComponent<StepTypeSwitcher>().targetStepType = StepType.SAND;
        Door("Town Gate", new Vector3(0, 0, -20), "03_Town", "From Farm");
        DropPoint("From Town", new Vector3(0, 0, -18), 0);
        // Mine.Farm looks up the "Pond" object by name, so whatever creates it has to have run
        // before that call.
        Farming.Farm();
        Animals.Farm();
        Buildings.Farm();
        Mine.Farm();
    }

    /// <summary>A door: walking into its trigger enters it (Portal.touchPortal); its leaf plays the opening.</summary>
    public static Portal Door(string name, Vector3 at, string levelName, string dropPointName)
    {
        // The trigger box is 2 wide, 3 high and 1 deep, and with touchPortal set, walking into it
        // is enough to enter.
        GameObject door = Trigger(name, at, new Vector3(2, 3, 1));
        door.tag = "Portal";
        Portal portal = door.AddComponent<Portal>();
        portal.touchPortal = true;
        portal.levelName = levelName;
        portal.dropPointName = dropPointName;
        portal.portalEnterSound = Build.Clip("Door Open");
        portal.portalCloseSound = Build.Clip("Door Close");
        Animation leaf = Build.Add<Animation>("Door Leaf", door.transform);
        // The one-second open_door clip is only added and not played on load. The Portal gets the
        // leaf's transform to animate.
        leaf.playAutomatically = false;
        leaf.AddClip(new AnimationClip("open_door", 1f), "open_door");
        portal.doorTransform = leaf.transform;
        return portal;
    }

    public static GameObject DropPoint(string name, Vector3 at, float facing)
    {
        GameObject point = Build.Obj(name, null, at.x, at.y, at.z);
        // Facing is a yaw in degrees: 0 looks along +Z and 180 along -Z.
        point.transform.rotation = Quaternion.Euler(0, facing, 0);
        return point;
    }

    public static GameObject Trigger(string name, Vector3 at, Vector3 size)
    {
        GameObject go = Build.Obj(name, null, at.x, at.y, at.z);
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.size = size;
        return go;
    }

    /// <summary>A solid box that characters stand on and rays hit.</summary>
    public static GameObject Solid(string name, Vector3 at, Vector3 size)
    {
        GameObject go = Build.Obj(name, null, at.x, at.y, at.z);
        // This is the same box as in Trigger but not a trigger, so it blocks movement and takes
        // hits.
        go.AddComponent<BoxCollider>().size = size;
        return go;
    }

    /// <summary>A placeholder model: a renderer with its own material.</summary>
    public static Renderer Model(string name, Vector3 at)
    {
        MeshRenderer renderer = Build.Add<MeshRenderer>(name);
        renderer.transform.position = at;
        // Each model gets a fresh Diffuse material named after it, so later color changes stay on
        // this model only.
        renderer.sharedMaterial = new Material(Shader.Find("Diffuse")) { name = name };
        return renderer;
    }

    /// <summary>Shows the renderer between the two times of day (minutes), fading it in and out.</summary>
    static ObjectControllerByTime ByTime(Renderer renderer, float from, float to)
    {
        ObjectControllerByTime control = renderer.gameObject.AddComponent<ObjectControllerByTime>();
        control.rendererToControl = renderer;
        control.keepActiveAt = new ActiveTime { from = from, to = to };
        return control;
    }
}
