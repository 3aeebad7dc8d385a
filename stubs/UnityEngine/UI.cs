// Stand-in for Unity's UI, event, event-system and scene-management parts that this project's
// scripts call (Button, Image, ScrollRect, UnityEvent, EventTrigger, SceneManager). Not Unity's code.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);

        /// <summary>Listeners run in the order they were added.</summary>
        public void Invoke()
        {
            foreach (UnityAction listener in listeners.ToArray())
            {
                listener();
            }
        }
    }

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) => listeners.Add(call);

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> listener in listeners.ToArray())
            {
                listener(arg0);
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Button : Behaviour
    {
        public bool interactable = true;
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent : Events.UnityEvent
        {
        }
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }

    public class ScrollRect : Behaviour
    {
        /// <summary>1 at the top of the list, 0 at the bottom.</summary>
        public float verticalNormalizedPosition = 1;
    }
}

namespace UnityEngine.EventSystems
{
    public enum EventTriggerType { PointerDown }

    public class BaseEventData
    {
    }

    public class EventTrigger : Behaviour
    {
        public List<Entry> triggers = new List<Entry>();

        public class TriggerEvent : Events.UnityEvent<BaseEventData>
        {
        }

        public class Entry
        {
            public EventTriggerType eventID;
            public TriggerEvent callback = new TriggerEvent();
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Replaces the scene with the named one; at the frame's end when asked during one.</summary>
        public static void LoadScene(string sceneName) => Host.LoadScene(sceneName);
    }
}
