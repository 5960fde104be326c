/*
 * Checks the player's world: movement by axes, pads and stick; running and stamina; the HUD; the
 * passing of days, seasons and years with their weather; doors and their opening rules; objects
 * driven by the time of day; the camera; footprints; pause; and save and continue. Sessions start
 * in the player house or on the farm. Tests then reach into the engine singletons
 * (PlayerController, EnvironmentController, UIController) to set time or date and read results.
 * NextDrawBetween fixes Unity's random generator before a weather roll, so that tests of weather
 * do not depend on chance.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class WorldTests
{
    static Vector3 PlayerAt()
    {
        return PlayerController.single.transform.position;
    }

    static T Named<T>(string name) where T : Component
    {
        return GameObject.Find(name).GetComponent<T>();
    }

    /// <summary>Seeds the engine's random numbers so that the next draw falls in [from, to).</summary>
    static void NextDrawBetween(float from, float to)
    {
        // Seeds 0 to 999 are tried in order, keeping the first whose first Random.value lands in
        // the range. The generator is then seeded again, because the search itself used up draws.
        // If no seed fits the range, First throws. Only the very next draw is fixed, so no other
        // code may draw before the roll the test aims at.
        int seed = Enumerable.Range(0, 1000).First(i => { Random.InitState(i); float draw = Random.value; return draw >= from && draw < to; });
        Random.InitState(seed);
    }

    [Fact]
    public void AxesWalkAndCameraFollows()
    {
        var s = new Session("01_PlayerHouse");
        s.Run("wait 0.5\naxis Horizontal 1 1");
        Assert.True(PlayerAt().x > 3);
        // The camera sits exactly at the player's position plus its offset by the time Run
        // returns.
        Assert.Equal(PlayerAt() + CameraController.single.offset, Camera.main.transform.position);
    }

    [Fact]
    public void Fire2RunsWhileStaminaLasts()
    {
        var s = new Session("01_PlayerFarm");
        s.Run("wait 0.5\naxis Vertical -1 0.2");
        float z = PlayerAt().z;
        // Holding Fire2 for one second must take the player more than 7 units south.
        s.Run("key Fire2 1");
        Assert.True(z - PlayerAt().z > 7, "runs forward at run speed");
        // With stamina at zero the same hold moves nothing. The bar still reads 0.00 five seconds
        // later, so stamina did not refill over that time.
        PlayerAction.single.SetStamina(0);
        z = PlayerAt().z;
        s.Run("key Fire2 1");
        Assert.Equal(z, PlayerAt().z, 1);
        Assert.Contains("bar Stamina: 0.00", s.Run("wait 5\nshow"));
    }

    [Fact]
    public void PadsMoveThePlayerWhenSwitchedOnInSettings()
    {
        var s = new Session("01_PlayerHouse");
        // The pause menu's settings set the same static MainMenu flags as the main menu does.
        s.Run("wait 0.5\nkey escape\nclick Settings\nclick Virtual Joystick Toggle\nclick Digital Stick Toggle\nclick Return to game");
        Assert.True(MainMenu.virtualJoystick && MainMenu.digitalStick);
        Assert.Contains("Up, Down, Left, Right, Action Button, Run Button", s.Run("show"));
        // Once the pads are on, the Vertical axis moves nothing and only holding the Up pad walks
        // north.
        s.Run("axis Vertical 1 1");
        Assert.Equal(0, PlayerAt().z, 1);
        s.Run("hold Up 1");
        Assert.True(PlayerAt().z > 2);
    }

    [Fact]
    public void AnalogStickDraggedNorthWalksThePlayerNorth()
    {
        var s = new Session("01_PlayerHouse");
        // Only the analog stick is switched on here. Holding it toward north must still move the
        // player north.
        s.Run("wait 0.5\nkey escape\nclick Settings\nclick Virtual Joystick Toggle\nclick Return to game\nhold Joystick 1 0 60");
        Assert.True(PlayerAt().z > 2);
    }

    [Fact]
    public void HudShowsClockDateWeatherAndStamina()
    {
        var s = new Session("01_PlayerHouse");
        // The clock starts at 06:00 and advances one game minute per real second, so 5.1 seconds
        // show 06:05. Day 0 is Spring 1, a Sunday, and its weekday is marked red.
        string seen = s.Run("wait 5.1\nshow");
        Assert.Contains("text Clock: 06:05", seen);
        Assert.Contains("text Date: <color=#8dc63f>Spring</color> 1, <color=red>SUN</color>", seen);
        Assert.Contains("image Weather: " + EnvironmentController.single.weatherCondition + " Day", seen);
        Assert.Contains("bar Stamina: 1.00", seen);
    }

    [Fact]
    public void DayPassesAtMidnightAndByPassDayWithItsWeather()
    {
        var s = new Session("01_PlayerFarm");
        // 1438 is 23:58. Three seconds later midnight has passed, so the clock reads 00:0x and the
        // date moves to Spring 2, a Monday.
        string seen = s.Run("wait 0.5\nslide Time Slider 1438\nwait 3\nshow");
        Assert.Contains("text Clock: 00:0", seen);
        Assert.Contains("Spring</color> 2, MON", seen);
        // Fixes the roll made by Pass Day within a band that the test expects to give rain.
        NextDrawBetween(0.05f, 0.14f);
        // Pass Day skips to 06:0x of the next day, Spring 3, a Tuesday.
        seen = s.Run("click Pass Day\nwait 1\nshow");
        Assert.Contains("text Clock: 06:0", seen);
        Assert.Contains("Spring</color> 3, TUE", seen);
        Assert.Contains("image Weather: RAINY Day", seen);
        Assert.Contains("particles: Rain", seen);
        Assert.True(EnvironmentController.single.isWet);
    }

    [Fact]
    public void SeasonsAndYearRollOver()
    {
        var s = new Session("01_PlayerFarm");
        s.Run("wait 0.5");
        // 89 plus one pass is day 90, the first day of winter. Day 120 later turns back to Spring
        // 1 of a new year.
        EnvironmentController.single.totalDays = 89;
        NextDrawBetween(0.2f, 0.5f);
        string seen = s.Run("click Pass Day\nwait 1\nshow");
        Assert.Contains("Winter</color> 1,", seen);
        Assert.Contains("particles: Snow", seen);
        // The season swaps the props: the snowman is shown, the flower bed hidden and the grass
        // texture changed.
        Assert.True(Named<Renderer>("Snowman").enabled);
        Assert.False(Named<Renderer>("Flower Bed").enabled);
        Assert.Equal("Grass Winter", World.Grass.material.mainTexture.name);
        NextDrawBetween(0.9f, 1f);
        // A roll near the top of the range. Three seconds give the ambient sound time to change to
        // its winter day clip.
        s.Run("click Pass Day\nwait 3");
        Assert.Equal("Winter Day", AmbientSound.single.audioSource.clip.name);
        EnvironmentController.single.totalDays = 119;
        Assert.Contains("Spring</color> 1, <color=red>SUN</color>", s.Run("click Pass Day\nwait 1\nshow"));
        // curYear goes from 1 to 2 when day 120 turns back to Spring 1.
        Assert.Equal(2, EnvironmentController.single.curYear);
    }

    [Fact]
    public void DoorsLeadBetweenHouseAndFarmAtDropPoints()
    {
        var s = new Session("01_PlayerHouse");
        s.Run("wait 0.5\naxis Vertical 1 1.5\nwait 3");
        Assert.Equal("01_PlayerFarm", Application.loadedLevelName);
        // Each door drops the player at a named point in the other level. Going back and forth
        // must not duplicate the objects kept across loads: one player, one UI and one environment
        // controller.
        Assert.Equal(GameObject.Find("From House").transform.position, PlayerAt());
        s.Run("axis Vertical 1 1\nwait 3");
        Assert.Equal("01_PlayerHouse", Application.loadedLevelName);
        Assert.Equal(GameObject.Find("From Farm").transform.position, PlayerAt());
        Assert.Single(Object.FindObjectsOfType<PlayerController>());
        Assert.Single(Object.FindObjectsOfType<UIController>());
        Assert.Single(Object.FindObjectsOfType<EnvironmentController>());
    }

    [Fact]
    public void LockedDoorSaysSoAndStaysShut()
    {
        var s = new Session("01_PlayerHouse");
        // The message hides again within 2.5 seconds, and the level does not change.
        Assert.Contains("text Message Text: The back door is locked.", s.Run("wait 0.5\naxis Horizontal 1 1.4\nshow"));
        Assert.DoesNotContain("Message Text", s.Run("wait 2.5\nshow"));
        Assert.Equal("01_PlayerHouse", Application.loadedLevelName);
        // Once label 1 is triggered, the back door leads to the back yard. The player steps back
        // first so that walking in again touches the door anew.
        LabelManager.TriggerLabel(1);
        s.Run("axis Horizontal -1 1\naxis Horizontal 1 1.5\nwait 3");
        Assert.Equal(GameObject.Find("Back Yard").transform.position, PlayerAt());
    }

    [Fact]
    public void DoorOpenByTimeNeedsItsHoursAndWeekday()
    {
        var s = new Session("01_PlayerHouse");
        s.Run("wait 0.5");
        Portal door = Named<Portal>("Back Door");
        door.openOptions = OpenOptions.ByTime;
        // Hours are minutes from midnight, so 480 to 1020 is 08:00 to 17:00, and the checks below
        // show 1020 itself is closed.
        door.openTime = new OpenTime { from = 480, to = 1020 };
        door.daysOfWeek.sunday = false;
        // Day 1 is a Monday and the clock is still at about 06:00, so this first check fails on
        // the hour alone.
        EnvironmentController.single.totalDays = 1;
        EnvironmentController.single.UpdateDate();
        Assert.False(door.CheckIfIsOpen());
        UIController.single.SetTimePassed(600);
        Assert.True(door.CheckIfIsOpen());
        UIController.single.SetTimePassed(1020);
        Assert.False(door.CheckIfIsOpen());
        UIController.single.SetTimePassed(600);
        // Day 0 is a Sunday, which is switched off, so 10:00 is refused.
        EnvironmentController.single.totalDays = 0;
        EnvironmentController.single.UpdateDate();
        Assert.False(door.CheckIfIsOpen());
        door.daysOfWeek.sunday = true;
        // A span whose start is later than its end wraps over midnight. 250 (04:10) lies inside
        // 1200 to 300.
        door.openTime = new OpenTime { from = 1200, to = 300 };
        UIController.single.SetTimePassed(250);
        Assert.True(door.CheckIfIsOpen(), "open over midnight");
    }

    [Fact]
    public void WorldFollowsTheTimeOfDay()
    {
        // Seeded before the session is built, so the weather roll made on load comes out sunny.
        NextDrawBetween(0.2f, 0.9f);
        var s = new Session("01_PlayerFarm");
        Assert.Equal(WeatherCondition.SUNNY, EnvironmentController.single.weatherCondition);
        s.Run("wait 0.5");
        Color day = RenderSettings.ambientLight;
        Assert.False(Named<Light>("Lamp Light").enabled);
        Assert.False(Named<Renderer>("Lamp Glow").enabled);
        Assert.Equal("Spring Day", AmbientSound.single.audioSource.clip.name);
        Renderer glow = Named<Renderer>("Lamp Glow");
        // The glow's fade-in is shortened so that it is complete within the 2.5-second wait.
        glow.GetComponent<ObjectControllerByTime>().fadeInTime = 0.3f;
        // 1078 is 17:58. About five seconds later, near 18:03, the lamp, glow and night sound are
        // on and the ambient light is darker.
        s.Run("slide Time Slider 1078\nwait 2.5");
        Assert.Equal(1, glow.material.GetColor("_Color").a);
        s.Run("wait 2.5");
        Assert.True(Named<Light>("Lamp Light").enabled);
        Assert.True(Named<Renderer>("Lamp Glow").enabled);
        Assert.Equal("Spring Night", AmbientSound.single.audioSource.clip.name);
        Assert.True(RenderSettings.ambientLight.r < day.r);
        // The butterfly and glow copy the camera's rotation. The sign instead turns its forward
        // toward the camera's position, to within one degree.
        Quaternion view = Camera.main.transform.rotation;
        Assert.Equal(view, Named<Transform>("Butterfly").rotation);
        Assert.Equal(view, Named<Transform>("Lamp Glow").rotation);
        Transform sign = Named<Transform>("Mailbox Sign");
        Assert.True(Vector3.Angle(sign.forward, Camera.main.transform.position - sign.position) < 1);
        // With the lamp's span moved to start at 1060, a jump straight to 1065 must still switch
        // it on.
        Named<ObjectControllerByTime>("Lamp Light").keepActiveAt.from = 1060;
        s.Run("slide Time Slider 1065\nwait 0.5");
        Assert.True(Named<Light>("Lamp Light").enabled, "on just after an evening start");
    }

    [Fact]
    public void ClockHandsShowTheTime()
    {
        var s = new Session("01_PlayerHouse");
        s.Run("wait 0.5\nslide Time Slider 150");
        // 150 minutes is 2:30. The hour hand turns 30 degrees per hour, 2.5 × 30 = 75. The minute
        // hand turns 6 degrees per minute, 30 × 6 = 180.
        Assert.Equal(75, Named<Transform>("Hour Hand").eulerAngles.z, 1);
        Assert.Equal(180, Named<Transform>("Minute Hand").eulerAngles.z, 1);
    }

    [Fact]
    public void ZoomZoneMovesTheCameraAndBack()
    {
        var s = new Session("01_PlayerFarm");
        s.Run("wait 0.5\naxis Horizontal -1 1.4\nwait 1.5");
        // Inside the zoom zone the offset is (0, 4, -5). Walking out restores defaultOffset.
        Assert.Equal(new Vector3(0, 4, -5), CameraController.single.offset);
        s.Run("axis Horizontal 1 1.5\nwait 1.5");
        Assert.Equal(CameraController.single.defaultOffset, CameraController.single.offset);
    }

    [Fact]
    public void SandLeavesFootprints()
    {
        var s = new Session("01_PlayerFarm");
        s.Run("wait 0.5\naxis Horizontal 1 1.5\naxis Vertical -1 1.2");
        // Walking off the sand leaves no prints. On sand the mesh's step type becomes SAND and
        // prints appear, and all of them are gone four seconds later.
        Assert.Empty(Object.FindObjectsOfType<Footstep>());
        s.Run("axis Horizontal 1 1");
        Assert.Equal(StepType.SAND, CharacterMesh.single.stepType);
        Assert.NotEmpty(Object.FindObjectsOfType<Footstep>());
        s.Run("wait 4");
        Assert.Empty(Object.FindObjectsOfType<Footstep>());
        // To the waterfall and back onto the sand, again and again: each level load leaves the footprints to come.
        s.Run("axis Vertical 1 1.6\naxis Horizontal 1 2\nwait 6\nclick Not Now");
        for (int i = 0; i < 3; i++)
        {
            s.Run("axis Vertical -1 1\nwait 3\naxis Vertical -1 1.5\naxis Horizontal -1 1.5\naxis Horizontal 1 1");
            Assert.NotEmpty(Object.FindObjectsOfType<Footstep>());
            s.Run("axis Vertical 1 1.6\naxis Horizontal 1 1\nwait 3");
        }
    }

    [Fact]
    public void EscapePausesAndReturnResumes()
    {
        var s = new Session("01_PlayerHouse");
        // While paused for three seconds the clock stays at 06:00 and the Vertical axis moves
        // nothing. After two seconds of play it reads 06:02.
        string seen = s.Run("wait 0.5\nkey escape\nwait 3\nshow");
        Assert.Contains("Return to game", seen);
        Assert.Contains("text Clock: 06:00", seen);
        s.Run("axis Vertical 1 1");
        Assert.Equal(0, PlayerAt().z, 1);
        seen = s.Run("key escape\nwait 2\nshow");
        Assert.DoesNotContain("Return to game", seen);
        Assert.Contains("text Clock: 06:02", seen);
    }

    [Fact]
    public void InGameSettingsChangeTheMenusValues()
    {
        var s = new Session("01_PlayerFarm");
        // Settings changed in game reach the shared mixer, the sun's light and the static menu
        // flags. A new main-menu session on the same data directory reads them back.
        s.Run("wait 0.5\nclick Menu Button\nclick Settings\nslide SFX Slider -20\nslide Music Slider -40\nclick Shadows Toggle");
        Assert.True(World.Mixer.GetFloat("musicVol", out float music) && music == -40f);
        Assert.Equal(LightShadows.None, Named<Light>("Sun").shadows);
        new Session("MainMenu", s.DataDir).Run("wait 0.5");
        Assert.Equal(-20f, Object.FindObjectOfType<MainMenu>().sfxSlider.value);
        Assert.False(MainMenu.fakeShadows);
    }

    [Fact]
    public void ContinueBringsBackTheSavedDay()
    {
        var s = new Session("01_PlayerHouse");
        // Position, money, weather and slot 5 are set or noted before Pass Day saves the day, so
        // each can be compared after Continue.
        s.Run("wait 0.5\naxis Vertical 1 1.5\nwait 3\naxis Horizontal 1 0.5");
        PlayerInventory.single.money = 777;
        PlayerInventory.single.items[5] = new Item(ItemIndex.BREAD, 2);
        s.Run("click Pass Day");
        Vector3 at = PlayerAt();
        WeatherCondition weather = EnvironmentController.single.weatherCondition;

        var again = new Session("MainMenu", s.DataDir);
        string seen = again.Run("wait 0.5\nclick Continue\nwait 3\nshow");
        Assert.Contains("scene: 01_PlayerFarm", seen);
        Assert.Contains("Spring</color> 2, MON", seen);
        Assert.Equal(at, PlayerAt());
        Assert.Equal(777, PlayerInventory.single.money);
        Assert.Equal(weather, EnvironmentController.single.weatherCondition);
        Assert.Equal(ItemIndex.BREAD, PlayerInventory.single.items[5].index);
        Assert.Equal(2, PlayerInventory.single.items[5].count);

        AchievementSystem.single = null; // a manager missing at the day's end: that save fails
        again.Run("click Pass Day");
        // The failed save leaves the earlier save in place, so Continue still brings back Spring
        // 2.
        Assert.Contains("Spring</color> 2, MON", new Session("MainMenu", s.DataDir).Run("wait 0.5\nclick Continue\nwait 3\nshow"));
        // A save file that cannot be read leaves loadGame false after Continue.
        System.IO.File.WriteAllText(System.IO.Path.Combine(s.DataDir, "playerInfo.dat"), "damaged");
        new Session("MainMenu", s.DataDir).Run("wait 0.5\nclick Continue\nwait 3");
        Assert.False(GameData.instance.loadGame);
    }

    [Fact]
    public void RainStaysOutsideIndoors()
    {
        var s = new Session("01_PlayerHouse");
        s.Run("wait 0.5");
        // Indoors the rain particles stay off, while the rain sound still plays, at volume 0.1.
        EnvironmentController.single.weatherCondition = WeatherCondition.RAINY;
        WeatherController.single.StartWeather();
        Assert.False(WeatherController.single.rain.isPlaying);
        Assert.Equal(0.1f, WeatherController.single.GetComponent<AudioSource>().volume);
        Assert.True(WeatherController.single.GetComponent<AudioSource>().isPlaying);
    }
}
