// Stand-in for the Unity engine: the Animator, with parameters, states given by the host (name, length, events) and simple transitions.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    /// <summary>How a transition's condition tests its parameter (as in the engine's animator controllers).</summary>
    public enum AnimatorConditionMode
    {
        If = 1,
        IfNot = 2,
        Greater = 3,
        Less = 4,
        Equals = 6,
        NotEqual = 7
    }

    public enum AnimatorUpdateMode
    {
        Normal = 0,
        UnscaledTime = 2
    }

    public struct AnimatorStateInfo
    {
        internal string stateName;

        public int fullPathHash { get; internal set; }
        public int shortNameHash { get; internal set; }
        public int tagHash { get; internal set; }
        public float normalizedTime { get; internal set; }
        public float length { get; internal set; }
        public float speed { get; internal set; }
        public float speedMultiplier { get; internal set; }
        public bool loop { get; internal set; }

        /// <summary>True for the state's name, with or without the layer ("Base Layer.Locomotion" or "Locomotion").</summary>
        public bool IsName(string name)
        {
            if (stateName == null || name == null) return false;
            return name == stateName || name == Animator.BaseLayer + stateName || Animator.BaseLayer + name == stateName;
        }
    }

    public struct AnimatorTransitionInfo
    {
    }

    public class Animator : Behaviour
    {
        internal const string BaseLayer = "Base Layer.";

        /// <summary>Host-facing: a state of the controller and what its clip holds.</summary>
        public class State
        {
            public string name;
            public float length;
            /// <summary>The clip starts again at its end (events fire on every pass).</summary>
            public bool loop = true;
            /// <summary>A state to go to when the clip has run its length (null: stay).</summary>
            public string next;
            public string tag;
            public float speed = 1f;
            /// <summary>A float parameter that multiplies the state's speed (the engine's speed multiplier parameter).</summary>
            public string speedParameter;
            public readonly List<AnimationEvent> events = new List<AnimationEvent>();
        }

        /// <summary>
        /// Host-facing: a transition from a state (or "Any") to a state. With a parameter it is taken when
        /// the condition holds (a trigger that is set is consumed); without one, when the clip has run
        /// exitTime of its length. hasExitTime adds that wait to a condition too.
        /// </summary>
        public class Transition
        {
            public string from;
            public string to;
            public string parameter;
            public AnimatorConditionMode mode = AnimatorConditionMode.If;
            public float threshold;
            public bool hasExitTime;
            public float exitTime = 1f;
        }

        public List<State> states = new List<State>();
        public List<Transition> transitions = new List<Transition>();

        Dictionary<string, float> floats = new Dictionary<string, float>();
        Dictionary<string, int> ints = new Dictionary<string, int>();
        Dictionary<string, bool> bools = new Dictionary<string, bool>();
        Dictionary<string, bool> triggers = new Dictionary<string, bool>();
        State current;
        float stateTime;
        bool justEntered;

        public float speed = 1f;
        /// <summary>UnscaledTime: the states run on while timeScale is 0 (menus shown over a paused game).</summary>
        public AnimatorUpdateMode updateMode;

        /// <summary>Host-facing: adds a state; the first one added is the default (entry) state.</summary>
        public State AddState(string name, float length, params AnimationEvent[] events)
        {
            var state = new State { name = Strip(name), length = length };
            state.events.AddRange(events);
            states.RemoveAll(s => s.name == state.name);
            states.Add(state);
            return state;
        }

        /// <summary>Host-facing: adds a transition (fromState may be "Any"; parameter null = at the clip's end).</summary>
        public Transition AddTransition(string fromState, string toState, string parameter = null,
            AnimatorConditionMode mode = AnimatorConditionMode.If, float threshold = 0f)
        {
            var t = new Transition { from = fromState == "Any" ? "Any" : Strip(fromState), to = Strip(toState), parameter = parameter, mode = mode, threshold = threshold };
            if (parameter == null) t.hasExitTime = true;
            transitions.Add(t);
            return t;
        }

        /// <summary>Host-facing: the name of the current state (null before any state exists).</summary>
        public string currentStateName
        {
            get
            {
                EnsureState();
                return current != null ? current.name : null;
            }
        }

        public static int StringToHash(string name)
        {
            uint crc = 0xFFFFFFFF;
            foreach (byte b in Encoding.UTF8.GetBytes(name ?? ""))
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
            }
            return (int)~crc;
        }

        public void SetFloat(string name, float value)
        {
            floats[name] = value;
        }

        /// <summary>Moves the value toward the target, reaching it in about dampTime seconds.</summary>
        public void SetFloat(string name, float value, float dampTime, float deltaTime)
        {
            if (dampTime <= 0f)
            {
                floats[name] = value;
                return;
            }
            float now = GetFloat(name);
            floats[name] = now + (value - now) * Math.Min(1f, deltaTime / (dampTime + deltaTime));
        }


        public float GetFloat(string name)
        {
            return floats.TryGetValue(name, out float v) ? v : 0f;
        }


        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }


        public bool GetBool(string name)
        {
            return bools.TryGetValue(name, out bool v) && v;
        }



        public int GetInteger(string name)
        {
            return ints.TryGetValue(name, out int v) ? v : 0;
        }


        /// <summary>Sets a trigger; it stays set until a transition uses it or ResetTrigger.</summary>
        public void SetTrigger(string name)
        {
            triggers[name] = true;
        }



        public bool IsInTransition(int layerIndex)
        {
            return false;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            EnsureState();
            if (current == null) return new AnimatorStateInfo();
            return new AnimatorStateInfo
            {
                stateName = current.name,
                fullPathHash = StringToHash(BaseLayer + current.name),
                shortNameHash = StringToHash(current.name),
                tagHash = current.tag != null ? StringToHash(current.tag) : 0,
                normalizedTime = current.length > 0f ? stateTime / current.length : 0f,
                length = current.length,
                speed = current.speed,
                speedMultiplier = 1f,
                loop = current.loop
            };
        }

        /// <summary>Advances the current state, calls its events, and takes the transitions whose conditions hold.</summary>
        internal override void EngineFrame()
        {
            EnsureState();
            if (current == null) return;
            State state = current;
            float from = stateTime;
            float to = from + (updateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime) * speed * state.speed * (state.speedParameter != null ? GetFloat(state.speedParameter) : 1f);
            stateTime = to;
            bool includeStart = justEntered;
            justEntered = false;
            AnimationEvent.FireBetween(state.events, from, to, state.length, state.loop, includeStart, gameObject, () => current == state && enabled);
            if (current != state) return;

            foreach (Transition t in transitions)
            {
                if (t.from != "Any" && t.from != state.name) continue;
                if (t.from == "Any" && t.to == state.name) continue;
                if (t.hasExitTime && stateTime < t.exitTime * state.length) continue;
                if (t.parameter != null && !Holds(t)) continue;
                State target = Find(t.to);
                if (target == null) continue;
                if (t.parameter != null && triggers.ContainsKey(t.parameter)) triggers.Remove(t.parameter);
                Enter(target);
                return;
            }
            if (state.next != null && stateTime >= state.length)
            {
                State next = Find(state.next);
                if (next != null)
                {
                    float over = stateTime - state.length;
                    Enter(next);
                    stateTime = over;
                    justEntered = false;
                    AnimationEvent.FireBetween(next.events, 0f, over, next.length, next.loop, true, gameObject, () => current == next && enabled);
                }
            }
        }

        bool Holds(Transition t)
        {
            string p = t.parameter;
            switch (t.mode)
            {
                case AnimatorConditionMode.If:
                    return triggers.ContainsKey(p) || GetBool(p);
                case AnimatorConditionMode.IfNot:
                    return !GetBool(p) && !triggers.ContainsKey(p);
                case AnimatorConditionMode.Greater:
                    return ints.ContainsKey(p) ? GetInteger(p) > t.threshold : GetFloat(p) > t.threshold;
                case AnimatorConditionMode.Less:
                    return ints.ContainsKey(p) ? GetInteger(p) < t.threshold : GetFloat(p) < t.threshold;
                case AnimatorConditionMode.Equals:
                    return GetInteger(p) == (int)t.threshold;
                case AnimatorConditionMode.NotEqual:
                    return GetInteger(p) != (int)t.threshold;
            }
            return false;
        }

        void EnsureState()
        {
            if ((current == null || !states.Contains(current)) && states.Count > 0) Enter(states[0]);
        }

        void Enter(State s)
        {
            current = s;
            stateTime = 0f;
            justEntered = true;
        }

        State Find(string name)
        {
            if (name == null) return null;
            string n = Strip(name);
            return states.Find(s => s.name == n);
        }

        static string Strip(string name)
        {
            return name != null && name.StartsWith(BaseLayer) ? name.Substring(BaseLayer.Length) : name;
        }

        /// <summary>As the engine does, an animator that is switched on again starts from its default state.</summary>
        internal override void EngineEnabled()
        {
            current = null;
            triggers.Clear();
        }

        internal override void OnCopiedFrom(Component original, Func<object, object> remap)
        {
            // The copy shares the state and transition definitions, with its own lists and parameters.
            var from = (Animator)original;
            states = new List<State>(from.states);
            transitions = new List<Transition>(from.transitions);
            floats = new Dictionary<string, float>(from.floats);
            ints = new Dictionary<string, int>(from.ints);
            bools = new Dictionary<string, bool>(from.bools);
            triggers = new Dictionary<string, bool>(from.triggers);
            current = null;
            stateTime = 0f;
        }
    }
}
