/*
 * Plays one UI sound clip on a single chosen trigger: the object being enabled or disabled, or a
 * pointer event on it. All instances share one static AudioSource. Each handler plays only when
 * playSoundWhen matches its own trigger and both the clip and the shared source are set.
 */
using UnityEngine;
using UnityEngine.EventSystems;

[System.Serializable]
public class PlaySound : MonoBehaviour , IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler
{
    [System.NonSerialized]
    public static AudioSource audioSource;
    public PlaySoundWhen playSoundWhen;
    public AudioClip audioClip;

    // Use this for initialization
    public virtual void Start()
    {
        // Only logs the missing source; the component keeps running and its handlers skip
        // playback.
        if (!audioSource)
            Debug.LogError("AudioSource not set!");
    }

    public virtual void OnEnable()
    {
        if (playSoundWhen == PlaySoundWhen.Enable && audioClip && audioSource)
            audioSource.PlayOneShot(audioClip);
    }

    public virtual void OnDisable()
    {
        if (playSoundWhen == PlaySoundWhen.Disable && audioClip && audioSource)
            audioSource.PlayOneShot(audioClip);
    }

    public virtual void OnPointerEnter(PointerEventData eventData)
    {
        if (playSoundWhen == PlaySoundWhen.PointerEnter && audioClip && audioSource)
            audioSource.PlayOneShot(audioClip);
    }

    public virtual void OnPointerExit(PointerEventData eventData)
    {
        if (playSoundWhen == PlaySoundWhen.PointerExit && audioClip && audioSource)
            audioSource.PlayOneShot(audioClip);
    }

    public virtual void OnPointerClick(PointerEventData eventData)
    {
        // A click comes only when the press and release happen on the same object, unlike the
        // separate down and up events.
        if (playSoundWhen == PlaySoundWhen.PointerClick && audioClip && audioSource)
            audioSource.PlayOneShot(audioClip);
    }


    public virtual void OnPointerDown(PointerEventData eventData)
    {
        if (playSoundWhen == PlaySoundWhen.PointerDown && audioClip && audioSource)
            audioSource.PlayOneShot(audioClip);
    }

    public virtual void OnPointerUp(PointerEventData eventData)
    {
        if (playSoundWhen == PlaySoundWhen.PointerUp && audioClip && audioSource)
            audioSource.PlayOneShot(audioClip);
    }
}
