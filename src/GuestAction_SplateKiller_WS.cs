/*
 * Follows the same flow as GuestAction_SplateKiller, with its own Start and Update. This Update
 * does no wanderingCount bookkeeping, so it raises DangerRate and SpeedRate in phase 16 but never
 * resets DangerRate.
 */
using System.Collections.Generic;
using UnityEngine;

public class GuestAction_SplateKiller_WS : GuestAction_SplateKiller
{
    // Start is called before the first frame update
    void Start()
    {
        Timer = 0;
    }

    // Update is called once per frame
    void Update()
    {
        if (QuestEventManager.Instance == null)
        {
            return;
        }
        
        if (DoubleChack > 0) //在二次鉴定时间内，进入二次鉴定
        {
            // Frame countdown: DoubleChack 2 triggers on the second Update, and the new order uses
            // the shared OrderCount.
            DoubleChack--;
            
            if (DoubleChack <= 0)   //二次鉴定期结束，触发后续效果
            {
                CurrectAction.GuestOrder = OrderManager.Instance.Cmd_RandomOrder(GuestAction_SplateKiller_Globle.OrderCount);    //切换订单
                CurrectAction.GetComponentInChildren<GuestAction_UI_Order>().Cmd_ShowOrderInfo(); //刷新订单信息
                
                //如果没有在此时被围观到，则执行逻辑
                if (!GuestAction_SplateKiller_Globle.BeenFindAnswer)
                {
                    // Removal and phase 16 happen only when BeenFindAnswer is false; otherwise
                    // only the order is swapped.
                    PlayerDataManager.Instance.GuestLineList[CurrectAction.StayPoint].GuestList.Remove(CurrectAction);

                    Cmd_MoveInfoConfirm();
                
                    CurrectAction.GuestPhase = 16;
                }
            }
        }

        if (CurrectAction.GuestPhase == 16)
        {
            //全局加速控制
            gameObject.transform.SetAsLastSibling();    //前置

            Timer += Time.deltaTime;
            if (Timer > 1f)
            {
                Timer = 0;

                // Each step that passes one second adds 0.01 to both shared rates, giving about
                // 0.05 after five seconds of wandering.
                GuestAction_SplateKiller_Globle.DangerRate += 0.01f;
                GuestAction_SplateKiller_Globle.SpeedRate += 0.01f;
            }
        }
    }

    /// <summary> 杀人魔专属移动点信息确认 </summary>
    public override void Cmd_MoveInfoConfirm()
    {
        gameObject.transform.SetAsFirstSibling();   //后置
        
        CurrectAction.NowMoveDis = 0;
        CurrectAction.StartPos = CurrectAction.GuestRect.anchoredPosition;
        CurrectAction.EndPos = MovePoint[NowPos];
        CurrectAction.MoveDis = Vector2.Distance(CurrectAction.StartPos, CurrectAction.EndPos);
        
        if (CurrectAction.MoveDis <= 0)
        {
            CurrectAction.MoveDis = 0.1f;   //预防因为为0的异常判断
        }
        
        // Alternates between MovePoint[0] and MovePoint[1], so a second call needs MovePoint to
        // hold at least two entries.
        NowPos++;
        if (NowPos > 1)
        {
            NowPos = 0;
        }
    }

    /// <summary> 被揪出返回正常状态 </summary>
    public override void Cmd_BeenNormalStatus()
    {
        // Only phase 16 moves on to 17; GuestAction_Spine_SplateKiller then plays the change and
        // advances to phases 18 and 19.
        if (CurrectAction.GuestPhase == 16) //若已经在换装阶段则跳过
        {
            CurrectAction.GuestPhase = 17;
        }
    }
}
