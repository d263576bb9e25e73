/*
 * Lets the player drag a flavour topping onto an ice cream. Update keeps CurrectSource pointing at
 * the matching inventory record, sets Able from its stock and copies Able into the button's
 * ButtonType. OnBeginDrag starts a drag only when Able is true. OnDrag tracks which ice-cream
 * store is under the pointer, and OnEndDrag applies FavorID to that store's pull component and
 * deducts one unit. Using stays true from a successful begin until the drag ends, so Able does not
 * change during a drag.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class EventUnit_Icecream_GetFavor : MonoBehaviour,IBeginDragHandler, IDragHandler, IEndDragHandler
{
    [Header("拖动模块相关——————————————————————")]
    [Tooltip("对应的仓库")]
    public EventUnit_Inventory CurrectInventory;
    [Tooltip("对应的按钮")]
    public EventUnit_Transport_Out ButtonLogic;
    [HideInInspector]
    [Tooltip("按钮的初始坐标")]
    public Vector2 HoldingPos;
    [Tooltip("这个拖动元件对应的素材ID")]
    public string SourceID;
    [Tooltip("这个拖动元件对应的素材")]
    [SerializeField]
    Data_Trans CurrectSource;
    [Tooltip("这个按钮能否被拖动")]
    bool Able;
    [Tooltip("这个按钮是否在被拖动")]
    bool Using;

    [Header("冰淇淋出库相关——————————————")]
    [Tooltip("这个小料台的口味ID")]
    public int FavorID;
    [Tooltip("拖动到哪个冰淇淋仓库上")]
    public EventUnit_Icecream_GetSource IceInfo;
    public EventUnit_Icecream_Pull IcecreamFaverInfo;

    [Tooltip("触发的动画状态机")]
    public Animator CurrectAnimator;

    [Header("小料台相关——————————————————————")]
    [Tooltip("对应的网格元件")]
    public UI_IconRangeShow_WebGrid WebGrid;

    
    void Start()
    {
        HoldingPos = gameObject.GetComponent<RectTransform>().anchoredPosition;
        CurrectSource = CurrectInventory.Cmd_SearchCurrectItem(SourceID);
    }

    void Update()
    {
        //判断这个素材是否还存在。

        if (!CurrectInventory.ItemList.Contains(CurrectSource))
        {
            // Whenever the cached record is not in ItemList, it is looked up again by SourceID,
            // and this repeats each frame until a record is in the list.
            CurrectSource = CurrectInventory.Cmd_SearchCurrectItem(SourceID);
        }

        // Able is recomputed only while no drag is running and a record exists. With Count 3 it
        // becomes true; with Count 0 it becomes false.
        if (CurrectSource != null && !Using)
        {
            bool flag = false;
            if (CurrectSource.Count > 0) flag = true;
            if (flag != Able) Able = flag;
        }

        // ButtonType is written every frame: 2 when Able is true and 4 otherwise.
        if (Able)
        {
            ButtonLogic.ButtonType = 2;
        }
        else
        {
            ButtonLogic.ButtonType = 4;
        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        // Without Able, the drag is ignored: Using stays false, so OnDrag does nothing.
        if (Able)
        {
            Using = true;
            if (WebGrid != null)
            {
                WebGrid.Cmd_HideSelection();
            }
            // The spoon is shown for this topping with subtype 0.
            UI_Icecream_Spoon.Instance.Cmd_Spoon_Active_Show(SourceID, 0);
            if (CurrectAnimator != null)
            {
                CurrectAnimator.Play("触发");
            }
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (Using)
        {
            // Each drag event re-checks the object under the pointer. The target is kept only
            // while that object has a ButtonTarget whose TargetID is "冰淇淋库"; otherwise both target
            // fields are cleared, so the drop uses whatever was under the pointer last.
            if (eventData.pointerCurrentRaycast.gameObject != null)
            {
                if (eventData.pointerCurrentRaycast.gameObject.GetComponent<ButtonTarget>() != null)
                {
                    if (eventData.pointerCurrentRaycast.gameObject.GetComponent<ButtonTarget>().TargetID == "冰淇淋库")
                    {
                        IceInfo = eventData.pointerCurrentRaycast.gameObject.GetComponent<EventUnit_Icecream_GetSource>();
                        // If that GetSource has no IcecreamFaverInfo, the field becomes null and
                        // the drop does nothing.
                        IcecreamFaverInfo = eventData.pointerCurrentRaycast.gameObject.GetComponent<EventUnit_Icecream_GetSource>().IcecreamFaverInfo;
                        Debug.LogError("找到了冰淇淋库：" + IceInfo.gameObject.name);
                    }
                    else
                    {
                        IceInfo = null;
                        IcecreamFaverInfo = null;
                    }
                }
                else
                {
                    IceInfo = null;
                    IcecreamFaverInfo = null;
                }
            }
            else
            {
                IceInfo = null;
                IcecreamFaverInfo = null;
            }
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        // The grid selection is hidden on every drag end, even for a drag that never started.
        if (WebGrid != null)
        {
            WebGrid.Cmd_HideSelection();
        }

        //将冰淇淋库存放到冰淇淋仓库中
        if (IcecreamFaverInfo != null)
        {
            // A flavour applies only once per ice cream: it must still be unflavoured (0), not in
            // its fill fade, and its art must be visible. Like the click version, one unit of stock
            // is deducted.
            if (IcecreamFaverInfo.NowFavor == 0
                && !IcecreamFaverInfo.ColorChange
                && IcecreamFaverInfo.IcecreamArt.enabled)
            {
                Debug.LogError("触发了口味变化：" + FavorID);
                // Setting NowFavor and ChangeFavor hands the colour blend to
                // EventUnit_Icecream_Pull.Update, which fades from FavorColorList[0] to
                // FavorColorList[FavorID].
                IcecreamFaverInfo.NowFavor = FavorID;
                IcecreamFaverInfo.ChangeFavor = true;
                CurrectSource.Count -= 1;
                IcecreamFaverInfo = null;
                IceInfo = null;
                // Pull components that registered Cmd_PrefectConfirm_Active on ChangeEvent then
                // recheck, two frames later, whether their inventory is full.
                EventCenter.Instance.ChangeEvent.Invoke();
            }
            else
            {
                Debug.LogError("这个冰淇淋口味已经变了：" + IcecreamFaverInfo.gameObject.name);
            }
        }

        // Using is cleared unconditionally, so the next Update can recompute Able.
        Using = false;
    }

}
