using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Game-wide state kept as a single instance across scene loads: the game mode, the pause and
/// the time played.
/// </summary>
[System.Serializable]
public class GameController : MonoBehaviour
{
    [System.NonSerialized]
    public static GameController single;

    /// <summary>
    /// While set, the player, villagers, animals and the clock stand still.
    /// </summary>
    public static bool gamePaused;

    /// <summary>
    /// Set while a virtual pad is held, so that OverUI does not count the pad as UI.
    /// </summary>
    public static bool ignoreOverUI;

    public GameMode gameMode = GameMode.PLAY;

    /// <summary>
    /// Seconds played in this session, counted while the game is not paused; not saved.
    /// </summary>
    public float totalGameTime;

    void Awake()
    {
        // The first instance survives scene loads; a copy that comes with a later scene is
        // destroyed.
        DontDestroyOnLoad(gameObject);
        if (!single)
        {
            single = this;
        }
        else if (single != this)
        {
            Destroy(gameObject);
            return;
        }
    }

    void Update()
    {
        // Scaled time, so a time scale of 0 stops the count as well.
        if (!gamePaused)
        {
            totalGameTime += Time.deltaTime;
        }
    }

    /// <summary>
    /// True while the pointer is over a UI object.
    /// </summary>
    public static bool OverUI()
    {
        if (ignoreOverUI || !EventSystem.current)
        {
            return false;
        }
        return EventSystem.current.IsPointerOverGameObject();
    }

    public void SetGameMode(GameMode mode)
    {
        gameMode = mode;
        if (mode == GameMode.FURNISH)
        {
            FurnishSystem.single.EnterFurnishMode();
            UIController.SetUIForFurnishMode();
        }
        else
        {
            FurnishSystem.single.ExitFurnishMode();
            UIController.SetUIForPlayMode();
        }
    }

    /// <summary>
    /// Puts the player on the scene's "SafeArea" object, where no furniture stands.
    /// </summary>
    public void PlacePlayerOnSafeArea()
    {
        GameObject safeArea = GameObject.Find("SafeArea");
        if (safeArea)
        {
            PlayerController.single.transform.position = safeArea.transform.position;
        }
    }

    /// <summary>
    /// Freezes the game while a store or storage window is open.
    /// </summary>
    public void PauseGame()
    {
        gamePaused = true;
        Time.timeScale = 0;
    }

    public void UnpauseGame()
    {
        gamePaused = false;
        Time.timeScale = 1;
    }
}
