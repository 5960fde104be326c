// Stand-in for the Unity engine: the player loop (scenes, frames, destruction) that the host drives.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class EngineLoop
    {
        static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        static readonly List<KeyValuePair<Object, float>> toDestroy = new List<KeyValuePair<Object, float>>();
        static object pendingLevel;
        internal static bool building;

        /// <summary>Set by Application.Quit: the host stops.</summary>
        public static bool quitRequested { get; internal set; }

        /// <summary>Registers a scene builder under its name; the order of registration is the build order.</summary>
        public static void RegisterScene(string name, Action build)
        {
            scenes.Add(new KeyValuePair<string, Action>(name, build));
        }

        /// <summary>Marks a host-built object as a prefab asset: out of the scene, never awoken, kept across loads.</summary>
        public static T Prefab<T>(T obj) where T : Object
        {
            GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
            go.MarkAsset();
            return obj;
        }

        /// <summary>Ends the running game: every object goes, time and input start again (a new run of the program).</summary>
        public static void Reset()
        {
            foreach (GameObject go in GameObject.AllGameObjects().Where(g => g.transform.parent == null)) go.DestroyNow();
            toDestroy.Clear();
            pendingLevel = null;
            quitRequested = false;
            Time.timeScale = 1f;
            Input.Reset();
            PlayerPrefs.Reload();
        }

        /// <summary>Loads the first scene in build order at once.</summary>
        public static void Start()
        {
            LoadNow(0);
        }

        /// <summary>Loads a scene by name at once (the host and tests use it to begin elsewhere).</summary>
        public static void Start(string sceneName)
        {
            LoadNow(sceneName);
        }

        public static void Run(float seconds)
        {
            int frames = Mathf.Max(1, Mathf.RoundToInt(seconds / Time.FrameLength));
            for (int i = 0; i < frames && !quitRequested; i++) Frame();
        }

        internal static void RequestLoad(object level)
        {
            pendingLevel = level;
        }

        internal static void QueueDestroy(Object obj, float at)
        {
            toDestroy.Add(new KeyValuePair<Object, float>(obj, at));
        }

        internal static void RequestQuit()
        {
            quitRequested = true;
            PlayerPrefs.Save();
        }

        static List<T> Live<T>(bool onlyEnabled = true) where T : Component
        {
            var list = new List<T>();
            foreach (GameObject go in GameObject.AllGameObjects())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components)
                {
                    if (c is T t && !c.destroyed && (!onlyEnabled || !(c is Behaviour b) || b.enabled)) list.Add(t);
                }
            }
            return list;
        }

        static void Each(List<MonoBehaviour> list, string message)
        {
            foreach (MonoBehaviour mb in list)
            {
                if (mb && mb.isActiveAndEnabled && mb.started) mb.CallMessage(message);
            }
        }

        public static void Frame()
        {
            Time.Advance();
            List<MonoBehaviour> behaviours = Live<MonoBehaviour>();
            foreach (MonoBehaviour mb in behaviours)
            {
                if (mb && mb.isActiveAndEnabled && !mb.started)
                {
                    mb.started = true;
                    mb.CallMessage("Start");
                }
            }
            if (Time.timeScale > 0)
            {
                // FixedUpdate and the physics step run exactly once per frame whenever the time
                // scale is above zero. Unity instead runs them as many times as the fixed timestep
                // fits into the elapsed time, which can be zero or several times in one frame.
                Each(behaviours, "FixedUpdate");
                Physics.FixedStep();
            }
            Each(behaviours, "Update");
            foreach (MonoBehaviour mb in Live<MonoBehaviour>(false)) mb.RunInvokes();
            RunCoroutines(false);
            foreach (Component c in Live<Component>()) c.EngineFrame();
            Each(behaviours, "LateUpdate");
            GUI.BeginFrame();
            // OnGUI is called once per frame here, between one BeginFrame and EndFrame. Unity
            // calls it at least twice per frame, once for layout and once for repaint, and again
            // for each input event.
            Each(Live<MonoBehaviour>(), "OnGUI");
            GUI.EndFrame();
            RunCoroutines(true);
            Input.EndFrame();
            DestroyDue();
            if (pendingLevel != null)
            {
                object level = pendingLevel;
                pendingLevel = null;
                LoadNow(level);
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (MonoBehaviour mb in Live<MonoBehaviour>(false))
            {
                foreach (Coroutine c in mb.coroutines.ToList())
                {
                    if (c.Ready(endOfFrame)) c.Step();
                }
            }
        }

        static void DestroyDue()
        {
            foreach (var due in toDestroy.Where(d => d.Value <= Time.time).ToList())
            {
                toDestroy.Remove(due);
                if (due.Key) due.Key.DestroyNow();
            }
        }

        static void LoadNow(object level)
        {
            int index = level is int i ? i : scenes.FindIndex(s => s.Key == (string)level);
            if (index < 0 || index >= scenes.Count)
            {
                Debug.LogError("Scene '" + level + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            foreach (GameObject go in GameObject.AllGameObjects().Where(g => g.transform.parent == null && !g.keptOnLoad))
            {
                go.DestroyNow();
            }
            toDestroy.RemoveAll(d => !d.Key);
            Application.loadedLevel = index;
            Application.loadedLevelName = scenes[index].Key;
            Time.levelLoadTime = Time.time;
            var kept = GameObject.AllGameObjects().ToList();
            building = true;
            try
            {
                scenes[index].Value();
            }
            finally
            {
                building = false;
            }
            foreach (GameObject go in GameObject.AllGameObjects().Where(g => !kept.Contains(g) && g.transform.parent == null).ToList())
            {
                Awaken(go);
            }
            foreach (GameObject go in kept)
            {
                if (go) go.Deliver("OnLevelWasLoaded", index);
            }
            DestroyDue(); // copies that destroy themselves in Awake go before their Start, as in the engine
        }

        /// <summary>Awake and OnEnable for the active behaviours of an object and its children, as they become active.</summary>
        internal static void Awaken(GameObject go)
        {
            if (building || !go.live || !go.activeInHierarchy) return;
            foreach (Component c in go.components.ToList())
            {
                if (c.destroyed) continue;
                if (c is MonoBehaviour mb) mb.Awaking();
                if (c is Behaviour b) b.Enabling();
            }
            foreach (Transform child in go.transform.Children())
            {
                if (child.gameObject.activeSelf) Awaken(child.gameObject);
            }
        }
    }
}
