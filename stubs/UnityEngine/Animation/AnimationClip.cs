// Stand-in for the Unity engine: animation clips (a name, a length and the events they call); nothing moves.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public sealed class AnimationEvent
    {
        public float time { get; set; }
        public string functionName { get; set; }
        public string stringParameter { get; set; } = "";
        public float floatParameter { get; set; }
        public int intParameter { get; set; }
        public Object objectReferenceParameter { get; set; }

        /// <summary>
        /// Calls functionName on the object's scripts with the parameter that the receiving method takes
        /// (string, float, int, object reference or the event itself), through SendMessage.
        /// </summary>
        internal void Fire(GameObject target)
        {
            if (target == null || string.IsNullOrEmpty(functionName)) return;
            object value = null;
            foreach (MonoBehaviour mb in target.GetComponents<MonoBehaviour>())
            {
                MethodInfo m = Messages.Find(mb.GetType(), functionName, true);
                if (m == null) continue;
                System.Type p = m.GetParameters()[0].ParameterType;
                if (p == typeof(string)) value = stringParameter;
                else if (p == typeof(float)) value = floatParameter;
                else if (p == typeof(int)) value = intParameter;
                else if (p == typeof(AnimationEvent)) value = this;
                else if (typeof(Object).IsAssignableFrom(p)) value = objectReferenceParameter;
                break;
            }
            if (value == null) target.SendMessage(functionName, SendMessageOptions.DontRequireReceiver);
            else target.SendMessage(functionName, value, SendMessageOptions.DontRequireReceiver);
        }

        /// <summary>Fires, in time order, the events whose time lies in (from, to] of a clip, counting loops.</summary>
        internal static void FireBetween(IList<AnimationEvent> events, float from, float to, float length, bool loop,
            bool includeStart, GameObject target, System.Func<bool> stillCurrent)
        {
            if (events == null || events.Count == 0 || to < from) return;
            var due = new List<KeyValuePair<float, AnimationEvent>>();
            if (loop && length > 0f)
            {
                int first = (int)System.Math.Floor(from / length);
                int last = (int)System.Math.Floor(to / length);
                for (int cycle = first; cycle <= last && cycle - first < 1000; cycle++)
                {
                    foreach (AnimationEvent e in events)
                    {
                        float t = cycle * length + e.time;
                        if (InWindow(t, from, to, includeStart)) due.Add(new KeyValuePair<float, AnimationEvent>(t, e));
                    }
                }
            }
            else
            {
                foreach (AnimationEvent e in events)
                {
                    if (InWindow(e.time, from, to, includeStart)) due.Add(new KeyValuePair<float, AnimationEvent>(e.time, e));
                }
            }
            foreach (var pair in due.OrderBy(p => p.Key))
            {
                if (!stillCurrent()) return;
                pair.Value.Fire(target);
            }
        }

        static bool InWindow(float t, float from, float to, bool includeStart)
        {
            return (t > from || includeStart && t == from) && t <= to;
        }
    }

    public sealed class AnimationClip : Object
    {
        float clipLength;
        readonly List<AnimationEvent> clipEvents = new List<AnimationEvent>();

        /// <summary>Host-facing: does the clip start again at its end (as a Loop wrap mode)?</summary>
        public bool loop;

        public AnimationClip()
        {
        }

        /// <summary>Host-facing: a clip standing for the named art, lasting the given seconds, with its events.</summary>
        public AnimationClip(string name, float length, params AnimationEvent[] events)
        {
            this.name = name;
            clipLength = length;
            clipEvents.AddRange(events);
        }

        public float length
        {
            get { return clipLength; }
        }

        internal List<AnimationEvent> EventList
        {
            get { return clipEvents; }
        }
    }
}
