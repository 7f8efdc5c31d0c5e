/*
 * A listener on a plain GameObject is heard once, then its object is destroyed. One engine step
 * runs before the event fires again, since Unity removes destroyed objects only at the end of a
 * frame, and the count must stay at one.
 */
using UnityEngine;
using Xunit;

namespace Tests
{
    [Collection("in-process engine")]
    public class EventManagerTests
    {
        class Listener : MonoBehaviour
        {
            public int calls;
            public void Heard() { calls++; }
        }

        [Fact]
        public void AListenerOfADestroyedObjectIsDropped()
        {
            Listener listener = new GameObject("listener").AddComponent<Listener>();
            EventManager.StartListening("test_destroyed", listener.Heard);
            EventManager.TriggerEvent("test_destroyed");
            Object.Destroy(listener.gameObject);
            Engine.Step();
            EventManager.TriggerEvent("test_destroyed");
            Assert.Equal(1, listener.calls);
        }
    }
}
