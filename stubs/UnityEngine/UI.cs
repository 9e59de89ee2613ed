// Stand-in for Unity's UI components. There is no renderer and no layout: the components hold their
// values, and Engine.Dump shows them.
using System.Globalization;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
        public float fillAmount = 1;

        internal override string Describe()
        {
            return string.Format(CultureInfo.InvariantCulture, "Image {0} {1} fill {2:0.##}", sprite == null ? "none" : sprite.name, color, fillAmount);
        }
    }

    public class Text : Behaviour
    {
        public string text = "";
        public Font font;

        internal override string Describe() { return "Text \"" + text + "\""; }
    }

    public class Button : Behaviour
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        public bool interactable = true;

        public Image image { get { return GetComponent<Image>(); } }

        /// <summary>As the event system delivers a click: only to an active, enabled, interactable button.</summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            if (isActiveAndEnabled && interactable) onClick.Invoke();
        }

        internal override string Describe() { return interactable && enabled ? "Button" : "Button (off)"; }
    }

    public class HorizontalLayoutGroup : Behaviour
    {
        public float spacing;
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }
}
