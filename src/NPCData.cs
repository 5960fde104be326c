using UnityEngine;

/// <summary>
/// Database entry of a villager, shown in the relationships window.
/// </summary>
[System.Serializable]
public class NPCData {
	public string name;
	public Sprite avatar;
}
