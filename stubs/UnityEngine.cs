// Stand-in for the Unity engine: the few members that the game's scripts and its host call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using static System.Globalization.CultureInfo;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        public static void DontDestroyOnLoad(Object target) => ((target as Component)?.gameObject ?? (GameObject)target).kept = true;
    }

    public class GameObject : Object
    {
        internal bool kept;
        internal readonly List<Component> components = new List<Component>();
        public readonly Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            Engine.objects.Add(this);
            transform = AddComponent<Transform>();
        }

        public bool activeSelf { get; private set; } = true;
        public GameObject gameObject => this;

        /// <summary>
        /// Only sets the flag; unlike Unity, switching an object off here does not stop its
        /// coroutines.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            if (component is MonoBehaviour behaviour)
            {
                Engine.fresh.Add(behaviour);
            }
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        readonly List<Transform> children = new List<Transform>();

        /// <summary>
        /// Only adds to the new parent's list: unlike Unity, the child stays listed under an
        /// earlier parent, and Find looks only at direct children by exact name, with no paths.
        /// </summary>
        public void SetParent(Transform parent) => parent.children.Add(this);

        public Transform Find(string name) => children.Find(child => child.gameObject.name == name);
    }

    public class MonoBehaviour : Component
    {
        public void StartCoroutine(System.Collections.IEnumerator routine) => Engine.Run(this, routine);
    }

    public class WaitForSeconds
    {
        public readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class AudioClip : Object { }

    public class Sprite : Object { }

    public class AudioSource : Component
    {
        AudioClip sound;
        // A new clip stops the source.
        public AudioClip clip { get => sound; set { sound = value; Stop(); } }
        public bool loop;
        public float volume = 1f;
        public bool isPlaying { get; private set; }

        // The speaker: a sound is a line on the console.
        public void Play()
        {
            isPlaying = true;
            Console.WriteLine("~ sound: " + clip?.name);
        }

        public void Stop() => isPlaying = false;
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, string> values = new Dictionary<string, string>();
        static string file;

        internal static void Open(string path)
        {
            file = path;
            values.Clear();
            foreach (var line in File.Exists(path) ? File.ReadAllLines(path) : new string[0])
            {
                var pair = line.Split('=');
                values[pair[0]] = pair[1];
            }
        }

        public static bool HasKey(string key) => values.ContainsKey(key);
        public static int GetInt(string key) => HasKey(key) ? int.Parse(values[key], InvariantCulture) : 0;
        public static float GetFloat(string key) => HasKey(key) ? float.Parse(values[key], InvariantCulture) : 0f;
        public static void SetInt(string key, int value) => values[key] = value.ToString(InvariantCulture);
        public static void SetFloat(string key, float value) => values[key] = value.ToString(InvariantCulture);

        public static void Save() => File.WriteAllLines(file, values.Select(pair => pair.Key + "=" + pair.Value));
    }

    public static class Time
    {
        public static float timeScale = 1f;
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine("~ log: " + message);
    }

    public static class Resources
    {
        // Assets are files in the Resources folder beside the build.
        public static T Load<T>(string path) where T : Object, new()
        {
            var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".png");
            return File.Exists(file) ? new T { name = Path.GetFileName(path) } : null;
        }
    }

    public static class Application
    {
        public static event Action quitting;

        /// <summary>
        /// Only raises quitting; unlike Unity, nothing ends here unless a handler does it, and
        /// PlayerPrefs reach the file only through Save, not on quit.
        /// </summary>
        public static void Quit() => quitting?.Invoke();
    }
}
