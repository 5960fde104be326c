// Stand-in for the Unity engine: the legacy Animation component; clips run for their length and call their events.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AnimationState
    {
        internal bool playing;

        public AnimationClip clip { get; internal set; }
        public string name { get; internal set; }
        public float time { get; set; }
        public float speed { get; set; } = 1f;
        /// <summary>
        /// Weight is only stored in this stub and changes nothing, unlike Unity, where it sets how
        /// much the state counts when animations are blended.
        /// </summary>
        public float weight { get; set; } = 1f;

        public float length
        {
            get { return clip != null ? clip.length : 0f; }
        }
    }

    public sealed class Animation : Behaviour, IEnumerable
    {
        List<AnimationState> states = new List<AnimationState>();
        AnimationClip defaultClip;
        bool autoPlayChecked;

        public bool playAutomatically = true;

        /// <summary>The default clip, played by Play() and on start when playAutomatically.</summary>
        public AnimationClip clip
        {
            get { return defaultClip; }
            set
            {
                defaultClip = value;
                if (value != null && this[value.name] == null) AddClip(value, value.name);
            }
        }

        public AnimationState this[string name]
        {
            get { return states.Find(s => s.name == name); }
        }

        public bool isPlaying
        {
            get
            {
                CheckAutoPlay();
                return isActiveAndEnabled && states.Exists(s => s.playing);
            }
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            if (clip == null) return;
            states.RemoveAll(s => s.name == newName);
            states.Add(new AnimationState { clip = clip, name = newName });
            if (defaultClip == null) defaultClip = clip;
        }

        public bool Play()
        {
            if (defaultClip == null) return false;
            AnimationState s = states.Find(st => st.clip == defaultClip) ?? this[defaultClip.name];
            return s != null && Play(s.name);
        }

        /// <summary>Plays the named clip, stopping the others; a clip already playing goes on where it is.</summary>
        public bool Play(string animation)
        {
            autoPlayChecked = true;
            AnimationState target = this[animation];
            if (target == null)
            {
                Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
                return false;
            }
            foreach (AnimationState s in states)
            {
                if (s != target && s.playing)
                {
                    s.playing = false;
                    s.time = 0f;
                }
            }
            if (!target.playing)
            {
                target.time = 0f;
                target.playing = true;
                // Events at the clip's very start fire at once.
                AnimationEvent.FireBetween(target.clip.EventList, 0f, 0f, target.length, target.clip.loop, true, gameObject, () => target.playing);
            }
            return true;
        }

        public void Stop()
        {
            foreach (AnimationState s in states)
            {
                s.playing = false;
                s.time = 0f;
            }
        }

        public IEnumerator GetEnumerator()
        {
            return states.ToArray().GetEnumerator();
        }

        void CheckAutoPlay()
        {
            if (autoPlayChecked || !isActiveAndEnabled) return;
            autoPlayChecked = true;
            if (playAutomatically) Play();
        }

        internal override void EngineFrame()
        {
            CheckAutoPlay();
            foreach (AnimationState s in states.ToArray())
            {
                if (!s.playing) continue;
                float from = s.time;
                float to = from + Time.deltaTime * s.speed;
                s.time = to;
                AnimationEvent.FireBetween(s.clip.EventList, from, to, s.length, s.clip.loop, false, gameObject, () => s.playing);
                if (!s.clip.loop && s.playing && s.time >= s.length)
                {
                    s.playing = false;
                    s.time = 0f;
                }
            }
        }

        internal override void OnCopiedFrom(Component original, Func<object, object> remap)
        {
            var copies = new List<AnimationState>();
            foreach (AnimationState s in ((Animation)original).states)
            {
                copies.Add(new AnimationState { clip = s.clip, name = s.name, speed = s.speed, weight = s.weight });
            }
            states = copies;
            autoPlayChecked = false;
        }
    }
}
