// The host's game data: what the Database's inspector holds (items, plants; the other lists are filled with their scenes).
using UnityEngine;

public static class Data
{
    public static void Fill(Database db)
    {
        Items(db);
        Plants(db);
        Farming.Items(db);
        Buildings.Data(db);
        Villagers.Data(db);
        Animals.Data(db);
    }

    /// <summary>One ItemData per ItemIndex value, in its order (the index is the place in the list).</summary>
    static void Items(Database db)
    {
        Item(db, "None", ItemType.NONE, 0, 0);
        Item(db, "Hoe", ItemType.TOOL, 0, 0, 2);
        ItemData wateringCan = Item(db, "Watering Can", ItemType.TOOL, 0, 0, 1);
        wateringCan.useCharge = true;
        wateringCan.infinite = false;
        Item(db, "Sickle", ItemType.TOOL, 0, 0, 1);
        Item(db, "Hammer", ItemType.TOOL, 0, 0, 2);
        Item(db, "Pickaxe", ItemType.TOOL, 0, 0, 3);
        Item(db, "Fishing Rod", ItemType.TOOL, 0, 0, 2);
        Item(db, "Turnip Seeds", ItemType.SEED, 20, 0, 0.5f).seedType = SeedType.TURNIP;
        Item(db, "Tomato Seeds", ItemType.SEED, 30, 0, 0.5f).seedType = SeedType.TOMATO;
        Item(db, "Pumpkin Seeds", ItemType.SEED, 40, 0, 0.5f).seedType = SeedType.PUMPKIN;
        Item(db, "Turnip", ItemType.CROP, 0, 60, 0, 5);
        Item(db, "Tomato", ItemType.CROP, 0, 60, 0, 5);
        Item(db, "Pumpkin", ItemType.CROP, 0, 250, 0, 10);
        Item(db, "Small Egg", ItemType.ANIMAL_PRODUCT, 0, 50);
        Item(db, "Medium Egg", ItemType.ANIMAL_PRODUCT, 0, 60);
        Item(db, "Large Egg", ItemType.ANIMAL_PRODUCT, 0, 80);
        Item(db, "Milk", ItemType.ANIMAL_PRODUCT, 0, 100, 0, 10).drinkAnimation = true;
        Item(db, "Wool", ItemType.ANIMAL_PRODUCT, 0, 100);
        Item(db, "Chicken Feed", ItemType.FEED, 10, 0);
        Item(db, "Fodder", ItemType.FEED, 20, 0);
        Item(db, "Copper Ore", ItemType.MATERIAL, 0, 15);
        Item(db, "Bronze Ore", ItemType.MATERIAL, 0, 25);
        Item(db, "Silver Ore", ItemType.MATERIAL, 0, 50);
        Item(db, "Gold Ore", ItemType.MATERIAL, 0, 100);
        Item(db, "Diamond", ItemType.MATERIAL, 0, 500);
        Item(db, "Small Fish", ItemType.FISH, 0, 30);
        Item(db, "Medium Fish", ItemType.FISH, 0, 60);
        Item(db, "Large Fish", ItemType.FISH, 0, 120);
        Item(db, "Mushroom", ItemType.FOOD, 0, 40, 0, 10);
        Item(db, "Bread", ItemType.FOOD, 50, 25, 0, 30);
    }

    /// <summary>
    /// An item as its kind makes it: tools are kept and never used up; seeds, crops, products, feed, ores, fish
    /// and food stack, can be dropped and are used up; what has a sell price can be sold; what gives stamina is
    /// eaten.
    /// </summary>
    public static ItemData Item(Database db, string name, ItemType type, int buyPrice, int sellPrice, float stamina = 0, int eatStamina = 0)
    {
        bool goods = type != ItemType.NONE && type != ItemType.TOOL;
        var item = new ItemData
        {
            name = name,
            index = (ItemIndex)db.items.Count,
            itemType = type,
            usable = type != ItemType.NONE,
            tossable = goods,
            destroyWhenToss = goods,
            stackable = goods,
            sellable = sellPrice > 0,
            sellPrice = sellPrice,
            buyPrice = buyPrice,
            unique = type == ItemType.TOOL,
            infinite = type == ItemType.TOOL,
            stamina = stamina,
            eatable = eatStamina > 0,
            eatEffect = eatStamina > 0 ? EatEffect.STAMINA : EatEffect.NONE,
            eatEffectValue = eatStamina,
            icon = new Sprite(name),
            prefab = type == ItemType.NONE ? null : Prefab(name)
        };
        db.items.Add(item);
        return item;
    }

    /// <summary>A placeholder model asset: the code instantiates it (an item in the hand, a plant, a footprint).</summary>
    public static GameObject Prefab(string name)
    {
        return EngineLoop.Prefab(new GameObject(name));
    }

    /// <summary>One PlantData per SeedType value: stage models, the days each stage lasts and the crop; tomatoes regrow.</summary>
    static void Plants(Database db)
    {
        db.editablePlants.Add(new PlantData { name = "None", stagePlants = new GameObject[0], stageDays = new int[0] });
        Plant(db, "Turnip", Season.SPRING, ItemIndex.TURNIP, false, 1, 2, 3);
        Plant(db, "Tomato", Season.SUMMER, ItemIndex.TOMATO, true, 1, 3, 5);
        Plant(db, "Pumpkin", Season.AUTUMN, ItemIndex.PUMPKIN, false, 2, 4, 6);
    }

    static void Plant(Database db, string name, Season season, ItemIndex crop, bool regrows, params int[] stageDays)
    {
        db.editablePlants.Add(new PlantData
        {
            name = name,
            type = (SeedType)db.editablePlants.Count,
            season = season,
            cropItem = crop,
            regrows = regrows,
            stageDays = stageDays,
            stagePlants = new[] { Prefab(name + " Sprout"), Prefab(name + " Young"), Prefab(name + " Ripe") }
        });
    }
}
