// Stand-in for the Unity engine: audio sources keep their settings and play silently for the clip's length.
using System;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        AudioClip sourceClip;
        float sourceVolume = 1f;
        bool clipPlaying;
        bool paused;
        // Unscaled times (sound is not slowed by Time.timeScale) when the clip and the one-shots end.
        float clipEnd;
        float oneShotEnd;
        bool awakeChecked;

        public float pitch = 1f;
        public bool loop;
        public bool playOnAwake = true;
        public Audio.AudioMixerGroup outputAudioMixerGroup;

        public AudioClip clip
        {
            get { return sourceClip; }
            set
            {
                // Putting another clip in the source stops the one it was playing.
                if (!ReferenceEquals(value, sourceClip)) clipPlaying = false;
                sourceClip = value;
            }
        }

        public float volume
        {
            get { return sourceVolume; }
            set { sourceVolume = Mathf.Clamp01(value); }
        }

        /// <summary>True while the clip plays (forever when looping) or a one-shot still sounds.</summary>
        public bool isPlaying
        {
            get
            {
                CheckAwake();
                if (!isActiveAndEnabled) return false;
                float now = Time.unscaledTime;
                bool clipOn = clipPlaying && !paused && (loop || now < clipEnd);
                return clipOn || now < oneShotEnd;
            }
        }

        public void Play()
        {
            awakeChecked = true;
            paused = false;
            if (sourceClip == null) return;
            clipPlaying = true;
            clipEnd = Time.unscaledTime + Duration(sourceClip);
        }

        public void Stop()
        {
            clipPlaying = false;
            paused = false;
            oneShotEnd = 0f;
        }

        public void PlayOneShot(AudioClip clip)
        {
            PlayOneShot(clip, 1f);
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip == null) return;
            oneShotEnd = Math.Max(oneShotEnd, Time.unscaledTime + Duration(clip));
        }

        float Duration(AudioClip c)
        {
            return c.length / Math.Max(Math.Abs(pitch), 0.01f);
        }

        // Play On Awake: the clip starts the first time the source is seen enabled on an active object.
        void CheckAwake()
        {
            if (awakeChecked || !isActiveAndEnabled) return;
            awakeChecked = true;
            if (playOnAwake && sourceClip != null) Play();
        }

        internal override void EngineFrame()
        {
            CheckAwake();
        }

        internal override void OnCopiedFrom(Component original, Func<object, object> remap)
        {
            clipPlaying = false;
            paused = false;
            oneShotEnd = 0f;
            awakeChecked = false;
        }
    }
}
