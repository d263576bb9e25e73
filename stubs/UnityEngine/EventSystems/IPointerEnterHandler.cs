// Stand-in for the Unity engine's UnityEngine.EventSystems.IPointerEnterHandler (not the engine's code): the receiver interface.
namespace UnityEngine.EventSystems
{
    public interface IPointerEnterHandler : IEventSystemHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }
}
