// The host's first scenes: the splash, the disclaimer and the main menu.
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public static class StartScenes
{
    public static void Splash()
    {
        GameObject splash = Build.Obj("Splash");
        // The Splash component sits beside an Animation whose clip lasts three seconds.
        splash.AddComponent<Animation>().clip = new AnimationClip("Splash", 3f);
        splash.AddComponent<Splash>();
    }

    public static void Disclaimer()
    {
        GameObject root = Build.Obj("Disclaimer");
        Disclaimer disclaimer = root.AddComponent<Disclaimer>();
        disclaimer.disclaimerText = "This game is a work of fiction. Take breaks while you play.";
        disclaimer.warningSign = Build.Obj("Warning Sign", root.transform);
        GameObject fade = Build.Obj("Fade Out", root.transform);
        fade.AddComponent<GUITexture>();
        Animation fadeAnimation = fade.AddComponent<Animation>();
        // The two-second fade clip does not play on load, and the disclaimer keeps the GUITexture
        // it fades.
        fadeAnimation.playAutomatically = false;
        fadeAnimation.clip = new AnimationClip("Fade Out", 2f);
        disclaimer.fadeOutGuiTexture = fade.GetComponent<GUITexture>();
    }

    public static void MainMenu()
    {
        Build.Add<GameData>("Game Data");
        GameObject canvas = Build.Obj("Main Menu Canvas");
        canvas.AddComponent<AudioSource>();
        MainMenu menu = canvas.AddComponent<MainMenu>();
        menu.audioMixer = new AudioMixer { name = "Master Mixer" };
        GameObject music = Build.Obj("Music", canvas.transform);
        menu.musicAudioSource = music.AddComponent<AudioSource>();
        // The main theme loops but does not start on awake, so nothing plays until Play is called
        // on this source.
        menu.musicAudioSource.clip = Build.Clip("Main Theme", 120f);
        menu.musicAudioSource.loop = true;
        menu.musicAudioSource.playOnAwake = false;

        menu.gameVersionText = Build.Label("Game Version", canvas.transform);
        GameObject panel = Build.Obj("Central Panel", canvas.transform);
        menu.centralPanel = panel;
        Build.Button("New Game", panel.transform, menu.NewGame);
        Build.Button("Continue", panel.transform, menu.ContinueGame);
        Build.Button("Quit", panel.transform, menu.QuitGame);
        Build.Button("Facebook", panel.transform, menu.OpenFacebookPage);
        Build.Button("Twitter", panel.transform, menu.OpenTwitterProfile);

        GameObject settings = Build.Obj("Settings", panel.transform);
        // Both sliders run from -80 to 20 and pass their value to SetSFX and SetMusic.
        menu.sfxSlider = Build.Slider("SFX Slider", settings.transform, -80, 20, menu.SetSFX);
        menu.musicSlider = Build.Slider("Music Slider", settings.transform, -80, 20, menu.SetMusic);
        // The two control options are toggles that report to SetJoystick and SetDigital.
        menu.virtualJoystickToggle = Build.Toggle("Virtual Joystick Toggle", settings.transform, menu.SetJoystick);
        menu.digitalStickToggle = Build.Toggle("Digital Stick Toggle", settings.transform, menu.SetDigital);

        // Two backdrops are built inactive, and only the exitable one gets a Close button below.
        menu.blackBG = Build.Inactive(Build.Obj("Black BG", canvas.transform));
        menu.exitableBlackBG = Build.Inactive(Build.Obj("Exitable Black BG", canvas.transform));
        // The lambda reads menu.messageBoxScript only when clicked, so it works even though that
        // field is assigned at the end of this method.
        Build.Button("Close", menu.exitableBlackBG.transform, () => { menu.exitableBlackBG.SetActive(false); menu.messageBoxScript.gameObject.SetActive(false); });

        GameObject box = Build.Obj("Message Box", canvas.transform);
        MessageBox messageBox = box.AddComponent<MessageBox>();
        messageBox.messageText = Build.Label("Message Text", box.transform);
        // The message box shares the menu's two backdrops, so both refer to the same objects.
        messageBox.blackBG = menu.blackBG;
        messageBox.exitableBlackBG = menu.exitableBlackBG;
        // A one-second, non-looping Show state whose end event calls ExecuteAfterShowMessage.
        box.AddComponent<Animator>().AddState("Show", 1f, Build.Event(1f, "ExecuteAfterShowMessage")).loop = false;
        // The box is switched off only after all its parts are wired, so it starts hidden but
        // fully set up.
        box.SetActive(false);
        menu.messageBoxScript = messageBox;
    }
}
