// Stand-in for the Firebase Analytics plug-in: logs what it is sent.
using System.Linq;
using UnityEngine;

namespace Firebase.Analytics
{
    public class Parameter
    {
        public readonly string Name;
        public readonly object Value;

        public Parameter(string name, long value)
        {
            Name = name;
            Value = value;
        }

        public Parameter(string name, string value)
        {
            Name = name;
            Value = value;
        }

        public override string ToString()
        {
            return Name + "=" + Value;
        }
    }

    /// <summary>
    /// Every call here only writes a line to the Unity log, unlike the real Firebase Analytics,
    /// which applies collection settings, user data and events and sends them to Firebase.
    /// </summary>
    public static class FirebaseAnalytics
    {
        public const string EventLogin = "login";
        public const string EventTutorialBegin = "tutorial_begin";
        public const string EventTutorialComplete = "tutorial_complete";
        public const string UserPropertySignUpMethod = "sign_up_method";

        public static void SetAnalyticsCollectionEnabled(bool enabled)
        {
            Debug.Log("[Firebase Analytics] collection enabled: " + enabled);
        }

        public static void SetUserProperty(string name, string value)
        {
            Debug.Log("[Firebase Analytics] user property " + name + " = " + value);
        }

        public static void SetUserId(string userId)
        {
            Debug.Log("[Firebase Analytics] user id " + userId);
        }

        public static void LogEvent(string name)
        {
            Debug.Log("[Firebase Analytics] event " + name);
        }

        public static void LogEvent(string name, string parameterName, string parameterValue)
        {
            LogEvent(name, new Parameter(parameterName, parameterValue));
        }

        public static void LogEvent(string name, params Parameter[] parameters)
        {
            Debug.Log("[Firebase Analytics] event " + name + " (" + string.Join(", ", parameters.Select(p => p.ToString())) + ")");
        }
    }
}
