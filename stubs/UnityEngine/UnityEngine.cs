// A plain stand-in for the Unity engine, so that the scripts in src/ build and run outside it.
// It draws nothing and plays no sound: texts, clips and log lines are printed instead.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 up => new Vector2(0, 1);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 right => new Vector3(1, 0, 0);
        public static Vector3 left => new Vector3(-1, 0, 0);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    }

    public struct Quaternion { }

    public class Transform { public Vector3 position; public Quaternion rotation; }

    public class Object
    {
        public string name;

        /// <summary>
        /// Each component is copied with MemberwiseClone, so a field holding a reference, such as a
        /// script's rigidbody, still points at the original's object; Unity remaps such references
        /// into the copy. The copy is also always active, whereas Unity keeps the original's active
        /// state.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copy = new GameObject(original.name) { tag = original.tag, layer = original.layer };
            copy.transform = new Transform { position = position, rotation = rotation };
            foreach (var c in original.components)
            {
                var clone = (Component)c.MemberwiseClone();
                clone.gameObject = copy;
                copy.components.Add(clone);
            }
            return copy;
        }

        /// <summary>
        /// Removes the object at once, while Unity delays destruction until after the current
        /// Update loop. Frame checks objects.Contains, so a removed object's remaining scripts are
        /// skipped this frame.
        /// </summary>
        public static void Destroy(GameObject obj) => Engine.objects.Remove(obj);
    }

    public class GameObject : Object
    {
        public string tag;
        public int layer;
        public bool activeSelf = true;
        public Transform transform = new();
        public List<Component> components = new();

        public GameObject(string name) { this.name = name; Engine.objects.Add(this); } // into the scene

        /// <summary>
        /// Also finds inactive objects, and gives null for an undefined tag. Unity returns only
        /// active objects and throws for an undefined tag.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.Find(o => o.tag == tag);

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public void SetActive(bool value) => activeSelf = value;
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        internal void Send(string message, params object[] args) => GetType()
            .GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);
    }

    // The engine's part: the scene's objects, and the frame that runs them.
    public static class Engine
    {
        public static List<GameObject> objects = new();
        static HashSet<MonoBehaviour> started = new();
        static HashSet<(Collider2D, Collider2D)> touching = new();

        public static void Frame()
        {
            foreach (var o in objects.ToArray())
                foreach (var s in o.components.OfType<MonoBehaviour>())
                    if (o.activeSelf && objects.Contains(o))
                    {
                        if (started.Add(s)) s.Send("Start");
                        s.Send("Update");
                    }
            var live = objects.Where(o => o.activeSelf).ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            foreach (var o in live)
            {
                var body = o.GetComponent<Rigidbody2D>();
                if (body == null) continue;
                body.velocity.y -= 9.81f * Time.deltaTime;
                o.transform.position += new Vector3(body.velocity.x, body.velocity.y, 0) * Time.deltaTime;
                foreach (var a in o.components.OfType<Collider2D>())
                    foreach (var b in live.Where(p => p != o).SelectMany(p => p.components.OfType<Collider2D>()))
                        if (a.Touches(b) && now.Add((a, b)) && !touching.Contains((a, b)))
                        {
                            Contact(a, b);
                            Contact(b, a);
                        }
            }
            touching = now;
            Input.down.Clear();
        }

        static void Contact(Collider2D self, Collider2D other)
        {
            foreach (var s in self.gameObject.components.OfType<MonoBehaviour>())
                if (self.isTrigger || other.isTrigger) s.Send("OnTriggerEnter2D", other);
                else s.Send("OnCollisionEnter2D", new Collision2D());
        }
    }

    public class Rigidbody2D : Component { public Vector2 velocity; }
    public class Collision2D { }

    // A box: its size, and its offset from the object's position.
    public class Collider2D : Component
    {
        public Vector2 size, offset;
        public bool isTrigger;

        internal bool Touches(Collider2D b)
        {
            Vector2 p = transform.position, q = b.transform.position;
            return Math.Abs(p.x + offset.x - q.x - b.offset.x) * 2 < size.x + b.size.x
                && Math.Abs(p.y + offset.y - q.y - b.offset.y) * 2 < size.y + b.size.y;
        }
    }

    public class Camera : Component
    {
        public float orthographicSize; // half the view's height
        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();

        public Vector3 WorldToScreenPoint(Vector3 p) => new Vector3(p.x, Screen.height *
            (0.5f + (p.y - transform.position.y) / (2 * orthographicSize)), p.z);
    }

    public static class Screen { public static int height = 600; }

    public enum KeyCode { Space }

    public static class Input
    {
        public static HashSet<KeyCode> down = new(); // pressed in this frame
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
    }

    /// <summary>
    /// Fixed at a sixtieth of a second, unlike Unity, where it is the measured length of the last
    /// frame.
    /// </summary>
    public static class Time { public static float deltaTime = 1f / 60; }

    public static class Random
    {
        static System.Random random = new System.Random(1); // so that the same keys play the same game
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine(message);
    }

    public static class Application
    {
        public static string persistentDataPath = Directory.CreateDirectory(Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "BirdGame")).FullName;
    }

    public class ContextMenuAttribute : Attribute { public ContextMenuAttribute(string itemName) { } }

    public class ParticleSystem : Component { public bool isPlaying; public void Play() => isPlaying = true; }

    public class Animator : Component { public string trigger; public void SetTrigger(string name) => trigger = name; }

    public class AudioClip : Object { }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool isPlaying;

        public void Play() { isPlaying = true; Console.WriteLine("Sound: " + clip.name); }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        string shown;
        public string text { get => shown; set { shown = value; Console.WriteLine(gameObject.name + ": " + value); } }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene { public string name; }

    public static class SceneManager
    {
        public static Dictionary<string, Action> scenes = new(); // builders by name
        static Scene active;

        public static Scene GetActiveScene() => active;

        /// <summary>
        /// Builds the scene at once, inside the call, whereas Unity loads it in the next frame.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            Engine.objects.Clear();
            active = new Scene { name = sceneName };
            scenes[sceneName]();
        }
    }
}
