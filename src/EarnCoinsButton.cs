/*
 * Each time this object is enabled, shows the earn-coins button only when an ad is ready in the
 * "rewardedVideoZone" zone.
 */
using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Earn coins button.
/// </summary>
[System.Serializable]
public class EarnCoinsButton : MonoBehaviour
{
    public GameObject earnCoinsButton;

    public virtual void OnEnable()
    {
        if (Advertisement.isReady("rewardedVideoZone"))
        {
            earnCoinsButton.SetActive(true);
        }
        else
        {
            earnCoinsButton.SetActive(false);
        }
    }
}
