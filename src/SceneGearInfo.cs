/*
 * Serializable per-gear record that the Flying Dutchman manager binds lazily, lights, empties and
 * re-triggers through CurrectEvent.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class SceneGearInfo
{
    public string GearID;
    public Animator GearAni;
    public GameObject GearGrid;
    public Image GreenLightImage;
    public EventUnit_Inventory[] ContantInventory;
    public ShelvesManager[] ContantShelves;
    [Tooltip("对应的清空事件")]
    public PremiseEventInfo CurrectEvent;
}
