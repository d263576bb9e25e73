/*
 * Sets the shop's TouchInZone flag to true while the pointer is over this object and back to false
 * when it leaves.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ShopPanel_MouseInZoneConfirm : MonoBehaviour,IPointerEnterHandler, IPointerExitHandler
{
    public ShopPanel Shop;

    public void OnPointerEnter(PointerEventData eventData)
    {
        Shop.TouchInZone = true;
    }
    public void OnPointerExit(PointerEventData eventData)
    {
        Shop.TouchInZone = false;
    }
}
