/*
 * Runs a guest that, while heading its line, jumps at set points of its wait into a neighbouring
 * line, takes the front place there and knocks away the guest it displaces. Start turns a
 * level-based hit count into a wait-fraction threshold and shares half of it with
 * GuestAction_Spine_Avenger through AngryValue. It also sizes and builds the burger order. Each
 * Update compares the spent wait against that threshold, moves this guest between
 * PlayerDataManager's GuestLineList entries and asks the Spine script for the punch. It sends the
 * struck guest away once its bounce is nearly done.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GuestAction_Avenger : MonoBehaviour
{
    [Tooltip("角色的行动逻辑")]
    public GuestAction CurrectAction;
    [Tooltip("角色的动画逻辑")]
    public GuestAction_Spine_Avenger CurrectSpine;
    public GameObject HitEffect_Prefab;

    [Header("海绵宝宝模式：技能相关数值——————————")]
    [Tooltip("海绵宝宝模式下的攻击次数区间")]
    public List<HitChanceValue> AttackChance_Type00;
    [Tooltip("海绵宝宝模式下，每多少关增加一个汉堡需求")]
    public int BurgerOrderGrowValue_Type00;

    [Header("金哥模式：技能相关数值————————————")]
    [Tooltip("金哥模式下的攻击次数区间")]
    public List<HitChanceValue> AttackChance_Type01;
    [Tooltip("金哥模式下，每多少关增加一个汉堡需求")]
    public int BurgerOrderGrowValue_Type01;

    [Tooltip("攻击次数")]
    [HideInInspector]public int HitChance;
    [Tooltip("下次触发攻击的阈值")]
    [HideInInspector]public float HitTimer;
    [Tooltip("每次触发攻击后增加的值")]
    [HideInInspector]public float TimerValue;
    [Tooltip("命中的客人")]
    [HideInInspector]public GuestAction HitGuest;

    public float NowDis;

    private void Start()
    {
        // With no QuestEventManager the threshold is made infinite, so Update's check never passes
        // and the order setup is skipped.
        if (QuestEventManager.Instance == null)
        {
            HitTimer = float.PositiveInfinity;
            return;
        }

        Cmd_StartStatusConfirm();
    }

    public void Cmd_StartStatusConfirm()
    {
        int ForQuestData = QuestData_Calculator.Instance.SelectQuestData.TrueQuestNum;
        List<HitChanceValue> NowUseDateType = new List<HitChanceValue>();
        int OrderGrowValue = 10;
        // Player mode 1 uses the Type01 table and growth value, and every other mode uses Type00,
        // so the initial 10 is always replaced.
        if (QuestData_Calculator.Instance.PlayerMode != 1)
        {
            NowUseDateType = AttackChance_Type00;
            OrderGrowValue = BurgerOrderGrowValue_Type00;
        }
        else
        {
            NowUseDateType = AttackChance_Type01;
            OrderGrowValue = BurgerOrderGrowValue_Type01;
        }
        foreach (HitChanceValue HitData in NowUseDateType)
        {
            if (HitData.QuestRange.x <= ForQuestData && HitData.QuestRange.y >= ForQuestData)
            {
                HitChance = HitData.HitChance;
            }
        }

        // Spreads the jumps evenly over 95% of the wait: HitChance 2 gives 0.475, so jumps come at
        // 47.5% and 95% of KeepTime.
        TimerValue = HitTimer = 0.95f / HitChance;
        // The Spine script turns angry at half the first threshold, e.g. 0.2375 for HitChance 2,
        // so the transformation plays well before the first jump.
        CurrectSpine.AngryValue = TimerValue / 2;

        // Stays 0 when no GuestTypeInfo matches this guest's type, so the whole quest number
        // counts toward growth.
        int GuestLevel = 0;
        foreach (GuestTypeInfo CheckData in QuestData_Calculator.Instance.AllGuestInfo)
        {
            if (CheckData.GuestID == CurrectAction.CurrectGuestInfo.GuestType)
            {
                GuestLevel = CheckData.UnlockQuest;
                break;
            }
        }
        int OrderMaxCount = 8;
        if (QuestData_Calculator.Instance.PlayerMode != 1)
        {
            OrderMaxCount = 8;
        }
        else
        {
            OrderMaxCount = 6;
        }
        // Starts at 4 and adds one order per OrderGrowValue quests past the unlock level, capped
        // at 8, or 6 in mode 1. Example: quest 25, unlock 5, grow 10 gives 4 + 20 / 10 = 6. A
        // quest below the unlock level makes the quotient negative, e.g. quest 3, unlock 15, grow
        // 5 gives 4 - 2 = 2.
        int FinalOrderNumber = 4 + (ForQuestData - GuestLevel) / OrderGrowValue;
        if (FinalOrderNumber >  OrderMaxCount)
        {
            FinalOrderNumber = OrderMaxCount;
        }
        CurrectAction.MaxOrderCount = FinalOrderNumber;

        // GuestOrder is assigned before the order UI child is told to display it.
        CurrectAction.GuestOrder = OrderManager.Instance.Cmd_BurgerOrder(FinalOrderNumber);
        CurrectAction.GetComponentInChildren<GuestAction_UI_Order>().Cmd_ShowOrderInfo();
    }

    void Update()
    {
        // Jumps are considered only while the guest waits in phase 1 at the head of its line.
        if (CurrectAction.GuestPhase == 1)
        {
            if (CurrectAction.TopLineActive)
            {
                if (CurrectAction.Timer / CurrectAction.KeepTime > HitTimer)
                {
                    // StayPoint is matched against GuestLine.LineCount, so it identifies the line
                    // this guest stands in.
                    int NowLine = CurrectAction.StayPoint;
                    List<int> CheckLineList = new List<int>();
                    foreach (GuestLine CheckLine in PlayerDataManager.Instance.GuestLineList)
                    {
                        // Keeps each adjacent line (LineCount one above or below) whose list holds
                        // a waiting front guest; the inner break adds each line at most once.
                        if (CheckLine.LineCount == NowLine + 1 || CheckLine.LineCount == NowLine - 1)
                        {
                            foreach (GuestAction CheckGuest in CheckLine.GuestList)
                            {
                                if (CheckGuest.TopLineActive && CheckGuest.GuestPhase == 1)
                                {
                                    CheckLineList.Add(CheckLine.LineCount);
                                    break;
                                }
                            }
                        }
                    }
                    // With no eligible neighbour HitTimer is not advanced, so the check repeats
                    // every frame until one qualifies.
                    if (CheckLineList.Count > 0)
                    {
                        // This holds a chosen LineCount value, not a list position.
                        int RandomIndex = CheckLineList[UnityEngine.Random.Range(0, CheckLineList.Count)];
                        foreach (GuestLine LineInfo in PlayerDataManager.Instance.GuestLineList)
                        {
                            if (LineInfo.LineCount == NowLine)
                            {
                                LineInfo.GuestList.Remove(CurrectAction);
                            }
                            if (LineInfo.LineCount == RandomIndex)
                            {
                                foreach (GuestAction CheckGuest in LineInfo.GuestList)
                                {
                                    if (CheckGuest.TopLineActive && CheckGuest.GuestPhase == 1)
                                    {
                                        // Puts this guest ahead of the struck one. The break right
                                        // after leaves the foreach before the changed list is
                                        // enumerated again.
                                        LineInfo.GuestList.Insert(0, CurrectAction);

                                        // Takes over the struck guest's slot and target, starting
                                        // the move from the current anchored position.
                                        CurrectAction.StayPoint = CheckGuest.StayPoint;
                                        CurrectAction.StartPoint = CurrectAction.GuestRect.anchoredPosition;
                                        CurrectAction.followPosition = CheckGuest.followPosition;
                                        CurrectAction.MoveDis = Vector2.Distance(CurrectAction.StartPoint, CurrectAction.followPosition);
                                        // Coinciding positions give a distance of 0, which is
                                        // replaced by 0.1 so MoveDis stays positive.
                                        if (CurrectAction.MoveDis <= 0)
                                        {
                                            CurrectAction.MoveDis = 0.1f;
                                        }

                                        HitGuest = CheckGuest;
                                        // Update(0) applies the new state at once, so the
                                        // normalizedTime check below reads the bounce rather than
                                        // the previous state.
                                        HitGuest.SpecialAnimator.Play("通用动画_弹跳");
                                        HitGuest.SpecialAnimator.Update(0);
                                        HitGuest.GetComponentInChildren<Spine.Unity.SkeletonGraphic>().PhysicsPositionInheritanceFactor = new Vector2(2, 2);
                                        // As last sibling this guest is drawn above the other UI
                                        // elements under the same parent.
                                        gameObject.transform.SetAsLastSibling();

                                        // A target line with a higher LineCount mirrors the hit
                                        // effect 180 degrees on Y and uses hit way 6. A lower one
                                        // keeps it unrotated and uses hit way 4, and
                                        // Cmd_HitSideGuest faces the art to match.
                                        if (LineInfo.LineCount > NowLine)
                                        {
                                            GameObject Hit_P = Instantiate(HitEffect_Prefab, AnimationRangeInfo.Animation_Grid.transform);
                                            Hit_P.transform.eulerAngles = new Vector3(0, 180, 0);
                                            Hit_P.transform.position = HitGuest.transform.position;
                                            CurrectSpine.Cmd_HitSideGuest(6);
                                        }
                                        else
                                        {
                                            GameObject Hit_P = Instantiate(HitEffect_Prefab, AnimationRangeInfo.Animation_Grid.transform);
                                            Hit_P.transform.position = HitGuest.transform.position;
                                            CurrectSpine.Cmd_HitSideGuest(4);
                                        }

                                        // Phase 0 takes this guest out of the waiting check until
                                        // it is back in phase 1.
                                        CurrectAction.GuestPhase = 0;
                                        break;
                                    }
                                }
                            }
                        }

                        CurrectAction.Manager.Cmd_TopLineConfirm();
                        // Advances the threshold only after a jump has happened, keeping hits
                        // spaced by TimerValue.
                        HitTimer += TimerValue;
                    }
                }
            }
        }

        if (HitGuest != null)
        {
            // When the struck guest's bounce passes 90%, it hides its order, leaves in phase 2 at
            // six times its speed, and is released so this runs once per hit.
            if (HitGuest.SpecialAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.9f)
            {
                HitGuest.HideOrder = true;
                HitGuest.MoveSpeedRate *= 6;
                HitGuest.GuestPhase = 2;
                HitGuest = null;
            }
        }

        Cmd_OutLineConfirm();
    }
    private Vector2 NowPos = new Vector2(0, 0);
    private int ConfirmCount = 5;

    public void Cmd_OutLineConfirm()
    {
        // Once this GameObject is gone from PlayerDataManager.GuestList the guest is forced to
        // leave. A speed of 0 or less, such as the 0 set by a punch, is reset to 1.
        if (QuestEventManager.Instance != null)
        {
            if (!PlayerDataManager.Instance.GuestList.Contains(this.gameObject))
            {
                if (CurrectAction.GuestPhase != 2)
                {
                    CurrectAction.GuestPhase = 2;
                }
                if (CurrectAction.MoveSpeedRate <= 0)
                {
                    CurrectAction.MoveSpeedRate = 1f;
                }
            }

        }
    }
}

/// <summary>
/// One row of the hit-count table: QuestRange x and y are the inclusive lowest and highest quest
/// numbers, and HitChance is the jump count for them.
/// </summary>
[Serializable]
public class HitChanceValue
{
    [Tooltip("关卡范围")]
    public Vector2 QuestRange;
    [Tooltip("攻击触发次数")]
    public int HitChance;
}
