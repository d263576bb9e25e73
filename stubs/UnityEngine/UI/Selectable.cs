// Stand-in for the Unity engine's UnityEngine.UI.Selectable (not the engine's code): the common base of the UI controls.
namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour
    {
    }
}
