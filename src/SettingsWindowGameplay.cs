/*
 * Shows the stored gameplay settings in the window's sliders and toggles, and writes each change
 * back to MainMenu's static settings and saves them. Volume changes also go to the exposed
 * "sfxVol" and "musicVol" mixer parameters, and the shadow toggle makes CameraController reapply
 * shadows.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;

[System.Serializable]
public class SettingsWindowGameplay : MonoBehaviour {

	public AudioMixer audioMixer;
	public Slider sfxSlider, musicSlider;
	public Toggle joystickToggle, digitalToggle, shadowToggle;

	public virtual void Start () {
		sfxSlider.value = MainMenu.sfx;
		musicSlider.value = MainMenu.music;
		joystickToggle.isOn = MainMenu.virtualJoystick;
		digitalToggle.isOn = MainMenu.digitalStick;
		shadowToggle.isOn = MainMenu.fakeShadows;
	}

	/// <summary>
	/// Pushes both stored volumes to the mixer without saving, for when the settings were loaded
	/// rather than changed.
	/// </summary>
	public virtual void SetAudioMixerVolumes () {
		audioMixer.SetFloat ("sfxVol", MainMenu.sfx);
		audioMixer.SetFloat ("musicVol", MainMenu.music);
	}

	public void SetSFX (float value) {
		MainMenu.sfx = value;
		audioMixer.SetFloat ("sfxVol", MainMenu.sfx);
		MainMenu.SaveSettings ();
	}

	public void SetMusic (float value) {
		MainMenu.music = value;
		audioMixer.SetFloat ("musicVol", MainMenu.music);
		MainMenu.SaveSettings ();
	}

	public void SetJoystick (bool enabled) {
		MainMenu.virtualJoystick = enabled;
		MainMenu.SaveSettings ();
	}

	public void SetDigital (bool enabled) {
		MainMenu.digitalStick = enabled;
		MainMenu.SaveSettings ();
	}

	public void SetFakeShadows (bool enabled) {
		MainMenu.fakeShadows = enabled;
		CameraController.SetShadowsFromSettings ();
		MainMenu.SaveSettings ();
	}
	
}
