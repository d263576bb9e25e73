// Stand-in for the Unity engine's UnityEngine.EventSystems.IBeginDragHandler (not the engine's code): the receiver interface.
namespace UnityEngine.EventSystems
{
    public interface IBeginDragHandler : IEventSystemHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }
}
