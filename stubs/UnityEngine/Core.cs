// Stand-in for Unity's object model (UnityEngine.Object/GameObject/Component/Behaviour/MonoBehaviour/
// Transform): a hierarchy of game objects with components, active flags, Unity's lifecycle messages
// (Awake, OnEnable, Start, Update, ... found by name as Unity does), coroutines and Instantiate.
// The frame loop that drives them is EngineLoop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objName = "";
        internal bool destroyed;

        public virtual string name { get => objName; set => objName = value; }

        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;

        /// <summary>
        /// Passing a component here fails the cast and throws. Unity instead copies that
        /// component's game object and returns the copy of that component.
        /// </summary>
        public static Object Instantiate(Object original) => Cloner.Clone((GameObject)original);

        public static void DontDestroyOnLoad(Object o)
        {
            var go = o is Component c ? c.gameObject : o as GameObject;
            go.transform.root.gameObject.keepOnLoad = true;
        }

        public override string ToString() => name;
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool keepOnLoad;
        public string tag = "Untagged";
        public Transform transform { get; }

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            components.Add(transform);
            EngineLoop.roots.Add(transform);
        }

        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            bool now = activeInHierarchy;
            if (!was && now) EngineLoop.Activate(this);
            else if (was && !now) EngineLoop.Deactivate(this);
        }

        public T GetComponent<T>()
        {
            foreach (var c in components) if (c is T t && !c.destroyed) return t;
            return default;
        }

        public Component GetComponent(Type type) => components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            if (!EngineLoop.loading && activeInHierarchy) EngineLoop.Wake(c);
            return c;
        }

        /// <summary>Calls the named method on every component of this object that has it, as Unity does.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            // A message that no component has passes silently here, whereas Unity by default logs
            // an error that the message has no receiver.
            foreach (var c in components.ToArray()) EngineLoop.Call(c, methodName, value);
        }

        /// <summary>
        /// Without a '/', any active object of that name; with one, an active root object, then a
        /// walk down the named children whether they are active or not.
        /// </summary>
        public static GameObject Find(string name)
        {
            if (!name.Contains('/'))
            {
                foreach (var t in EngineLoop.AllTransforms())
                    if (t.name == name && t.gameObject.activeInHierarchy) return t.gameObject;
                return null;
            }
            string path = name.TrimStart('/');
            int cut = path.IndexOf('/');
            foreach (var root in EngineLoop.roots)
                if (root.name == path.Substring(0, cut) && root.gameObject.activeInHierarchy)
                {
                    var found = root.Find(path.Substring(cut + 1));
                    if (found != null) return found.gameObject;
                }
            return null;
        }
    }

    public class Component : Object
    {
        [NonSerialized] public GameObject gameObject;
        [NonSerialized] internal bool awoken, started, enableSent;
        [NonSerialized] internal List<Coroutine> coroutines;

        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public Component GetComponent(Type type) => gameObject.GetComponent(type);
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (!gameObject.activeInHierarchy || EngineLoop.loading) return;
                if (value) { if (!awoken) EngineLoop.Wake(this); else EngineLoop.Enable(this); }
                else EngineLoop.Disable(this);
            }
        }

        public bool isActiveAndEnabled => isEnabled && gameObject.activeInHierarchy;
    }

    public partial class Coroutine
    {
        internal IEnumerator routine;
        internal object waitFor;
    }

    public class MonoBehaviour : Behaviour
    {
        public static void print(object message) => Debug.Log(message);

        /// <summary>Runs the routine now up to its first yield; EngineLoop resumes it on later frames.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var co = new Coroutine { routine = routine };
            (coroutines ??= new List<Coroutine>()).Add(co);
            // The routine runs here even when the game object is inactive, whereas Unity refuses
            // to start a coroutine on an inactive game object and logs an error.
            EngineLoop.Resume(this, co);
            return co;
        }
    }

    public class Transform : Component
    {
        Vector3 localPos;
        Quaternion localRot = Quaternion.identity;
        Vector3 scale = Vector3.one;
        Transform parentTf;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get => localPos; set => localPos = value; }
        public Quaternion localRotation { get => localRot; set => localRot = value; }
        public Vector3 localScale { get => scale; set => scale = value; }

        public Vector3 position
        {
            get => parentTf == null ? localPos : parentTf.TransformPoint(localPos);
            set => localPos = parentTf == null ? value : parentTf.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parentTf == null ? localRot : parentTf.rotation * localRot;
            set => localRot = parentTf == null ? value : Quaternion.Inverse(parentTf.rotation) * value;
        }

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 lossyScale => parentTf == null ? scale : Vector3.Scale(parentTf.lossyScale, scale);

        public Vector3 TransformPoint(Vector3 p)
        {
            var v = localPos + localRot * Vector3.Scale(scale, p);
            return parentTf == null ? v : parentTf.TransformPoint(v);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            var v = Quaternion.Inverse(localRot) * ((parentTf == null ? p : parentTf.InverseTransformPoint(p)) - localPos);
            return new Vector3(v.x / scale.x, v.y / scale.y, v.z / scale.z);
        }

        public Transform parent { get => parentTf; set => SetParent(value); }
        public Transform root => parentTf == null ? this : parentTf.root;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            if (newParent == parentTf) return;
            bool was = gameObject.activeInHierarchy;
            Vector3 wp = position, ws = lossyScale;
            Quaternion wr = rotation;
            if (parentTf != null) parentTf.children.Remove(this); else EngineLoop.roots.Remove(this);
            parentTf = newParent;
            if (parentTf != null) parentTf.children.Add(this); else EngineLoop.roots.Add(this);
            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
                var ps = parentTf == null ? Vector3.one : parentTf.lossyScale;
                scale = new Vector3(ws.x / ps.x, ws.y / ps.y, ws.z / ps.z);
            }
            bool now = gameObject.activeInHierarchy;
            if (!was && now && !EngineLoop.loading) EngineLoop.Activate(gameObject);
            else if (was && !now) EngineLoop.Deactivate(gameObject);
        }

        /// <summary>Finds a child by name or by a '/' path of names, active or not.</summary>
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (var part in path.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.name == part && !c.destroyed);
                if (t == null) return null;
            }
            return t;
        }
    }

    /// <summary>Copies a game object tree as Instantiate does: components' serialized (public) fields
    /// are copied, references into the copied tree point at the copies.</summary>
    static class Cloner
    {
        public static GameObject Clone(GameObject original)
        {
            var map = new Dictionary<Object, Object>();
            bool wasLoading = EngineLoop.loading;
            EngineLoop.loading = true;
            var copy = CopyTree(original, null, map);
            foreach (var pair in map)
                if (pair.Key is Component src && !(src is Transform)) CopyFields(src, (Component)pair.Value, map);
            copy.transform.position = original.transform.position;
            copy.transform.rotation = original.transform.rotation;
            copy.transform.localScale = original.transform.lossyScale;
            EngineLoop.loading = wasLoading;
            if (!wasLoading && copy.activeInHierarchy) EngineLoop.Activate(copy);
            return copy;
        }

        static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(parent == null ? src.name + "(Clone)" : src.name) { tag = src.tag, active = src.active };
            map[src] = go;
            map[src.transform] = go.transform;
            if (parent != null) go.transform.SetParent(parent, false);
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localRotation = src.transform.localRotation;
            go.transform.localScale = src.transform.localScale;
            foreach (var c in src.components)
                if (!(c is Transform) && !c.destroyed) map[c] = go.AddComponent(c.GetType());
            foreach (var child in src.transform.children.ToList()) CopyTree(child.gameObject, go.transform, map);
            return go;
        }

        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            for (var t = src.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
            {
                bool engineType = t.Assembly == typeof(Object).Assembly;
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly) continue;
                    // A game script keeps only its public fields, as Unity serializes them.
                    if (!engineType && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    f.SetValue(dst, Remap(f.GetValue(src), map));
                }
            }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out var mapped) ? mapped : o;
            if (value is Array a && !a.GetType().GetElementType().IsValueType)
            {
                var copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(Remap(a.GetValue(i), map), i);
                return copy;
            }
            if (value is Array va) return va.Clone();
            if (value is IList list && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (var item in list) copy.Add(Remap(item, map));
                return copy;
            }
            // Any other reference value, such as an instance of a plain serializable class, is
            // shared by the original and the copy here. Unity's serialization gives the copy its
            // own instance.
            return value;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }
}
