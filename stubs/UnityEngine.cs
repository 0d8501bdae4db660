// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.EventSystems): not Unity itself,
// only the members that the game scripts, the example and the tests call, with a player loop on a simulated clock.
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
    }

    public class GameObject : Object
    {
        readonly List<Component> components = new();

        public GameObject(string name) { this.name = name; }

        public bool activeSelf { get; private set; } = true;

        public void SetActive(bool value) { activeSelf = value; }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            // Here Awake runs at once even on an inactive object, unlike Unity, which delays Awake
            // until the object is first activated.
            if (component is MonoBehaviour behaviour)
                PlayerLoop.Add(behaviour);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(IEnumerator routine) { PlayerLoop.Run(routine); }

        public void StopCoroutine(IEnumerator routine) { PlayerLoop.Stop(routine); }
    }

    /// <summary>Unity's player loop: the host calls Frame once a frame; nothing sleeps for real.</summary>
    public static class PlayerLoop
    {
        public static float time;
        static readonly List<MonoBehaviour> behaviours = new();
        static readonly HashSet<MonoBehaviour> started = new();
        static readonly List<(IEnumerator routine, float resumeAt)> waiting = new();

        /// <summary>Unloads the scene: its behaviours and coroutines are gone and the clock starts at 0.</summary>
        public static void Clear()
        {
            time = 0;
            behaviours.Clear();
            started.Clear();
            waiting.Clear();
        }

        internal static void Add(MonoBehaviour behaviour)
        {
            behaviours.Add(behaviour);
            Call(behaviour, "Awake");
        }

        internal static void Run(IEnumerator routine)
        {
            if (routine.MoveNext())
                waiting.Add((routine, time + (routine.Current is WaitForSeconds wait ? wait.seconds : 0)));
        }

        internal static void Stop(IEnumerator routine) { waiting.RemoveAll(c => c.routine == routine); }

        public static void Frame(float seconds)
        {
            time += seconds;
            foreach (MonoBehaviour behaviour in behaviours.ToArray())
            {
                // Only the object's active flag is checked, because behaviours have no enabled
                // flag here; Unity also skips disabled behaviours.
                if (!behaviour.gameObject.activeSelf)
                    continue;
                if (started.Add(behaviour))
                    Call(behaviour, "Start");
                Call(behaviour, "Update");
            }
            foreach (var c in waiting.ToArray())
                if (c.resumeAt <= time && waiting.Remove(c))
                    Run(c.routine);
            Input.held.Clear();
        }

        static void Call(MonoBehaviour behaviour, string method)
        {
            behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)
                ?.Invoke(behaviour, null);
        }
    }

    public class WaitForSeconds
    {
        public readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Renderer : Component
    {
        public Material material = new Material();
    }

    public class Material : Object
    {
        public Texture mainTexture;
    }

    public class Texture : Object { }

    public class Texture2D : Texture { }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        /// <summary>No sound device here: says which clip plays.</summary>
        public void Play() { Debug.Log("Playing sound " + clip.name); }
    }

    public enum KeyCode { Escape }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> held = new();

        /// <summary>The host holds the key down for the current frame.</summary>
        public static void Hold(KeyCode key) { held.Add(key); }

        public static bool GetKey(KeyCode key) => held.Contains(key);
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }

        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }

    public static class Random
    {
        static readonly System.Random random = new();

        public static int Range(int min, int max) => random.Next(min, max);
    }

    /// <summary>Unity's saved preferences, kept in a file as Unity keeps them under the user's home.</summary>
    public static class PlayerPrefs
    {
        static string path;
        static readonly Dictionary<string, string> values = new();

        /// <summary>Loads the store kept in the file (empty if there is none) and saves to it from now on.</summary>
        public static void Open(string file)
        {
            path = file;
            values.Clear();
            if (File.Exists(file))
                foreach (string line in File.ReadAllLines(file))
                    values[line[..line.IndexOf('\t')]] = line[(line.IndexOf('\t') + 1)..];
        }

        static Dictionary<string, string> Store()
        {
            if (path == null)
                Open(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".unity3d-playerprefs"));
            return values;
        }

        public static bool HasKey(string key) => Store().ContainsKey(key);

        public static int GetInt(string key) => Store().TryGetValue(key, out string value) && int.TryParse(value, out int number) ? number : 0;

        public static string GetString(string key) => Store().GetValueOrDefault(key, "");

        public static void SetInt(string key, int value) { SetString(key, value.ToString()); }

        public static void SetString(string key, string value)
        {
            Store()[key] = value;
            // Here the whole store is written to the file on every set, whereas Unity writes
            // PlayerPrefs on Save or when the application quits.
            File.WriteAllLines(path, values.Select(pair => pair.Key + "\t" + pair.Value));
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
        public bool IsActive() => gameObject.activeSelf;
    }
}

namespace UnityEngine.UI
{
    public class Text : EventSystems.UIBehaviour
    {
        /// <summary>
        /// Starts null in this stub, whereas Unity's Text starts with an empty string.
        /// </summary>
        public string text;
    }

    public class Button : EventSystems.UIBehaviour { }
}
