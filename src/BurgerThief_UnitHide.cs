using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the extra art only when not held by the thief's storage point, and turns off touch while
/// the item is locked.
/// </summary>
public class BurgerThief_UnitHide : MonoBehaviour
{
    public GameObject HideUnit;
    public EventUnit_Inventory inventory;
    public Image TouchZone;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
        if (this.transform.parent.gameObject.name == "痞老板_物品存储点")
        {
            HideUnit.SetActive(false);
        }
        else
        {
            HideUnit.SetActive(true);
        }
        if (inventory.UnableUse)
        {
            TouchZone.enabled = false;
        }
        else
        {
            TouchZone.enabled = true;
        }
    }
}
