/*
 * Keeps the player's owned buildings as one scene-wide instance and answers ownership, upgrade and
 * animal-capacity questions from that list. The first instance to wake becomes the shared one, and
 * later copies destroy themselves. On start, and again whenever the farm level loads, the list is
 * sorted by index and each building is instantiated. AddBuilding either upgrades an owned building
 * in place or appends a new one, then refreshes animal housing. HasCapacity reads the newest
 * building of a family and compares its capacity with the animal counts held by AnimalManager.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
[System.Serializable]
public class BuildingManager : MonoBehaviour
{
    [System.NonSerialized]
    public static BuildingManager single;

    public List<BuildingObject> playerBuildings;
    public float farmProgress;
    public BuildingManager() => playerBuildings = new List<BuildingObject>();
    /// <summary>
    /// The first instance becomes single, and any later copy removes its whole game object, so only
    /// one manager holds the building list.
    /// </summary>
    public virtual void Awake()
    {
        if (single == null)
            single = this;
        else if (single != this)
            Destroy(gameObject);
    }

    public virtual void Start()
    {
        // Duplicates that are about to be destroyed return here, so buildings are never
        // instantiated twice.
        if (single != this)
            return;
        SetBuildings();
    }

    public virtual void OnLevelWasLoaded()
    {
        if (single != this)
            return;

        // Buildings are rebuilt only when the level named "01_PlayerFarm" loads, not on any other
        // level.
        if (Application.loadedLevelName == "01_PlayerFarm")
            SetBuildings();
    }

    public virtual void SetBuildings()
    {
        // Sorting first means buildings are instantiated in ascending index order.
        SortBuildingsList();
        foreach (BuildingObject playerBuilding in playerBuildings)
        {
            playerBuilding.InstantiateThis();
        }

        if (HasFarmExtension() && GameObject.Find("House Extension Fences"))
            GameObject.Find("House Extension Fences").SetActive(false);
        SeasonController.main.SetCurrentSeasonMood();
    }

    public virtual void SortBuildingsList() => playerBuildings = playerBuildings.OrderBy(b => b.index).ToList();

    /// <summary>
    /// True only when a building whose index is 11 is owned.
    /// </summary>
    public virtual bool HasFarmExtension()
    {
        foreach (BuildingObject playerBuilding in playerBuildings)
        {
            if (playerBuilding.index == 11)
                return true;
        }

        return false;
    }

    /// <summary>
    /// Also true when a building of the same family at a higher level is owned, so lower tiers
    /// count as already covered; a different building at the same level returns false.
    /// </summary>
    public virtual bool HasBuilding(BuildingData building)
    {
        foreach (BuildingObject playerBuilding in playerBuildings)
        {
            if (building == playerBuilding.Data)
            {
                print("you already have this");
                return true;
            }

            if (playerBuilding.Data.buildingFamily == building.buildingFamily && playerBuilding.Data.levelOnFamily > building.levelOnFamily)
                return true;
        }

        return false;
    }

    public virtual bool HasBuilding(int buildingIndex)
    {
        foreach (BuildingObject playerBuilding in playerBuildings)
        {
            if (playerBuilding.index == buildingIndex)
                return true;
        }

        return false;
    }

    /// <summary>
    /// An upgrade can be built only if the building whose index it upgrades from is owned, and
    /// extension-only buildings also need the farm extension.
    /// </summary>
    public virtual bool CanBuildThis(BuildingData building) =>
        !(building.isUpgrade && !this.HasBuilding(building.upgradeToBuildingIndex)) &&
        (!building.needFarmExtension || this.HasFarmExtension());

    /// <summary>
    /// The last match in list order wins, and the result is null when no building of the family is
    /// owned.
    /// </summary>
    public virtual BuildingData CurrentBuildingOfFamily(string buildingFamily)
    {
        BuildingData currentBuilding = null;
        foreach (BuildingObject playerBuilding in playerBuildings)
        {
            if (playerBuilding.Data.buildingFamily == buildingFamily)
                currentBuilding = playerBuilding.Data;
        }

        return currentBuilding;
    }

    public virtual void AddBuilding(BuildingData building)
    {
        print(("adding " + building.name));
        foreach (BuildingObject playerBuilding in playerBuildings)
        {
            if (building == playerBuilding.Data)
            {
                print("you already have this");
                return;
            }

            // An upgrade whose target index matches an owned building replaces that building in
            // place instead of being appended.
            if (!building.isUpgrade || building.upgradeToBuildingIndex != playerBuilding.index)
                continue;
            playerBuilding.UpgradeBuilding(building);
            AnimalManager.single.UpdateAnimalsHouses();
            return;
        }

        StartCoroutine(AchievementSystem.single.AutoShareMoment("You just bought a building!"));
        playerBuildings.Add(new BuildingObject(building));
        AnimalManager.single.UpdateAnimalsHouses();
        // Re-sorting after the append keeps the list in index order for later SetBuildings calls.
        this.SortBuildingsList();
    }

    public virtual bool HasCapacity(AnimalType animalType)
    {
        // Falls through to false when the animal type is not handled, no building of its family is
        // owned, or the building is full.
        switch (animalType)
        {
            case AnimalType.CHICKEN:
                if (AnimalManager.single.chickens.Count < CurrentBuildingOfFamily("Chicken Coop")?.buildingAnimalCapacity)
                    return true;
                break;
            case AnimalType.COW:
                // Cows and sheep share the Barn's capacity, so 3 cows plus 2 sheep in a barn of
                // capacity 6 gives 5 < 6, which is true.
                if (AnimalManager.single.cows.Count + AnimalManager.single.sheeps.Count <
                    this.CurrentBuildingOfFamily("Barn")?.buildingAnimalCapacity)
                    return true;
                break;
            case AnimalType.SHEEP:
                if (AnimalManager.single.cows.Count + AnimalManager.single.sheeps.Count <
                    CurrentBuildingOfFamily("Barn")?.buildingAnimalCapacity)
                    return true;
                break;
        }

        return false;
    }
}
