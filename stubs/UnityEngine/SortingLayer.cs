// Stand-in for the Unity engine's SortingLayer (not the engine's code): the project's sorting layers, which the engine
// reads from its project settings. Here the settings hold "Default" (ID 0) and one layer above it; as in the engine, an
// ID is a unique number, not the layer's place in the list.
namespace UnityEngine
{
    public struct SortingLayer
    {
        public int id { get; private set; }

        public static SortingLayer[] layers { get; } = { new SortingLayer { id = 0 }, new SortingLayer { id = 2048 } };
    }
}
