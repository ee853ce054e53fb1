// A plain stand-in for the Unity engine: its object model, scenes, coroutines and frame loop.
// Nothing is drawn; objects keep their values so that the scripts and the tests can read them.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }
        public static implicit operator bool(Object o) => o != null && !o.destroyed;

        // Copies the original with its children; references inside the copy point at their copies.
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            var map = new Dictionary<Object, Object>();
            var copy = Engine.Copy((GameObject)(Object)original, map);
            foreach (var pair in map.Where(p => p.Key is Component).ToList())
            {
                foreach (var field in pair.Key.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                {
                    field.SetValue(pair.Value, Engine.Map(field.GetValue(pair.Key), map));
                }
            }
            copy.transform.parent = parent;
            Engine.Wake(copy);
            return (T)(Object)copy;
        }

        public static void Destroy(Object obj) => Engine.destroys.Add(obj);

        /// <summary>
        /// Gives matches in hierarchy order, roots first, Transforms included; Unity promises no
        /// order.
        /// </summary>
        public static Object[] FindObjectsOfType(Type type) =>
            Engine.Active().SelectMany(g => g.components).Where(type.IsInstanceOfType).ToArray();
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        internal bool active = true;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name) : this(name, Engine.roots) { }

        internal GameObject(string name, List<Transform> list)
        {
            this.name = name;
            Attach(new Transform());
            list?.Add(transform);
        }

        internal Component Attach(Component component)
        {
            component.go = this;
            components.Add(component);
            return component;
        }

        public Transform transform => (Transform)components[0];
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            active = value;
            Engine.Wake(this);
        }

        public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            var component = (T)Attach(new T());
            Engine.Wake(this);
            return component;
        }

        /// <summary>
        /// Matches the whole name only; Unity also takes a slash-separated path.
        /// </summary>
        public static GameObject Find(string name) => Engine.Active().FirstOrDefault(g => g.name == name);
    }

    public class Component : Object
    {
        internal GameObject go;
        internal bool awoken, started;
        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public override string name => go.name;
        public T GetComponent<T>() where T : class => go.GetComponent<T>();

        /// <summary>
        /// Searches inactive children too, unlike Unity, which by default skips components on
        /// inactive objects.
        /// </summary>
        public T GetComponentInChildren<T>() where T : class =>
            GetComponent<T>() ?? transform.children.Select(t => t.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);
    }

    public class Transform : Component, IEnumerable
    {
        public Vector3 position;
        public Quaternion rotation;
        public Vector3 localScale = new Vector3(1, 1, 1);
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        List<Transform> Siblings => parentTransform?.children ?? Engine.roots;

        public Transform parent
        {
            get => parentTransform;
            set
            {
                Siblings.Remove(this);
                parentTransform = value;
                Siblings.Add(this);
            }
        }

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
        public void Rotate(Vector3 eulers) => rotation.eulerAngles += eulers;
    }

    public class RectTransform : Transform
    {
        public Rect rect;
    }

    public class MonoBehaviour : Component
    {
        public static void print(object message) => Debug.Log(message);
        /// <summary>
        /// Any yielded value but WaitForSeconds, null included, resumes in the next coroutine pass,
        /// which is the same frame when started in Start or Update; Unity resumes a yield of null
        /// in the next frame. Unity also returns a Coroutine here.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) => Engine.Step(this, routine);
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class ExecuteInEditMode : Attribute { }

    /// <summary>
    /// The part of the engine that a host drives: the scene builders by name, one frame at a time,
    /// prefabs kept apart from the scene, and a reset for tests.
    /// </summary>
    public static class Engine
    {
        public static readonly Dictionary<string, System.Action> Scenes = new Dictionary<string, System.Action>();
        internal static List<Transform> roots = new List<Transform>();
        internal static readonly List<Object> destroys = new List<Object>();
        internal static string scene = "", pending;
        static bool building;
        static readonly List<(MonoBehaviour owner, IEnumerator routine, float due)> coroutines = new List<(MonoBehaviour, IEnumerator, float)>();
        static FrameContext context = new FrameContext();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        // Posts from the loop's thread, such as async continuations, run in the next frame.
        class FrameContext : SynchronizationContext
        {
            internal readonly ConcurrentQueue<(SendOrPostCallback, object)> queue = new ConcurrentQueue<(SendOrPostCallback, object)>();
            public override void Post(SendOrPostCallback d, object state) => queue.Enqueue((d, state));
        }

        /// <summary>An original built apart from the scene: no lifecycle, not found.</summary>
        public static GameObject Prefab(GameObject original)
        {
            roots.Remove(original.transform);
            return original;
        }

        public static void Reset()
        {
            foreach (var root in roots.ToList()) Kill(root.gameObject);
            destroys.Clear();
            coroutines.Clear();
            scene = "";
            pending = null;
            context = new FrameContext();
            SynchronizationContext.SetSynchronizationContext(context);
            Time.deltaTime = Time.fixedTime = 0;
            Input.mousePosition = Vector3.zero;
            Input.mouseHeld = Input.heldBefore = false;
            PlayerPrefs.DeleteAll();
            Handheld.Vibrations = 0;
        }

        /// <summary>
        /// Only Awake, Start, Update and LateUpdate are called; Unity also calls OnEnable,
        /// OnDisable, OnDestroy and FixedUpdate. fixedTime here grows by each frame's seconds, not
        /// in fixed steps as in Unity.
        /// </summary>
        public static void Frame(float seconds)
        {
            SynchronizationContext.SetSynchronizationContext(context);
            Time.deltaTime = seconds;
            Time.fixedTime += seconds;
            for (var n = context.queue.Count; n > 0 && context.queue.TryDequeue(out var work); n--)
            {
                Run(() => work.Item1(work.Item2));
            }
            var all = Active().SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
            foreach (var c in all.Where(c => !c.started))
            {
                c.started = true;
                Call(c, "Start");
            }
            foreach (var c in all) Call(c, "Update");
            foreach (var r in coroutines.Where(r => r.due <= Time.fixedTime).ToList())
            {
                coroutines.Remove(r);
                if (r.owner) Step(r.owner, r.routine);
            }
            foreach (var c in all) Call(c, "LateUpdate");
            Input.heldBefore = Input.mouseHeld;
            foreach (var obj in destroys.ToList()) Kill(obj);
            destroys.Clear();
            if (pending != null) Load();
        }

        static void Load()
        {
            foreach (var root in roots.ToList()) Kill(root.gameObject);
            scene = pending;
            pending = null;
            building = true;
            try { Scenes[scene](); }
            finally { building = false; }
            foreach (var root in roots.ToList()) Wake(root.gameObject);
        }

        internal static IEnumerable<GameObject> Active() => roots.ToList().SelectMany(Walk);

        static IEnumerable<GameObject> Walk(Transform t) =>
            t.gameObject.active ? t.children.ToList().SelectMany(Walk).Prepend(t.gameObject) : Enumerable.Empty<GameObject>();

        // Awake, once, for the active objects of the scene, unless a builder is still wiring them.
        internal static void Wake(GameObject go)
        {
            var root = go.transform;
            while (root.parent != null) root = root.parent;
            if (building || !roots.Contains(root) || !go.activeInHierarchy) return;
            foreach (var c in go.components.OfType<MonoBehaviour>().Where(c => !c.awoken).ToList())
            {
                c.awoken = true;
                Call(c, "Awake");
            }
            foreach (var child in go.transform.children.ToList()) Wake(child.gameObject);
        }

        internal static void Step(MonoBehaviour owner, IEnumerator routine)
        {
            if (Run(() => routine.MoveNext()))
            {
                coroutines.Add((owner, routine, Time.fixedTime + (routine.Current is WaitForSeconds w ? w.seconds : 0)));
            }
        }

        static void Call(MonoBehaviour c, string name)
        {
            if (!c || !c.gameObject.activeInHierarchy) return;
            var key = (c.GetType(), name);
            if (!methods.TryGetValue(key, out var method))
            {
                methods[key] = method = c.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            }
            if (method != null) Run(() => method.Invoke(c, null));
        }

        // An exception from a script goes to the log and the frame goes on.
        static bool Run(Func<object> work)
        {
            try { return work() is true; }
            catch (Exception e)
            {
                Debug.LogError(e is TargetInvocationException ? e.InnerException : e);
                return false;
            }
        }

        static bool Run(System.Action work) => Run(() => { work(); return null; });

        static void Kill(Object obj)
        {
            obj.destroyed = true;
            if (obj is Component c) c.gameObject.components.Remove(c);
            if (!(obj is GameObject go)) return;
            go.transform.parent?.children.Remove(go.transform);
            roots.Remove(go.transform);
            foreach (var component in go.components) component.destroyed = true;
            foreach (var child in go.transform.children.ToList()) Kill(child.gameObject);
        }

        internal static GameObject Copy(GameObject original, Dictionary<Object, Object> map)
        {
            // The copy keeps the original name, where Unity appends (Clone); of its components
            // only public fields are copied afterwards, while Unity also copies private fields
            // marked SerializeField.
            var copy = new GameObject(original.name, null) { tag = original.tag, layer = original.layer, active = original.active };
            map[original] = copy;
            map[original.transform] = copy.transform;
            foreach (var c in original.components.Skip(1))
            {
                map[c] = copy.Attach((Component)Activator.CreateInstance(c.GetType()));
            }
            foreach (var child in original.transform.children)
            {
                var childCopy = Copy(child.gameObject, map).transform;
                childCopy.parentTransform = copy.transform;
                copy.transform.children.Add(childCopy);
            }
            return copy;
        }

        internal static object Map(object value, Dictionary<Object, Object> map) => value switch
        {
            Object o when map.ContainsKey(o) => map[o],
            Object[] array => array.Select(o => map.TryGetValue(o, out var c) ? c : o).ToArray().CastTo(array.GetType().GetElementType()),
            Events.UnityEventBase e => e.Remap(map),
            _ => value,
        };

        static Array CastTo(this Object[] items, Type type)
        {
            var array = Array.CreateInstance(type, items.Length);
            items.CopyTo(array, 0);
            return array;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void LogWarning(object message) => Console.Error.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
        public static void SetString(string key, string value) => values[key] = value;
        public static void DeleteKey(string key) => values.Remove(key);
        public static void DeleteAll() => values.Clear();
        /// <summary>
        /// Values live only in memory for the process, unlike Unity, which writes them to disk.
        /// </summary>
        public static void Save() { }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float fixedTime { get; internal set; }
    }

    /// <summary>The pointer: the example and the tests set it between frames.</summary>
    public static class Input
    {
        public static Vector3 mousePosition;
        public static bool mouseHeld;
        internal static bool heldBefore;
        /// <summary>
        /// Only button 0 exists; Unity also reports the right and middle buttons.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && mouseHeld;
        public static bool GetMouseButtonDown(int button) => GetMouseButton(button) && !heldBefore;
    }

    public static class Screen
    {
        public static int width = 1280, height = 720, sleepTimeout;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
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
        /// <summary>
        /// A name missing from Engine.Scenes throws from Load at the end of the frame; Unity logs
        /// an error at the call and loads nothing.
        /// </summary>
        public static void LoadScene(string sceneName) => Engine.pending = sceneName;
        public static Scene GetActiveScene() => new Scene { name = Engine.scene };
    }
}
