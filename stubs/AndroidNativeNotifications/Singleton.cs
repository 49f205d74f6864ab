// Stand-in for the Android native plug-in's singleton pattern: one lazily made instance per type,
// made afresh after UnityPlayer.Reset.
using UnityEngine;

namespace SA.Common.Pattern
{
    public static class Singleton<T> where T : new()
    {
        private static T instance;
        private static bool made;

        static Singleton()
        {
            UnityPlayer.Resetting += () =>
            {
                instance = default(T);
                made = false;
            };
        }

        public static T Instance
        {
            get
            {
                if (!made)
                {
                    instance = new T();
                    made = true;
                }
                return instance;
            }
        }
    }
}
