// Stand-in for the UnityThreadHelper plug-in: hands actions to the main loop, run at the next frame.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class UnityThreadHelper
{
    public static readonly MainThreadDispatcher Dispatcher = new MainThreadDispatcher();

    /// <summary>Nothing more to set up: the dispatcher listens to the frames from the start.</summary>
    public static void EnsureHelper()
    {
    }

    public class MainThreadDispatcher
    {
        private readonly object gate = new object();
        private readonly List<Action> queued = new List<Action>();

        internal MainThreadDispatcher()
        {
            UnityPlayer.Frame += RunQueued;
            UnityPlayer.Resetting += Clear;
        }

        /// <summary>Queues the action for the next frame; callable from any thread.</summary>
        public void Dispatch(Action action)
        {
            lock (gate)
                queued.Add(action);
        }

        private void RunQueued()
        {
            Action[] actions;
            lock (gate)
            {
                actions = queued.ToArray();
                queued.Clear();
            }
            foreach (var action in actions)
                action();
        }

        private void Clear()
        {
            lock (gate)
                queued.Clear();
        }
    }
}
