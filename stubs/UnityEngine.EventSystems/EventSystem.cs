// Stand-in for UnityEngine.EventSystems: the event system holds the selected UI object and, when
// the selection changes, fires the newly selected object's EventTrigger Select. Input modules are
// not rebuilt; the game's own UINavigator moves and presses the selection.
namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
    }

    public class EventSystem : Behaviour
    {
        static EventSystem currentSystem;
        GameObject selected;

        public static EventSystem current { get { return currentSystem ? currentSystem : null; } }

        public GameObject currentSelectedGameObject { get { return selected ? selected : null; } }

        public void SetSelectedGameObject(GameObject selectedObject)
        {
            if (selected == selectedObject) return;
            selected = selectedObject;
            EventTrigger trigger = selected ? selected.GetComponent<EventTrigger>() : null;
            if (trigger) trigger.OnSelect(new BaseEventData());
        }

        internal override void InternalEnable()
        {
            if (!currentSystem) currentSystem = this;
        }

        internal override void InternalDisable()
        {
            if (currentSystem == this) currentSystem = null;
        }
    }
}
