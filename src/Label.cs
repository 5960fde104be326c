using UnityEngine;

/// <summary>
/// A story flag: LabelManager.TriggerLabel sets trigger, portals opened ByLabel read it, and the
/// save file keeps it (PlayerData.labels).
/// </summary>
[System.Serializable]
public class Label {
	public string name;
	public bool trigger;
}
