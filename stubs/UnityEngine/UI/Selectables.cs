// Stand-in for the Unity engine's UI controls (UnityEngine.UI): Selectable, Button, Toggle, InputField, ScrollRect, Scrollbar.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Selectable : UnityEngine.EventSystems.UIBehaviour
    {
        public enum Transition { None, ColorTint, SpriteSwap, Animation }

        [SerializeField] bool m_Interactable = true;
        [SerializeField] Transition m_Transition = Transition.ColorTint;

        public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
        public Transition transition { get { return m_Transition; } set { m_Transition = value; } }
    }

    public class Button : Selectable
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }

        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }
    }

    public class Toggle : Selectable
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }

        [SerializeField] bool m_IsOn;
        public ToggleEvent onValueChanged = new ToggleEvent();

        // Setting a new value fires onValueChanged, as a tap does.
        public bool isOn
        {
            get { return m_IsOn; }
            set { if (m_IsOn == value) return; m_IsOn = value; onValueChanged.Invoke(value); }
        }
    }

    public class InputField : Selectable
    {
        [SerializeField] string m_Text = "";
        /// <summary>
        /// Unlike Unity's InputField, the setter only stores the value, with null as empty: no
        /// character limit or content check is applied, and no value-changed event fires.
        /// </summary>
        public string text { get { return m_Text; } set { m_Text = value ?? ""; } }
    }

    public class Scrollbar : Selectable { }

    // Holds its content, scroll directions and normalized position (0..1 on each axis); nothing scrolls by itself.
    public class ScrollRect : UnityEngine.EventSystems.UIBehaviour
    {
        public enum MovementType { Unrestricted, Elastic, Clamped }

        [SerializeField] RectTransform m_Content;
        [SerializeField] bool m_Horizontal = true;
        [SerializeField] bool m_Vertical = true;
        [SerializeField] MovementType m_MovementType = MovementType.Elastic;
        [SerializeField] Scrollbar m_VerticalScrollbar;
        Vector2 m_NormalizedPosition;
        Vector2 m_Velocity;

        public RectTransform content { get { return m_Content; } set { m_Content = value; } }
        public bool horizontal { get { return m_Horizontal; } set { m_Horizontal = value; } }
        public bool vertical { get { return m_Vertical; } set { m_Vertical = value; } }
        public MovementType movementType { get { return m_MovementType; } set { m_MovementType = value; } }
        public Scrollbar verticalScrollbar { get { return m_VerticalScrollbar; } set { m_VerticalScrollbar = value; } }
        public Vector2 velocity { get { return m_Velocity; } set { m_Velocity = value; } }
        public Vector2 normalizedPosition { get { return m_NormalizedPosition; } set { m_NormalizedPosition = value; } }
        public float horizontalNormalizedPosition { get { return m_NormalizedPosition.x; } set { m_NormalizedPosition.x = value; } }
        public float verticalNormalizedPosition { get { return m_NormalizedPosition.y; } set { m_NormalizedPosition.y = value; } }
    }
}
