// Stand-in for the Unity engine's UnityEngine.UI.LayoutRebuilder (not the engine's code): there is no layout pass, so a rebuild does nothing.
namespace UnityEngine.UI
{
    public static class LayoutRebuilder
    {
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot) { }
    }
}
