// Stand-in for the Unity engine's UnityEngine.EventSystems.IEventSystemHandler (not the engine's code): marks event receivers.
namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler
    {
    }
}
