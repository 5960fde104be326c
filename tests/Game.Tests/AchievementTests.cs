/*
 * Plays scripted sessions and checks the achievement popups and their share flow, the ad and
 * video-offer buttons, the recording controls, held-button screenshots and the on-screen console.
 * Each test opens a Session on a scene and feeds Run newline-separated commands (wait, click, key,
 * axis, hold, type, show). It then checks the text that show returns, the game's static
 * singletons, files under the session's DataDir, or what Printed caught from standard output.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class AchievementTests
{
    /// <summary>What the game printed to standard output (the log, the stand-ins' services) while the commands ran.</summary>
    static string Printed(Session s, string commands)
    {
        // Standard output is swapped for a StringWriter only around this one Run, so the result
        // holds just what these commands printed.
        var console = new StringWriter();
        TextWriter old = System.Console.Out;
        System.Console.SetOut(console);
        // The finally puts the old writer back even when Run throws, so a failing test does not
        // leave later tests printing into this writer.
        try { s.Run(commands); }
        finally { System.Console.SetOut(old); }
        return console.ToString();
    }

    static Session Farm()
    {
        var s = new Session("01_PlayerFarm");
        // Each caller's own commands begin half a second into the farm scene.
        s.Run("wait 0.5");
        return s;
    }

    [Fact]
    public void CreatingTheCharacterIsReportedAndSharedWithTheIntent()
    {
        var s = new Session("02_CharacterCustomization");
        s.Run("wait 3");
        // Finish then Yes end the customisation; what is printed meanwhile is kept for the
        // achievement checks below.
        string printed = Printed(s, "click Finish\nclick Yes\nwait 3");
        Assert.Contains("Achievement Text: You created your character!", s.Run("show"));
        // The popup text is expected even though recording the achievement prints a failure line.
        Assert.Contains("Failed to record achievement achievement_character_created", printed);
        Assert.True(File.Exists(Path.Combine(s.DataDir, "Screenshots", "achievement.png")));
        printed = Printed(s, "click Share\nwait 1");
        Assert.Contains("Android: android.net.Uri.parse(file://" + s.DataDir, printed);
        Assert.Contains("Android: android.content.Intent.putExtra(, android.net.Uri.parse)", printed);
        Assert.Contains("currentActivity.startActivity(android.content.Intent)", printed);
        // The pattern matches names made of 4, 2, 2 and 6 characters; exactly one such file must
        // lie in DataDir itself.
        Assert.Single(Directory.GetFiles(s.DataDir, "????-??-??-??????.png"));
        // After sharing, the session has moved on to the house scene and time runs again at scale
        // 1.
        Assert.Contains("scene: 01_PlayerHouse", s.Run("show"));
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void BoughtBuildingFlashesOverPausedGameAndNotNowClosesItForGood()
    {
        var s = new Session("03_Town");
        s.Run("wait 0.5");
        // The money is set after the first half second and before the walk to the carpenter, so
        // the 1000 is there when Buy is clicked.
        PlayerInventory.single.money = 1000;
        string seen = s.Run("axis Horizontal 1 1.8\nkey Fire1\nwait 0.2\nclick Chicken Coop\nclick Buy\nshow");
        Assert.Contains("text Achievement Text: You just bought a building!", seen);
        Assert.Contains("image Flash: White Flash", seen);
        // A time scale of 0 means the game stays paused under the flash; 1.6 s later the flash has
        // gone and Share and Not Now are shown.
        Assert.Equal(0f, Time.timeScale);
        seen = s.Run("wait 1.6\nshow");
        Assert.DoesNotContain("Flash", seen);
        Assert.Contains("Share, Not Now", seen);
        seen = s.Run("click Not Now\nshow");
        Assert.DoesNotContain("You just bought a building!", seen);
        Assert.DoesNotContain("Share, Not Now", seen);
        Assert.False(AchievementSystem.single.inShareProcess);

        // A second building bought after Not Now brings no popup, yet both buildings are recorded.
        Assert.DoesNotContain("You just bought a building!", s.Run("click Barn\nclick Buy\nwait 2\nshow"));
        Assert.Equal(2, BuildingManager.single.playerBuildings.Count);
    }

    [Fact]
    public void BigSaleIsSharedEveryTime()
    {
        var s = Farm();
        for (int i = 0; i < 2; i++)
        {
            PlayerInventory.single.AddMoney(10000);
            Assert.Contains("You earned more than 10000 in one sell!", s.Run("wait 1.6\nshow"));
            s.Run("click Not Now");
        }
        // 20500 is the farm's starting 500 plus two sales of 10000, each of which raised the
        // popup.
        Assert.Equal(20500, PlayerInventory.single.money);
    }

    [Fact]
    public void EveryMomentTheGameRaisesIsOneOfItsMoments()
    {
        Farm();
        foreach (string moment in new[] { "You created your character!", "You just bought a building!", "You just bought an animal!",
            "You Adopted A Horse!", "You Adopted A Dog!", "Purr! Can we keep it?", "You earned more than 10000 in one sell!",
            "You spent more than 10000 at once!", "You just found a diamond!", "You found the waterfall!" })
        {
            Assert.NotNull(AchievementSystem.single.Moment(moment));
        }
    }

    [Fact]
    public void EarnCoinsWatchesAnAdFor100Coins()
    {
        var s = Farm();
        Assert.Contains("Earn Coins", s.Run("show"));
        s.Run("click Earn Coins\nwait 0.5");
        // 600 is the starting 500 plus the ad's 100.
        Assert.Equal(600, PlayerInventory.single.money);
    }

    [Fact]
    public void OfferWallCountsDownAndClosesItselfOrIsSkipped()
    {
        var s = Farm();
        Assert.Contains("This offer will automatically skip in 7...", s.Run("click Video Offer\nwait 2\nshow"));
        // The offer is still up 9.5 s after the click and gone 0.6 s later, so it closes itself
        // between 9.5 and 10.1 s.
        Assert.Contains("Skip Video", s.Run("wait 7.5\nshow"));
        Assert.DoesNotContain("Skip Video", s.Run("wait 0.6\nshow"));
        Assert.False(OfferTimeLeft.isBusy);

        // A second offer closed by hand after 1 s counts one skipped video.
        s.Run("click Video Offer\nwait 1\nclick Skip Video");
        Assert.DoesNotContain("Skip Video", s.Run("show"));
        Assert.Equal(1, PlayerAction.skippedVideos);
    }

    [Fact]
    public void RecordButtonStartsPausesResumesAndStopsThenOffersSharing()
    {
        var s = Farm();
        Assert.Contains("Rec", s.Run("show"));
        Assert.Contains("Stop Rec, Pause Rec", s.Run("click Rec\nshow"));
        Assert.True(Everyplay.IsRecording());
        Assert.Contains("Stop Rec, Resume Rec", s.Run("click Pause Rec\nshow"));
        Assert.True(Everyplay.IsPaused());
        s.Run("click Resume Rec");
        Assert.True(Everyplay.IsRecording());
        Assert.Contains("Everyplay: sharing dialog", Printed(s, "click Stop Rec"));
        Assert.False(Everyplay.IsRecording());
        Assert.DoesNotContain("Stop Rec", s.Run("show"));
    }

    [Fact]
    public void ShareButtonHeldSharesAScreenshot()
    {
        var s = Farm();
        // A half-second hold shares nothing; a full-second hold takes and shares the screenshot.
        Assert.DoesNotContain("Screenshot", Printed(s, "hold Share Button 0.5"));
        string printed = Printed(s, "hold Share Button 1");
        Assert.Contains("Screenshot: " + Path.Combine(s.DataDir, "Screenshots", "achievement.png"), printed);
        Assert.Contains("Android: android.net.Uri.parse(file://" + s.DataDir, printed);
        Assert.Contains("startActivity(android.content.Intent)", printed);
        Assert.Contains("Screenshot shared.", printed);
    }

    [Fact]
    public void ReturnHeldWritesAnAvatarShot()
    {
        var s = new Session("02_CharacterCustomization");
        s.Run("wait 3\nkey return 0.1");
        Assert.StartsWith("avatar shoot at d", Path.GetFileName(Directory.GetFiles(Path.Combine(s.DataDir, "Avatars"))[0]));
    }

    [Fact]
    public void ConsoleLogAddsALineOnScreen()
    {
        var s = Farm();
        Console.Log("Saved.");
        Console.Log("Loaded.");
        // Each Log call adds its line after a newline in the Console text.
        Assert.Contains("text Console: \nSaved.\nLoaded.", s.Run("show"));
    }
}
