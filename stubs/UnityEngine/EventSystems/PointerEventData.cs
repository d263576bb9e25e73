// Stand-in for the Unity engine's UnityEngine.EventSystems.PointerEventData (not the engine's code): the pointer fields src/ reads and writes.
namespace UnityEngine.EventSystems
{
    public class PointerEventData : BaseEventData
    {
        public Vector2 position { get; set; }
        public Vector2 pressPosition { get; set; }
        public RaycastResult pointerCurrentRaycast { get; set; }

        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }
}
