using UnityEngine;

/// <summary>
/// Holds two inventory references; Start and Update are empty.
/// </summary>
public class EventUnit_ValueCompare : MonoBehaviour
{
    public EventUnit_Inventory CurrectInventory;
    public EventUnit_Inventory CompareInventory;
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

}
