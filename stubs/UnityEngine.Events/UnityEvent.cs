// Stand-in for UnityEngine.Events: UnityAction delegates and UnityEvents. Persistent listeners
// (what the inspector wires) name a target object and a method, optionally with an object
// argument; without one, the event's own argument is passed on.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string methodName;
        /// <summary>
        /// Only an Object argument here; Unity's persistent calls can also carry an int, float,
        /// string or bool.
        /// </summary>
        public Object argument;

        internal void Invoke(object eventArgument, bool hasEventArgument)
        {
            if (!target) return;
            foreach (MethodInfo m in target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public))
            {
                if (m.Name != methodName) continue;
                ParameterInfo[] p = m.GetParameters();
                if (p.Length == 0)
                {
                    m.Invoke(target, null);
                    return;
                }
                if (p.Length == 1 && argument != null && p[0].ParameterType.IsInstanceOfType(argument))
                {
                    m.Invoke(target, new object[] { argument });
                    return;
                }
                if (p.Length == 1 && argument == null && hasEventArgument && p[0].ParameterType.IsInstanceOfType(eventArgument))
                {
                    m.Invoke(target, new object[] { eventArgument });
                    return;
                }
            }
            Debug.LogError("Persistent listener " + methodName + " not found on " + target);
        }
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        public List<PersistentCall> persistentCalls = new List<PersistentCall>();

        public int GetPersistentEventCount()
        {
            return persistentCalls.Count;
        }

        /// <summary>
        /// For the start, which wires scenes in code: the same as a listener set in the inspector.
        /// </summary>
        public void AddPersistentListener(Object target, string methodName, Object argument = null)
        {
            persistentCalls.Add(new PersistentCall { target = target, methodName = methodName, argument = argument });
        }

        protected void InvokePersistent(object eventArgument, bool hasEventArgument)
        {
            foreach (PersistentCall call in persistentCalls.ToArray())
            {
                try
                {
                    // A listener that throws is logged here and the rest still run. In Unity the
                    // exception leaves Invoke and the listeners after it are skipped.
                    call.Invoke(eventArgument, hasEventArgument);
                }
                catch (TargetInvocationException e)
                {
                    Debug.LogException(e.InnerException ?? e);
                }
            }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        /// <summary>
        /// Only persistent listeners fire here; Unity's UnityEvent also takes runtime ones through
        /// AddListener.
        /// </summary>
        public void Invoke()
        {
            InvokePersistent(null, false);
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        [NonSerialized] readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call)
        {
            listeners.Add(call);
        }

        public void Invoke(T0 arg0)
        {
            InvokePersistent(arg0, true);
            foreach (UnityAction<T0> a in listeners.ToArray()) a(arg0);
        }
    }
}
