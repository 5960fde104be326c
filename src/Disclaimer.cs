/*
 * Shows disclaimer text sized from screen proportions for waitTime seconds, then hides it and the
 * warning sign, plays the fade animation and loads the MainMenu scene 2.1 seconds later.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Disclaimer : MonoBehaviour
{
	public Rect disclaimerRect;
	public GUIStyle disclaimerStyle;
	public string disclaimerText;
	public Vector2 screenProportion;
	public GUITexture fadeOutGuiTexture;
	public bool fadeOut;
	public float waitTime = 10;
	public GameObject warningSign;

	void Start ()
	{
		disclaimerRect = new Rect(Screen.width / 2 - Screen.width * 0.4f, Screen.height / 2 - Screen.height * 0.17f, Screen.width * 0.8f, Screen.height * 0.6f);
		// Font size scales with screen height from 20 at 480 pixels; e.g. 1080 pixels gives 45.
		disclaimerStyle.fontSize = (int)(Screen.height / 480f * 20);

		StartCoroutine(WaitAndFadeOut());
	}

	public IEnumerator WaitAndFadeOut ()
	{
		yield return new WaitForSeconds(waitTime);

		fadeOut = true;
		warningSign.SetActive(false);
		fadeOutGuiTexture.GetComponent<Animation>().Play();

		yield return new WaitForSeconds(2.1f);

		Application.LoadLevel("MainMenu");
	}

	void OnGUI ()
	{
		if(!fadeOut)
		{
			GUILayout.BeginArea(disclaimerRect);
			GUILayout.Label(disclaimerText, disclaimerStyle);
			GUILayout.EndArea();
		}
	}
}
