// Stand-in for the Unity engine (it can't be had here): the player loop, scenes, messages, time, input and
// saved settings. Host is the side that Unity keeps to itself: the example calls it to build scenes and run frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        /// <summary>The scene builders, by the names that SceneManager.LoadScene takes.</summary>
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        public static int FrameCount { get; private set; }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> toDestroy = new List<Object>();
        internal static int loading;
        internal static string sceneName, sceneToLoad;
        static readonly List<Routine> routines = new List<Routine>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        class Routine { public MonoBehaviour owner; public IEnumerator body; public int frame; public float until; }

        /// <summary>A new run: nothing saved, the clock and the random generator from the start, then the scene.</summary>
        public static void Start(string scene)
        {
            PlayerPrefs.values.Clear();
            FrameCount = 0;
            Random.generator = new System.Random(0);
            Load(scene);
        }

        /// <summary>Keeps a GameObject out of the scene, as a prefab: it doesn't run, and Instantiate puts clones in.</summary>
        public static GameObject Prefab(GameObject original)
        {
            objects.Remove(original);
            return original;
        }

        /// <summary>One frame of 1/60 s, with these keys held. With press, each of them goes down anew.</summary>
        public static void Frame(KeyCode[] held, bool press)
        {
            Input.Hold(held, press);
            FrameCount++;
            foreach (var b in Object.FindObjectsOfType<MonoBehaviour>().Where(b => b.awoken && !b.started))
            {
                b.started = true;
                Send(b, "Start");
            }
            Each("FixedUpdate");
            Physics2D.Step();
            Each("Update");
            foreach (var r in routines.ToList())
            {
                if (!r.owner || !r.owner.gameObject.activeInHierarchy) routines.Remove(r);
                else if (r.frame < FrameCount && Time.time >= r.until - 1e-4f && !Advance(r)) routines.Remove(r);
            }
            foreach (var a in Object.FindObjectsOfType<Animator>()) a.Advance();
            Each("LateUpdate");
            foreach (var o in toDestroy.ToList()) Kill(o);
            toDestroy.Clear();
            if (sceneToLoad != null) Load(sceneToLoad);
            Input.EndFrame();
        }

        static void Load(string scene)
        {
            foreach (var o in objects.ToList()) Kill(o);
            routines.Clear();
            Physics2D.Clear();
            sceneName = scene;
            sceneToLoad = null;
            loading++;
            if (Scenes.TryGetValue(scene, out var build)) build();
            loading--;
            AwakeAll();
        }

        static void Kill(Object o)
        {
            if (o.destroyed) return;
            o.destroyed = true;
            if (o is Component c) c.gameObject.components.Remove(c);
            if (!(o is GameObject g)) return;
            foreach (var c2 in g.components) c2.destroyed = true;
            objects.Remove(g);
            foreach (var child in objects.Where(x => ReferenceEquals(x.transform.parent, g.transform)).ToList()) Kill(child);
        }

        static void Each(string message)
        {
            foreach (var b in Object.FindObjectsOfType<MonoBehaviour>())
                if (b.started && !b.destroyed && b.gameObject.activeInHierarchy) Send(b, message);
        }

        /// <summary>Awake for each behaviour of an active object that hasn't had it, unless a scene is being built.</summary>
        internal static void AwakeAll()
        {
            if (loading > 0) return;
            foreach (var b in Object.FindObjectsOfType<MonoBehaviour>().Where(b => !b.awoken))
            {
                b.awoken = true;
                Send(b, "Awake");
            }
        }

        /// <summary>Calls the method of that name, private or public, on each behaviour of the object.</summary>
        internal static void Send(GameObject target, string message, params object[] args)
        {
            if (target.activeInHierarchy)
                foreach (var b in target.components.OfType<MonoBehaviour>().ToList()) Send(b, message, args);
        }

        static void Send(MonoBehaviour b, string message, params object[] args)
        {
            var key = (b.GetType(), message);
            if (!messages.TryGetValue(key, out var method))
                messages[key] = method = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null || method.GetParameters().Length != args.Length) return;
            try { method.Invoke(b, args); }
            catch (TargetInvocationException e) { Console.Error.WriteLine(e.InnerException); }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            var r = new Routine { owner = owner, body = body };
            if (Advance(r)) routines.Add(r);
            return new Coroutine();
        }

        /// <summary>An owner of null takes the routine out on the next frame.</summary>
        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (var r in routines.Where(r => r.owner == owner)) r.owner = null;
        }

        static bool Advance(Routine r)
        {
            try
            {
                if (!r.body.MoveNext()) return false;
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
                return false;
            }
            r.frame = FrameCount;
            r.until = Time.time + (r.body.Current is YieldInstruction wait ? wait.seconds : 0);
            return true;
        }
    }

    public static class Time
    {
        public static float deltaTime => 1f / 60;
        public static float time => Host.FrameCount / 60f;
    }

    public static class Application
    {
        public static int targetFrameRate;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void LogWarning(object message) => Console.Error.WriteLine("Warning: " + message);
    }

    /// <summary>Kept for the run.</summary>
    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, float> values = new Dictionary<string, float>();
        public static void SetFloat(string key, float value) => values[key] = value;
        public static float GetFloat(string key, float defaultValue) => values.TryGetValue(key, out var v) ? v : defaultValue;
        public static void Save() { }
    }

    public enum KeyCode { A, D, S, W, F, R, Space, LeftControl, LeftAlt, RightShift, LeftArrow, RightArrow, UpArrow, DownArrow }

    /// <summary>The project's input axes: Horizontal, Vertical, Jump, Fire1, Fire2 and Talk.</summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        static readonly Dictionary<string, KeyCode> buttons = new Dictionary<string, KeyCode>
        {
            ["Jump"] = KeyCode.Space, ["Fire1"] = KeyCode.LeftControl, ["Fire2"] = KeyCode.LeftAlt, ["Talk"] = KeyCode.F,
        };

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetButtonDown(string buttonName) => down.Contains(buttons[buttonName]);

        public static float GetAxisRaw(string axisName) => axisName == "Horizontal"
            ? Axis(KeyCode.A, KeyCode.LeftArrow, KeyCode.D, KeyCode.RightArrow)
            : Axis(KeyCode.S, KeyCode.DownArrow, KeyCode.W, KeyCode.UpArrow);

        static float Axis(KeyCode minus, KeyCode minus2, KeyCode plus, KeyCode plus2) =>
            (held.Contains(plus) || held.Contains(plus2) ? 1 : 0) - (held.Contains(minus) || held.Contains(minus2) ? 1 : 0);

        internal static void Hold(KeyCode[] keys, bool press)
        {
            foreach (var k in keys)
                if (press || !held.Contains(k)) down.Add(k);
            held.Clear();
            held.UnionWith(keys);
        }

        internal static void EndFrame() => down.Clear();
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        /// <summary>At the end of the frame every object goes and the host's builder for that name runs.</summary>
        public static void LoadScene(string sceneName) => Host.sceneToLoad = sceneName;
        public static Scene GetActiveScene() => new Scene { name = Host.sceneName };
    }
}
