// Stand-in for the Unity engine's UnityEngine.EventSystems.EventSystem (not the engine's code): src/ only reads current,
// and nothing here makes an EventSystem, so it is null.
namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; }
    }
}
