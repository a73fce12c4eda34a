// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.SceneManagement): only the
// members that the game's scripts and the host call, in plain form. No rendering, audio or collision
// detection; the host builds the scenes and sends the trigger events. Engine.Frame is the player loop.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>The first component of type T on an active object of the loaded scene.</summary>
        public static T FindObjectOfType<T>() where T : Component
        {
            return SceneManager.objects.Where(o => o.activeSelf).Select(o => o.GetComponent<T>()).FirstOrDefault(c => c != null);
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform;
        internal readonly List<Component> components = new List<Component>();

        public bool activeSelf { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            SceneManager.objects.Add(this);
        }

        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>Active objects only, as in Unity.</summary>
        public static GameObject Find(string name) => SceneManager.objects.FirstOrDefault(o => o.activeSelf && o.name == name);

        /// <summary>Calls the method, private or public, on each component that has it.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            bool received = false;
            foreach (var component in components.ToList())
            {
                received |= Engine.Call(component, methodName, value);
            }
            if (!received)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awake, started;

        /// <summary>Calls the method by name once that much game time has passed.</summary>
        public void Invoke(string methodName, float time) => Engine.invokes.Add((Engine.time + time, this, methodName));

        public static void print(object message) => Debug.Log(message);
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Transform parent;

        public Transform GetChild(int index) => SceneManager.objects.Select(o => o.transform).Where(t => t.parent == this).ElementAt(index);
    }

    public enum ForceMode { Acceleration, VelocityChange }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;

        /// <summary>Turned by the body's rotation; Acceleration adds it over the step's time.</summary>
        public void AddRelativeForce(Vector3 force, ForceMode mode)
        {
            var turned = transform.rotation * force;
            velocity = velocity + (mode == ForceMode.Acceleration ? turned * Time.deltaTime : turned);
        }
    }

    public class Collider : Component
    {
    }

    public class Light : Behaviour
    {
        public float intensity;
    }

    /// <summary>There is no sound device here: Play only marks the source playing.</summary>
    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x; this.y = y; this.z = z;
        }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public override string ToString() => $"({x:0.00}, {y:0.00}, {z:0.00})";
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x; this.y = y; this.z = z; this.w = w;
        }

        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        /// <summary>Turns v: v + 2w(u × v) + u × 2(u × v), with u the vector part.</summary>
        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            var u = new Vector3(q.x, q.y, q.z);
            var t = Cross(u, v) * 2;
            return v + t * q.w + Cross(u, t);
        }

        static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
    }

    public static class Time
    {
        public static float deltaTime;
        public static float timeScale = 1f;
    }

    /// <summary>Kept in memory for the process.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0) => ints.TryGetValue(key, out var value) ? value : defaultValue;
        public static void SetInt(string key, int value) => ints[key] = value;
        public static void DeleteAll() => ints.Clear();
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine(message);
    }

    public static class Application
    {
        public static int loadedLevel => Array.IndexOf(SceneManager.buildList, SceneManager.activeScene);

        public static void LoadLevel(string name) => SceneManager.LoadScene(name);
        public static void LoadLevel(int index) => SceneManager.LoadScene(index);
    }

    /// <summary>The stand-in's own player loop, which the host runs.</summary>
    public static class Engine
    {
        internal static float time;
        internal static readonly List<(float due, MonoBehaviour target, string method)> invokes = new List<(float, MonoBehaviour, string)>();

        /// <summary>Runs one frame of that many seconds, after carrying out a pending scene load.</summary>
        public static void Frame(float seconds)
        {
            if (SceneManager.pending != null)
            {
                SceneManager.objects.Clear();
                invokes.Clear();
                SceneManager.activeScene = SceneManager.pending;
                SceneManager.pending = null;
                SceneManager.loader?.Invoke(SceneManager.activeScene);
                Debug.Log("Loaded scene " + SceneManager.activeScene);
            }
            Time.deltaTime = seconds * Time.timeScale;
            time += Time.deltaTime;
            foreach (var b in Behaviours().Where(b => !b.awake))
            {
                b.awake = true;
                Call(b, "Awake");
                Call(b, "OnEnable");
            }
            foreach (var b in Behaviours().Where(b => !b.started))
            {
                b.started = true;
                Call(b, "Start");
            }
            Behaviours().ForEach(b => Call(b, "FixedUpdate"));
            foreach (var body in SceneManager.objects.Where(o => o.activeSelf).Select(o => o.GetComponent<Rigidbody>()).Where(r => r != null))
            {
                body.transform.position = body.transform.position + body.velocity * Time.deltaTime;
            }
            Behaviours().ForEach(b => Call(b, "Update"));
            foreach (var due in invokes.Where(i => i.due <= time).ToList())
            {
                invokes.Remove(due);
                Call(due.target, due.method);
            }
        }

        static List<MonoBehaviour> Behaviours() => SceneManager.objects.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => b.enabled).ToList();

        /// <summary>Calls a method by name, as Unity does; an exception in it is logged and the game goes on.</summary>
        internal static bool Call(object target, string methodName, object value = null)
        {
            var method = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null)
            {
                return false;
            }
            try
            {
                method.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { value });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
            return true;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = string.Empty;
    }

    public class Image : Behaviour
    {
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>Loads scenes from the host's build list, by name or index, at the start of the next frame.</summary>
    public static class SceneManager
    {
        /// <summary>Set by the host: the scene names by build index.</summary>
        public static string[] buildList = new string[0];
        /// <summary>Set by the host: creates the objects of the scene with that name.</summary>
        public static Action<string> loader;
        public static string activeScene;
        /// <summary>The objects of the active scene.</summary>
        public static readonly List<GameObject> objects = new List<GameObject>();
        internal static string pending;

        public static void LoadScene(string sceneName) => pending = sceneName;
        public static void LoadScene(int sceneBuildIndex) => pending = buildList[sceneBuildIndex];
    }
}
