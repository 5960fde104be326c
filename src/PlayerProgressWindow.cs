using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class PlayerProgressWindow : MonoBehaviour
{
    [System.NonSerialized]
    public static PlayerProgressWindow single;
    public Text playerName,playerLevel,money,farm,gameTime;

	// Use this for initialization
	public virtual void Awake () 
    {
        // The first instance wins; later ones keep running but are not reachable through single.
        if (!single)
            single = this;
	
	}
	
	public virtual void Start () 
    {
        FetchStrings();
	}

    /// <summary>
    /// Refreshed on every open so the values match the current game state.
    /// </summary>
    public virtual void OnEnable()
    {
        FetchStrings();
    }

    public virtual void FetchStrings()
    {
        playerName.text = CharacterCustomization.single.playerName;
        playerLevel.text = "Level: " + PlayerAction.single.playerLevel;
        money.text = PlayerInventory.single.money.ToString();
        // farmProgress is read as a fraction, so 0.25 shows as "25%".
        farm.text = (BuildingManager.single.farmProgress * 100) + "%";
        // totalGameTime is read in seconds, cut to whole hours and minutes: 5400 gives 1 hour,
        // shown as "01" by the 00 format, and 90 minutes mod 60 gives "30".
        gameTime.text = string.Format("{0:00}hs{1:00}mins", (int)(GameController.single.totalGameTime / 3600), (int)(GameController.single.totalGameTime / 60) % 60);
    }
}
