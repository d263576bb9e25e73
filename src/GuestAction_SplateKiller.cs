/*
 * Turns the shovel killer from a queued guest into a wanderer and builds shared pressure while it
 * wanders. After DoubleChack counts down, Update swaps in a new order. Unless BeenFindAnswer is
 * set, it also takes the guest out of its queue, sets a move with Cmd_MoveInfoConfirm and enters
 * phase 16. In phase 16 every second adds to the static DangerRate and SpeedRate.
 * Cmd_BeenNormalStatus moves phase 16 to 17, after which GuestAction_Spine_SplateKiller plays the
 * change back.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 铲子杀人魔逻辑
/// </summary>
public class GuestAction_SplateKiller : MonoBehaviour
{
    public GuestAction CurrectAction;
    public int NowPos;
    public List<Vector2> MovePoint;
    public int DoubleChack;

    public float Timer;

    private bool isWandering;
    /// <summary>
    /// Static, so it counts wandering killers across every instance; isWandering keeps each
    /// instance counted at most once.
    /// </summary>
    private static int wanderingCount;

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
            // Counts frames, not seconds: DoubleChack 3 reaches 0 on the third Update, which runs
            // the block below once.
            DoubleChack--;
            
            if (DoubleChack <= 0)   //二次鉴定期结束，触发后续效果
            {
                CurrectAction.GuestOrder = OrderManager.Instance.Cmd_RandomOrder(GuestAction_SplateKiller_Globle.OrderCount);    //切换订单
                CurrectAction.GetComponentInChildren<GuestAction_UI_Order>().Cmd_ShowOrderInfo(); //刷新订单信息
                
                //如果没有在此时被围观到，则执行逻辑
                if (!GuestAction_SplateKiller_Globle.BeenFindAnswer)
                {
                    // Removes this guest from the list at its StayPoint so the queue no longer
                    // holds it while it wanders.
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

            if (!isWandering)
            {
                isWandering = true;
                wanderingCount++;
            }

            // Adds about 0.01 per second. The reset to 0 drops any overshoot past 1, so ten steps
            // take a little over ten seconds.
            Timer += Time.deltaTime;
            if (Timer > 1f)
            {
                Timer = 0;

                GuestAction_SplateKiller_Globle.DangerRate += 0.01f;
                GuestAction_SplateKiller_Globle.SpeedRate += 0.01f;
            }
        }
        else
        {
            if (isWandering)
            {
                isWandering = false;
                wanderingCount--;
            }

            // An instance not in phase 16 zeroes DangerRate only while no instance wanders.
            // SpeedRate is not reset.
            if (wanderingCount <= 0 && GuestAction_SplateKiller_Globle.DangerRate > 0)
            {
                GuestAction_SplateKiller_Globle.DangerRate = 0;
            }
        }
    }

    void OnDestroy()
    {
        // Keeps wanderingCount balanced when a wandering killer is destroyed.
        if (isWandering)
        {
            isWandering = false;
            wanderingCount--;
        }
    }

    /// <summary> 杀人魔专属移动点信息确认 </summary>
    public virtual void Cmd_MoveInfoConfirm()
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
        
        // NowPos alternates between 0 and 1, so only MovePoint[0] and MovePoint[1] are used, in
        // turn.
        NowPos++;
        if (NowPos > 1)
        {
            NowPos = 0;
        }
    }

    /// <summary> 被揪出返回正常状态 </summary>
    public virtual void Cmd_BeenNormalStatus()
    {
        if (CurrectAction.GuestPhase == 16) //若已经在换装阶段则跳过
        {
            CurrectAction.GuestPhase = 17;
        }
    }
}
