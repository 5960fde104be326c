// Stand-in for the Unity engine: components, behaviours and the messages sent to them by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver,
        DontRequireReceiver
    }

    public class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject
        {
            get { return owner; }
        }

        public Transform transform
        {
            get { return owner.transform; }
        }

        public override string name
        {
            get { return owner != null ? owner.name : base.name; }
            set { if (owner != null) owner.name = value; else base.name = value; }
        }

        public string tag
        {
            get { return owner.tag; }
            set { owner.tag = value; }
        }

        public T GetComponent<T>() { return owner.GetComponent<T>(); }
        public Component GetComponent(Type type) { return owner.GetComponent(type); }
        public T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return owner.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return owner.GetComponentsInChildren<T>(includeInactive); }
        public Component GetComponentInChildren(Type type) { return owner.GetComponentInChildren(type); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) { return owner.GetComponentsInChildren(type, includeInactive); }
        public T GetComponentInParent<T>() { return owner.GetComponentInParent<T>(); }

        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { owner.SendMessageUpwards(methodName, value, options); }

        /// <summary>Called once a frame, after Update, for components on active objects (behaviours: when enabled).</summary>
        internal virtual void EngineFrame() { }

        /// <summary>Called after Instantiate copied the fields from the original.</summary>
        internal virtual void OnCopiedFrom(Component original, Func<object, object> remap) { }

        internal override void DestroyNow()
        {
            if (destroyed) return;
            if (owner != null && !owner.destroyed && this is Behaviour b)
            {
                b.Disabling();
            }
            destroyed = true;
            if (this is MonoBehaviour mb && mb.awoken) mb.CallMessage("OnDestroy");
            if (owner != null) owner.components.Remove(this);
        }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        internal bool enableCalled;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                // A destroyed behaviour only records the new flag here, with no error; Unity
                // throws MissingReferenceException when enabled is touched on a destroyed
                // component.
                if (owner == null || destroyed) return;
                if (value) Enabling(); else Disabling();
            }
        }

        public bool isActiveAndEnabled
        {
            get { return isEnabled && owner != null && owner.activeInHierarchy; }
        }

        internal void SetEnabledQuietly(bool value)
        {
            isEnabled = value;
        }

        internal void Enabling()
        {
            if (enableCalled || !isEnabled || !owner.activeInHierarchy || !owner.live) return;
            if (this is MonoBehaviour mb && !mb.awoken) return;
            enableCalled = true;
            if (this is MonoBehaviour m) m.CallMessage("OnEnable");
            else EngineEnabled();
        }

        /// <summary>Called when an engine behaviour (not a script) becomes enabled and active.</summary>
        internal virtual void EngineEnabled() { }

        internal void Disabling()
        {
            if (!enableCalled) return;
            enableCalled = false;
            if (this is MonoBehaviour m) m.CallMessage("OnDisable");
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal readonly List<KeyValuePair<float, string>> invokes = new List<KeyValuePair<float, string>>();

        public static void print(object message)
        {
            Debug.Log(message);
        }

        internal void Awaking()
        {
            if (awoken) return;
            awoken = true;
            CallMessage("Awake");
        }

        internal object CallMessage(string method, object arg = null, bool withArg = false)
        {
            MethodInfo m = Messages.Find(GetType(), method, withArg);
            if (m == null) return null;
            return Messages.Invoke(this, m, arg, withArg);
        }

        /// <summary>
        /// On an inactive object this stub still adds the coroutine, and Step then stops it at once
        /// with no message, so a finished Coroutine is returned; Unity instead logs an error, does
        /// not start the routine, and returns null.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) return null;
            var c = new Coroutine(this, routine);
            coroutines.Add(c);
            c.Step();
            return c;
        }

        public Coroutine StartCoroutine_Auto(IEnumerator routine)
        {
            return StartCoroutine(routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null) routine.Stop();
        }

        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine c in coroutines.ToList())
            {
                if (c.methodName == methodName) c.Stop();
            }
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in coroutines.ToList()) c.Stop();
        }

        internal void RunInvokes()
        {
            if (invokes.Count == 0) return;
            foreach (var due in invokes.Where(i => i.Key <= Time.time).ToList())
            {
                invokes.Remove(due);
                CallMessage(due.Value);
            }
        }
    }

    /// <summary>Finds and calls the engine's messages (Awake, Update, OnTriggerEnter, ...) by name, any access.</summary>
    internal static class Messages
    {
        static readonly Dictionary<(Type, string, bool), MethodInfo> cache = new Dictionary<(Type, string, bool), MethodInfo>();

        public static MethodInfo Find(Type type, string name, bool withArg)
        {
            var key = (type, name, withArg);
            if (cache.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == (withArg ? 1 : 0) && !m.IsGenericMethod);
                if (found != null) break;
            }
            cache[key] = found;
            return found;
        }

        public static object Invoke(MonoBehaviour target, MethodInfo m, object arg, bool withArg)
        {
            try
            {
                object result = m.Invoke(target, withArg ? new[] { arg } : null);
                if (result is IEnumerator routine && !target.destroyed) target.StartCoroutine(routine);
                return result;
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
            catch (ArgumentException e)
            {
                Debug.LogException(e);
                return null;
            }
        }
    }
}
