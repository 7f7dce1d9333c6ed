// Stand-in for the Unity engine: the canvas and the UI components (UnityEngine.UI), and UnityEngine.Events.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        public static void ForceUpdateCanvases() { }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color { get; set; } = Color.white;
        public Material material { get; set; }
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }

        // The sprite's width in pixels, 0 without a sprite.
        public float preferredWidth { get { return sprite == null ? 0f : sprite.rect.width; } }
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
    }

    public class Selectable : Behaviour
    {
        Image _image;

        // The Image on the same object unless one is set.
        public Image image
        {
            get { return _image != null ? _image : GetComponent<Image>(); }
            set { _image = value; }
        }
    }

    public class Button : Selectable { }

    public class Slider : Selectable
    {
        public float value { get; set; }
    }

    public class ScrollRect : Behaviour
    {
        public RectTransform content { get; set; }
    }
}

namespace UnityEngine.Events
{
    // AdBanner imports this namespace but uses nothing from it.
    public delegate void UnityAction();
}
