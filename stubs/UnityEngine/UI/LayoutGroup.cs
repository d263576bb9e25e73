// Stand-in for the Unity engine's UnityEngine.UI.LayoutGroup (not the engine's code): keeps the padding; children are not arranged.
namespace UnityEngine.UI
{
    public class LayoutGroup : MonoBehaviour
    {
        public RectOffset padding = new RectOffset();
    }
}
