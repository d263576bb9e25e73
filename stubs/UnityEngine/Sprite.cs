// Stand-in for the Unity engine's Sprite (not the engine's code): an asset object with a name only.
namespace UnityEngine
{
    public class Sprite : Object { }
}
