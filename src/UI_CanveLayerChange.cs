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
                // Sorting layers are set by ID: the second layer's ID while active, 0 otherwise.
                CurrectCanvas.sortingLayerID = SortingLayer.layers[1].id;
            }
            else
            {        
                CurrectCanvas.overrideSorting = false;
                CurrectCanvas.sortingLayerID = 0;
            }
        }
    }
}
