// Stand-in for U3D.Threading.Tasks.Task (Unity threading helpers): work on a worker thread, continuation on the main thread.
using System;
using System.Threading;
using UnityEngine;

namespace U3D.Threading.Tasks
{
    /// <summary>
    /// Run starts the action on a background thread. ContinueInMainThreadWith hands the continuation to
    /// Engine.Post once the action has finished, so it runs at the start of the next engine frame.
    /// Continuations of tasks started before an Engine.Reset are dropped.
    /// </summary>
    public class Task
    {
        private static int generation;

        private readonly object gate = new object();
        private readonly int startGeneration;
        private bool finished;
        private Action<Task> continuation;

        static Task()
        {
            Engine.OnReset += () => Interlocked.Increment(ref generation);
        }

        private Task()
        {
            startGeneration = Volatile.Read(ref generation);
        }

        /// <summary>Starts the action on a worker thread.</summary>
        public static Task Run(Action action)
        {
            Task task = new Task();
            Thread thread = new Thread(() =>
            {
                try
                {
                    action();
                }
                finally
                {
                    task.Finish();
                }
            });
            thread.IsBackground = true;
            thread.Start();
            return task;
        }

        /// <summary>Runs the continuation on the main thread at the next frame after the work has finished.</summary>
        public Task ContinueInMainThreadWith(Action<Task> continuationAction)
        {
            lock (gate)
            {
                if (!finished)
                {
                    continuation += continuationAction;
                    return this;
                }
            }
            PostContinuation(continuationAction);
            return this;
        }

        private void Finish()
        {
            Action<Task> pending;
            lock (gate)
            {
                finished = true;
                pending = continuation;
                continuation = null;
            }
            if (pending != null)
            {
                PostContinuation(pending);
            }
        }

        private void PostContinuation(Action<Task> action)
        {
            if (startGeneration == Volatile.Read(ref generation))
            {
                Engine.Post(() =>
                {
                    if (startGeneration == Volatile.Read(ref generation))
                    {
                        action(this);
                    }
                });
            }
        }
    }
}
