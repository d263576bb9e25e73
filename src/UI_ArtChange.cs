/*
 * Shows CurrectUnit while Inventory holds any item with a Count above zero, and hides it
 * otherwise. A ChangeEvent from EventCenter only raises ActiveConfirm. LateUpdate turns that into
 * ActiveConfirm_Ready, and the next frame's Update runs the check. Several events in one frame
 * therefore lead to a single refresh.
 */
using UnityEngine;

public class UI_ArtChange : MonoBehaviour
{
    [Tooltip("获取对应的仓库")]
    public EventUnit_Inventory Inventory;
    [Tooltip("触发造型刷新")]
    bool ActiveConfirm;
    bool ActiveConfirm_Ready;
    [Tooltip("对应的元件")]
    public GameObject CurrectUnit;
    // Start is called before the first frame update
    void Start()
    {
        // The listener only sets a flag; the actual inventory scan waits for the LateUpdate and
        // Update handoff below.
        EventCenter.Instance.ChangeEvent.AddListener(Cmd_ArtStatusConfirm_Active);

        Cmd_ArtStatusConfirm();
        // The direct call above has just checked the inventory, so any flag raised before this
        // point is dropped instead of causing a second refresh.
        ActiveConfirm = false;
    }
    private void LateUpdate()
    {
        if(ActiveConfirm == true)
        {
            ActiveConfirm_Ready = true;
            ActiveConfirm = false;
        }
    }
    // Update is called once per frame
    void Update()
    {
        if(ActiveConfirm_Ready == true)
        {
            Cmd_ArtStatusConfirm();
            ActiveConfirm_Ready = false;
        }
    }

    public void Cmd_ArtStatusConfirm_Active()
    {
        ActiveConfirm = true;
    }
    public void Cmd_ArtStatusConfirm()
    {
        bool Active = false;
        // Stops at the first item with a positive Count. An empty ItemList leaves Active false, so
        // the unit is hidden.
        foreach (var item in Inventory.ItemList)
        {
            if(item.Count > 0)
            {
                Active = true;
                break;
            }
        }
        if(Active == true)
        {
            CurrectUnit.SetActive(true);
        }
        else
        {
            CurrectUnit.SetActive(false);
        }
    }
}
