// Stand-in for the Unity engine's UnityEngine.UI.GridLayoutGroup (not the engine's code): keeps the cell size and spacing.
namespace UnityEngine.UI
{
    public class GridLayoutGroup : LayoutGroup
    {
        public Vector2 cellSize = new Vector2(100, 100);
        public Vector2 spacing;
    }
}
