// Stand-in for the Unity engine: the frame loop driver (Engine) and Time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public static class Time
    {
        internal static float s_timeScale = 1f;
        public static float deltaTime => Engine.FrameTime * s_timeScale;
        public static float unscaledDeltaTime => Engine.FrameTime;
        /// <summary>Scaled seconds at the start of this frame.</summary>
        public static float time => (float)Engine.s_time;
        public static float timeScale { get => s_timeScale; set => s_timeScale = Math.Max(0f, value); }
        public static int frameCount => Engine.s_frameCount;
    }

    /// <summary>Drives the frames: the engine's own loop, for the start program and the tests.</summary>
    public static class Engine
    {
        public const float FrameTime = 1f / 30f;
        internal const double Epsilon = 1e-4;

        /// <summary>When true, a script's exception leaves Step (or the call) instead of being logged.</summary>
        public static bool RethrowErrors;

        internal static readonly List<GameObject> s_roots = new List<GameObject>();
        private static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
        private static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        private static readonly List<Pending> s_invokes = new List<Pending>();
        private static readonly List<Pending> s_destroys = new List<Pending>();
        private static readonly List<Pending> s_loads = new List<Pending>();
        private static readonly List<Pending> s_messages = new List<Pending>();
        private static readonly List<WWW> s_requests = new List<WWW>();
        internal static double s_time;
        internal static int s_frameCount;
        private static bool s_inStep;
        private static bool s_quiet;
        private static bool s_quit;

        // One scheduled thing: an invoke, a destroy, a level load or a message to a root.
        private sealed class Pending
        {
            public MonoBehaviour m_owner;
            public Object m_target;
            public string m_name;
            public object m_value;
            public object m_extra;
            public double m_due;
            public float m_rate;
            public bool m_repeat;
            public bool m_done;
            public int m_frame;
        }

        /// <summary>Live scene roots, a snapshot.</summary>
        public static IList<GameObject> Roots => new List<GameObject>(s_roots).AsReadOnly();
        public static bool QuitRequested => s_quit;

        // The first frame that counts as "next": the coming one between frames, the following one inside.
        internal static int NextFrame => s_inStep ? s_frameCount + 1 : s_frameCount;

        /// <summary>Runs one frame.</summary>
        public static void Step()
        {
            s_inStep = true;
            try
            {
                // What was destroyed between frames goes first, as at the end of the frame that a tap ran in.
                RunDestroys();
                PollRequests();
                RunLoads();
                RunMessages();
                MonoBehaviour[] all = s_behaviours.ToArray();
                foreach (MonoBehaviour mb in all)
                {
                    if (mb.m_started || !IsLive(mb))
                        continue;
                    mb.m_started = true;
                    if (mb.CallMessage("Start") is IEnumerator routine)
                        mb.StartCoroutine(routine);
                }
                foreach (MonoBehaviour mb in all)
                {
                    if (mb.m_started && IsLive(mb))
                        mb.CallMessage("Update");
                }
                RunInvokes();
                RunCoroutines();
                s_time += FrameTime * Time.s_timeScale;
                RunDestroys();
                s_frameCount++;
            }
            finally
            {
                s_inStep = false;
            }
        }

        /// <summary>Runs frames for that many seconds of unscaled time.</summary>
        public static void Run(float seconds)
        {
            for (int i = (int)Math.Ceiling(seconds / FrameTime - Epsilon); i > 0; i--)
                Step();
        }

        /// <summary>Sends OnApplicationPause(paused) to every live behaviour.</summary>
        public static void Pause(bool paused)
        {
            foreach (MonoBehaviour mb in s_behaviours.ToArray())
            {
                var method = Messages.Find(mb.GetType(), "OnApplicationPause", 1);
                if (method != null && mb.m_awoken && !mb.m_destroyed && mb.m_gameObject.activeInHierarchy)
                    Guard(() => Messages.Call(method, mb, new object[] { paused }));
            }
        }

        /// <summary>Destroys the scene now and resets time, prefs, assets and everything pending.</summary>
        public static void Reset()
        {
            s_quiet = true;
            try
            {
                foreach (GameObject root in s_roots.ToArray())
                    root.DestroyNow();
            }
            finally
            {
                s_quiet = false;
            }
            s_roots.Clear();
            s_behaviours.Clear();
            s_coroutines.Clear();
            s_invokes.Clear();
            s_destroys.Clear();
            s_loads.Clear();
            s_messages.Clear();
            s_requests.Clear();
            s_time = 0;
            s_frameCount = 0;
            s_inStep = s_quit = false;
            Time.s_timeScale = 1f;
            Application.s_loadedLevel = 0;
            AndroidJavaObject.s_paidStatus = null;
            PlayerPrefs.Forget();
            Resources.Forget();
        }

        internal static void RequestQuit() => s_quit = true;

        // Runs a script call; its exception is logged unless RethrowErrors.
        internal static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                Report(ex);
            }
        }

        internal static void Report(Exception ex)
        {
            if (RethrowErrors && !s_quiet)
                ExceptionDispatchInfo.Capture(ex).Throw();
            Debug.LogError(ex);
        }

        private static bool IsLive(MonoBehaviour mb) => mb.m_awoken && !mb.m_destroyed && mb.enabled && mb.m_gameObject.activeInHierarchy;

        internal static void AddRoot(GameObject go)
        {
            if (!s_roots.Contains(go))
                s_roots.Add(go);
        }

        internal static void RemoveRoot(GameObject go) => s_roots.Remove(go);
        internal static void Register(MonoBehaviour mb) => s_behaviours.Add(mb);

        internal static void Forget(MonoBehaviour mb)
        {
            s_behaviours.Remove(mb);
            StopCoroutines(mb, null);
            CancelInvokes(mb, null);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var coroutine = new Coroutine(owner, routine);
            s_coroutines.Add(coroutine);
            coroutine.Advance();
            return coroutine;
        }

        // Stops the owner's coroutines; by name, those whose iterator class is "<name>d__...".
        internal static void StopCoroutines(MonoBehaviour owner, string methodName)
        {
            foreach (Coroutine c in s_coroutines)
            {
                if (ReferenceEquals(c.m_owner, owner) && (methodName == null || c.m_routine.GetType().Name.Contains("<" + methodName + ">d__")))
                    c.Stop();
            }
        }

        private static void RunCoroutines()
        {
            foreach (Coroutine c in s_coroutines.ToArray())
            {
                if (!c.m_done && c.Ready())
                    c.Advance();
            }
            s_coroutines.RemoveAll(c => c.m_done);
        }

        internal static void AddInvoke(MonoBehaviour owner, string methodName, float time, float rate, bool repeat)
        {
            s_invokes.Add(new Pending { m_owner = owner, m_name = methodName, m_due = s_time + time, m_rate = rate, m_repeat = repeat, m_frame = NextFrame });
        }

        internal static void CancelInvokes(MonoBehaviour owner, string methodName)
        {
            foreach (Pending p in s_invokes)
            {
                if (ReferenceEquals(p.m_owner, owner) && (methodName == null || p.m_name == methodName))
                    p.m_done = true;
            }
        }

        // Due invokes of objects active in hierarchy; the others wait.
        private static void RunInvokes()
        {
            foreach (Pending p in s_invokes.ToArray())
            {
                if (p.m_done || s_frameCount < p.m_frame || s_time < p.m_due - Epsilon || !p.m_owner.m_gameObject.activeInHierarchy)
                    continue;
                p.m_done = !p.m_repeat;
                p.m_due += p.m_rate;
                var method = Messages.Find(p.m_owner.GetType(), p.m_name, 0);
                if (method == null)
                    Debug.LogError("Trying to Invoke method: " + p.m_owner.GetType().Name + "." + p.m_name + " couldn't be called.");
                else
                    Guard(() => Messages.Call(method, p.m_owner, null));
            }
            s_invokes.RemoveAll(p => p.m_done);
        }

        internal static void QueueDestroy(Object target, float delay) => s_destroys.Add(new Pending { m_target = target, m_due = s_time + delay });

        // At the frame's end: every due destroy, including ones that OnDestroy queues meanwhile.
        private static void RunDestroys()
        {
            List<Pending> due;
            while ((due = s_destroys.FindAll(p => s_time >= p.m_due - Epsilon)).Count > 0)
            {
                s_destroys.RemoveAll(due.Contains);
                foreach (Pending p in due)
                {
                    if (!Object.IsNull(p.m_target))
                        p.m_target.DestroyNow();
                }
            }
        }

        internal static void QueueLoad(int level, int frame, AsyncOperation operation) => s_loads.Add(new Pending { m_value = level, m_extra = operation, m_frame = frame });

        // A due level load destroys every root not kept by DontDestroyOnLoad.
        private static void RunLoads()
        {
            foreach (Pending p in s_loads.FindAll(p => p.m_frame <= s_frameCount))
            {
                s_loads.Remove(p);
                foreach (GameObject root in s_roots.ToArray())
                {
                    if (!root.m_keepOnLoad)
                        root.DestroyNow();
                }
                Application.s_loadedLevel = (int)p.m_value;
                if (p.m_extra is AsyncOperation operation)
                    operation.m_done = true;
            }
        }

        // Sends a message to a scene root by name on a later frame (the billing answer).
        internal static void QueueMessage(string rootName, string methodName, object value)
        {
            s_messages.Add(new Pending { m_extra = rootName, m_name = methodName, m_value = value, m_frame = NextFrame });
        }

        private static void RunMessages()
        {
            foreach (Pending p in s_messages.FindAll(p => p.m_frame <= s_frameCount))
            {
                s_messages.Remove(p);
                GameObject root = s_roots.Find(go => go.name == (string)p.m_extra);
                if (root == null)
                    Debug.LogWarning("No scene root '" + p.m_extra + "' to receive " + p.m_name);
                else
                    root.SendMessage(p.m_name, p.m_value);
            }
        }

        internal static void Track(WWW request) => s_requests.Add(request);

        // Waits for the requests that are out (each ends by its answer or its time-out), so game time
        // never runs ahead of the network, then latches them.
        private static void PollRequests()
        {
            s_requests.ForEach(r => r.Wait());
            s_requests.RemoveAll(r => r.Poll());
        }
    }
}
