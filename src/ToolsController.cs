using UnityEngine;

/// <summary>
/// Sits on the player and passes the tool animation events to the tool in hand (currentTool, set
/// by PlayerInventory when the item changes).
/// </summary>
[System.Serializable]
public class ToolsController : MonoBehaviour
{
    [System.NonSerialized]
    public static ToolsController instance;

    /// <summary>
    /// Null while the item in hand is not a tool with effects.
    /// </summary>
    public ToolFX currentTool;

    private AudioSource audioSource;

    void Awake()
    {
        // The first instance is kept; a destroyed one counts as null, so the next one replaces it.
        if (!instance)
        {
            instance = this;
        }
        audioSource = GetComponent<AudioSource>();
    }

    public void PlayToolFXFromEvent()
    {
        if (currentTool)
        {
            currentTool.PlayToolFXFromEvent();
        }
    }

    public void EnableTrail()
    {
        if (currentTool)
        {
            currentTool.EnableTrail();
        }
    }

    public void DisableTrail()
    {
        if (currentTool)
        {
            currentTool.DisableTrail();
        }
    }

    public void PlayToolAudio(AudioClip toolAudio)
    {
        if (toolAudio && audioSource)
        {
            audioSource.PlayOneShot(toolAudio);
        }
    }
}
