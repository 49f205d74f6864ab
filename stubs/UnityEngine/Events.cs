// Stand-in for UnityEngine.Events: UnityEvent and UnityEvent<T>. Listeners added while the start builds
// a scene or a resource are the inspector's (persistent): Instantiate copies them, bound to the clones
// when their target is inside the copied tree. Listeners added at run time are not copied.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public abstract class UnityEventBase
    {
        internal readonly List<Delegate> persistent = new List<Delegate>();
        internal readonly List<Delegate> runtime = new List<Delegate>();

        protected void Add(Delegate call)
        {
            if (call == null) return;
            (UnityPlayer.Building ? persistent : runtime).Add(call);
        }

        protected IEnumerable<Delegate> Calls() { return persistent.Concat(runtime).ToList(); }

        internal UnityEventBase CloneFor(Dictionary<object, object> map)
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType(), true);
            foreach (var d in persistent)
            {
                object target;
                if (d.Target is Object && map.TryGetValue(d.Target, out target))
                    copy.persistent.Add(Delegate.CreateDelegate(d.GetType(), target, d.Method));
                else copy.persistent.Add(d);
            }
            return copy;
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { Add(call); }

        public void Invoke()
        {
            foreach (UnityAction call in Calls()) call();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { Add(call); }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in Calls()) call(arg0);
        }
    }
}
