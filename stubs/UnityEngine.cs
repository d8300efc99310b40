// A plain stand-in for the Unity engine, which is not rebuilt here: only the engine members that
// the scripts in src/ call, plus the engine's frame loop (Engine.Frame). There is no physics engine,
// renderer or editor: the host delivers trigger and collision messages itself with SendMessage.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        // As in Unity, a destroyed object compares equal to null.
        static Object Live(Object o) => o is null || o.destroyed ? null : o;
        public static bool operator ==(Object a, Object b) => ReferenceEquals(Live(a), Live(b));
        public static bool operator !=(Object a, Object b) => !(a == b);

        // A prefab is an inactive GameObject; its copies are active.
        public static GameObject Instantiate(GameObject original, Transform parent) =>
            Copy(original, parent.position + original.transform.position, original.transform.rotation, parent);

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) =>
            Copy(original, position, rotation, null);

        /// <summary>
        /// Copies only the original's own components, shallowly, and the copy is always active;
        /// Unity's Instantiate also copies child objects and keeps the original's active state, so
        /// an inactive original gives an inactive clone there.
        /// </summary>
        static GameObject Copy(GameObject original, Vector3 position, Quaternion rotation, Transform parent)
        {
            var copy = new GameObject(original.name + "(Clone)") { tag = original.tag };
            copy.components.Clear();
            copy.components.AddRange(original.components.Select(c => c.Clone(copy)));
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            copy.transform.parent = parent;
            Engine.Wake(copy);
            return copy;
        }

        public static T[] FindObjectsOfType<T>() => GameObject.all.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<T>()).Where(c => c != null).ToArray();

        /// <summary>
        /// Destroys at once and ignores anything but a GameObject, where Unity delays destruction
        /// to the end of the frame and can also destroy a single component.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is not GameObject o || o.destroyed) return;
            foreach (var child in GameObject.all.Where(c => c.transform.parent == o.transform).ToList()) Destroy(child);
            o.destroyed = true;
            o.components.ForEach(c => c.destroyed = true);
            GameObject.all.Remove(o);
        }
    }

    public class GameObject : Object
    {
        // The loaded scene's objects.
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            all.Add(this);
        }

        public GameObject gameObject => this;
        public Transform transform => GetComponent<Transform>();
        public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Awake is not called here but only by Wake, unlike Unity, which runs Awake during
        /// AddComponent on an active object.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public void SetActive(bool value) => activeSelf = value;

        /// <summary>
        /// A message that no component handles is dropped silently; Unity's SendMessage logs an
        /// error then by default.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (var c in components.ToList()) Engine.Call(c, methodName, value);
        }

        public static GameObject Find(string name) => all.FirstOrDefault(o => o.activeInHierarchy && o.name == name);
        public static GameObject FindGameObjectWithTag(string tag) => all.FirstOrDefault(o => o.activeInHierarchy && o.tag == tag);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
            {
                var c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default;
        }

        internal Component Clone(GameObject owner)
        {
            var c = (Component)MemberwiseClone();
            c.gameObject = owner;
            return c;
        }
    }

    public class Behaviour : Component { public bool enabled = true; }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        public void StartCoroutine(IEnumerator routine) => Engine.Step(this, routine);
    }

    public class Transform : Component
    {
        Vector3 worldPosition;
        public Transform parent { get; set; }
        public Quaternion rotation;

        // Children are carried along when their parent moves.
        public Vector3 position
        {
            get => worldPosition;
            set
            {
                var delta = value - worldPosition;
                worldPosition = value;
                foreach (var child in GameObject.all.Where(o => o.transform.parent == this).ToList()) child.transform.position += delta;
            }
        }

        /// <summary>
        /// Adds the angles, where Unity's Rotate composes rotations and keeps eulerAngles within 0
        /// to 360.
        /// </summary>
        public void Rotate(float x, float y, float z) => rotation.eulerAngles += new Vector3(x, y, z);
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero => new Vector2(0, 0);
        public void Set(float newX, float newY) { x = newX; y = newY; }
        public static float Distance(Vector2 a, Vector2 b) => MathF.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y));

        public static Vector2 MoveTowards(Vector2 current, Vector2 target, float maxDistanceDelta)
        {
            float distance = Distance(current, target);
            if (distance <= maxDistanceDelta) return target;
            return new Vector2(current.x + (target.x - current.x) / distance * maxDistanceDelta,
                current.y + (target.y - current.y) / distance * maxDistanceDelta);
        }

        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    }

    // Holds only the angles that Rotate adds.
    public struct Quaternion { public Vector3 eulerAngles; }

    public class Collider2D : Behaviour
    {
        public Vector2 offset;
        public Vector2 size;
    }

    public class BoxCollider2D : Collider2D { }
    public class CapsuleCollider2D : Collider2D { }
    public class EdgeCollider2D : Collider2D { }

    public class Collision2D
    {
        public Collision2D(Collider2D collider) { this.collider = collider; }
        public Collider2D collider { get; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
    }

    // Its velocity moves its object every frame.
    public class Rigidbody2D : Component { public Vector2 velocity; }

    public static class Physics2D
    {
        /// <summary>
        /// Compares axis-aligned boxes from offset and size, whatever the collider type, where
        /// Unity checks the shapes' real contacts.
        /// </summary>
        public static bool IsTouching(Collider2D a, Collider2D b)
        {
            Vector2 pa = a.transform.position + (Vector3)a.offset, pb = b.transform.position + (Vector3)b.offset;
            return a.enabled && b.enabled && MathF.Abs(pa.x - pb.x) <= (a.size.x + b.size.x) / 2
                && MathF.Abs(pa.y - pb.y) <= (a.size.y + b.size.y) / 2;
        }
    }

    // Records the triggers set, since there is no animation to play.
    public class Animator : Behaviour
    {
        public readonly List<string> triggers = new List<string>();
        public void SetTrigger(string name) => triggers.Add(name);
    }

    public class Canvas : Behaviour { }
    public struct LayerMask { }
    public enum KeyCode { W }

    public static class Input
    {
        static readonly Dictionary<string, float> pressed = new Dictionary<string, float>();

        /// <summary>The host's part: a key, button or axis held for the next frame only.</summary>
        public static void Press(string name, float value = 1) => pressed[name] = value;
        internal static void Clear() => pressed.Clear();
        public static bool GetKeyDown(KeyCode key) => pressed.ContainsKey(key.ToString());
        public static bool GetButtonDown(string buttonName) => pressed.ContainsKey(buttonName);
        public static float GetAxisRaw(string axisName) => pressed.GetValueOrDefault(axisName);
    }

    public static class Time { public static float deltaTime { get; internal set; } }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Kept in memory only, where Unity's PlayerPrefs persist between runs.
        /// </summary>
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        public static int GetInt(string key) => ints.GetValueOrDefault(key);
        public static void SetInt(string key, int value) => ints[key] = value;
        public static void DeleteAll() => ints.Clear();
    }

    public static class Application
    {
        /// <summary>Tells the host to stop.</summary>
        public static bool hasQuit { get; private set; }
        public static void Quit() => hasQuit = true;
    }

    public static class Gizmos { public static void DrawWireCube(Vector3 center, Vector3 size) { } }

    public class SerializeField : Attribute { }
    public class Header : Attribute { public Header(string header) { } }
    public class RequireComponent : Attribute { public RequireComponent(Type type) { } }

    /// <summary>The engine's own loop and the host's hooks into it.</summary>
    public static class Engine
    {
        // Kept in decimal so that waits end on the frame they should, with no float drift.
        static decimal clock;
        static readonly List<(MonoBehaviour owner, IEnumerator routine, decimal due)> routines = new();

        /// <summary>Plays one frame: Start, Update, due coroutines, rigidbodies, then clears the input.</summary>
        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            clock += (decimal)deltaTime;
            var behaviours = GameObject.all.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
            foreach (var b in behaviours.Where(b => !b.started && Live(b))) { b.started = true; Call(b, "Start"); }
            foreach (var b in behaviours.Where(Live)) Call(b, "Update");
            foreach (var r in routines.Where(r => r.due <= clock).ToList())
            {
                routines.Remove(r);
                if (r.owner.gameObject.activeInHierarchy) Step(r.owner, r.routine);
            }
            // Velocity only moves the object: no gravity and no collisions, unlike Unity's
            // Rigidbody2D.
            foreach (var rb in GameObject.all.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Rigidbody2D>()).Where(rb => rb != null).ToList())
                rb.transform.position += new Vector3(rb.velocity.x * deltaTime, rb.velocity.y * deltaTime, 0);
            Input.Clear();
        }

        static bool Live(MonoBehaviour b) => b.enabled && b.gameObject.activeInHierarchy;

        // Runs a coroutine to its next yield and books its resumption.
        internal static void Step(MonoBehaviour owner, IEnumerator routine)
        {
            // A yield other than WaitForSeconds is due at once, so a coroutine started during
            // Update resumes later in the same frame, where Unity resumes yield return null on the
            // next frame.
            if (routine.MoveNext()) routines.Add((owner, routine, clock + (decimal)((routine.Current as WaitForSeconds)?.seconds ?? 0)));
        }

        internal static void Call(Component c, string method, object arg = null)
        {
            var m = c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            m?.Invoke(c, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { arg }, null);
        }

        internal static void Wake(GameObject o)
        {
            foreach (var b in o.components.OfType<MonoBehaviour>().Where(b => !b.awoken).ToList())
            {
                b.awoken = true;
                Call(b, "Awake");
            }
        }

        /// <summary>Sets a field, private ones too, as a scene file does.</summary>
        public static void Set(object target, string field, object value) =>
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }
}

namespace UnityEngine.Serialization
{
    public class FormerlySerializedAs : System.Attribute { public FormerlySerializedAs(string oldName) { } }
}

namespace UnityEngine.UI
{
    public class Button : Behaviour { }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene { public string name; }

    public static class SceneManager
    {
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static Scene active;

        /// <summary>The host's part: what builds the scene of that name, as its scene file would.</summary>
        public static void Register(string sceneName, Action build) => builders[sceneName] = build;
        public static Scene GetActiveScene() => active;

        // Awake runs once the whole scene is built, with its values set.
        public static void LoadScene(string sceneName)
        {
            // Replaces the scene at once, where Unity's LoadScene completes on the next frame.
            foreach (var o in GameObject.all.ToList()) Object.Destroy(o);
            active.name = sceneName;
            builders[sceneName]();
            foreach (var o in GameObject.all.Where(o => o.activeInHierarchy).ToList()) Engine.Wake(o);
        }
    }
}
