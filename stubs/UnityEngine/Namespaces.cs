// Stand-in for namespaces of the Unity engine that the game's scripts import but take nothing from (not the engine's
// code): UnityEngine.UIElements, UnityEngine.Rendering, UnityEngine.Windows and UnityEngine.Audio only have to exist.
namespace UnityEngine.UIElements
{
    public static class UIElementsNamespaceMarker { }
}

namespace UnityEngine.Rendering
{
    public static class RenderingNamespaceMarker { }
}

namespace UnityEngine.Windows
{
    public static class WindowsNamespaceMarker { }
}

namespace UnityEngine.Audio
{
    public static class AudioNamespaceMarker { }
}
