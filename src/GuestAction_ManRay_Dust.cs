/*
 * Keeps CurrectInventory unusable for as long as this object exists, re-blocking it every frame
 * and freeing it in OnDestroy, with each change announced through EventCenter.ChangeEvent; a null
 * inventory makes it do nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class GuestAction_ManRay_Dust : MonoBehaviour
{
    public EventUnit_Inventory CurrectInventory;

    void Start()
    {
        if (CurrectInventory != null)
        {
            CurrectInventory.UnableUse = true;
            EventCenter.Instance.ChangeEvent.Invoke();
        }
    }

    void Update()
    {
        if (CurrectInventory != null)
        {
            if (CurrectInventory.UnableUse == false)
            {
                CurrectInventory.UnableUse = true;
                EventCenter.Instance.ChangeEvent.Invoke();
            }
        }
    }

    private void OnDestroy()
    {
        if (CurrectInventory != null)
        {
            CurrectInventory.UnableUse = false;
            EventCenter.Instance.ChangeEvent.Invoke();
        }
    }
}
