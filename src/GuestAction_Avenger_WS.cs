/*
 * Repeats GuestAction_Avenger's line-jumping behaviour with a simpler setup. The hit count comes
 * straight from the inspector field HitChance_Set instead of a level table, and the order size is
 * fixed at 8, capped to 6 when WorkShop_Manager's selected cooker type is 1. Update and
 * Cmd_OutLineConfirm follow the same steps: check the spent wait against HitTimer, move into a
 * random neighbouring line, punch, then send the struck guest off after its bounce.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GuestAction_Avenger_WS : MonoBehaviour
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

    [Tooltip("临时变量，用于设置复仇者的攻击次数")]
    public int HitChance_Set;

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
        // Unlike GuestAction_Avenger, setup is skipped without touching HitTimer. It keeps its
        // default 0, so Update's check passes as soon as Timer is positive.
        if (QuestEventManager.Instance == null)
        {
            return;
        }

        Cmd_StartStatusConfirm();
    }

    public void Cmd_StartStatusConfirm()
    {
        HitChance = HitChance_Set;

        // HitChance_Set 4 gives 0.2375, so jumps trigger past 23.75%, 47.5%, 71.25% and 95% of
        // KeepTime.
        TimerValue = HitTimer = 0.95f / HitChance;
        // Half the first threshold, 0.11875 in that example, is when the Spine script switches to
        // angry.
        CurrectSpine.AngryValue = TimerValue / 2;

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
        // Cooker type 1 caps the order at 6 and any other type leaves it at 8, since the count
        // always starts at 8.
        if (WorkShop_Manager.Instance.NowSelectCookerType != 1)
        {
            OrderMaxCount = 8;
        }
        else
        {
            OrderMaxCount = 6;
        }
        int FinalOrderNumber = 8;
        if (FinalOrderNumber > OrderMaxCount)
        {
            FinalOrderNumber = OrderMaxCount;
        }
        CurrectAction.MaxOrderCount = FinalOrderNumber;

        // The order is built and stored before the UI child is asked to show it.
        CurrectAction.GuestOrder = OrderManager.Instance.Cmd_BurgerOrder(FinalOrderNumber);
        CurrectAction.GetComponentInChildren<GuestAction_UI_Order>().Cmd_ShowOrderInfo();
    }

    void Update()
    {
        // Only a phase-1 guest heading its line can jump.
        if (CurrectAction.GuestPhase == 1)
        {
            if (CurrectAction.TopLineActive)
            {
                if (CurrectAction.Timer / CurrectAction.KeepTime > HitTimer)
                {
                    int NowLine = CurrectAction.StayPoint;
                    List<int> CheckLineList = new List<int>();
                    foreach (GuestLine CheckLine in PlayerDataManager.Instance.GuestLineList)
                    {
                        // Collects each line one above or below this one whose list has a waiting
                        // front guest, at most once per line.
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
                    // Without an eligible neighbour nothing changes and the threshold is checked
                    // again next frame.
                    if (CheckLineList.Count > 0)
                    {
                        // A LineCount value drawn at random from the eligible lines.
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
                                        // The break after this insert stops enumerating the list
                                        // that was just changed.
                                        LineInfo.GuestList.Insert(0, CurrectAction);

                                        CurrectAction.StayPoint = CheckGuest.StayPoint;
                                        CurrectAction.StartPoint = CurrectAction.GuestRect.anchoredPosition;
                                        CurrectAction.followPosition = CheckGuest.followPosition;
                                        CurrectAction.MoveDis = Vector2.Distance(CurrectAction.StartPoint, CurrectAction.followPosition);
                                        // A zero distance is replaced with 0.1 to keep MoveDis
                                        // positive.
                                        if (CurrectAction.MoveDis <= 0)
                                        {
                                            CurrectAction.MoveDis = 0.1f;
                                        }

                                        HitGuest = CheckGuest;
                                        HitGuest.SpecialAnimator.Play("通用动画_弹跳");
                                        // Forces the bounce state to apply now so the
                                        // normalizedTime check below sees it.
                                        HitGuest.SpecialAnimator.Update(0);
                                        HitGuest.GetComponentInChildren<Spine.Unity.SkeletonGraphic>().PhysicsPositionInheritanceFactor = new Vector2(2, 2);
                                        gameObject.transform.SetAsLastSibling();

                                        // Higher LineCount: mirrored effect and hit way 6;
                                        // otherwise unrotated effect and hit way 4.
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

                                        // Phase 0 stops this block from firing again until the
                                        // guest settles in phase 1.
                                        CurrectAction.GuestPhase = 0;
                                        break;
                                    }
                                }
                            }
                        }

                        CurrectAction.Manager.Cmd_TopLineConfirm();
                        // Moves to the next threshold only after a completed jump.
                        HitTimer += TimerValue;
                    }
                }
            }
        }

        if (HitGuest != null)
        {
            // At 90% through the bounce the struck guest hides its order, speeds up sixfold and
            // leaves; clearing HitGuest makes this happen once.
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
        if (QuestEventManager.Instance != null)
        {
            // A guest removed from PlayerDataManager.GuestList is forced into phase 2, and a speed
            // of 0 or less becomes 1.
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
