/*
 * While music is playing, this upgrade effect periodically fulfils one outstanding order entry for
 * each waiting guest. Start and Cmd_RefreshLvUpInfo both derive the effective level from the
 * upgrade entry and switch Active on when it is above zero. Update then runs a timer that fires
 * every ActiveTime seconds, and the timer is zeroed whenever the effect is inactive or the music
 * flag is off.
 */
using System.Collections.Generic;
using UnityEngine;

public class LvUp_NiceMusic_WS : LvUpUnit
{
    [Header("升级项关联部分————————————————")]
    [Tooltip("对应的升级项的ID")]
    public string CurrectLvUpInfoID;
    [Tooltip("对应的升级项")]
    [HideInInspector]
    public LvUpInfo CurrectLvUpInfo;
    [Tooltip("升级延迟，等级结算时减去这个值")]
    public int LvUpDelay;

    [Header("输出按钮关联部分—————————————————")]
    [Tooltip("是否激活")]
    public bool Active;
    public float ActiveTime;
    /// <summary>
    /// Seconds accumulated toward the next fulfilment; reset to zero on each firing and whenever
    /// the effect pauses, so a pause does not carry progress over.
    /// </summary>
    float Timer;

    // Start is called before the first frame update
    void Start()
    {
        Active = false;
        if (WorkShop_Manager.Instance != null)
        {
            CurrectLvUpInfo = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo(CurrectLvUpInfoID);
            if (CurrectLvUpInfo == null)
            {
                Debug.LogError("未找到升级项" + CurrectLvUpInfoID);
                return;
            }
            int trueLv = CurrectLvUpInfo.NowLv - LvUpDelay;
            if (trueLv < 0)
            {
                trueLv = 0;
            }
            if (trueLv > 0)
            {
                Active = true;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (Active && Animation_SquidwardTentacles.Instance.StartPlayMusic)
        {
            Timer += Time.deltaTime;
            if (Timer > ActiveTime)
            {
                Timer = 0;
                foreach (GameObject go in PlayerDataManager.Instance.GuestList)
                {
                    GuestAction CurrectGuest = go.GetComponent<GuestAction>();
                    // Only guests in phase 1 with more than one entry are touched, so a guest's
                    // last remaining entry is never removed here.
                    if (CurrectGuest.GuestPhase == 1 && CurrectGuest.GuestOrder.Info.Count > 1)
                    {
                        List<OrderInfo> NoGetOrderInfo = new List<OrderInfo>();
                        foreach (OrderInfo info in CurrectGuest.GuestOrder.Info)
                        {
                            if (info.Get == false)
                            {
                                NoGetOrderInfo.Add(info);
                            }
                        }
                        if (NoGetOrderInfo.Count > 0)
                        {
                            // Random.Range with integer bounds excludes the upper bound, so any
                            // unfulfilled entry can be chosen; e.g. with entries B and C
                            // unfulfilled, index 0 or 1 picks one of them.
                            OrderInfo CurrectOrder = NoGetOrderInfo[Random.Range(0, NoGetOrderInfo.Count)];
                            CurrectOrder.Get = true;
                            CurrectGuest.GuestOrder.Info.Remove(CurrectOrder);
                            CurrectGuest.GetComponentInChildren<GuestAction_UI_Order>().Cmd_ShowOrderInfo();
                        }
                    }
                }
            }
        }
        else
        {
            if (Timer > 0)
            {
                Timer = 0;
            }
        }
    }

    public override void Cmd_RefreshLvUpInfo()
    {
        // Cleared first so that a level that drops to zero, or a failed lookup, leaves the effect
        // off.
        Active = false;
        if (WorkShop_Manager.Instance != null)
        {
            CurrectLvUpInfo = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo(CurrectLvUpInfoID);
            if (CurrectLvUpInfo == null)
            {
                Debug.LogError("未找到升级项" + CurrectLvUpInfoID);
                return;
            }
            int trueLv = CurrectLvUpInfo.NowLv - LvUpDelay;
            if (trueLv < 0)
            {
                trueLv = 0;
            }
            if (trueLv > 0)
            {
                Active = true;
            }
        }
    }
}
