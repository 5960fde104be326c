/*
 * Plays the achievement clip once, activates the share dialog, or starts AchievementSystem's
 * screenshot coroutine. The coroutine runs on this object, so it stops if this object is disabled.
 */
using UnityEngine;

/// <summary>
/// Achievement text script.
/// </summary>
[System.Serializable]
public class AchievementTextScript : MonoBehaviour
{
    public AudioClip achievementAudioClip;

    public GameObject shareDialog;

    public virtual void PlayAudioClip()
    {
        PlaySound.audioSource.PlayOneShot(achievementAudioClip);
    }

    public virtual void ShowShareDialog()
    {
        shareDialog.SetActive(true);
    }

    public virtual void CaptureScreenshot()
    {
        StartCoroutine(AchievementSystem.single.CaptureShareImage());
    }
}
