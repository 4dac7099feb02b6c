// Stand-in for the Unity engine's player loop, driven by the host (example/ or a test): not the
// real engine. Host.Frame runs one frame: Start, FixedUpdate and physics, Update, due Invokes,
// coroutines and Destroys, then a pending scene load. Also Time, Debug, PlayerPrefs, Screen,
// SleepTimeout, AudioListener and SceneManager, which the scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityStandardAssets.CrossPlatformInput;

namespace UnityEngine
{
    public static class Host
    {
        public static Dictionary<string, Action> Scenes = new Dictionary<string, Action>();

        internal static List<GameObject> objects = new List<GameObject>();
        internal static bool building;
        internal static double now;
        internal static string activeScene = "";
        static string pendingScene;
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly List<(MonoBehaviour owner, string method, double at)> invokes = new List<(MonoBehaviour, string, double)>();
        static readonly List<(Object target, double at)> destroys = new List<(Object, double)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            now += deltaTime;
            Time.time = (float)now;
            Time.frameCount++;
            ForEachBehaviour(StartIfNeeded);
            // FixedUpdate runs exactly once per frame with that frame's delta. Unity runs it on
            // its own fixed timestep, zero or more times a frame.
            ForEachBehaviour(b => Call(b, "FixedUpdate"));
            Physics.Step(deltaTime);
            ForEachBehaviour(b => { StartIfNeeded(b); Call(b, "Update"); });
            foreach (var inv in invokes.Where(i => i.at <= now + 1e-6).ToList())
            {
                invokes.Remove(inv);
                if (inv.owner) Call(inv.owner, inv.method);
            }
            foreach (Coroutine r in routines.ToList())
                if (!r.done && r.frame < Time.frameCount && r.resumeAt <= now + 1e-6 && (r.waitFor == null || r.waitFor.done))
                    Step(r);
            routines.RemoveAll(r => r.done);
            foreach (var d in destroys.Where(d => d.at <= now + 1e-6).ToList())
            {
                destroys.Remove(d);
                DestroyNow(d.target);
            }
            if (pendingScene != null) LoadPendingScene();
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / 0.02f);
            for (int i = 0; i < frames; i++) Frame(0.02f);
        }

        public static void Reset()
        {
            foreach (GameObject go in objects) go.destroyed = true;
            objects.Clear();
            routines.Clear();
            invokes.Clear();
            destroys.Clear();
            pendingScene = null;
            activeScene = "";
            now = 0;
            Time.time = 0;
            Time.deltaTime = 0;
            Time.frameCount = 0;
            PlayerPrefs.DeleteAll();
            AudioListener.volume = 1f;
            Random.InitState(0);
            Physics.Reset();
            CrossPlatformInputManager.Reset();
        }

        static void ForEachBehaviour(Action<MonoBehaviour> action)
        {
            foreach (GameObject go in objects.ToArray())
                foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToArray())
                    if (go.activeInHierarchy && b.enabled && b.awoken && !b.destroyed) action(b);
        }

        static void StartIfNeeded(MonoBehaviour b)
        {
            if (b.started) return;
            b.started = true;
            Call(b, "Start");
        }

        // Awake (first activation) and OnEnable for every behaviour of an object that is now active.
        internal static void Wake(GameObject root)
        {
            if (building) return;
            foreach (GameObject go in ActiveTree(root))
                foreach (Behaviour b in go.components.OfType<Behaviour>().ToArray()) WakeOne(b);
        }

        internal static void WakeOne(Behaviour b)
        {
            if (building || b.destroyed || !b.gameObject.activeInHierarchy) return;
            if (!b.awoken)
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            if (b.enabled && b.gameObject.activeInHierarchy) Call(b, "OnEnable");
        }

        // OnDisable for a deactivated object; its coroutines stop, as in Unity.
        internal static void Sleep(GameObject go)
        {
            foreach (Behaviour b in go.components.OfType<Behaviour>().ToArray())
            {
                if (b.awoken && b.enabled) Call(b, "OnDisable");
                if (b is MonoBehaviour m) StopRoutines(m);
            }
        }

        internal static List<GameObject> ActiveTree(GameObject root)
        {
            var list = new List<GameObject>();
            if (!root.activeInHierarchy) return list;
            list.Add(root);
            foreach (Transform child in root.transform.children.ToArray()) list.AddRange(ActiveTree(child.gameObject));
            return list;
        }

        // Calls a message or method by name, public or private, with the arguments it takes.
        internal static object Call(Behaviour target, string name, params object[] args)
        {
            MethodInfo m = Find(target.GetType(), name, args.Length);
            if (m == null) return null;
            object[] values = args.Select((a, i) => a is IConvertible && !(a is string) && m.GetParameters()[i].ParameterType.IsPrimitive
                ? Convert.ChangeType(a, m.GetParameters()[i].ParameterType) : a).ToArray();
            object result;
            try { result = m.Invoke(target, values); }
            catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
            if (result is IEnumerator routine && target is MonoBehaviour mb) StartRoutine(mb, routine);
            return result;
        }

        static MethodInfo Find(Type type, string name, int argCount)
        {
            if (methods.TryGetValue((type, name + argCount), out MethodInfo cached)) return cached;
            MethodInfo found = null;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argCount);
            methods[(type, name + argCount)] = found;
            return found;
        }

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine)
        {
            var r = new Coroutine { owner = owner, routine = routine };
            Step(r);
            if (!r.done) routines.Add(r);
            return r;
        }

        static void Step(Coroutine r)
        {
            if (!r.owner || !r.owner.gameObject.activeInHierarchy || !r.routine.MoveNext())
            {
                r.done = true;
                return;
            }
            r.frame = Time.frameCount;
            r.resumeAt = now + (r.routine.Current is WaitForSeconds w ? w.seconds : 0);
            r.waitFor = r.routine.Current as Coroutine;
        }

        internal static void StopRoutines(MonoBehaviour owner)
        {
            foreach (Coroutine r in routines.Where(r => r.owner == (Object)owner)) r.done = true;
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float delay) { invokes.Add((owner, method, now + delay)); }

        internal static void ScheduleDestroy(Object target, float delay)
        {
            if (target) destroys.Add((target, now + delay));
        }

        static void DestroyNow(Object target)
        {
            if (!target) return;
            if (target is GameObject go)
            {
                foreach (GameObject g in ActiveTree(go)) Sleep(g);
                go.transform.SetParent(null, false);
                MarkDestroyed(go);
            }
            else if (target is Component c)
            {
                if (c is Behaviour b && b.awoken && b.enabled && c.gameObject.activeInHierarchy) Call(b, "OnDisable");
                if (c is MonoBehaviour m) StopRoutines(m);
                c.gameObject.RemoveComponent(c);
                c.destroyed = true;
            }
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            objects.Remove(go);
            foreach (Component c in go.components) c.destroyed = true;
            foreach (Transform child in go.transform.children) MarkDestroyed(child.gameObject);
        }

        internal static void LoadScene(string name) { pendingScene = name; }

        static void LoadPendingScene()
        {
            string name = pendingScene;
            pendingScene = null;
            foreach (GameObject go in objects.Where(g => g.transform.parent == null && !g.keep).ToList()) DestroyNow(go);
            activeScene = name;
            if (!Scenes.TryGetValue(name, out Action builder)) throw new InvalidOperationException("No builder for scene " + name);
            int first = objects.Count;
            building = true;
            try { builder(); }
            finally { building = false; }
            foreach (GameObject go in objects.Skip(first).Where(g => g.transform.parent == null).ToList()) Wake(go);
        }
    }

    public static class Time
    {
        public static float deltaTime;
        public static float time;
        public static int frameCount;
    }

    public static class Debug
    {
        /// <summary>
        /// Messages go to standard error instead of Unity's console and log, which keeps them apart
        /// from the status lines on standard output.
        /// </summary>
        public static void Log(object message) { Console.Error.WriteLine(message); }
        public static void LogWarning(object message) { Console.Error.WriteLine("Warning: " + message); }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in memory for the process and are cleared by Host.Reset. Unity's
        /// PlayerPrefs keep them on disk between runs, and they also store floats and strings,
        /// which this class does not.
        /// </summary>
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static void DeleteAll() { values.Clear(); }
    }

    public static class Screen
    {
        public static int sleepTimeout = SleepTimeout.SystemSetting;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class AudioListener
    {
        public static float volume = 1f;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { Host.LoadScene(sceneName); }
        public static Scene GetActiveScene() { return new Scene { name = Host.activeScene }; }
    }
}
