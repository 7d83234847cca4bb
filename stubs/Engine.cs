// Stand-in for the Unity engine: its objects and components, and the frame loop that the Unity player runs.
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public class SerializeField : Attribute { }

    public class Header : Attribute
    {
        public Header(string header) { }
    }

    public class CreateAssetMenu : Attribute
    {
        public string menuName;
    }

    public class Object
    {
        public static T FindObjectOfType<T>() where T : Object => Engine.Live<T>().FirstOrDefault();

        public static GameObject Instantiate(GameObject original)
        {
            var map = new Dictionary<object, object>();
            var copy = Copy(original, map);
            foreach (Component c in map.Values.OfType<Component>())
            {
                foreach (var f in c.GetType().GetFields(Engine.all))
                {
                    object v = f.GetValue(c);
                    if (v != null && map.TryGetValue(v, out var n)) f.SetValue(c, n);
                    else if (v is List<Transform> l) f.SetValue(c, l.Select(t => (Transform)map[t]).ToList());
                    else if (v is Material[] ms) f.SetValue(c, ms.Select(m => new Material { color = m.color }).ToArray());
                }
            }
            copy.transform.parent = null;
            foreach (var b in map.Values.OfType<MonoBehaviour>()) Engine.Wake(b);
            return copy;
        }

        static GameObject Copy(GameObject g, Dictionary<object, object> map)
        {
            var n = (GameObject)g.MemberwiseClone();
            map[g] = n;
            GameObject.all.Add(n);
            n.components = g.components.Select(c => (Component)(map[c] = c.MemberwiseClone())).ToList();
            foreach (var t in g.transform.children) Copy(t.gameObject, map);
            return n;
        }

        /// <summary>
        /// Removal here is immediate and takes only a GameObject, so passing a component throws an
        /// invalid cast; Unity defers destruction to the end of the frame and, given a component,
        /// removes just that component.
        /// </summary>
        public static void Destroy(Object o)
        {
            var g = (GameObject)o;
            GameObject.all.Remove(g);
            foreach (var t in g.transform.children) Destroy(t.gameObject);
        }

        public static void DontDestroyOnLoad(Object o) => ((GameObject)o).keep = true;
    }

    public class GameObject : Object
    {
        public static List<GameObject> all = new();
        public string name, tag = "Untagged";
        public List<Component> components = new();
        public bool activeSelf = true, keep;

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<RectTransform>();
            all.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        /// <summary>
        /// Only the flag changes here; Unity runs Awake, OnEnable or OnDisable at once, while this
        /// engine wakes the object at the next Frame.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// Unity calls Awake on an active object as soon as the component is added; here it waits
        /// for the next Load or Frame.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            foreach (var f in typeof(T).GetFields(Engine.all).Where(f => f.FieldType == typeof(Events.UnityEvent)))
                f.SetValue(c, new Events.UnityEvent());
            components.Add(c);
            return c;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation;
        public Transform parent;
        public List<Transform> children = new();

        public Vector3 eulerAngles { get => rotation.euler; set => rotation.euler = value; }
        public Vector3 localEulerAngles => rotation.euler;
        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform p)
        {
            parent = p;
            p.children.Add(this);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta, anchoredPosition;
    }

    public class MonoBehaviour : Component
    {
        internal bool awake, started;

        public void StartCoroutine(IEnumerator routine) => Engine.Run(this, routine);
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
    }

    public class WaitForSeconds
    {
        public float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public static class Time
    {
        /// <summary>
        /// Every frame lasts exactly .02 seconds here, unlike Unity, whose deltaTime follows the
        /// real frame time.
        /// </summary>
        public const float deltaTime = .02f, fixedDeltaTime = deltaTime;
        public static float time, timeSinceLevelLoad;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    // What the Unity player does: builds the scenes registered by the start, and runs their frames.
    public static class Engine
    {
        internal const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        public static Dictionary<string, Action> scenes = new();
        public static string scene;
        internal static string next;
        static List<(MonoBehaviour b, IEnumerator e, float until)> routines = new();

        internal static T[] Live<T>() => GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();

        static void Call(object o, string method, params object[] args) => o.GetType().GetMethod(method, all)?.Invoke(o, args);

        static void Each(string method)
        {
            foreach (var b in Live<MonoBehaviour>()) Call(b, method);
        }

        internal static void Wake(MonoBehaviour b)
        {
            if (b.awake || !b.gameObject.activeInHierarchy) return;
            b.awake = true;
            Call(b, "Awake");
        }

        internal static void Run(MonoBehaviour b, IEnumerator e)
        {
            // Only WaitForSeconds delays a coroutine here; any other yielded value, a nested
            // IEnumerator included, resumes it on the next frame, where Unity would first run the
            // nested one to its end.
            if (e.MoveNext()) routines.Add((b, e, Time.time + (e.Current is WaitForSeconds w ? w.seconds : 0)));
        }

        public static void Load(string name)
        {
            GameObject.all.RemoveAll(g => !g.keep);
            scene = name;
            Time.timeSinceLevelLoad = 0;
            scenes[name]();
            foreach (var b in Live<MonoBehaviour>()) Wake(b);
        }

        // One frame of one fixed step; true when it ended by loading a scene.
        public static bool Frame()
        {
            var due = routines.ToArray();
            foreach (var b in Live<MonoBehaviour>())
            {
                Wake(b);
                if (!b.started)
                {
                    b.started = true;
                    Call(b, "Start");
                }
            }
            Each("FixedUpdate");
            foreach (var rb in Live<Rigidbody>())
            {
                rb.transform.position += rb.velocity * Time.fixedDeltaTime;
                var box = rb.GetComponent<Collider>();
                foreach (var other in Live<Collider>().Where(c => c != box))
                {
                    if (!box.Overlaps(other)) rb.touching.Remove(other);
                    else if (rb.touching.Add(other))
                        foreach (var b in rb.gameObject.components.OfType<MonoBehaviour>()) Call(b, "OnTriggerEnter", other);
                }
            }
            Each("Update");
            foreach (var r in due.Where(r => Time.time >= r.until - .001f))
            {
                routines.Remove(r);
                if (GameObject.all.Contains(r.b.gameObject) && r.b.gameObject.activeInHierarchy) Run(r.b, r.e);
            }
            Each("LateUpdate");
            Time.time += Time.deltaTime;
            Time.timeSinceLevelLoad += Time.deltaTime;
            Input.down = Input.up = false;
            if (next == null) return false;
            string n = next;
            next = null;
            Load(n);
            return true;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string name) => Engine.next = name;
    }
}
