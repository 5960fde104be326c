// Stand-in for the Unity engine: particle systems keep their play state and how long their particles live (nothing is drawn).
using System;

namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        bool playing;
        bool paused;
        bool started;
        float playStart;
        float pausedAt;
        // Scaled time until which emitted particles are still alive.
        float aliveUntil;

        /// <summary>Seconds one cycle emits; settable here so the host can give what the effect asset holds.</summary>
        public float duration { get; set; } = 5f;
        public bool loop { get; set; } = true;
        public bool playOnAwake { get; set; } = true;
        public float startDelay { get; set; }
        public float startLifetime { get; set; } = 5f;
        public bool enableEmission { get; set; } = true;

        public bool isPlaying
        {
            get
            {
                Refresh();
                return playing && !paused;
            }
        }

        public void Play()
        {
            Play(true);
        }

        public void Play(bool withChildren)
        {
            foreach (ParticleSystem ps in Systems(withChildren)) ps.PlaySelf();
        }

        public void Stop()
        {
            Stop(true);
        }

        public void Stop(bool withChildren)
        {
            foreach (ParticleSystem ps in Systems(withChildren))
            {
                ps.Refresh();
                ps.playing = false;
                ps.paused = false;
            }
        }

        public void Clear(bool withChildren)
        {
            foreach (ParticleSystem ps in Systems(withChildren)) ps.aliveUntil = 0f;
        }

        /// <summary>True while the system plays or any particle it emitted still lives.</summary>
        public bool IsAlive()
        {
            return IsAlive(true);
        }

        public bool IsAlive(bool withChildren)
        {
            foreach (ParticleSystem ps in Systems(withChildren))
            {
                ps.Refresh();
                if (ps.playing || ps.AliveSelf()) return true;
            }
            return false;
        }

        ParticleSystem[] Systems(bool withChildren)
        {
            return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
        }

        bool AliveSelf()
        {
            return Time.time < aliveUntil;
        }

        void PlaySelf()
        {
            started = true;
            if (paused)
            {
                playStart += Time.time - pausedAt;
                paused = false;
                return;
            }
            if (playing) return;
            playing = true;
            playStart = Time.time;
        }

        // Play On Awake: the system starts the first time it is seen on an active object.
        void Refresh()
        {
            if (!started && gameObject.activeInHierarchy)
            {
                started = true;
                if (playOnAwake) PlaySelf();
            }
            if (!playing || paused) return;
            float now = Time.time;
            float emitFrom = playStart + startDelay;
            float end = loop ? float.MaxValue : emitFrom + duration;
            if (enableEmission && now >= emitFrom) aliveUntil = Math.Max(aliveUntil, Math.Min(now, end) + startLifetime);
            if (now >= end) playing = false;
        }

        internal override void EngineFrame()
        {
            Refresh();
        }

        internal override void OnCopiedFrom(Component original, Func<object, object> remap)
        {
            playing = false;
            paused = false;
            started = false;
            aliveUntil = 0f;
        }
    }
}
