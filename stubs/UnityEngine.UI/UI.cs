// Stand-in for UnityEngine.UI: the graphics (Image, Text) keep their state and draw nothing;
// Button raises onClick on a click; InputField keeps its text; ScrollRect moves its content across
// its width with horizontalNormalizedPosition or a drag.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        [SerializeField] Color m_Color = Color.white;
        public bool raycastTarget = true;

        public virtual Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }

        public RectTransform rectTransform { get { return (RectTransform)transform; } }
    }

    public class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        public enum Type { Simple, Filled }

        [SerializeField] Sprite m_Sprite;
        [SerializeField] float m_FillAmount = 1f;
        public Type type = Type.Simple;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set { m_Sprite = value; }
        }

        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = Mathf.Clamp01(value); }
        }
    }

    public class Text : MaskableGraphic
    {
        [SerializeField] protected string m_Text = string.Empty;

        public virtual string text
        {
            get { return m_Text; }
            set { m_Text = value ?? string.Empty; }
        }
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { return m_OnClick; }
            set { m_OnClick = value; }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            // Only interactable is checked; Unity also needs the button active and enabled, and a
            // left-button click.
            if (interactable) m_OnClick.Invoke();
        }
    }

    public class InputField : Selectable
    {
        [SerializeField] string m_Text = string.Empty;

        public string text
        {
            get { return m_Text; }
            set { m_Text = value ?? string.Empty; }
        }
    }

    /// <summary>
    /// Horizontal only and held within range; Unity's ScrollRect also scrolls vertically, with
    /// elasticity and inertia.
    /// </summary>
    public class ScrollRect : UIBehaviour, IDragHandler
    {
        public RectTransform content;

        float Range
        {
            get { return content.sizeDelta.x - ((RectTransform)transform).sizeDelta.x; }
        }

        public float horizontalNormalizedPosition
        {
            get { return Range <= 0 ? 0 : -content.anchoredPosition.x / Range; }
            set { content.anchoredPosition = new Vector2(-value * Math.Max(Range, 0), content.anchoredPosition.y); }
        }

        /// <summary>A drag moves the content across with the pointer, kept within its width.</summary>
        public virtual void OnDrag(PointerEventData eventData)
        {
            if (Range > 0) horizontalNormalizedPosition = Mathf.Clamp01(horizontalNormalizedPosition - eventData.delta.x / Range);
        }
    }
}

namespace UnityEngine
{
    public class CanvasGroup : Behaviour
    {
        [SerializeField] float m_Alpha = 1f;

        public float alpha
        {
            get { return m_Alpha; }
            set { m_Alpha = Mathf.Clamp01(value); }
        }
    }

    public class Canvas : Behaviour { }
}
