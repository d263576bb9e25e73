// Stand-in for the Unity engine's UnityEngine.EventSystems.EventSystem (not the engine's code): the first enabled one is current.
namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; set; }

        void OnEnable()
        {
            if (current == null)
                current = this;
        }

        void OnDisable()
        {
            if (current == this)
                current = null;
        }
    }
}
