// Stand-in for the Unity engine's UnityEngine.UI.Text (not the engine's code): keeps the string; nothing is drawn.
namespace UnityEngine.UI
{
    public class Text : Graphic
    {
        public string text = "";
    }
}
