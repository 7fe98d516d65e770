// Stand-in for the Unity engine: the UI (Text, Image, LayoutElement) and the event system.
namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
        public RectTransform rectTransform => (RectTransform)transform;
    }

    public class Image : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class LayoutElement : Component
    {
        public float minWidth;
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem
    {
        public static EventSystem current { get; } = new EventSystem();

        /// <summary>The host presses buttons by calling their handlers, so a touch is never over one.</summary>
        public bool IsPointerOverGameObject(int pointerId) => false;
    }
}
