// Stand-in for the Unity engine: game objects, their components, activation, tags and finds.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        static readonly List<GameObject> all = new List<GameObject>();

        internal readonly List<Component> components = new List<Component>();
        Transform ownTransform;
        bool selfActive = true;
        internal bool keptOnLoad;
        /// <summary>False for prefabs kept by the host as assets: not in the scene, never awoken.</summary>
        internal bool live = true;

        /// <summary>
        /// Any string is accepted as a tag here. Unity throws when an undefined tag is assigned,
        /// and it exposes tag as a property rather than a field.
        /// </summary>
        public string tag = "Untagged";
        /// <summary>
        /// Any int is stored as the layer. Unity accepts only 0 to 31 and logs an error for
        /// anything else.
        /// </summary>
        public int layer;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, new Type[0]) { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            ownTransform = new Transform();
            Attach(ownTransform);
            all.Add(this);
            foreach (Type t in components) AddComponent(t);
        }

        internal static IEnumerable<GameObject> AllGameObjects()
        {
            return all.Where(g => !g.destroyed && g.live).ToList();
        }

        public Transform transform
        {
            get { return ownTransform; }
        }

        public bool activeSelf
        {
            get { return selfActive; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (!selfActive || destroyed) return false;
                Transform p = ownTransform.parent;
                return p == null || p.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (selfActive == value) return;
            bool wasActive = activeInHierarchy;
            selfActive = value;
            // As in the engine, OnDisable already sees the object inactive.
            if (!value && wasActive) Deactivating();
            if (value && activeInHierarchy) EngineLoop.Awaken(this);
        }

        internal void ActiveChanged(bool nowActive)
        {
            if (!live) return;
            if (nowActive) EngineLoop.Awaken(this);
            else Deactivating();
        }

        void Deactivating()
        {
            foreach (Transform child in ownTransform.Children())
            {
                if (child.gameObject.selfActive) child.gameObject.Deactivating();
            }
            foreach (Component c in components.ToList())
            {
                if (c is Behaviour b) b.Disabling();
                if (c is MonoBehaviour mb) mb.StopAllCoroutines();
            }
        }

        void Attach(Component c)
        {
            c.owner = this;
            components.Add(c);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                return type == ownTransform.GetType() ? ownTransform : ReplaceTransform(type);
            }
            var c = (Component)Activator.CreateInstance(type, true);
            FieldCopier.FillSerialized(c, 0);
            // RequireComponent attributes on the type are not looked at, so the components they
            // name are not added. Unity adds them along with the component.
            Attach(c);
            if (live && activeInHierarchy && !EngineLoop.building)
            {
                if (c is MonoBehaviour mb) mb.Awaking();
                if (c is Behaviour b) b.Enabling();
            }
            return c;
        }

        /// <summary>Turns the plain transform into a RectTransform, keeping its place in the hierarchy.</summary>
        Transform ReplaceTransform(Type type)
        {
            var t = (Transform)Activator.CreateInstance(type, true);
            Transform old = ownTransform;
            old.MoveInto(t);
            components[components.IndexOf(old)] = t;
            t.owner = this;
            ownTransform = t;
            old.destroyed = true;
            return t;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T t && !c.destroyed) return t;
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            return components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);
        }

        public T[] GetComponents<T>()
        {
            return components.Where(c => !c.destroyed).OfType<T>().ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var found = new List<T>();
            Collect(found, includeInactive);
            return found.ToArray();
        }

        void Collect<T>(List<T> found, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return;
            found.AddRange(GetComponents<T>());
            foreach (Transform child in ownTransform.Children()) child.gameObject.Collect(found, includeInactive);
        }

        public Component GetComponentInChildren(Type type)
        {
            return GetComponentsInChildren(type, false).FirstOrDefault();
        }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            return GetComponentsInChildren<Component>(includeInactive).Where(type.IsInstanceOfType).ToArray();
        }

        public T GetComponentInParent<T>()
        {
            return GetComponentsInParent<T>().FirstOrDefault();
        }

        public T[] GetComponentsInParent<T>()
        {
            var found = new List<T>();
            for (Transform t = ownTransform; t != null; t = t.parent)
            {
                if (t.gameObject.activeInHierarchy) found.AddRange(t.gameObject.GetComponents<T>());
            }
            return found.ToArray();
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            SendMessage(methodName, null, options);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!Deliver(methodName, value) && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool any = false;
            for (Transform t = ownTransform; t != null; t = t.parent) any |= t.gameObject.Deliver(methodName, value);
            if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        internal bool Deliver(string methodName, object value)
        {
            if (!activeInHierarchy) return false;
            bool any = false;
            foreach (MonoBehaviour mb in components.OfType<MonoBehaviour>().ToList())
            {
                if (mb.destroyed) continue;
                var withArg = Messages.Find(mb.GetType(), methodName, true);
                if (withArg != null && (value == null || withArg.GetParameters()[0].ParameterType.IsInstanceOfType(value)))
                {
                    any = true;
                    Messages.Invoke(mb, withArg, value, true);
                    continue;
                }
                var noArg = Messages.Find(mb.GetType(), methodName, false);
                if (noArg != null)
                {
                    any = true;
                    Messages.Invoke(mb, noArg, null, false);
                }
            }
            return any;
        }

        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                string[] parts = name.Trim('/').Split(new[] { '/' }, 2);
                foreach (GameObject root in AllGameObjects().Where(g => g.transform.parent == null && g.name == parts[0] && g.activeInHierarchy))
                {
                    Transform t = root.transform.Find(parts[1]);
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
                return null;
            }
            return AllGameObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }

        public static GameObject FindWithTag(string tag)
        {
            return FindGameObjectWithTag(tag);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // An undefined tag gives null here, the same as a tag no active object carries. Unity
            // throws for a tag that is not defined.
            return AllGameObjects().FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return AllGameObjects().Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
        }

        internal override void DestroyNow()
        {
            if (destroyed) return;
            if (activeInHierarchy && live) Deactivating();
            foreach (Transform child in ownTransform.Children().ToList()) child.gameObject.DestroyNow();
            foreach (Component c in components.ToList())
            {
                if (c is MonoBehaviour mb && mb.awoken)
                {
                    mb.destroyed = false;
                    mb.CallMessage("OnDestroy");
                }
                c.destroyed = true;
            }
            destroyed = true;
            if (ownTransform.parent != null) ownTransform.parent.RemoveChild(ownTransform);
            all.Remove(this);
        }

        internal GameObject CloneHierarchy(Dictionary<Object, Object> map)
        {
            var copy = new GameObject(name);
            if (ownTransform.GetType() != typeof(Transform)) copy.AddComponent(ownTransform.GetType());
            copy.tag = tag;
            copy.layer = layer;
            copy.selfActive = selfActive;
            map[this] = copy;
            map[ownTransform] = copy.ownTransform;
            copy.ownTransform.CopyLocal(ownTransform);
            foreach (Component c in components)
            {
                if (c is Transform || c.destroyed) continue;
                var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(cc);
                if (c is Behaviour b) ((Behaviour)cc).SetEnabledQuietly(b.enabled);
                map[c] = cc;
            }
            foreach (Transform child in ownTransform.Children())
            {
                GameObject childCopy = child.gameObject.CloneHierarchy(map);
                childCopy.ownTransform.SetParent(copy.ownTransform, false);
            }
            return copy;
        }

        internal void MarkAsset()
        {
            live = false;
            all.Remove(this);
            foreach (Transform child in ownTransform.Children()) child.gameObject.MarkAsset();
        }
    }
}
