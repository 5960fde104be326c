// The host's scenes, registered in build order under the names that the game loads and compares.
using UnityEngine;

public static class Scenes
{
    /// <summary>
    /// The flag is set on the first Register call so that later calls return at once and no name is
    /// registered twice.
    /// </summary>
    static bool registered;

    public static void Register()
    {
        if (registered) return;
        registered = true;
        EngineLoop.RegisterScene("Splash", StartScenes.Splash);
        EngineLoop.RegisterScene("Disclaimer", StartScenes.Disclaimer);
        EngineLoop.RegisterScene("MainMenu", StartScenes.MainMenu);
        EngineLoop.RegisterScene("02_CharacterCustomization", Customization.Scene);
        EngineLoop.RegisterScene("01_PlayerHouse", HouseAndFarm.House);
        EngineLoop.RegisterScene("01_PlayerFarm", HouseAndFarm.Farm);
        EngineLoop.RegisterScene("03_Town", Town.Scene);
        EngineLoop.RegisterScene("04_Mine", Mine.Scene);
        // Two names can share one builder: 05_ChickenCoop and 06_ChickenCoop2 both use
        // Animals.ChickenCoop, as 07_Barn and 08_Barn2 both use Animals.Barn.
        EngineLoop.RegisterScene("05_ChickenCoop", Animals.ChickenCoop);
        EngineLoop.RegisterScene("07_Barn", Animals.Barn);
        EngineLoop.RegisterScene("09_Stable", Animals.Stable);
        EngineLoop.RegisterScene("07_Waterfall", Mine.Waterfall);
        EngineLoop.RegisterScene("06_ChickenCoop2", Animals.ChickenCoop);
        EngineLoop.RegisterScene("08_Barn2", Animals.Barn);
    }
}
