// Stand-in for the Unity engine's UnityEngine.EventSystems.IDragHandler (not the engine's code): the receiver interface.
namespace UnityEngine.EventSystems
{
    public interface IDragHandler : IEventSystemHandler
    {
        void OnDrag(PointerEventData eventData);
    }
}
