// Stand-in for the engine's UnityEngine.UI components (Graphic, Text, Image, Selectable, Button, Scrollbar, CanvasScaler): they keep what the scripts read back and draw nothing.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public abstract class Graphic : Behaviour
    {
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Text : Graphic
    {
        string value = "";
        public string text { get => value; set => this.value = value ?? ""; }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        float fill = 1f;
        public float fillAmount { get => fill; set => fill = Math.Clamp(value, 0f, 1f); }
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Scrollbar : Selectable
    {
        public class ScrollEvent : UnityEvent<float> { }
        public ScrollEvent onValueChanged = new ScrollEvent();
        float current;
        float handleSize = 0.2f;

        public float size { get => handleSize; set => handleSize = Math.Clamp(value, 0f, 1f); }
        public float value
        {
            get => current;
            set
            {
                float v = Math.Clamp(value, 0f, 1f);
                if (v == current) return;
                current = v;
                onValueChanged?.Invoke(v);
            }
        }
    }

    public class CanvasScaler : Behaviour { }
}
