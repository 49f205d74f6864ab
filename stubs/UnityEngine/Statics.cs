// Stand-in for Unity's static services: Time, Input, Screen, Application, SystemInfo, Debug,
// PlayerPrefs (in memory, optionally kept in a file), JsonUtility (on Newtonsoft.Json with Unity's
// field rules), Resources and SceneManager.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float fixedDeltaTime = 0.02f;
        public static float timeScale = 1f;
        public static int frameCount { get; internal set; }

        internal static void ResetState()
        {
            time = deltaTime = unscaledTime = unscaledDeltaTime = 0;
            timeScale = 1;
            frameCount = 0;
        }
    }

    /// <summary>
    /// Only some keys are listed, numbered in order from zero, while Unity's KeyCode values follow
    /// character codes (KeyCode.A is 97), so stored or cast key numbers differ.
    /// </summary>
    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow, DownArrow, RightArrow, LeftArrow, Mouse0, Mouse1
    }

    public struct Touch { }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> pendingDown = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> frameHeld = new HashSet<KeyCode>();

        public static Vector3 mousePosition = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
        public static Vector3 acceleration = new Vector3(0, 0, -1);

        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKey(KeyCode key) { return frameHeld.Contains(key); }

        internal static void Press(KeyCode key)
        {
            pressed.Add(key);
            pendingDown.Add(key);
        }

        internal static void Hold(KeyCode key, bool isDown)
        {
            if (isDown && held.Add(key)) pendingDown.Add(key);
            if (!isDown) held.Remove(key);
        }

        internal static void BeginFrame()
        {
            down.Clear();
            down.UnionWith(pendingDown);
            frameHeld.Clear();
            frameHeld.UnionWith(held);
            frameHeld.UnionWith(pressed);
            pendingDown.Clear();
        }

        internal static void EndFrame()
        {
            pressed.Clear();
            down.Clear();
        }

        internal static void ResetState()
        {
            held.Clear();
            pendingDown.Clear();
            pressed.Clear();
            down.Clear();
            frameHeld.Clear();
            mousePosition = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
            acceleration = new Vector3(0, 0, -1);
        }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        /// <summary>
        /// The screen size is fixed in this stub; Unity reports the size of the actual display or
        /// window.
        /// </summary>
        public static int width { get { return 800; } }
        public static int height { get { return 480; } }
        public static int sleepTimeout = SleepTimeout.SystemSetting;
    }

    public enum RuntimePlatform { OSXPlayer, IPhonePlayer, Android }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        /// <summary>Every log line, as Unity raises it; the standard output gets them too.</summary>
        public static event LogCallback logMessageReceived;

        /// <summary>
        /// Always Android in this stub; Unity reports the platform the player actually runs on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

        /// <summary>
        /// The URL is only logged here; Unity hands it to the system to open.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }

        public static void LoadLevel(string name) { SceneManagement.SceneManager.LoadScene(name); }

        internal static void Raise(string message, LogType type)
        {
            // The stack trace passed is always empty here, where Unity normally passes the logging
            // call's stack trace.
            if (logMessageReceived != null) logMessageReceived(message, string.Empty, type);
        }
    }

    public static class SystemInfo
    {
        /// <summary>
        /// A fixed string in this stub, where Unity gives an identifier of the device it runs on.
        /// </summary>
        public static string deviceUniqueIdentifier { get { return "headless-device-0001"; } }
    }

    public enum LogType { Error, Warning, Log, Exception }

    public static class Debug
    {
        /// <summary>Set false to keep the log off the standard output (tests).</summary>
        public static bool toStandardOutput = true;

        static void Write(string message, LogType type)
        {
            if (toStandardOutput) Console.WriteLine(message);
            Application.Raise(message, type);
        }

        public static void Log(object message) { Write(message == null ? "Null" : message.ToString(), LogType.Log); }
        /// <summary>
        /// The Warning:, Error: and Exception: prefixes become part of the text handed to
        /// logMessageReceived here; Unity passes the message without them.
        /// </summary>
        public static void LogWarning(object message) { Write("Warning: " + message, LogType.Warning); }
        public static void LogError(object message) { Write("Error: " + message, LogType.Error); }
        public static void LogException(Exception e) { Write("Exception: " + e, LogType.Exception); }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> values = new Dictionary<string, object>();
        internal static string file;

        internal static void Open(string path)
        {
            file = path;
            values = new Dictionary<string, object>();
            if (path == null || !File.Exists(path)) return;
            var stored = JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(path)) ?? values;
            foreach (var kv in stored)
                values[kv.Key] = kv.Value is long ? (object)(int)(long)kv.Value : kv.Value is double ? (object)(float)(double)kv.Value : kv.Value;
        }

        static void Changed()
        {
            // Every change is written to the file at once, whereas Unity writes PlayerPrefs to
            // disk on Save or when the application quits.
            if (file != null) File.WriteAllText(file, JsonConvert.SerializeObject(values, Formatting.Indented));
        }

        public static void SetInt(string key, int value) { values[key] = value; Changed(); }
        public static void SetString(string key, string value) { values[key] = value; Changed(); }

        public static int GetInt(string key, int defaultValue = 0)
        {
            object v;
            return values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            object v;
            return values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
        }

        public static void DeleteAll() { values.Clear(); Changed(); }
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            ContractResolver = new UnityFieldResolver(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
        };

        public static string ToJson(object obj)
        {
            if (obj == null) return string.Empty;
            return JsonConvert.SerializeObject(obj, Formatting.None, settings);
        }

        public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }

        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            return JsonConvert.DeserializeObject(json, type, settings);
        }

        // Unity's rules: public fields and [SerializeField] private ones, no properties.
        sealed class UnityFieldResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                return Cloner.SerializedFields(objectType).Cast<MemberInfo>().ToList();
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var p = base.CreateProperty(member, memberSerialization);
                p.Readable = true;
                p.Writable = true;
                return p;
            }
        }
    }

    public static class Resources
    {
        public static Object Load(string path) { return UnityPlayer.LoadResource(path); }

        public static T Load<T>(string path) where T : Object { return UnityPlayer.LoadResource(path) as T; }
    }

    public class TextAsset : Object
    {
        [SerializeField] string m_Text;

        public TextAsset() { }

        public TextAsset(string text) { m_Text = text; }

        public string text { get { return m_Text; } }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) { UnityPlayer.RequestScene(sceneBuildIndex); }

        public static void LoadScene(string sceneName) { UnityPlayer.RequestScene(sceneName); }
    }
}
