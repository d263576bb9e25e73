/*
 * Drives a Spine-animated character that, once the loading bar is done and a quest has started,
 * waits a timed interval and then launches one of three skills at random, never repeating the
 * previous one. Update dispatches on DutchmanStatus to a per-skill method each frame. Each skill
 * is a small phase machine. Its phase is advanced by that per-frame method, by the Spine Complete
 * callbacks wired in Start, and by button-down handlers that count clicks to drive the character
 * away. Each skill marks its tutorial entry as taught, saves it, and ends by returning
 * DutchmanStatus to 0.
 */
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;
using UnityEngine.UI;
using Spine;

public class FlyingDutchman_Manager_WS : FlyingDutchman_Manager
{
    //取得顾客数据管理器
    [Tooltip("获取顾客数据管理器")]
    PlayerDataManager playerDataManager;

    bool refreshGreenLightUnit;
    /// <summary>
    /// Stays false until Cmd_Skill03_InventoryConfirm has bound four gear lights; until then Update
    /// does nothing else.
    /// </summary>
    bool FirstActive;
    /// <summary>
    /// Latches true on the first frame the loading bar is not loading and is never reset in this
    /// class.
    /// </summary>
    bool GameStart;

    /// <summary>
    /// Hold the entries of the reversed exit animations so the Spine callbacks can clear their
    /// Reverse flag during cleanup.
    /// </summary>
    TrackEntry Entry_01;
    TrackEntry Entry_02;
    TrackEntry Entry_03;

    /// <summary>
    /// Keeps a single instance: a second copy destroys only this component, not its GameObject, and
    /// returns before registering itself.
    /// </summary>
    private void Awake()
    {
        if(FlyingDutchman_Manager.Instance != null)
        {
            Destroy(this);
            return;
        }
        FlyingDutchman_Manager.Instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        playerDataManager = PlayerDataManager.Instance;

        // Map 2 uses a fixed 2-second wait; other maps start from WaitingTime_Start.
        if(WorkShop_Manager.Instance.NowSelectMap == 2)
        {
            WaitingTime = 2;
        }
        else
        {
            WaitingTime = WaitingTime_Start;
        }
        WaitingTimer = 0;
        Skill01_CurrectSpine.gameObject.SetActive(false);
        Skill01_Button.SetActive(false);
        // Every Complete event of this skeleton, including each finished pass of a looping
        // animation, feeds skill 1's phase machine.
        Skill01_CurrectSpine.AnimationState.Complete += delegate (TrackEntry trackEntry)
        {
            Cmd_Skill_01_SpineStatusConfirm();
        };
        // The premise event resolved here is switched on while the skill is active and off again
        // when it ends.
        Skill01_Event.PremiseEvent = EventCenter.Instance.Cmd_ReturnCurrectEvent(Skill01_Event.PremiseEventID);

        // Tutorial records are looked up by name and are later marked as taught and saved.
        Skill01_TeachData = QuestData_Calculator.Instance.AllTeachStatus.Cmd_FindTeachInfo("飞天魔鬼教程1");

        Skill02_CurrectSpine.gameObject.SetActive(false);
        Skill02_Button.SetActive(false);
        Skill02_CurrectSpine.AnimationState.Complete += delegate (TrackEntry trackEntry)
        {
            Cmd_Skill_02_SpineStatusConfirm();
        };
        Skill02_Event.PremiseEvent = EventCenter.Instance.Cmd_ReturnCurrectEvent(Skill02_Event.PremiseEventID);

        Skill02_TeachData = QuestData_Calculator.Instance.AllTeachStatus.Cmd_FindTeachInfo("飞天魔鬼教程2");

        Skill03_CurrectSpine.gameObject.SetActive(false);
        Skill03_Button.SetActive(false);
        Skill03_CurrectSpine.AnimationState.Complete += delegate (TrackEntry trackEntry)
        {
            Cmd_Skill_03_SpineStatusConfirm();
        };
        Skill03_Event.PremiseEvent = EventCenter.Instance.Cmd_ReturnCurrectEvent(Skill03_Event.PremiseEventID);

        Skill03_TeachData = QuestData_Calculator.Instance.AllTeachStatus.Cmd_FindTeachInfo("飞天魔鬼教程3");

        // Called once here and then every frame from Update until four gear lights are bound.
        Cmd_Skill03_InventoryConfirm();

        // WaitingTime_Final is the interval the idle state actually waits; each skill launch
        // raises it to at least 2 seconds.
        WaitingTime_Final = WaitingTime;
    }

    // Update is called once per frame
    void Update()
    {
        if (!FirstActive)
        {
            Cmd_Skill03_InventoryConfirm();
            return;
        }

        if(!LoadBar_Manager.Instance.NowLoading && !GameStart)
        {
            GameStart = true;
        }

        if (!GameStart)
        {
            return;
        }

        // Status 0 is idle, and 1, 2 and 3 run the matching skill every frame until its cleanup
        // sets the status back to 0.
        switch (DutchmanStatus)
        {
            case 0:
                if(QuestEventManager.Instance.QuestStart)
                {
                    WaitingTimer += Time.deltaTime;

                    if (WaitingTimer >= WaitingTime_Final)
                    {
                        WaitingTimer = 0;
                        // Example: SkillIDs {1,2,3} with BeforeSkill 2 leaves {1,3}. If SkillIDs
                        // holds only the previous skill, the list is empty, the status stays 0 and
                        // a full new wait starts because the timer was already reset.
                        List<int> RandomList = new List<int>();

                        foreach (var i in SkillIDs)
                        {
                            if (i != BeforeSkill)
                            {
                                RandomList.Add(i);
                            }
                        }

                        if (RandomList.Count > 0)
                        {
                            DutchmanStatus = RandomList[Random.Range(0, RandomList.Count)];
                            BeforeSkill = DutchmanStatus;
                        }
                    }
                }
                break;
            case 1:
                Cmd_Skill_01_CleanMoney();
                break;
            case 2:
                Cmd_Skill_02_ChangeOrder();
                break;
            case 3:
                Cmd_Skill_03_GuestForm();
                break;
        }
    }
    //技能1_付完钱给我滚
    public override void Cmd_Skill_01_CleanMoney()
    {
        // Phase 0 launches, 1 waits for the entrance animation, 2 charges while counting clicks, 3
        // holds after the release, and 4 waits for the reversed entrance to finish.
        switch (Skill01_Phase)
        {
            case 0:
                // With three or fewer children under the coin grid the skill is skipped. Setting
                // WaitingTimer to WaitingTime lets the idle state pick again on the next frame
                // whenever WaitingTime_Final still equals WaitingTime.
                if (CoinRangeInfo.Coin_Grid.transform.childCount <= 3)
                {
                    DutchmanStatus = 0;
                    WaitingTimer = WaitingTime;
                    return;
                }
                SkillActiveCount++;

                if(WaitingTime_Final < 2)
                {
                    WaitingTime_Final = 2;
                }

                Skill01_ChargeTimer = 0;
                Skill01_ClickCount = 0;
                // Phase 1 ends in Cmd_Skill_01_SpineStatusConfirm when this non-looping entrance
                // animation completes.
                Skill01_CurrectSpine.gameObject.SetActive(true);
                Skill01_CurrectSpine.AnimationState.SetAnimation(0, "技能1_出现", false).Reverse = false;
                Skill01_Event.PremiseEvent.Active = true;

                GlobalInventory.Instance.SpeakEffectPlayer.PlayOneShot(EnterAudios[Random.Range(0, EnterAudios.Count)]);

                Skill01_Phase = 1;
                break;
            case 2:
                // If the charge time runs out before enough clicks arrive, the release happens.
                Skill01_ChargeTimer += Time.deltaTime;

                if(Skill01_ChargeTimer >= Skill01_ChargeTime)
                {
                    Skill01_HoldTimer = 0;
                    Skill01_HoldTime = 1;

                    Skill01_CurrectSpine.AnimationState.SetAnimation(0, "技能1_释放使桌面的钱消失", false);

                    // Only coins whose GuestAction_UI_Coin is not Active are struck; each gets a
                    // green thunder effect at its position and is flagged for destruction.
                    foreach(Transform i in CoinRangeInfo.Coin_Grid.transform)
                    {
                        if(i.GetComponent<GuestAction_UI_Coin>() != null && !i.GetComponent<GuestAction_UI_Coin>().Active)
                        {
                            GameObject GreenThunder = Instantiate(GreenThunder_Prefab, AnimationRangeInfo.Animation_Grid.transform);
                            GreenThunder.transform.position = i.transform.position;
                            i.GetComponent<GuestAction_UI_Coin>().CoinDestory = true;
                        }
                    }

                    GlobalShake.Play("场景_剧烈震动");

                    Skill01_Button.SetActive(false);

                    Skill01_Phase = 3;
                }

                //如果单次点击次数符合条件
                if (Skill01_ClickCount >= Skill01_ClickValue)
                {
                    Skill01_HoldTimer = 0;
                    Skill01_HoldTime = 1;
                    // The retreat plays the entrance animation backwards, and its completion in
                    // phase 4 triggers the cleanup.
                    Entry_01 = Skill01_CurrectSpine.AnimationState.SetAnimation(0, "技能1_出现", false);
                    Entry_01.Reverse = true;
                    Skill01_Button.SetActive(false);
                    Skill01_Event.PremiseEvent.Active = false;

                    // Driving the character away also counts as finishing the tutorial.
                    Skill01_TeachData.BeenTeach = true;
                    QuestData_Calculator.Instance.Cmd_SaveTeachData();

                    Skill01_Phase = 4;
                }
                break;
            case 3:
                // Phase 3 waits Skill01_HoldTime, 1 second, after the release animation starts and
                // then retreats.
                Skill01_HoldTimer += Time.deltaTime;

                if (Skill01_HoldTimer >= Skill01_HoldTime)
                {
                    Skill01_HoldTimer = 0;
                    Skill01_HoldTime = 1;

                    Entry_01 = Skill01_CurrectSpine.AnimationState.SetAnimation(0, "技能1_出现", false);
                    Entry_01.Reverse = true;
                    Skill01_Event.PremiseEvent.Active = false;

                    Skill01_TeachData.BeenTeach = true;
                    QuestData_Calculator.Instance.Cmd_SaveTeachData();
                    Skill01_Phase = 4;
                }
                break;
        }
    }

    //按钮按下
    public override void Cmd_Skill01_ButtonDown()
    {
        // Clicks count only during skill 1's charge phase. Each click restarts the looping
        // driven-away animation.
        if (DutchmanStatus == 1 && Skill01_Phase == 2)
        {
            Skill01_CurrectSpine.AnimationState.SetAnimation(0, "技能1_被驱赶", true);
            Skill01_ClickCount++;
        }
    }

    //骨骼状态确认
    public override void Cmd_Skill_01_SpineStatusConfirm()
    {
        // Phase 1 switches to the looping idle animation and moves to 2. In phase 2 every
        // completed loop, idle or driven-away, restores idle and shows the button, so the button
        // first appears after one full idle loop. Phase 3 ignores the release animation finishing.
        // Phase 4 resets the skill.
        switch (Skill01_Phase)
        {
            case 1:
                Skill01_CurrectSpine.AnimationState.SetAnimation(0, "技能1_待机", true);
                Skill01_Phase = 2;
                break;
            case 2:
                Skill01_CurrectSpine.AnimationState.SetAnimation(0, "技能1_待机", true);
                Skill01_Button.SetActive(true);
                break;
            case 3:
                break;
            case 4:
                Skill01_Phase = 0;
                Skill01_ChargeTimer = 0;
                Skill01_ClickCount = 0;
                Skill01_HoldTimer = 0;
                // The stored reversed entry has its flag cleared before the tracks are cleared.
                Entry_01.Reverse = false;

                Skill01_CurrectSpine.AnimationState.ClearTracks();
                Skill01_CurrectSpine.gameObject.SetActive(false);
                DutchmanStatus = 0;
                break;
        }
    }

    //技能2_你也配计算？试试极限计算吧
    public override void Cmd_Skill_02_ChangeOrder()
    {
        // Targets a guest that is waiting (GuestPhase 1) on the top line. Unless it is driven away
        // in time, it replaces that guest's order with a new random one. The phases match skill 1.
        switch (Skill02_Phase)
        {
            case 0:
                SelectGuest = null;
                List<GuestAction> RandomGuestList = new List<GuestAction>();

                foreach (var i in PlayerDataManager.Instance.GuestList)
                {
                    if (i.GetComponent<GuestAction>() != null)
                    {
                        GuestAction TargetGuest = i.GetComponent<GuestAction>();

                        if (TargetGuest.GuestPhase == 1 && TargetGuest.TopLineActive)
                        {
                            RandomGuestList.Add(TargetGuest);
                        }
                    }
                }

                // With no eligible guest the skill is skipped in the same way as skill 1.
                if (RandomGuestList.Count <= 0)
                {
                    DutchmanStatus = 0;
                    WaitingTimer = WaitingTime;
                    return;
                }

                SkillActiveCount++;

                if (WaitingTime_Final < 2)
                {
                    WaitingTime_Final = 2;
                }

                Skill02_ChargeTimer = 0;
                Skill02_ClickCount = 0;

                SelectGuest = RandomGuestList[Random.Range(0, RandomGuestList.Count)];               
                Skill02_ObjUnit.transform.position = SelectGuest.transform.position;
                Skill02_CurrectSpine.gameObject.SetActive(true);
                Skill02_CurrectSpine.AnimationState.SetAnimation(0, "技能2_出现", false).Reverse = false;
                // FlyingDutchman_Select marks the targeted order UI. It is cleared on both the
                // release path and the retreat path.
                SelectGuest.GetComponentInChildren<GuestAction_UI_Order>().FlyingDutchman_Select = true;
                Skill02_Event.PremiseEvent.Active = true;
                ChangeMineUnit.SetActive(true);
                ChangeMineUnit_Animator.Play("影响动画_等待");

                GlobalInventory.Instance.SpeakEffectPlayer.PlayOneShot(EnterAudios[Random.Range(0, EnterAudios.Count)]);

                Skill02_Phase = 1;
                break;
            case 2:
                Skill02_ChargeTimer += Time.deltaTime;

                if (Skill02_ChargeTimer >= Skill02_ChargeTime)
                {
                    Skill02_Phase = 3;

                    Skill02_HoldTimer = 0;
                    Skill02_HoldTime = 1;

                    Skill02_CurrectSpine.AnimationState.SetAnimation(0, "技能2_释放使一个客人需求重置", false);

                    // The new order uses the guest's own GuestHard, and the order UI is then
                    // redrawn to show it.
                    SelectGuest.GuestOrder = OrderManager.Instance.Cmd_RandomOrder(SelectGuest.CurrectGuestInfo.GuestHard);
                    SelectGuest.GetComponentInChildren<GuestAction_UI_Order>().Cmd_ShowOrderInfo();
                    SelectGuest.GetComponentInChildren<GuestAction_UI_Order>().FlyingDutchman_Select = false;

                    GlobalShake.Play("场景_剧烈震动");

                    ChangeMineUnit_Animator.Play("影响动画_触发");

                    Skill02_Button.SetActive(false);
                }
                else
                {
                    //如果单次点击次数符合条件，或客人已不在等待
                    if (Skill02_ClickCount >= Skill02_ClickValue || SelectGuest.GuestPhase != 1)
                    {
                        // The retreat also starts when the target's GuestPhase stops being 1, even
                        // with no clicks.
                        SelectGuest.GetComponentInChildren<GuestAction_UI_Order>().FlyingDutchman_Select = false;

                        Skill02_HoldTimer = 0;
                        Skill02_HoldTime = 1;
                        Entry_02 = Skill02_CurrectSpine.AnimationState.SetAnimation(0, "技能2_出现", false);
                        Entry_02.Reverse = true;
                        Skill02_Button.SetActive(false);

                        Skill02_Phase = 4;
                    }
                }
                break;
            case 3:
                // Same 1-second hold as skill 1 before the reversed exit.
                Skill02_HoldTimer += Time.deltaTime;

                if (Skill02_HoldTimer >= Skill02_HoldTime)
                {
                    Skill02_HoldTimer = 0;
                    Skill02_HoldTime = 1;
                    Entry_02 = Skill02_CurrectSpine.AnimationState.SetAnimation(0, "技能2_出现", false);
                    Entry_02.Reverse = true;

                    Skill02_Phase = 4;
                }
                break;
        }
    }

    //按钮按下
    public override void Cmd_Skill02_ButtonDown()
    {
        if (DutchmanStatus == 2 && Skill02_Phase == 2)
        {
            Skill02_CurrectSpine.AnimationState.SetAnimation(0, "技能2_被驱赶", true);
            Skill02_ClickCount++;
        }
    }

    //骨骼状态确认
    public override void Cmd_Skill_02_SpineStatusConfirm()
    {

        // Follows the same callback pattern as skill 1. Here the tutorial is marked taught in the
        // phase 4 cleanup, so both the release path and the retreat path mark it, and the impact
        // marker is hidden.
        switch (Skill02_Phase)
        {
            case 1:
                Skill02_CurrectSpine.AnimationState.SetAnimation(0, "技能2_待机",true);
                Skill02_Phase = 2;
                break;
            case 2:
                Skill02_CurrectSpine.AnimationState.SetAnimation(0, "技能2_待机", true);
                Skill02_Button.SetActive(true);
                break;
            case 3:
                break;
            case 4:
                Skill02_Phase = 0;
                Skill02_ChargeTimer = 0;
                Skill02_ClickCount = 0;
                Skill02_HoldTimer = 0;
                Entry_02.Reverse = false;

                Skill02_CurrectSpine.AnimationState.ClearTracks();
                Skill02_CurrectSpine.gameObject.SetActive(false);
                Skill02_Event.PremiseEvent.Active = false;

                Skill02_TeachData.BeenTeach = true;
                QuestData_Calculator.Instance.Cmd_SaveTeachData();
                ChangeMineUnit.SetActive(false);
                DutchmanStatus = 0;
                break;
        }
    }


    //技能3_让我来插个队
    public override void Cmd_Skill_03_GuestForm()
    {

        // Puts a special guest at the head of a line. Phases 2, 3 and 4 are entered through
        // Cmd_Skill03_LetGuestLeave, Cmd_Skill03_AllCleanEvent and Cmd_Skill03_CreatAgain. Phases
        // 1 to 3 jump to cleanup (7) once the inserted guest, SelfGuest, is null. Phase 4 instead
        // brings the character out over CoverSelection, and it must be clicked away (5 to 6)
        // first.
        switch (Skill03_Phase)
        {
            case 0:
                SelectGuest = null;
                List<GuestAction> GuestList = new List<GuestAction>();

                foreach (var i in PlayerDataManager.Instance.GuestList)
                {
                    if (i.GetComponent<GuestAction>() != null)
                    {
                        GuestAction TargetGuest = i.GetComponent<GuestAction>();

                        if (TargetGuest.GuestPhase == 1 && TargetGuest.TopLineActive)
                        {
                            GuestList.Add(TargetGuest);
                        }
                    }
                }

                int newID = -1;

                // A random waiting guest is pushed out: its speed triples, its order is hidden, it
                // is set to GuestPhase 2, and its line index is reused for the new guest.
                if (GuestList.Count > 0)
                {
                    SelectGuest = GuestList[Random.Range(0, GuestList.Count)];
                    SelectGuest.MoveSpeedRate *= 3f;
                    SelectGuest.HideOrder = true;
                    SelectGuest.GuestPhase = 2;
                    newID = SelectGuest.StayPoint;
                    SelectGuest.SpecialAnimator.Play("通用动画_下移");
                }
                else
                {
                    // Without a waiting guest a line index of 0, 1 or 2 is drawn, since the
                    // integer upper bound is exclusive.
                    newID = Random.Range(0, 3);
                }

                SkillActiveCount++;

                if (WaitingTime_Final < 2)
                {
                    WaitingTime_Final = 2;
                }

                GameObject NewGuest = Instantiate(Guest_FlyingDutchman_Prefab, playerDataManager.Guest_Grid.transform);
                playerDataManager.GuestList.Add(NewGuest);

                GuestAction NewGuestInfo = NewGuest.GetComponent<GuestAction>();
                // Inserting at index 0 puts the new guest at the head of that line, ahead of
                // everyone already queued.
                playerDataManager.GuestLineList[newID].GuestList.Insert(0, NewGuestInfo);
                NewGuestInfo.StayPoint = newID;
                NewGuestInfo.GuestPhase = 1;
                NewGuestInfo.Manager = playerDataManager;
                // The inserted guest's order is always drawn at difficulty 8.
                NewGuestInfo.CurrectGuestInfo.GuestHard = 8;
                SelfGuest = NewGuestInfo;
                NewGuestInfo.GuestOrder = OrderManager.Instance.Cmd_RandomOrder(NewGuestInfo.CurrectGuestInfo.GuestHard);

                // The new guest is placed directly at its line's point, and its start and end
                // points are taken from the first two MovePos entries.
                Vector2 NewGuestLocation = playerDataManager.PointCounts[newID].GetComponent<RectTransform>().anchoredPosition;
                NewGuestInfo.StartPoint = playerDataManager.MovePos[0].GetComponent<RectTransform>().anchoredPosition;
                NewGuestInfo.EndPoint = playerDataManager.MovePos[1].GetComponent<RectTransform>().anchoredPosition;
                NewGuestInfo.followPosition = NewGuestLocation;
                NewGuest.GetComponent<RectTransform>().anchoredPosition = NewGuestInfo.followPosition;
                // The top line is re-confirmed after the list changes so TopLineActive reflects
                // the new head.
                playerDataManager.Cmd_TopLineConfirm();

                Skill03_Event.PremiseEvent.Active = true;

                GlobalShake.Play("场景_剧烈震动");

                GlobalInventory.Instance.SpeakEffectPlayer.PlayOneShot(EnterAudios[Random.Range(0, EnterAudios.Count)]);

                Skill03_Phase = 1;
                break;
            case 1:
                // Phase 1 re-evaluates the target guest every frame until
                // Cmd_Skill03_LetGuestLeave moves the skill on.
                Cmd_Skill03_FindMaxGuest();

                if(SelfGuest == null)
                {
                    LeaveGuestUnitAnimator.Play("影响动画_隐藏");
                    Skill03_Phase = 7;
                }
                break;
            case 2:
                if (SelfGuest == null)
                {
                    selection.GreenLightImage.enabled = false;
                    selection.GearAni.Play("工作台_正常");

                    Skill03_Phase = 7;
                }
                break;
            case 3:
                // Counts down the 0.6 seconds set by Cmd_Skill03_AllCleanEvent. When it runs out,
                // the emptied gear's light goes off unless it is the same image as the cover
                // light, which must stay lit.
                if(HoldTime > 0)
                {
                    HoldTime -= Time.deltaTime;
                    if(HoldTime <= 0 && selection.GreenLightImage != CoverSelection.GreenLightImage)
                    {
                        selection.GreenLightImage.enabled = false;
                    }
                }

                if (SelfGuest == null)
                {
                    selection.GreenLightImage.enabled = false;
                    CoverSelection.GreenLightImage.enabled = false;

                    Skill03_Phase = 7;
                }
                break;
            case 4:
                if (SelfGuest == null)
                {
                    CoverSelection.GreenLightImage.enabled = false;
                    // CoverPoint is CoverSelection's GearGrid, and phase 5 moves the character
                    // onto it again every frame.
                    CoverPoint = CoverSelection.GearGrid;
                    Skill03_ObjUnit.transform.position = CoverPoint.transform.position;
                    Skill03_CurrectSpine.gameObject.SetActive(true);
                    Skill03_CurrectSpine.AnimationState.SetAnimation(0, "技能3_出现", false).Reverse = false;

                    Skill03_Phase = 5;
                }
                break;
            case 5:
                Skill03_ObjUnit.transform.position = CoverPoint.transform.position;

                // Enough clicks start the reversed exit. Its completion moves phase 6 to 7 in the
                // Spine callback.
                if (Skill03_ClickCount >= Skill03_ClickValue)
                {
                    CoverSelection.GreenLightImage.enabled = false;

                    Entry_03 = Skill03_CurrectSpine.AnimationState.SetAnimation(0, "技能3_出现", false);
                    Entry_03.Reverse = true;
                    Skill03_Button.SetActive(false);

                    Skill03_Phase = 6;
                }
                break;
            case 7:
                // Cleanup returns to idle and marks the tutorial taught, on every path that
                // reaches phase 7.
                DutchmanStatus = 0;

                Skill03_Phase = 0;
                Skill03_ChargeTimer = 0;
                Skill03_ClickCount = 0;

                Skill03_CurrectSpine.AnimationState.ClearTracks();
                Skill03_CurrectSpine.gameObject.SetActive(false);
                Skill03_Event.PremiseEvent.Active = false;

                Skill03_TeachData.BeenTeach = true;
                QuestData_Calculator.Instance.Cmd_SaveTeachData();
                break;
        }

        // Runs after every phase and hides the leave marker whenever either guest reference is
        // null.
        if(SelfGuest == null || NeedLeaveGuest == null)
        {
            LeaveGuestUnitAnimator.Play("影响动画_隐藏");
        }
    }

    //搜寻最帅的存在
    public override void Cmd_Skill03_FindMaxGuest()
    {
        // Picks the waiting top-line guest, other than SelfGuest, whose order has the most
        // entries. Ties keep the first one found in GuestList. The current target is sticky: it is
        // dropped only when it leaves the top line and replaced only by a strictly larger count.
        // Example: a target with 3 entries stays if the best found has 3, and is replaced if the
        // best has 4.
        if(NeedLeaveGuest == null)
        {
            NeedLeaveGuestCount = -1;
        }

        if(NeedLeaveGuest != null)
        {
            if(!NeedLeaveGuest.TopLineActive)
            {
                NeedLeaveGuest = null;
                NeedLeaveGuestCount = -1;
            }
        }

        // Starting from -1 lets a guest with an empty order still be chosen.
        int NowGuestCount = -1;
        GuestAction NowNeedLeaveGuest = null;

        foreach (var i in PlayerDataManager.Instance.GuestList)
        {
            if (i == null)
                continue;

            if (i.GetComponent<GuestAction>() != null)
            {
                GuestAction NowGuestAction = i.GetComponent<GuestAction>();

                if(NowGuestAction != SelfGuest && NowGuestAction.GuestPhase == 1 && NowGuestAction.TopLineActive)
                {
                    List<OrderInfo> CounteringGuestOrder = NowGuestAction.GuestOrder.Info;

                    if(CounteringGuestOrder.Count > NowGuestCount)
                    {
                        NowGuestCount = CounteringGuestOrder.Count;
                        NowNeedLeaveGuest = NowGuestAction;
                    }
                }
            }
        }

        if(NowGuestCount > NeedLeaveGuestCount)
        {
            NeedLeaveGuest = NowNeedLeaveGuest;
            NeedLeaveGuestCount = NowGuestCount;
        }

        // The marker follows the target only while the target has not started leaving (GuestPhase
        // 2).
        if(NeedLeaveGuest != null && NeedLeaveGuest.GuestPhase != 2)
        {
            LeaveGuestUnitAnimator.Play("影响动画_等待");
            LeaveGuestUnit.transform.position = NeedLeaveGuest.transform.position;
        }
        else
        {
            LeaveGuestUnitAnimator.Play("影响动画_隐藏");
        }
    }

    //让客人离开
    public override void Cmd_Skill03_LetGuestLeave()
    {
        // The target leaves at double speed with its order hidden. Its thunder effect is placed
        // 150 units above it in world position.
        if(NeedLeaveGuest != null)
        {
            GameObject GreenThunder = Instantiate(GreenThunder_Prefab, AnimationRangeInfo.Animation_Grid.transform);
            Vector2 GreenThunderLocation = NeedLeaveGuest.transform.position;
            GreenThunderLocation.y += 150;
            GreenThunder.transform.position = GreenThunderLocation;

            LeaveGuestUnitAnimator.Play("影响动画_触发");

            NeedLeaveGuest.SpecialAnimator.Play("通用动画_下移");
            NeedLeaveGuest.MoveSpeedRate *= 2f;
            NeedLeaveGuest.HideOrder = true;
            NeedLeaveGuest.GuestPhase = 2;
            PlayerDataManager.Instance.Cmd_TopLineConfirm();
        }

        GlobalShake.Play("场景_剧烈震动");

        // A gear qualifies if any of its inventories holds any item with Count above 0. The break
        // after adding adds each gear at most once.
        List<SceneGearInfo> CanCleanGear = new List<SceneGearInfo>();

        foreach (var i in GearInfoList)
        {
            foreach (var j in i.ContantInventory)
            {
                bool CanEvent = false;

                foreach (var k in j.ItemList)
                {
                    if(k.Count > 0)
                    {
                        CanEvent = true;
                        break;
                    }
                }

                if (CanEvent)
                {
                    CanCleanGear.Add(i);
                    break;
                }
            }
        }

        if(CanCleanGear.Count > 0)
        {
            // TestMode always uses index Skill03_2_Point into GearInfoList instead of a random
            // qualifying gear.
            if (!TestMode)
            {
                selection = CanCleanGear[Random.Range(0, CanCleanGear.Count)];
            }
            else
            {
                selection = GearInfoList[Skill03_2_Point];
            }
            selection.GreenLightImage.enabled = true;
        }

        // The phase becomes 2 even when no gear qualified, leaving selection as it was.
        Skill03_Phase = 2;
    }

    //库存确认
    public override void Cmd_Skill03_InventoryConfirm()
    {
        // Counts gears whose light image is bound, binding lazily any gear whose GameObject named
        // with the prefix plus GearID now exists. Binding caches the gear's inventories, shelves
        // and clearing event, then switches its light off. FirstActive is set only when the count
        // is exactly four.
        int Count = 0;
        foreach (var i in GearInfoList)
        {
            if (i.GreenLightImage != null)
            {
                Count += 1;
            }
            else
            {
                if (GameObject.Find("绿光元件_" + i.GearID) != null)
                {
                    i.ContantInventory = i.GearGrid.GetComponentsInChildren<EventUnit_Inventory>();
                    i.ContantShelves = i.GearGrid.GetComponentsInChildren<ShelvesManager>();
                    i.CurrectEvent.PremiseEvent = EventCenter.Instance.Cmd_ReturnCurrectEvent(i.CurrectEvent.PremiseEventID);

                    i.GreenLightImage = GameObject.Find("绿光元件_" + i.GearID).GetComponent<Image>();
                    i.GreenLightImage.enabled = false;
                    Count += 1;
                }
            }
        }

        if (Count == 4)
        {
            FirstActive = true;
        }
    }

    //将目标元件的事件库存清空
    public override void Cmd_Skill03_AllCleanEvent()
    {
        // Empties the selected gear by zeroing every item count and destroying every shelf icon,
        // walking children from last to first.
        foreach (var i in selection.ContantInventory)
        {
            foreach (var j in i.ItemList)
            {
                j.Count = 0;
            }
        }

        foreach (var i in selection.ContantShelves)
        {
            foreach (var j in i.ShelveList)
            {
                for (int k = j.Icon_Grid.transform.childCount - 1; k >= 0; k--)
                    Destroy(j.Icon_Grid.transform.GetChild(k).gameObject);
            }
        }

        selection.GearAni.Play("工作台_缩放动画");
        // The gear's clearing event is activated, and the inventory refresh flag and ChangeEvent
        // tell other listeners that the contents changed.
        selection.CurrectEvent.PremiseEvent.Active = true;

        GlobalInventory.Instance.refreshEvent = true;
        EventCenter.Instance.ChangeEvent.Invoke();

        HoldTime = 0.6f;

        // CoverSelection is drawn from all gears, so it can equal selection; phase 3 compares the
        // two images for that reason.
        CoverSelection = GearInfoList[Random.Range(0, GearInfoList.Count)];
        CoverSelection.GreenLightImage.enabled = true;
        Skill03_Phase = 3;
    }

    //重新创建元件
    public override void Cmd_Skill03_CreatAgain()
    {
        // Only shakes and enters phase 4; the character appears later, once SelfGuest is null.
        GlobalShake.Play("场景_剧烈震动");

        Skill03_Phase = 4;
    }

    //按钮按下
    public override void Cmd_Skill03_ButtonDown()
    {
        // Clicks count only while skill 3's character is blocking a gear in phase 5.
        if (DutchmanStatus == 3 && Skill03_Phase == 5)
        {
            Skill03_CurrectSpine.AnimationState.SetAnimation(0, "技能3_被驱赶", true);
            Skill03_ClickCount++;
        }
    }

    //骨骼状态确认
    public override void Cmd_Skill_03_SpineStatusConfirm()
    {
        // In phase 5 the finished entrance, and each completed driven-away loop, switch to the
        // looping blocking animation and show the button. In phase 6 the finished reversed exit
        // moves to phase 7, where the next Update call runs the cleanup.
        switch (Skill03_Phase)
        {
            case 5:
                Skill03_CurrectSpine.AnimationState.SetAnimation(0, "技能3_释放挡在一个操作台前面", true);
                Skill03_Button.SetActive(true);
                break;
            case 6:
                Skill03_Phase = 7;
                break;
        }
    }
}
