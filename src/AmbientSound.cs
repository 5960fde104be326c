/*
 * Plays one looping ambient clip picked from weather, season and day or night, plus occasional
 * one-shots, through a single scene-wide instance. SelectAndPlaySound reads the environment, fades
 * the old clip out, swaps it and fades the new one in, while Update rolls for one-shots. The
 * static fades all act on single's AudioSource and queue on the shared isBusy flag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Audio;
using System;

[System.Serializable]
public class AmbientSound : MonoBehaviour
{
	[NonSerialized]
	public static AmbientSound single;

	/// <summary>
	/// Set while a fade coroutine is changing the volume; each fade waits in a loop until it
	/// clears, so fades run one after another.
	/// </summary>
	[NonSerialized]
	public static bool isBusy = false;

	[NonSerialized]
	public static bool isPlaying = false;

	public AudioSource audioSource;

	public AudioClip selectedSound, onlySound;
	public AudioClip[] daySounds, nightSounds;

	public bool diminishDaySounds, diminishNightSounds;
	public float diminishedVolume = 0.2f;
	public float lastVolume = 0;

	public AudioMixerGroup dayAudioMixer, nightAudioMixer;

	/// <summary>
	/// Seconds left before another one-shot may play; counted down each frame and reset to
	/// defaultRandomSoundsDelay after a successful roll.
	/// </summary>
	float randomSoundsDelay;
	public float defaultRandomSoundsDelay = 3f;
	public float chanceOfRandomSoundDay = 0.1f, chanceOfRandomSoundNight = 0.01f;
	public AudioClip[] dayRandomSounds, nightRandomSounds;

	public bool isDay; 
	public bool isRainingOrSnowing;

	public Season currentSeason;

	public float currentDefaultVolume = 1f;

	void Awake ()
	{
		if (!single)
			single = this;
		else if(single != this)
			Destroy (gameObject);

		if (!audioSource)
			audioSource = gameObject.GetComponent <AudioSource>();
	}

	void Start ()
	{
		StartCoroutine(SelectAndPlaySound());
	}

	void Update ()
	{
		RandomSounds ();
	}

	void RandomSounds ()
	{
		randomSoundsDelay = Mathf.MoveTowards (randomSoundsDelay, 0, Time.deltaTime);

		// Rounds elapsed time modulo 5 up, so the result is 5 only while the remainder is above 4;
		// e.g. 9.3 gives 4.3 then 5, while 10.0 gives 0.
		float timeCounter = Mathf.Ceil(EnvironmentController.TimePassed() % 5);

		if(timeCounter == 5)
			PlayRandomSounds ();
	}

	void PlayRandomSounds ()
	{
		if (randomSoundsDelay > 0)
			return;

		if((dayRandomSounds != null && dayRandomSounds.Length > 0) || (nightRandomSounds != null && nightRandomSounds.Length > 0))
		{
			float chance = isDay ? chanceOfRandomSoundDay : chanceOfRandomSoundNight;
			// Random.value lies in [0,1], so a day chance of 0.1 succeeds on about one roll in
			// ten.
			if(chance > UnityEngine.Random.value)
			{
				UnityEngine.Random.seed = Time.frameCount;

				AudioClip clip = null;

				CheckCurrentEnvStatus();

				if(isDay && dayRandomSounds.Length > 0)
					clip = dayRandomSounds[UnityEngine.Random.Range(0, dayRandomSounds.Length)];
				else if(!isDay && nightRandomSounds.Length > 0)
					clip = nightRandomSounds[UnityEngine.Random.Range(0, nightRandomSounds.Length)];

				if(clip)
					audioSource.PlayOneShot(clip);

				randomSoundsDelay = defaultRandomSoundsDelay;
			}
		}
	}

	/// <summary>
	/// The final block swaps and fades in only when selectedSound differs from the playing clip, so
	/// a call with unchanged state leaves playback as it is.
	/// </summary>
	public IEnumerator SelectAndPlaySound ()
	{
		CheckCurrentEnvStatus();

		if(onlySound)
		{
			selectedSound = onlySound;

			if(audioSource.clip != selectedSound)
				yield return StartCoroutine(FadeOut(1));
		}
		
		else if(isRainingOrSnowing)
			audioSource.Stop();

		else if(isDay)
		{
			// Seasons are used as one-based indexes here. For example, season 2 reads entry 1, and
			// it needs at least 2 entries to pass the length check; NONE reads no entry.
			if(daySounds != null && currentSeason != Season.NONE && daySounds.Length >= (int)currentSeason)
				selectedSound = daySounds[(int)currentSeason-1];

			if(diminishDaySounds)
				currentDefaultVolume = diminishedVolume;
			else
				currentDefaultVolume = 1f;

			if(dayAudioMixer)
				audioSource.outputAudioMixerGroup = dayAudioMixer;

			if(audioSource.clip != selectedSound)
				yield return StartCoroutine(FadeOut(1));
		}
		else
		{
			if(nightSounds != null && currentSeason != Season.NONE && nightSounds.Length >= (int)currentSeason)
				selectedSound = nightSounds[(int)currentSeason-1];

			if(diminishNightSounds)
				currentDefaultVolume = diminishedVolume;
			else
				currentDefaultVolume = 1f;

			if(nightAudioMixer)
				audioSource.outputAudioMixerGroup = nightAudioMixer;

			if(audioSource.clip != selectedSound)
				yield return StartCoroutine(FadeOut(1));
		}

		if(audioSource.clip != selectedSound)
		{
			if(selectedSound && (!isRainingOrSnowing || onlySound))
			{
				audioSource.clip = selectedSound;
				audioSource.Play();
				// Playback starts silent so FadeIn can raise it to currentDefaultVolume; isPlaying
				// must be set before FadeIn runs or it would exit at once.
				audioSource.volume = 0;

				isPlaying = true;
				yield return StartCoroutine(FadeIn(1));
			}
			else
				isPlaying = false;
		}
	}

	public void CheckCurrentEnvStatus ()
	{
		float timePassed = EnvironmentController.TimePassed();

		isRainingOrSnowing = EnvironmentController.single.isWet;
		currentSeason = EnvironmentController.GetCurrentSeason();

		if(timePassed >= 360 && timePassed < 1080)
			isDay = true;
		else
			isDay = false;
	}

	/// <summary>
	/// Saves the current volume before overwriting it, so two SetVolume calls before ResetVolume
	/// restore the first override, not the original.
	/// </summary>
	public static void SetVolume (float volume)
	{
		if (!single)
			return;

		single.lastVolume = single.audioSource.volume;
		single.audioSource.volume = volume;
	}

	public static void ResetVolume ()
	{
		if (!single)
			return;

		single.audioSource.volume = single.lastVolume;
	}

	/// <summary>
	/// Steps by unscaled frame time times fadeSpeed, so at speed 1 full volume fades in about a
	/// second even with Time.timeScale at 0.
	/// </summary>
	public static IEnumerator FadeOut (float fadeSpeed)
	{
		if(isPlaying == false)
			yield break;
		
		while(isBusy)
			yield return null;
		
		isBusy = true;
		
		while (single.audioSource.volume > 0)
		{
			single.audioSource.volume -= Time.unscaledDeltaTime * fadeSpeed;
			yield return null;
		}
		
		single.audioSource.volume = 0;
		
		isBusy = false;
	}

	public static IEnumerator FadeIn (float fadeSpeed)
	{
		if(isPlaying == false)
			yield break;

		while (isBusy)
			yield return null;

		isBusy = true;

		// The last step can overshoot, so the volume is snapped to currentDefaultVolume
		// afterwards; from 0 to 0.2 at speed 1 takes about 0.2 seconds.
		while (single.audioSource.volume < single.currentDefaultVolume)
		{
			single.audioSource.volume += Time.unscaledDeltaTime * fadeSpeed;
			yield return null;
		}
		
		single.audioSource.volume = single.currentDefaultVolume;

		isBusy = false;
	}

	public static IEnumerator FadeTo (float fadeTo, float fadeSpeed)
	{
		if(isPlaying == false)
			yield break;
		
		while(isBusy)
			yield return null;
		
		isBusy = true;
		
		while (single.audioSource.volume != fadeTo)
		{
			single.audioSource.volume = Mathf.MoveTowards(single.audioSource.volume, fadeTo, Time.unscaledDeltaTime * fadeSpeed);
			yield return null;
		}
		
		isBusy = false;
	}
}
