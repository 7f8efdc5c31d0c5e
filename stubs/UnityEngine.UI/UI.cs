// Stand-in for UnityEngine.UI: texts and images keep what they show (nothing is drawn; the start
// prints the texts); selectables navigate to their neighbours by position as Unity's automatic
// navigation does; buttons, toggles, sliders and dropdowns raise their events; an open dropdown
// lists its options as toggles under a "Dropdown List" child.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        public Color color = Color.white;
        public int fontSize = 14;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
        public float fillAmount = 1f;
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;

        /// <summary>
        /// Explicit neighbours up and down, as an open dropdown's list sets them; when none is set
        /// for a direction the neighbour is found by position, as Unity's automatic navigation does.
        /// </summary>
        public Selectable selectOnUp, selectOnDown;
        public bool explicitNavigation;

        public Selectable FindSelectableOnUp() { return Neighbour(selectOnUp, Vector2.up); }
        public Selectable FindSelectableOnDown() { return Neighbour(selectOnDown, Vector2.down); }
        public Selectable FindSelectableOnLeft() { return Neighbour(null, new Vector2(-1, 0)); }
        public Selectable FindSelectableOnRight() { return Neighbour(null, Vector2.right); }

        Selectable Neighbour(Selectable set, Vector2 dir)
        {
            if (set) return set;
            return explicitNavigation ? null : FindSelectable(dir);
        }

        /// <summary>
        /// Among the active, interactable selectables, the one that scores best for the
        /// direction: the distance along it over the squared distance.
        /// </summary>
        Selectable FindSelectable(Vector2 dir)
        {
            // Distances run between transform positions. Unity measures from the edge of this
            // object's rect to each candidate's rect centre.
            Vector3 from = transform.position;
            Selectable best = null;
            float bestScore = float.NegativeInfinity;
            foreach (GameObject go in Engine.AllSceneObjects())
            {
                if (!go.activeInHierarchy) continue;
                Selectable s = go.GetComponent<Selectable>();
                if (s == null || s == this || !s.enabled || !s.interactable) continue;
                Vector3 v = s.transform.position - from;
                float dot = dir.x * v.x + dir.y * v.y;
                if (dot <= 0) continue;
                float score = dot / (v.x * v.x + v.y * v.y);
                if (score > bestScore)
                {
                    bestScore = score;
                    best = s;
                }
            }
            return best;
        }

        public void Select()
        {
            if (EventSystem.current != null) EventSystem.current.SetSelectedGameObject(gameObject);
        }

        /// <summary>
        /// Empty here; Unity's Selectable switches to its selected visual state.
        /// </summary>
        public void OnSelect(BaseEventData eventData)
        {
        }
    }

    public class Button : Selectable
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public class Toggle : Selectable
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        public ToggleEvent onValueChanged = new ToggleEvent();
        [SerializeField] bool m_IsOn;

        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn == value) return;
                m_IsOn = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float>
        {
        }

        public SliderEvent onValueChanged = new SliderEvent();
        public float minValue = 0f, maxValue = 1f;
        [SerializeField] float m_Value;

        public float value
        {
            get { return m_Value; }
            set
            {
                float v = Mathf.Clamp(value, minValue, maxValue);
                if (m_Value == v) return;
                m_Value = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    public class Dropdown : Selectable
    {
        [Serializable]
        public class OptionData
        {
            public string text;

            public OptionData(string text)
            {
                this.text = text;
            }
        }

        [Serializable]
        public class DropdownEvent : UnityEvent<int>
        {
        }

        public List<OptionData> options = new List<OptionData>();
        public DropdownEvent onValueChanged = new DropdownEvent();
        public Text captionText;
        [SerializeField] int m_Value;

        public int value
        {
            get { return m_Value; }
            set
            {
                // With no options Unity leaves the value unchanged. Here it drops to 0 and raises
                // the event if it was not 0.
                int v = options.Count == 0 ? 0 : Math.Max(0, Math.Min(value, options.Count - 1));
                if (m_Value == v) return;
                m_Value = v;
                RefreshShownValue();
                onValueChanged.Invoke(v);
            }
        }

        public void RefreshShownValue()
        {
            if (captionText != null) captionText.text = m_Value < options.Count ? options[m_Value].text : "";
        }

        public void AddOptions(List<OptionData> newOptions)
        {
            options.AddRange(newOptions);
            RefreshShownValue();
        }

        public void ClearOptions()
        {
            options.Clear();
            m_Value = 0;
            RefreshShownValue();
        }

        /// <summary>
        /// Opens the list: one toggle per option, the current one on and selected. Turning any
        /// item's toggle picks that option and closes the list.
        /// </summary>
        public void Show()
        {
            // Only an open list stops this. Unity's Show also does nothing when the dropdown is
            // inactive or not interactable, and it builds the list from a template with a blocker.
            if (transform.Find("Dropdown List") != null) return;
            GameObject list = new GameObject("Dropdown List", typeof(RectTransform));
            list.transform.SetParent(transform, false);
            Toggle current = null, previous = null;
            for (int i = 0; i < options.Count; i++)
            {
                int index = i;
                GameObject item = new GameObject("Item " + i + ": " + options[i].text, typeof(RectTransform));
                item.transform.SetParent(list.transform, false);
                ((RectTransform)item.transform).anchoredPosition = new Vector2(0, -30 * (i + 1));
                GameObject label = new GameObject("Item Label", typeof(RectTransform));
                label.transform.SetParent(item.transform, false);
                label.AddComponent<Text>().text = options[i].text;
                Toggle toggle = item.AddComponent<Toggle>();
                toggle.explicitNavigation = true;
                if (previous != null)
                {
                    toggle.selectOnUp = previous;
                    previous.selectOnDown = toggle;
                }
                previous = toggle;
                if (i == m_Value)
                {
                    toggle.isOn = true;
                    current = toggle;
                }
                toggle.onValueChanged.AddListener(on => OnSelectItem(index));
            }
            if (current != null) current.Select();
        }

        void OnSelectItem(int index)
        {
            value = index;
            Hide();
        }

        public void Hide()
        {
            Transform list = transform.Find("Dropdown List");
            if (list == null) return;
            list.gameObject.name = "Dropdown List (closing)";
            Destroy(list.gameObject);
            Select();
        }
    }
}
