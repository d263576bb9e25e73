/***********************************
 * 组件功能：订单图标的表现
***********************************/

using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Shows one order entry: its type image, a sea god marker, and a highlight while the bubble is
/// selected. Every 0.1 seconds of unscaled time it checks whether its entry has left the guest's
/// order, then plays the normal or forced exit animation. The object destroys itself once the
/// Animator reaches the end state.
/// </summary>
public class GuestAction_UI_OrderIcon : MonoBehaviour
{
    [Tooltip("引用对应的UI模块")]
    public GuestAction_UI_Order OrderUnit;

    public OrderInfo info;

    public GameObject GetMark;
    public List<Image> Icon;
    public GameObject Select;
    public bool StartDestory;
    public GameObject SeaGodIcon;
    public Animator OrderIconAnimator;
    /// <summary>
    /// Unscaled time keeps the check running even when the game is paused through timeScale.
    /// </summary>
    private float Timer = 0.1f;
    // Start is called before the first frame update
    void Start()
    {
        SeaGodIcon.SetActive(false);
        if (info.SeaGod)
        {
            SeaGodIcon.SetActive(true);
        }
        Select.SetActive(false);
        // Only the image for the matching type is enabled, and an unlisted type enables none. The
        // Icon list needs six entries for this switch.
        switch (info.OrderType)
        {
            case "汉堡":
                Icon[0].enabled = true;
                break;

            case "饮料":
                Icon[1].enabled = true;
                break;

            case "薯条":
                Icon[2].enabled = true;
                break;

            case "随机":
                Icon[3].enabled = true;
                break;

            case "洋葱圈":
                Icon[4].enabled = true;
                break;
            case "沙拉":
                Icon[5].enabled = true;
                break;
        }
    }
    /// <summary>
    /// An icon that had already started to disappear is destroyed immediately when re-enabled,
    /// instead of replaying its exit.
    /// </summary>
    private void OnEnable()
    {
        if (StartDestory)
        {
            Destroy(gameObject);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if(Timer > 0)
        {
            Timer -= Time.unscaledDeltaTime;
            if(Timer <= 0)
            {
                Timer = 0.1f;
                // An entry marked Get leaves with the normal animation, and any other entry with
                // the forced one. StartDestory ensures only one exit animation is started.
                if(!OrderUnit.guestAction.GuestOrder.Info.Contains(info) && StartDestory == false)
                {
                    if (info.Get)
                    {
                        OrderIconAnimator.Play("订单图标-正常消失");
                    }
                    else
                    {
                        OrderIconAnimator.Play("订单图标-强制消失");
                    }
                    StartDestory = true;
                }
                if(OrderUnit.guestAction == null && StartDestory == false)
                {
                    OrderIconAnimator.Play("订单图标-强制消失");
                    StartDestory = true;
                }
            }
        }
        // The highlight follows the parent order's flag every frame.
        if (OrderUnit.FlyingDutchman_Select)
        {
            Select.SetActive(true);
        }
        else
        {
            Select.SetActive(false);
        }
        // Exit animations must lead into the end state, or the icon is never destroyed.
        if (OrderIconAnimator.GetCurrentAnimatorStateInfo(0).IsName("订单图标-结束"))
        {
            Destroy(gameObject);
        }

    }
    /// <summary>
    /// Returns true when OrderList has two or fewer entries, counted by enumeration. For example,
    /// 0, 1 or 2 entries give true and 3 give false.
    /// </summary>
    public bool Cmd_SalaConfirm()
    { 
        bool SpeialOrder = false;
        int NumOfEle = 0;
        foreach (var item in info.OrderList)
        {
            NumOfEle++;
        }
        if(NumOfEle <= 2)
        {
            SpeialOrder = true;
        }
        return SpeialOrder;
    }
}
