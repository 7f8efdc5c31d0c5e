using System.Collections.Generic;
using UnityEngine.Events;

/// <summary>
/// Named events with listeners, kept in static storage so they work from the first boot frame
/// without a scene object. A listener removed while an event runs is not called afterwards, and
/// a listener whose object has been destroyed is dropped.
/// </summary>
public static class EventManager
{
    private static readonly Dictionary<string, List<UnityAction>> events = new Dictionary<string, List<UnityAction>>();

    public static void StartListening(string eventName, UnityAction listener)
    {
        if (!events.TryGetValue(eventName, out List<UnityAction> listeners))
        {
            listeners = new List<UnityAction>();
            events.Add(eventName, listeners);
        }
        listeners.Add(listener);
    }

    public static void StopListening(string eventName, UnityAction listener)
    {
        if (events.TryGetValue(eventName, out List<UnityAction> listeners))
        {
            listeners.Remove(listener);
        }
    }

    public static void TriggerEvent(string eventName)
    {
        if (!events.TryGetValue(eventName, out List<UnityAction> listeners))
        {
            return;
        }
        foreach (UnityAction listener in listeners.ToArray())
        {
            if (listener.Target is UnityEngine.Object target && target == null)
            {
                listeners.Remove(listener);
            }
            else if (listeners.Contains(listener))
            {
                listener();
            }
        }
    }
}
