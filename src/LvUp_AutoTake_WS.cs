/*
 * While the premise event it loads is active, hands burger and salad orders to one guest
 * automatically. Start gives the event its id, loads it and finds the shelf by object name. Update
 * mirrors the event into AutoTakeActive and, while the guest is in phase 1 with TopLineActive,
 * sends one unfilled item every half second.
 */
using UnityEngine;

public class LvUp_AutoTake_WS : MonoBehaviour
{
    [Header("输出按钮关联部分—————————————————")]
    [Tooltip("对应的角色交互")]
    public GuestAction CurrectAction;
    [Tooltip("进入自助模式")]
    public bool AutoTakeActive;
    [Tooltip("对应的按钮")]
    public ShelvesManager BurgerShelve;
    public bool BeenTake;
    [Tooltip("自助取餐事件")]
    public PremiseEventInfo AutoTakeEvent;

    public float HoldTimer;

    // Start is called before the first frame update
    void Start()
    {
        if(QuestEventManager.Instance == null)
		{
			this.enabled = false;
			return;
		}
        AutoTakeEvent.PremiseEventID = "自助取餐";
        AutoTakeEvent.Cmd_LoadEvent();

        BurgerShelve = GameObject.Find("汉堡_货架").GetComponent<ShelvesManager>();

        // The first send comes half a second after the conditions first hold.
        HoldTimer = 0.5f;
    }

    // Update is called once per frame
    void Update()
    {
        //检测是否触发自助取餐
        if (AutoTakeEvent.PremiseEvent.Active && !AutoTakeActive)
        {
            AutoTakeActive = true;
        }

        //自助取餐
        if (AutoTakeActive && CurrectAction.GuestPhase == 1 &&CurrectAction.TopLineActive == true)
        {
            HoldTimer -= Time.deltaTime;
            if (HoldTimer <= 0)
            {
                // Sends at most one item per tick. The first order not yet Get decides, and within
                // that order the burger check comes before the salad check.
                foreach (OrderInfo _OrderInfo in CurrectAction.GuestOrder.Info)
                {
                    if (_OrderInfo.OrderType.Contains("汉堡") && !_OrderInfo.Get)
                    {
                        BurgerShelve.Cmd_SandItemToCurrectGuest("汉堡", CurrectAction);
                        break;
                    }
                    if (_OrderInfo.OrderType.Contains("沙拉") && !_OrderInfo.Get)
                    {
                        BurgerShelve.Cmd_SandItemToCurrectGuest("沙拉", CurrectAction);
                        break;
                    }
                }
                HoldTimer = 0.5f;
            }

        }

        if (!AutoTakeEvent.PremiseEvent.Active && AutoTakeActive)
        {
            AutoTakeActive = false;
        }
    }
}
