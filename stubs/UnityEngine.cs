// A plain stand-in for the Unity engine, which can't run here. It holds only what src/ calls, plus the
// engine's own part of running scripts (Engine.Frame and Engine.NewScene), which example/ drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        /// <summary>
        /// Only tests for null here; in Unity a destroyed object also converts to false.
        /// </summary>
        public static implicit operator bool(Object o) => o is not null;
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new();
        public string tag = "Untagged";
        public int layer;
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }

        public GameObject()
        {
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            // Awake runs at once even when the object is inactive, whereas Unity delays it until
            // the object is activated.
            Engine.Call(component, "Awake");
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// A tag that matches nothing gives null in this stub, unlike Unity, which throws for a tag
        /// that is not defined.
        /// </summary>
        public static GameObject FindWithTag(string tag) => Engine.Active().FirstOrDefault(o => o.tag == tag);

        /// <summary>
        /// Components without the method are skipped silently, whereas Unity's default SendMessage
        /// logs an error when nothing receives it.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (var component in components.ToList())
                Engine.Call(component, methodName, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public void StartCoroutine(string methodName) => Engine.Resume((IEnumerator)Engine.Call(this, methodName));
    }

    public class Transform : Component
    {
        public Vector3 position;
        /// <summary>
        /// Always world up, ignoring rotation, unlike Unity's transform.up.
        /// </summary>
        public Vector3 up => new Vector3(0, 1, 0);
    }

    public record struct Vector2(float x, float y)
    {
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public override string ToString() => $"({x:0.###}, {y:0.###})";
    }

    public record struct Vector3(float x, float y, float z)
    {
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator *(Vector3 a, float k) => new Vector3(a.x * k, a.y * k, a.z * k);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public override string ToString() => $"({x:0.###}, {y:0.###}, {z:0.###})";
    }

    /// <summary>Mass 1, no gravity and no collision solving: contacts come from the example.</summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public void AddForce(Vector2 force) => velocity = (Vector3)velocity + (Vector3)force * Time.deltaTime;
        public void MovePosition(Vector2 p) => transform.position = new Vector3(p.x, p.y, transform.position.z);
    }

    public class Collider2D : Component { }

    public class Animator : Component
    {
        readonly Dictionary<string, bool> bools = new();
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.GetValueOrDefault(name);
    }

    public class Renderer : Component
    {
        public Material material { get; } = new Material();
    }

    public class Material
    {
        readonly Dictionary<string, Vector2> offsets = new();
        public void SetTextureOffset(string name, Vector2 value) => offsets[name] = value;
        public Vector2 GetTextureOffset(string name) => offsets.GetValueOrDefault(name);
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public static class Physics2D
    {
        /// <summary>The first collider of an active object on a layer in the mask within radius of the point.</summary>
        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask) =>
            Engine.Active().Select(o => o.GetComponent<Collider2D>()).FirstOrDefault(c => c != null
                && (layerMask & 1 << c.gameObject.layer) != 0
                && MathF.Pow(c.transform.position.x - point.x, 2) + MathF.Pow(c.transform.position.y - point.y, 2) <= radius * radius);
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1;
    }

    public static class Input
    {
        internal static bool clicked;
        /// <summary>
        /// Only the left button (0) can ever report true here; Unity reports each mouse button.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && clicked;
    }

    public static class Mathf
    {
        public static float Abs(float f) => MathF.Abs(f);
        /// <summary>Halves go to the even value, as in the engine.</summary>
        public static float Round(float f) => MathF.Round(f, MidpointRounding.ToEven);
    }

    public static class Random
    {
        static readonly System.Random random = new();
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public record WaitForSeconds(float seconds);

    /// <summary>The engine's part: runs frames over the scripts of active objects.</summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new();
        static readonly List<(IEnumerator routine, float due)> waiting = new();

        /// <summary>Empties the world, as loading a new scene does.</summary>
        public static void NewScene()
        {
            objects.Clear();
            waiting.Clear();
            Time.time = 0;
            Time.timeScale = 1;
        }

        /// <summary>One frame of 0.02 s times timeScale; click: the mouse button went down in it.</summary>
        public static void Frame(bool click = false)
        {
            Input.clicked = click;
            Time.deltaTime = 0.02f * Time.timeScale;
            foreach (var script in Scripts().Where(s => !s.started))
            {
                script.started = true;
                Call(script, "Start");
            }
            if (Time.timeScale > 0)
            {
                foreach (var script in Scripts())
                    Call(script, "FixedUpdate");
                foreach (var body in Active().Select(o => o.GetComponent<Rigidbody2D>()).Where(b => b != null))
                    body.transform.position += (Vector3)body.velocity * Time.deltaTime;
            }
            foreach (var script in Scripts())
                Call(script, "Update");
            foreach (var wait in waiting.Where(w => w.due <= Time.time).ToList())
            {
                waiting.Remove(wait);
                Resume(wait.routine);
            }
            Time.time += Time.deltaTime;
            Input.clicked = false;
        }

        internal static List<GameObject> Active() => objects.Where(o => o.activeSelf).ToList();

        static List<MonoBehaviour> Scripts() => Active().SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

        internal static void Resume(IEnumerator routine)
        {
            if (routine.MoveNext())
                waiting.Add((routine, Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
        }

        internal static object Call(object target, string methodName, params object[] args) =>
            target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(target, args);
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }
}

namespace UnityEngine.SceneManagement { }
