/*
 * Shows an achievement banner through one static instance: PlayAchievementEffect writes the name,
 * plays the shutter clip on PlaySound's source, and shows the flash and text. Hide clears only the
 * text, and the share buttons forward to AchievementSystem.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class AchievementEffect : MonoBehaviour {

	public static AchievementEffect single;

	public GameObject flashEffect;
	public Text achievementText;

	public AudioClip cameraShutterClip;

	void Awake() {
		// A second instance destroys its own GameObject, so the first one stays as single.
		if (!single)
			single = this;
		else{
			if (single != this)
				Destroy(gameObject);
		}
	}

	public static void PlayAchievementEffect(string aName){

		single.achievementText.text = aName;

		PlaySound.audioSource.PlayOneShot (single.cameraShutterClip);

		single.flashEffect.SetActive (true);
		single.achievementText.gameObject.SetActive (true);
	}

	public static void HideAchievementEffect(){
		print ("hiding");
		single.achievementText.gameObject.SetActive (false);

	}

	public void ConfirmShare(){
		StartCoroutine (AchievementSystem.single.FinishAutoShare ());
	}

	public void CancelShare(){
		AchievementSystem.single.CancelAutoShare ();
	}

}
