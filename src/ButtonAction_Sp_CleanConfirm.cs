/*
 * Lets the player drag an item onto a drop area and throw it away. Update finds that area by name
 * the first time it runs and caches its screen bounds. OnDrag sets ThrowActive only while the
 * button event allows use and the pointer is inside those bounds. OnEndDrag then acts on the last
 * ThrowActive value: it either empties a workbench slot or destroys a shelf item. It always clears
 * the flag and hides the area afterwards.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// 垃圾确认
/// </summary>
public class ButtonAction_Sp_CleanConfirm : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    [Tooltip("调用按钮交互事件")]
    public EventUnit_Transport_Out ButtonEvent;//交互事件

    [Tooltip("调用对应的仓库")]
    public EventUnit_Inventory CurrectInventory;

    [Tooltip("章鱼哥所在位置区域")]
    public GameObject ThrowUnit;

    [Tooltip("喂食区域美术元件")]
    public Image ThrowUnitArea;

    [Tooltip("鼠标X轴范围")]
    public Vector2 XRange;

    [Tooltip("鼠标Y轴范围")]
    public Vector2 YRange;

    [Tooltip("汉堡制作台上的ID，-1则是货架上的汉堡")]
    public int PosID;
    [Tooltip("单位ID")]
    public string AreaID;

    [Tooltip("准备丢弃")]
    public bool ThrowActive;

    public PremiseEventInfo ActiveEvent;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // The drop area is looked up only while ThrowUnit is unset, so the Find and the bounds
        // calculation run once and the result is cached in the serialized fields.
        if(ThrowUnit == null)
        {
            ThrowUnit = GameObject.Find("章鱼哥喂食区域");
            ThrowUnitArea = ThrowUnit.GetComponent<Image>();
            // The bounds take the transform position as the area's centre and sizeDelta as its
            // on-screen size. For example, x = 500 with width 200 gives XRange (400, 600), and the
            // Y range works the same way.
            XRange = new Vector2(ThrowUnitArea.transform.position.x - ThrowUnitArea.transform.GetComponent<RectTransform>().sizeDelta.x / 2, ThrowUnitArea.transform.position.x + ThrowUnitArea.transform.GetComponent<RectTransform>().sizeDelta.x / 2);
            YRange = new Vector2(ThrowUnitArea.transform.position.y - ThrowUnitArea.transform.GetComponent<RectTransform>().sizeDelta.y / 2, ThrowUnitArea.transform.position.y + ThrowUnitArea.transform.GetComponent<RectTransform>().sizeDelta.y / 2);
        }
    }

    //拖拽开始
    public void OnBeginDrag(PointerEventData eventData)
    {
        if(ThrowUnit != null)
        {
            ThrowUnitArea.enabled = true;
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (ButtonEvent != null && ButtonEvent.enabled && ButtonEvent.AbleUse && ButtonEvent.Active)
        {
            // The bounds test uses strict comparisons, so a pointer exactly on an edge does not
            // count as inside. When the button event is not usable, ThrowActive keeps whatever
            // value it had before.
            if (eventData.position.x > XRange.x && eventData.position.x < XRange.y && eventData.position.y > YRange.x && eventData.position.y < YRange.y)
            {
                ThrowActive = true;
            }
            else
            {
                ThrowActive = false;
            }
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        //先丢
        if (ThrowActive)
        {
            // A PosID other than -1 marks a workbench slot. Its inventory counts are zeroed, its
            // package status entry is reset, that entry is confirmed, and listeners are told
            // through ChangeEvent. A shelf item is simply destroyed.
            if (PosID != -1)
            {
                foreach (Data_Trans i in CurrectInventory.ItemList)
                {
                    i.Count = 0;
                }

                SeaGod_PackageConfirm PackageManager = transform.parent.GetComponentInChildren<SeaGod_PackageConfirm>();


                PackageManager.InventoryStatusList[PosID].Added = false;
                PackageManager.InventoryStatusList[PosID].UsingInventory = null;
                PackageManager.InventoryStatusList[PosID].NowPackageType = 0;

                PackageManager.Cmd_InventoryStatusConfirm(PackageManager.InventoryStatusList[PosID]);

                EventCenter.Instance.ChangeEvent.Invoke();
            }
            else
            {
                Destroy(gameObject);
            }
        }

        // The flag is cleared on every drag end, whether or not anything was thrown, so the next
        // drag starts from false.
        ThrowActive = false;

        if (ThrowUnit != null)
        {
            ThrowUnitArea.enabled = false;
        }
        
    }

}
