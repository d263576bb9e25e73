// Stand-in for the Unity engine's UnityEngine.RectOffset (not the engine's code): the padding values src/ reads.
namespace UnityEngine
{
    public class RectOffset
    {
        public int top;
        public int bottom;
    }
}
