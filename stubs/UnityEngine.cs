// A plain stand-in of the Unity engine, so that these scripts build and run here: only the members that
// src/ and the example host call. Engine is the host's side of it: scenes, frames, input and the objects alive.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class SerializeField : Attribute { }
    public enum KeyCode { None, Escape }
    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public override string ToString() => "(" + x + ", " + y + ", " + z + ")";
    }

    public class GameObject
    {
        public string name;
        public readonly Transform transform = new Transform();
        public readonly List<Component> components = new List<Component>();
        internal bool kept, destroyed;
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public GameObject gameObject => this;

        public GameObject(string name)
        {
            this.name = name;
            transform.gameObject = this;
            Engine.objects.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component => (T)components.Find(c => c is T);

        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            activeSelf = value;
            // Unlike Unity, a real change of state also prints the object's name followed by shown
            // or hidden.
            Console.WriteLine(name + (value ? " shown" : " hidden"));
            Engine.Activate(this, value);
        }
    }

    public class Component
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
    }

    public class Transform : Component
    {
        Transform _parent;
        readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public Transform parent
        {
            get => _parent;
            set { _parent?.children.Remove(this); _parent = value; value?.children.Add(this); }
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, enabledNow, started;

        public static void DontDestroyOnLoad(GameObject target) => target.kept = true;

        public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Engine.now + Engine.Ms(time)));

        public void StartCoroutine(string methodName) => Engine.Start(this, methodName, (IEnumerator)Engine.Send(this, methodName));

        public void StartCoroutine(IEnumerator routine) => Engine.Start(this, null, routine);

        public void StopCoroutine(string methodName) => Engine.routines.ForEach(r => r.done |= r.owner == this && r.name == methodName);
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class AsyncOperation
    {
        internal string scene;
        public float progress;
        public bool allowSceneActivation = true;
        public bool isDone;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// These are kept in memory only and emptied by Engine.Reset, unlike Unity's PlayerPrefs,
        /// which persist on the device between runs.
        /// </summary>
        internal static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
        public static bool HasKey(string key) => prefs.ContainsKey(key);
        public static string GetString(string key) => prefs.TryGetValue(key, out object value) && value is string s ? s : "";
        public static void SetString(string key, string value) => prefs[key] = value;
        public static int GetInt(string key, int defaultValue = 0) => prefs.TryGetValue(key, out object value) && value is int i ? i : defaultValue;
        public static void SetInt(string key, int value) => prefs[key] = value;
    }

    public static class Application
    {
        /// <summary>
        /// This is a settable field here, so the host's offline and online lines can switch it; in
        /// Unity it is a read-only property reporting the device's real connection.
        /// </summary>
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        /// <summary>
        /// Unlike Unity, which opens the address in a browser or other app, this only prints it.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);
        public static void LoadLevel(string name) => Engine.LoadLevel(name);

        public static void Quit()
        {
            Console.WriteLine("Application quit");
            // Unlike Unity, nothing is shut down: the flag only stops the host's input loop and
            // any remaining frames of a wait.
            Engine.quit = true;
        }
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => key == Engine.key;
    }

    public static class Time
    {
        public static float timeScale = 1;
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class Engine
    {
        public static readonly List<GameObject> objects = new List<GameObject>();
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static string scene;
        public static bool quit;
        public static KeyCode key;
        internal static long now;
        internal static readonly List<(MonoBehaviour owner, string method, long at)> invokes = new List<(MonoBehaviour, string, long)>();
        internal static readonly List<Routine> routines = new List<Routine>();
        static List<Action> later = new List<Action>();
        static int frame;
        static string pending;
        static AsyncOperation loading;

        public static void Reset()
        {
            objects.Clear(); scenes.Clear(); invokes.Clear(); routines.Clear(); later.Clear(); PlayerPrefs.prefs.Clear();
            scene = pending = null; loading = null; quit = false; key = KeyCode.None; now = frame = 0;
            Time.timeScale = 1;
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        }

        internal static long Ms(float seconds) => (long)Math.Round(seconds * 1000);

        // An SDK's callback, run on the next frame.
        public static void Later(Action callback) => later.Add(callback);

        static bool Known(string name)
        {
            if (!scenes.ContainsKey(name)) Debug.LogError("Scene '" + name + "' couldn't be loaded: it is not in the build");
            return scenes.ContainsKey(name);
        }

        internal static void LoadLevel(string name)
        {
            if (Known(name)) pending = name;
        }

        internal static AsyncOperation LoadAsync(string name) => Known(name) ? loading = new AsyncOperation { scene = name } : null;

        public static void Load(string name)
        {
            foreach (GameObject g in objects.ToArray())
            {
                Transform root = g.transform;
                while (root.parent != null) root = root.parent;
                // Unlike Unity, objects dropped by a scene change get no OnDisable or OnDestroy;
                // they are only marked destroyed, which ends their coroutines and pending invokes.
                if (!root.gameObject.kept) { g.destroyed = true; objects.Remove(g); }
            }
            int first = objects.Count;
            scene = name;
            Console.WriteLine("Scene " + name);
            scenes[name]();
            foreach (GameObject g in objects.GetRange(first, objects.Count - first))
                if (g.transform.parent == null) Activate(g, true);
        }

        internal static void Activate(GameObject g, bool on)
        {
            if (on && !g.activeInHierarchy) return;
            foreach (Component c in g.components.ToArray())
            {
                if (!(c is MonoBehaviour m)) continue;
                if (on && !m.awoken) { m.awoken = true; Send(m, "Awake"); }
                if (m.enabledNow != on) { m.enabledNow = on; Send(m, on ? "OnEnable" : "OnDisable"); }
            }
            for (int i = 0; i < g.transform.childCount; i++)
                if (g.transform.GetChild(i).gameObject.activeSelf) Activate(g.transform.GetChild(i).gameObject, on);
        }

        internal static object Send(MonoBehaviour m, string method, params object[] args)
        {
            MethodInfo info = m.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return info?.Invoke(m, info.GetParameters().Length == 0 ? null : args);
        }

        static List<MonoBehaviour> Live()
        {
            List<MonoBehaviour> live = new List<MonoBehaviour>();
            foreach (GameObject g in objects)
                foreach (Component c in g.components)
                    if (c is MonoBehaviour m && m.enabledNow) live.Add(m);
            return live;
        }

        public static void Pause(bool paused) => Live().ForEach(m => Send(m, "OnApplicationPause", paused));

        internal static void Start(MonoBehaviour owner, string name, IEnumerator body)
        {
            Routine routine = new Routine { owner = owner, name = name, body = body };
            routines.Add(routine);
            routine.Step();
        }

        // One frame of the given length: time, Start, Update, due invokes, coroutines, a scene change, SDK callbacks.
        public static void Frame(float seconds)
        {
            frame++;
            now += Ms(seconds * Time.timeScale);
            List<Action> due = later;
            later = new List<Action>();
            List<MonoBehaviour> live = Live();
            foreach (MonoBehaviour m in live)
                if (!m.started && m.enabledNow) { m.started = true; Send(m, "Start"); }
            foreach (MonoBehaviour m in live)
                if (m.enabledNow) Send(m, "Update");
            foreach (var call in invokes.ToArray())
                if (call.owner.gameObject.destroyed) invokes.Remove(call);
                else if (call.at <= now) { invokes.Remove(call); Send(call.owner, call.method); }
            foreach (Routine routine in routines.ToArray()) routine.Step();
            routines.RemoveAll(r => r.done);
            // Unlike Unity, where progress follows the real loading work, it climbs a fixed 0.1
            // each frame, capped at 0.9; once it is at 0.9 with activation allowed, the scene
            // loads in that same frame.
            if (loading != null && loading.progress >= 0.9f && loading.allowSceneActivation)
            {
                loading.isDone = true;
                pending = loading.scene;
                loading = null;
            }
            else if (loading != null) loading.progress = Math.Min(0.9f, loading.progress + 0.1f);
            if (pending != null) { string name = pending; pending = null; Load(name); }
            due.ForEach(callback => callback());
            key = KeyCode.None;
        }

        internal class Routine
        {
            public MonoBehaviour owner;
            public string name;
            public IEnumerator body;
            public bool done;
            object wait;
            long until;
            int after;

            public void Step()
            {
                done |= owner.gameObject.destroyed;
                if (done || frame < after || now < until || (wait is AsyncOperation op && !op.isDone)) return;
                if (!body.MoveNext()) { done = true; return; }
                wait = body.Current;
                after = frame + 1;
                until = wait is WaitForSeconds w ? now + Ms(w.seconds) : 0;
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        string value = "";
        public string text
        {
            get => value;
            // Unlike Unity, a change of text is also printed as the object's name, a colon and the
            // new text.
            set { if (this.value != value) Console.WriteLine(gameObject.name + ": " + value); this.value = value; }
        }
    }

    public class Button : Component
    {
        public bool interactable = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static AsyncOperation LoadSceneAsync(string sceneName) => Engine.LoadAsync(sceneName);
    }
}
