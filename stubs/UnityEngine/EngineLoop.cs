// Stand-in for Unity's player loop and scene loading: one call of Frame runs a frame in game time
// (fixed physics steps, Start and Update, coroutines, animator clip events, tweens), as the engine
// would. The start (example/) builds the scenes and calls Frame; nothing here knows the game. Also
// the engine's static services: Time, Input (fed by the start), Screen, Application, Debug,
// Handheld, Resources (text assets beside the build) and PlayerPrefs (kept in a file).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        internal static readonly List<Transform> roots = new List<Transform>();
        internal static bool loading;
        static readonly Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();
        static float fixedClock;
        static int pendingScene = -1;

        /// <summary>Raised once a frame after Update and coroutines (tweens hook here).</summary>
        public static event Action frameEnd;

        /// <summary>Exceptions thrown by game code, logged and survived as Unity does.</summary>
        public static int exceptions;

        public static IEnumerable<Transform> Roots => roots.ToList();

        internal static IEnumerable<Transform> AllTransforms()
        {
            var stack = new Stack<Transform>(roots.AsEnumerable().Reverse());
            while (stack.Count > 0)
            {
                var t = stack.Pop();
                yield return t;
                for (int i = t.children.Count - 1; i >= 0; i--) stack.Push(t.children[i]);
            }
        }

        static List<T> Active<T>() where T : Component
        {
            var list = new List<T>();
            foreach (var t in AllTransforms().ToList())
                if (t.gameObject.activeInHierarchy)
                    foreach (var c in t.gameObject.components) if (c is T x && !c.destroyed) list.Add(x);
            return list;
        }

        /// <summary>Builds a scene: its objects wake (Awake, OnEnable) once all of them exist.</summary>
        public static void BuildScene(Action build)
        {
            loading = true;
            try { build(); }
            finally { loading = false; }
            foreach (var root in roots.ToList()) if (root.gameObject.activeInHierarchy) Activate(root.gameObject);
        }

        internal static void RequestScene(int index) => pendingScene = index;

        public static void Frame(float dt)
        {
            WWW.CompletePending();
            Time.Advance(dt);
            Input.BeginFrame();
            fixedClock += Time.deltaTime;
            // The accumulated time has no cap here, so one long frame runs every fixed step that
            // fits in it. Unity stops at Time.maximumDeltaTime.
            while (fixedClock >= Time.fixedDeltaTime)
            {
                fixedClock -= Time.fixedDeltaTime;
                Time.inFixedStep = true;
                foreach (var b in Active<MonoBehaviour>()) if (b.enabled && b.started && b.gameObject.activeInHierarchy) Call(b, "FixedUpdate");
                Physics.Step(Time.fixedDeltaTime);
                Time.inFixedStep = false;
            }
            foreach (var b in Active<Behaviour>())
                if (b.enabled && b.awoken && !b.started && b.gameObject.activeInHierarchy) { b.started = true; Call(b, "Start"); }
            foreach (var b in Active<Behaviour>())
                if (b.enabled && b.started && b.gameObject.activeInHierarchy && !b.destroyed) Call(b, "Update");
            foreach (var b in Active<MonoBehaviour>())
                if (b.coroutines != null)
                    foreach (var co in b.coroutines.ToList())
                        if (co.frame < Time.frameCount && co.Ready() && b.gameObject.activeInHierarchy) Resume(b, co);
            frameEnd?.Invoke();
            Input.EndFrame();
            if (pendingScene >= 0)
            {
                int index = pendingScene;
                pendingScene = -1;
                foreach (var root in roots.ToList()) if (!root.gameObject.keepOnLoad) DestroyObject(root.gameObject);
                BuildScene(() => SceneManagement.SceneManager.builder(index));
            }
        }

        /// <summary>Sends a message to every active behaviour, as the system's pause does.</summary>
        public static void SendToAll(string methodName, object value)
        {
            foreach (var b in Active<MonoBehaviour>()) Call(b, methodName, value);
        }

        internal static void Activate(GameObject go)
        {
            var list = new List<Component>();
            foreach (var t in Subtree(go.transform)) list.AddRange(t.gameObject.components);
            foreach (var c in list) if (c.gameObject.activeInHierarchy && !c.destroyed) Wake(c);
        }

        internal static void Wake(Component c)
        {
            if (!c.awoken)
            {
                c.awoken = true;
                Call(c, "Awake");
            }
            if (c is Behaviour b && b.enabled && c.gameObject.activeInHierarchy) Enable(c);
        }

        internal static void Enable(Component c)
        {
            if (c.enableSent) return;
            c.enableSent = true;
            Call(c, "OnEnable");
        }

        internal static void Disable(Component c)
        {
            if (!c.enableSent) return;
            c.enableSent = false;
            Call(c, "OnDisable");
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (var t in Subtree(go.transform).ToList())
                foreach (var c in t.gameObject.components.ToList())
                {
                    c.coroutines?.Clear();
                    Disable(c);
                }
        }

        /// <summary>
        /// No OnDestroy message reaches the destroyed components here, unlike Unity, which calls
        /// OnDestroy on each behaviour that had been awoken.
        /// </summary>
        internal static void DestroyObject(GameObject go)
        {
            if (go.destroyed) return;
            if (go.activeInHierarchy) Deactivate(go);
            foreach (var t in Subtree(go.transform).ToList())
            {
                t.gameObject.destroyed = true;
                foreach (var c in t.gameObject.components) c.destroyed = true;
            }
            if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
            else roots.Remove(go.transform);
        }

        static IEnumerable<Transform> Subtree(Transform t)
        {
            yield return t;
            foreach (var c in t.children.ToList())
                foreach (var d in Subtree(c)) yield return d;
        }

        internal static void Resume(MonoBehaviour b, Coroutine co)
        {
            co.frame = Time.frameCount;
            try
            {
                if (co.routine.MoveNext()) co.Wait(co.routine.Current);
                else b.coroutines.Remove(co);
            }
            catch (Exception e)
            {
                b.coroutines.Remove(co);
                Report(e);
            }
        }

        /// <summary>Calls a method by name (public or not), with one argument when one is given.</summary>
        internal static void Call(Component c, string name, object arg = null)
        {
            var key = (c.GetType(), name, arg != null);
            if (!methods.TryGetValue(key, out var m))
            {
                for (var t = c.GetType(); t != null && m == null; t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == (arg != null ? 1 : 0));
                methods[key] = m;
            }
            if (m == null) return;
            try { m.Invoke(c, arg != null ? new[] { arg } : null); }
            catch (TargetInvocationException e) { Report(e.InnerException); }
        }

        static void Report(Exception e)
        {
            exceptions++;
            Console.WriteLine("[exception] " + e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }
    }

    public partial class Coroutine
    {
        internal int frame;

        /// <summary>
        /// Anything yielded other than a WWW, such as a WaitForSeconds, holds the routine for only
        /// one frame here. In Unity it waits for its own condition.
        /// </summary>
        internal void Wait(object current) => waitFor = current;

        // A coroutine waits a frame (yield return null) or for a WWW to finish.
        internal bool Ready() => !(waitFor is WWW www) || www.isDone;
    }

    public static class Time
    {
        public static float time { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }
        internal static bool inFixedStep;
        static float frameDelta;
        public static float deltaTime => inFixedStep ? fixedDeltaTime : frameDelta;

        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            frameDelta = dt * timeScale;
            time += frameDelta;
        }
    }

    /// <summary>The pointer, fed by the start (a finger on a phone, a mouse in the editor).</summary>
    public static class Input
    {
        public static Vector3 mousePosition { get; private set; }
        static bool held, up, pendingUp;
        static float deltaX, pendingDeltaX;

        public static void Press(Vector3 position) { mousePosition = position; held = true; }
        public static void Move(Vector3 position) { pendingDeltaX += position.x - mousePosition.x; mousePosition = position; }
        public static void Release() { held = false; pendingUp = true; }

        internal static void BeginFrame()
        {
            up = pendingUp; deltaX = pendingDeltaX;
            pendingUp = false;
            pendingDeltaX = 0;
        }

        internal static void EndFrame() { up = false; deltaX = 0; }

        public static bool GetMouseButton(int button) => button == 0 && held;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;

        /// <summary>"Mouse X" is the pointer's move this frame, a tenth of a unit per pixel as in Unity.</summary>
        public static float GetAxis(string axisName) => axisName == "Mouse X" ? deltaX * 0.1f : 0;
    }

    public static class Screen
    {
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
    }

    public enum RuntimePlatform { LinuxEditor, WindowsEditor, OSXEditor, OSXPlayer, IPhonePlayer, Android, tvOS }

    public static class Application
    {
        /// <summary>
        /// This is always the Linux editor here, whereas Unity reports the platform the player
        /// actually runs on.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxEditor;
        /// <summary>
        /// The link is only printed here, whereas Unity opens it with the system's browser or
        /// handler.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("[OpenURL] " + url);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("[warning] " + message);
    }

    public static class Handheld
    {
        /// <summary>
        /// The body is empty here, whereas on a phone Unity makes the device vibrate.
        /// </summary>
        public static void Vibrate() { }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    /// <summary>Loads text assets from the Resources folder copied beside the build.</summary>
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            var dir = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources", System.IO.Path.GetDirectoryName(path));
            var name = System.IO.Path.GetFileName(path);
            var file = System.IO.Directory.Exists(dir)
                ? System.IO.Directory.GetFiles(dir).FirstOrDefault(f => System.IO.Path.GetFileNameWithoutExtension(f) == name)
                : null;
            // Only text assets load here, and any other type gives null, whereas Unity loads any
            // asset type kept in a Resources folder.
            if (file == null || typeof(T) != typeof(TextAsset)) return null;
            return (T)(Object)new TextAsset { name = name, text = System.IO.File.ReadAllText(file) };
        }
    }

    /// <summary>Saved values, kept in the file named by <see cref="path"/> so they survive a restart.</summary>
    public static class PlayerPrefs
    {
        public static string path = "player.prefs";
        static Dictionary<string, string> values;

        static Dictionary<string, string> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, string>();
                if (System.IO.File.Exists(path))
                    foreach (var line in System.IO.File.ReadAllLines(path))
                    {
                        int cut = line.IndexOf('=');
                        if (cut > 0) values[line.Substring(0, cut)] = line.Substring(cut + 1);
                    }
                return values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var v) && int.TryParse(v, out var i) ? i : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out var v) ? v : defaultValue;
        public static void SetInt(string key, int value) => Values[key] = value.ToString();
        public static void SetString(string key, string value) => Values[key] = value;

        /// <summary>
        /// Values reach the file only through this call here, whereas Unity also writes them to its
        /// platform storage when the application quits.
        /// </summary>
        public static void Save()
        {
            System.IO.File.WriteAllLines(path, Values.Select(p => p.Key + "=" + p.Value));
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Set by the start: builds the objects of the scene with that build index.</summary>
        public static Action<int> builder;

        /// <summary>Loads at the end of this frame: every object not kept on load goes, then the scene is built.</summary>
        public static void LoadScene(int sceneBuildIndex) => EngineLoop.RequestScene(sceneBuildIndex);
    }
}
