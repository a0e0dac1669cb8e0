// Stand-in for Unity's static services: Time, Input, Debug, PlayerPrefs, Resources, Application,
// Cursor, and the editor attributes the scripts carry.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }

        internal static void Advance(float frame)
        {
            unscaledDeltaTime = frame;
            deltaTime = frame * timeScale;
            time += deltaTime;
        }

        internal static void Reset()
        {
            timeScale = 1f;
            deltaTime = unscaledDeltaTime = time = 0f;
        }
    }

    public enum KeyCode
    {
        None, Escape, Alpha1, Alpha2, Alpha3, Alpha4, Keypad1, Keypad2, Keypad3, Keypad4
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        private static readonly HashSet<int> buttonsDown = new HashSet<int>();
        private static readonly HashSet<int> buttonsUp = new HashSet<int>();
        private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static Vector3 mousePosition { get; internal set; }
        /// <summary>
        /// The touch count is fixed at 0 in this stub, whereas Unity reports how many touches are
        /// on the screen.
        /// </summary>
        public static int touchCount { get { return 0; } }

        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
        public static bool GetMouseButtonDown(int button) { return buttonsDown.Contains(button); }
        public static bool GetMouseButtonUp(int button) { return buttonsUp.Contains(button); }

        public static float GetAxis(string axisName)
        {
            return axes.TryGetValue(axisName, out float value) ? value : 0f;
        }

        public static void PressKey(KeyCode key) { keysDown.Add(key); }

        public static void Click(Vector3 position, int button)
        {
            mousePosition = position;
            buttonsDown.Add(button);
            buttonsUp.Add(button);
        }

        public static void SetAxis(string axisName, float value) { axes[axisName] = value; }

        internal static void EndFrame()
        {
            keysDown.Clear();
            buttonsDown.Clear();
            buttonsUp.Clear();
        }

        internal static void Clear()
        {
            EndFrame();
            axes.Clear();
            mousePosition = Vector3.zero;
        }
    }

    public static class Debug
    {
        /// <summary>
        /// Always false here; in Unity it is true in the editor and in development builds.
        /// </summary>
        public static bool isDebugBuild { get { return false; } }

        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
        /// <summary>
        /// An empty body: Unity draws the ray in the Scene view, but this stub draws nothing.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    /// <summary>Kept in an XML file named by PLAYERPREFS_FILE (default: playerprefs.xml beside the program).</summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, string> values;

        private static string FilePath
        {
            get { return Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? Path.Combine(AppContext.BaseDirectory, "playerprefs.xml"); }
        }

        private static Dictionary<string, string> Values
        {
            get
            {
                if (values == null) Reload();
                return values;
            }
        }

        internal static void Reload()
        {
            values = new Dictionary<string, string>();
            if (!File.Exists(FilePath)) return;
            foreach (XElement e in XDocument.Load(FilePath).Root.Elements("pref"))
                values[(string)e.Attribute("key")] = e.Value;
        }

        public static void Save()
        {
            new XDocument(new XElement("prefs", Values.Select(p => new XElement("pref", new XAttribute("key", p.Key), p.Value)))).Save(FilePath);
        }

        public static void SetInt(string key, int value) { Values[key] = value.ToString(); }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { return Values.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : defaultValue; }
        public static void SetString(string key, string value) { Values[key] = value; }
        public static string GetString(string key) { return Values.TryGetValue(key, out string v) ? v : ""; }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteAll() { Values.Clear(); }
    }

    public class TextAsset : Object
    {
        public string text { get; }

        public TextAsset(string text)
        {
            this.text = text;
        }
    }

    public static class Resources
    {
        /// <summary>Reads Resources/NAME.xml or .txt beside the program as a TextAsset.</summary>
        public static Object Load(string path)
        {
            // Only .xml and .txt files are found, each returned as a TextAsset, and anything else
            // gives null; Unity's Resources.Load loads any asset type from a Resources folder.
            foreach (string extension in new[] { ".xml", ".txt" })
            {
                string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + extension);
                if (File.Exists(file)) return new TextAsset(File.ReadAllText(file)) { name = path };
            }
            return null;
        }
    }

    public enum RuntimePlatform
    {
        LinuxPlayer, OSXPlayer, IPhonePlayer
    }

    public enum SystemLanguage
    {
        English, Polish, Spanish, Russian, French, German, Italian, Unknown
    }

    public static class Application
    {
        /// <summary>
        /// Fixed to LinuxPlayer here, and the language below to English, unlike Unity, which
        /// reports the platform and system language actually in use.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }

        [Obsolete("Use SceneManager.GetActiveScene().name")]
        public static string loadedLevelName { get { return Engine.ActiveScene; } }
    }

    public enum CursorLockMode
    {
        None, Locked
    }

    public static class Cursor
    {
        public static bool visible = true;
        public static CursorLockMode lockState = CursorLockMode.None;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        /// <summary>
        /// The type argument is ignored: Unity adds the required component when the script is
        /// added, but this stub adds nothing.
        /// </summary>
        public RequireComponent(Type type)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
        public int order { get; set; }
    }
}

namespace UnityEngine.SocialPlatforms.Impl
{
    internal static class NamespaceMarker
    {
    }
}
