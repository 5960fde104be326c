/*
 * Appends log lines to a UI Text through the first instance to wake; extra instances remove only
 * their own component.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class Console : MonoBehaviour
{
	[System.NonSerialized]
	public static Console main;

	public Text myText;
		
	void Awake ()
	{
		if (main == null)
			main = this;
		else if(main != this)
			Destroy (this);
	}

	public static void Log (string text)
	{
		if(main)
			main.myText.text += "\n" + text;
	}
}
