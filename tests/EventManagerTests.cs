using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using Xunit;

namespace Tests
{
    [Collection("in-process engine")]
    public class EventManagerTests
    {
        [Fact]
        public void ListenersOfTheNameRunAndRemovedOnesDoNot()
        {
            List<string> calls = new List<string>();
            UnityAction a = () => calls.Add("a");
            UnityAction b = () => calls.Add("b");
            EventManager.StartListening("test_run", a);
            EventManager.StartListening("test_run", b);
            EventManager.StartListening("test_other", () => calls.Add("other"));
            EventManager.TriggerEvent("test_run");
            EventManager.StopListening("test_run", a);
            EventManager.TriggerEvent("test_run");
            EventManager.StopListening("test_unknown", a);
            EventManager.TriggerEvent("test_unknown");
            Assert.Equal(new[] { "a", "b", "b" }, calls);
        }

        [Fact]
        public void AListenerRemovedDuringATriggerIsNotCalled()
        {
            List<string> calls = new List<string>();
            UnityAction second = () => calls.Add("second");
            UnityAction first = () =>
            {
                calls.Add("first");
                EventManager.StopListening("test_removal", second);
            };
            EventManager.StartListening("test_removal", first);
            EventManager.StartListening("test_removal", second);
            EventManager.TriggerEvent("test_removal");
            Assert.Equal(new[] { "first" }, calls);
        }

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
