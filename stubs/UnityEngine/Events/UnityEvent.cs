// Stand-in for the Unity engine's UI: UnityEvent / UnityAction (listeners kept in a list and called in order).
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public abstract class UnityEventBase
    {
        List<Delegate> m_Calls = new List<Delegate>();

        internal List<Delegate> calls
        {
            get
            {
                if (m_Calls == null) m_Calls = new List<Delegate>();
                return m_Calls;
            }
        }

        protected void AddCall(Delegate call)
        {
            if (call != null) calls.Add(call);
        }

        /// <summary>A snapshot, so listeners may add or remove listeners while the event runs.</summary>
        protected Delegate[] Snapshot()
        {
            return calls.ToArray();
        }

        /// <summary>
        /// After Instantiate: listeners bound to an engine object inside the copied hierarchy are
        /// re-bound to its copy, as the engine does for listeners set in the inspector. A lambda
        /// that captured such objects gets a copy of its captures pointing into the copy.
        /// </summary>
        internal void RemapListeners(Func<object, object> remap)
        {
            var list = calls;
            for (int i = 0; i < list.Count; i++)
            {
                Delegate d = list[i];
                object target = d.Target;
                if (target == null || d.Method.IsStatic) continue;
                object mapped = target is Object ? remap(target) : RemapClosure(target, remap);
                if (mapped != null && !ReferenceEquals(mapped, target))
                {
                    list[i] = Delegate.CreateDelegate(d.GetType(), mapped, d.Method);
                }
            }
        }

        static object RemapClosure(object closure, Func<object, object> remap)
        {
            Type type = closure.GetType();
            if (!type.IsDefined(typeof(CompilerGeneratedAttribute), false)) return closure;
            FieldInfo[] fields = type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            object copy = null;
            foreach (FieldInfo f in fields)
            {
                object value = f.GetValue(closure);
                if (!(value is Object)) continue;
                object mapped = remap(value);
                if (ReferenceEquals(mapped, value)) continue;
                if (copy == null) copy = MemberwiseCloneOf(closure);
                f.SetValue(copy, mapped);
            }
            return copy ?? closure;
        }

        static object MemberwiseCloneOf(object o)
        {
            MethodInfo clone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
            return clone.Invoke(o, null);
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public UnityEvent()
        {
        }

        public void AddListener(UnityAction call)
        {
            AddCall(call);
        }

        public void Invoke()
        {
            foreach (Delegate d in Snapshot())
            {
                ((UnityAction)d)();
            }
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public UnityEvent()
        {
        }

        public void AddListener(UnityAction<T0> call)
        {
            AddCall(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (Delegate d in Snapshot())
            {
                ((UnityAction<T0>)d)(arg0);
            }
        }
    }
}
