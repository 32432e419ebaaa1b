// Stand-in for the Unity engine: objects, components, the scene and its frames, written from how the
// game's scripts and the start (example/) call them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        internal virtual bool Gone => false;

        static bool Dead(Object o) => o is null || o.Gone;

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b) => Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);

        public static void Destroy(Object obj, float t = 0f)
        {
            // Only GameObjects are accepted here: a Component argument throws on this cast, while
            // Unity's Destroy removes just that component.
            var g = (GameObject)obj;
            float due = Time.time + t;
            if (!Engine.dying.TryGetValue(g, out var d) || due < d) Engine.dying[g] = due;
        }

        public static T[] FindObjectsOfType<T>() where T : Object =>
            Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        /// <summary>
        /// Places the clone at the parent's position with no rotation, while Unity keeps the
        /// original's local position and rotation under the parent.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object =>
            Clone(original, parent, parent.position, Quaternion.identity);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            Clone(original, null, position, rotation);

        static T Clone<T>(T original, Transform parent, Vector3 position, Quaternion rotation) where T : Object
        {
            var o = original as GameObject ?? (original as Component).gameObject;
            var g = new GameObject(o.name + "(Clone)") { tag = o.tag, active = o.active };
            g.transform.parent = parent;
            g.transform.position = position;
            g.transform.rotation = rotation;
            // Only the root's components are copied, and child objects are not, while Unity clones
            // the whole hierarchy.
            foreach (var c in o.components.Skip(1))
            {
                var k = (Component)c.MemberwiseClone();
                k.gameObject = g;
                g.components.Add(k);
            }
            Console.WriteLine("spawn " + g.name);
            g.components.ForEach(Engine.Awake);
            return (T)(original is GameObject ? g : (Object)g.components[o.components.IndexOf(original as Component)]);
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        internal bool active = true, gone;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            components.Add(new Transform { gameObject = this });
            Engine.objects.Add(this);
        }

        internal override bool Gone => gone;
        public Transform transform => (Transform)components[0];
        public bool activeInHierarchy => active && !gone && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (value != active) Console.WriteLine((value ? "show " : "hide ") + name);
            active = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            Engine.Awake(c);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public bool CompareTag(string t) => tag == t;

        /// <summary>
        /// A tag that was never defined simply finds nothing here, unlike Unity, which throws for
        /// an undefined tag.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string t) => Engine.objects.Find(g => g.activeInHierarchy && g.tag == t);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        internal override bool Gone => gameObject.gone;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        internal bool started;
    }

    public class Transform : Component
    {
        public Transform parent;
        public Quaternion rotation = Quaternion.identity;
        Vector3 local;

        public Vector3 position
        {
            // A child's position is its parent's position plus a plain offset; unlike in Unity,
            // the parent's rotation and scale play no part.
            get => parent is null ? local : parent.position + local;
            set => local = parent is null ? value : value - parent.position;
        }

        public Vector3 up => rotation * Vector3.up;

        public Transform Find(string n) =>
            Engine.objects.Find(g => ReferenceEquals(g.transform.parent, this) && g.name == n)?.transform;
    }

    /// <summary>
    /// The stand-in's own runner, in Unity's place: builds the scenes registered with SceneManager
    /// and runs frames of 1/frameRate s.
    /// </summary>
    public static class Engine
    {
        public static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly Dictionary<GameObject, float> dying = new Dictionary<GameObject, float>();
        internal static readonly HashSet<(Collider2D, Collider2D)> ignored = new HashSet<(Collider2D, Collider2D)>();
        internal static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        internal static int? load;
        internal static bool quit, building;
        public static int frameRate = 60;

        /// <summary>A prefab is a template in no scene: never updated, found or hit.</summary>
        public static GameObject Prefab(GameObject g)
        {
            objects.Remove(g);
            return g;
        }

        /// <summary>Runs up to n frames; false once Application.Quit has been called.</summary>
        public static bool Run(int n = 1)
        {
            for (; n > 0 && !quit; n--) Frame();
            return !quit;
        }

        static void Frame()
        {
            Time.deltaTime = Time.timeScale / frameRate;
            Time.time += Time.deltaTime;
            foreach (var b in Object.FindObjectsOfType<MonoBehaviour>().Where(b => !b.started))
            {
                b.started = true;
                Call(b, "Start");
            }
            Physics2D.Step();
            foreach (var b in Object.FindObjectsOfType<MonoBehaviour>().Where(b => b.started)) Call(b, "Update");
            foreach (var s in Object.FindObjectsOfType<AudioSource>()) s.Tick();
            Input.EndFrame();
            foreach (var g in dying.Keys.ToList()) if (dying[g] <= Time.time) Remove(g, true);
            if (load is int i) Load(i);
        }

        /// <summary>Destroys the current scene and builds the one registered under index.</summary>
        public static void Load(int index)
        {
            load = null;
            foreach (var g in objects.ToList()) Remove(g, false);
            dying.Clear();
            ignored.Clear();
            touching.Clear();
            Console.WriteLine("scene " + index);
            building = true;
            SceneManagement.SceneManager.scenes[index]();
            building = false;
            foreach (var b in Object.FindObjectsOfType<MonoBehaviour>()) Call(b, "Awake");
        }

        static void Remove(GameObject g, bool say)
        {
            dying.Remove(g);
            if (g.gone) return;
            foreach (var s in g.components.OfType<AudioSource>()) s.Stop();
            g.gone = true;
            objects.Remove(g);
            if (say) Console.WriteLine("gone " + g.name);
            foreach (var c in objects.Where(c => ReferenceEquals(c.transform.parent, g.transform)).ToList()) Remove(c, say);
        }

        internal static void Awake(Component c)
        {
            if (!building) Call(c, "Awake");
        }

        internal static void Call(Component c, string method, params object[] args) =>
            c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(c, args);
    }
}
