// Stand-in for the Unity engine's UnityEngine.EventSystems.IPointerDownHandler (not the engine's code): the receiver interface.
namespace UnityEngine.EventSystems
{
    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }
}
