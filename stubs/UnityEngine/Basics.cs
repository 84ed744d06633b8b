// Stand-in for the Unity engine: time, input, saved preferences, scenes, logging, randomness,
// the application and the Android bridge.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get { return Engine.time; } }
        public static float deltaTime { get { return Engine.FrameLength; } }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }

        public static void LogException(Exception e)
        {
            string at = e.StackTrace?.Split('\n').FirstOrDefault()?.Trim();
            Console.WriteLine(e.GetType().Name + ": " + e.Message + " " + at);
        }

        /// <summary>
        /// Draws nothing in this stub, unlike Unity, which shows the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color)
        {
        }
    }

    public static class Random
    {
        /// <summary>
        /// Seeded with 0, so every run gives the same sequence, unlike Unity, which seeds randomly
        /// at startup.
        /// </summary>
        static System.Random random = new System.Random(0);

        public static void InitState(int seed)
        {
            random = new System.Random(seed);
        }

        public static int Range(int min, int max)
        {
            return max <= min ? min : random.Next(min, max);
        }

        public static float Range(float min, float max)
        {
            // Never returns max here, unlike Unity, whose float Range includes max.
            return min + (float)random.NextDouble() * (max - min);
        }
    }

    public enum SystemLanguage { English, Spanish }

    public static class Application
    {
        /// <summary>
        /// Always English in this stub, unlike Unity, which reports the device's language.
        /// </summary>
        public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }

        public static void OpenURL(string url)
        {
            Debug.Log("open url: " + url);
        }
    }

    /// <summary>Saved preferences, kept in a file whose path the host gives.</summary>
    public static class PlayerPrefs
    {
        static readonly SortedDictionary<string, object> values = new SortedDictionary<string, object>();
        static string path;

        public static void Open(string file)
        {
            path = file;
            values.Clear();
            if (!File.Exists(file))
                return;
            foreach (JsonProperty p in JsonDocument.Parse(File.ReadAllText(file)).RootElement.EnumerateObject())
                values[p.Name] = p.Value.ValueKind == JsonValueKind.Number ? p.Value.GetInt32() : (object)p.Value.GetString();
        }

        public static IEnumerable<KeyValuePair<string, object>> All { get { return values.ToList(); } }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        }

        public static void SetInt(string key, int value) { values[key] = value; }
        public static void SetString(string key, string value) { values[key] = value; }
        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static void DeleteAll() { values.Clear(); }

        public static void Save()
        {
            if (path != null)
                File.WriteAllText(path, JsonSerializer.Serialize(values));
        }
    }

    public enum KeyCode { None, Escape }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
    }

    /// <summary>The player's input, fed by the host frame by frame.</summary>
    public static class Input
    {
        static Vector2 nextPosition, lastPosition;
        static bool nextHeld, held, down, up;
        static KeyCode nextKey, key;

        public static Vector3 mousePosition { get { return lastPosition; } }
        /// <summary>
        /// Only button 0 is ever pressed here, while Unity also reports other mouse buttons.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && held; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
        // A key press is short: its down and up come in the same frame.
        public static bool GetKeyDown(KeyCode k) { return k != KeyCode.None && k == key; }
        public static bool GetKeyUp(KeyCode k) { return k != KeyCode.None && k == key; }
        public static int touchCount { get { return held || up ? 1 : 0; } }
        public static Touch[] touches { get; private set; } = new Touch[0];

        /// <summary>The pointer for the next frame: where it is and whether it is pressed.</summary>
        public static void Feed(Vector2 position, bool pressed)
        {
            nextPosition = position;
            nextHeld = pressed;
        }

        public static void PressKey(KeyCode k)
        {
            nextKey = k;
        }

        internal static void Clear()
        {
            nextPosition = lastPosition = Vector2.zero;
            nextHeld = held = down = up = false;
            nextKey = key = KeyCode.None;
            touches = new Touch[0];
        }

        internal static void BeginFrame()
        {
            Vector2 delta = nextPosition - lastPosition;
            down = nextHeld && !held;
            up = !nextHeld && held;
            held = nextHeld;
            lastPosition = nextPosition;
            key = nextKey;
            nextKey = KeyCode.None;
            TouchPhase phase = down ? TouchPhase.Began : up ? TouchPhase.Ended : delta != Vector2.zero ? TouchPhase.Moved : TouchPhase.Stationary;
            touches = held || up ? new[] { new Touch { position = lastPosition, deltaPosition = delta, phase = phase } } : new Touch[0];
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        /// <summary>
        /// The type is ignored, so adding a component adds no required one, unlike Unity.
        /// </summary>
        public RequireComponent(Type type)
        {
        }
    }

    /// <summary>The Android bridge: the current activity can be sent to the back.</summary>
    public class AndroidJavaObject
    {
        protected readonly string className;

        public AndroidJavaObject(string className)
        {
            this.className = className;
        }

        /// <summary>
        /// Only moveTaskToBack is answered; any other method returns the type's default and calls
        /// no Java, unlike Unity, which calls the Java method.
        /// </summary>
        public T Call<T>(string methodName, params object[] args)
        {
            if (methodName == "moveTaskToBack")
            {
                Debug.Log("app sent to the back");
                return (T)(object)true;
            }
            return default(T);
        }

        public T GetStatic<T>(string fieldName) where T : AndroidJavaObject
        {
            return (T)new AndroidJavaObject(className + "." + fieldName);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            Engine.RequestLoad(sceneName);
        }

        public static Scene GetActiveScene()
        {
            return new Scene { name = Engine.activeScene };
        }
    }
}
