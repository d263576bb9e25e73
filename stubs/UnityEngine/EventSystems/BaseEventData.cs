// Stand-in for the Unity engine's UnityEngine.EventSystems.BaseEventData (not the engine's code): the base of event payloads.
namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }
}
