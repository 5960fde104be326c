using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Game data kept in the inspector: items, plants, furnitures, buildings, animals, clothing and
/// villagers. Kept as a single instance across scene loads; Awake hands it to the classes that
/// read it through their own static db field.
/// </summary>
[System.Serializable]
public class Database : MonoBehaviour
{
    [System.NonSerialized]
    public static Database db;

    /// <summary>
    /// Indexed by (int)ItemIndex.
    /// </summary>
    public List<ItemData> items = new List<ItemData>();
    /// <summary>
    /// Indexed by (int)SeedType.
    /// </summary>
    public List<PlantData> editablePlants = new List<PlantData>();
    /// <summary>
    /// Indexed by (int)FurnitureIndex.
    /// </summary>
    public List<FurnitureData> editableFurnitures = new List<FurnitureData>();
    /// <summary>
    /// Indexed by BuildingData.index.
    /// </summary>
    public List<BuildingData> editableBuildings = new List<BuildingData>();
    /// <summary>
    /// Indexed by (int)AnimalType.
    /// </summary>
    public List<AnimalData> editableAnimals = new List<AnimalData>();
    /// <summary>
    /// Clothing sold in stores, reached by place through GetClothing (a store's inspector entry
    /// gives that place as its index). An entry's dbIndex is its place here; its index is its
    /// place in the BodyPieceDb array of its type, the number the wardrobe keeps.
    /// </summary>
    public List<BuyableClothing> editableClothings = new List<BuyableClothing>();
    /// <summary>
    /// Indexed by Relationship.npcId.
    /// </summary>
    public List<NPCData> editableNPCs = new List<NPCData>();

    void Awake()
    {
        // The first instance survives scene loads; a copy that comes with a later scene is
        // destroyed.
        DontDestroyOnLoad(gameObject);
        if (!db)
        {
            db = this;
        }
        else if (db != this)
        {
            Destroy(gameObject);
            return;
        }

        Item.db = db;
        PlayerInventory.db = db;
        Soil.db = db;
        FurniturePlaced.db = db;
        FurnishSystem.db = db;
        Water.db = db;
    }

    public static BuyableClothing GetClothing(int index)
    {
        return db.editableClothings[index];
    }

    public static FurnitureData GetFurniture(int index)
    {
        return db.editableFurnitures[index];
    }

    public static AnimalData GetAnimal(int index)
    {
        return db.editableAnimals[index];
    }

    public static NPCData GetNPC(int index)
    {
        return db.editableNPCs[index];
    }
}
