/*
 * Drives the game's start through scripted sessions: the boot chain from splash or disclaimer to
 * the main menu, then each main-menu button and setting. Each test builds its own Session, feeds
 * Run newline-separated commands, and checks either the text that show prints or the engine
 * objects left behind.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void GameReachesMainMenuByItself()
    {
        var s = new Session();
        // The timing follows the asserts: still on the splash after one second, and on the menu
        // after sixteen.
        string seen = s.Run("wait 1\nshow");
        Assert.Contains("scene: Splash", seen);
        seen = s.Run("wait 15\nshow");
        Assert.Contains("scene: MainMenu", seen);
        Assert.Contains("Game Version: 1.0", seen);
        Assert.Contains("New Game", seen);
    }

    [Fact]
    public void DisclaimerShowsItsTextThenLoadsMenu()
    {
        var s = new Session("Disclaimer");
        Assert.Contains("gui: This game is a work of fiction", s.Run("wait 1\nshow"));
        Assert.Contains("scene: MainMenu", s.Run("wait 12.5\nshow"));
    }

    [Fact]
    public void SettingsReachMixerAndComeBackInNextRun()
    {
        var s = new Session("MainMenu");
        // Settings are changed through their controls rather than set directly. This also covers
        // the handlers that pass them to the mixer and store them.
        s.Run("wait 0.5\nslide SFX Slider -12\nslide Music Slider -30\nclick Virtual Joystick Toggle\nclick Digital Stick Toggle");
        MainMenu menu = UnityEngine.Object.FindObjectOfType<MainMenu>();
        Assert.True(menu.audioMixer.GetFloat("sfxVol", out float sfx));
        Assert.Equal(-12f, sfx);
        Assert.True(menu.audioMixer.GetFloat("musicVol", out float music));
        Assert.Equal(-30f, music);

        // A second session on the same data directory stands for the next run. Its menu must read
        // back what the first session stored.
        var again = new Session("MainMenu", s.DataDir);
        again.Run("wait 0.5");
        Assert.Equal(-12f, UnityEngine.Object.FindObjectOfType<MainMenu>().sfxSlider.value);
        Assert.Equal(-30f, MainMenu.music);
        Assert.False(MainMenu.virtualJoystick);
        Assert.True(MainMenu.digitalStick);
    }

    [Fact]
    public void ContinueWithoutSaveSaysSo()
    {
        var s = new Session("MainMenu");
        Assert.Contains("No game saved.", s.Run("wait 0.5\nclick Continue\nshow"));
    }

    [Fact]
    public void NewGameLoadsCharacterCreation()
    {
        var s = new Session("MainMenu");
        Assert.Contains("Starting new game, please wait.", s.Run("wait 0.5\nclick New Game\nshow"));
        Assert.Contains("scene: 02_CharacterCustomization", s.Run("wait 2\nshow"));
    }

    [Fact]
    public void QuitEndsHost()
    {
        var s = new Session("MainMenu");
        Assert.Contains("Quitting game...", s.Run("wait 0.5\nclick Quit\nshow"));
        Assert.True(s.Quit);
    }

    [Fact]
    public void SocialLinksOpenTheirAddresses()
    {
        var s = new Session("MainMenu");
        var console = new StringWriter();
        TextWriter old = System.Console.Out;
        // The URL opens are checked on standard output, so the console is swapped for a buffer. It
        // is restored in finally even if Run throws, so later tests write to the real console
        // again.
        System.Console.SetOut(console);
        try { s.Run("wait 0.5\nclick Facebook\nclick Twitter"); }
        finally { System.Console.SetOut(old); }
        Assert.Contains("OpenURL: http://www.facebook.com/sampledevteam", console.ToString());
        Assert.Contains("OpenURL: http://www.twitter.com/sampledevteam", console.ToString());
    }
}
