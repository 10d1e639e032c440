// Stand-in for Unity's camera, renderers, sound and animation components. There is no renderer and
// no sound: these keep the values the game sets (colours, sprites, texts, offsets) so they can be
// read back, music says when it starts and stops, and an Animator runs the clip events that the
// start gives its states, as the clips would.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 1f;
        public float aspect => (float)Screen.width / Screen.height;

        public static Camera main => EngineLoop.AllTransforms()
            .Select(t => t.gameObject)
            .Where(g => g.tag == "MainCamera" && g.activeInHierarchy)
            .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        /// <summary>An orthographic view: the screen point's offset from the centre, turned with the camera.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float vx = (position.x / Screen.width - 0.5f) * 2 * orthographicSize * aspect;
            float vy = (position.y / Screen.height - 0.5f) * 2 * orthographicSize;
            return transform.position + transform.rotation * new Vector3(vx, vy, position.z);
        }
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Vector2 mainTextureOffset;
        public Material() { }
        public Material(Material source) { name = source.name; color = source.color; mainTextureOffset = source.mainTextureOffset; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material[] sharedMaterials = { new Material() };
        [NonSerialized] bool instanced;

        // As in Unity, reading material(s) gives this renderer its own copies.
        public Material material { get { Own(); return sharedMaterials[0]; } set { sharedMaterials[0] = value; } }
        public Material[] materials { get { Own(); return sharedMaterials; } }

        void Own()
        {
            if (instanced) return;
            instanced = true;
            sharedMaterials = sharedMaterials.Select(m => new Material(m)).ToArray();
        }
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public class Sprite : Object { }

    public class TextMesh : Component
    {
        public string text = "";
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; Say("plays"); }
        public void Stop() { if (isPlaying) Say("stops"); isPlaying = false; }
        public void Pause() { if (isPlaying) Say("pauses"); isPlaying = false; }
        public void UnPause() { isPlaying = true; Say("plays"); }

        // Only music (a looping source) is announced; a one-shot effect would flood the output.
        void Say(string what)
        {
            if (loop) Console.WriteLine("[music] " + (clip ? clip.name : "none") + " " + what);
        }
    }

    /// <summary>Legacy Animation component: the game only turns it on and off.</summary>
    public class Animation : Behaviour { }

    public class Animator : Behaviour
    {
        class ClipEvent
        {
            public string parameter;
            public int value;
            public float delay;
            public string method;
            public object argument;
        }

        List<ClipEvent> clipEvents = new List<ClipEvent>();
        [NonSerialized] readonly List<(float at, ClipEvent e)> pending = new List<(float, ClipEvent)>();

        /// <summary>Set up by the start as a clip would be: when the parameter is set to the value,
        /// the method is called on this object after the delay (game time).</summary>
        public void AddClipEvent(string parameter, int value, float delay, string method, object argument = null) =>
            clipEvents.Add(new ClipEvent { parameter = parameter, value = value, delay = delay, method = method, argument = argument });

        /// <summary>An event of the clip that plays whenever the object is enabled.</summary>
        public void AddEntryEvent(float delay, string method, object argument = null) => AddClipEvent(null, 0, delay, method, argument);

        public void SetInteger(string name, int value)
        {
            Schedule(e => e.parameter == name && e.value == value);
        }

        public void SetTrigger(string name) { }

        void Schedule(Func<ClipEvent, bool> which)
        {
            foreach (var e in clipEvents.Where(which)) pending.Add((Time.time + e.delay, e));
        }

        void OnEnable() => Schedule(e => e.parameter == null);

        void OnDisable() => pending.Clear();

        void Update()
        {
            foreach (var p in pending.ToList())
                if (Time.time >= p.at && pending.Remove(p))
                {
                    gameObject.SendMessage(p.e.method, p.e.argument);
                    if (!isActiveAndEnabled) break;
                }
        }
    }
}
