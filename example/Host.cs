using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Example
{
    public class Settings
    {
        public string timeUrl = "http://127.0.0.1:8080/time.cgi";
        public string prefsPath = "player.prefs";
        public int? seed;
    }

    /// <summary>
    /// The host's part of the game: builds scene 0, runs frames in game time and carries out the
    /// typed commands (tap, press, move, release, wait, show, background, foreground, quit).
    /// </summary>
    public class Host
    {
        public const float FrameTime = 1f / 60;

        public Host(Settings settings)
        {
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            PlayerPrefs.path = settings.prefsPath;
            // The code's fixed address is never called: the setting points the game at a time server.
            SdkCtrl.timeURL = settings.timeUrl;
            if (settings.seed.HasValue) UnityEngine.Random.InitState(settings.seed.Value);
            UnityEngine.SceneManagement.SceneManager.builder = Scenes.Build;
            EngineLoop.BuildScene(() => Scenes.Build(0));
        }

        /// <summary>Carries out one command line; false once it was quit.</summary>
        public bool Run(string line)
        {
            var parts = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0) return true;
            string arg(int i) => i < parts.Length ? parts[i] : null;
            switch (parts[0])
            {
                case "tap": Tap(arg(1)); break;
                case "press": Press(F(arg(1)), F(arg(2)), arg(3)); break;
                case "move": Move(F(arg(1)), F(arg(2))); break;
                case "release": Release(); break;
                case "wait": Wait(F(arg(1))); break;
                case "show": foreach (var l in Show(arg(1))) Console.WriteLine(l); break;
                case "background": EngineLoop.SendToAll("OnApplicationPause", true); Frame(); break;
                case "foreground": EngineLoop.SendToAll("OnApplicationPause", false); Frame(); break;
                case "quit": return false;
                default: Console.WriteLine("unknown command: " + parts[0]); break;
            }
            return true;
        }

        static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

        public void Quit() => PlayerPrefs.Save();

        public void Frame() => EngineLoop.Frame(FrameTime);

        public void Wait(float seconds)
        {
            for (int i = Mathf.RoundToInt(seconds / FrameTime); i > 0; i--) Frame();
        }

        /// <summary>Presses the button at the path, only if it is active and interactable.</summary>
        public bool Tap(string path, bool quiet = false)
        {
            var go = Find(path);
            var button = go != null ? go.GetComponent<Button>() : null;
            if (button == null || !go.activeInHierarchy || !button.interactable || !button.enabled)
            {
                if (!quiet) Console.WriteLine("cannot tap " + path + (go == null ? ": no such object" : button == null ? ": no button" : ": not active or not interactable"));
                return false;
            }
            button.onClick.Invoke();
            Frame();
            return true;
        }

        /// <summary>A finger down at a screen point; the path names the UI object under it, none the game area.</summary>
        public void Press(float x, float y, string path = null)
        {
            EventSystem.current?.SetPointed(path == null ? null : Find(path));
            Input.Press(new Vector3(x, y, 0));
            Frame();
        }

        public void Move(float x, float y)
        {
            Input.Move(new Vector3(x, y, 0));
            Frame();
        }

        public void Release()
        {
            Input.Release();
            Frame();
            EventSystem.current?.SetPointed(null);
        }

        /// <summary>Each active Text and TextMesh under the path (everything without one), as "path: text".</summary>
        public List<string> Show(string path = null)
        {
            var lines = new List<string>();
            IEnumerable<Transform> tops = path == null ? EngineLoop.Roots : new[] { Find(path)?.transform }.Where(t => t != null);
            foreach (var top in tops)
                foreach (var t in Walk(top))
                {
                    if (!t.gameObject.activeInHierarchy) continue;
                    var text = t.GetComponent<Text>();
                    if (text != null && text.enabled) lines.Add(PathOf(t) + ": " + Flat(text.text));
                    var mesh = t.GetComponent<TextMesh>();
                    if (mesh != null) lines.Add(PathOf(t) + ": " + Flat(mesh.text));
                }
            return lines;
        }

        static string Flat(string s) => (s ?? "").Replace("\n", "\\n");

        static IEnumerable<Transform> Walk(Transform t)
        {
            yield return t;
            for (int i = 0; i < t.childCount; i++)
                foreach (var c in Walk(t.GetChild(i))) yield return c;
        }

        public static string PathOf(Transform t) => t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;

        /// <summary>The object at a full path from its root, active or not.</summary>
        public static GameObject Find(string path)
        {
            if (string.IsNullOrEmpty(path)) return null;
            int cut = path.IndexOf('/');
            string rootName = cut < 0 ? path : path.Substring(0, cut);
            foreach (var root in EngineLoop.Roots)
            {
                if (root.name != rootName) continue;
                var found = cut < 0 ? root : root.Find(path.Substring(cut + 1));
                if (found != null) return found.gameObject;
            }
            return null;
        }
    }
}
