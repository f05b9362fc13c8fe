// Stand-in for the Unity engine: not the engine, only the members this project calls and the
// behaviour its jobs rest on (hierarchy, lookups, Instantiate, life cycle, coroutines), written
// from the project's callers and the engine's documented behaviour. GameLoop.Step runs one frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum HideFlags { None = 0, DontSave = 52 }
    public enum FilterMode { Point }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0f, 0f, 0f);
        public static Vector3 one => new Vector3(1f, 1f, 1f);
        public static Vector3 operator *(Vector3 v, float f) => new Vector3(v.x * f, v.y * f, v.z * f);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static float Distance(Vector3 a, Vector3 b)
        {
            Vector3 d = a - b;
            return (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
        }
        /// <summary>
        /// Prints each float in full with the current culture, where Unity's Vector3.ToString
        /// rounds to a fixed number of decimals.
        /// </summary>
        public override string ToString() => $"({x}, {y}, {z})";
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static Quaternion identity => new Quaternion(0f, 0f, 0f, 1f);
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public override string ToString() => $"RGBA({r}, {g}, {b}, {a})";
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public class Object
    {
        internal static readonly List<Object> live = new List<Object>();
        internal bool destroyed;
        public string name { get; set; }
        public HideFlags hideFlags { get; set; }

        public Object() { live.Add(this); }

        static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public static implicit operator bool(Object o) => Alive(o);
        public static bool operator ==(Object a, Object b) => Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o && this == o;
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// Destruction takes effect at once here, while Unity's Destroy waits until the end of the
        /// frame. No OnDisable or OnDestroy message is sent.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (!obj)
                return;
            if (obj is GameObject gameObject)
            {
                gameObject.transform.SetParent(null);
                foreach (Component component in gameObject.GetComponentsInChildren<Component>())
                    Forget(component);
                foreach (Transform child in gameObject.GetComponentsInChildren<Transform>())
                    Forget(child.gameObject);
                return;
            }
            if (obj is Component component2)
                component2.gameObject.components.Remove(component2);
            Forget(obj);
        }

        static void Forget(Object obj)
        {
            obj.destroyed = true;
            live.Remove(obj);
        }

        public static T FindObjectOfType<T>() where T : Object =>
            live.OfType<T>().FirstOrDefault(o => !(o is Component c) || c.gameObject.activeInHierarchy);

        public static T Instantiate<T>(T original, Transform parent = null) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CloneTree(source, map);
            foreach (KeyValuePair<object, object> pair in map)
                if (pair.Key is Component && !(pair.Key is Transform))
                    CopyFields(pair.Key, pair.Value, pair.Key.GetType(), map);
            copy.name = source.name + "(Clone)";
            copy.transform.SetParent(parent);
            GameLoop.Awake(copy);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
        {
            var copy = new GameObject(source.name) { tag = source.tag, hideFlags = source.hideFlags };
            copy.SetActive(source.activeSelf);
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localScale = source.transform.localScale;
            copy.transform.rotation = source.transform.rotation;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component component in source.components.Skip(1))
                map[component] = copy.Attach(component.GetType());
            foreach (Transform child in source.transform.children)
                CloneTree(child.gameObject, map).transform.SetParent(copy.transform);
            return copy;
        }

        // Fields of the component's own types are copied; engine bookkeeping is not.
        static void CopyFields(object source, object target, Type type, Dictionary<object, object> map)
        {
            // Every field is copied, private and [NonSerialized] ones included, where Unity's
            // Instantiate copies only the fields it serializes. So runtime state that Unity would
            // leave behind reaches the clone here.
            for (; type != typeof(MonoBehaviour) && type != typeof(Component) && type != typeof(object); type = type.BaseType)
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    field.SetValue(target, CopyValue(field.GetValue(source), map));
        }

        // References into the cloned tree point to the clones, outside ones stay; serializable
        // plain data (lists included) is copied, never shared.
        static object CopyValue(object value, Dictionary<object, object> map)
        {
            if (value is Object obj)
                return map.TryGetValue(obj, out object clone) ? clone : obj;
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                    copy.SetValue(CopyValue(array.GetValue(i), map), i);
                return copy;
            }
            if (value != null && value.GetType().IsClass && value.GetType().IsDefined(typeof(SerializableAttribute), false) && !(value is string))
            {
                object copy = Activator.CreateInstance(value.GetType(), true);
                CopyFields(value, copy, value.GetType(), map);
                return copy;
            }
            return value;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        bool active = true;
        public string tag = "Untagged";
        public Transform transform { get; }

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transform = (Transform)Attach(typeof(Transform));
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public void SetActive(bool value) => active = value;

        internal Component Attach(Type type)
        {
            var component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            Component component = Attach(type);
            if (activeInHierarchy && component is MonoBehaviour behaviour)
                GameLoop.Awake(behaviour);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
        /// <summary>
        /// Inactive descendants are included here, unlike Unity's GetComponentsInChildren and
        /// GetComponentInChildren, which skip inactive objects unless asked to include them.
        /// </summary>
        public T[] GetComponentsInChildren<T>() => Descendants().SelectMany(g => g.components.OfType<T>()).ToArray();
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
                if (t.gameObject.GetComponent<T>() is T found)
                    return found;
            return default;
        }

        IEnumerable<GameObject> Descendants() =>
            new[] { this }.Concat(transform.children.SelectMany(c => c.gameObject.Descendants()));
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion rotation = Quaternion.identity;
        public Transform parent { get; private set; }
        public Transform root => parent == null ? this : parent.root;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public Transform FindChild(string name) => children.FirstOrDefault(c => c.gameObject.name == name);

        /// <summary>
        /// Only offsets are added up, and parent rotation and scale are ignored. In Unity, a parent
        /// scaled by 2 would double a child's offset.
        /// </summary>
        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        /// <summary>
        /// The local position is kept, so the world position moves with the new parent. Unity's
        /// SetParent keeps the world position unless worldPositionStays is false.
        /// </summary>
        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;

        public void StartCoroutine(string methodName)
        {
            MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            GameLoop.StartCoroutine(this, (IEnumerator)method.Invoke(this, null));
        }
    }

    public sealed class WaitUntil
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public bool keepWaiting => !predicate();
    }

    /// <summary>The engine's player loop: each Step is one frame.</summary>
    public static class GameLoop
    {
        static readonly List<(MonoBehaviour owner, IEnumerator routine)> coroutines = new List<(MonoBehaviour, IEnumerator)>();

        public static void Step()
        {
            foreach (MonoBehaviour behaviour in Running().Where(b => !b.started).ToList())
            {
                if (!behaviour || !behaviour.gameObject.activeInHierarchy)
                    continue;
                Awake(behaviour);
                behaviour.started = true;
                Send(behaviour, "Start");
            }
            foreach (MonoBehaviour behaviour in Running().Where(b => b.started).ToList())
                if (behaviour && behaviour.gameObject.activeInHierarchy)
                    Send(behaviour, "Update");
            foreach (var coroutine in coroutines.ToList())
                if (coroutine.owner && coroutine.owner.gameObject.activeInHierarchy)
                    Advance(coroutine);
        }

        static IEnumerable<MonoBehaviour> Running() =>
            Object.live.OfType<MonoBehaviour>().Where(b => b.gameObject.activeInHierarchy);

        internal static void Awake(GameObject root)
        {
            if (root.activeInHierarchy)
                foreach (MonoBehaviour behaviour in root.GetComponentsInChildren<MonoBehaviour>())
                    if (behaviour.gameObject.activeInHierarchy)
                        Awake(behaviour);
        }

        internal static void Awake(MonoBehaviour behaviour)
        {
            if (behaviour.awoken)
                return;
            behaviour.awoken = true;
            Send(behaviour, "Awake");
        }

        static void Send(MonoBehaviour behaviour, string message)
        {
            for (Type type = behaviour.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
            {
                MethodInfo method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, Type.EmptyTypes);
                if (method != null)
                {
                    method.Invoke(behaviour, null);
                    return;
                }
            }
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            coroutines.Add((owner, routine));
            Advance((owner, routine));
        }

        static void Advance((MonoBehaviour owner, IEnumerator routine) coroutine)
        {
            // Only null or a waiting WaitUntil ends a step here; any other yielded object is
            // stepped past in the same call, where Unity waits at least a frame.
            while (!(coroutine.routine.Current is WaitUntil wait && wait.keepWaiting))
            {
                if (!coroutine.routine.MoveNext())
                {
                    coroutines.Remove(coroutine);
                    return;
                }
                if (coroutine.routine.Current == null)
                    return;
            }
        }
    }

    public static class Resources
    {
        public static Object[] FindObjectsOfTypeAll(Type type)
        {
            Object[] found = Object.live.Where(type.IsInstanceOfType).ToArray();
            Array typed = Array.CreateInstance(type, found.Length);
            Array.Copy(found, typed, found.Length);
            return (Object[])typed;
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 position { get => transform.position; set => transform.position = value; }
        public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }
    }

    public class Mesh : Object { }

    public class Material : Object
    {
        public Color color;
        public Material() { }
        public Material(Material source)
        {
            name = source.name;
            color = source.color;
        }
    }

    public class Renderer : Component
    {
        public Material[] sharedMaterials = new Material[1];

        // As in the engine, reading materials first copies each material that another renderer
        // also holds, so the materials handed out are this renderer's own.
        public Material[] materials
        {
            // A copy is made only for a material another renderer also holds, and it keeps the
            // source's name. Unity instantiates on first access whether shared or not, and appends
            // " (Instance)" to the name.
            get
            {
                for (int i = 0; i < sharedMaterials.Length; i++)
                    if (sharedMaterials[i] && live.OfType<Renderer>().Any(r => r != this && r.sharedMaterials.Contains(sharedMaterials[i])))
                        sharedMaterials[i] = new Material(sharedMaterials[i]);
                return (Material[])sharedMaterials.Clone();
            }
            set => sharedMaterials = (Material[])value.Clone();
        }
        public Material material { get => materials[0]; set => sharedMaterials[0] = value; }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh;
    }

    public class ParticleSystem : Component
    {
        public float startSize = 1f;
        public Color startColor = new Color(1f, 1f, 1f);
    }

    public class ParticleSystemRenderer : Renderer
    {
        public Material trailMaterial;
    }

    public class Texture2D : Object
    {
        public int width, height;
        public FilterMode filterMode;
        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        // Width and height are read from the PNG header (big-endian, bytes 16 to 23).
        public bool LoadImage(byte[] data)
        {
            width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
            height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
            return true;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture;
        public Rect rect;
        public Vector2 pivot;
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) =>
            new Sprite { texture = texture, rect = rect, pivot = pivot };
    }
}

namespace UnityEngine.UI
{
    public class Image : MonoBehaviour { }
}
