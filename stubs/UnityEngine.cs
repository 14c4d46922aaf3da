// Stand-in for the Unity engine (namespace UnityEngine): not Unity, and nothing is drawn. It holds
// only the members the game's scripts call, plus the host's part in EngineHost: load a scene, run
// frames, press keys, unload. Positions are translations only: a child keeps its offset from its
// parent, with no rotation or scale inheritance.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool destroyed;

        public string name
        {
            get { return this is Component c ? c.gameObject.objectName : objectName; }
            set { if (this is Component c) c.gameObject.objectName = value; else objectName = value; }
        }

        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        internal Object Clone() => (Object)MemberwiseClone();

        public static T Instantiate<T>(T original) where T : Object => (T)EngineHost.Copy(original, null);

        public static GameObject Instantiate(GameObject original, Transform parent) => (GameObject)EngineHost.Copy(original, parent);

        /// <summary>
        /// This stub removes the object at once, as DestroyImmediate does, and sends neither
        /// OnDisable nor OnDestroy; Unity delays Destroy until after the current Update loop and
        /// sends both.
        /// </summary>
        public static void Destroy(Object obj) => EngineHost.Destroy(obj);

        public static void DestroyImmediate(Object obj) => EngineHost.Destroy(obj);
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool active = true, prefab;
        public Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            EngineHost.objects.Add(this);
        }

        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value)
                return;
            bool was = activeInHierarchy;
            active = value;
            if (was != activeInHierarchy && EngineHost.Live(this))
                EngineHost.Toggle(this, value);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            c.gameObject = this;
            components.Add(c);
            // Before EngineHost.Load nothing is woken here, so Load sends Awake later; Unity calls
            // Awake as soon as a script is added to an active object.
            if (c is MonoBehaviour b && activeInHierarchy && EngineHost.Live(this))
                EngineHost.Wake(b);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public Component GetComponent(string type) => components.FirstOrDefault(c => c.GetType().Name == type);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// This is a plain field, so setting it sends no OnEnable or OnDisable, unlike Unity's
        /// enabled property; it only decides whether the host runs the script.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
    }

    public class Transform : Component
    {
        internal List<Transform> children = new List<Transform>();
        internal Transform parentTransform;
        internal Vector3 localPosition;
        public Vector3 localEulerAngles;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Vector3 position
        {
            get { return parentTransform is null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform is null ? value : value - parentTransform.position; }
        }

        public Vector3 eulerAngles
        {
            get { return localEulerAngles; }
            set { localEulerAngles = value; }
        }

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 world = position;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = world;
            }
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.children.FirstOrDefault(child => child.name == part);
                if (t is null)
                    return null;
            }
            return t;
        }

        public Transform FindChild(string name) => Find(name);

        /// <summary>
        /// On a root transform parentTransform is null, so this throws, as does SetAsLastSibling;
        /// Unity reorders a root among the scene's roots.
        /// </summary>
        public void SetAsFirstSibling()
        {
            parentTransform.children.Remove(this);
            parentTransform.children.Insert(0, this);
        }

        public void SetAsLastSibling()
        {
            parentTransform.children.Remove(this);
            parentTransform.children.Add(this);
        }

        // Turns toward the target: yaw from x and z, pitch from y, in degrees from 0 to 360.
        public void LookAt(Transform target)
        {
            Vector3 d = target.position - position;
            double yaw = Math.Atan2(d.x, d.z) * 180 / Math.PI;
            double pitch = -Math.Atan2(d.y, Math.Sqrt(d.x * d.x + d.z * d.z)) * 180 / Math.PI;
            eulerAngles = new Vector3((float)((pitch + 360) % 360), (float)((yaw + 360) % 360), 0);
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
        public float sqrMagnitude => x * x + y * y + z * z;

        public Vector3 normalized
        {
            get
            {
                float length = (float)Math.Sqrt(sqrMagnitude);
                return length > 1e-5f ? this * (1 / length) : new Vector3(0, 0, 0);
            }
        }

        /// <summary>
        /// This drops trailing zeros, as in (1, 2.5, 0); Unity prints a fixed number of decimals.
        /// </summary>
        public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float unscaledDeltaTime => EngineHost.frameSeconds;
        public static float deltaTime => unscaledDeltaTime * timeScale;
    }

    public enum KeyCode { G, H }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => EngineHost.keysDown.Contains(key);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    // Kept in a text file, a key and a value a line, so the next start reads what the last one saved.
    public static class PlayerPrefs
    {
        public static string path = "PlayerPrefs.txt";
        static Dictionary<string, string> values;

        static Dictionary<string, string> Values => values ??= File.Exists(path)
            ? File.ReadLines(path).Select(line => line.Split('\t', 2)).ToDictionary(p => p[0], p => p[1])
            : new Dictionary<string, string>();

        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out string v) ? int.Parse(v) : defaultValue;
        public static void SetInt(string key, int value) => Values[key] = value.ToString();
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out string v) ? v : defaultValue;
        public static void SetString(string key, string value) => Values[key] = value;
        public static void DeleteAll() => Values.Clear();
        /// <summary>
        /// Only Save writes the file; Unity also writes the prefs when the application quits.
        /// </summary>
        public static void Save() => File.WriteAllLines(path, Values.Select(p => p.Key + "\t" + p.Value));
    }

    public static class Resources
    {
        // Nothing is loaded from asset bundles here, so there is nothing to unload.
        public static void UnloadUnusedAssets() { }
    }

    // A blank placeholder for the art: only its name.
    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class Canvas : Behaviour { }

    public class Camera : Behaviour { }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, int> integers = new Dictionary<string, int>();
        public string state;

        public int GetInteger(string key) => integers.TryGetValue(key, out int v) ? v : 0;
        public void SetInteger(string key, int value) => integers[key] = value;
        public void Play(string stateName) => state = stateName;
        /// <summary>
        /// Layer and normalizedTime are ignored; Unity starts the state on that layer at that point
        /// of its clip.
        /// </summary>
        public void Play(string stateName, int layer, float normalizedTime) => state = stateName;
    }

    public class HideInInspector : Attribute { }

    public class SerializeField : Attribute { }

    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip) { }
    }

    /// <summary>
    /// The host's part of the engine: the scene's objects, loading, frames and keys.
    /// Prefabs are objects that are not in the scene: the loop never runs them.
    /// </summary>
    public static class EngineHost
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static float frameSeconds;
        internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static HashSet<KeyCode> keysNext = new HashSet<KeyCode>();
        static bool loaded;

        public static void Prefab(GameObject go) => go.prefab = true;

        static bool InScene(GameObject go)
        {
            Transform t = go.transform;
            while (t.parent is not null)
                t = t.parent;
            return !t.gameObject.prefab && !go.destroyed;
        }

        internal static bool Live(GameObject go) => loaded && InScene(go);

        static List<MonoBehaviour> Running() => objects.Where(go => InScene(go) && go.activeInHierarchy)
            .SelectMany(go => go.components.OfType<MonoBehaviour>()).Where(b => b.enabled).ToList();

        static bool Runs(MonoBehaviour b) => b != null && b.enabled && b.gameObject.activeInHierarchy && InScene(b.gameObject);

        /// <summary>Awake, then OnEnable, on every active object in the order they were made.</summary>
        public static void Load()
        {
            loaded = true;
            foreach (MonoBehaviour b in Running())
                if (Runs(b) && !b.awoken)
                    Wake(b);
        }

        public static void Unload()
        {
            foreach (GameObject go in objects.ToList())
                Destroy(go);
            loaded = false;
        }

        public static void Press(KeyCode key) => keysNext.Add(key);

        /// <summary>Runs one frame of that many seconds: Start once, then Update and LateUpdate.</summary>
        public static void Frame(float seconds)
        {
            frameSeconds = seconds;
            (keysDown, keysNext) = (keysNext, keysDown);
            List<MonoBehaviour> running = Running();
            foreach (MonoBehaviour b in running)
                if (!b.started && Runs(b))
                {
                    b.started = true;
                    Send(b, "Start");
                }
            // Only Start, Update and LateUpdate are sent; Unity's loop also sends FixedUpdate and
            // runs coroutines.
            foreach (string message in new[] { "Update", "LateUpdate" })
                foreach (MonoBehaviour b in running)
                    if (Runs(b))
                        Send(b, message);
            keysDown.Clear();
        }

        /// <summary>Finds an object of the scene by its path from a root, such as "UI/Panel/Text".</summary>
        public static GameObject Find(string path)
        {
            string[] parts = path.Split('/', 2);
            GameObject root = objects.FirstOrDefault(go => go.transform.parent is null && go.name == parts[0] && InScene(go));
            return parts.Length == 1 || root is null ? root : root.transform.Find(parts[1])?.gameObject;
        }

        internal static void Wake(MonoBehaviour b)
        {
            if (!b.awoken)
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            if (b.enabled && b.gameObject.activeInHierarchy)
                Send(b, "OnEnable");
        }

        internal static void Toggle(GameObject go, bool on)
        {
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList())
            {
                if (on)
                    Wake(b);
                else if (b.awoken && b.enabled)
                    Send(b, "OnDisable");
            }
            foreach (Transform child in go.transform.children.ToList())
                if (child.gameObject.activeSelf)
                    Toggle(child.gameObject, on);
        }

        // Messages are found by name, as Unity does: the scripts declare them private.
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        static void Send(MonoBehaviour b, string message)
        {
            var key = (b.GetType(), message);
            if (!messages.TryGetValue(key, out MethodInfo method))
                messages[key] = method = key.Item1.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            try
            {
                method?.Invoke(b, null);
            }
            catch (TargetInvocationException e)
            {
                // A script's exception leaves Frame or Load unfinished; Unity logs such an
                // exception and goes on with the other scripts.
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        internal static void Destroy(Object obj)
        {
            obj.destroyed = true;
            if (obj is Component c)
            {
                c.gameObject.components.Remove(c);
                return;
            }
            GameObject go = (GameObject)obj;
            go.transform.parent = null;
            foreach (Transform t in Descendants(go.transform))
            {
                objects.Remove(t.gameObject);
                t.gameObject.destroyed = true;
                t.gameObject.components.ForEach(component => component.destroyed = true);
            }
        }

        static IEnumerable<Transform> Descendants(Transform t) => new[] { t }.Concat(t.children.SelectMany(Descendants));

        /// <summary>
        /// Copies the whole tree with its components; references inside the tree point to the copies.
        /// A copied Button starts with no listeners. Awake and OnEnable run at once on the copy.
        /// </summary>
        internal static Object Copy(Object original, Transform parent)
        {
            GameObject source = original is Component oc ? oc.gameObject : (GameObject)original;
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyTree(source, map);
            copy.name = source.name + "(Clone)";
            copy.transform.parent = parent;
            copy.transform.localPosition = parent is null ? source.transform.position : source.transform.localPosition;
            foreach (MonoBehaviour b in map.Values.OfType<MonoBehaviour>())
            {
                // Unity keeps a copied Button's persistent listeners set in the editor and drops
                // only those added by code; here every listener is dropped.
                if (b is UI.Button button)
                    button.onClick = new UI.Button.ButtonClickedEvent();
                b.awoken = b.started = false;
                for (Type type = b.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
                    foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (f.GetValue(b) is Object value && map.TryGetValue(value, out Object mapped))
                            f.SetValue(b, mapped);
            }
            if (Live(copy) && copy.activeInHierarchy)
                Toggle(copy, true);
            return map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject go = (GameObject)source.Clone();
            map[source] = go;
            go.prefab = false;
            go.components = source.components.Select(c =>
            {
                // MemberwiseClone copies every field, private and non-serialized ones too; Unity's
                // Instantiate leaves non-serialized fields at their initial values.
                Component copy = (Component)c.Clone();
                copy.gameObject = go;
                map[c] = copy;
                return copy;
            }).ToList();
            go.transform = (Transform)map[source.transform];
            go.transform.children = new List<Transform>();
            go.transform.parentTransform = null;
            objects.Add(go);
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = CopyTree(child.gameObject, map);
                childCopy.transform.parent = go.transform;
                childCopy.transform.localPosition = child.localPosition;
            }
            return go;
        }
    }
}
