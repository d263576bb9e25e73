// Stand-in for the Unity engine's UnityEngine.EventSystems.IPointerExitHandler (not the engine's code): the receiver interface.
namespace UnityEngine.EventSystems
{
    public interface IPointerExitHandler : IEventSystemHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }
}
