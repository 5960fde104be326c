/*
 * Saves and restores the game as one binary file. PlayerData gathers state from the scene's
 * singleton managers in GetVars and writes it back in SetVars, while small wrapper classes turn
 * vectors, colours, wardrobes and placed furniture into plain fields. GameData is a persistent
 * singleton: SaveGame snapshots and writes the file, and LoadGame reads it through SaveDataBinder,
 * which rejects types outside an allowed set, and then sets loadGame. The next level that contains
 * a Level Options object applies the data and fades in once both the data and the environment
 * report they are ready.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

[System.Serializable]
public class PlayerData
{
        public string playerName;
        public bool playerGender;
        public int playerLevel;
        public int playerMoney;
        /// <summary>
        /// Lists and arrays in this class are taken by reference in GetVars, so until serialization
        /// they are the managers' live collections.
        /// </summary>
        public List<Item> playerInventory;

        public string currentLevelLoaded;

        public SerializableVector3 playerPosition;
        public SerializableVector3 playerEuler;

        public SerializableWardrobe wardrobe;

        public int totalDays;
        public int curYear;
        public WeatherCondition weatherCondition;
        public bool isWet;

        public List<SaveableSoil> soils;

        public List<FurnitureObject> furnitureInventory;
        public List<SaveableFurniturePlaced> furnishmentLayout;
        public List<SaveableStorage> storages;

        public List<SoldCrop> soldCrops;

        public List<SeasonFinance> seasonFinances;

        public bool[] achievementsDone;

        public List<Relationship> relationships;

        public List<Animal> chickens;
        public List<Animal> cows;
        public List<Animal> sheeps;
        public Animal horse;
        public Animal dog;
        public Animal cat;
        public List<bool> chickenCoopFeedSlots;
        public List<bool> barnFodderSlots;
        public bool stableFodderSlot;

        public Label[] labels;

        /// <summary>
        /// False while SetVars runs and true once it finishes; WaitAndSetLoadToFalse polls it.
        /// </summary>
        public bool isSet;


        /// <summary>
        /// Fills every field except isSet from the singletons, which must all exist in the current
        /// scene. Lists and arrays are assigned rather than copied, while position, rotation and
        /// wardrobe become serializable copies.
        /// </summary>
        public virtual void GetVars()
        {
                playerName = CharacterCustomization.single.playerName;
                playerGender = CharacterCustomization.single.playerGender;
                playerLevel = PlayerAction.single.playerLevel;
                playerMoney = PlayerInventory.single.money;
                playerInventory = PlayerInventory.single.items;
                wardrobe = new SerializableWardrobe(CharacterCustomization.single.wardrobe);

                currentLevelLoaded = Application.loadedLevelName;
                playerPosition = new SerializableVector3(PlayerController.single.transform.position);
                playerEuler = new SerializableVector3(PlayerController.single.transform.eulerAngles);


                totalDays = EnvironmentController.single.totalDays;
                curYear = EnvironmentController.single.curYear;
                weatherCondition = EnvironmentController.single.weatherCondition;
                isWet = EnvironmentController.single.isWet;
                soils = EnvironmentController.single.GetSoilsForSave();

                furnitureInventory = FurnishSystem.single.furnitureInventory;
                furnishmentLayout = FurnishSystem.single.GetFurnishmentLayoutForSave();
                storages = StorageManager.single.storages;

                soldCrops = PlayerInventory.single.soldCrops;
                seasonFinances = PlayerInventory.single.seasonFinances;

                achievementsDone = AchievementSystem.single.achievementsDone;

                relationships = RelationshipManager.single.relationships;

                chickens = AnimalManager.single.chickens;
                cows = AnimalManager.single.cows;
                sheeps = AnimalManager.single.sheeps;
                horse = AnimalManager.single.horse;
                dog = AnimalManager.single.dog;
                cat = AnimalManager.single.cat;
                chickenCoopFeedSlots = AnimalManager.single.chickenCoopFeedSlots;
                barnFodderSlots = AnimalManager.single.barnFodderSlots;
                stableFodderSlot = AnimalManager.single.stableFodderSlot;


                labels = LabelManager.main.labels;


        }

        public virtual void SetVars()
        {
                // Together with the assignment at the end, this makes isSet true only after every
                // assignment in between has run.
                isSet = false;

                CharacterCustomization.single.playerName = playerName;
                CharacterCustomization.single.playerGender = playerGender;
                // Builds a fresh Wardrobe from the saved copy.
                CharacterCustomization.single.wardrobe = wardrobe.GetWardrobe();
                PlayerAction.single.playerLevel = playerLevel;
                PlayerInventory.single.money = playerMoney;
                PlayerInventory.single.items = playerInventory;

                PlayerController.single.transform.position = playerPosition.GetVector3();
                PlayerController.single.transform.eulerAngles = playerEuler.GetVector3();

                PlayerController.single.moveToDropPoint = false;

                EnvironmentController.single.totalDays = totalDays;
                EnvironmentController.single.curYear = curYear;
                EnvironmentController.single.weatherCondition = weatherCondition;
                EnvironmentController.single.isWet = isWet;
                // The saved soil list is handed over as an array.
                EnvironmentController.single.SetSoilsFromSaveData(soils.ToArray());

                FurnishSystem.single.furnitureInventory = furnitureInventory;
                FurnishSystem.single.SetFurnishmentLayoutFromSave(furnishmentLayout);
                StorageManager.single.storages = storages;

                PlayerInventory.single.soldCrops = soldCrops;
                PlayerInventory.single.seasonFinances = seasonFinances;

                AchievementSystem.single.achievementsDone = achievementsDone;

                RelationshipManager.single.relationships = relationships;

                AnimalManager.single.chickens = chickens;
                AnimalManager.single.cows = cows;
                AnimalManager.single.sheeps = sheeps;
                AnimalManager.single.horse = horse;
                AnimalManager.single.dog = dog;
                AnimalManager.single.cat = cat;
                AnimalManager.single.chickenCoopFeedSlots = chickenCoopFeedSlots;
                AnimalManager.single.barnFodderSlots = barnFodderSlots;
                AnimalManager.single.stableFodderSlot = stableFodderSlot;


                LabelManager.main.labels = labels;


                isSet = true;
        }

}

[System.Serializable]
public class SerializableVector3
{
        public float x, y, z;

        /// <summary>
        /// Holds the three components as plain floats so the vector can go into the binary save
        /// file; GetVector3 rebuilds a Vector3 from them.
        /// </summary>
        public SerializableVector3(Vector3 vector3)
        {
                x = vector3.x;
                y = vector3.y;
                z = vector3.z;
        }

        public virtual Vector3 GetVector3()
        {
                return (new Vector3(x, y, z));
        }
}

[System.Serializable]
public class SerializableColor
{
        public float r, g, b, a;

        /// <summary>
        /// Same approach as SerializableVector3, applied to the four colour channels.
        /// </summary>
        public SerializableColor(Color color)
        {
                r = color.r;
                g = color.g;
                b = color.b;
                a = color.a;
        }

        public virtual Color GetColor()
        {
                return (new Color(r, g, b, a));
        }
}

[System.Serializable]
public class SerializableWardrobe
{
        public SerializableColor skinColor;
        public int hair, eyes;
        public SerializableColor hairColor, eyesColor;

        public int hat, upperBody, lowerBody, shoes;
        public SerializableColor hatColor, upperBodyColor, lowerBodyColor, shoesColor;

        public List<int> hats, upperBodies, lowerBodies, shoesList;

        public Gender playerGender;

        /// <summary>
        /// Colours become SerializableColor copies and indices are copied, but the four owned-piece
        /// lists are shared with the source wardrobe.
        /// </summary>
        public SerializableWardrobe(Wardrobe wardrobe)
        {
                skinColor = new SerializableColor(wardrobe.skinColor);
                hair = wardrobe.hair;
                hairColor = new SerializableColor(wardrobe.hairColor);
                eyes = wardrobe.eyes;
                eyesColor = new SerializableColor(wardrobe.eyesColor);
                hat = wardrobe.hat;
                hatColor = new SerializableColor(wardrobe.hatColor);
                upperBody = wardrobe.upperBody;
                upperBodyColor = new SerializableColor(wardrobe.upperBodyColor);
                lowerBody = wardrobe.lowerBody;
                lowerBodyColor = new SerializableColor(wardrobe.lowerBodyColor);
                shoes = wardrobe.shoes;
                shoesColor = new SerializableColor(wardrobe.shoesColor);
                hats = wardrobe.hats;
                upperBodies = wardrobe.upperBodies;
                lowerBodies = wardrobe.lowerBodies;
                shoesList = wardrobe.shoesList;
                playerGender = wardrobe.playerGender;
        }

        /// <summary>
        /// Returns a new Wardrobe on each call, yet hands over the same list objects this wrapper
        /// holds.
        /// </summary>
        public virtual Wardrobe GetWardrobe()
        {
                Wardrobe wardrobe = new Wardrobe();

                wardrobe.skinColor = skinColor.GetColor();
                wardrobe.hair = hair;
                wardrobe.hairColor = hairColor.GetColor();
                wardrobe.eyes = eyes;
                wardrobe.eyesColor = eyesColor.GetColor();
                wardrobe.hat = hat;
                wardrobe.hatColor = hatColor.GetColor();
                wardrobe.upperBody = upperBody;
                wardrobe.upperBodyColor = upperBodyColor.GetColor();
                wardrobe.lowerBody = lowerBody;
                wardrobe.lowerBodyColor = lowerBodyColor.GetColor();
                wardrobe.shoes = shoes;
                wardrobe.shoesColor = shoesColor.GetColor();
                wardrobe.hats = hats;
                wardrobe.upperBodies = upperBodies;
                wardrobe.lowerBodies = lowerBodies;
                wardrobe.shoesList = shoesList;
                wardrobe.playerGender = playerGender;

                return (wardrobe);
        }
}

[System.Serializable]
public class SaveableFurniturePlaced
{
        public int furnitureOnSceneIndex;
        public int index;

        public SerializableVector3 pos;
        public SerializableVector3 euler;

        public string levelPlaced;

    /// <summary>
    /// Captures position and rotation as SerializableVector3 values alongside the placement's
    /// indices and level name.
    /// </summary>
    public SaveableFurniturePlaced(FurniturePlaced furniturePlaced)
        {
                furnitureOnSceneIndex = furniturePlaced.furnitureOnSceneIndex;
                index = furniturePlaced.index;
                pos = new SerializableVector3(furniturePlaced.pos);
                euler = new SerializableVector3(furniturePlaced.euler);
                levelPlaced = furniturePlaced.levelPlaced;
        }
}

[System.Serializable]
public class GameData : MonoBehaviour
{
        /// <summary>
        /// Static, so the first GameData keeps the role across scene loads.
        /// </summary>
        [System.NonSerialized]
        public static GameData instance;
        /// <summary>
        /// Static and shared by every GameData; LoadGame replaces it with the deserialized object.
        /// </summary>
        [System.NonSerialized]
        public static PlayerData playerData;

        /// <summary>
        /// Set by LoadGame and cleared by WaitAndSetLoadToFalse once the loaded data is in place.
        /// </summary>
        public bool loadGame;

        /// <summary>
        /// Marks the object persistent before the singleton check; a second GameData destroys
        /// itself, and playerData is created only if no earlier instance made one.
        /// </summary>
        void Awake()
        {
                DontDestroyOnLoad(gameObject);

                if (!instance)
                        instance = this;
                else if (instance != this)
                        Destroy(gameObject);

                if (playerData == null)
                        playerData = new PlayerData();
        }

        /// <summary>
        /// Only the surviving singleton reacts, so a duplicate that has not been destroyed yet does
        /// nothing here.
        /// </summary>
        void OnLevelWasLoaded()
        {
                if (instance != this)
                        return;

                // Loaded data is applied only in a level containing an object named Level Options,
                // and only after LoadGame; otherwise loadGame stays set until such a level loads.
                if (GameObject.Find("Level Options") && loadGame)
                {
                        // Reset before SetVars so the wait below depends on the flag being set
                        // again after this point.
                        EnvironmentController.gameLoaded = false;

                        // The screen goes black before the data is applied and fades back in from
                        // the coroutine afterwards.
                        UIController.single.SetFadeImageColor(Color.black, true);

                        print("loading and setting saved game data");
                        playerData.SetVars();
                        StartCoroutine(WaitAndSetLoadToFalse());
                }
        }

        /// <summary>
        /// Checks once per frame until SetVars has finished and EnvironmentController reports the
        /// game loaded, then clears loadGame so later level loads do not apply the save again, and
        /// waits for the UI fade-in to complete.
        /// </summary>
        IEnumerator WaitAndSetLoadToFalse()
        {
                while (!playerData.isSet || !EnvironmentController.gameLoaded)
                        yield return null;
                loadGame = false;
                print("load game is now false");

                yield return (StartCoroutine(UIController.single.PerformFadeIn(0.2f)));
        }

        /// <summary>
        /// Overwrites the single save file each time; the snapshot is taken before the file is
        /// created, so a failing snapshot leaves the previous save as it was.
        /// </summary>
        public static void SaveGame()
        {
                BinaryFormatter bf = new BinaryFormatter();

                // GetVars reads the scene singletons, so they must exist whenever SaveGame is
                // called.
                playerData.GetVars();

                // File.Create replaces any existing file at this path with an empty one.
                FileStream file = File.Create(Application.persistentDataPath + "/playerInfo.dat");

                try
                {
                        bf.Serialize(file, playerData);
                }
                finally
                {
                        // Closes the file even when serialization throws.
                        file.Close();
                }
        }

        /// <summary>
        /// Does nothing when no save file exists. Otherwise a rejected type or unreadable data
        /// throws out of this method after the file is closed, leaving playerData and loadGame
        /// unchanged.
        /// </summary>
        public static void LoadGame()
        {
                if (HasGameSaved())
                {
                        print("loading game");

                        BinaryFormatter bf = new BinaryFormatter();
                        bf.Binder = new SaveDataBinder();
                        FileStream file = File.Open(Application.persistentDataPath + "/playerInfo.dat", FileMode.Open);
                        PlayerData loaded;
                        try
                        {
                                // The as cast gives null when the root object is not a PlayerData.
                                loaded = bf.Deserialize(file) as PlayerData;
                        }
                        finally
                        {
                                file.Close();
                        }

                        // Needs the GameData singleton to exist already, otherwise instance is
                        // null here. Set only once the file has given a PlayerData.
                        if (loaded != null)
                        {
                                playerData = loaded;
                                // The flag makes the next qualifying level load call SetVars, so
                                // LoadGame has to run before the saved level is loaded.
                                instance.loadGame = true;
                        }
                }
        }

        /// <summary>
        /// Checks only that the file exists, not that it can be read.
        /// </summary>
        public static bool HasGameSaved()
        {
                return (File.Exists(Application.persistentDataPath + "/playerInfo.dat"));
        }
}

/// <summary>
/// Limits which types BinaryFormatter may create while reading the save file; the formatter asks
/// BindToType for each type named in the stream.
/// </summary>
sealed class SaveDataBinder : SerializationBinder
{
        public override System.Type BindToType(string assemblyName, string typeName)
        {
                // Resolves the assembly-qualified name; a type that cannot be found is rejected in
                // the same way as a disallowed one.
                System.Type type = System.Type.GetType(typeName + ", " + assemblyName);
                if (type == null || !IsAllowed(type))
                        throw new SerializationException("Type not allowed in save data: " + typeName);
                return type;
        }

        /// <summary>
        /// Arrays are judged by their element type, and generic types by each type argument and
        /// then by the generic type itself. For example, int[] passes because int is primitive, and
        /// a List of a game type passes when that type's assembly is accepted, since List lives in
        /// System.Collections.Generic.
        /// </summary>
        static bool IsAllowed(System.Type type)
        {
                if (type.IsArray)
                        return IsAllowed(type.GetElementType());

                if (type.IsGenericType)
                {
                        foreach (System.Type argument in type.GetGenericArguments())
                        {
                                if (!IsAllowed(argument))
                                        return false;
                        }
                }

                // Inside the assembly that defines object, only primitives, enums, string and
                // System.Collections.Generic types are accepted, so a type such as
                // System.Collections.ArrayList is rejected.
                if (type.Assembly == typeof(object).Assembly)
                        return type.IsPrimitive || type.IsEnum || type == typeof(string) || type.Namespace == "System.Collections.Generic";

                // Any other assembly passes unless its name starts with System, Microsoft or
                // Presentation or equals WindowsBase, so UnityEngine types pass.
                string assemblyName = type.Assembly.GetName().Name;
                return !(assemblyName.StartsWith("System") || assemblyName.StartsWith("Microsoft") || assemblyName.StartsWith("Presentation") || assemblyName == "WindowsBase");
        }
}
