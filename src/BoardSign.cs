using UnityEngine;

/// <summary>
/// Signs are used for description self-choosed or show how to play
/// </summary>
[System.Serializable]
public class BoardSign : MonoBehaviour
{
    /// <summary>
    /// Holds the sign text; Start and OnSceneGUI do nothing here.
    /// </summary>
    public string signText;

    public virtual void Start()
    {
    }

    public virtual void OnSceneGUI()
    {
    }
}
