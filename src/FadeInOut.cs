/*
 * Fades a UI Image's alpha up or down over several frames to cover or uncover the screen with a
 * colour. Each fade is a coroutine: it sets the tint (replaced by fadeColor when useThisFadeColor
 * is on), activates the image's GameObject, then changes alpha by fadeSpeed per second once per
 * frame until it passes a target. Fade and FadeIn can hide the image again when it ends near
 * transparent. Callers run these with StartCoroutine and may store the handle in currentCoroutine
 * for StopCurrentCoroutine, while SetColor and BlackScreen change the image at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
[RequireComponent(typeof(Image))]
public class FadeInOut : MonoBehaviour
{
    public Image image;
    public Color fadeColor = Color.black;
    public bool useThisFadeColor = false;
    public Coroutine currentCoroutine;
    public bool fadeBusy;

    /// <summary>
    /// For IN and OUT the until argument is overwritten with 0 and 1; only UNTIL uses the value
    /// passed in.
    /// </summary>
    public virtual IEnumerator Fade(FadeType fadeType, float fadeSpeed, Color color, float until)
    {
        if (useThisFadeColor)
        {
            color = fadeColor;
        }

        switch (fadeType)
        {
            case FadeType.IN:
                // IN keeps the image's current RGB and only lowers its alpha.
                until = 0;
                break;

            case FadeType.OUT:
                // Only RGB is replaced; the current alpha is kept so the fade continues from
                // wherever the image already is.
                image.color = new Color(color.r, color.g, color.b, image.color.a);
                until = 1;
                break;

            case FadeType.UNTIL:
                image.color = new Color(color.r, color.g, color.b, image.color.a);
                break;
        }

        image.gameObject.SetActive(true);

        if (fadeType == FadeType.OUT || fadeType == FadeType.UNTIL)
        {
            // The do-while always takes at least one step, and the last step can pass the target:
            // alpha 0.98 plus 2 × 0.02 ends at 1.02.
            do
            {
                image.color = new Color(
                    image.color.r,
                    image.color.g,
                    image.color.b,
                    image.color.a + fadeSpeed * Time.deltaTime);
                yield return null;

            } while (image.color.a < until);
        }
        else if (fadeType == FadeType.IN)
        {
            do
            {
                image.color = new Color(
                    image.color.r,
                    image.color.g,
                    image.color.b,
                    image.color.a - fadeSpeed * Time.deltaTime);
                yield return null;

            } while (image.color.a > until);
        }

        // Once nearly transparent the image is deactivated; an UNTIL fade with a target at or
        // below about 0.1 is hidden here too.
        if (image.color.a < 0.1f)
        {
            image.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Keeps the current colour, steps alpha down until it reaches zero or below, then deactivates
    /// the image.
    /// </summary>
    public virtual IEnumerator FadeIn(float fadeSpeed)
    {
        image.gameObject.SetActive(true);

        do
        {
            image.color = new Color(
                    image.color.r,
                    image.color.g,
                    image.color.b,
                    image.color.a - fadeSpeed * Time.deltaTime);
            yield return null;

        } while (image.color.a > 0);

        image.gameObject.SetActive(false);
    }
    /// <summary>
    /// Stops as soon as alpha reaches 0.5 and leaves the image active.
    /// </summary>
    public virtual IEnumerator FadeOut(float fadeSpeed, Color color)
    {
        if (useThisFadeColor)
        {
            color = fadeColor;
        }

        image.color = new Color(color.r, color.g, color.b, image.color.a);
        image.gameObject.SetActive(true);

        do
        {
            image.color = new Color(
                    image.color.r,
                    image.color.g,
                    image.color.b,
                    image.color.a + fadeSpeed * Time.deltaTime);
            yield return null;

        } while (image.color.a < 0.5f);
    }
    /// <summary>
    /// Alpha only rises here, so the closing check hides the image only when the final alpha is 0.1
    /// or lower.
    /// </summary>
    public virtual IEnumerator FadeUntil(float fadeSpeed, Color color, float until)
    {
        if (useThisFadeColor)
        {
            color = fadeColor;
        }

        image.color = new Color(color.r, color.g, color.b, image.color.a);
        image.gameObject.SetActive(true);

        do
        {
            image.color = new Color(
                    image.color.r,
                    image.color.g,
                    image.color.b,
                    image.color.a + fadeSpeed * Time.deltaTime);
            yield return null;

        } while (image.color.a < until);

        if (image.color.a <= 0.1f)
        {
            image.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// The colour is applied only when activating; deactivating leaves the last colour on the
    /// image.
    /// </summary>
    public virtual void SetColor(Color color, bool active)
    {
        if (active)
        {
            image.color = color;
        }
        image.gameObject.SetActive(active);
    }
    public virtual void BlackScreen()
    {
        print("setting black screen");
        image.color = Color.black;
        image.gameObject.SetActive(true);
    }
    /// <summary>
    /// Stops only the coroutine whose handle was stored in currentCoroutine; the field keeps that
    /// handle afterwards.
    /// </summary>
    public virtual void StopCurrentCoroutine()
    {
        if (currentCoroutine != null)
            StopCoroutine(currentCoroutine);
    }

    /// <summary>
    /// Being an iterator, this does nothing until started with StartCoroutine; stopping by name
    /// affects coroutines this component started by name.
    /// </summary>
    public virtual IEnumerator StopAllFadeCoroutines()
    {
        StopCoroutine("Fade");
        StopCoroutine("FadeIn");
        StopCoroutine("FadeOut");
        StopCoroutine("FadeUntil");
        yield return null;
    }
}
