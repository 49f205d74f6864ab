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
        public static float realtimeSinceStartup { get { return unscaledTime; } }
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

    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow, DownArrow, RightArrow, LeftArrow, Mouse0, Mouse1
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> pendingDown = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> pendingUp = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> frameHeld = new HashSet<KeyCode>();

        public static Vector3 mousePosition = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
        public static Vector3 acceleration = new Vector3(0, 0, -1);

        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKey(KeyCode key) { return frameHeld.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
        public static int touchCount { get { return 0; } }
        public static Touch[] touches { get { return new Touch[0]; } }

        internal static void Press(KeyCode key)
        {
            pressed.Add(key);
            pendingDown.Add(key);
        }

        internal static void Hold(KeyCode key, bool isDown)
        {
            if (isDown && held.Add(key)) pendingDown.Add(key);
            if (!isDown && held.Remove(key)) pendingUp.Add(key);
        }

        internal static void BeginFrame()
        {
            down.Clear();
            down.UnionWith(pendingDown);
            up.Clear();
            up.UnionWith(pendingUp);
            frameHeld.Clear();
            frameHeld.UnionWith(held);
            frameHeld.UnionWith(pressed);
            pendingDown.Clear();
            pendingUp.Clear();
        }

        internal static void EndFrame()
        {
            foreach (var k in pressed)
                if (!held.Contains(k)) pendingUp.Add(k);
            pressed.Clear();
            down.Clear();
            up.Clear();
        }

        internal static void ResetState()
        {
            held.Clear();
            pendingDown.Clear();
            pendingUp.Clear();
            pressed.Clear();
            down.Clear();
            up.Clear();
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
        public static int width { get { return 800; } }
        public static int height { get { return 480; } }
        public static int sleepTimeout = SleepTimeout.SystemSetting;
    }

    public enum RuntimePlatform { OSXPlayer, WindowsPlayer, IPhonePlayer, Android, LinuxPlayer }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        /// <summary>Every log line, as Unity raises it; the standard output gets them too.</summary>
        public static event LogCallback logMessageReceived;

        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

        public static bool isPlaying { get { return true; } }

        public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }

        public static void LoadLevel(string name) { SceneManagement.SceneManager.LoadScene(name); }

        internal static void Raise(string message, LogType type)
        {
            if (logMessageReceived != null) logMessageReceived(message, string.Empty, type);
        }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier { get { return "headless-device-0001"; } }
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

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
            if (file != null) File.WriteAllText(file, JsonConvert.SerializeObject(values, Formatting.Indented));
        }

        public static void SetInt(string key, int value) { values[key] = value; Changed(); }
        public static void SetFloat(string key, float value) { values[key] = value; Changed(); }
        public static void SetString(string key, string value) { values[key] = value; Changed(); }

        public static int GetInt(string key, int defaultValue = 0)
        {
            object v;
            return values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0)
        {
            object v;
            return values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            object v;
            return values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
        }

        public static bool HasKey(string key) { return values.ContainsKey(key); }

        public static void DeleteKey(string key) { values.Remove(key); Changed(); }

        public static void DeleteAll() { values.Clear(); Changed(); }

        public static void Save() { Changed(); }
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            ContractResolver = new UnityFieldResolver(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
        };

        public static string ToJson(object obj) { return ToJson(obj, false); }

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return string.Empty;
            return JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, settings);
        }

        public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }

        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            return JsonConvert.DeserializeObject(json, type, settings);
        }

        public static void FromJsonOverwrite(string json, object target)
        {
            if (!string.IsNullOrEmpty(json)) JsonConvert.PopulateObject(json, target, settings);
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

        public byte[] bytes { get { return System.Text.Encoding.UTF8.GetBytes(m_Text ?? string.Empty); } }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
        public string name;
    }

    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) { UnityPlayer.RequestScene(sceneBuildIndex); }

        public static void LoadScene(string sceneName) { UnityPlayer.RequestScene(sceneName); }

        public static Scene GetActiveScene()
        {
            return new Scene { buildIndex = UnityPlayer.SceneIndex, name = UnityPlayer.SceneName(UnityPlayer.SceneIndex) };
        }
    }
}
