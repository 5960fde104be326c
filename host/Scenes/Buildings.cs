// The host's buildings and furnishing: the furniture and building data with their placeholder
// prefabs, the furnish cursor (FurnishSystem) and its UI, the house's room (bounds, a placed piece, the Furnish
// button), the building lots on the farm, the carpenter's and the furniture store's stock in the town.
// A bought animal building's door on the farm leads to its scene's "From Farm"; the way back from the coop lands
// on the farm's "From Chicken Coop", from the barn on "From Barn".
using System.Collections.Generic;
using UnityEngine;

public static class Buildings
{
    /// <summary>The Database and the FurnishSystem that the scene being built made (the first ones are kept).</summary>
    static Database filled;
    static FurnishSystem built;

    /// <summary>
    /// The furniture, by FurnitureIndex; the buildings, by index: AnimalManager names the barn 5, its upgrade 6,
    /// the chicken coop 7, its upgrade 8 (the numbers before are buildings that no job touches).
    /// </summary>
    public static void Data(Database db)
    {
        filled = db;
        db.editableFurnitures.Add(new FurnitureData { name = "None" });
        Piece(db, "Bed", 400, 200, 2, 1);
        Piece(db, "Table", 200, 100, 1, 1);
        Piece(db, "Chair", 80, 40, 1, 1);
        Piece(db, "Sofa", 300, 150, 2, 1);
        Piece(db, "Lamp", 60, 30, 1, 1);
        for (int i = 0; i < 5; i++) db.editableBuildings.Add(new BuildingData { index = i, paintings = new Texture2D[0] });
        Building(db, "Barn", "Barn", 300, "07_Barn", 4, new Vector3(-12, 0, -2));
        Building(db, "Big Barn", "Barn", 600, "08_Barn2", 8, new Vector3(-12, 0, -2));
        Building(db, "Chicken Coop", "Chicken Coop", 150, "05_ChickenCoop", 5, new Vector3(-12, 0, -12));
        Building(db, "Big Chicken Coop", "Chicken Coop", 250, "06_ChickenCoop2", 10, new Vector3(-12, 0, -12));
    }

    /// <summary>A piece of furniture: its prefab is tagged Furniture, its trigger box is its footprint (x by z cells).</summary>
    static void Piece(Database db, string name, int buyPrice, int sellPrice, int x, int z)
    {
        GameObject prefab = new GameObject(name);
        prefab.tag = "Furniture";
        BoxCollider box = prefab.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.size = new Vector3(x, 1, z);
        box.center = new Vector3(0, 0.5f, 0);
        Furniture furniture = prefab.AddComponent<Furniture>();
        furniture.index = db.editableFurnitures.Count;
        furniture.scale = new Vector2(x, z);
        db.editableFurnitures.Add(new FurnitureData
        {
            name = name, buyPrice = buyPrice, sellPrice = sellPrice, sellable = true, icon = new Sprite(name), prefab = EngineLoop.Prefab(prefab)
        });
    }

    /// <summary>
    /// A farm building: level 2 of a family upgrades level 1 (the entry before it). Its prefab stands behind its
    /// door, which leads to the building's scene.
    /// </summary>
    static void Building(Database db, string name, string family, int price, string scene, int capacity, Vector3 door)
    {
        GameObject prefab = HouseAndFarm.Model(name, door + new Vector3(0, 0, -2)).gameObject;
        HouseAndFarm.Door(name + " Door", door, scene, "From Farm").transform.SetParent(prefab.transform, true);
        int index = db.editableBuildings.Count;
        bool upgrade = db.editableBuildings[index - 1].buildingFamily == family;
        db.editableBuildings.Add(new BuildingData
        {
            name = name, buildingFamily = family, levelOnFamily = upgrade ? 2 : 1, index = index, description = name,
            icon = new Sprite(name), prefab = EngineLoop.Prefab(prefab), isUpgrade = upgrade, upgradeToBuildingIndex = upgrade ? index - 1 : 0,
            price = price, buyPrice = price, buildingLevel = "01_PlayerFarm", buildingsLeadsToLevel = scene,
            buildingAnimalCapacity = capacity, paintings = new Texture2D[0]
        });
    }

    /// <summary>
    /// The furnish cursor, in every gameplay scene (the first is kept): FurnishSystem on a trigger box with a
    /// Rigidbody, so that it meets the pieces' triggers; its selection box; the room's first furniture.
    /// </summary>
    public static FurnishSystem FurnishCursor()
    {
        GameObject cursor = Build.Obj("Furnish System");
        cursor.tag = "FurnishSystem";
        BoxCollider box = cursor.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.size = new Vector3(0.5f, 1, 0.5f);
        Rigidbody body = cursor.AddComponent<Rigidbody>();
        body.isKinematic = true;
        body.useGravity = false;
        built = cursor.AddComponent<FurnishSystem>();
        built.selectionBox = Build.Inactive(Build.Obj("Selection Box", cursor.transform));
        built.selectionBoxGeo = Build.Add<MeshRenderer>("Selection Box Geo", built.selectionBox.transform).transform;
        built.emptySlotMaterial = new Material(Shader.Find("Diffuse")) { name = "Empty Slot" };
        built.obstructedSlotMaterial = new Material(Shader.Find("Diffuse")) { name = "Obstructed Slot" };
        built.furnitureButton = new GUIStyle();
        var table = new FurniturePlaced((int)FurnitureIndex.TABLE, new Vector3(-3, 0.01f, -3), Vector3.zero);
        table.levelPlaced = "01_PlayerHouse";
        built.furnituresOnScene = new List<FurniturePlaced> { table };
        return built;
    }

    /// <summary>The HUD's furnish mode part: its button back to play.</summary>
    public static GameObject FurnishUI(Transform hud)
    {
        GameObject furnishUI = Build.Inactive(Build.Obj("Furnish UI", hud));
        Build.Button("Done Furnishing", furnishUI.transform, () => UIController.single.SwitchToPlayingMode());
        return furnishUI;
    }

    public static void Farm()
    {
        HouseAndFarm.Model("Chicken Coop 1", new Vector3(-12, 0, -14));
        HouseAndFarm.Model("Barn 1", new Vector3(-12, 0, -4));
        HouseAndFarm.DropPoint("From Chicken Coop", new Vector3(-12, 0, -9), 0);
        HouseAndFarm.DropPoint("From Barn", new Vector3(-12, 0, 1), 0);
        HouseAndFarm.Model("House Extension Fences", new Vector3(-6, 0, 6));
    }

    /// <summary>
    /// The room: its floor bounds (tag FurnishBounds), the safe area's box (no furniture on it; shown while
    /// furnishing), the placed furniture of this scene's FurnishSystem, and the HUD's Furnish button.
    /// </summary>
    public static void House()
    {
        GameObject safeArea = GameObject.Find("SafeArea");
        BoxCollider area = safeArea.AddComponent<BoxCollider>();
        area.isTrigger = true;
        area.size = new Vector3(2, 0.1f, 2);
        safeArea.AddComponent<MeshRenderer>().enabled = false;
        GameObject room = Build.Obj("Room Bounds");
        room.tag = "FurnishBounds";
        room.AddComponent<FurnishingBounds>().cursorLimits = new Bounds(Vector3.zero, new Vector3(10, 4, 10));
        for (int i = 0; i < built.furnituresOnScene.Count; i++)
        {
            FurniturePlaced placed = built.furnituresOnScene[i];
            GameObject piece = Object.Instantiate(filled.editableFurnitures[placed.index].prefab);
            piece.transform.position = placed.pos;
            piece.transform.eulerAngles = placed.euler;
            built.furnituresOnScene[i] = new FurniturePlaced(piece);
        }
        Build.Button("Furnish", Build.Obj("House HUD").transform, () =>
        {
            FurnishSystem.single.SetGUI();
            GameController.single.SetGameMode(GameMode.FURNISH);
        });
    }

    /// <summary>The carpenter sells the animal buildings and their upgrades; the furniture store every piece.</summary>
    public static void Town()
    {
        Store carpenter = Counter("Carpenter", StoreType.BUILDING, new Vector3(8, 0, -6));
        foreach (int i in new[] { 7, 8, 5, 6 }) carpenter.buildingsToSell.Add(new BuildingObject(filled.editableBuildings[i]));
        Store furniture = Counter("Furniture Store", StoreType.FURNITURE, new Vector3(-8, 0, -2));
        for (int i = 1; i < filled.editableFurnitures.Count; i++) furniture.furnituresToSell.Add(new FurnitureObject(i, 1));
    }

    /// <summary>A shop counter: a solid box tagged Store that the player faces to shop.</summary>
    public static Store Counter(string name, StoreType type, Vector3 at)
    {
        GameObject counter = Build.Obj(name, null, at.x, at.y, at.z);
        counter.tag = Tags.store;
        BoxCollider box = counter.AddComponent<BoxCollider>();
        box.size = new Vector3(1, 2, 2);
        box.center = new Vector3(0, 1, 0);
        Store store = counter.AddComponent<Store>();
        store.storeName = name;
        store.storeType = type;
        return store;
    }
}
