// Stand-in for UnityEngine.Component, Behaviour and MonoBehaviour. The engine loop (Engine.cs)
// calls the Unity messages by name, private ones of base classes too, as Unity does.
using System;
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        [NonSerialized] internal GameObject go;
        [NonSerialized] internal bool awakened;
        [NonSerialized] internal bool started;
        [NonSerialized] internal bool enableCalled;

        public GameObject gameObject
        {
            get { return go; }
            internal set { go = value; }
        }

        public Transform transform { get { return go.transform; } }

        public T GetComponent<T>()
        {
            return go.GetComponent<T>();
        }

        public T[] GetComponents<T>()
        {
            return go.GetComponents<T>();
        }

        public T GetComponentInParent<T>()
        {
            return go.GetComponentInParent<T>();
        }

        /// <summary>
        /// Plain components (renderers, colliders, bodies) have no enabled switch of their own
        /// here unless they derive from Behaviour; they count as enabled.
        /// </summary>
        internal virtual bool isEnabled { get { return true; } }

        // The engine's hooks for the life of a component; MonoBehaviour turns them into the
        // Unity messages, and built-in components use them for their own work.
        internal virtual void InternalAwake() { }
        internal virtual void InternalEnable() { }
        internal virtual void InternalDisable() { }
        internal virtual void InternalDestroy() { }

        /// <summary>
        /// Built-in components that advance with time (audio, animation, particles) return true
        /// and get Tick once a frame.
        /// </summary>
        internal virtual bool ticks { get { return false; } }
        internal virtual void Tick(float deltaTime, float unscaledDeltaTime) { }
    }

    public class Behaviour : Component
    {
        bool enabledValue = true;

        public bool enabled
        {
            get { return enabledValue; }
            set
            {
                if (enabledValue == value) return;
                enabledValue = value;
                Engine.BehaviourEnabledChanged(this);
            }
        }

        internal override bool isEnabled { get { return enabledValue; } }

    }

    public class MonoBehaviour : Behaviour
    {
        internal override void InternalAwake() { Engine.SendMessage(this, "Awake"); }
        internal override void InternalEnable() { Engine.SendMessage(this, "OnEnable"); }
        internal override void InternalDisable() { Engine.SendMessage(this, "OnDisable"); }
        internal override void InternalDestroy() { Engine.SendMessage(this, "OnDestroy"); }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartCoroutine(this, routine);
        }

    }
}
