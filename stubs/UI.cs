// Stand-in for Unity's UI system (UnityEngine.UI: Text, Image, ScrollRect, CanvasScaler, LayoutUtility),
// its event system (UnityEngine.EventSystems: the pointer and drag handlers, PointerEventData) and
// UnityEngine.Events. Nothing is drawn; each element keeps the state the scripts set.
using UnityEngine.EventSystems;

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour { }

    public class PointerEventData
    {
        public Vector2 position, delta;
    }

    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
}

namespace UnityEngine.Events
{
    // Imported by the scripts; a namespace needs a type to exist.
    public delegate void UnityAction();
}

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class Graphic : UIBehaviour
    {
        public Color color = Color.white;
        internal RectTransform rectTransform { get { return transform as RectTransform; } }
    }

    public class Text : Graphic
    {
        public string text = "";
        public int fontSize = 14;
        // Width of the text as laid out: about half the font size a character.
        internal float preferredWidth { get { return (text ?? "").Length * fontSize * 0.5f; } }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        // The rectangle takes the sprite's own size.
        public void SetNativeSize() { if (sprite != null && rectTransform != null) rectTransform.sizeDelta = sprite.rect.size; }
    }

    // A drag moves the content by the pointer's way since the drag began, along the enabled axes (canvas
    // units are screen pixels; no elasticity or inertia).
    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler
    {
        public bool horizontal = true, vertical = true, inertia = true;
        public RectTransform content;
        Vector2 pointerStart, contentStart;

        public void OnBeginDrag(PointerEventData eventData) { pointerStart = eventData.position; contentStart = content.anchoredPosition; }
        public void OnDrag(PointerEventData eventData)
        {
            Vector2 p = contentStart + eventData.position - pointerStart;
            content.anchoredPosition = new Vector2(horizontal ? p.x : content.anchoredPosition.x, vertical ? p.y : content.anchoredPosition.y);
        }
    }

    [RequireComponent(typeof(Canvas))]
    public class CanvasScaler : UIBehaviour
    {
        public Vector2 referenceResolution = new Vector2(800, 600);
        public float matchWidthOrHeight;
    }

    public static class LayoutUtility
    {
        // A text's laid-out width, else the rectangle's own width.
        public static float GetPreferredWidth(RectTransform rect)
        {
            Text t = rect.GetComponent<Text>();
            return t != null ? t.preferredWidth : rect.rect.width;
        }
    }
}
