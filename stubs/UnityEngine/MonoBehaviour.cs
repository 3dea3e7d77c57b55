// Stand-in for the Unity engine: Behaviour, MonoBehaviour and the coroutine yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public class Behaviour : Component
    {
        [SerializeField]
        private bool m_enabled = true;
        public bool enabled { get => m_enabled; set => m_enabled = value; }
    }

    /// <summary>A script: Awake, Start, Update, OnDestroy and messages are found by name.</summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool m_awoken;
        internal bool m_started;

        // Awake once, when the object is in the scene and active in hierarchy.
        internal void AwakeOnce()
        {
            if (m_awoken || m_destroyed || !m_gameObject.m_inScene || !m_gameObject.activeInHierarchy)
                return;
            m_awoken = true;
            CallMessage("Awake");
        }

        // Calls a parameterless method by name; returns its result (null when missing or failed).
        internal object CallMessage(string methodName)
        {
            MethodInfo method = Messages.Find(GetType(), methodName, 0);
            object result = null;
            if (method != null)
                Engine.Guard(() => result = Messages.Call(method, this, null));
            return result;
        }

        // SendMessage's receiving end: a one-parameter method for a value, else a parameterless one.
        internal void Receive(string methodName, object value)
        {
            MethodInfo one = Messages.Find(GetType(), methodName, 1);
            MethodInfo zero = Messages.Find(GetType(), methodName, 0);
            MethodInfo method = one != null && (zero == null || value != null) ? one : zero;
            if (method == null)
                return;
            object[] args = method == one ? new[] { value } : null;
            Engine.Guard(() =>
            {
                if (Messages.Call(method, this, args) is IEnumerator routine)
                    StartCoroutine(routine);
            });
        }

        internal override void DestroyNow()
        {
            if (m_destroyed || m_destroying)
                return;
            m_destroying = true;
            try
            {
                if (m_awoken)
                    CallMessage("OnDestroy");
            }
            finally
            {
                Engine.Forget(this);
                base.DestroyNow();
            }
        }

        public void Invoke(string methodName, float time) => Engine.AddInvoke(this, methodName, time, 0f, false);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.AddInvoke(this, methodName, time, repeatRate, true);
        public void CancelInvoke() => Engine.CancelInvokes(this, null);
        public void CancelInvoke(string methodName) => Engine.CancelInvokes(this, methodName);

        /// <summary>Runs the routine to its first yield now, then on later frames.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (m_destroyed || !m_gameObject.m_inScene || !m_gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            return Engine.StartCoroutine(this, routine);
        }

        /// <summary>Stops this behaviour's coroutines made by the iterator method of that name.</summary>
        public void StopCoroutine(string methodName) => Engine.StopCoroutines(this, methodName);
        public void StopAllCoroutines() => Engine.StopCoroutines(this, null);
        public static void print(object message) => Debug.Log(message);
    }

    public class YieldInstruction
    {
    }

    /// <summary>Resumes the coroutine once that many seconds of scaled time have passed.</summary>
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_seconds;

        public WaitForSeconds(float seconds)
        {
            m_seconds = seconds;
        }
    }

    /// <summary>A running coroutine: a stack of iterators, the innermost on top.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_owner;
        internal readonly IEnumerator m_routine;
        private readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        private object m_wait;
        private int m_frame;
        private double m_until;
        internal bool m_done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_owner = owner;
            m_routine = routine;
            m_stack.Push(routine);
        }

        // Runs until the next yield; a yielded IEnumerator runs inside as a sub-coroutine.
        internal void Advance()
        {
            while (m_stack.Count > 0 && !m_done)
            {
                IEnumerator top = m_stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception ex)
                {
                    Stop();
                    Engine.Report(ex);
                    return;
                }
                if (!more)
                {
                    m_stack.Pop();
                    continue;
                }
                if (top.Current is IEnumerator nested)
                {
                    m_stack.Push(nested);
                    continue;
                }
                m_wait = top.Current;
                m_frame = Engine.NextFrame;
                if (m_wait is WaitForSeconds wait)
                    m_until = Engine.s_time + wait.m_seconds;
                return;
            }
            Stop();
        }

        // Due no earlier than the next frame, then when what it waits for is over.
        internal bool Ready()
        {
            if (Time.frameCount < m_frame)
                return false;
            switch (m_wait)
            {
                case WaitForSeconds _:
                    return Engine.s_time >= m_until - Engine.Epsilon;
                case Coroutine other:
                    return other.m_done;
                case AsyncOperation operation:
                    return operation.isDone;
                case WWW www:
                    return www.isDone;
                default:
                    return true;
            }
        }

        internal void Stop()
        {
            m_done = true;
            m_stack.Clear();
        }
    }

    // Finds and calls script methods by name, any visibility, most derived first.
    internal static class Messages
    {
        private static readonly Dictionary<(Type, string, int), MethodInfo> s_cache = new Dictionary<(Type, string, int), MethodInfo>();

        internal static MethodInfo Find(Type type, string name, int parameterCount)
        {
            var key = (type, name, parameterCount);
            if (s_cache.TryGetValue(key, out MethodInfo found))
                return found;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(flags))
                {
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length == parameterCount)
                    {
                        found = m;
                        break;
                    }
                }
            }
            s_cache[key] = found;
            return found;
        }

        // Invokes and rethrows the script's own exception rather than the reflection wrapper.
        internal static object Call(MethodInfo method, object target, object[] args)
        {
            try
            {
                return method.Invoke(target, args);
            }
            catch (TargetInvocationException ex) when (ex.InnerException != null)
            {
                ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
                throw;
            }
        }
    }
}
