// Stand-in for the Unity engine's UnityEngine.EventSystems.IEndDragHandler (not the engine's code): the receiver interface.
namespace UnityEngine.EventSystems
{
    public interface IEndDragHandler : IEventSystemHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }
}
