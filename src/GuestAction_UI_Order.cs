/***********************************
 * 组件功能：订单功能组件
***********************************/

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds one icon per order entry at Start. The order bubble shows only while the guest is eating
/// in the top line. When the guest heads back to the line with the order neither complete nor
/// hidden, it plays the unfinished animation once and hides the bubble 0.5 seconds later. Any other
/// phase hides it at once.
/// </summary>
public class GuestAction_UI_Order : MonoBehaviour
{
    [Tooltip("顾客信息")]
    public GuestAction guestAction;
    [Tooltip("图标预制体")]
    public GameObject Icon_Prefab;
    [Tooltip("图标存储网格")]
    public GameObject Icon_Grid;
    [Tooltip("图标集合元件")]
    public GameObject OrderUnit;
    [Tooltip("订单动画表现")]
    public Animator OrderAni;
    /// <summary>
    /// This latch makes the unfinished animation play only once per component.
    /// </summary>
    public bool UnComplete;
    /// <summary>
    /// Seconds left before the bubble closes after a failed order. It is never reset, so the
    /// countdown runs only once.
    /// </summary>
    float CloseDelay;
    [Tooltip("被飞天魔鬼选中")] public bool FlyingDutchman_Select;
    // Start is called before the first frame update
    void Start()
    {
        // The bubble starts hidden, and Update decides when to show it.
        OrderUnit.SetActive(false);
        Cmd_ShowOrderInfo();
        CloseDelay = 0.5f;
    }

    // Update is called once per frame
    void Update()
    {
        if (guestAction.TopLineActive && guestAction.GuestPhase == (int)GuestState.Eating)
        {
            OrderUnit.SetActive(true);
        }
        else if(guestAction.GuestPhase == (int)GuestState.BackToLine)
        {
            // A completed or hidden order closes the bubble at once, with no failure animation.
            if (guestAction.OrderComplete || guestAction.HideOrder)
            {
                OrderUnit.SetActive(false);
            }
            else
            {
                if(UnComplete == false)
                {
                    UnComplete = true;
                    OrderAni.Play("订单_未完成");
                }
                if(UnComplete && CloseDelay > 0)
                {
                    // Scaled time is used, so this delay pauses when Time.timeScale is 0.
                    CloseDelay -= Time.deltaTime;
                    if (CloseDelay <= 0)
                    {
                        OrderUnit.SetActive(false);
                    }
                }
            }
        }
        else
        {
            OrderUnit.SetActive(false);
        }
    }

    public void Cmd_ShowOrderInfo()
    {
        // The loop walks backwards and only removes children that carry GuestAction_UI_OrderIcon,
        // so any other layout children stay. Destroy takes effect at the end of the frame.
        for (var i = Icon_Grid.transform.childCount - 1; i >= 0; i--)
        {
            if (Icon_Grid.transform.GetChild(i).GetComponent<GuestAction_UI_OrderIcon>() != null)
            {
                Destroy(Icon_Grid.transform.GetChild(i).gameObject);
            }
        }
        foreach (var item in guestAction.GuestOrder.Info)
        {
            // Each icon reads info in its own Start to decide which image to show.
            var OrderItem = Instantiate(Icon_Prefab, Icon_Grid.transform).GetComponent<GuestAction_UI_OrderIcon>();
            OrderItem.OrderUnit = this;
            OrderItem.info = item;
        }

        // The parent must be a RectTransform. Rebuilding it now updates the layout sizes in this
        // same frame.
        LayoutRebuilder.ForceRebuildLayoutImmediate((RectTransform)transform.parent);
    }
}
