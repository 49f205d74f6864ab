// Stand-in for Unity's MonoBehaviour: coroutines (StartCoroutine by enumerator or name, StopCoroutine,
// nested enumerators, WaitForSeconds on scaled time, WaitForEndOfFrame) and InvokeRepeating.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, enabledState, started, startQueued;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return StartRoutine(routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            // Only methods that take no parameters are found here, so a coroutine method with one
            // parameter gets the error instead. Unity's string overload of StartCoroutine also
            // accepts a method with one parameter and passes it an optional value.
            var m = FindMethod(GetType(), methodName);
            if (m == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            return StartRoutine((IEnumerator)m.Invoke(this, null), methodName);
        }

        Coroutine StartRoutine(IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (!gameObjectValue.activeInHierarchy || destroyed)
            {
                Debug.LogWarning("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine(this, routine, methodName);
            UnityPlayer.coroutines.Add(c);
            c.Advance();
            return c;
        }

        public void StopCoroutine(string methodName)
        {
            foreach (var c in UnityPlayer.coroutines.ToList())
                if (c.owner == this && c.methodName == methodName && !c.isInvoke) c.Stop();
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null && routine.owner == this) routine.Stop();
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            var m = FindMethod(GetType(), methodName);
            if (m == null)
            {
                Debug.LogError("Trying to Invoke method: " + GetType().Name + "." + methodName + " couldn't be called.");
                return;
            }
            var c = new Coroutine(this, InvokeRoutine(m, time, repeatRate), methodName);
            c.isInvoke = true;
            UnityPlayer.coroutines.Add(c);
            c.Advance();
        }

        // The calls fall due at start + time + n * repeatRate; each runs in the first frame at or
        // after its due time, so the rounding to frames does not add up.
        IEnumerator InvokeRoutine(MethodInfo m, float time, float repeatRate)
        {
            float due = Time.time + time;
            if (time > 0) yield return new WaitForSeconds(time);
            while (true)
            {
                UnityPlayer.Call(this, m, null);
                if (repeatRate < 0) yield break;
                due += repeatRate;
                yield return new WaitForSeconds(due - Time.time);
            }
        }

        public static void print(object message) { Debug.Log(message); }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                var m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == 0);
                if (m != null) return m;
            }
            return null;
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly string methodName;
        internal bool isInvoke;
        internal bool done;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal float resumeAt;
        internal int resumeFrame;
        internal bool atEndOfFrame;
        internal Coroutine waitingFor;

        internal Coroutine(MonoBehaviour owner, IEnumerator root, string methodName)
        {
            this.owner = owner;
            this.methodName = methodName;
            stack.Push(root);
        }

        internal void Stop()
        {
            done = true;
            UnityPlayer.coroutines.Remove(this);
        }

        internal bool Ready(bool endOfFrame)
        {
            if (done) return false;
            if (atEndOfFrame) return endOfFrame;
            if (endOfFrame) return false;
            if (waitingFor != null) return waitingFor.done;
            return Time.frameCount >= resumeFrame && Time.time >= resumeAt;
        }

        // Runs the routine up to its next yield and records what it waits for.
        internal void Advance()
        {
            atEndOfFrame = false;
            waitingFor = null;
            resumeAt = 0;
            while (!done)
            {
                var top = stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    UnityPlayer.ReportException(e);
                    Stop();
                    return;
                }
                if (done) return;
                if (!moved)
                {
                    stack.Pop();
                    if (stack.Count == 0) Stop();
                    continue;
                }
                var current = top.Current;
                if (current is IEnumerator)
                {
                    stack.Push((IEnumerator)current);
                    continue;
                }
                resumeFrame = Time.frameCount + 1;
                if (current is WaitForSeconds) resumeAt = Time.time + ((WaitForSeconds)current).seconds;
                else if (current is WaitForEndOfFrame) atEndOfFrame = true;
                else if (current is Coroutine) waitingFor = (Coroutine)current;
                return;
            }
        }
    }
}
