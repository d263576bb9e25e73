// Stand-in for the Unity engine's UnityEngine.UI.Graphic (not the engine's code): holds the colour and raycast flag; nothing is drawn.
namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
    }
}
