// Stand-in for the Unity engine's player loop, with the host's controls (plain engine stand-in: renders nothing).
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The host's handle on the engine: reset, step frames, post main-thread work, register prefabs,
    /// and play the device's part (keys, screen size, pause and quit).
    /// </summary>
    public static class Engine
    {
        private const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private const float TimeSlack = 1e-4f;

        private static readonly List<GameObject> gameObjects = new List<GameObject>();
        private static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<InvokeTimer> invokes = new List<InvokeTimer>();
        private static readonly List<Object> pendingDestroy = new List<Object>();
        private static readonly ConcurrentQueue<Action> posted = new ConcurrentQueue<Action>();
        private static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        private static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        private static string dataFolder;
        private static long phase;

        private enum Phase
        {
            FixedUpdate,
            AfterUpdate,
            EndOfFrame
        }

        private sealed class InvokeTimer
        {
            public MonoBehaviour Target;
            public string MethodName;
            public float DueTime;
            public int Frame;
        }

        static Engine()
        {
            ResourcesFolder = Path.Combine(AppContext.BaseDirectory, "Resources");
        }

        /// <summary>Raised at the end of Reset so the other stand-ins clear their own static state.</summary>
        public static event Action OnReset;

        /// <summary>Raised each frame after Update, coroutines and Invoke (DOTween advances its tweens here).</summary>
        public static event Action FrameUpdate;

        /// <summary>Where Resources.Load finds text assets. Default: the Resources folder next to the program.</summary>
        public static string ResourcesFolder { get; set; }

        /// <summary>Set by Application.Quit: the host's loop should end.</summary>
        public static bool QuitRequested { get; internal set; }

        /// <summary>Every URL passed to Application.OpenURL since the last Reset.</summary>
        public static readonly List<string> OpenedUrls = new List<string>();

        /// <summary>The folder of PlayerPrefs.json: the one given to Reset, else GAME_DATA, else ./GameData.</summary>
        internal static string DataFolder
        {
            get { return dataFolder ?? Environment.GetEnvironmentVariable("GAME_DATA") ?? "GameData"; }
        }

        /// <summary>
        /// Destroys every object (OnDisable/OnDestroy), forgets prefabs, coroutines and timers, resets time (and timeScale), input,
        /// screen, quit flag and random seed, loads PlayerPrefs from &lt;dataFolder&gt;/PlayerPrefs.json, then raises OnReset.
        /// </summary>
        public static void Reset(string dataFolder)
        {
            foreach (GameObject go in new List<GameObject>(gameObjects))
            {
                if (!go.IsDestroyed && go.transform.parent == null && !go.IsAsset)
                {
                    DestroyNow(go);
                }
            }
            foreach (GameObject go in gameObjects)
            {
                go.IsDestroyed = true;
                foreach (Component c in go.Components)
                {
                    c.IsDestroyed = true;
                }
            }
            gameObjects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            invokes.Clear();
            pendingDestroy.Clear();
            Action ignored;
            while (posted.TryDequeue(out ignored))
            {
            }
            prefabs.Clear();
            Resources.ClearCache();
            Time.frameCount = 0;
            Time.timeScale = 1f;
            Input.Clear();
            QuitRequested = false;
            lock (OpenedUrls)
            {
                OpenedUrls.Clear();
            }
            Application.ResetState();
            // Random is reseeded with 0 on every reset, so each run draws the same numbers; Unity
            // seeds its generator differently on each launch.
            Random.Seed(0);
            Engine.dataFolder = dataFolder;
            PlayerPrefs.Load(Path.Combine(dataFolder, "PlayerPrefs.json"));
            OnReset?.Invoke();
        }

        /// <summary>
        /// Runs frames. Each: time += 1/30 s; posted actions; Start; FixedUpdate (+ WaitForFixedUpdate coroutines);
        /// Update; coroutines; Invoke timers; LateUpdate; FrameUpdate; WaitForEndOfFrame coroutines; deferred Destroy.
        /// </summary>
        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++)
            {
                RunFrame();
            }
        }

        /// <summary>Steps as many frames as the seconds last (30 a second, rounded up).</summary>
        public static void RunSeconds(float seconds)
        {
            // Here a second is always 30 frames, because each frame adds a fixed 1/30 s; in Unity
            // a frame lasts as long as it takes in real time. For example, 1.5 seconds gives
            // Ceiling(45 - 0.001) = 45 frames, and 0.01 seconds still gives one frame.
            Step((int)Math.Ceiling(seconds * 30.0 - 1e-3));
        }

        /// <summary>Thread-safe: the action runs on the main thread at the start of the next frame.</summary>
        public static void Post(Action action)
        {
            posted.Enqueue(action);
        }

        /// <summary>
        /// Makes Resources.Load(path) hand out the prefab (Instantiate copies it). The prefab leaves the scene:
        /// it gets no more messages. Build it with its root inactive to keep Awake/OnEnable off it; registering
        /// sets the root's activeSelf back to true (quietly), so copies come out active.
        /// </summary>
        public static void RegisterPrefab(string path, GameObject prefab)
        {
            prefab.transform.SetParent(null, false);
            prefab.IsAsset = true;
            RefreshHierarchy(prefab);
            prefab.SetActiveQuietly(true);
            prefabs[path] = prefab;
        }

        /// <summary>Makes Input.GetKeyDown(key) true during the next frame only.</summary>
        public static void PressKey(KeyCode key)
        {
            Input.Press(key);
        }

        /// <summary>Sends OnApplicationPause(paused) to every active script, as a phone going to the background does.</summary>
        public static void SendApplicationPause(bool paused)
        {
            foreach (MonoBehaviour b in new List<MonoBehaviour>(behaviours))
            {
                if (b.IsOn && !b.IsDestroyed)
                {
                    Send(b, "OnApplicationPause", paused);
                }
            }
        }

        /// <summary>Sends OnApplicationQuit to every active script and saves PlayerPrefs (does not set QuitRequested).</summary>
        public static void SendApplicationQuit()
        {
            foreach (MonoBehaviour b in new List<MonoBehaviour>(behaviours))
            {
                if (b.IsOn && !b.IsDestroyed)
                {
                    Send(b, "OnApplicationQuit");
                }
            }
            PlayerPrefs.Save();
        }

        internal static GameObject GetPrefab(string path)
        {
            GameObject prefab;
            return prefabs.TryGetValue(path, out prefab) ? prefab : null;
        }

        internal static GameObject FindActive(string name)
        {
            string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
            foreach (GameObject go in gameObjects)
            {
                if (go.name != parts[0] || !go.activeInHierarchy || (name.StartsWith("/") && go.transform.parent != null))
                {
                    continue;
                }
                if (parts.Length == 1)
                {
                    return go;
                }
                Transform found = go.transform.Find(parts[1]);
                if (found != null && found.gameObject.activeInHierarchy)
                {
                    return found.gameObject;
                }
            }
            return null;
        }

        internal static void AddGameObject(GameObject go)
        {
            gameObjects.Add(go);
        }

        internal static void AddBehaviour(MonoBehaviour behaviour)
        {
            behaviours.Add(behaviour);
        }

        // ---- the frame ----

        private static void RunFrame()
        {
            Time.frameCount++;
            Input.BeginFrame();
            Action action;
            while (posted.TryDequeue(out action))
            {
                Guard(action);
            }

            foreach (MonoBehaviour b in new List<MonoBehaviour>(behaviours))
            {
                if (b.IsOn && !b.Started && !b.IsDestroyed)
                {
                    b.Started = true;
                    IEnumerator routine = Send(b, "Start") as IEnumerator;
                    if (routine != null)
                    {
                        StartCoroutine(b, routine);
                    }
                }
            }

            // FixedUpdate is sent exactly once per frame, just ahead of Update. Unity instead runs
            // it zero or more times per frame, as many fixed time steps as have passed.
            SendToStarted("FixedUpdate");
            ResumeCoroutines(Phase.FixedUpdate);
            SendToStarted("Update");
            ResumeCoroutines(Phase.AfterUpdate);
            RunInvokes();
            SendToStarted("LateUpdate");
            Action frameUpdate = FrameUpdate;
            if (frameUpdate != null)
            {
                foreach (Action handler in frameUpdate.GetInvocationList())
                {
                    Guard(handler);
                }
            }
            ResumeCoroutines(Phase.EndOfFrame);

            while (pendingDestroy.Count > 0)
            {
                List<Object> batch = new List<Object>(pendingDestroy);
                pendingDestroy.Clear();
                foreach (Object obj in batch)
                {
                    DestroyNow(obj);
                }
            }
            gameObjects.RemoveAll(go => go.IsDestroyed);
            behaviours.RemoveAll(b => b.IsDestroyed);
            coroutines.RemoveAll(c => c.Finished);
            Input.EndFrame();
        }

        private static void SendToStarted(string message)
        {
            foreach (MonoBehaviour b in new List<MonoBehaviour>(behaviours))
            {
                if (b.IsOn && b.Started && !b.IsDestroyed)
                {
                    Send(b, message);
                }
            }
        }

        private static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        // ---- messages ----

        /// <summary>Calls the named message (whatever its access) if the script has it; exceptions are logged.</summary>
        private static object Send(MonoBehaviour target, string message, params object[] args)
        {
            MethodInfo method = FindMethod(target.GetType(), message, args.Length == 0 ? Type.EmptyTypes : new[] { typeof(bool) });
            if (method == null)
            {
                return null;
            }
            try
            {
                return method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
        }

        private static MethodInfo FindMethod(Type type, string name, Type[] parameters)
        {
            string key = type.AssemblyQualifiedName + "|" + name + "|" + parameters.Length;
            MethodInfo method;
            if (methods.TryGetValue(key, out method))
            {
                return method;
            }
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                method = t.GetMethod(name, AnyInstance, null, parameters, null);
                if (method != null)
                {
                    break;
                }
            }
            methods[key] = method;
            return method;
        }

        /// <summary>Brings a script's Awake/OnEnable/OnDisable up to date with its object's state.</summary>
        internal static void Refresh(MonoBehaviour b)
        {
            if (b.IsDestroyed || b.gameObject == null)
            {
                return;
            }
            GameObject go = b.gameObject;
            if (go.activeInHierarchy && !b.Awoken)
            {
                b.Awoken = true;
                Send(b, "Awake");
                if (b.IsDestroyed)
                {
                    return;
                }
            }
            bool active = go.activeInHierarchy;
            bool on = active && b.enabled && b.Awoken;
            if (on && !b.IsOn)
            {
                b.IsOn = true;
                Send(b, "OnEnable");
            }
            else if (!on && b.IsOn)
            {
                b.IsOn = false;
                Send(b, "OnDisable");
            }
            if (!go.activeInHierarchy)
            {
                StopCoroutinesOf(b);
            }
        }

        /// <summary>Refreshes every script on the object and below it (after SetActive or SetParent).</summary>
        internal static void RefreshHierarchy(GameObject root)
        {
            foreach (GameObject go in Subtree(root))
            {
                foreach (Component c in new List<Component>(go.Components))
                {
                    MonoBehaviour b = c as MonoBehaviour;
                    if (b != null)
                    {
                        Refresh(b);
                    }
                }
            }
        }

        internal static List<GameObject> Subtree(GameObject root)
        {
            List<GameObject> result = new List<GameObject>();
            AddSubtree(root.transform, result);
            return result;
        }

        private static void AddSubtree(Transform t, List<GameObject> result)
        {
            result.Add(t.gameObject);
            foreach (Transform child in t.Children)
            {
                AddSubtree(child, result);
            }
        }

        // ---- destroy ----

        internal static void ScheduleDestroy(Object obj)
        {
            if (obj == null || pendingDestroy.Contains(obj))
            {
                return;
            }
            pendingDestroy.Add(obj);
        }

        private static void DestroyNow(Object obj)
        {
            if (obj == null)
            {
                return;
            }
            GameObject go = obj as GameObject;
            if (go != null)
            {
                List<GameObject> all = Subtree(go);
                foreach (GameObject g in all)
                {
                    foreach (Component c in new List<Component>(g.Components))
                    {
                        MonoBehaviour b = c as MonoBehaviour;
                        if (b != null && b.IsOn && !b.IsDestroyed)
                        {
                            b.IsOn = false;
                            Send(b, "OnDisable");
                        }
                    }
                }
                foreach (GameObject g in all)
                {
                    foreach (Component c in new List<Component>(g.Components))
                    {
                        DestroyComponent(c);
                    }
                    g.IsDestroyed = true;
                }
                go.transform.DetachQuietly();
                return;
            }
            Component component = obj as Component;
            if (component is Transform)
            {
                Debug.LogError("Destroying the Transform component is not permitted. Destroy the GameObject instead.");
                return;
            }
            if (component != null)
            {
                MonoBehaviour b = component as MonoBehaviour;
                if (b != null && b.IsOn)
                {
                    b.IsOn = false;
                    Send(b, "OnDisable");
                }
                DestroyComponent(component);
                if (component.gameObject != null)
                {
                    component.gameObject.Components.Remove(component);
                }
                return;
            }
            obj.IsDestroyed = true;
        }

        private static void DestroyComponent(Component c)
        {
            if (c.IsDestroyed)
            {
                return;
            }
            MonoBehaviour b = c as MonoBehaviour;
            if (b != null)
            {
                b.IsOn = false;
                if (b.Awoken)
                {
                    Send(b, "OnDestroy");
                }
                StopCoroutinesOf(b);
                invokes.RemoveAll(i => i.Target == b);
            }
            c.IsDestroyed = true;
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
            {
                Debug.LogError("StartCoroutine: routine is null");
                return null;
            }
            if (owner.IsDestroyed || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine(owner, routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutine(Coroutine co)
        {
            if (co != null)
            {
                co.Finished = true;
            }
        }

        private static void StopCoroutinesOf(MonoBehaviour owner)
        {
            foreach (Coroutine co in coroutines)
            {
                if (co.Owner == owner)
                {
                    co.Finished = true;
                }
            }
        }

        /// <summary>Runs the coroutine until it yields something to wait on, or ends.</summary>
        private static void Advance(Coroutine co)
        {
            while (!co.Finished)
            {
                if (co.Owner.IsDestroyed || !co.Owner.gameObject.activeInHierarchy)
                {
                    co.Finished = true;
                    return;
                }
                IEnumerator top = co.Routines.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    co.Finished = true;
                    return;
                }
                if (co.Finished)
                {
                    return;
                }
                if (!moved)
                {
                    co.Routines.Pop();
                    if (co.Routines.Count == 0)
                    {
                        co.Finished = true;
                        ResumeWaitersOf(co);
                    }
                    continue;
                }
                object yielded = top.Current;
                IEnumerator nested = yielded as IEnumerator;
                if (nested != null && !(yielded is CustomYieldInstruction))
                {
                    co.Routines.Push(nested);
                    continue;
                }
                co.Waiting = yielded;
                co.YieldFrame = Time.frameCount;
                co.YieldPhase = phase;
                WaitForSeconds seconds = yielded as WaitForSeconds;
                if (seconds != null)
                {
                    co.ResumeTime = Time.time + seconds.Seconds;
                }
                bool ready;
                if (!ConditionMet(co, out ready) || !ready)
                {
                    return;
                }
            }
        }

        /// <summary>Coroutines that yielded this one go on at once, in the same frame.</summary>
        private static void ResumeWaitersOf(Coroutine done)
        {
            foreach (Coroutine co in new List<Coroutine>(coroutines))
            {
                if (!co.Finished && ReferenceEquals(co.Waiting, done))
                {
                    Advance(co);
                }
            }
        }

        /// <summary>For waits on a condition (WaitUntil, another coroutine, an AsyncOperation): whether it holds now.</summary>
        private static bool ConditionMet(Coroutine co, out bool ready)
        {
            ready = false;
            object y = co.Waiting;
            try
            {
                CustomYieldInstruction custom = y as CustomYieldInstruction;
                if (custom != null)
                {
                    ready = !custom.keepWaiting;
                    return true;
                }
                Coroutine other = y as Coroutine;
                if (other != null)
                {
                    ready = other.Finished;
                    return true;
                }
                AsyncOperation operation = y as AsyncOperation;
                if (operation != null)
                {
                    ready = operation.isDone;
                    return true;
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                co.Finished = true;
                return true;
            }
            return false;
        }

        private static void ResumeCoroutines(Phase when)
        {
            phase++;
            foreach (Coroutine co in new List<Coroutine>(coroutines))
            {
                if (!co.Finished && IsDue(co, when))
                {
                    Advance(co);
                }
            }
        }

        private static bool IsDue(Coroutine co, Phase when)
        {
            object y = co.Waiting;
            if (y is WaitForFixedUpdate)
            {
                return when == Phase.FixedUpdate && co.YieldPhase < phase;
            }
            if (y is WaitForEndOfFrame)
            {
                return when == Phase.EndOfFrame && co.YieldPhase < phase;
            }
            if (when != Phase.AfterUpdate)
            {
                return false;
            }
            if (y is WaitForSeconds)
            {
                return Time.frameCount > co.YieldFrame && Time.time + TimeSlack >= co.ResumeTime;
            }
            bool ready;
            if (ConditionMet(co, out ready))
            {
                return ready && !co.Finished;
            }
            return Time.frameCount > co.YieldFrame;
        }

        // ---- Invoke ----

        internal static void AddInvoke(MonoBehaviour target, string methodName, float delay)
        {
            invokes.Add(new InvokeTimer { Target = target, MethodName = methodName, DueTime = Time.time + delay, Frame = Time.frameCount });
        }

        private static void RunInvokes()
        {
            foreach (InvokeTimer timer in new List<InvokeTimer>(invokes))
            {
                if (Time.frameCount <= timer.Frame || Time.time + TimeSlack < timer.DueTime || !invokes.Contains(timer))
                {
                    continue;
                }
                invokes.Remove(timer);
                if (timer.Target.IsDestroyed)
                {
                    continue;
                }
                MethodInfo method = FindMethod(timer.Target.GetType(), timer.MethodName, Type.EmptyTypes);
                if (method == null)
                {
                    Debug.LogError("Trying to Invoke method: " + timer.Target.GetType().Name + "." + timer.MethodName + " couldn't be called.");
                    continue;
                }
                Send(timer.Target, timer.MethodName);
            }
        }
    }
}
