// Stand-in for the Unity engine (UnityEngine.UI, UnityEngine.Events): UI widgets as plain data, and UnityEvent.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);
        public void Invoke() { foreach (var l in listeners.ToArray()) l(); }

        internal void CopyListenersFrom(UnityEvent other) => listeners = other.listeners.ConvertAll(Copier.Rebind);
    }
}

namespace UnityEngine.UI
{
    // Graphics with raycastTarget are what EventSystem.RaycastAll hits.
    public class Graphic : Behaviour
    {
        public bool raycastTarget = true;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        // A copied button gets its own event with the same listeners.
        internal override void OnAttached()
        {
            var own = new ButtonClickedEvent();
            // Unlike Unity, whose copies keep only serialized listeners, this carries over
            // listeners added by AddListener.
            own.CopyListenersFrom(onClick);
            onClick = own;
        }
    }

    public class InputField : Selectable
    {
        public string text = "";
    }

    public class ScrollRect : Behaviour
    {
        public RectTransform content;
        /// <summary>
        /// Only stored here, scrolling no content; Unity's ScrollRect moves its content to match.
        /// </summary>
        public Vector2 normalizedPosition;

        public float horizontalNormalizedPosition { get => normalizedPosition.x; set => normalizedPosition.x = value; }
        public float verticalNormalizedPosition { get => normalizedPosition.y; set => normalizedPosition.y = value; }
    }
}
