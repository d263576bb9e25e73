// Stand-in for the Unity engine's UnityEngine.UI.ScrollRect (not the engine's code): keeps the scroll position.
namespace UnityEngine.UI
{
    public class ScrollRect : MonoBehaviour
    {
        public Vector2 normalizedPosition;
    }
}
