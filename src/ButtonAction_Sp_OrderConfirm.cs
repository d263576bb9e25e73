/*
 * Hands a finished item to a guest by dragging. Start decides whether set-meal delivery is
 * enabled, based on an upgrade level minus LvUpDelay. OnDrag keeps OrderTarget pointing at the
 * guest under the pointer, but only when that guest's target ID starts with AreaID. OnEndDrag asks
 * that guest to compare the order and, on a true result, may also deliver the rest of the set meal
 * from global inventories. It then updates the premise event and reports the delivery. OrderTarget
 * is cleared at the end of every drag.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 订单确认
/// </summary>
public class ButtonAction_Sp_OrderConfirm : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    [Tooltip("对应的货架")]
    public ShelvesManager CurrectShelve;

    [Tooltip("调用按钮事件")]
    public EventUnit_Transport_Out ButtonEvent;//交互事件

    [Tooltip("单位ID")]
    public string AreaID;

    [Tooltip("比对的对象")]
    public GuestAction OrderTarget;

    public string ItemName;

    [Header("升级项关联部分————————————————")]
    [Tooltip("对应的升级项的ID")]
    public string CurrectLvUpInfoID;
    [Tooltip("对应的升级项")]
    [HideInInspector] public LvUpInfo CurrectLvUpInfo;
    [Tooltip("升级延迟，等级结算时减去这个值")]
    public int LvUpDelay;

    [Tooltip("套餐给餐是否激活")]
    public bool GroupOrder_Active;

    public PremiseEventInfo ActiveEvent;

    // Start is called before the first frame update
    public void Start()
    {
        //先判断对应的升级项存不存在
        GroupOrder_Active = false;

        if (QuestData_Calculator.Instance != null)
        {
            CurrectLvUpInfo = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo("金哥的套餐");

            if (CurrectLvUpInfo != null)
            {
                // The effective level is the current level minus LvUpDelay, clamped at 0. For
                // example, NowLv 2 with LvUpDelay 1 gives 1, which enables set-meal delivery,
                // while NowLv 1 gives 0 and leaves it off.
                int TrueLv = CurrectLvUpInfo.NowLv - LvUpDelay;
                if(TrueLv < 0)
                {
                    TrueLv = 0;
                }
                if (TrueLv > 0)
                {
                    GroupOrder_Active = true;
                }
            }
        }

        // This runs at start, before any drag can end, so the premise event used in OnEndDrag is
        // already loaded.
        ActiveEvent.Cmd_LoadEvent();
    }

    //拖拽开始
    public void OnBeginDrag(PointerEventData eventData)
    {
        
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (ButtonEvent != null && ButtonEvent.enabled && ButtonEvent.AbleUse && ButtonEvent.Active)
        {
            // The object under the pointer must have both ButtonTarget and GuestAction to count as
            // a target. In every other case OrderTarget is reset to null, so only the latest hover
            // decides the target.
            if (eventData.pointerCurrentRaycast.gameObject != null)
            {
                if (eventData.pointerCurrentRaycast.gameObject.GetComponent<ButtonTarget>() != null)
                {
                    if (eventData.pointerCurrentRaycast.gameObject.GetComponent<GuestAction>() != null)
                    {
                        ButtonTarget ThisTarget = eventData.pointerCurrentRaycast.gameObject.GetComponent<ButtonTarget>();
                        GuestAction MyTarget = eventData.pointerCurrentRaycast.gameObject.GetComponent<GuestAction>();

                        // The prefix match ties a guest to this area. For example, AreaID "A"
                        // accepts TargetID "A_01" and rejects "B_01".
                        if (ThisTarget.GetComponent<ButtonTarget>().TargetID.StartsWith(AreaID))
                        {
                            OrderTarget = MyTarget;
                        }
                        else
                        {
                            OrderTarget = null;
                        }
                    }
                    else
                    {
                        OrderTarget = null;
                    }
                }
                else
                {
                    OrderTarget = null;
                }
            }
            else
            {
                OrderTarget = null;
            }
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        //判断比对是否成功
        if(OrderTarget != null)
        {
            // The item is only offered when the guest's top line is active and the guest is in
            // phase 1. Otherwise the drop does nothing.
            if (OrderTarget.TopLineActive && OrderTarget.GuestPhase == 1)
            {
                bool CompareError = false;

                if (CompareError == false)
                {
                    // CompareError holds whatever Cmd_CompareOrder returns. Every branch below
                    // treats true as an accepted order, and an accepted item whose name contains
                    // "_货架" is destroyed.
                    CompareError = OrderTarget.Cmd_CompareOrder(gameObject);

                    if(CompareError && gameObject.name.Contains("_货架"))
                    {
                        Destroy(gameObject);
                    }

                }

                if(CompareError)
                {
                    if (GroupOrder_Active)
                    {
                        Cmd_SandOtherOrderToGuest(OrderTarget);
                    }
                    // An empty PremiseEventID means no premise event is set, so the status write
                    // is skipped.
                    if(ActiveEvent.PremiseEventID != "")
                    {
                        ActiveEvent.PremiseEvent.Active = ActiveEvent.PremiseEventStatus;
                    }
                    if (SeaGod_OrderQuest.Instance != null)
                    {
                        // This reads EventUnit_Inventory from the dragged object, so that
                        // component is expected on it whenever SeaGod_OrderQuest exists.
                        SeaGod_OrderQuest.Instance.Cmd_OrderGiveInfo(gameObject.GetComponent<EventUnit_Inventory>().InventoryID);

                    }

                }

            }
        }

        OrderTarget = null;
    }

    /// <summary>
    /// Fills the guest's other unfilled order entries from available inventories. An entry counts
    /// as unfilled when Get is false, and the method returns early if there are none.
    /// </summary>
    public void Cmd_SandOtherOrderToGuest(GuestAction Target)
    {
        List<OrderInfo> InfoList = new List<OrderInfo>();

        foreach (OrderInfo i in Target.GuestOrder.Info)
        {
            if(i.Get == false)
            {
                InfoList.Add(i);
            }
        }

        if(InfoList.Count <= 0)
        {
            return;
        }

        // The entries are walked from last to first. For each one, the inventories are scanned
        // until the first usable one is found whose ID contains the entry's OrderType and either
        // "_操作台" or "_货架", and which the guest accepts. The break then stops the scan, so at most
        // one inventory serves each entry.
        for(int i = InfoList.Count - 1;i >= 0;i--)
        {
            foreach(EventUnit_Inventory j in GlobalInventory.Instance.InventoryList)
            {
                if(j.UnableUse == false)
                {
                    if (j.InventoryID.Contains(InfoList[i].OrderType))
                    {
                        if(j.InventoryID.Contains("_操作台") || j.InventoryID.Contains("_货架"))
                        {
                            if(Target.Cmd_CompareOrderInventory(j))
                            {
                                if(j.InventoryID.Contains("_货架"))
                                {
                                    Transform Grid = j.gameObject.transform.parent;
                                    // DestroyImmediate removes the shelf object right away, so the
                                    // layout rebuild on the next line already sees the grid
                                    // without it. A deferred Destroy would only remove it at the
                                    // end of the frame.
                                    DestroyImmediate(j.gameObject);
                                    LayoutRebuilder.ForceRebuildLayoutImmediate((RectTransform)Grid);

                                }
                                break;
                            }
                        }
                    }
                }

            }
        }



    }

}
