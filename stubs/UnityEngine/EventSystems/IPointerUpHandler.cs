// Stand-in for the Unity engine's UnityEngine.EventSystems.IPointerUpHandler (not the engine's code): the receiver interface.
namespace UnityEngine.EventSystems
{
    public interface IPointerUpHandler : IEventSystemHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }
}
