// Stand-in for the Unity engine's UnityEngine.UI.InputField (not the engine's code): keeps the typed string.
namespace UnityEngine.UI
{
    public class InputField : Selectable
    {
        public string text = "";
    }
}
