/*
 * Plays a one-time intro on start. It waits, plays a sound and fires the message's Shrink trigger,
 * then waits again. It fades the background image to transparent, opens the default character
 * creation screen and disables this object.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// Customization start.
/// </summary>
[System.Serializable]
public class CustomizationStart : MonoBehaviour
{
    public float timeToStart;

    public Animator createYourCharacterMessageAnim;

    public float timeToFadeOutAfterShrinkStarts;

    public Image bgImage;

    public float fadeOutSpeed;

    public AudioClip soundToPlayWhenShrink;

    public virtual IEnumerator Start()
    {
        yield return new WaitForSeconds(timeToStart);

        PlaySound.audioSource.PlayOneShot(soundToPlayWhenShrink);

        createYourCharacterMessageAnim.SetTrigger("Shrink");

        yield return new WaitForSeconds(timeToFadeOutAfterShrinkStarts);

        // MoveTowards stops exactly on 0, so the exact test ends the loop. fadeOutSpeed must be
        // positive, or the alpha never reaches 0.
        while(bgImage.color.a != 0)
        {
            float newAlpha = Mathf.MoveTowards(bgImage.color.a, 0, Time.deltaTime * fadeOutSpeed);
            Color imgColor = bgImage.color;
            imgColor.a = newAlpha;
            bgImage.color = imgColor;

            yield return null;
        }

        CharacterCustomizationController.instance.DefaultCharacterCreationScreen();

        gameObject.SetActive(false);
    }
}
