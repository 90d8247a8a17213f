// Stand-in for the Unity engine: scenes, frames, coroutines and the UI controls that the scripts use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    // What the engine does around the scripts; the host registers the scenes and steps the frames.
    public static class Engine
    {
        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public double wake;
        }

        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static readonly List<string> loaded = new List<string>();
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> fresh = new List<MonoBehaviour>();
        static readonly List<Routine> routines = new List<Routine>();
        static double now;

        public static void Reset(string prefsFile)
        {
            loaded.Clear();
            objects.Clear();
            routines.Clear();
            fresh.Clear();
            now = 0;
            Time.timeScale = 1f;
            PlayerPrefs.Open(prefsFile);
        }

        internal static void Load(string scene, bool additive)
        {
            if (!additive)
            {
                // Destroys what was not kept: its coroutines stop and its sounds fall silent.
                var gone = objects.FindAll(gameObject => !gameObject.kept);
                objects.RemoveAll(gone.Contains);
                routines.RemoveAll(routine => gone.Contains(routine.owner.gameObject));
                foreach (var source in gone.SelectMany(gameObject => gameObject.components).OfType<AudioSource>())
                {
                    source.Stop();
                }
                loaded.Clear();
            }
            loaded.Add(scene);
            scenes[scene]();
            var made = fresh.ToArray();
            fresh.Clear();
            foreach (var behaviour in made)
            {
                Call(behaviour, "Awake");
            }
            foreach (var behaviour in made)
            {
                Call(behaviour, "Start");
            }
        }

        static void Call(MonoBehaviour behaviour, string method) => behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(behaviour, null);

        internal static void Run(MonoBehaviour owner, IEnumerator body) => Resume(new Routine { owner = owner, body = body });

        static void Resume(Routine routine)
        {
            routines.Remove(routine);
            if (routine.body.MoveNext())
            {
                // A null yield waits one frame.
                routine.wake = routine.body.Current is WaitForSeconds wait ? now + wait.seconds : double.MinValue;
                routines.Add(routine);
            }
        }

        public static void Frame(float seconds)
        {
            now += seconds * Time.timeScale;
            foreach (var routine in routines.ToArray())
            {
                if (routine.wake <= now)
                {
                    Resume(routine);
                }
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public static class SceneManager
    {
        /// <summary>
        /// Loads at once: the scene's builder and the Awake and Start of its new scripts all run
        /// before this returns, whereas Unity completes a LoadScene on a later frame.
        /// </summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => Engine.Load(sceneName, mode == LoadSceneMode.Additive);
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class Toggle : Component
    {
        bool current;
        public Action<bool> onValueChanged;

        public bool isOn
        {
            get => current;
            set
            {
                if (current != value)
                {
                    current = value;
                    onValueChanged?.Invoke(value);
                }
            }
        }
    }

    public class Slider : Component
    {
        float current;
        public Action<float> onValueChanged;

        public float value
        {
            get => current;
            set
            {
                var clamped = Math.Clamp(value, 0f, 1f);
                if (current != clamped)
                {
                    current = clamped;
                    onValueChanged?.Invoke(clamped);
                }
            }
        }
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Component
    {
        public string text = "";
    }
}
