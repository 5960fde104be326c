// The host's 03_Town: the village with its shops and villagers, through a gate from the farm.
using UnityEngine;

public static class Town
{
    public static void Scene()
    {
        World.Scene(LevelType.OUTDOOR, StepType.DIRT, new Vector3(0, 0, -6));
        HouseAndFarm.Model("Ground", new Vector3(0, -0.1f, 0));
        HouseAndFarm.Door("Farm Gate", new Vector3(0, 0, -10), "01_PlayerFarm", "From Town");
        HouseAndFarm.DropPoint("From Farm", new Vector3(0, 0, -8), 0);
        Shops.Town();
        Animals.Town();
        Buildings.Town();
        Villagers.Town();
        Mine.Town();
    }
}
