using UnityEngine;

public class UI_CanveLayerChange : MonoBehaviour
{
    public EventUnit_Transport_Out OutEvent;
    public Canvas CurrectCanvas;

    void Update()
    {
        // A disabled transport event leaves the canvas sorting as last set.
        if(OutEvent.enabled)
        {
            if (OutEvent.Active)
            {
                CurrectCanvas.overrideSorting = true;
                // Sorting layers are set by ID: 1 while active, 0 otherwise.
                CurrectCanvas.sortingLayerID = 1;
            }
            else
            {        
                CurrectCanvas.overrideSorting = false;
                CurrectCanvas.sortingLayerID = 0;
            }
        }
    }
}
