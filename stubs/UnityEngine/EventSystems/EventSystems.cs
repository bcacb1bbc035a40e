// Stand-in for UnityEngine.EventSystems (outside code, not rebuilt): the pointer/drag handler
// interfaces, event data, EventSystem, ExecuteEvents and UIBehaviour. Pointer events are sent by callers (tests).
using System.Linq;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }

        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public Vector2 pressPosition { get; set; }
        public float clickTime { get; set; }
    }

    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake() { }
        protected virtual void OnDestroy() { }
        public virtual bool IsActive() => isActiveAndEnabled;
        public bool IsDestroyed() => destroyed;
    }

    // Delivers an event to every handler of it on the target object, as Unity's event system does with a tap.
    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

        public static EventFunction<IPointerClickHandler> pointerClickHandler { get; } = (handler, data) => handler.OnPointerClick((PointerEventData)data);

        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            var handlers = target.components.Where(c => c is T && !c.destroyed && (!(c is Behaviour b) || b.isActiveAndEnabled)).ToArray();
            foreach (var handler in handlers) functor((T)(object)handler, eventData);
            return handlers.Length > 0;
        }
    }

    public class EventSystem : UIBehaviour
    {
        static EventSystem currentValue;

        // The scenes that held one are not written: a blank "EventSystem" is made when none is set.
        public static EventSystem current
        {
            get => currentValue != null ? currentValue : currentValue = Blank.Object("EventSystem", false).AddComponent<EventSystem>();
            set => currentValue = value;
        }
        public int pixelDragThreshold { get; set; } = 10;
    }
}
