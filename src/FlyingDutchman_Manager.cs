/*
 * Runs a single scene-wide troublemaker that, once a quest is under way, repeatedly fires one of
 * three disruptive skills: wiping loose coins from the counter, re-rolling one waiting guest's
 * order, or pushing a guest out, taking its place in line and later covering a workstation. Update
 * does nothing until Cmd_Skill03_InventoryConfirm has bound four workstation lights and the load
 * bar has finished. While idle it fills a cooldown and then picks a random skill id other than the
 * last one. Each skill is a phase state machine moved along by three drivers: its per-frame
 * Cmd_Skill_0X method, the Spine Complete callback (SpineStatusConfirm), and a button handler that
 * counts interrupting clicks. For skill three, the moves from phase 1 to 2, 2 to 3 and 3 to 4
 * happen only in Cmd_Skill03_LetGuestLeave, Cmd_Skill03_AllCleanEvent and Cmd_Skill03_CreatAgain.
 * Every skill hands control back by setting DutchmanStatus to 0.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using UnityEngine.SceneManagement;

public class FlyingDutchman_Manager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake by the first instance; any later duplicate removes its own component.
    /// </summary>
    [Tooltip("单例化此脚本")]
    public static FlyingDutchman_Manager Instance;

    [Tooltip("获取顾客数据管理器")]
    PlayerDataManager playerDataManager;

    /// <summary>
    /// Base cooldown; Start shortens it per quest progress in map mode 2, with a floor of 2
    /// seconds.
    /// </summary>
    [Tooltip("技能之间的冷却时间")]
    public float WaitingTime_Start;
    /// <summary>
    /// Value computed in Start; also written into WaitingTimer when a skill cannot start, so that a
    /// retry comes almost at once.
    /// </summary>
    [Tooltip("技能之间的冷却时间")]
    public float WaitingTime;
    /// <summary>
    /// Interval the idle state really waits for. It is copied from WaitingTime at the end of Start,
    /// and each skill raises it to at least 2 when it activates.
    /// </summary>
    [Tooltip("最终冷却时间")]
    public float WaitingTime_Final;
    /// <summary>
    /// Incremented each time a skill actually starts, not when it aborts for lack of targets.
    /// </summary>
    [Tooltip("发动技能的次数")]
    public int SkillActiveCount;
    /// <summary>
    /// Advances only in idle state while the quest has started; reset to 0 when a skill is picked.
    /// </summary>
    [Tooltip("技能之间的冷却时间计时器")]
    public float WaitingTimer;

    [Tooltip("飞天魔鬼的技能ID列表，用于随机技能")]
    public List<int> SkillIDs;
    [Tooltip("飞天魔鬼的前一个技能的ID，用于随机技能")]
    public int BeforeSkill;

    [Tooltip("飞天魔鬼的当前状态。\n" +
        "   0：无行动\n" +
        "   1：吞钱行动\n" +
        "   2：重置客人需求行动\n" +
        "   3：点单行动")]
    public int DutchmanStatus;
    /// <summary>
    /// Plays the violent shake state on each skill release and on some skill-three steps.
    /// </summary>
    [Tooltip("全局的屏幕震动")]
    public Animator GlobalShake;
    /// <summary>
    /// One random clip is played on every skill activation.
    /// </summary>
    public List<AudioClip> EnterAudios;
    //——————————————————————————————————————
    [Header("测试用变量——————————————————————")]
    [Tooltip("测试模式")]
    public bool TestMode;
    /// <summary>
    /// In TestMode, this index into GearInfoList replaces the random workstation choice in
    /// Cmd_Skill03_LetGuestLeave.
    /// </summary>
    public int Skill03_2_Point;
    //——————————————————————————————————————
    bool FirstActive;
    /// <summary>
    /// Set once the load bar reports it is no longer loading, and never cleared again.
    /// </summary>
    bool GameStart;
    //——————————————————————————————————————
    [Header("技能：吞掉所有钱————————————————————————")]
    [Tooltip("一号技能的对应事件")]
    public PremiseEventInfo Skill01_Event;
    /// <summary>
    /// 0 checks and starts, 1 waits for the appearance animation, 2 charges and accepts clicks, 3
    /// holds after release, 4 waits for the reversed exit, then back to 0.
    /// </summary>
    [Tooltip("一号技能的阶段")]
    public int Skill01_Phase;
    [Tooltip("一号技能的充能时间")]
    public float Skill01_ChargeTime;
    [Tooltip("一号技能的充能时间计时器")]
    [HideInInspector]
    public float Skill01_ChargeTimer;
    [Tooltip("一号技能的点击打断所需次数")]
    public int Skill01_ClickValue;
    [Tooltip("一号技能的点击打断累计次数")]
    [HideInInspector]
    public int Skill01_ClickCount;
    [Tooltip("一号技能对应的Spine元件")]
    public SkeletonGraphic Skill01_CurrectSpine;
    [Tooltip("一号技能对应的按钮元件")]
    public GameObject Skill01_Button;
    [Tooltip("动画等待时间")]
    [HideInInspector]
    public float Skill01_HoldTime;
    [Tooltip("动画等待时间计时器")]
    [HideInInspector]
    public float Skill01_HoldTimer;
    //辅助用变量
    Spine.TrackEntry Entry_01;
    //——————————————————————————————————————
    //特效替换
    public GameObject GreenThunder_Prefab;

    //——————————————————————————————————————
    [Tooltip("一号技能教程")]
    public TeachData Skill01_TeachData;

    //——————————————————————————————————————
    [Header("技能：变更一个客人的需求————————————————————")]
    [Tooltip("一号技能的对应事件")]
    public PremiseEventInfo Skill02_Event;
    /// <summary>
    /// Same phase layout as skill one, except that phase 2 also ends if the targeted guest leaves
    /// phase 1.
    /// </summary>
    [Tooltip("二号技能的阶段")]
    public int Skill02_Phase;
    [Tooltip("二号技能的充能时间")]
    public float Skill02_ChargeTime;
    [Tooltip("二号技能的充能时间计时器")]
    [HideInInspector]
    public float Skill02_ChargeTimer;
    [Tooltip("二号技能的点击打断所需次数")]
    public int Skill02_ClickValue;
    [Tooltip("二号技能的点击打断累计次数")]
    [HideInInspector]
    public int Skill02_ClickCount;
    /// <summary>
    /// Moved onto the chosen guest's position so that the Spine element appears over it.
    /// </summary>
    [Tooltip("二号技能对应的游戏元件")]
    public GameObject Skill02_ObjUnit;
    [Tooltip("二号技能对应的Spine元件")]
    public SkeletonGraphic Skill02_CurrectSpine;
    [Tooltip("二号技能对应的按钮元件")]
    public GameObject Skill02_Button;
    [Tooltip("动画等待时间")]
    [HideInInspector]
    public float Skill02_HoldTime;
    [Tooltip("动画等待时间计时器")]
    [HideInInspector]
    public float Skill02_HoldTimer;
    //辅助用变量
    Spine.TrackEntry Entry_02;
    /// <summary>
    /// Target for skill two; skill three resets it and reuses it for the guest it pushes out of
    /// line.
    /// </summary>
    [Tooltip("二号技能选取的客人")]
    [HideInInspector]
    public GuestAction SelectGuest;
    /// <summary>
    /// Overlay that marks the targeted order; it waits during charge, triggers on release and is
    /// hidden on completion.
    /// </summary>
    [Tooltip("影响订单特效元件")]
    public GameObject ChangeMineUnit;
    [Tooltip("影响订单特效元件的动画")]
    public Animator ChangeMineUnit_Animator;
    //——————————————————————————————————————
    [Tooltip("二号技能教程")]
    public TeachData Skill02_TeachData;

    //——————————————————————————————————————
    [Header("技能：替换一个客人，自己点单————————————————————")]
    [Tooltip("三号技能的对应事件")]
    public PremiseEventInfo Skill03_Event;
    /// <summary>
    /// 0 spawns the self guest, 1 tracks the guest to evict, 2 has a workstation highlighted, 3
    /// holds after cleaning, 4 waits for the self guest to go, 5 cover is up and clickable, 6
    /// reversed exit plays, 7 resets. In phases 1 to 3, losing SelfGuest jumps straight to 7.
    /// </summary>
    [Tooltip("三号技能的阶段")]
    public int Skill03_Phase;
    [Tooltip("三号技能的充能时间")]
    public float Skill03_ChargeTime;
    [Tooltip("三号技能的充能时间计时器")]
    [HideInInspector]
    public float Skill03_ChargeTimer;
    /// <summary>
    /// Clicks in phase 5 that remove the cover; compared with &gt;=.
    /// </summary>
    [Tooltip("三号技能的点击打断所需次数")]
    public int Skill03_ClickValue;
    [Tooltip("三号技能的点击打断累计次数")]
    [HideInInspector]
    public int Skill03_ClickCount;
    /// <summary>
    /// Repositioned onto CoverPoint every frame of phase 5, so the cover follows it.
    /// </summary>
    [Tooltip("三号技能对应的游戏元件")]
    public GameObject Skill03_ObjUnit;
    [Tooltip("三号技能对应的Spine元件")]
    public SkeletonGraphic Skill03_CurrectSpine;
    [Tooltip("三号技能对应的按钮元件")]
    public GameObject Skill03_Button;
    //辅助用变量
    Spine.TrackEntry Entry_03;
    /// <summary>
    /// Spawned as a real guest in phase 0 and added to the player data guest lists.
    /// </summary>
    [Tooltip("作为客人的飞天魔鬼_预制体")]
    public GameObject Guest_FlyingDutchman_Prefab;

    /// <summary>
    /// The spawned guest. Phases 1 to 4 watch for it to become null, which includes a destroyed
    /// Unity object, to move on.
    /// </summary>
    [Tooltip("作为客人的飞天魔鬼")]
    public GuestAction SelfGuest;

    /// <summary>
    /// Guest currently marked for eviction; it is dropped once it is no longer at the top of its
    /// line.
    /// </summary>
    [Tooltip("需要离开的客人")]
    public GuestAction NeedLeaveGuest;
    /// <summary>
    /// Order count recorded when the target was chosen; -1 means no target. A new guest replaces
    /// the target only when it has strictly more orders.
    /// </summary>
    [Tooltip("需要离开的客人拥有的订单数")]
    public int NeedLeaveGuestCount;
    [Tooltip("三技能1阶段赶走顾客的选定特效")]
    public GameObject LeaveGuestUnit;
    /// <summary>
    /// Its states are waiting (following the target), triggered (eviction) and hidden.
    /// </summary>
    public Animator LeaveGuestUnitAnimator;

    [Tooltip("遮挡点位列表")]
    public List<GameObject> CoverPoints;
    /// <summary>
    /// GearGrid of CoverSelection; the cover element is kept on its position.
    /// </summary>
    [Tooltip("选取的遮挡点位")]
    public GameObject CoverPoint;

    /// <summary>
    /// Workstations that skill three can empty and cover; all entries are checked for binding, and
    /// startup needs exactly four bound.
    /// </summary>
    public List<SceneGearInfo> GearInfoList;
    /// <summary>
    /// Workstation picked by Cmd_Skill03_LetGuestLeave and emptied by Cmd_Skill03_AllCleanEvent.
    /// </summary>
    public SceneGearInfo selection;
    //辅助用变量
    int refreshGreenLightUnit = 5;

    /// <summary>
    /// Picked from all of GearInfoList, so it can be the same workstation as selection.
    /// </summary>
    [Tooltip("第三段遮挡的选择")]
    public SceneGearInfo CoverSelection;

    /// <summary>
    /// Set to 0.6 seconds by Cmd_Skill03_AllCleanEvent and counted down in phase 3, after which
    /// selection's light turns off.
    /// </summary>
    public float HoldTime;
    //——————————————————————————————————————
    [Tooltip("三号技能教程")]
    public TeachData Skill03_TeachData;

    //——————————————————————————————————————
    //——————————————————————————————————————
    //——————————————————————————————————————
    //——————————————————————————————————————
    //——————————————————————————————————————
    //开场
    void Awake()
    {
        // Destroy(this) removes only this component, leaving the first instance as the one used.
        if (Instance != null)
        {
            Destroy(this);
            return;
        }
        Instance = this;
    }
    void Start()
    {
        playerDataManager = PlayerDataManager.Instance;

        // In map mode 2 the cooldown drops by one second for every four quests past the first
        // quest data's DiningCarRange.x. Example: start 10, x 20, quest 33 gives (33-20)/4 = 3, so
        // 7. Integer division truncates, so quests 20 to 23 give no reduction.
        if (QuestData_Calculator.Instance.SelectQuestData.MapMode == 2)
        {
            int DII = QuestData_Calculator.Instance.QuestDataList[0].DiningCarRange.x;
            DII = (QuestData_Calculator.Instance.SelectQuestData.TrueQuestNum - DII) / 4;
            WaitingTime = WaitingTime_Start - DII;
            // Floor of 2 seconds, matching the clamp applied to WaitingTime_Final when skills
            // fire.
            if (WaitingTime < 2)
            {
                WaitingTime = 2;
            }
        }
        else
        {
            WaitingTime = WaitingTime_Start;
        }
        WaitingTimer = 0;

        // Each skill stays hidden until used. Its Complete subscription runs the matching
        // SpineStatusConfirm each time any animation on that skeleton finishes, looping ones
        // included, and this advances the phases.
        Skill01_CurrectSpine.gameObject.SetActive(false);
        Skill01_Button.SetActive(false);
        Skill01_CurrectSpine.AnimationState.Complete += delegate { Cmd_Skill_01_SpineStatusConfirm(); };
        // Resolves the event object by id; the skill sets its Active flag on start and clears it
        // on finish.
        Skill01_Event.PremiseEvent = EventCenter.Instance.Cmd_ReturnCurrectEvent(Skill01_Event.PremiseEventID);

        // Teach entry looked up by name; each skill marks it taught and saves when it ends.
        Skill01_TeachData = QuestData_Calculator.Instance.AllTeachStatus.Cmd_FindTeachInfo("飞天魔鬼教程1");

        Skill02_CurrectSpine.gameObject.SetActive(false);
        Skill02_Button.SetActive(false);
        Skill02_CurrectSpine.AnimationState.Complete += delegate { Cmd_Skill_02_SpineStatusConfirm(); };
        Skill02_Event.PremiseEvent = EventCenter.Instance.Cmd_ReturnCurrectEvent(Skill02_Event.PremiseEventID);

        Skill02_TeachData = QuestData_Calculator.Instance.AllTeachStatus.Cmd_FindTeachInfo("飞天魔鬼教程2");

        Skill03_CurrectSpine.gameObject.SetActive(false);
        Skill03_Button.SetActive(false);
        Skill03_CurrectSpine.AnimationState.Complete += delegate { Cmd_Skill_03_SpineStatusConfirm(); };
        Skill03_Event.PremiseEvent = EventCenter.Instance.Cmd_ReturnCurrectEvent(Skill03_Event.PremiseEventID);

        Skill03_TeachData = QuestData_Calculator.Instance.AllTeachStatus.Cmd_FindTeachInfo("飞天魔鬼教程3");

        // Done last so the idle state compares against the value already adjusted for map mode.
        WaitingTime_Final = WaitingTime;
    }
    void Update()
    {
        if (!FirstActive)
        {
            // Retries binding every frame; nothing else runs until all four lights are found.
            Cmd_Skill03_InventoryConfirm();
            return;
        }
        if (!LoadBar_Manager.Instance.NowLoading && GameStart == false)
        {
            GameStart = true;
        }
        if (GameStart == false)
            return;

        switch (DutchmanStatus)
        {
            //0：无行动
            //1：吞钱行动
            //2：变更需求行动
            //3：点单行动
            //其余：无事发生

            case 0:
                // Cooldown does not advance before the quest starts, so no skill can fire during
                // setup.
                if(QuestEventManager.Instance.QuestStart)
                {
                    WaitingTimer += Time.deltaTime;
                    if (WaitingTimer >= WaitingTime_Final)
                    {
                        WaitingTimer = 0;

                        // Builds the candidates without the last skill, so the same skill never
                        // fires twice in a row when others exist.
                        List<int> Skill_ID_Cache = new List<int>();
                        foreach (int s in SkillIDs)
                        {
                            if (s != BeforeSkill)
                                Skill_ID_Cache.Add(s);
                        }
                        if (Skill_ID_Cache.Count > 0)
                        {
                            // The int overload of Random.Range excludes its upper bound, so every
                            // candidate index is reachable.
                            DutchmanStatus = Skill_ID_Cache[Random.Range(0, Skill_ID_Cache.Count)];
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

    //——————————————————————————————————————
    //技能01
    //——————————————————————————————————————
    public virtual void Cmd_Skill_01_CleanMoney()
    {
        switch (Skill01_Phase)
        {
            case 0:
                // Needs more than three children under the coin grid. Otherwise the skill aborts
                // and WaitingTimer is set to WaitingTime. Example: WaitingTime 7 makes the timer 7
                // >= 7 on the next frame, so another skill other than this one is picked at once.
                int cCount = CoinRangeInfo.Coin_Grid.transform.childCount;
                if (cCount <= 3)
                {
                    DutchmanStatus = 0;
                    WaitingTimer = WaitingTime;
                }
                else
                {
                    SkillActiveCount++;

                    if (WaitingTime_Final < 2)
                    {
                        WaitingTime_Final = 2;
                    }

                    Skill01_ChargeTimer = 0;
                    Skill01_ClickCount = 0;
                    Skill01_CurrectSpine.gameObject.SetActive(true);
                    // Played forward here because phase 4 plays the same entry reversed as the
                    // exit animation.
                    var CA = Skill01_CurrectSpine.AnimationState.SetAnimation(0, "技能1_出现", false);
                    CA.Reverse = false;
                    Skill01_Event.PremiseEvent.Active = true;

                    GlobalInventory.Instance.SpeakEffectPlayer.PlayOneShot(EnterAudios[Random.Range(0, EnterAudios.Count)]);

                    // Phase 1 does nothing per frame; the appearance animation's Complete callback
                    // moves it to 2.
                    Skill01_Phase = 1;
                }
                break;
            case 1:
                break;
            case 2:
                // Charge time counts only in phase 2, the same phase in which the button handler
                // accepts clicks.
                Skill01_ChargeTimer += Time.deltaTime;
                if (Skill01_ChargeTimer >= Skill01_ChargeTime)
                {
                    Skill01_HoldTimer = 0;
                    Skill01_HoldTime = 1;
                    Skill01_CurrectSpine.AnimationState.SetAnimation(0, "技能1_释放使桌面的钱消失", false);

                    // Only coin children whose Active is false get a thunder effect at their
                    // position and are flagged for destruction.
                    foreach (Transform t in CoinRangeInfo.Coin_Grid.transform)
                    {
                        if (t.GetComponent<GuestAction_UI_Coin>() != null)
                        {
                            if (!t.GetComponent<GuestAction_UI_Coin>().Active)
                            {
                                GameObject g = Instantiate(GreenThunder_Prefab, AnimationRangeInfo.Animation_Grid.transform);
                                g.transform.position = t.position;

                                t.GetComponent<GuestAction_UI_Coin>().CoinDestory = true;
                            }
                        }

                    }
                    GlobalShake.Play("场景_剧烈震动");
                    Skill01_Button.SetActive(false);
                    Skill01_Phase = 3;
                }
                // Enough clicks cancel the skill: the appearance animation plays reversed as the
                // exit, and the tutorial is marked and saved just as on release.
                if (Skill01_ClickCount >= Skill01_ClickValue)
                {
                    Skill01_HoldTimer = 0;
                    Skill01_HoldTime = 1;
                    Entry_01 = Skill01_CurrectSpine.AnimationState.SetAnimation(0, "技能1_出现", false);
                    Entry_01.Reverse = true;
                    Skill01_Button.SetActive(false);
                    Skill01_Event.PremiseEvent.Active = false;
                    Skill01_TeachData.BeenTeach = true;
                    QuestData_Calculator.Instance.Cmd_SaveTeachData();
                    Skill01_Phase = 4;
                }
                break;
            case 3:
                // Holds 1 second so the release animation can play before the exit starts.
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
            case 4:
                break;
        }
    }
    //按键按下检测
    public virtual void Cmd_Skill01_ButtonDown()
    {
        // Clicks count only while skill one is active and in its charging phase. The looping hit
        // animation is replaced by idle on its first Complete.
        if (DutchmanStatus == 1)
        {
            if (Skill01_Phase == 2)
            {
                Skill01_CurrectSpine.AnimationState.SetAnimation(0, "技能1_被驱赶", true);
                Skill01_ClickCount++;
            }
        }
    }
    //设置飞天魔鬼场景后，进行关卡控制
    public virtual void Cmd_Skill_01_SpineStatusConfirm()
    {
        // Runs on every Complete of the skill-one skeleton, so each case has to be valid to hit
        // again on loop completions.
        switch (Skill01_Phase)
        {
            case 0:
                break;
            case 1:
                Skill01_CurrectSpine.AnimationState.SetAnimation(0, "技能1_待机", true);
                Skill01_Phase = 2;
                break;
            case 2:
                // In phase 2 each idle loop completion restarts idle and ensures the button is
                // visible.
                Skill01_CurrectSpine.AnimationState.SetAnimation(0, "技能1_待机", true);
                Skill01_Button.SetActive(true);
                break;
            case 3:
                break;
            case 4:
                // Reached when the reversed exit finishes: counters reset, the stored entry's
                // Reverse flag is cleared, tracks are cleared and control returns to the idle
                // state.
                Skill01_Phase = 0;
                //——————————————————————
                Skill01_ChargeTimer = 0;
                Skill01_ClickCount = 0;
                Skill01_HoldTimer = 0;
                Entry_01.Reverse = false;
                Skill01_CurrectSpine.AnimationState.ClearTracks();
                Skill01_CurrectSpine.gameObject.SetActive(false);

                DutchmanStatus = 0;
                break;
        }
    }
    //——————————————————————————————————————
    //技能02
    //——————————————————————————————————————
    public virtual void Cmd_Skill_02_ChangeOrder()
    {
        switch (Skill02_Phase)
        {
            case 0:
                // Cleared first so no stale target survives an abort.
                SelectGuest = null;

                List<GuestAction> GuestAcList_S02 = new List<GuestAction>();
                foreach (GameObject g in PlayerDataManager.Instance.GuestList)
                {
                    if (g.GetComponent<GuestAction>() != null)
                    {
                        GuestAction GC = g.GetComponent<GuestAction>();
                        // Eligible guests are in phase 1 and at the top of their line.
                        if (GC.GuestPhase == 1 && GC.TopLineActive)
                        {
                            GuestAcList_S02.Add(GC);
                        }
                    }
                }
                // No eligible guest aborts the skill the same way skill one does, with a quick
                // retry.
                if (GuestAcList_S02.Count <= 0)
                {
                    DutchmanStatus = 0;
                    WaitingTimer = WaitingTime;
                }
                else
                {
                    SkillActiveCount++;

                    if (WaitingTime_Final < 2)
                    {
                        WaitingTime_Final = 2;
                    }

                    Skill02_ChargeTimer = 0;
                    Skill02_ClickCount = 0;

                    SelectGuest = GuestAcList_S02[Random.Range(0, GuestAcList_S02.Count)];
                    Skill02_ObjUnit.transform.position = SelectGuest.transform.position;
                    Skill02_CurrectSpine.gameObject.SetActive(true);
                    var CA = Skill02_CurrectSpine.AnimationState.SetAnimation(0, "技能2_出现", false);
                    CA.Reverse = false;
                    // Flags the guest's order UI while targeted; each path out of phase 2 clears
                    // it.
                    SelectGuest.GetComponentInChildren<GuestAction_UI_Order>().FlyingDutchman_Select = true;
                    Skill02_Event.PremiseEvent.Active = true;
                    ChangeMineUnit.SetActive(true);
                    ChangeMineUnit_Animator.Play("影响动画_等待");

                    GlobalInventory.Instance.SpeakEffectPlayer.PlayOneShot(EnterAudios[Random.Range(0, EnterAudios.Count)]);

                    Skill02_Phase = 1;
                }
                break;
            case 1:
                break;
            case 2:
                Skill02_ChargeTimer += Time.deltaTime;
                if (Skill02_ChargeTimer >= Skill02_ChargeTime)
                {
                    // On release the guest gets a fresh random order at its own GuestHard
                    // difficulty, and its order display is refreshed.
                    Skill02_Phase = 3;
                    Skill02_HoldTimer = 0;
                    Skill02_HoldTime = 1;
                    Skill02_CurrectSpine.AnimationState.SetAnimation(0, "技能2_释放使一个客人需求重置", false);
                    SelectGuest.GuestOrder = OrderManager.Instance.Cmd_RandomOrder(SelectGuest.CurrectGuestInfo.GuestHard);
                    SelectGuest.GetComponentInChildren<GuestAction_UI_Order>().Cmd_ShowOrderInfo();
                    SelectGuest.GetComponentInChildren<GuestAction_UI_Order>().FlyingDutchman_Select = false;
                    GlobalShake.Play("场景_剧烈震动");
                    ChangeMineUnit_Animator.Play("影响动画_触发");
                    Skill02_Button.SetActive(false);
                }
                else
                {
                    // Ends early if clicks reach the threshold or the guest is no longer in phase
                    // 1, with no order change.
                    if (Skill02_ClickCount >= Skill02_ClickValue || SelectGuest.GuestPhase != 1)
                    {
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
            case 4:
                break;
        }
    }
    //按键按下检测
    public virtual void Cmd_Skill02_ButtonDown()
    {
        // Counts only during skill two's charging phase.
        if (DutchmanStatus == 2)
        {
            if (Skill02_Phase == 2)
            {
                Skill02_CurrectSpine.AnimationState.SetAnimation(0, "技能2_被驱赶", true);
                Skill02_ClickCount++;
            }
        }
    }
    //设置飞天魔鬼场景后，进行关卡控制
    public virtual void Cmd_Skill_02_SpineStatusConfirm()
    {
        // Same driver as skill one. Here, though, the event, tutorial save and overlay are handled
        // only in the final reset, whatever the outcome.
        switch (Skill02_Phase)
        {
            case 0:
                break;
            case 1:
                Skill02_CurrectSpine.AnimationState.SetAnimation(0, "技能2_待机", true);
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
                //——————————————————————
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

    //——————————————————————————————————————
    //技能03
    //——————————————————————————————————————
    public virtual void Cmd_Skill_03_GuestForm()
    {
        switch (Skill03_Phase)
        {
#region
            case 0:
                // Cleared so that a null value means no guest was pushed out this time.
                SelectGuest = null;

                List<GuestAction> GuestAcList_S03 = new List<GuestAction>();
                foreach (GameObject g in PlayerDataManager.Instance.GuestList)
                {
                    if (g.GetComponent<GuestAction>() != null)
                    {
                        GuestAction GC = g.GetComponent<GuestAction>();
                        if (GC.GuestPhase == 1 && GC.TopLineActive)
                        {
                            GuestAcList_S03.Add(GC);
                        }
                    }
                }

                int InsertPoint_S03 = -1;
                if (GuestAcList_S03.Count > 0)
                {
                    // The pushed-out guest leaves at triple speed with its order hidden, and its
                    // line slot is reused for the spawned guest.
                    SelectGuest = GuestAcList_S03[Random.Range(0, GuestAcList_S03.Count)];

                    SelectGuest.MoveSpeedRate = SelectGuest.MoveSpeedRate * 3f;
                    SelectGuest.HideOrder = true;
                    SelectGuest.GuestPhase = 2;
                    InsertPoint_S03 = SelectGuest.StayPoint;

                    SelectGuest.SpecialAnimator.Play("通用动画_下移");
                }
                else
                {
                    InsertPoint_S03 = Random.Range(0, 3);
                }

                SkillActiveCount++;

                if (WaitingTime_Final < 2)
                {
                    WaitingTime_Final = 2;
                }

                GameObject findGuest3 = Instantiate(Guest_FlyingDutchman_Prefab, playerDataManager.Guest_Grid.transform);
                playerDataManager.GuestList.Add(findGuest3);

                GuestAction findGuestAction3 = findGuest3.GetComponent<GuestAction>();
                // Inserted at index 0 of that line's list so the spawned guest is first in line.
                playerDataManager.GuestLineList[InsertPoint_S03].GuestList.Insert(0, findGuestAction3);
                
                findGuestAction3.StayPoint = InsertPoint_S03;
                findGuestAction3.GuestPhase = 1;
                findGuestAction3.Manager = playerDataManager;
                // Difficulty is 4 plus one per ten quests past 40. Example: quest 67 gives 4 +
                // 27/10 = 6. In PlayerMode 1 it is capped at 8, so quest 95 gives 9 and then 8.
                findGuestAction3.CurrectGuestInfo.GuestHard = 4;
                if(QuestData_Calculator.Instance.SelectQuestData.TrueQuestNum > 40)
                {
                    findGuestAction3.CurrectGuestInfo.GuestHard += (QuestData_Calculator.Instance.SelectQuestData.TrueQuestNum - 40) / 10;
                }
                if (QuestData_Calculator.Instance.PlayerMode == 1 && findGuestAction3.CurrectGuestInfo.GuestHard > 8)
                {
                    findGuestAction3.CurrectGuestInfo.GuestHard = 8;
                }
                SelfGuest = findGuestAction3;
                findGuestAction3.GuestOrder = OrderManager.Instance.Cmd_RandomOrder(findGuestAction3.CurrectGuestInfo.GuestHard);

                // The line's slot position; the spawned guest is placed on it directly rather than
                // walking in.
                var ph3 = playerDataManager.PointCounts[InsertPoint_S03].GetComponent<RectTransform>();

                findGuestAction3.StartPoint = playerDataManager.MovePos[0].GetComponent<RectTransform>().anchoredPosition;
                findGuestAction3.EndPoint = playerDataManager.MovePos[1].GetComponent<RectTransform>().anchoredPosition;
                findGuestAction3.followPosition = ph3.anchoredPosition;


                findGuest3.GetComponent<RectTransform>().anchoredPosition = findGuestAction3.followPosition;

                // Called after line lists change, as Cmd_Skill03_LetGuestLeave also does.
                playerDataManager.Cmd_TopLineConfirm();

                Skill03_Event.PremiseEvent.Active = true;
                GlobalShake.Play("场景_剧烈震动");

                GlobalInventory.Instance.SpeakEffectPlayer.PlayOneShot(EnterAudios[Random.Range(0, EnterAudios.Count)]);

                Skill03_Phase = 1;
                break;
            case 1:

                // Retargets every frame until Cmd_Skill03_LetGuestLeave moves the phase on. If the
                // spawned guest disappears first, the skill ends.
                Cmd_Skill03_FindMaxGuest();
                if (SelfGuest == null)
                {
                    LeaveGuestUnitAnimator.Play("影响动画_隐藏");
                    Skill03_Phase = 7;
                }
                break;
            case 2:
                if (SelfGuest == null)
                {
                    // Workstation highlight is cleared and its normal animation restored before
                    // ending.
                    selection.GreenLightImage.enabled = false;
                    selection.GearAni.Play("工作台_正常");
                    Skill03_Phase = 7;
                }
                break;
            case 3:
                // After 0.6 seconds selection's light turns off, unless it shares its image with
                // CoverSelection, whose light must stay on.
                if (HoldTime > 0)
                {
                    HoldTime -= Time.deltaTime;
                    if (HoldTime <= 0)
                    {
                        if(selection.GreenLightImage != CoverSelection.GreenLightImage)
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
                // The cover appears only once the spawned guest has gone, over CoverSelection's
                // workstation.
                if (SelfGuest == null)
                {
                    //boss被赶走
                    CoverSelection.GreenLightImage.enabled = false;
                    CoverPoint = CoverSelection.GearGrid;
                    Skill03_ObjUnit.transform.position = CoverPoint.transform.position;
                    Skill03_CurrectSpine.gameObject.SetActive(true);
                    var CA = Skill03_CurrectSpine.AnimationState.SetAnimation(0, "技能3_出现", false);
                    CA.Reverse = false;

                    Skill03_Phase = 5;
                }
                break;
            case 5:
                // Re-applied every frame so the cover tracks the workstation if it moves.
                Skill03_ObjUnit.transform.position = CoverPoint.transform.position;
                if (Skill03_ClickCount >= Skill03_ClickValue)
                {
                    CoverSelection.GreenLightImage.enabled = false;
                    // Enough clicks play the appearance reversed as an exit; its Complete moves
                    // phase 6 to 7.
                    Entry_03 = Skill03_CurrectSpine.AnimationState.SetAnimation(0, "技能3_出现", false);
                    Entry_03.Reverse = true;
                    Skill03_Button.SetActive(false);
                    Skill03_Phase = 6;
                }
                break;
            case 7:
                // Full reset, reached from several phases; the event is deactivated and the
                // tutorial saved every time.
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
#endregion
        }
        // Runs after every phase, so the eviction marker is hidden whenever either guest reference
        // is missing.
        if(SelfGuest == null || NeedLeaveGuest == null)
        {
            LeaveGuestUnitAnimator.Play("影响动画_隐藏");
        }
    }

    //寻找点单量最大的客人。找到他的位置，并显示赶走特效。
    //如果achor等于时刻位置，也就是客人结束流程的时候。那么特效隐藏。
    //选中后，消灭宾客的所有点单，并在他的头上生成飞天魔鬼。
    //飞天魔鬼开始点单。若在此期间，赶走客人特效的时刻位置不变，则点击特效，赶走顾客。
    //最后，其余设施有概率被遮蔽，返回第一阶段。
    public virtual void Cmd_Skill03_FindMaxGuest()
    {
        // -1 lets any guest, even one with zero orders, become the target.
        if (NeedLeaveGuest == null)
        {
            NeedLeaveGuestCount = -1;
        }
        if (NeedLeaveGuest != null)
        {
            // A target that has left the top of its line is dropped, so a new one can be chosen.
            if (!NeedLeaveGuest.TopLineActive)
            {
                NeedLeaveGuest = null;
                NeedLeaveGuestCount = -1;
            }
        }

        int MaxCount = -1;
        GuestAction SelectGuest = null;

        foreach (GameObject g in PlayerDataManager.Instance.GuestList)
        {
            if (g == null)
                continue;

            if (g.GetComponent<GuestAction>() != null)
            {
                GuestAction GC = g.GetComponent<GuestAction>();

                // Strict > keeps the earliest guest in GuestList on ties, and the spawned guest is
                // never a candidate.
                if (GC != SelfGuest && GC.GuestPhase == 1 && GC.TopLineActive && GC.GuestOrder.Info.Count > MaxCount)
                {
                    MaxCount = GC.GuestOrder.Info.Count;
                    SelectGuest = GC;
                }
            }
        }
        // The target is sticky. Example: target recorded with 3 orders and another guest with 3
        // leaves it unchanged; a guest with 4 replaces it.
        if(MaxCount > NeedLeaveGuestCount)
        {
            NeedLeaveGuest = SelectGuest;
            NeedLeaveGuestCount = MaxCount;
        }

        // The marker follows the target unless it is already leaving (phase 2).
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
    //小遮挡里拥有选项
    public virtual void Cmd_Skill03_LetGuestLeave()
    {
        // The target is sent off like the guest in phase 0, but at double speed, with a thunder
        // effect 150 units above it.
        if (NeedLeaveGuest != null)
        {
            GameObject g = Instantiate(GreenThunder_Prefab, AnimationRangeInfo.Animation_Grid.transform);
            Vector2 p = NeedLeaveGuest.transform.position;
            p.y += 150;
            g.transform.position = p;

            LeaveGuestUnitAnimator.Play("影响动画_触发");

            NeedLeaveGuest.SpecialAnimator.Play("通用动画_下移");
            NeedLeaveGuest.MoveSpeedRate = NeedLeaveGuest.MoveSpeedRate * 2f;
            NeedLeaveGuest.HideOrder = true;
            NeedLeaveGuest.GuestPhase = 2;
            PlayerDataManager.Instance.Cmd_TopLineConfirm();
        }

        GlobalShake.Play("场景_剧烈震动");
        //开始设施设备特效与事件
        List<SceneGearInfo> GearContantList = new List<SceneGearInfo>();
        // Only workstations that hold at least one item with Count above 0 are candidates. If none
        // qualify, every workstation becomes a candidate.
        foreach (SceneGearInfo t in GearInfoList)
        {
            // Stops at the first item with Count above 0; one such item is enough to qualify the
            // workstation.
            bool hasItem = false;
            foreach (EventUnit_Inventory EUI in t.ContantInventory)
            {
                foreach (Data_Trans X in EUI.ItemList)
                {
                    if (X.Count > 0)
                    {
                        hasItem = true;
                        break;
                    }
                }
                if (hasItem)
                    break;
            }
            if (hasItem)
            {
                GearContantList.Add(t);
            }
        }
        
        // Fallback so a workstation is still chosen when none holds items.
        if (GearContantList.Count == 0)
            GearContantList.AddRange(GearInfoList);
        if (GearContantList.Count > 0)
        {
            if(!TestMode)
            {
                selection = GearContantList[Random.Range(0, GearContantList.Count)];
            }
            else
            {
                selection = GearInfoList[Skill03_2_Point];
            }
            
            selection.GreenLightImage.enabled = true;
        }
        
        // Set even with no target, so the phase still moves to 2.
        Skill03_Phase = 2;
    }
    //绑定部分任务生成的元件
    public virtual void Cmd_Skill03_InventoryConfirm()
    {
        // Counts entries already bound plus those bound now; an entry binds once its light object
        // can be found by name.
        int TrueCount = 0;
        foreach(SceneGearInfo t in GearInfoList)
        {
            if(t.GreenLightImage != null)
            {
                TrueCount++;
            }
            else if(GameObject.Find("绿光元件_" + t.GearID) != null)
            {
                // Inventories, shelves and the event are bound together with the light, so a bound
                // entry has all of them.
                t.ContantInventory = t.GearGrid.GetComponentsInChildren<EventUnit_Inventory>();
                t.ContantShelves = t.GearGrid.GetComponentsInChildren<ShelvesManager>();
                
                t.CurrectEvent.PremiseEvent = EventCenter.Instance.Cmd_ReturnCurrectEvent(t.CurrectEvent.PremiseEventID);

                t.GreenLightImage = GameObject.Find("绿光元件_" + t.GearID).GetComponent<Image>();
                // Lights start hidden; skill three turns them on to mark its choices.
                t.GreenLightImage.enabled = false;

                TrueCount++;
            }
        }
        // Exactly four bound entries unblock Update.
        if(TrueCount == 4)
        {
            FirstActive = true;
        }
    }
    //更换设备设施的事件与库存
    public virtual void Cmd_Skill03_AllCleanEvent()
    {
        // Empties the chosen workstation: every item count goes to 0 and every shelf icon object
        // is destroyed.
        foreach (EventUnit_Inventory t in selection.ContantInventory)
        {
            foreach (Data_Trans x in t.ItemList)
            {
                x.Count = 0;
            }
        }
        foreach (ShelvesManager t in selection.ContantShelves)
        {
            foreach (ShelveData x in t.ShelveList)
            {
                for (int i = x.Icon_Grid.transform.childCount - 1; i >= 0; i--)
                {
                    Destroy(x.Icon_Grid.transform.GetChild(i).gameObject);
                }
            }
        }
        
        // Activates the workstation's own event and signals listeners through refreshEvent and
        // ChangeEvent.
        selection.GearAni.Play("工作台_缩放动画");
        selection.CurrectEvent.PremiseEvent.Active = true;
        GlobalInventory.Instance.refreshEvent = true;
        EventCenter.Instance.ChangeEvent.Invoke();

        HoldTime = 0.6f;
        // Cover target drawn from all workstations and lit now; phase 3 later turns off
        // selection's light.
        CoverSelection = GearInfoList[Random.Range(0, GearInfoList.Count)];
        CoverSelection.GreenLightImage.enabled = true;
        Skill03_Phase = 3;
    }

    public virtual void Cmd_Skill03_CreatAgain()
    {
        // Phase 4 waits for the spawned guest to be gone before showing the cover.
        GlobalShake.Play("场景_剧烈震动");
        Skill03_Phase = 4;
    }

    //按键按下检测
    public virtual void Cmd_Skill03_ButtonDown()
    {
        // Clicks count only while the cover is up in phase 5.
        if (DutchmanStatus == 3)
        {
            if (Skill03_Phase == 5)
            {
                Skill03_CurrectSpine.AnimationState.SetAnimation(0, "技能3_被驱赶", true);
                Skill03_ClickCount++;
            }
        }
    }
    //设置飞天魔鬼场景后，进行关卡控制
    public virtual void Cmd_Skill_03_SpineStatusConfirm()
    {
        // Phase 5: each completion, whether the appearance or a hit animation, restores the
        // looping cover animation and shows the button. Phase 6: the reversed exit has finished,
        // so Update resets on the next frame.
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
