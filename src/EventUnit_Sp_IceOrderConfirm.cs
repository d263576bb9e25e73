/*
 * Lets the player drag an assembled ice cream onto a guest or a bin. While dragging, the object's
 * canvas is raised above others, the other ice creams are shaded, and its own art stops catching
 * raycasts. OnDrag records which guest or bin is under the pointer, and OnEndDrag acts on that
 * record and then clears it. A matched guest order or a bin drop clears the ice cream through
 * EventUnit_IcecreamInventory.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

// 冰淇淋订单确认
public class EventUnit_Sp_IceOrderConfirm : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    [Tooltip("调用按钮事件")]
    public EventUnit_Transport_Out ButtonEvent;
    [Tooltip("单位ID")]
    public string AreaID;
    [Tooltip("比对的对象")]
    public IceGuestAction OrderTarget;
    [Tooltip("垃圾桶")]
    public GameObject RubbishBin;
    [Tooltip("物品画布")]
    public Canvas UnitCanvas;
    [Tooltip("是否触发了选取")]
    public bool TopSorting;

    public PremiseEventInfo ActiveEvent;
    public void Start()
    {
        ActiveEvent.Cmd_LoadEvent();
    }


    private void Update()
    {
        // Whenever the left button is up while TopSorting is still set, the sorting and shading
        // are restored here, apart from OnEndDrag.
        if (!Input.GetMouseButton(0) && TopSorting)
        {
            UnitCanvas.sortingOrder = 0;
            UnitCanvas.overrideSorting = false;
            TopSorting = false;
            EventUnit_IcecreamInventory_SetAlpha.Instance.Cmd_SetIcecreamColor(null);
        }

    }

    public void OnBeginDrag(PointerEventData eventData)
    {

        // 隐藏其他物体的光线范围
        if (GetComponent<EventUnit_IcecreamInventory>() != null)
        {
            GetComponent<EventUnit_IcecreamInventory>().Cmd_SwitchArtRaycase(0);
        }


        EventUnit_IcecreamInventory_SetAlpha.Instance.Cmd_SetIcecreamColor(GetComponent<EventUnit_IcecreamInventory>());
        // Sorting order 2 with override keeps the dragged canvas above canvases at the default
        // order.
        UnitCanvas.overrideSorting = true;
        UnitCanvas.sortingOrder = 2;
        TopSorting = true;
    }
    public void OnDrag(PointerEventData eventData)
    {
        // 输出管理器
        if (ButtonEvent != null && ButtonEvent.enabled && ButtonEvent.AbleUse && ButtonEvent.Active)
        {
            if (eventData.pointerCurrentRaycast.gameObject != null)
            {
                if (eventData.pointerCurrentRaycast.gameObject.GetComponent<ButtonTarget>() != null)
                {
                    if (eventData.pointerCurrentRaycast.gameObject.GetComponent<IceGuestAction>() != null)
                    {
                        ButtonTarget Target = eventData.pointerCurrentRaycast.gameObject.GetComponent<ButtonTarget>();
                        IceGuestAction action = eventData.pointerCurrentRaycast.gameObject.GetComponent<IceGuestAction>();
                        // A guest counts only if its ButtonTarget ID starts with AreaID. Any other
                        // hit, or no hit, clears OrderTarget.
                        if (Target.GetComponent<ButtonTarget>().TargetID.StartsWith(AreaID))
                        {
                            OrderTarget = action;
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


            if (eventData.pointerCurrentRaycast.gameObject != null)
            {
                if (eventData.pointerCurrentRaycast.gameObject.GetComponent<ButtonTarget>() != null)
                {
                    if (eventData.pointerCurrentRaycast.gameObject.GetComponent<ButtonTarget>().TargetID.StartsWith("垃圾桶"))
                    {
                        // RubbishBin holds this object as a marker that the pointer is over a
                        // target whose ID starts with "垃圾桶".
                        RubbishBin = this.gameObject;
                    }
                    else
                    {
                        RubbishBin = null;
                    }
                }
                else
                {
                    RubbishBin = null;
                }
            }
            else
            {
                RubbishBin = null;
            }



        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        UnitCanvas.sortingOrder = 0;
        UnitCanvas.overrideSorting = false;
        TopSorting = false;



        // 恢复其他物体的光线范围
        if (GetComponent<EventUnit_IcecreamInventory>() != null)
        {
            GetComponent<EventUnit_IcecreamInventory>().Cmd_SwitchArtRaycase(1);
        }


        // 检测输出位置
        if (OrderTarget != null)
        {
            // Delivery needs TopLineActive and GuestPhase 1 on the guest. Otherwise nothing
            // happens and no animation plays.
            if (OrderTarget.TopLineActive && OrderTarget.GuestPhase == 1)
            {
                if (OrderTarget.Cmd_CompareOrder(this.gameObject))
                {
                    // An empty PremiseEventID skips the event. Otherwise the event's Active is set
                    // to PremiseEventStatus.
                    if (ActiveEvent.PremiseEventID != "")
                    {
                        ActiveEvent.PremiseEvent.Active = ActiveEvent.PremiseEventStatus;
                    }
                    if (GetComponent<EventUnit_IcecreamInventory>() != null)
                    {
                        GetComponent<EventUnit_IcecreamInventory>().Cmd_CleanIcecreamInfo();
                    }
                }
                else
                {
                    if (GetComponent<EventUnit_IcecreamInventory>() != null)
                    {
                        // A rejected order plays the '晃动' animation but keeps the ice cream's
                        // contents.
                        GetComponent<EventUnit_IcecreamInventory>().IcecreamAnimator.Play("组装台冰淇淋_晃动");
                    }
                }

            }
        }
        //垃圾桶
        if (RubbishBin != null)
        {

            if (GetComponent<EventUnit_IcecreamInventory>() != null)
            {
                GetComponent<EventUnit_IcecreamInventory>().Cmd_CleanIcecreamInfo();
            }
        }



        // Shading and both targets are cleared last, so the next drag starts with neither.
        EventUnit_IcecreamInventory_SetAlpha.Instance.Cmd_SetIcecreamColor(null);
        OrderTarget = null;
        RubbishBin = null;
    }
}
