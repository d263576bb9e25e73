// Stand-in for the Unity engine's UnityEngine.EventSystems.RaycastResult (not the engine's code): the object a raycast hit.
namespace UnityEngine.EventSystems
{
    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
    }
}
