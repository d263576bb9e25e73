/*
 * Keeps one guest's orders salad-only and fires a one-time skill that pushes neighbouring guests
 * onto salads. Start picks the skill threshold for the current cooker type and fills the list with
 * as many salad orders as PlayerDataManager reports. In phase 1, Update fires the skill once the
 * used share of patience reaches that threshold: it plays the animation, sets SkillMode and
 * rewrites the front guests of adjacent lines. Every 0.2 s it also rebuilds this guest's own list
 * when that list holds non-salad or surplus orders.
 */
using System.Collections.Generic;
using UnityEngine;

public class GuestAction_Doctor_SeaGod_WS : MonoBehaviour
{
    /// <summary>
    /// 顾客动作执行器
    /// </summary>
    public GuestAction Action;
    /// <summary>
    /// 对应的Spine动画脚本
    /// </summary>
    [Tooltip("对应的Spine动画脚本")]
    public GuestAction_Spine_Doctor CurrectSpine;
    /// <summary>
    /// 初始触发技能的耐心百分比
    /// </summary>
    [Header("海绵宝宝模式：技能触发相关————————————————————")]
    [Tooltip("初始触发技能的耐心百分比")]
    public float ActiveRate_Type00;
    /// <summary>
    /// 初始触发技能的耐心百分比
    /// </summary>
    [Header("金哥模式：技能触发相关————————————————————")]
    [Tooltip("初始触发技能的耐心百分比")]
    public float ActiveRate_Type01;
    /// <summary>
    /// 初始触发技能的耐心百分比
    /// </summary>
    public float TrueActiveRate;
    /// <summary>
    /// 是否已经使用技能
    /// </summary>
    public bool Active;
    /// <summary>
    /// 检查计时器
    /// </summary>
    float ConfirmTimer;
    /// <summary>
    /// 两侧检查间隔
    /// </summary>
    public float ConfirmTime = 0.2f;
    /// <summary>
    /// 现在拥有的订单个数
    /// </summary>
    public int NowOrderCount;
    /// <summary>
    /// 重置订单检查计时器
    /// </summary>
    float ResetConfirmTimer;
    private void Start()
    {
        if (QuestEventManager.Instance == null)
        {
            enabled = false;
            return;
        }
        // Must run before the first Update, since the trigger test reads TrueActiveRate.
        Cmd_ActiveValueConfirm();
        ConfirmTimer = 0;
        NowOrderCount = PlayerDataManager.Instance.Cmd_HardInfoConfirm();
        // Cleared first so the list holds exactly NowOrderCount salad orders; a count of zero or
        // less leaves it empty.
        Action.GuestOrder.Info.Clear();
        for (int i = 0; i < NowOrderCount; i++)
        {
            Action.GuestOrder.Info.Add(OrderManager.Instance.Cmd_GetSaladOrder());
        }
        Action.GetComponentInChildren<GuestAction_UI_Order>().Cmd_ShowOrderInfo();
    }
    private void Update()
    {
        //主循环
        if (Action.GuestPhase == 1)
        {
            // Timer / KeepTime is the used share of patience: KeepTime 20 and Timer 12 give 0.6,
            // which fires against a TrueActiveRate of 0.5 if TopLineActive is set. Active limits
            // it to one firing.
            if (Active == false && Action.TopLineActive && Action.Timer / Action.KeepTime >= TrueActiveRate)
            {
                Active = true;
                CurrectSpine.Cmd_SkillActive();
                Action.SkillMode = true;
                Cmd_ChangeBurgerToSalad();
            }
        }
        Cmd_ResetOrderWhenChange();
    }
    /// <summary>
    /// 汉堡修改为沙拉的功能
    /// </summary>
    public void Cmd_ChangeBurgerToSalad()
    {
        List<GuestAction> CheckList = new List<GuestAction>();
        //检查两侧是否有其他顾客
        foreach (GuestLine Line in PlayerDataManager.Instance.GuestLineList)
        {
            if (Line.LineCount == Action.StayPoint + 1 || Line.LineCount == Action.StayPoint - 1)
            {
                if (Line.GuestList.Count > 0)
                {
                    CheckList.Add(Line.GuestList[0]);
                }
            }
        }
        foreach (GuestAction Check in CheckList)
        {
            int RetryCount = 0;
            // Walks backward so RemoveAt does not shift entries not yet visited.
            for (int i = Check.GuestOrder.Info.Count - 1; i >= 0; i--)
            {
                if (Check.GuestOrder.Info[i].OrderType != "沙拉")
                {
                    Check.GuestOrder.Info.RemoveAt(i);
                    RetryCount++;
                }
            }
            // Each removed order is replaced by one salad order, so a neighbour keeps its order
            // count. Its UI refreshes only when something was replaced.
            if (RetryCount > 0)
            {
                //更换订单
                for (int i = 0; i < RetryCount; i++)
                {
                    Check.GuestOrder.Info.Add(OrderManager.Instance.Cmd_GetSaladOrder());
                }
                Check.transform.GetComponentInChildren<GuestAction_UI_Order>().Cmd_ShowOrderInfo();
            }
        }
        //通知更新订单
        if (SeaGod_OrderQuest.Instance != null)
        {
            SeaGod_OrderQuest.Instance.Cmd_CreatQuest();
        }
    }
    /// <summary>
    /// 重置订单当切换部门时
    /// </summary>
    public void Cmd_ResetOrderWhenChange()
    {
        ResetConfirmTimer += Time.deltaTime;
        if (ResetConfirmTimer > 0.2f)
        {
            ResetConfirmTimer = 0;
            //检查是否改变类型
            int RetryCount = 0;
            for (int i = Action.GuestOrder.Info.Count - 1; i >= 0; i--)
            {
                if (Action.GuestOrder.Info[i].OrderType != "沙拉")
                {
                    Action.GuestOrder.Info.RemoveAt(i);
                    RetryCount++;
                }
            }
            // Any non-salad entry triggers a full rebuild of NowOrderCount salads rather than a
            // one-for-one replacement, and the return skips the count checks until the next tick.
            if (RetryCount > 0)
            {
                Action.GuestOrder.Info.Clear();
                //更换订单
                for (int i = 0; i < NowOrderCount; i++)
                {
                    Action.GuestOrder.Info.Add(OrderManager.Instance.Cmd_GetSaladOrder());
                }
                Action.transform.GetComponentInChildren<GuestAction_UI_Order>().Cmd_ShowOrderInfo();
                return;
            }
            //检查是否增加数量
            if (NowOrderCount < Action.GuestOrder.Info.Count)
            {
                // A list longer than NowOrderCount is rebuilt to that count, e.g. 3 orders with a
                // count of 2 become 2 fresh salads.
                Action.GuestOrder.Info.Clear();
                //更换订单
                for (int i = 0; i < NowOrderCount; i++)
                {
                    Action.GuestOrder.Info.Add(OrderManager.Instance.Cmd_GetSaladOrder());
                }
                Action.transform.GetComponentInChildren<GuestAction_UI_Order>().Cmd_ShowOrderInfo();
                return;
            }
            //检查是否减少数量
            if (NowOrderCount > Action.GuestOrder.Info.Count)
            {
                // A shorter list lowers NowOrderCount to match, so later rebuilds use the smaller
                // number; this method never raises it.
                NowOrderCount = Action.GuestOrder.Info.Count;
            }
        }
    }
    public void Cmd_ActiveValueConfirm()
    {
        // Cooker type 1 selects ActiveRate_Type01; every other value selects ActiveRate_Type00.
        if(WorkShop_Manager.Instance.NowSelectCookerType != 1)
        {
            TrueActiveRate = ActiveRate_Type00;
        }
        else
        {
            TrueActiveRate = ActiveRate_Type01;
        }
    }
}
