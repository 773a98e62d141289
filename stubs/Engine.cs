// Stand-in for the Unity engine, which can't be had here: only the members that the scripts in
// src/ call, plus the host's own work in Host (the scene's objects and one frame of the loop).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 forward => new Vector3(0, 0, 1);
        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
        public Vector3 normalized => magnitude > 1e-5f ? this * (1 / magnitude) : default;
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public override string ToString() => $"({x:0.0}, {y:0.0}, {z:0.0})";
    }

    /// <summary>A rotation kept as Euler angles in degrees, turning about z, then x, then y.</summary>
    public struct Quaternion
    {
        Vector3 euler;
        public static Quaternion identity => default;
        public static Quaternion Euler(float x, float y, float z) => new Quaternion { euler = new Vector3(x, y, z) };
        public Vector3 eulerAngles => new Vector3(Wrap(euler.x), Wrap(euler.y), Wrap(euler.z));
        static float Wrap(float degrees) => (degrees % 360 + 360) % 360;
        // Turns a toward b by the angle; the three pairs below give the engine's left-handed axes.
        static void Turn(ref float a, ref float b, float degrees)
        {
            double r = degrees * Math.PI / 180;
            float c = (float)Math.Cos(r), s = (float)Math.Sin(r);
            (a, b) = (a * c - b * s, a * s + b * c);
        }
        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            Turn(ref v.x, ref v.y, q.euler.z);
            Turn(ref v.y, ref v.z, q.euler.x);
            Turn(ref v.z, ref v.x, q.euler.y);
            return v;
        }
    }

    public static class Mathf
    {
        public const float Rad2Deg = (float)(180 / Math.PI);
        public static float Round(float f) => (float)Math.Round(f);
        public static float Abs(float f) => Math.Abs(f);
        public static float Atan2(float y, float x) => (float)Math.Atan2(y, x);
        /// <summary>One frame of a critically damped spring toward target, the shorter way round.</summary>
        public static float SmoothDampAngle(float current, float target, ref float velocity, float smoothTime)
        {
            float change = ((current - target) % 360 + 540) % 360 - 180;
            float omega = 2 / smoothTime, dt = Time.deltaTime, decay = (float)Math.Exp(-omega * dt);
            float pull = (velocity + omega * change) * dt;
            velocity = (velocity - omega * pull) * decay;
            return current - change + (change + pull) * decay;
        }
    }

    public static class Random
    {
        static System.Random generator = new System.Random();
        public static void InitState(int seed) => generator = new System.Random(seed);
        public static int Range(int min, int max) => max > min ? generator.Next(min, max) : min;
        public static float Range(float min, float max) => min + (float)(generator.Next() / (double)(int.MaxValue - 1)) * (max - min);
    }

    public static class Time
    {
        public static float timeScale = 1;
        /// <summary>
        /// Every frame lasts a fixed 1/60 second times timeScale, unlike Unity, whose deltaTime is
        /// the measured length of the last frame.
        /// </summary>
        public static float deltaTime => timeScale / 60f;
    }

    public static class Input
    {
        /// <summary>The keys that the host says are held, as letters, e.g. "WD".</summary>
        public static string held = "";
        public static float GetAxisRaw(string axis) =>
            axis == "Horizontal" ? Key('D') - Key('A') : axis == "Vertical" ? Key('W') - Key('S') : 0;
        static int Key(char key) => held.Contains(key) ? 1 : 0;
    }

    public static class Application
    {
        public static event Action quitting;
        /// <summary>
        /// Quit here only raises quitting and the program goes on, unlike a built Unity player,
        /// which also shuts down.
        /// </summary>
        public static void Quit() => quitting?.Invoke();
    }

    public class GameObject
    {
        public string name;
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        /// <summary>A new object joins the loaded scene, as in the engine.</summary>
        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Host.objects.Add(this);
        }
        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }
        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();
    }

    public class Component
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        /// <summary>
        /// Positions are world positions kept on each object, so moving a parent moves no child
        /// here, unlike Unity.
        /// </summary>
        public Vector3 position;
        public Quaternion rotation;
        public Vector3 eulerAngles => rotation.eulerAngles;
        Transform parent;
        readonly List<Transform> children = new List<Transform>();
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }
        public int GetSiblingIndex() => parent == null ? 0 : parent.children.IndexOf(this);
        public void SetSiblingIndex(int index)
        {
            if (parent == null) return;
            parent.children.Remove(this);
            parent.children.Insert(Math.Clamp(index, 0, parent.children.Count), this);
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;
        public static void print(object message) => Console.WriteLine(message);
        /// <summary>
        /// The copy is an empty object with the original's name and with none of its components or
        /// children. Unity clones all of these and names the copy with (Clone) added.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copy = new GameObject(original.name);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }
        /// <summary>
        /// The object is removed at once, unlike Unity, which destroys it only after the current
        /// frame's updates.
        /// </summary>
        public static void Destroy(GameObject obj) => Host.objects.Remove(obj);
    }

    /// <summary>A trigger volume: it touches another collider within the sum of their sizes.</summary>
    public class Collider : Component
    {
        public float size = 1;
    }

    public class CharacterController : Collider
    {
        public void Move(Vector3 motion) => transform.position += motion;
    }

    public class Material
    {
        public readonly string name;
        public Material(string name) { this.name = name; }
    }

    public class Renderer : Component
    {
        public Material material;
    }

    public class Animator : Component
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;
    }

    /// <summary>The speaker's stand-in: a played sound is written to standard output.</summary>
    public class AudioSource : Component
    {
        public bool played;
        public void Play()
        {
            played = true;
            Console.WriteLine("Sound: " + gameObject.name);
        }
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
    }

    /// <summary>The host: the loaded scene's objects and one frame of the engine's loop.</summary>
    public static class Host
    {
        public static readonly List<GameObject> objects = new List<GameObject>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        /// <summary>Pending Starts, then Update and FixedUpdate, agent moves and new trigger contacts.</summary>
        public static void Frame()
        {
            // Only Start, Update, FixedUpdate and OnTriggerEnter are called here; Unity also calls
            // Awake, OnEnable and others.
            var behaviours = Components<MonoBehaviour>();
            foreach (var behaviour in behaviours.Where(b => !b.started))
            {
                behaviour.started = true;
                Call(behaviour, "Start");
            }
            foreach (var behaviour in behaviours)
            {
                Call(behaviour, "Update");
                // FixedUpdate runs exactly once a frame and after Update, unlike Unity, which runs
                // it before Update as many times as its fixed timestep calls for, possibly none.
                Call(behaviour, "FixedUpdate");
            }
            foreach (var agent in Components<AI.NavMeshAgent>()) agent.Step();
            var colliders = Components<Collider>();
            var now = new HashSet<(Collider, Collider)>();
            foreach (var a in colliders)
                foreach (var b in colliders)
                    if (a != b && (a.transform.position - b.transform.position).magnitude < a.size + b.size && now.Add((a, b)) && !touching.Contains((a, b)))
                        foreach (var behaviour in a.gameObject.components.OfType<MonoBehaviour>().ToList())
                            Call(behaviour, "OnTriggerEnter", b);
            touching = now;
        }

        static List<T> Components<T>() => objects.SelectMany(o => o.components).OfType<T>().ToList();

        static void Call(MonoBehaviour behaviour, string method, params object[] args) =>
            behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(behaviour, args);
    }
}
