// Stand-in for UnityEngine.EventSystems.EventTrigger, with the Select event only (every entry is a
// Select entry): the entries call their listeners when the event system selects the object.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
    public class EventTrigger : MonoBehaviour
    {
        [Serializable]
        public class TriggerEvent : UnityEvent<BaseEventData>
        {
        }

        [Serializable]
        public class Entry
        {
            public TriggerEvent callback = new TriggerEvent();
        }

        public List<Entry> triggers = new List<Entry>();

        public void OnSelect(BaseEventData eventData)
        {
            foreach (Entry entry in triggers) entry.callback.Invoke(eventData);
        }
    }
}
