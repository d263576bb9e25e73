// Stand-in for the Unity engine's UnityEngine.EventSystems.ExecuteEvents (not the engine's code): sends an event to the handlers on one object.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

        public static EventFunction<IPointerClickHandler> pointerClickHandler
        {
            get { return (handler, eventData) => handler.OnPointerClick((PointerEventData)eventData); }
        }

        // Every component of the object that implements T gets the event, except disabled behaviours;
        // an inactive object gets nothing. Returns whether any handler ran.
        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            if (target == null || !target.activeInHierarchy)
                return false;
            List<T> handlers = new List<T>();
            foreach (Component component in target.GetComponents<Component>())
            {
                if (!(component is T))
                    continue;
                Behaviour behaviour = component as Behaviour;
                if (behaviour != null && !behaviour.enabled)
                    continue;
                handlers.Add((T)(object)component);
            }
            foreach (T handler in handlers)
                functor(handler, eventData);
            return handlers.Count > 0;
        }
    }
}
