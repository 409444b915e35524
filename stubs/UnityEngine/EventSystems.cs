// Stands in for UnityEngine.EventSystems: the pointer handler interfaces the scripts implement,
// PointerEventData, and EventSystem.current (the driver delivers the pointer events itself).
namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler
    {
    }

    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler : IEventSystemHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IDragHandler : IEventSystemHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public class EventSystem : MonoBehaviour
    {
        /// <summary>
        /// Nothing sets this when an EventSystem is enabled, unlike Unity, where an enabled
        /// EventSystem becomes current.
        /// </summary>
        public static EventSystem current { get; set; }
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem)
        {
        }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }
    }
}
