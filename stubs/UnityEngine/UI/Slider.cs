// Stand-in for the Unity engine's UnityEngine.UI.Slider (not the engine's code): src/ only names the type.
namespace UnityEngine.UI
{
    public class Slider : Selectable
    {
    }
}
