/*
 * Plain serializable data record for an action, holding settings but no behavior.
 */
using UnityEngine;

[System.Serializable]

public class Action {
	public string name;
	public ItemIndex tool;
	public bool needsFrontObject;
	public string frontObjectTag;
	public bool onSoilOnly;
	public Sprite sprite;
}
