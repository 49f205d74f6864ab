// Stand-in for the Firebase app plug-in: the dependency check always answers Available.
using System;
using System.Threading.Tasks;
using UnityEngine;

namespace Firebase
{
    public enum DependencyStatus
    {
        Available,
        UnavailableOther
    }

    /// <summary>The error carried by the faulted tasks of the Firebase stand-ins.</summary>
    public class FirebaseException : Exception
    {
        public FirebaseException(string message) : base(message) { }
    }

    public class FirebaseApp
    {
        static FirebaseApp()
        {
            UnityPlayer.Resetting += () => DefaultInstance = new FirebaseApp();
        }

        public static FirebaseApp DefaultInstance { get; private set; } = new FirebaseApp();

        public static DependencyStatus CheckDependencies()
        {
            return DependencyStatus.Available;
        }

        public static Task<DependencyStatus> FixDependenciesAsync()
        {
            return Task.FromResult(DependencyStatus.Available);
        }
    }
}

namespace Firebase.Unity.Editor
{
    public static class FirebaseEditorExtensions
    {
        public static void SetEditorDatabaseUrl(this FirebaseApp app, string url) { Debug.Log("[Firebase] database url " + url); }
    }
}
