// Stand-in for the Unity engine's UnityEngine.UI.Button (not the engine's code): a click runs onClick while the button is enabled and active.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Button : Selectable, IPointerClickHandler
    {
        public UnityEvent onClick = new UnityEvent();

        public void OnPointerClick(PointerEventData eventData)
        {
            if (!enabled || !gameObject.activeInHierarchy)
                return;
            onClick.Invoke();
        }
    }
}
