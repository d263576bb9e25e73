/*
 * Refills a set of output buttons without player input once an upgrade level, less a delay, is
 * above zero, or when gold mode auto-activation applies to cooker type 1. Start and
 * Cmd_RefreshLvUpInfo run the same activation check. Neither of them ever sets Active back to
 * false. While Active is set, each Update first checks the premise actions. It refills this
 * component's buttons only when none of the premise actions' buttons has a positive LeftCount.
 */
using System.Collections.Generic;
using UnityEngine;
public class LvUp_AutoAction_WS : LvUpUnit
{
    [Header("升级项关联部分————————————————")]
    [Tooltip("对应的升级项的ID")]
    public string CurrectLvUpInfoID;
    [Tooltip("对应的升级项")]
    [HideInInspector]
    public LvUpInfo CurrectLvUpInfo;
    [Tooltip("升级延迟，等级结算时减去这个值")]
    public int LvUpDelay;

    [Header("自动触发部分————————————————")]
    [Tooltip("对应的按钮列表")]
    public List<EventUnit_Transport_Out> CurrectButtonList;
    /// <summary>
    /// Only ever set to true in this class, so once the component is activated the refill loop
    /// keeps running.
    /// </summary>
    public bool Active;
    public Vector2 IntervalTimeRange;
    public float IntervalTime;
    public float Timer;
    [Tooltip("金哥模式下，会自动启用。")]
    public bool GoldMode_AutoActive;
    /// <summary>
    /// An empty list imposes no condition. Otherwise every button of every listed action must have
    /// LeftCount at zero or below before this one refills.
    /// </summary>
    public List<LvUp_AutoAction_WS> PremiseAction;
    void Start()
    {
        // Rolled once per Start, using the float overload of Random.Range between the x and y
        // bounds.
        IntervalTime = Random.Range(IntervalTimeRange.x, IntervalTimeRange.y);
        if (WorkShop_Manager.Instance != null)
        {
            CurrectLvUpInfo = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo(CurrectLvUpInfoID);
            if (CurrectLvUpInfo == null)
            {
                // Returning here also skips the gold-mode check below. A missing upgrade item
                // therefore keeps the component inactive even in gold mode.
                return;
            }
            // Example: NowLv 3 with LvUpDelay 2 gives 1, which activates the component. NowLv 2
            // gives 0 and leaves Active unchanged. The clamp does not change the outcome, because
            // zero and negative values both fail the > 0 test.
            int Data = (CurrectLvUpInfo.NowLv - LvUpDelay);
            if (Data < 0) { Data = 0; }
            if (Data > 0)
            {
                Active = true;
            }
        }
        if (GoldMode_AutoActive && WorkShop_Manager.Instance.NowSelectCookerType == 1)
        {
            Active = true;
        }
    }
    void Update()
    {
        if (Active)
        {
            bool Premise = true;
            // The break leaves only the inner loop, but Premise stays false. One pending premise
            // button is enough to block this frame's refill.
            foreach (var p in PremiseAction)
            {
                foreach (var item in p.CurrectButtonList)
                {
                    if (item.LeftCount > 0)
                    {
                        Premise = false;
                        break;
                    }
                }
            }
            if (Premise)
            {
                foreach (var item in CurrectButtonList)
                {
                    // A button is refilled only when it is usable and its previous count has run
                    // out, so a refill never cuts into a count still in progress. Because this is
                    // checked every frame, an emptied button restarts on the next frame.
                    if (item.AbleUse && item.LeftCount <= 0)
                    {
                        if(item.CurrectSoundEffect != null)
                        {
                            GlobalInventory.Instance.SoundEffectPlayer.PlayOneShot(item.CurrectSoundEffect);
                        }
                        item.LeftCount = item.ActiveCount;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Repeats the activation check from Start without re-rolling IntervalTime. A lower level
    /// cannot turn the component off.
    /// </summary>
    public override void Cmd_RefreshLvUpInfo()
    {
        if (WorkShop_Manager.Instance != null)
        {
            CurrectLvUpInfo = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo(CurrectLvUpInfoID);
            if (CurrectLvUpInfo == null)
            {
                return;
            }
            int Data = (CurrectLvUpInfo.NowLv - LvUpDelay);
            if (Data < 0) { Data = 0; }
            if (Data > 0)
            {
                Active = true;
            }
        }
        if (GoldMode_AutoActive && WorkShop_Manager.Instance.NowSelectCookerType == 1)
        {
            Active = true;
        }
    }
}
