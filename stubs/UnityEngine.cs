// A plain stand-in for the Unity engine, so the game's scripts build and run on .NET: the types and
// members that the scripts and the start program call, and the engine's own part that they rely on
// (Engine: scenes, frames, script messages, trigger contacts). No physics, rendering or sound.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        // A new active object in the scene with copies of the original's components, woken at once.
        public static GameObject Instantiate(GameObject original)
        {
            // The clone keeps the original's name, where Unity appends "(Clone)". Each component
            // is a shallow copy, so fields that point at other components still point at the
            // original's, where Unity remaps references inside the copy; child objects are not
            // copied either, unlike Unity.
            var copy = new GameObject(original.name) { tag = original.tag };
            copy.components.Clear();
            foreach (var c in original.components)
            {
                var k = (Component)c.MemberwiseClone();
                k.gameObject = copy;
                copy.components.Add(k);
            }
            copy.transform.parent = null;
            Engine.Wake(copy);
            return copy;
        }
    }

    public class GameObject : Object
    {
        public string tag;
        public bool activeSelf = true;
        public List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public Transform transform => (Transform)components[0];
        /// <summary>
        /// Only this object's flag changes, and Engine checks activeSelf alone, so a child of an
        /// inactive object still gets frame messages, unlike Unity, where it is inactive in the
        /// hierarchy.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        internal void Send(string method, object arg = null)
        {
            foreach (var s in components.OfType<MonoBehaviour>().ToArray()) s.Call(method, arg);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        // Calls the named method, public or private, with or without its one parameter.
        internal void Call(string method, object arg = null)
        {
            var m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            m?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { arg }, null);
        }
    }

    // Positions are kept relative to the parent, so a child follows it; a new parent keeps the world position.
    public class Transform : Component
    {
        Vector3 local;
        Transform up;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Vector3 eulerAngles;

        public Vector3 position
        {
            // A child's position is its offset added to the parent's position, ignoring the
            // parent's rotation and scale, which Unity applies.
            get => up == null ? local : up.position + local;
            set => local = up == null ? value : value - up.position;
        }

        public Transform parent
        {
            get => up;
            set { var world = position; up = value; position = world; }
        }

        public Transform root => up == null ? this : up.root;
        public void SetParent(Transform p) => parent = p;
        /// <summary>
        /// Angles add up without wrapping, so a turn of -90 reads -90 here, where Unity reports
        /// 270.
        /// </summary>
        public void Rotate(float x, float y, float z) => eulerAngles = eulerAngles + new Vector3(x, y, z);
    }

    public class RectTransform : Transform { }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero => new Vector2(0, 0);
        public static Vector2 right => new Vector2(1, 0);
        public float SqrMagnitude() => x * x + y * y;
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);

        public static Vector2 ClampMagnitude(Vector2 v, float max)
        {
            float length = (float)Math.Sqrt(v.SqrMagnitude());
            return length > max ? v * (max / length) : v;
        }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);

        public static Vector3 ClampMagnitude(Vector3 v, float max)
        {
            float length = (float)Math.Sqrt(v.x * v.x + v.y * v.y + v.z * v.z);
            return length > max ? v * (max / length) : v;
        }
    }

    public struct Color
    {
        public float r, g, b, a;
        public static Color gray => new Color { r = 0.5f, g = 0.5f, b = 0.5f, a = 1 };
    }

    public class PhysicsMaterial2D : Object
    {
        public float friction;
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity, gravityScale = 1;
        public bool isKinematic;
        public PhysicsMaterial2D sharedMaterial;

        // One fixed step on a mass of 1.
        public void AddForce(Vector2 force) => velocity = velocity + force * Engine.frameTime;
    }

    public struct ColliderDistance2D
    {
        public Vector2 pointA, pointB;
    }

    public class Collider2D : Component
    {
        // pointA is this collider's point nearest the other, pointB the other's point nearest that.
        public ColliderDistance2D Distance(Collider2D other)
        {
            var a = Nearest(other.transform.position);
            return new ColliderDistance2D { pointA = a, pointB = other.Nearest(a) };
        }

        internal virtual Vector2 Nearest(Vector2 p) => transform.position;
    }

    /// <summary>
    /// The circle has no radius here: its nearest point is always its centre, unlike Unity, which
    /// measures from the circle's edge.
    /// </summary>
    public class CircleCollider2D : Collider2D { }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size;

        internal override Vector2 Nearest(Vector2 p)
        {
            Vector2 c = transform.position;
            return new Vector2(Math.Clamp(p.x, c.x - size.x / 2, c.x + size.x / 2), Math.Clamp(p.y, c.y - size.y / 2, c.y + size.y / 2));
        }
    }

    public class Shader : Object
    {
        /// <summary>
        /// Always returns a shader, even for an unknown name, where Unity returns null.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        public Color color;
        public Material(Shader shader) { name = shader.name; }
    }

    public class LineRenderer : Component
    {
        public bool enabled = true;
        public Material material;
        readonly Vector3[] points = new Vector3[2];
        public void SetPosition(int index, Vector3 p) => points[index] = p;
        public Vector3 GetPosition(int index) => points[index];
    }

    public class Sprite : Object { }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    public class Animator : Component
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.GetValueOrDefault(name);
    }

    // The screen point is the world point.
    public class Camera : Component
    {
        public static Camera main => Engine.objects.Where(o => o.activeSelf).Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);
        public Vector3 ScreenToWorldPoint(Vector3 p) => p;
    }

    public enum KeyCode { W, Return }

    // Set by the host; the one-frame presses clear after each frame.
    public static class Input
    {
        public static Vector3 mousePosition;
        public static bool[] held = new bool[3], down = new bool[3], up = new bool[3];
        public static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        public static Dictionary<string, float> axes = new Dictionary<string, float>();
        public static bool GetMouseButton(int button) => held[button];
        public static bool GetMouseButtonDown(int button) => down[button];
        public static bool GetMouseButtonUp(int button) => up[button];
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        /// <summary>
        /// Returns the value exactly as set, with none of the smoothing that Unity applies to
        /// keyboard axes.
        /// </summary>
        public static float GetAxis(string axis) => axes.GetValueOrDefault(axis);
    }

    public static class Time
    {
        /// <summary>
        /// Fixed at 0.02 s every frame, where in Update Unity's value follows the real frame time.
        /// </summary>
        public static float deltaTime => Engine.frameTime;
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static float value => (float)random.NextDouble();
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
        public static float Sign(float f) => f >= 0 ? 1 : -1;
        public static int Max(int a, int b) => Math.Max(a, b);
    }

    // Kept in memory while the program runs.
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public static string GetString(string key, string defaultValue) => values.GetValueOrDefault(key) is string s ? s : defaultValue;
        public static void SetString(string key, string value) => values[key] = value;
        public static int GetInt(string key, int defaultValue) => values.GetValueOrDefault(key) is int i ? i : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
        public static void DeleteAll() => values.Clear();
    }

    public static class Application
    {
        public static void Quit() => Engine.quit = true;
    }

    // The engine's own part, driven by the host: it builds scenes by name and runs the frames.
    public static class Engine
    {
        public const float frameTime = 0.02f;
        public static List<GameObject> objects = new List<GameObject>();
        public static Action<string> build;
        public static string scene, next;
        public static bool quit;
        static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
        static readonly Dictionary<(GameObject, GameObject), bool> contacts = new Dictionary<(GameObject, GameObject), bool>();

        // Replaces the scene's objects with those of the named scene and wakes them.
        public static void Load(string name)
        {
            objects.Clear();
            contacts.Clear();
            started.Clear();
            scene = name;
            build(name);
            foreach (var o in objects.ToArray()) Wake(o);
        }

        internal static void Wake(GameObject o) => o.Send("Awake");

        // One frame: Start where due, one FixedUpdate, the trigger contacts, Update, then the scene load asked for.
        public static void Frame()
        {
            foreach (var s in Active().SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(started.Add).ToArray()) s.Call("Start");
            // Exactly one FixedUpdate per frame, where Unity runs as many fixed steps as the
            // elapsed time needs, possibly none.
            foreach (var o in Active()) o.Send("FixedUpdate");
            foreach (var (pair, entered) in contacts.ToArray())
            {
                contacts[pair] = true;
                Contact(entered ? "OnTriggerStay2D" : "OnTriggerEnter2D", pair.Item1, pair.Item2);
            }
            foreach (var o in Active()) o.Send("Update");
            Array.Clear(Input.down);
            Array.Clear(Input.up);
            Input.keysDown.Clear();
            if (next != null)
            {
                var name = next;
                next = null;
                Load(name);
            }
        }

        static GameObject[] Active() => objects.Where(o => o.activeSelf).ToArray();

        // The physics says that a and b touch: Enter at the next step, then Stay each step.
        public static void Touch(GameObject a, GameObject b) => contacts[(a, b)] = false;

        public static void Part(GameObject a, GameObject b)
        {
            if (contacts.Remove((a, b)) || contacts.Remove((b, a))) Contact("OnTriggerExit2D", a, b);
        }

        static void Contact(string method, GameObject a, GameObject b)
        {
            a.Send(method, b.GetComponent<Collider2D>());
            b.Send(method, a.GetComponent<Collider2D>());
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }

    public class InputField : Component
    {
        public string text;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string name) => Engine.next = name;
    }
}
