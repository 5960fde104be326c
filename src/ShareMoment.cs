/*
 * Serializable record of a share moment's identifiers, level-family settings and auto-share flag.
 */
using UnityEngine;

[System.Serializable]
public class ShareMoment {

	public string name;
	public string gpgsId;
	public bool anyOfFamily;
	public string activateInLevelFamily;
	public bool keepAutoSharing;
}
