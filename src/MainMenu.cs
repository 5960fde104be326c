/*
 * Drives the main menu. It loads audio and control settings from PlayerPrefs into static fields,
 * shows them on the sliders and toggles, and applies the volumes to the audio mixer before
 * starting the music. Each Set method updates one static field, applies it where relevant and
 * saves all settings at once. Continue and New Game show a message box that names a method on this
 * object as its callback, and that method loads the next scene.
 */
using System;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour 
{
    public AudioMixer audioMixer;
    public AudioSource musicAudioSource;

    public Slider sfxSlider;
    public Slider musicSlider;
    public Toggle virtualJoystickToggle;
    public Toggle digitalStickToggle;
    public MessageBox messageBoxScript;

    public GameObject exitableBlackBG;
    public GameObject blackBG;
    public GameObject centralPanel;
    public Text gameVersionText;

    /// <summary>
    /// Static, so they outlive this menu object; LoadSettings in Awake overwrites all five of them.
    /// </summary>
    [NonSerialized]
    public static float sfx = 0;
    [NonSerialized]
    public static float music = -10;
    [NonSerialized]
    public static bool virtualJoystick = false;
    [NonSerialized]
    public static bool digitalStick = false;
    [NonSerialized]
    public static bool fakeShadows = true;

    void Awake()
    {
        PlaySound.audioSource = GetComponent<AudioSource> ();
        
        virtualJoystick = true;
        LoadSettings ();

        // Awake copies the loaded values onto the controls; Start then pushes the volumes into the
        // mixer.
        sfxSlider.value = sfx;
        musicSlider.value = music;
        virtualJoystickToggle.isOn = virtualJoystick;
        digitalStickToggle.isOn = digitalStick;
    }
    
	void Start () 
    {
        SetGameVersion ();
        
        // sfxVol and musicVol must be exposed parameters on the mixer; the stored values go in
        // unchanged.
        audioMixer.SetFloat ("sfxVol", sfx);
        audioMixer.SetFloat ("musicVol", music);
        
        musicAudioSource.Play ();
    }
	
	void Update () 
    {
	    
	}

    public void OpenFacebookPage ()
    {
        Application.OpenURL ("http://www.facebook.com/sampledevteam");
    }
    
    public void OpenTwitterProfile ()
    {
        Application.OpenURL ("http://www.twitter.com/sampledevteam");
    }

    public void ContinueGame ()
    {
        if (GameData.HasGameSaved ())
        {
            centralPanel.SetActive (false);
            // Names FinishContinueGame on this object as the message box callback, then
            // GameData.LoadGame runs straight away.
            messageBoxScript.ShowMessageWithCallback ("Loading game, please wait.", true, false, true, "FinishContinueGame", gameObject);
            GameData.LoadGame ();
        }
        else
        {
            messageBoxScript.ShowMessage ("No game saved.", true, true, false);
        }
        
        
    }

    public void FinishContinueGame ()
    {
        // Reads the level recorded in GameData.playerData, so it relies on the LoadGame call in
        // ContinueGame.
        Application.LoadLevel (GameData.playerData.currentLevelLoaded);
    }

    public void NewGame ()
    {
        messageBoxScript.ShowMessageWithCallback ("Starting new game, please wait.", true, false, true, "FinishStartNewGame", gameObject);
    }

    public void FinishStartNewGame ()
    {
        Application.LoadLevel ("02_CharacterCustomization");
    }
    
    public void QuitGame ()
    {
        centralPanel.SetActive (false);
        messageBoxScript.ShowMessage ("Quitting game...", true, false, true);
        Application.Quit ();
    }
    
    public void SetGameVersion ()
    {
        gameVersionText.text = "Game Version: " + Application.version;
    }

    /// <summary>
    /// The slider value goes straight into the mixer, and every change writes all settings to
    /// PlayerPrefs.
    /// </summary>
    public void SetSFX (float newValue)
    {
        sfx = newValue;
        audioMixer.SetFloat ("sfxVol", sfx);

        SaveSettings ();
    }
    
    public void SetMusic (float newValue)
    {
        music = newValue;
        audioMixer.SetFloat ("musicVol", music);
        
        SaveSettings ();
    }
    
    public void SetJoystick (bool enabled)
    {
        virtualJoystick = enabled;
        
        SaveSettings ();
    }
    
    public void SetDigital (bool enabled)
    {
        digitalStick = enabled;
        
        SaveSettings ();
    }
    
    public void SetFakeShadows (bool enabled)
    {
        fakeShadows = enabled;
        
        SaveSettings ();
    }

    public void LoadSettings ()
    {
        print ("loading player settings");
        // Only the SFX key is checked; the other four are taken as saved alongside it by
        // SaveSettings. With no saved settings, both volumes become 1, the virtual joystick is on,
        // the digital stick off and fake shadows on.
        if (PlayerPrefs.HasKey ("SFX"))
        {
            sfx = PlayerPrefs.GetFloat ("SFX");
            music = PlayerPrefs.GetFloat ("Music");
            virtualJoystick = PlayerPrefs.GetInt ("Joystick") == 0 ? false : true;
            digitalStick = PlayerPrefs.GetInt ("Digital") == 0 ? false : true;
            fakeShadows = PlayerPrefs.GetInt ("Shadows") == 0 ? false : true;
        }
        else
        {
            sfx = 1;
            music = 1;
            virtualJoystick = true;
            digitalStick = false;
            fakeShadows = true;
        }
    }
    
    /// <summary>
    /// Booleans are stored as 1 or 0, and LoadSettings reads any nonzero int back as true.
    /// PlayerPrefs.Save writes to disk at once rather than waiting for quit.
    /// </summary>
    public static void SaveSettings ()
    {
        print ("saving settings");
        PlayerPrefs.SetFloat ("SFX", sfx);
        PlayerPrefs.SetFloat ("Music", music);
        PlayerPrefs.SetInt ("Joystick", virtualJoystick ? 1 : 0);
        PlayerPrefs.SetInt ("Digital", digitalStick ? 1 : 0);
        PlayerPrefs.SetInt ("Shadows", fakeShadows ? 1 : 0);
        PlayerPrefs.Save ();
    }
}
