/*
 * Groups the tag names used across the game as static strings, so code compares against one shared
 * spelling. Each value has to match a tag defined in the project, since Unity tag comparisons use
 * these exact names.
 */
using UnityEngine;

[System.Serializable]
public class Tags : MonoBehaviour {

	[System.NonSerialized]
	public static string none = "Untagged";
	[System.NonSerialized]
	public static string player = "Player";
	[System.NonSerialized]
	public static string gc = "GameController";
	[System.NonSerialized]
	public static string mainCamera = "MainCamera";
	[System.NonSerialized]
	public static string soil = "Soil";
	[System.NonSerialized]
	public static string npc = "NPC";
	[System.NonSerialized]
	public static string animal = "Animal";
	[System.NonSerialized]
	public static string deco = "Decoration";
	[System.NonSerialized]
	public static string portal = "Portal";
	[System.NonSerialized]
	public static string spawnPoint = "SpawnPoint";
	[System.NonSerialized]
	public static string input = "InputManager";
	[System.NonSerialized]
	public static string crop = "Crop";
	[System.NonSerialized]
	public static string interactive = "Interactive";
	[System.NonSerialized]
	public static string furnishSystem = "FurnishSystem";
	[System.NonSerialized]
	public static string furniture = "Furniture";
	[System.NonSerialized]
	public static string furnishBounds = "FurnishBounds";
	[System.NonSerialized]
	public static string store = "Store";
	[System.NonSerialized]
	public static string storage = "Storage";
	[System.NonSerialized]
	public static string pickup = "PickupItem";

}
