/*
 * Runs one guest in the workshop scene as a per-frame state machine keyed on GuestPhase. Start
 * sets patience, reward modifiers and the ice cream queue. Update moves the guest, runs the
 * patience timers and steps type-specific phases, and most paths end in phase 2, where the guest
 * walks to EndPoint and is either destroyed or sent back to order again. Serving goes through
 * Cmd_CompareOrder, which matches a tray against the open orders, pays coins and tips through
 * Cmd_CoinDrop_Confirm, and picks the next phase by guest type. Timer, KeepTime and the movement
 * fields are shared by every phase, so each transition resets the ones the next phase reads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Spine.Unity;
using Spine;
using Random = UnityEngine.Random;

/// <summary>
/// Concrete guest behaviour built on GuestAction, which declares the timers, phases, events and
/// positions used here. Manager supplies the guest lists, line lists and coin points that this
/// class adds itself to and removes itself from.
/// </summary>
public class GuestAction_WS : GuestAction
{
    #region 开始方法
    /// <summary>
    /// Builds the starting state in a fixed order: patience first, then the growth hook, then
    /// BaseKeepTime. Anything Cmd_GuestGrowStatusConfirm changes in KeepTime is therefore kept as
    /// the base that later phases restore.
    /// </summary>
    void Start()
    {
        // Records the order count at spawn, before Cmd_MaxOrderConfirm or serving shrinks the
        // list.
        MaxOrderCount = GuestOrder.Info.Count;
        // ReadyEvent is only fetched for teaching guests, and Update reads it only when Teach is
        // set.
        if (Teach)
        { ReadyEvent = EventCenter.Instance.Cmd_ReturnCurrectEvent("客人就位"); }
        StartOrder = EventCenter.Instance.Cmd_ReturnCurrectEvent("教学节点_开始点单");
        UnComplete = EventCenter.Instance.Cmd_ReturnCurrectEvent("未给齐");
        Timer = 0; //设置顾客的及时点

        // Patience by difficulty: 0 gets half of GuestWaitTime[0], 1 gets slot 0, 2 gets slot 1,
        // and -1, 3, 4 or any other value get slot 2. With GuestWaitTime = {40, 60, 80},
        // difficulty 0 waits 20 s and difficulty 3 waits 80 s before the factors below are
        // applied.
        switch (CurrectGuestInfo.GuestHard)
        {
            //按照顾客的难度来设置顾客的耐心值
            case -1:
                KeepTime = QuestEventManager.Instance.GuestWaitTime[2];
                break;
            case 0:
                KeepTime = QuestEventManager.Instance.GuestWaitTime[0] / 2;
                break;
            case 1:
                KeepTime = QuestEventManager.Instance.GuestWaitTime[0];
                break;
            case 2:
                KeepTime = QuestEventManager.Instance.GuestWaitTime[1];
                break;
            case 3:
                KeepTime = QuestEventManager.Instance.GuestWaitTime[2];
                break;
            case 4:
                KeepTime = QuestEventManager.Instance.GuestWaitTime[2];
                break;
            default:
                KeepTime = QuestEventManager.Instance.GuestWaitTime[2];
                break;

        }
        // Each level of the named service event adds half the base patience. Two levels give a
        // factor of 2, turning 20 s into 40 s. An inactive event leaves the factor at 1.
        float ValueRate = 1f;
        EventInfoData CSN = EventCenter.Instance.Cmd_ReturnCurrectEvent("更好的服务态度");
        if (CSN.Active)
        {
            ValueRate += 0.5f * CSN.EventCount;
        }
        KeepTime *= ValueRate;
        QuestData_GuestInfo.Instance.Cmd_GuestGrowStatusConfirm(this);
        BaseKeepTime = KeepTime;
        // Update decrements this once per frame. When it reaches zero on the second frame, Update
        // seeds WaitingTimer with 20% of BaseKeepTime, so a 40 s base gives 8 s of grace before
        // the normal timer runs.
        WaitingTimeConfirm = 2;
        MoveSpeedRate = 1f;
        //设定顾客初期的方向
        MoveDis = Vector2.Distance(StartPoint, followPosition);
        // This value multiplies every patience timer step. Each patience point adds 10%:
        // NowValue_Patience 3 gives 1.3, so 40 s of patience runs out in about 31 s.
        // Cmd_PatienceConfirm adds and removes small amounts on top of it.
        WaitSpeedValue = 1f + 0.1f * WorkShop_Manager.Instance.NowValue_Patience;
        // Event levels stack onto the inherited counters. SpecialBugerEvent_Lv lets an incomplete
        // burger tray still be paid, and ComboChipEvent_Lv feeds Cmd_ComboChipConfirm.
        EventInfoData SME = EventCenter.Instance.Cmd_ReturnCurrectEvent("不一样的蟹皇堡");
        if (SME.Active)
        {
            SpecialBugerEvent_Lv += SME.EventCount;
        }
        EventInfoData CCS = EventCenter.Instance.Cmd_ReturnCurrectEvent("多连小费");
        if (CCS.Active)
        {
            ComboChipEvent_Lv += CCS.EventCount;
        }
        // ComboList collects the type of each served order and is the input to
        // Cmd_ComboChipConfirm. GiveTip starts true and is lost once half the patience is used.
        ComboList = new List<string>();
        GiveTip = true;
        // Type 15 is marked complete at spawn and its wait rate is zeroed, so its phase 1 timer
        // never grows. Types 17 and 18 load the three candy events that phase 12 polls. Type 24
        // uses skills only in a scene whose name contains the sea-god marker, and is otherwise
        // pre-completed.
        switch (CurrectGuestInfo.GuestType)
        {
            case 15:
                OrderComplete = true;
                WaitSpeedValue = 0;
                break;

            case 17:
                NeedCandyEvent.Cmd_LoadEvent();
                HaveCandyEvent.Cmd_LoadEvent();
                GetCandyEvent.Cmd_LoadEvent();
                break;
            case 18:
                NeedCandyEvent.Cmd_LoadEvent();
                HaveCandyEvent.Cmd_LoadEvent();
                GetCandyEvent.Cmd_LoadEvent();
                break;
            case 24:
                if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Contains("SeaGodScene"))
                {
                    SeaGodQuest = true;
                }
                else
                {
                    OrderComplete = true;
                }
                break;
            case 16:
                break;

        }
        // This must run before the check below, because it loads HaveIceCreamEvent and sets
        // TakeIceCreamTime.
        Cmd_IceCreamInfoConfirm();
        // Type 999 skips the ice cream queue, and so does type 26 while the shared BeenFindAnswer
        // flag is false.
        bool UseIceCream = true;
        if (CurrectGuestInfo.GuestType == 999)
        {
            UseIceCream = false;
        }
        if (CurrectGuestInfo.GuestType == 26 && !GuestAction_SplateKiller_Globle.BeenFindAnswer)
        {
            UseIceCream = false;
        }
        if (UseIceCream)
        {
            // When ice cream is available during a running quest, the guest joins
            // WaitingIceCreamGuest and heads for the machine in phase 3000 instead of the order
            // point. KeepTime temporarily holds the ice cream duration, and phase 3003 or -3004
            // restores BaseKeepTime.
            if (HaveIceCreamEvent.PremiseEvent.Active && Manager.Manager.QuestStart)
            {
                Manager.WaitingIceCreamGuest.Add(this);
                KeepTime = TakeIceCreamTime;
                MoveDis = Vector2.Distance(StartPoint, IceCreamPoint);
                GuestPhase = 3000;
            }
        }
        // Looked up by object name at each spawn. Phases -1000 to -1003 walk the guest to this
        // position and back.
        CatcherPoint = GameObject.Find("抓娃娃机移动点位").GetComponent<RectTransform>().anchoredPosition;

        //任务相关
        TakeOrderEvent.PremiseEventID = "顾客获得餐品";
        TakeOrderEvent.Cmd_LoadEvent();
    }
    #endregion

    // Update is called once per frame
    bool CloseConfirm;
    #region Update方法
    /// <summary>
    /// Runs the global checks first (quest-end exit, delayed grace timer, order cap, patience
    /// modifiers, hit limit, tip loss) and then a single phase step. A phase set by these checks
    /// takes effect in the same frame's switch.
    /// </summary>
    void Update()

    {
        // A guest that is still ordering leaves as completed once its order list is empty and the
        // quest has stopped. CloseConfirm makes this fire only once.
        if (GuestPhase == 1 && !CloseConfirm)
        {
            if (GuestOrder.Info.Count <= 0 && QuestEventManager.Instance != null && !QuestEventManager.Instance.QuestStart)
            {
                CloseConfirm = true;
                OrderComplete = true;
                GuestPhase = 2;

            }

        }

        // Counting two frames means the grace value is read from BaseKeepTime after Start and the
        // first Update have run.
        if (WaitingTimeConfirm > 0)
        {
            WaitingTimeConfirm--;
            if (WaitingTimeConfirm <= 0)
            {
                WaitingTime = WaitingTimer = BaseKeepTime * 0.2f;
            }
        }
        Cmd_MaxOrderConfirm();
        Cmd_PatienceConfirm();
        // Reaching the hit limit hides the order and forces the leave phase, whatever phase the
        // guest is in.
        if (NowHitChance >= MaxHitChance)
        {
            HideOrder = true;
            GuestPhase = 2;
        }

        // Tips are only paid while GiveTip holds; with KeepTime 40 it is lost when Timer passes
        // 20. Only the phase 1 timer counts. In this class, only Start, Cmd_BackForOrder and the
        // type 999 timeout set GiveTip back to true.
        if (GiveTip && GuestPhase == 1 && Timer / KeepTime > 0.5f)
        {
            GiveTip = false;
        }

        switch (GuestPhase)
        {
            #region 情绪管理
            // Ice cream queue: each guest ahead shifts the target 100 units left, so the guest at
            // index 2 stops 200 units short of IceCreamPoint. MoveDis is recomputed every frame
            // because the index changes as guests ahead leave.
            case 3000:
                {
                    Vector2 SendPoint = IceCreamPoint;
                    SendPoint.x -= Manager.WaitingIceCreamGuest.IndexOf(this) * 100;
                    MoveDis = Vector2.Distance(StartPoint, SendPoint);
                    if (MoveDis > NowMoveDis)
                    {
                        NowMoveDis += MoveSpeed * MoveSpeedRate * Time.deltaTime;
                    }
                    GuestRect.anchoredPosition = Vector2.Lerp(StartPoint, SendPoint, NowMoveDis / MoveDis);
                    // Only the front of the queue may take ice cream. Types 27 and 28 move to
                    // -3003, which has no case in this switch.
                    if (NowMoveDis >= MoveDis && Manager.WaitingIceCreamGuest.IndexOf(this) == 0)
                    {
                        switch (CurrectGuestInfo.GuestType)
                        {
                            case 27:
                                GuestPhase = -3003;
                                return;
                            case 28:
                                GuestPhase = -3003;
                                return;
                        }
                        // Raising the take event and invoking ChangeEvent announces that the front
                        // guest is being served. Phase 3001 then waits TakeIceCreamTime seconds.
                        TakeIceCreamEvent.PremiseEvent.Active = true;
                        EventCenter.Instance.ChangeEvent.Invoke();
                        GuestPhase = 3001;
                        return;
                    }
                    // If ice cream runs out or the quest stops before this guest is served, it
                    // leaves the queue. The quest check comes last, so it wins over 3003.
                    if (!HaveIceCreamEvent.PremiseEvent.Active)
                    {
                        GuestPhase = 3003;
                    }
                    if (!Manager.Manager.QuestStart)
                    {
                        GuestPhase = 2;
                    }

                    break;
                }
            case 3001:
                // After the wait the guest parks in 3002, which does nothing in this switch.
                Timer += Time.deltaTime;
                if (Timer >= KeepTime)
                {
                    GuestPhase = 3002;
                }
                break;
            case 3003:
                // Leaving the ice cream queue resets the machine phase, restores normal patience,
                // and walks the guest from where it stands to its order point through phase 0.
                LvUp_IceCream.Instance.IcecreamMechinePhase = 3;
                Manager.WaitingIceCreamGuest.Remove(this);
                Timer = 0f;
                KeepTime = BaseKeepTime;
                StartPoint = GuestRect.anchoredPosition;
                MoveDis = Vector2.Distance(StartPoint, followPosition);
                NowMoveDis = 0;
                GuestPhase = 0;
                break;
            case 1001:
                // Immediate removal with no walk-out: grants experience if the guest was served,
                // then unregisters and destroys the object in the same frame.
                if (OrderComplete)
                {
                    QuestData_GuestInfo.Instance.Cmd_GuestExpConfirm(CurrectGuestInfo.GuestType, 1);
                }
                GuestArt.raycastTarget = false;
                TopLineActive = false;
                Manager.Cmd_DeleteLineInfo(this);
                Manager.GuestList.Remove(this.gameObject);
                Destroy(this.gameObject);
                break;
            case 3002:
                break;
            case -3010:
                // Ice cream pause: the current patience state is saved and an ice cream timer of
                // TakeIceCreamTime runs. The guest then waits in -3012, which has no case here,
                // and -3013 restores the saved Timer and KeepTime before ordering resumes.
                // Patience spent before the pause is neither lost nor refilled.
                NowKeepTime_Ice = KeepTime;
                NowTimer_Ice = Timer;
                KeepTime = TakeIceCreamTime;
                Timer = 0;
                GuestPhase = -3011;
                break;
            case -3011:
                Timer += Time.deltaTime;
                if (Timer >= KeepTime)
                {
                    GuestPhase = -3012;
                }
                break;
            case -3013:
                KeepTime = NowKeepTime_Ice;
                Timer = NowTimer_Ice;
                GuestPhase = 1;
                break;
            case -3004:
                // Same exit as 3003, but the ice cream machine phase is left untouched.
                Manager.WaitingIceCreamGuest.Remove(this);
                Timer = 0f;
                KeepTime = BaseKeepTime;
                StartPoint = GuestRect.anchoredPosition;
                MoveDis = Vector2.Distance(StartPoint, followPosition);
                NowMoveDis = 0;
                GuestPhase = 0;
                break;

            case -1000:
                // The guest leaves its line and is drawn behind its sibling UI while it walks to
                // CatcherPoint.
                Manager.GuestLineList[StayPoint].GuestList.Remove(this);
                this.gameObject.transform.SetAsFirstSibling();
                StartPoint = GuestRect.anchoredPosition;
                NowMoveDis = 0f;
                MoveDis = Vector2.Distance(StartPoint, CatcherPoint);
                GuestPhase = -1001;
                break;
            // Moves one step each frame, and Lerp clamps at the end. Arrival parks the guest in
            // -1002.
            case -1001:
                {
                    if (MoveDis > NowMoveDis)
                    {
                        NowMoveDis += MoveSpeed * MoveSpeedRate * Time.deltaTime;
                    }
                    GuestRect.anchoredPosition = Vector2.Lerp(StartPoint, CatcherPoint, NowMoveDis / MoveDis);

                    //判断是否到达终点
                    if (NowMoveDis >= MoveDis)
                    {
                        GuestPhase = -1002;
                    }
                    break;
                }
            case -1002:
                // Re-applied every frame while parked, which keeps the guest drawn behind its
                // siblings.
                this.gameObject.transform.SetAsFirstSibling();
                break;
            case -1003:
                // Return from the catcher: the guest rejoins its line and BaseKeepTime is doubled
                // (40 s becomes 80 s, and the doubled value sticks for later resets). It walks
                // back through phase 0, and the manager recomputes the line front.
                Manager.GuestLineList[StayPoint].GuestList.Add(this);
                BaseKeepTime *= 2;
                this.gameObject.transform.SetAsFirstSibling();
                StartPoint = GuestRect.anchoredPosition;
                MoveDis = Vector2.Distance(StartPoint, followPosition);
                NowMoveDis = 0f;
                GuestPhase = 0;
                Manager.Cmd_TopLineConfirm();
                break;
            case -1004:
                // The guest leaves with its order hidden.
                HideOrder = true;
                GuestPhase = 2;
                break;
            #endregion

            #region 在点单中
            // Walks toward followPosition, using NowMoveDis/MoveDis as the Lerp fraction, which
            // clamps at 1. On arrival KeepTime is reset from BaseKeepTime, types 17 and 18 go to
            // the candy phase, and PatienceWaiting is re-checked once before ordering starts.
            case 0: //开始行动
                NowMoveDis += MoveSpeed * MoveSpeedRate * Time.deltaTime;

                GuestRect.anchoredPosition = Vector2.Lerp(StartPoint, followPosition, NowMoveDis / MoveDis);
                //判断是否到达终点
                if (NowMoveDis >= MoveDis)
                {
                    NowMoveDis = 0;
                    KeepTime = BaseKeepTime;
                    switch (CurrectGuestInfo.GuestType)
                    {
                        case 17:
                            GuestPhase = 12;
                            return;
                        case 18:
                            GuestPhase = 12;
                            return;
                    }
                    if (PatienceWaiting)
                    {
                        PatienceWaiting = QuestData_GuestInfo.Instance.Cmd_AbleGiveConfirm();
                    }
                    GuestPhase = 1;
                }
                break;

            // Only the guest at the front of its line runs patience. The branches are exclusive: a
            // drink stun freezes everything, then the grace WaitingTimer drains, then infinity
            // mode advances only after the quest has stopped, and otherwise the normal timer runs
            // unless this is a teaching guest.
            case 1: //移动到点单处

                if (TopLineActive)
                {
                    if (!StartOrder.Active)
                    {
                        StartOrder.Active = true;
                    }
                    if (Teach && !ReadyEvent.Active)
                    { ReadyEvent.Active = true; }
                    if (DrinkStun_Timer > 0f)
                    {
                        DrinkStun_Timer -= Time.deltaTime;
                        if (DrinkStun_Timer <= 0f)
                        {
                            SpecialAnimator.Play("通用动画_默认");
                        }
                    }
                    else if (PatienceWaiting && WaitingTimer > 0f) //耐心计时
                    {
                        // The grace timer drains at the same rate as patience, so 8 s of grace at
                        // rate 1.3 lasts about 6.2 s.
                        WaitingTimer -= WaitSpeedValue * ExtraRate * Time.deltaTime;
                    }
                    else if (InfinityMode) //无期限计时
                    {
                        if (!QuestEventManager.Instance.QuestStart)
                        {
                            Timer += WaitSpeedValue * ExtraRate * Time.deltaTime;
                        }
                    }
                    else if (!Teach) //普通计时器
                    {
                        // ExtraRate stacks the music and jungle burger modifiers from
                        // Cmd_PatienceConfirm. Rate 1.3 with ExtraRate 2 uses 2.6 s of patience
                        // per real second.
                        Timer += WaitSpeedValue * ExtraRate * Time.deltaTime;
                    }


                    //判断是否达到耐心时间
                    if (Timer >= KeepTime)
                    {
                        // Timeout by type. Type 6 raises the incomplete event and enters phase 5.
                        // Type 15 restarts its timer, so it never times out. Type 24 fires a
                        // sea-god skill chosen by SkillType; values other than 0 and 2 keep the
                        // phase. Type 999 follows the boss skill phase. All other types raise the
                        // incomplete event and leave.
                        switch (CurrectGuestInfo.GuestType)
                        {
                            case 6:
                                UnComplete.Active = true; CleanOtherGuest = true;
                                GuestPhase = 5;
                                break;
                            case 15:
                                Timer = 0f;
                                break;
                            case 24:
                                if (SeaGodQuest)
                                {
                                    switch (GetComponent<GuestAction_SeaGod_SeaGodScene_WS>().SkillType)
                                    {
                                        case 0:
                                            GuestPhase = 803;
                                            break;
                                        case 2:
                                            GuestPhase = 808;
                                            break;
                                    }
                                }
                                else
                                {
                                    GuestPhase = 2;
                                }
                                break;
                            case 999:
                                // Skill phases 1 and 2 reset the timer and restore tipping, so the
                                // guest waits again. Phase 3 recreates the guest and parks it in
                                // phase 999, which has no case here.
                                switch (FlyingDutchman_Manager.Instance.Skill03_Phase)
                                {
                                    case 1:
                                        FlyingDutchman_Manager.Instance.Cmd_Skill03_LetGuestLeave();
                                        Timer = 0f;
                                        GiveTip = true;
                                        break;
                                    case 2:
                                        FlyingDutchman_Manager.Instance.Cmd_Skill03_AllCleanEvent();
                                        Timer = 0f;
                                        GiveTip = true;
                                        break;
                                    case 3:
                                        UnComplete.Active = true;
                                        FlyingDutchman_Manager.Instance.Cmd_Skill03_CreatAgain();
                                        GuestPhase = 999; break;
                                }
                                break;
                            default:
                                UnComplete.Active = true;
                                GuestPhase = 2;
                                break;

                        }


                    }
                }


                break;

            case 2: //点单状态结束
                {
                    // First frame of leaving: the guest unregisters from the lists and its line,
                    // frees the ice cream machine if it was at the front of that queue, and starts
                    // a walk from its current position to EndPoint. LeaveAction stops this block
                    // from repeating.
                    if (!LeaveAction)
                    {
                        //完成最后的工作
                        if (OrderComplete)
                        {
                            QuestData_GuestInfo.Instance.Cmd_GuestExpConfirm(CurrectGuestInfo.GuestType, 1);
                        }
                        GuestArt.raycastTarget = false;
                        TopLineActive = false;
                        Manager.Cmd_DeleteLineInfo(this);
                        Manager.GuestList.Remove(this.gameObject);
                        if (Manager.WaitingIceCreamGuest.IndexOf(this) == 0)
                        {
                            LvUp_IceCream.Instance.IcecreamMechinePhase = 3;
                        }
                        Manager.WaitingIceCreamGuest.Remove(this);
                        LeaveAction = true; //离开行动
                        followPosition = GuestRect.anchoredPosition;
                        NowMoveDis = 0;
                        MoveDis = Vector2.Distance(EndPoint, followPosition);
                        if (Teach)
                        { ReadyEvent.Active = false; }

                    }
                    // Once the guest reaches EndPoint, it may come back for another order.
                    NowMoveDis += MoveSpeed * MoveSpeedRate * Time.deltaTime;
                    GuestRect.anchoredPosition = Vector2.Lerp(followPosition, EndPoint, NowMoveDis / MoveDis);
                    if (NowMoveDis >= MoveDis)
                    {
                        // No return is allowed once more than 95% of QuestTime has passed, when
                        // the order is hidden, or for types 21, 23, 11 and 15.
                        if (QuestEventManager.Instance.QuestTimer / QuestEventManager.Instance.QuestTime > 0.95f || HideOrder
                        || CurrectGuestInfo.GuestType == 21 || CurrectGuestInfo.GuestType == 23 || CurrectGuestInfo.GuestType == 11
                        || CurrectGuestInfo.GuestType == 15)
                        {
                            BackForOrder = 0;
                        }
                        // BackForOrder is a percent chance: a value of 30 returns on rolls 0 to
                        // 29. Only a served guest returns, and a successful roll for an unserved
                        // guest still ends in destruction. Zeroing BackForOrder before the return
                        // limits each guest to one return.
                        if (BackForOrder > 0 && Random.Range(0, 100) < BackForOrder)
                        {
                            if (OrderComplete)
                            {
                                BackForOrder = 0;
                                Cmd_BackForOrder();
                                return;
                            }
                        }

                        Destroy(this.gameObject);

                    }
                    break;
                }
            #endregion
            ////////////////////////////////////////////
            ///被耐心清空时的情绪表达
            //向左掀桌
            case 3:
                // Phase 3, entered after a type 2 guest is served, waits KeepTime (5 s). If nobody
                // clicks the guest in time, 2 income is taken and it leaves.
                // Cmd_ButtonDown_BubbleBass ends the wait early.
                Timer += Time.deltaTime;
                if (Timer >= KeepTime)
                {
                    QuestEventManager.Instance.Cmd_GetIncome(-2);
                    GuestPhase = 2;
                }
                break;
            case 4:
                // Phase 4 is the 2 s wait after a successful click, before the guest leaves.
                Timer += Time.deltaTime;
                if (Timer >= KeepTime)
                {
                    GuestPhase = 2;
                }
                break;
            // //////////////////////////////////////////
            //故意掀桌
            case 5:
                // Waits as long as CleanOtherGuest is set, and leaves on the first frame it is
                // false.
                if (CleanOtherGuest)
                {
                    break;
                }
                else
                {


                    GuestPhase = 2;
                }
                break;
            #region 派大星的高潮
            case 6:
                // Every HoldTime seconds a new payout from 0 to 3 is rolled. With SPSkill, a run
                // of five or more non-diamond payouts forces the diamond (3). P_ChangeSelection
                // flags the new pick.
                if (HoldTimer > 0)
                {
                    HoldTimer -= Time.deltaTime;
                    if (HoldTimer <= 0)
                    {
                        PaySelection = Random.Range(0, 4);
                        if (SPSkill && ExtraAction_PatrickStar.DiamondCount >= 5)
                        {
                            PaySelection = 3;
                        }
                        HoldTimer = HoldTime;
                        P_ChangeSelection = true;
                    }
                }
                // At the end of the wait, or at once after a click, only the diamond pays the
                // hidden coins, and it triples them: 12 hidden coins drop a diamond worth 36. Any
                // other pick discards them. DiamondCount is a static shared by all such guests.
                Timer += Time.deltaTime;
                if (Timer >= KeepTime)
                {
                    if (PaySelection != 3)
                    {
                        HideCoin = 0;

                    }
                    else
                    {
                        HideCoin *= 3;
                    }
                    Cmd_LootDrop_PatrickStar(PaySelection, HideCoin);
                    if (PaySelection == 3)
                    {
                        ExtraAction_PatrickStar.DiamondCount = 0;
                    }
                    else
                    {
                        ExtraAction_PatrickStar.DiamondCount++;
                    }
                    GuestPhase = 2;
                }
                break;
            #endregion
            //////////////////////////////////////
            #region 海绵宝宝的抽象和那种偷偷拿餐品的自闭感
            case 7:
                // Timed exits: phases 7, 8, 14, 15 and 21 wait out the KeepTime set when they were
                // entered (for example 3 s for a served type 9, 2 s for type 22, 15 s for type 23)
                // and then leave.
                Timer += Time.deltaTime;
                if (Timer >= KeepTime)
                {
                    GuestPhase = 2;
                }
                break;
            #endregion
            case 8:
                Timer += Time.deltaTime;
                if (Timer >= KeepTime)
                {
                    GuestPhase = 2;
                }
                break;
            // ////////////////////////////////////////////////////////////
            //向左向右吃手指
            case 9: // 因为饿而提前返回
                // Counts down from the EatingTime that was copied into both Timer and KeepTime.
                Timer -= Time.deltaTime;

                if (Timer <= 0)
                {
                    GuestPhase = 2;

                }
                break;
            case 10:
                // On the first frame the guest unregisters, looks up the charge point by name and
                // starts walking there. Arrival starts a fixed 5 s wait in phase 11, after which
                // the guest leaves.
                if (!NowChargeAction)
                {
                    GuestArt.raycastTarget = false;
                    TopLineActive = false;
                    Manager.Cmd_DeleteLineInfo(this);
                    Manager.GuestList.Remove(this.gameObject);
                    NowChargeAction = true; //离开行动
                    followPosition = GuestRect.anchoredPosition;
                    NowMoveDis = 0;
                    LarryPoint = GameObject.Find("拉里蓄力点位").GetComponent<RectTransform>().anchoredPosition;
                    MoveDis = Vector2.Distance(LarryPoint, followPosition);
                }
                NowMoveDis += MoveSpeed * MoveSpeedRate * Time.deltaTime;
                GuestRect.anchoredPosition = Vector2.Lerp(followPosition, LarryPoint, NowMoveDis / MoveDis);
                if (NowMoveDis >= MoveDis)
                {
                    Timer = 0f;
                    KeepTime = 5;
                    GuestPhase = 11;
                }
                break;
            case 11:
                Timer += Time.deltaTime;
                if (Timer >= KeepTime)
                {
                    GuestPhase = 2;
                }
                break;
            case 12:
                // Candy phase, run only for the line front, with NeedCandy raised every frame. A
                // delivered candy increments the manager's candy count, doubles PayRateValue (a
                // 13-coin meal then pays 26) and starts ordering. No candy in stock, or the timer
                // running out, sends the guest away.
                if (TopLineActive)
                {
                    NeedCandyEvent.PremiseEvent.Active = true;
                    if (GetCandyEvent.PremiseEvent.Active)
                    {
                        Manager.CandyCount++;
                        NeedCandyEvent.PremiseEvent.Active = false;
                        GetCandyEvent.PremiseEvent.Active = false;
                        PayRateValue *= 2;
                        if (PatienceWaiting)
                        {
                            PatienceWaiting = QuestData_GuestInfo.Instance.Cmd_AbleGiveConfirm();
                        }
                        GuestPhase = 1;
                    }
                    else if (!HaveCandyEvent.PremiseEvent.Active)
                    {
                        NeedCandyEvent.PremiseEvent.Active = false;
                        GuestPhase = 2;
                    }
                    // Patience here runs at plain real time, without the wait-rate multipliers.
                    Timer += Time.deltaTime;
                    if (Timer >= KeepTime)
                    {
                        GuestPhase = 2;
                    }
                }


                break;
            case 14:
                Timer += Time.deltaTime;
                if (Timer >= KeepTime)
                {
                    GuestPhase = 2;
                }
                break;
            case 15:
                Timer += Time.deltaTime;
                if (Timer >= KeepTime)
                {
                    GuestPhase = 2;
                }
                break;
            case 16:
                // Roaming movement: speed is half the normal rate plus the shared SpeedRate, and
                // at the end of a leg Cmd_MoveInfoConfirm on the companion component sets up the
                // next one. BeenFindAnswer is forced false on every frame this phase runs.
                if (NowMoveDis / MoveDis < 1f)
                {
                    NowMoveDis += MoveSpeed * (MoveSpeedRate * 0.5f + GuestAction_SplateKiller_Globle.SpeedRate) * Time.deltaTime;
                    GuestRect.anchoredPosition = Vector2.Lerp(StartPos, EndPos, NowMoveDis / MoveDis);
                }
                else
                {
                    GetComponent<GuestAction_SplateKiller_WS>().Cmd_MoveInfoConfirm();
                }
                GuestAction_SplateKiller_Globle.BeenFindAnswer = false;
                if (!QuestEventManager.Instance.QuestStart)
                {
                    GuestPhase = 2;
                }
                break;
            case 19:
                // Found again: the guest rejoins its line through PlayerDataManager and sets the
                // shared answer flag. It clears DangerRate, which stops the fear drain in
                // Cmd_PatienceConfirm, and walks back to order.
                PlayerDataManager.Instance.GuestLineList[StayPoint].GuestList.Add(this);
                GuestAction_SplateKiller_Globle.BeenFindAnswer = true;
                GuestAction_SplateKiller_Globle.DangerRate = 0f;
                this.gameObject.transform.SetAsFirstSibling();
                NowMoveDis = 0;
                StartPoint = GuestRect.anchoredPosition;
                MoveDis = Vector2.Distance(StartPoint, followPosition);
                GuestPhase = 0;
                Manager.Cmd_TopLineConfirm();
                break;
            case 21:
                Timer += Time.deltaTime;
                if (Timer >= KeepTime)
                {
                    GuestPhase = 2;
                }
                break;
            case 803:
                // Sea-god skills: 803 and 808 fire a skill once and park in 804 or 809, which have
                // no case here. Phase 805 walks to the charge point, and 806 prepares skill 2
                // every frame for 5 s, then fires it and parks in 807.
                GetComponent<GuestAction_SeaGod_SeaGodScene_WS>().Cmd_Skill_01_Active();
                GuestPhase = 804;
                break;
            case 805:
                if (!NowChargeAction)
                {
                    TopLineActive = false;
                    Manager.GuestList.Remove(this.gameObject);
                    NowChargeAction = true; //离开行动
                    followPosition = GuestRect.anchoredPosition;
                    NowMoveDis = 0;
                    LarryPoint = GameObject.Find("拉里蓄力点位").GetComponent<RectTransform>().anchoredPosition;
                    MoveDis = Vector2.Distance(LarryPoint, followPosition);
                }
                NowMoveDis += MoveSpeed * MoveSpeedRate * Time.deltaTime;
                GuestRect.anchoredPosition = Vector2.Lerp(followPosition, LarryPoint, NowMoveDis / MoveDis);
                if (NowMoveDis >= MoveDis)
                {
                    Timer = 0f;
                    KeepTime = 5;
                    GuestPhase = 806;
                }
                break;
            case 806:
                Timer += Time.deltaTime;
                if (Timer >= KeepTime)
                {
                    GetComponent<GuestAction_SeaGod_SeaGodScene_WS>().Cmd_Skill02_Active();
                    GuestPhase = 807;
                }
                else
                {
                    GetComponent<GuestAction_SeaGod_SeaGodScene_WS>().Cmd_Skill_02_Prepare();
                }
                break;
            case 808:
                GetComponent<GuestAction_SeaGod_SeaGodScene_WS>().Cmd_Skill03_Active();
                GuestPhase = 809;
                break;
            case -500:
                // After coral the guest waits GetCoral_Time, then resumes ordering if orders
                // remain and otherwise leaves.
                GetCoral_Timer += Time.deltaTime;
                if (GetCoral_Timer >= GetCoral_Time)
                {
                    GetCoral_Timer = 0f;
                    if (GuestOrder.Info.Count > 0)
                    {
                        GuestPhase = 1;
                    }
                    else
                    {
                        GuestPhase = 2;
                    }
                }
                break;
        }
    }
    #endregion

    //顾客的特殊行动

    void OnDestroy()
    {
        // Skipped when Manager is missing or for type 0 guests. Otherwise the type is usually
        // released from SPTypeList, so it can appear again.
        if (Manager != null && CurrectGuestInfo.GuestType != 0)
        {
            switch (CurrectGuestInfo.GuestType)
            {
                case 26:
                    #region 危
                    // For type 26, a served guest adds to the shared OrderCount. In a rogue layer
                    // other than 0 the type is simply released. Otherwise, while the quest runs,
                    // the same guest info is created again and the type stays registered.
                    if (OrderComplete)
                    {
                        GuestAction_SplateKiller_Globle.OrderCount++;
                        Manager.SPTypeList.Remove(CurrectGuestInfo.GuestType);
                        return;
                    }
                    if (RogueMode_Manager.Instance != null && RogueMode_Manager.Instance.LayerStatus != 0)
                    {
                        Manager.SPTypeList.Remove(CurrectGuestInfo.GuestType);
                        return;
                    }
                    if (PlayerDataManager.Instance != null && QuestEventManager.Instance.QuestStart)
                    {
                        GuestAction_SplateKiller_Globle.BeenFindAnswer = false;
                        PlayerDataManager.Instance.BeforeSPEvent.Remove(CurrectGuestInfo.GuestType);
                        PlayerDataManager.Instance.Cmd_CreatCurrecrtGuest(CurrectGuestInfo, false);
                    }
                    #endregion

                    break;
                case 23:
                    // Type 23 stays in SPTypeList while its BBQ cover event is active.
                    if (!GetComponent<GuestAction_Gold_WS>().BBQCoverEvent.PremiseEvent.Active)
                    {
                        Manager.SPTypeList.Remove(CurrectGuestInfo.GuestType);
                    }
                    break;
                default:
                    Manager.SPTypeList.Remove(CurrectGuestInfo.GuestType);
                    break;

            }
        }
    }


    /// <summary>
    /// NoPation records whether the crowd penalty is applied, so the +0.1 is added once and removed
    /// once.
    /// </summary>
    [Header("耐心管理器部分——————————————————————————————————")]
    [Tooltip("客人过多时耐心损耗")]
    private bool NoPation;
    #region 耐心管理方法
    /// <summary>
    /// Called every frame from Update. Every modifier except the jungle burger is reversible: a
    /// flag or an accumulator tracks what was added to WaitSpeedValue or ExtraRate while its
    /// condition held, and that amount is subtracted when the condition ends.
    /// </summary>
    public override void Cmd_PatienceConfirm()
    {
        if (!NoPation && Animation_SquidwardTentacles.Instance.TooMuchGuest)
        {
            NoPation = true;
            WaitSpeedValue += 0.1f;
        }
        if (NoPation && !Animation_SquidwardTentacles.Instance.TooMuchGuest)
        {
            NoPation = false;
            WaitSpeedValue -= 0.1f;
        }
        //章鱼哥骂威廉
        if (Animation_SquidwardTentacles.Instance.FancysonInScene)
        {
            // While that guest is in the scene, the drain grows by 0.01 per second. The first step
            // comes on the first frame, because the timer starts at 0, so after 10 s about 0.11
            // has been added. The whole amount is removed in one step once the guest is gone.
            AngryTakoTimer -= Time.deltaTime;
            if (AngryTakoTimer <= 0f)
            {
                AngryTakoTimer = 1f;
                AngryTakoValue += 0.01f;
                WaitSpeedValue += 0.01f;
            }
        }
        else
        {
            AngryTakoTimer = 0;
            if (AngryTakoValue > 0)
            {
                WaitSpeedValue -= AngryTakoValue;
                AngryTakoValue = 0;
            }
        }
        // Same pattern for the shared DangerRate, except that the first step comes after a full
        // second. The line-front guest in phase 1 also shows the fear mark, unless it is type 26.
        if (GuestAction_SplateKiller_Globle.DangerRate > 0f)
        {
            if (GuestPhase == 1 && TopLineActive && CurrectGuestInfo.GuestType != 26)
            {
                GetComponentInChildren<GuestAction_MarkUnit>().Cmd_ActiveCurrectMark("恐惧");
            }
            KillerTimer += Time.deltaTime;
            if (KillerTimer > 1f)
            {
                KillerTimer = 0f;
                KillerValue += 0.01f;
                WaitSpeedValue += 0.01f;
            }
        }
        else
        {
            KillerTimer = 0;
            if (KillerValue > 0)
            {
                WaitSpeedValue -= KillerValue;
                KillerValue = 0;
            }
        }
        // Bad music (NiceMusic <= 0) adds 1 to ExtraRate, so a rate of 1 becomes 2 and the drain
        // doubles until the music stops.
        if (Animation_SquidwardTentacles.Instance.StartPlayMusic && !ClarinetNoise && Animation_SquidwardTentacles.Instance.NiceMusic <= 0)
        {
            ClarinetNoise = true;
            ExtraRate += 1;
        }
        if (!Animation_SquidwardTentacles.Instance.StartPlayMusic && ClarinetNoise && Animation_SquidwardTentacles.Instance.NiceMusic <= 0)
        {
            ClarinetNoise = false;
            ExtraRate -= 1;
        }

        // The jungle burger cuts ExtraRate by 0.5 once and is never undone. JungleBurger blocks a
        // second cut.
        if (GetJungleBurger && !JungleBurger)
        {
            JungleBurger = true;
            ExtraRate -= 0.5f;
        }
    }
    #endregion
    /// <summary>
    /// Total added to WaitSpeedValue during the current spell, subtracted all at once when the
    /// spell ends.
    /// </summary>
    [Tooltip("章鱼哥和威廉对骂时增加的耐心损耗")]
    private float AngryTakoValue;
    /// <summary>
    /// Seconds until the next 0.01 step; reset to 0 when the condition ends.
    /// </summary>
    [Tooltip("章鱼哥和威廉对骂时增加的耐心损耗的计时器")]
    private float AngryTakoTimer;
    /// <summary>
    /// Set while the +1 ExtraRate music penalty is applied.
    /// </summary>
    [Tooltip("章鱼哥吹竖笛时耐心损耗")]
    private bool ClarinetNoise;
    #region 顾客点单方法
    /// <summary>
    /// Only objects that carry an EventUnit_Inventory can serve an order. Anything else returns
    /// false with no side effects.
    /// </summary>
    public override bool Cmd_CompareOrder(GameObject ButtonObj)
    {
        bool CompareDone = false;
        if (ButtonObj.GetComponent<EventUnit_Inventory>() != null)
        {
            EventUnit_Inventory ButtonInventory = ButtonObj.GetComponent<EventUnit_Inventory>();

            CompareDone = Cmd_CompareOrderInventory(ButtonInventory);

        }
        return CompareDone;
    }


    #endregion

    #region 需要解析订单与背包的订单判断方法
    /// <summary>
    /// Serves at most one open order per call. An order matches when its type equals the inventory
    /// ID's prefix before the first underscore (ID "X_2" gives "X") or is the wildcard type. The
    /// first unserved match that the tray can fulfil is paid and then removed.
    /// </summary>
    public override bool Cmd_CompareOrderInventory(EventUnit_Inventory Inventory)
    {
        bool CompareDone = false;
        string InventoryType = Inventory.InventoryID.Split("_")[0];
        List<Data_Trans> TransList = Inventory.ItemList;
        //寻找相同类型的订单
        OrderInfo MatchOrder = null;
        foreach (OrderInfo Order in GuestOrder.Info)
        {
            if (Order.OrderType == InventoryType || Order.OrderType == "随机")
            {
                //判断订单是否被完成
                if (!Order.Get)
                {

                    //判断餐品是否齐全
                    float OrderScore = 0;
                    bool CanFinish = true;
                    bool FitSpecial = true;
                    int NeedCount = 0;
                    // A tray fulfils an order when every item is at MaxCount, and items whose ID
                    // contains the required marker must be full in every case. On a burger-type
                    // order with the special burger event, other short items only clear
                    // FitSpecial, and the meal then pays SpecialBugerEvent_Lv coins instead of its
                    // price. Otherwise any short item fails the order.
                    foreach (Data_Trans Trans in TransList)
                    {
                        OrderScore += Trans.Score * Trans.Count;
                        if (Trans.ID.Contains("必要"))
                        {
                            NeedCount++;
                            if (Trans.Count < Trans.MaxCount)
                            {
                                CanFinish = false;
                            }
                        }
                        if (Trans.Count < Trans.MaxCount)
                        {
                            if (Order.OrderType.Contains("汉堡") && SpecialBugerEvent_Lv > 0)
                            {
                                FitSpecial = false;
                            }
                            else
                            {
                                CanFinish = false;

                            }
                        }
                    }
                    // Typed orders also need exactly as many required entries in the tray as the
                    // order defines. Wildcard orders skip this check.
                    if (Order.OrderType != "随机")
                    {
                        int PremiseCount = 0;
                        foreach (Data_Trans Trans in Order.OrderList)
                        {
                            if (Trans.ID.Contains("必要"))
                            {
                                PremiseCount++;
                            }
                        }
                        if (NeedCount != PremiseCount)
                        {
                            CanFinish = false;
                        }
                    }
                    if (CanFinish)
                    {
                        //增加小费效果
                        if (MealEffectInfo_Manager.Instance != null && MealEffectInfo_Manager.Instance.enabled)
                        {
                            MealEffectInfo_Manager.Cmd_MealEffectInfo_Guest(this, Inventory);
                        }
                        //先算价格
                        float OrderMealPrice = Inventory.BasePrice + Inventory.ExtraPrice;
                        foreach (Data_Trans Trans in TransList)
                        {
                            // For a type 2 guest on a burger order, any count of the item named
                            // here sets HavePickle, which Cmd_ButtonDown_BubbleBass needs before
                            // it pays out.
                            OrderMealPrice += Trans.Count * Trans.Score;
                            //尖尖的特殊处理
                            if (Order.OrderType == "汉堡" && CurrectGuestInfo.GuestType == 2 && Trans.ID == "汉堡腌菜_必要" && Trans.Count > 0)
                            {
                                HavePickle = true;
                            }
                        }
                        OrderMealPrice *= Inventory.PriceRate;

                        //完成订单后，将背包的所有餐品数量清0
                        foreach (Data_Trans Trans in TransList)
                        {
                            // Tray counts are zeroed only on a successful match, before the coins
                            // are worked out, and the global inventory is told to refresh.
                            Trans.Count = 0;
                        }
                        GlobalInventory.Instance.refreshEvent = true;

                        int CoinValue = 0;
                        if (!FitSpecial)
                        {
                            CoinValue = SpecialBugerEvent_Lv;
                        }
                        else
                        {
                            CoinValue = (int)OrderMealPrice;
                        }
                        CompareDone = true;
                        MatchOrder = Order;
                        Order.Get = true;
                        Order.Score = OrderScore;
                        // Bonus order: the one-shot drink value is added, the sum is scaled by
                        // PayRateValue and truncated, then +1 for an active combo and +1 on a
                        // Base_ExtraTip percent roll. For example, 13 coins with DrinkValue 2 at
                        // rate 1.5 give 22, or 23 with a combo.
                        if (DrinkValuePlus)
                        {
                            DrinkValuePlus = false;
                            CoinValue += DrinkValue;
                        }
                        CoinValue = (int)(CoinValue * PayRateValue);
                        if (ComboManager.Instance != null && ComboManager.Instance.NowCombeCount > 0)
                        {
                            CoinValue++;
                        }
                        if (QuestEventManager.Instance.TipMode && GiveTip)
                        {
                            TotalTipCount += QuestData_GameFinishInfo_Tip.Instance.Cmd_TipValueConfirm(Order.OrderType);
                        }
                        if (Random.Range(0, 100) < Base_ExtraTip)
                        {
                            CoinValue++;
                        }
                        // Types 2 and 3 bank the coins in HideCoin for their later payout phases.
                        // Type 19 in fake mode pays nothing here, and type 28 also receives one
                        // ice cream.
                        switch (CurrectGuestInfo.GuestType)
                        {
                            case 2:
                                HideCoin += CoinValue;
                                break;
                            case 3:
                                HideCoin += CoinValue;
                                break;
                            case 19:
                                if (!GetComponent<GuestAction_Salesman_WS>().FakeMode)
                                {
                                    Cmd_CoinDrop_Confirm(CoinValue, 0);
                                }
                                break;
                            case 28:
                                Cmd_CoinDrop_Confirm(CoinValue, 0);
                                GetComponent<GuestAction_Cooker_WS>().Cmd_GetIceCtream(1);
                                break;
                            default:
                                Cmd_CoinDrop_Confirm(CoinValue, 0);
                                break;
                        }
                        // The combo counts each served meal, except in like mode, where it counts
                        // once per completed guest further down.
                        if (CompareDone)
                        {
                            if (!Manager.Manager.LikeMode)
                            {
                                if (ComboManager.Instance != null)
                                {
                                    ComboManager.Instance.Cmd_CombeActive();
                                }
                            }
                            if (RogueMode_Manager.Instance != null)
                            {
                                RogueMode_Manager.Instance.Cmd_RogueMode_GetScore(1);
                            }
                            EventCenter.Instance.ChangeEvent.Invoke();
                            TakeOrderEvent.PremiseEvent.Active = true;

                        }
                        // The break ends the search, so one call serves one order even when
                        // several match.
                        break;
                    }

                }
            }

        }
        // The served order is removed after the loop rather than while the list is being iterated.
        if (MatchOrder != null)
        {
            ComboList.Add(MatchOrder.OrderType);
            GuestOrder.Info.Remove(MatchOrder);
        }
        // A dirty burger wipes every remaining order, so the guest counts as completed below.
        if (GetDirtyBurger)
        {
            GuestOrder.Info.Clear();
        }
        // A pending drink stun fires on this serve and freezes phase 1 patience for DrinkStun_Time
        // seconds.
        if (DrinkStun)
        {
            DrinkStun = false;
            DrinkStun_Timer = DrinkStun_Time;
            SpecialAnimator.Play("通用动画_晕眩");
        }
        //判断是否将顾客的餐品全部完成
        bool Completed = true;
        if (GuestOrder.Info.Count > 0)
        {
            Completed = false;
        }
        // While orders are still open, a pending drink change converts the remaining order, once.
        if (!Completed && Drink_Change)
        {
            Drink_Change = false;
            MealEffectInfo_Manager.Instance.Cmd_ChangeOrderToDrink(this);
        }
        if (Completed)
        {
            // On completion, the per-order tips collected so far get +1 when the meal data panel
            // is active and may double on a DoubleTip percent roll. They then drop at the guest's
            // stay point.
            if (QuestEventManager.Instance.TipMode && GiveTip)
            {
                if (MenuPanel_MealDataConfirm.Instance.SetActive)
                {
                    TotalTipCount += 1;
                }
                if (Random.Range(0, 100) < DoubleTip)
                {
                    TotalTipCount *= 2;
                }
                QuestData_GameFinishInfo_Tip.Instance.Cmd_DropTip(StayPoint, TotalTipCount);
                TotalTipCount = 0;
            }

            if (Manager.Manager.LikeMode)
            {
                if (ComboManager.Instance != null)
                {
                    ComboManager.Instance.Cmd_CombeActive();
                    ComboManager.Instance.Cmd_LikeFly(this.gameObject);
                }
            }
            // A type 0 guest of difficulty -1 counts toward the top-time chip.
            if (CurrectGuestInfo.GuestType == 0)
            {
                if (CurrectGuestInfo.GuestHard == -1)
                {
                    if (LvUp_TopTimeChip.Instance != null)
                    {
                        LvUp_TopTimeChip.Instance.NowGuestCount += 1;
                    }
                }
            }
            // Combo chip coins are paid once per completed guest, with +1 when the meal data panel
            // is active.
            int TotalComboCoin = Cmd_ComboChipConfirm();
            if (MenuPanel_MealDataConfirm.Instance.SetActive)
            {
                TotalComboCoin++;
            }
            OrderComplete = true;
            // The next phase depends on type. Type 2 waits 5 s for a click and keeps its hidden
            // coins, and type 3 starts the payout roll. Types 9, 11, 22, 23 and 29 take timed
            // exits, and 15 refreshes its order until its completion count reaches the maximum.
            // Type 19 in fake mode gets chocolate instead of coins. Types 20 and 28 park in 13 and
            // 20, which have no case in Update, and most others leave.
            switch (CurrectGuestInfo.GuestType)
            {
                ///////////////////////////////////////////////////////
                case 2:
                    HideCoin += TotalComboCoin;
                    GuestPhase = 3;
                    Timer = 0f;
                    KeepTime = 5;
                    break;
                ////////////
                case 3:
                    HideCoin += TotalComboCoin;
                    PaySelection = Random.Range(0, 4);
                    GuestPhase = 6;
                    Timer = 0f;
                    KeepTime = 5;
                    HoldTimer = HoldTime;
                    P_ChangeSelection = true;
                    break;
                case 9:
                    Cmd_CoinDrop_Confirm(TotalComboCoin, 0);
                    GuestPhase = 7;
                    Timer = 0f;
                    KeepTime = 3f;
                    break;
                case 11:
                    Cmd_CoinDrop_Confirm(TotalComboCoin, 0);
                    GuestPhase = 9;
                    KeepTime = Timer = GetComponent<GuestAction_BarnacleBoy_WS>().EatingTime;
                    break;
                case 12:
                    Cmd_CoinDrop_Confirm(TotalComboCoin, 0);
                    GuestPhase = 10;
                    break;
                case 15:
                    if (GetComponent<GuestAction_MermaidMan_WS>().NowCompleteCount < GetComponent<GuestAction_MermaidMan_WS>().MaxCompleteCount)
                    {
                        GetComponent<GuestAction_MermaidMan_WS>().NowCompleteCount++;
                        GetComponent<GuestAction_MermaidMan_WS>().Cmd_RefreshOrder();
                    }
                    else
                    {
                        GuestPhase = 2;
                    }
                    Cmd_CoinDrop_Confirm(TotalComboCoin, 0);
                    break;
                case 19:
                    if (GetComponent<GuestAction_Salesman_WS>().FakeMode)
                    {
                        GetComponent<GuestAction_Salesman_WS>().Cmd_GetChoco();
                    }
                    else
                    {
                        Cmd_CoinDrop_Confirm(TotalComboCoin, 0);
                    }
                    GuestPhase = 2;
                    break;
                case 20:
                    Cmd_CoinDrop_Confirm(TotalComboCoin, 0);
                    GuestPhase = 13;
                    break;
                case 22:
                    Cmd_CoinDrop_Confirm(TotalComboCoin, 0);
                    Timer = 0f;
                    KeepTime = 2f;
                    GuestPhase = 14;
                    break;
                case 23:
                    Cmd_CoinDrop_Confirm(TotalComboCoin, 0);
                    if (GetComponent<GuestAction_Gold_WS>().Active && !GetComponent<GuestAction_Gold_WS>().BBQCoverEvent.PremiseEvent.Active)
                    {
                        Timer = 0f;
                        KeepTime = 15f;
                        GuestPhase = 15;
                    }
                    else
                    {
                        GuestPhase = 2;
                    }
                    break;
                case 28:
                    Cmd_CoinDrop_Confirm(TotalComboCoin, 0);
                    GuestPhase = 20;
                    break;
                case 29:
                    Cmd_CoinDrop_Confirm(TotalComboCoin, 0);
                    if (GetComponent<GuestAction_Adventurer_WS>().TakeConch)
                    {
                        GuestPhase = 21;
                        Timer = 0f;
                        KeepTime = 2f;
                    }
                    else
                    {
                        GuestPhase = 2;
                    }
                    break;
                case 999:
                    Cmd_CoinDrop_Confirm(TotalComboCoin, 0);
                    GuestPhase = 999;
                    break;
                default:
                    Cmd_CoinDrop_Confirm(TotalComboCoin, 0);
                    GuestPhase = 2;
                    break;
            }
            // With cooker type 1, the drops above were only summed into TotalCoinCount. This Type
            // -1 call drops that total at once, and the counter is then cleared.
            Cmd_CoinDrop_Confirm(TotalCoinCount, -1);
            TotalCoinCount = 0;
            Manager.Cmd_NaNGuestConfirm();
        }
        // Coral overrides whatever phase was just chosen and holds the guest in phase -500, even
        // if nothing was served on this call.
        if (GetCoral)
        {
            GetCoral = false; 
            GuestPhase = -500;
        }
        return CompareDone;
    }
    /// <summary>
    /// Set once the jungle burger's ExtraRate cut has been applied.
    /// </summary>
    [Tooltip("是否结算了丛林汉堡")]
    private bool JungleBurger;

    #endregion

    #region 金币方法
    /// <summary>
    /// Only workshop mode 0 drops coins; any other mode has no case and does nothing. Value is
    /// split greedily into 10, 5, 2 and 1 pieces, so 18 drops 10, 5, 2 and 1, and a value of 0 or
    /// less drops nothing. With cooker type 1, a call whose Type is not -1 only adds to
    /// TotalCoinCount, and a Type -1 call drops its value.
    /// </summary>
    public override void Cmd_CoinDrop_Confirm(int Value, int Type)
    {
        switch (WorkShop_Manager.Instance.NowSelectMode)
        {

            case 0:
                if (WorkShop_Manager.Instance.NowSelectCookerType != 1)
                {
                    int RestValue = Value;
                    while (RestValue > 0)
                    {
                        if (RestValue >= 10)
                        {
                            RestValue -= 10;
                            Cmd_LootDrop(10);
                            continue;
                        }
                        if (RestValue >= 5)
                        {
                            RestValue -= 5;
                            Cmd_LootDrop(5);
                            continue;
                        }
                        if (RestValue >= 2)
                        {
                            RestValue -= 2;
                            Cmd_LootDrop(2);
                            continue;
                        }
                        RestValue -= 1;
                        Cmd_LootDrop(1);
                    }
                }
                else
                {
                    if (Type != -1)
                    {
                        TotalCoinCount += Value;
                    }
                    else
                    {
                        int RestValue = Value;
                        while (RestValue > 0)
                        {
                            if (RestValue >= 10)
                            {
                                RestValue -= 10;
                                Cmd_LootDrop(10);
                                continue;
                            }
                            if (RestValue >= 5)
                            {
                                RestValue -= 5;
                                Cmd_LootDrop(5);
                                continue;
                            }
                            if (RestValue >= 2)
                            {
                                RestValue -= 2;
                                Cmd_LootDrop(2);
                                continue;
                            }
                            RestValue -= 1;
                            Cmd_LootDrop(1);
                        }
                    }
                }
                break;

        }
    }
    /// <summary>
    /// Takes a coin from the buffer pool through the callback, places it under the coin grid near
    /// the guest's coin point, and sets its value. The x offset spreads both ways, while y only
    /// moves upward.
    /// </summary>
    public override void Cmd_LootDrop(int CoinValue)
    {
        //从缓存池中取出金币实体
        SingletonBase<BufferPoolManager>.GetInstance().GetObj("Prefab/Coin", Coin =>
        {
            Coin.transform.SetParent(CoinRangeInfo.Coin_Grid.transform);
            Coin.transform.localScale = new Vector3(1, 1, 1);
            Vector2 DropPosition = Manager.CoinPoint[StayPoint].transform.GetComponent<RectTransform>().anchoredPosition;
            DropPosition.x = Random.Range(DropPosition.x - Manager.CoinRandomValue.x, DropPosition.x + Manager.CoinRandomValue.x);
            DropPosition.y = Random.Range(DropPosition.y, DropPosition.y + Manager.CoinRandomValue.y);
            Coin.transform.GetComponent<RectTransform>().anchoredPosition = DropPosition;
            GuestAction_UI_Coin Money = Coin.GetComponent<GuestAction_UI_Coin>();
            Money.Refresh = true;
            Money.Type = 0;
            Money.CoinValue = CoinValue;
        });
    }
    #endregion

    #region 压餐品方法
    /// <summary>
    /// Finishes every unserved order at once, at full value and without a tray. Each order adds its
    /// ExtraValue plus MaxCount × Score of its items, plus 1 while a combo is active. Orders are
    /// marked Get but stay in the list, and ComboList is not extended, so combo chips count only
    /// orders served earlier.
    /// </summary>
    public override void Cmd_GetChoco()
    {
        float TotalValue = 0;
        int ComboValue = 0;
        int OrderCount = 0;
        foreach (OrderInfo Order in GuestOrder.Info)
        {
            if (!Order.Get)
            {
                TotalValue += Order.ExtraValue;
                foreach (Data_Trans Trans in Order.OrderList)
                {
                    TotalValue += Trans.MaxCount * Trans.Score;
                }
                //处理连击效果
                OrderCount++;
                ComboValue++;
                Order.Get = true;
                if (ComboManager.Instance != null && ComboManager.Instance.NowCombeCount > 0)
                {
                    TotalValue++;
                    ComboValue++;
                }
                if (QuestEventManager.Instance.TipMode && GiveTip)
                {
                    TotalTipCount += QuestData_GameFinishInfo_Tip.Instance.Cmd_TipValueConfirm(Order.OrderType);
                }
            }
        }
        // Scaled by PayRateValue, then truncated when it is dropped: 20.7 pays 20.
        TotalValue *= PayRateValue;
        if (QuestEventManager.Instance.TipMode && GiveTip)
        {
            QuestData_GameFinishInfo_Tip.Instance.Cmd_DropTip(StayPoint, TotalTipCount);
            TotalTipCount = 0;
        }
        if (RogueMode_Manager.Instance != null)
        {
            RogueMode_Manager.Instance.Cmd_RogueMode_GetScore(OrderCount);
        }

        OrderComplete = true;
        GetChoco = true;
        // Unlike normal serving, combo activation and like mode apply once for the whole call.
        int TotalComboCoin = Cmd_ComboChipConfirm();
        if (ComboManager.Instance != null)
        {
            ComboManager.Instance.Cmd_CombeActive();
        }
        if (ComboManager.Instance != null)
        {
            if (Manager.Manager.LikeMode)
            {
                ComboManager.Instance.Cmd_LikeFly(this.gameObject);
            }
        }
        TakeOrderEvent.PremiseEvent.Active = true;
        if (CurrectGuestInfo.GuestType == 0)
        {
            if (CurrectGuestInfo.GuestHard == -1)
            {
                if (LvUp_TopTimeChip.Instance != null)
                {
                    LvUp_TopTimeChip.Instance.NowGuestCount += 1;
                }
            }
        }
        // The type branches mirror those after a completed serve, except that the value and the
        // combo coins are dropped in two separate calls. Type 3 banks both in HideCoin, and type 2
        // takes the default branch.
        switch (CurrectGuestInfo.GuestType)
        {
            case 3:
                HideCoin += (int)TotalValue + TotalComboCoin;
                PaySelection = Random.Range(0, 4);
                GuestPhase = 6;
                Timer = 0f;
                KeepTime = 5;
                break;
            case 9:
                Cmd_CoinDrop_Confirm((int)TotalValue, 0);
                Cmd_CoinDrop_Confirm(TotalComboCoin, 0);
                GuestPhase = 7;
                Timer = 0f;
                KeepTime = 2f;
                break;
            case 11:
                Cmd_CoinDrop_Confirm((int)TotalValue, 0);
                Cmd_CoinDrop_Confirm(TotalComboCoin, 0);
                GuestPhase = 9;
                KeepTime = Timer = GetComponent<GuestAction_BarnacleBoy_WS>().EatingTime;
                break;
            case 12:
                Cmd_CoinDrop_Confirm((int)TotalValue, 0);
                Cmd_CoinDrop_Confirm(TotalComboCoin, 0);
                GuestPhase = 10;
                break;
            case 15:
                if (GetComponent<GuestAction_MermaidMan_WS>().NowCompleteCount < GetComponent<GuestAction_MermaidMan_WS>().MaxCompleteCount)
                {
                    GetComponent<GuestAction_MermaidMan_WS>().NowCompleteCount++;
                    GetComponent<GuestAction_MermaidMan_WS>().Cmd_RefreshOrder();
                }
                else
                {
                    GuestPhase = 2;
                }
                Cmd_CoinDrop_Confirm((int)TotalValue, 0);
                Cmd_CoinDrop_Confirm(TotalComboCoin, 0);
                break;
            case 19:
                if (!GetComponent<GuestAction_Salesman_WS>().FakeMode)
                {
                    Cmd_CoinDrop_Confirm((int)TotalValue, 0);
                    Cmd_CoinDrop_Confirm(TotalComboCoin, 0);
                }
                else
                {
                    GetComponent<GuestAction_Salesman_WS>().Cmd_GetChoco();
                }
                GuestPhase = 2;
                break;
            case 20:
                Cmd_CoinDrop_Confirm((int)TotalValue, 0);
                Cmd_CoinDrop_Confirm(TotalComboCoin, 0);
                GuestPhase = 13;
                break;
            case 22:
                Cmd_CoinDrop_Confirm((int)TotalValue, 0);
                Cmd_CoinDrop_Confirm(TotalComboCoin, 0);
                Timer = 0f;
                KeepTime = 2f;
                GuestPhase = 14;
                break;
            case 23:
                Cmd_CoinDrop_Confirm((int)TotalValue, 0);
                Cmd_CoinDrop_Confirm(TotalComboCoin, 0);
                if (GetComponent<GuestAction_Gold_WS>().Active && !GetComponent<GuestAction_Gold_WS>().BBQCoverEvent.PremiseEvent.Active)
                {
                    Timer = 0f;
                    KeepTime = 15f;
                    GuestPhase = 15;
                }
                else
                {
                    GuestPhase = 2;
                }
                break;
            case 28:
                Cmd_CoinDrop_Confirm((int)TotalValue, 0);
                Cmd_CoinDrop_Confirm(TotalComboCoin, 0);
                GetComponent<GuestAction_Cooker_WS>().Cmd_GetIceCtream(1);
                GuestPhase = 20;
                break;
            case 999:
                Cmd_CoinDrop_Confirm((int)TotalValue, 0);
                Cmd_CoinDrop_Confirm(TotalComboCoin, 0);
                GuestPhase = 999;
                break;
            default:
                Cmd_CoinDrop_Confirm((int)TotalValue, 0);
                Cmd_CoinDrop_Confirm(TotalComboCoin, 0);
                GuestPhase = 2;
                break;

        }
        // Flushes whatever cooker type 1 held back during the drops above.
        Cmd_CoinDrop_Confirm(TotalCoinCount, -1);
        TotalCoinCount = 0;
    }
    /// <summary>
    /// Total drain added while DangerRate is above 0, removed all at once when it returns to 0.
    /// </summary>
    [Tooltip("章鱼哥和威廉对骂时增加的耐心损耗")]
    private float KillerValue;

    /// <summary>
    /// Seconds since the last 0.01 danger step.
    /// </summary>
    [Tooltip("章鱼哥和威廉对骂时增加的耐心损耗的计时器")]
    private float KillerTimer;
    #endregion
    #region 连击芯片方法

    /// <summary>
    /// Tally entry: one order type and how many times it appears in ComboList.
    /// </summary>
    private class CountInfo
    {
        public string Type;
        public int Count;
    }
    /// <summary>
    /// Pays for full groups of same-type served orders: groups of 3 at level 1 and pairs at level
    /// 2; only these two levels set a group size. ComboList A, A, A, A, B, B pays 3 at level 1
    /// (four A make one group, two B make none) and 6 at level 2. Level 0 pays nothing.
    /// </summary>
    public override int Cmd_ComboChipConfirm()
    {
        if (ComboChipEvent_Lv > 0)
        {
            int NeedValue = 0;
            switch (ComboChipEvent_Lv)
            {
                case 1:
                    NeedValue = 3;
                    break;
                case 2:
                    NeedValue = 2;
                    break;
            }
            List<CountInfo> CountList = new List<CountInfo>();
            foreach (string T in ComboList)
            {
                bool IsCount = false;
                foreach (CountInfo TT in CountList)
                {
                    if (T == TT.Type)
                    {
                        TT.Count++;
                        IsCount = true;
                        break;
                    }
                }
                if (!IsCount)
                {
                    CountInfo New = new CountInfo();
                    New.Type = T;
                    New.Count = 1;
                    CountList.Add(New);
                }
            }
            int TotalCoin = 0;
            foreach (CountInfo TT in CountList)
            {
                TotalCoin += TT.Count / NeedValue * NeedValue;
            }

            return TotalCoin;
        }
        return 0;
    }
    #endregion

    #region 冰淇淋方法
        #region 冰淇淋参数配置
    /// <summary>
    /// TakeIceCreamTime is 3 s plus the ice cream machine's current level, so level 2 gives 5 s.
    /// Without that upgrade info it stays at 3.
    /// </summary>
    public override void Cmd_IceCreamInfoConfirm()
    {
        HaveIceCreamEvent.PremiseEventID = "冰淇淋能够消耗";
        HaveIceCreamEvent.Cmd_LoadEvent();
        TakeIceCreamEvent.PremiseEventID = "冰淇淋出库";
        TakeIceCreamEvent.Cmd_LoadEvent();
        TakeIceCreamTime = 3;
        LvUpInfo ICM = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo("冰淇淋机");
        if (ICM != null)
        {
            TakeIceCreamTime += ICM.NowLv;
        }
    }

    #endregion
    #endregion

    #region 按下泡泡上士方法
    /// <summary>
    /// Acts only in phase 3. If a pickle was served, the guest drops all hidden coins at once (Type
    /// -1 skips cooker-mode holding) and leaves after 2 s. Otherwise 2 income is taken and the
    /// guest leaves.
    /// </summary>
    public override void Cmd_ButtonDown_BubbleBass()
    {
        if (GuestPhase == 3)
        {
            if (HavePickle)
            {
                GuestPhase = 4;
                Timer = 0;
                KeepTime = 2;
                Cmd_CoinDrop_Confirm(HideCoin, -1);
            }
            else
            {
                QuestEventManager.Instance.Cmd_GetIncome(-2);
                GuestPhase = 2;
            }

        }
    }
    #endregion

    #region 按下派大星方法
    /// <summary>
    /// Skips the rest of the 5 s wait, so the current PaySelection pays out on the next Update.
    /// </summary>
    public override void Cmd_ButtonDown_PatrickStar()
    {
        if (GuestPhase == 6)
        {
            Timer = KeepTime;
        }
    }

    /// <summary>
    /// Pays the rolled choice: 0 creates the gold prefab worth Value near the coin point, 1 adds an
    /// item to the item manager at the jellyfish position, 2 spawns a heart there, and 3 creates a
    /// diamond. Unlike Cmd_LootDrop, these are new instances rather than pooled ones, and y spreads
    /// both up and down.
    /// </summary>
    public override void Cmd_LootDrop_PatrickStar(int PaySelection, int Value)
    {
        switch (PaySelection)
        {
            case 0:
                GameObject Gold = GameObject.Instantiate(PayItemPrefabList[PaySelection], CoinRangeInfo.Coin_Grid.transform);
                Gold.transform.localScale = new Vector3(1, 1, 1);
                Vector2 DropPosition = Manager.CoinPoint[StayPoint].transform.GetComponent<RectTransform>().anchoredPosition;
                DropPosition.x = Random.Range(DropPosition.x - Manager.CoinRandomValue.x, DropPosition.x + Manager.CoinRandomValue.x);
                DropPosition.y = Random.Range(DropPosition.y - Manager.CoinRandomValue.y, DropPosition.y + Manager.CoinRandomValue.y);
                Gold.transform.GetComponent<RectTransform>().anchoredPosition = DropPosition;
                Gold.GetComponent<GuestAction_UI_Coin>().CoinValue = Value;
                break;
            case 1:
                SandyItemManager.Instance.Cmd_AddItem("派大星身份证", 1, JallyfishCreatPos);
                break;
            case 2:
                GameObject Heart = GameObject.Instantiate(PayItemPrefabList[PaySelection], AnimationRangeInfo.Animation_Grid.transform);
                Heart.transform.position = JallyfishCreatPos.transform.position;
                break;
            case 3:
                GameObject Diamond = GameObject.Instantiate(PayItemPrefabList[3], CoinRangeInfo.Coin_Grid.transform);
                Diamond.transform.localScale = new Vector3(1, 1, 1);
                Vector2 DiamondDropPosition = Manager.CoinPoint[StayPoint].transform.GetComponent<RectTransform>().anchoredPosition;
                DiamondDropPosition.x = Random.Range(DiamondDropPosition.x - Manager.CoinRandomValue.x, DiamondDropPosition.x + Manager.CoinRandomValue.x);
                DiamondDropPosition.y = Random.Range(DiamondDropPosition.y - Manager.CoinRandomValue.y, DiamondDropPosition.y + Manager.CoinRandomValue.y);
                Diamond.transform.GetComponent<RectTransform>().anchoredPosition = DiamondDropPosition;
                GuestAction_UI_Coin D = Diamond.GetComponent<GuestAction_UI_Coin>();
                D.CoinValue = Value;
                // In the tip mode (the workshop's mode 1) a diamond is worth a fixed 5 of type 3,
                // whatever the value passed in.
                if (WorkShop_Manager.Instance.NowSelectMode == 1)
                {
                    D.CoinValue = 5;
                    D.Type = 3;
                }
                break;
        }
    }
    #endregion

    #region 回头点单的方法
    /// <summary>
    /// Makes a served guest order again instead of being destroyed. It rejoins the lists and its
    /// line, gets a new random order for its difficulty and refreshes the order UI. Patience and
    /// tipping are restored, and it walks from its current spot to its stay point through phase 0.
    /// </summary>
    public override void Cmd_BackForOrder()
    {

        DrinkValue = 0;
        OrderComplete = false;
        GuestArt.raycastTarget = true;
        Manager.GuestList.Add(this.gameObject);
        this.gameObject.transform.SetAsFirstSibling();
        Manager.GuestLineList[StayPoint].GuestList.Add(this);
        SkillMode = false;
        LeaveAction = false;
        GiveTip = true;
        GuestOrder = OrderManager.Instance.Cmd_RandomOrder(CurrectGuestInfo.GuestHard);
        GetComponentInChildren<GuestAction_UI_Order>().Cmd_ShowOrderInfo();
        Timer = 0f;
        KeepTime = BaseKeepTime;
        StartPoint = GuestRect.anchoredPosition;
        followPosition = PlayerDataManager.Instance.PointCounts[StayPoint].GetComponent<RectTransform>().anchoredPosition;
        NowMoveDis = 0;
        MoveDis = Vector2.Distance(StartPoint, followPosition);
        GuestPhase = 0;
        PlayerDataManager.Instance.Cmd_TopLineConfirm();
    }
    #endregion

    #region 订单最大数量
    /// <summary>
    /// Called every frame. Orders beyond 10 are trimmed from the end, so 13 orders lose the last 3,
    /// and the order UI is redrawn only when something was removed.
    /// </summary>
    public override void Cmd_MaxOrderConfirm()
    {
        //订单数量限制在为10个以内
        if (GuestOrder.Info.Count > 10)
        {
            int NeedRemoveCount = GuestOrder.Info.Count - 10;
            for (int A = 0; A < NeedRemoveCount; A++)
            {
                GuestOrder.Info.RemoveAt(GuestOrder.Info.Count - 1);
            }
            GetComponentInChildren<GuestAction_UI_Order>().Cmd_ShowOrderInfo();
        }
    }
    #endregion
}
