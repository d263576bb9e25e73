// Stand-in for the Unity engine's UnityEngine.EventSystems.IPointerClickHandler (not the engine's code): the receiver interface.
namespace UnityEngine.EventSystems
{
    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }
}
