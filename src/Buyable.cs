/*
 * Describes what the player can buy and own, and the fixed shop data behind each item. Owned
 * entries (furniture, buildings, clothing) keep an integer position and look up their name,
 * prices, prefab or data in the Database each time they are asked, so that position must stay
 * within the Database's editable lists. The data classes hold those fixed details and share
 * BuyableData's tossable and sellable flags. A BuildingObject can also replace its family's scene
 * object with its own prefab when the loaded level matches its data.
 */
using UnityEngine;

[System.Serializable]
public class Buyable
{
}

[System.Serializable]
public class FurnitureObject : Buyable
{
        /// <summary>
        /// Stored as the enum, but every lookup below casts it back to an int and uses it as a
        /// position in the Database furniture list.
        /// </summary>
        public FurnitureIndex index;
        public int count; 
        public string name; 
        /// <summary>
        /// Takes the index as an int and casts it to FurnitureIndex; the cast does not check that
        /// the value is a defined enum member.
        /// </summary>
        public FurnitureObject(int _index, int _count)
        {
                index = (FurnitureIndex)_index;
                count = _count;
        }
        
        /// <summary>
        /// Resolves through Database.GetFurniture, whereas the methods below index
        /// Database.db.editableFurnitures directly.
        /// </summary>
        public virtual FurnitureData Data { get { return Database.GetFurniture((int)index); } }

        /// <summary>
        /// Copies the database name into the name field on every call, so that field only holds the
        /// current name after Name has run at least once.
        /// </summary>
        public virtual string Name()
    {
        name = Database.db.editableFurnitures[((int)index)].Name();
        return name;
    }

    public virtual GameObject Prefab()
        { 
                return Database.db.editableFurnitures[((int)index)].prefab;
        }

        public virtual void Add()
        {
                count++;
        }

        public virtual int BuyPrice()
        {
                return Database.db.editableFurnitures[((int)index)].buyPrice;
        }

        public virtual int SellPrice()
        {
                return Database.db.editableFurnitures[((int)index)].sellPrice;
        }
}
[System.Serializable]
public class BuildingObject : Buyable
{
        /// <summary>
        /// Position in Database.db.editableBuildings; Data, Name and BuyPrice all resolve through
        /// it, so an upgrade that replaces it changes all three.
        /// </summary>
        public int index;
        /// <summary>
        /// Position in the current data's paintings array; a value at or past the array length
        /// leaves the prefab's own texture in place.
        /// </summary>
        public int painting;
        public GameObject instance;

        /// <summary>
        /// Copies only the index; painting starts at 0 and instance stays null until
        /// InstantiateThis creates it.
        /// </summary>
        public BuildingObject(BuildingData _data)
        {
            index = _data.index;
        }

        public virtual BuildingData Data { get { return Database.db.editableBuildings[index]; } }

        public virtual string Name { get { return Data.name; } }

        /// <summary>
        /// Reports BuildingData.price, not BuildingData.buyPrice.
        /// </summary>
        public virtual int BuyPrice { get { return Data.price; } }

        /// <summary>
        /// Applies an upgrade only when the given data names this building as its source: with
        /// index 3 and data whose upgradeToBuildingIndex is 3 and index is 5, index becomes 5; any
        /// other data leaves it unchanged.
        /// </summary>
        public virtual void UpgradeBuilding(BuildingData _data)
        {
                if (_data.upgradeToBuildingIndex == index)
                        index = _data.index;
        }

        /// <summary>
        /// Removes the family's existing scene object first, then builds this building's prefab
        /// only when the loaded level is the data's buildingLevel; in any other level the call only
        /// removes.
        /// </summary>
        public virtual void InstantiateThis()
        {
                Object.Destroy(FindBuildingFamily());

                if (Application.loadedLevelName == Data.buildingLevel)
                {   
                        Debug.Log("instantiating " + Name);
                        if (Data.prefab)
                                instance = Object.Instantiate(Data.prefab);

                        // Applies a painting only when it is a valid position: with two paintings,
                        // values 0 and 1 swap the material's main texture and 2 keeps the prefab
                        // texture.
                        if (Data.paintings.Length > painting)
                                instance.GetComponent<Renderer>().material.mainTexture = Data.paintings[painting];
                }
        }

        /// <summary>
        /// Returns null for an empty family name without searching; otherwise searches the scene
        /// for the family name followed by a space and 1, since level is fixed at 1.
        /// </summary>
        public virtual GameObject FindBuildingFamily()
        {
                if (Data.buildingFamily == string.Empty) { return null; }
                int level = 1;
                return GameObject.Find(Data.buildingFamily + " " + level);
        }
}
[System.Serializable]
public class BuyableClothing : Buyable
{
        public string name;
        public string description;
        public int index;
        /// <summary>
        /// Key that Data passes to Database.GetClothing, separate from index.
        /// </summary>
        public int dbIndex;
        public PieceType type;
        public bool compatibleWithHat;
        public bool compatibleWithHair;
        public Gender gender;

        public GameObject model;

        public int price;
        public Sprite icon;

        public Texture2D baseTexture;
        public Texture2D alphaTexture;

        /// <summary>
        /// Uses the model's object name as the description; name, prices and indices keep their
        /// default values.
        /// </summary>
        public BuyableClothing(GameObject modelGameObject, PieceType pieceType)
        {
                model = modelGameObject;
                description = modelGameObject.name;
                type = pieceType;
        }

        public virtual BuyableClothing Data { get { return Database.GetClothing(dbIndex); } }
        
}
[System.Serializable]
public class AnimalData : BuyableData
{
        public string name;
        public AnimalType type;
        public Sprite icon;
        public int sellPrice;
        public int buyPrice;
}
[System.Serializable]
public class FurnitureData : BuyableData
{
        public string name;
        public int buyPrice;
        public int sellPrice;
        public GameObject prefab;
        public Sprite icon;

        public virtual string Name() { return name; }         
}

[System.Serializable]
public class BuildingData : BuyableData
{
        public string name;
        public string buildingFamily;
        public int levelOnFamily;
        public int index;
        public string description;
        public bool needFarmExtension;
        public Sprite icon;
        public GameObject prefab;
        public bool isUpgrade;
        /// <summary>
        /// Compared by BuildingObject.UpgradeBuilding with the owned building's current index to
        /// decide whether this data upgrades it.
        /// </summary>
        public int upgradeToBuildingIndex;

        /// <summary>
        /// The value BuildingObject.BuyPrice reports.
        /// </summary>
        public int price;

        public string buildingLevel; //the level where this building will be built
        public string buildingsLeadsToLevel;

        public int buildingAnimalCapacity;

        public int buyPrice;
        public int sellPrice;

        /// <summary>
        /// Textures chosen by BuildingObject.painting.
        /// </summary>
        public Texture2D[] paintings;
}

[System.Serializable]
public class ClothingData : BuyableData
{
        public string name;
        public int index;
        public PieceType type;
        
        [Multiline(5)]
        public string description;
        public int price;
        public Sprite icon;

        public int buyPrice;
        public int sellPrice;
}

[System.Serializable]
public class BuyableData 
{
        /// <summary>
        /// Shared by every data class here.
        /// </summary>
        public bool tossable;
        public bool sellable;
}
