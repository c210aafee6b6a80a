// Stand-in for Unity's UI components (UnityEngine.UI), events (UnityEngine.Events) and event system
// (UnityEngine.EventSystems): they hold their values; setting a Toggle's isOn or a Dropdown's value fires onValueChanged.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    [Serializable]
    public class UnityEvent
    {
        private readonly List<Action> listeners = new List<Action>();

        public void AddListener(Action call)
        {
            listeners.Add(call);
        }

        public void RemoveAllListeners()
        {
            listeners.Clear();
        }

        public void Invoke()
        {
            foreach (Action a in listeners.ToArray())
            {
                a();
            }
        }
    }

    [Serializable]
    public class UnityEvent<T0>
    {
        private readonly List<Action<T0>> listeners = new List<Action<T0>>();

        public void AddListener(Action<T0> call)
        {
            listeners.Add(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (Action<T0> a in listeners.ToArray())
            {
                a(arg0);
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    /// <summary>Keeps the selected object; the scene's one EventSystem is made when first asked for.</summary>
    public class EventSystem : Behaviour
    {
        public static EventSystem current
        {
            get { return FindObjectOfType<EventSystem>() ?? new GameObject("EventSystem").AddComponent<EventSystem>(); }
        }

        public GameObject currentSelectedGameObject { get; private set; }

        public void SetSelectedGameObject(GameObject selected)
        {
            currentSelectedGameObject = selected;
        }
    }

    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem)
        {
        }
    }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = new Color(1f, 1f, 1f, 1f);
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
    }

    public class RawImage : Graphic
    {
        public Texture texture { get; set; }
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
    }

    public class Selectable : Behaviour
    {
        public bool interactable { get; set; } = true;

        public void Select()
        {
            EventSystem.current.SetSelectedGameObject(gameObject);
        }

        /// <summary>The next active selectable in scene order (there is no layout to look down in).</summary>
        public Selectable FindSelectableOnDown()
        {
            return Neighbour(1);
        }

        public Selectable FindSelectableOnUp()
        {
            return Neighbour(-1);
        }

        private Selectable Neighbour(int step)
        {
            List<Selectable> all = FindObjectsOfType<Selectable>().ToList();
            int i = all.IndexOf(this) + step;
            return i >= 0 && i < all.Count ? all[i] : null;
        }
    }

    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        private bool isOnValue;

        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();

        public bool isOn
        {
            get { return isOnValue; }
            set
            {
                if (value != isOnValue)
                {
                    isOnValue = value;
                    onValueChanged.Invoke(value);
                }
            }
        }
    }

    public class Dropdown : Selectable
    {
        [Serializable]
        public class DropdownEvent : UnityEvent<int>
        {
        }

        private int valueValue;

        public DropdownEvent onValueChanged { get; set; } = new DropdownEvent();

        public int value
        {
            get { return valueValue; }
            set
            {
                if (value != valueValue)
                {
                    valueValue = value;
                    onValueChanged.Invoke(value);
                }
            }
        }
    }

    public class InputField : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class SubmitEvent : UnityEvent<string>
        {
        }

        public string text { get; set; } = "";
        public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();

        public void OnPointerClick(PointerEventData eventData)
        {
            Select();
        }
    }

    public class ScrollRect : Behaviour
    {
        public Vector2 normalizedPosition { get; set; }

        public float verticalNormalizedPosition
        {
            get { return normalizedPosition.y; }
            set { normalizedPosition = new Vector2(normalizedPosition.x, value); }
        }
    }
}
