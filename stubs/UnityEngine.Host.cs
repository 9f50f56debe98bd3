// Stand-in for the Unity engine's player loop and scene loading, driven by the host program:
// the host registers a builder per scene, loads one, and runs frames.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineHost
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<GameObject> built = new List<GameObject>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<WWW> requests = new List<WWW>();
        internal static bool building;
        internal static int frameCount;
        internal static Stopwatch clock = Stopwatch.StartNew();
        private static double lastFrame;
        private static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        private static List<KeyValuePair<string, LoadSceneMode>> pending = new List<KeyValuePair<string, LoadSceneMode>>();

        /// <summary>Every scene the scripts asked for, in order.</summary>
        public static List<string> ScenesRequested = new List<string>();
        /// <summary>Every URL passed to Application.OpenURL.</summary>
        public static List<string> OpenedUrls = new List<string>();
        public static bool QuitRequested;
        /// <summary>The fingers on the screen, set by the host.</summary>
        public static List<Touch> Touches = new List<Touch>();

        public static IEnumerable<GameObject> Objects
        {
            get { return objects.ToArray(); }
        }

        public static bool Idle
        {
            get
            {
                foreach (GameObject go in objects)
                {
                    if (go.activeInHierarchy && go.components.Exists(c => !c.started && c.Enabled))
                    {
                        return false;
                    }
                }
                return coroutines.Count == 0 && pending.Count == 0 && requests.Count == 0;
            }
        }

        /// <summary>Destroys every object and forgets scenes, coroutines and what was recorded.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray())
            {
                go.DestroyTree();
            }
            objects.Clear();
            coroutines.Clear();
            requests.Clear();
            scenes.Clear();
            pending.Clear();
            ScenesRequested.Clear();
            OpenedUrls.Clear();
            Touches.Clear();
            QuitRequested = false;
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        }

        public static void RegisterScene(string name, Action builder)
        {
            scenes[name] = builder;
        }

        internal static void Request(string name, LoadSceneMode mode)
        {
            ScenesRequested.Add(name);
            pending.Add(new KeyValuePair<string, LoadSceneMode>(name, mode));
        }

        /// <summary>Loads a scene now: Single destroys the current objects, then the builder runs,
        /// its objects get Awake and OnEnable, and every behaviour gets OnLevelWasLoaded.</summary>
        public static void LoadScene(string name, LoadSceneMode mode = LoadSceneMode.Single)
        {
            Action builder;
            if (!scenes.TryGetValue(name, out builder))
            {
                return;
            }
            if (mode == LoadSceneMode.Single)
            {
                foreach (GameObject go in objects.ToArray())
                {
                    go.DestroyTree();
                }
            }
            built.Clear();
            building = true;
            try
            {
                builder();
            }
            finally
            {
                building = false;
            }
            foreach (GameObject go in built.ToArray())
            {
                if (go.transform.parent == null)
                {
                    go.SendActivation();
                }
            }
            foreach (GameObject go in objects.ToArray())
            {
                foreach (Component c in go.components.ToArray())
                {
                    if (go.activeInHierarchy && c.Enabled)
                    {
                        c.Send("OnLevelWasLoaded", 0);
                    }
                }
            }
        }

        /// <summary>One frame: Start before the first Update, Update on active behaviours, then the
        /// coroutines whose wait is over, then the scene loads asked for.</summary>
        public static void Frame()
        {
            double now = clock.Elapsed.TotalSeconds;
            Time.deltaTime = (float)(now - lastFrame);
            lastFrame = now;
            frameCount++;
            // A finished request still counts for this frame, so whoever polls it sees it done.
            requests.RemoveAll(r => r.isDone);
            List<Component> live = new List<Component>();
            foreach (GameObject go in objects.ToArray())
            {
                if (go.activeInHierarchy)
                {
                    live.AddRange(go.components);
                }
            }
            foreach (Component c in live)
            {
                if (!c.started && !c.destroyed && c.Enabled && c.gameObject.activeInHierarchy)
                {
                    c.started = true;
                    c.Send("Start");
                }
            }
            foreach (Component c in live)
            {
                if (c.started && !c.destroyed && c.Enabled && c.gameObject.activeInHierarchy)
                {
                    c.Send("Update");
                }
            }
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (coroutines.Contains(co) && co.Ready)
                {
                    co.Step();
                }
            }
            KeyValuePair<string, LoadSceneMode>[] loads = pending.ToArray();
            pending.Clear();
            foreach (KeyValuePair<string, LoadSceneMode> load in loads)
            {
                LoadScene(load.Key, load.Value);
            }
        }

        /// <summary>Runs frames until nothing is waiting (Starts, coroutines, requests, scene loads) or the
        /// time is up; true when it went idle.</summary>
        public static bool RunUntilIdle(float maxSeconds = 10f)
        {
            double end = clock.Elapsed.TotalSeconds + maxSeconds;
            do
            {
                Frame();
                Thread.Sleep(1);
            } while (!Idle && clock.Elapsed.TotalSeconds < end);
            return Idle;
        }

        /// <summary>Runs frames for the given real time.</summary>
        public static void RunFor(float seconds)
        {
            double end = clock.Elapsed.TotalSeconds + seconds;
            do
            {
                Frame();
                Thread.Sleep(1);
            } while (clock.Elapsed.TotalSeconds < end);
        }
    }

    public static class Time
    {
        public static float deltaTime;

        public static float realtimeSinceStartup
        {
            get { return (float)EngineHost.clock.Elapsed.TotalSeconds; }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone = true;
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            EngineHost.Request(sceneName, mode);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            EngineHost.Request(sceneName, mode);
            return new AsyncOperation();
        }
    }
}
