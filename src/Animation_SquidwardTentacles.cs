/*
 * Drives one character's Spine animation on two SkeletonGraphic copies, a main one and a shadow,
 * which every SetAnimation call here keeps in step on track 0. Awake claims the static Instance
 * and picks the skeleton asset and skin. Start fetches event records from EventCenter, hooks
 * Complete so each finished loop chooses the next clip, and listens for event changes. Update then
 * runs the guest-line check, the greeting cooldown, the '吹笛' performance state machine kept in
 * PlayPhase, the calm-button visibility and the burning countdown. UI_AutoChange_PunishShow writes
 * SomethingBurn, and Audio_SquidwardTentacles reads NiceMusic and TeachMode through Instance.
 */
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;
using Spine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

public class Animation_SquidwardTentacles : MonoBehaviour
{
    #region 声明变量
    //单例模式
    public static Animation_SquidwardTentacles Instance;

    //换装数据
    public SkeletonDataAsset Normal;
    /// <summary>
    /// Normal and HaveHair are the two skeleton assets Cmd_SkinConfirm chooses between; a named
    /// skin is only ever applied on top of Normal.
    /// </summary>
    public SkeletonDataAsset HaveHair;

    [Header("Spine模块调用——————————————————————")]
    [Tooltip("对应的Spine元件")]
    public SkeletonGraphic CurrectSpine;
    [Tooltip("对应的Spine阴影元件")]
    public SkeletonGraphic ShadowSpine;
    [Tooltip("沙滩模式脚本")]
    public BeachMode_LeaveSquidwardTentacles BeachMode;
    [Tooltip("让章鱼哥冷静的按钮")]
    public GameObject CalmButton;
    [Tooltip("此角色Spine包含的待机动画名称列表")]
    public List<string> AnimationNameList;
    [Tooltip("此角色Spine包含的待机动画名称列表")]
    public List<string> TalkAnimationNameList;
    /// <summary>
    /// Counts idle picks in Cmd_ChangeHoldingAnimation; once it reaches 15, the next pick comes
    /// from TalkAnimationNameList and the count resets.
    /// </summary>
    [Tooltip("此角色说话的对白的计数")]
    public int AniCount = 0;
    /// <summary>
    /// Holds the most recently picked name so the next pick skips it; Cmd_ChangeHoldingAnimation
    /// trims it back to one entry after each add.
    /// </summary>
    [Tooltip("此角色之前播放的待机动画")]
    public List<string> BeforeAnimation;

    [Header("事件模块—————————————————————————")]
    [Tooltip("补菜事件")]
    [HideInInspector]
    public EventInfoData RechargeEvent;
    [Tooltip("补饮料事件")]
    [HideInInspector]
    public EventInfoData ChargeDrinkEvent;
    [Tooltip("东西都满了，不需要补充的事件")]
    [HideInInspector]
    public EventInfoData NoNeedChargeEvent;

    [Header("客人进场模块—————————————————————————")]
    [Tooltip("客人进场动画的冷却时间")]
    public float GuestEvent_CDTime;
    [Tooltip("客人进场动画的冷却时间计时器")]
    private float GuestEvent_CDTimer;
    [Tooltip("客人进场事件")]
    [HideInInspector]
    public EventInfoData GuestEvent;
    [Tooltip("“更好的服务”是否升级")]
    [HideInInspector]
    public EventInfoData BestServiceEvent;
    /// <summary>
    /// Seconds left of the burning clip; UI_AutoChange_PunishShow refreshes it to 0.2 every frame
    /// its icon is shown, and Update counts it down only while PlayPhase is 0 or below.
    /// </summary>
    [Tooltip("有东西要焦了")]
    [HideInInspector]
    public float SomethingBurn;
    [Tooltip("有东西要焦了_触发")]
    [HideInInspector]
    public bool SomethingBurn_Active;
    [Tooltip("威廉在场景里")]
    [HideInInspector]
    public bool FancysonInScene;
    [Tooltip("吹笛")]
    [HideInInspector]
    public bool StartPlayMusic;

    [Header("吹笛模块—————————————————————————")]
    [Tooltip("从多少关开始，会在场景内人数超过阈值时吹竖笛")]
    public int StartPlay_QuestNum;
    [Tooltip("触发客人太多判定的阈值")]
    public int TooMuchGuestCount;
    /// <summary>
    /// Holds a fraction of QuestTime, drawn in Cmd_PlayEventConfirm between 0.4 and 0.7; zero means
    /// no fraction has been drawn yet.
    /// </summary>
    [Tooltip("每局时间过半时，触发一次章鱼哥的吹笛")]
    public float RandomPlayTimer;
    [Tooltip("触发一次章鱼哥的吹笛")]
    public bool RandomPlay_Active;
    [Tooltip("是否有太多客人")]
    public bool TooMuchGuest;
    [Tooltip("准备表演")]
    public bool PreparePlay;
    [Tooltip("触发吹笛前的读条时间")]
    public float Play_PrepareTime;
    [Tooltip("触发吹笛前的读条计时器")]
    public float Play_PrepareTimer;
    [Tooltip("打断后，多久时间内不会再触发吹笛")]
    public float Play_UnableTime;
    [Tooltip("打断后，不会再触发吹笛的计时器")]
    public float Play_UnableTimer;
    /// <summary>
    /// -1 is the cooldown after a performance or interruption, 0 waits for the trigger, 1 is the
    /// warm-up clip and 2 is the '吹笛' performance; values above 0 block greetings, refill clips and
    /// the burning clip.
    /// </summary>
    [Tooltip("章鱼哥的表演阶段")]
    public int PlayPhase;
    /// <summary>
    /// Level of the '动听笛声' upgrade read in Cmd_NiceMusicConfirm; above 0, a trigger hands the
    /// performance to SandyItemManager as an item instead of running phases 1 and 2.
    /// </summary>
    [Tooltip("是否解锁“动听笛声”升级项")]
    public int NiceMusic;
    [Tooltip("“动听笛声”持续时间")]
    public float NiceMusicKeepTime = 10f;
    [Tooltip("“动听笛声”持续计时器")]
    public float NiceMusicKeepTimer;
    /// <summary>
    /// Set to 1 on entering phase 1 and to 5 on entering phase 2, so one tap cancels the warm-up
    /// and five taps stop the performance.
    /// </summary>
    [Tooltip("打断他需要的点击数")]
    public int StopNeedCount;
    [Tooltip("当前点击数")]
    public int NowStopCount;

    //结算是否完成
    public bool Finish;

    //延迟，防止和气泡相撞
    public float Delay;

    [Tooltip("触发教程")]
    public bool TeachMode;

    //冷静按钮的点击数
    public int ButtonCount;
    #endregion

    #region 声明方法
    void Awake()
    {
        // Keeps the first instance; a later copy removes only this component, and Instance keeps
        // pointing at the first.
        if (Instance != null)
        {
            //若不唯一，则删除重复的
            Destroy(this);
            return;
        }
        Instance = this;

        // Runs from Awake so the skeleton assets are swapped before Start subscribes to
        // AnimationState and sets the first clip, since Initialize(true) rebuilds each graphic's
        // skeleton and animation state.
        Cmd_SkinConfirm();
    }

    void Start()
    {
        CalmButton.SetActive(false);

        //获取对应的章鱼哥的事件数据
        RechargeEvent = EventCenter.Instance.Cmd_ReturnCurrectEvent("章鱼哥补材料");
        // These records are looked up by name once and then polled: GuestEvent in Update,
        // BestServiceEvent in Cmd_GuestEvent and the three refill ones in Cmd_ChargeEvent.
        ChargeDrinkEvent = EventCenter.Instance.Cmd_ReturnCurrectEvent("章鱼哥补饮料");
        NoNeedChargeEvent = EventCenter.Instance.Cmd_ReturnCurrectEvent("打扰章鱼哥");
        GuestEvent = EventCenter.Instance.Cmd_ReturnCurrectEvent("章鱼哥迎宾");
        BestServiceEvent = EventCenter.Instance.Cmd_ReturnCurrectEvent("更好的服务态度");


        //每当章鱼哥脚本开始，就固定绑定到CompleteAction方法里
        CurrectSpine.AnimationState.Complete += delegate
        {
            //动画结束就进行一次换手更改事件
            Cmd_ChangeHoldingAnimation();
        };

        //监听事件修改
        EventCenter.Instance.ChangeEvent.AddListener(Cmd_ChargeEvent);

        //设置默认的状态
        CurrectSpine.AnimationState.SetAnimation(0, "待机5", true);
        // The Complete handler above fires at the end of each loop of a looping clip, so every
        // clip set anywhere here plays one full cycle before Cmd_ChangeHoldingAnimation may
        // replace it.
        ShadowSpine.AnimationState.SetAnimation(0, "待机5", true);

        // Reads the upgrade level once; later changes to '动听笛声' are not seen until this is called
        // again.
        Cmd_NiceMusicConfirm();
    }

    void Update()
    {
        // Refreshes TooMuchGuest before Cmd_PlayEventConfirm reads it later in this same frame.
        Cmd_LineGuestConfirm();

        //客人事件CD计时器-刷新计时
        if (GuestEvent_CDTimer > 0)
        {
            GuestEvent_CDTimer -= Time.deltaTime;
        }

        //若进场事件被触发
        if (GuestEvent.Active)
        {
            //关闭一次事件
            GuestEvent.Active = false;
            //若冷却计时器已经耗尽
            if (GuestEvent_CDTimer <= 0)
            {
                // A trigger is consumed even when it is ignored: with GuestEvent_CDTime of 5, any
                // arrival within 5 seconds of the last greeting is cleared without a reaction.
                GuestEvent_CDTimer = GuestEvent_CDTime;
                Cmd_GuestEvent();
            }
        }

        Cmd_PlayEventConfirm();

        // The calm button stays visible while FancysonInScene is set or a performance phase (1 or
        // 2) is running; the button methods below each ignore presses outside their own case.
        if (!FancysonInScene && PlayPhase <= 0)
        {
            CalmButton.SetActive(false);
        }
        else
        {
            CalmButton.SetActive(true);
        }

        // The burning clip only runs outside performances; SomethingBurn_Active makes it start
        // once, then the countdown runs, so a last refresh of 0.2 ends it about 0.2 seconds later
        // and Cmd_ChangeHoldingAnimation picks the next clip.
        if(PlayPhase <= 0 && SomethingBurn > 0)
        {
            if (!SomethingBurn_Active)
            {
                SomethingBurn_Active = true;
                CurrectSpine.AnimationState.SetAnimation(0, "章鱼哥有东西要焦了", true);
                ShadowSpine.AnimationState.SetAnimation(0, "章鱼哥有东西要焦了", true);
            }

            SomethingBurn -= Time.deltaTime;
            if(SomethingBurn <= 0)
            {
                SomethingBurn_Active = false;
                Cmd_ChangeHoldingAnimation();
            }
        }

        // Finish latches true once QuestFinish is seen and is never cleared here.
        if(QuestEventManager.Instance.QuestFinish && !Finish)
        {
            Finish = true;
        }

        if(Delay > 0)
        {
            Delay -= Time.deltaTime;
        }
    }

    //章鱼哥吹笛的触发判定
    public void Cmd_PlayEventConfirm()
    {
        //触发吹笛的判定
        //若计时器为0
        if (RandomPlayTimer == 0)
        {
            // Draws the trigger fraction as 0.5 plus a value from -0.1 to 0.2, giving 0.4 to 0.7
            // of QuestTime; if the round is already past it when drawn, the random trigger is
            // marked used for this draw.
            RandomPlayTimer = 0.5f + Random.Range(-0.1f, 0.2f);
            if (QuestEventManager.Instance.QuestTimer / QuestEventManager.Instance.QuestTime >= RandomPlayTimer)
            {
                RandomPlay_Active = true;
            }
        }

        //每局时间达到随机比例时，触发一次吹笛判定
        if(!TeachMode && QuestData_Calculator.Instance.SelectQuestData.TrueQuestNum != 0 && !RandomPlay_Active && QuestEventManager.Instance.QuestTimer / QuestEventManager.Instance.QuestTime >= RandomPlayTimer)
        {
            // Fires once per draw: with a fraction of 0.55 and a QuestTime of 120, this passes
            // when QuestTimer reaches 66, provided the tutorial is off and TrueQuestNum is not 0;
            // the branches below match case 0 of the switch.
            RandomPlay_Active = true;

            //若3技能点还未解锁，先读条再进场
            if(NiceMusic <= 0)
            {
                CurrectSpine.AnimationState.SetAnimation(0, "待机_客人达到可以表演", true);
                ShadowSpine.AnimationState.SetAnimation(0, "待机_客人达到可以表演", true);
                PlayPhase = 1;
                StopNeedCount = 1;
            }
            //若3技能点已经解锁，直接进场
            else
            {
                //开启物品栏事件
                SandyItemManager.Instance.Cmd_AddItem("吹笛", 1, gameObject);

                // With the upgrade, the performance is given to SandyItemManager as a '吹笛' item
                // and this script goes straight into the cooldown.
                Play_UnableTimer = Play_UnableTime;
                NowStopCount = 0;
                PlayPhase = -1;
            }
        }

        //若各种环境判定让吹笛结束
        if(QuestEventManager.Instance.QuestTimer < 1 && RandomPlay_Active)
        {
            // A QuestTimer below 1 re-arms the random trigger with a fresh fraction for the next
            // round.
            RandomPlayTimer = 0.5f + Random.Range(-0.1f, 0.2f);
            RandomPlay_Active = false;
        }

        //确认此时为吹笛阶段
        switch (PlayPhase)
        {
            default:
                break;

            // Cooldown: taps and StartPlayMusic are cleared every frame until Play_UnableTimer
            // runs out, then the machine returns to waiting.
            case -1:
                NowStopCount = 0;
                StartPlayMusic = false;
                Play_UnableTimer -= Time.deltaTime;
                if (Play_UnableTimer <= 0)
                {
                    PlayPhase = 0;
                }
                break;

            // Waiting: starts the performance when the quest number reaches StartPlay_QuestNum and
            // Cmd_LineGuestConfirm reports every guest line full; otherwise the warm-up timer is
            // held at 0.
            case 0:
                //若已经满足触发的条件，则进入表演状态
                if (QuestData_Calculator.Instance.SelectQuestData.TrueQuestNum >= StartPlay_QuestNum && TooMuchGuest)
                {
                    //若3技能点还未解锁，先读条再进场
                    if (NiceMusic <= 0)
                    {
                        CurrectSpine.AnimationState.SetAnimation(0, "待机_客人达到可以表演", true);
                        ShadowSpine.AnimationState.SetAnimation(0, "待机_客人达到可以表演", true);
                        PlayPhase = 1;
                        StopNeedCount = 1;
                    }
                    //若3技能点已经解锁，直接进场
                    else
                    {
                        //开启物品栏事件
                        SandyItemManager.Instance.Cmd_AddItem("吹笛", 1, gameObject);

                        Play_UnableTimer = Play_UnableTime;
                        NowStopCount = 0;
                        PlayPhase = -1;
                    }
                }
                else
                {
                    Play_PrepareTimer = 0;
                }
                break;

            // Warm-up: after Play_PrepareTime seconds it switches to '吹笛' and phase 2. The tap
            // check runs after that step, so on the frame the warm-up ends taps are already
            // measured against the new need of 5.
            case 1:
                Play_PrepareTimer += Time.deltaTime;
                if (Play_PrepareTimer >= Play_PrepareTime)
                {
                    Play_PrepareTimer = 0;
                    StartPlayMusic = true;
                    CurrectSpine.AnimationState.SetAnimation(0, "吹笛", true);
                    ShadowSpine.AnimationState.SetAnimation(0, "吹笛", true);
                    PlayPhase = 2;
                    StopNeedCount = 5;
                }
                if (NowStopCount >= StopNeedCount)
                {
                    Play_UnableTimer = Play_UnableTime;
                    NowStopCount = 0;
                    PlayPhase = -1;
                }

                break;

            // Performance: with the upgrade it ends by itself after NiceMusicKeepTime seconds (10
            // by default); otherwise it lasts until StopNeedCount taps arrive, which also restarts
            // the Play_UnableTime cooldown.
            case 2:
                if (NiceMusic > 0)
                {
                    NiceMusicKeepTimer += Time.deltaTime;
                    if (NiceMusicKeepTimer >= NiceMusicKeepTime)
                    {
                        NiceMusicKeepTimer = 0;
                        StartPlayMusic = false;
                        NowStopCount = 0;
                        PlayPhase = -1;
                    }
                }
                if (NowStopCount >= StopNeedCount)
                {
                    Play_UnableTimer = Play_UnableTime;
                    StartPlayMusic = false;
                    NowStopCount = 0;
                    PlayPhase = -1;
                }
                break;
        }
    }

    //客人进场事件触发
    public void Cmd_GuestEvent()
    {
        //如果此时章鱼哥正在离开
        if (BeachMode != null && BeachMode.NowLeave)
        {
            return;
        }

        //如果此时章鱼哥还在吹笛
        if(PlayPhase > 0)
        {
            return;
        }

        // Greetings are skipped while leaving, while performing and while FancysonInScene is set,
        // so the current clip keeps playing.
        if(FancysonInScene)
        {
            return;
        }

        //若“更好的服务态度”升级
        if(BestServiceEvent.Active)
        {
            //如果“更好的服务态度”未到达三阶
            if(BestServiceEvent.EventCount < 3)
            {
                // While the upgrade's EventCount is below 3 the basic greeting plays; from 3 on
                // the advanced one plays.
                CurrectSpine.AnimationState.SetAnimation(0, "待机_客人来了", true);
                ShadowSpine.AnimationState.SetAnimation(0, "待机_客人来了", true);
            }
            //如果“更好的服务态度”到达三阶，进入高级待客语音
            else
            {
                CurrectSpine.AnimationState.SetAnimation(0, "待机_客人来了高级待客", true);
                ShadowSpine.AnimationState.SetAnimation(0, "待机_客人来了高级待客", true);
            }                                       
        }
        else
        {
            //章鱼哥的发声逻辑
                if(PlayerDataManager.Instance.GuestList.Count >= TooMuchGuestCount)
                {
                    // Without the upgrade, an arrival only triggers a clip once
                    // PlayerDataManager.GuestList holds at least TooMuchGuestCount guests; below
                    // that the current clip continues.
                    CurrectSpine.AnimationState.SetAnimation(0, "待机_累积客人太多2", true);
                    ShadowSpine.AnimationState.SetAnimation(0, "待机_累积客人太多2", true);
                }                          
        }
    }

    //事件修改时章鱼哥做出反应
    public void Cmd_ChargeEvent()
    {
        //如果此时事件发生修改
        if(RechargeEvent.Active)
        {
            //关闭事件
            RechargeEvent.Close = true;
            // Each active refill event is closed even during a performance, so it is not seen
            // again later; outside performances the three checks run in order and the last active
            // one sets the clip, so Recharge and NoNeedCharge both active end on '备菜满了'.
            if(PlayPhase <= 0)
            {
                CurrectSpine.AnimationState.SetAnimation(0, "备菜", true);
                ShadowSpine.AnimationState.SetAnimation(0, "备菜", true);
            }
        }

        if(ChargeDrinkEvent.Active)
        {
            //关闭事件
            ChargeDrinkEvent.Close = true;
            if (PlayPhase <= 0)
            {
                CurrectSpine.AnimationState.SetAnimation(0, "补货饮料", true);
                ShadowSpine.AnimationState.SetAnimation(0, "补货饮料", true);
            }
        }

        if(NoNeedChargeEvent.Active)
        {
            //关闭事件
            NoNeedChargeEvent.Close = true;
            if (PlayPhase <= 0)
            {
                CurrectSpine.AnimationState.SetAnimation(0, "备菜满了", true);
                ShadowSpine.AnimationState.SetAnimation(0, "备菜满了", true);
            }
        }
    }

    //改变章鱼哥的手持物
    public void Cmd_ChangeHoldingAnimation()
    {
        // Chooses the next clip by priority: performance, then FancysonInScene, then burning, then
        // the idle and talk rotation; in phase 1 the current clip is left as it is.
        if(PlayPhase > 0)
        {
            if(PlayPhase == 2)
            {
                CurrectSpine.AnimationState.SetAnimation(0, "吹笛", true);
                ShadowSpine.AnimationState.SetAnimation(0, "吹笛", true);
            }
        }
        //若威廉来了
        else if (FancysonInScene)
        {
            CurrectSpine.AnimationState.SetAnimation(0, "遇到威廉", true);
            ShadowSpine.AnimationState.SetAnimation(0, "遇到威廉", true);
        }
        else
        {
            //若此时东西快焦了
            if (SomethingBurn_Active)
            {
                CurrectSpine.AnimationState.SetAnimation(0, "章鱼哥有东西要焦了", true);
                ShadowSpine.AnimationState.SetAnimation(0, "章鱼哥有东西要焦了", true);
            }
            else
            {
                //正常就是进行各种说话和闲置交替
                List<string> AnimationName = new List<string>();

                //说话每15句一次，中途就是闲置
                if (AniCount < 15)
                {
                    AniCount++;

                    // AniCount values 0 through 14 each draw from AnimationNameList, so every 16th
                    // call draws from TalkAnimationNameList and resets the count.
                    foreach (var item in AnimationNameList)
                    {
                        if (!BeforeAnimation.Contains(item))
                        {
                            AnimationName.Add(item);
                        }
                    }
                }
                else
                {
                    AniCount = 0;

                    foreach (var item in TalkAnimationNameList)
                    {
                        if (!BeforeAnimation.Contains(item))
                        {
                            AnimationName.Add(item);
                        }
                    }
                }

                // Picks at random among names not in BeforeAnimation; after the add and trim below
                // it holds only this name, so idle clips A, B and C after A give a pick from B or
                // C.
                string NowAniName = AnimationName[Random.Range(0, AnimationName.Count)];
                BeforeAnimation.Add(NowAniName);
                if (BeforeAnimation.Count >= 2)
                {
                    BeforeAnimation.RemoveAt(0);
                }

                CurrectSpine.AnimationState.SetAnimation(0, NowAniName, true);
                ShadowSpine.AnimationState.SetAnimation(0, NowAniName, true);
            }
        }

        //不管是什么状态，都需要判断是否离开员工席
        if (BeachMode != null && BeachMode.NowLeave)
        {
            // These beach-mode checks run after any choice above and override it with '待机5' once
            // BeachMode.Cmd_ChargeEventFinishConfirm returns true and Leaving is set.
            if (BeachMode.Cmd_ChargeEventFinishConfirm())
            {
                BeachMode.Leaving = true;
                CurrectSpine.AnimationState.SetAnimation(0, "待机5", true);
                ShadowSpine.AnimationState.SetAnimation(0, "待机5", true);
            }
        }

        //若到员工席了，保持待机5动画
        if (BeachMode != null && BeachMode.Leaving)
        {
            CurrectSpine.AnimationState.SetAnimation(0, "待机5", true);
            ShadowSpine.AnimationState.SetAnimation(0, "待机5", true);
        }
    }

    //按下章鱼哥冷静下来的按钮
    public void Cmd_ButtonDown_Calm()
    {
        if (FancysonInScene)
        {
            // Four presses while FancysonInScene is set clear it and pick a new clip straight
            // away; presses at other times are not counted.
            ButtonCount++;

            if(ButtonCount >= 4)
            {
                ButtonCount = 0;
                FancysonInScene = false;
                Cmd_ChangeHoldingAnimation();
            }
        }
    }

    //按下章鱼哥打断表演的按钮
    public void Cmd_ButtonDown_StopPlay()
    {
        if(PlayPhase > 0)
        {
            // Counts a tap only during phases 1 and 2; Cmd_PlayEventConfirm compares the count
            // with StopNeedCount on the next Update, and when the interrupt clip completes the
            // Complete handler picks the next clip by phase.
            NowStopCount++;
            CurrectSpine.AnimationState.SetAnimation(0, "打断吹笛", true);
            ShadowSpine.AnimationState.SetAnimation(0, "打断吹笛", true);
        }
    }

    //章鱼哥吹笛升级确认
    public void Cmd_NiceMusicConfirm()
    {
        // Resets to 0 first, so a missing '动听笛声' entry leaves the upgrade off.
        NiceMusic = 0;

        LvUpInfo CurrectLv0 = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo("动听笛声");
        if(CurrectLv0 != null){NiceMusic = CurrectLv0.NowLv;}
    }

    //客人排队
    public void Cmd_LineGuestConfirm()
    {
        // Starts true and turns false at the first line with fewer than TooMuchGuestCount guests
        // whose GuestPhase is from 1 up to 2998; with a threshold of 3, lines holding 4 and 2 such
        // guests give false, and with no lines it stays true.
        bool ChangeToTrue = true;

        foreach (var item in PlayerDataManager.Instance.GuestLineList)
        {
            int Count = 0;
            foreach (var item2 in item.GuestList)
            {
                if(item2.GuestPhase >= 1 && item2.GuestPhase < 2999)
                {
                    Count++;
                }
            }

            if(Count < TooMuchGuestCount)
            {
                ChangeToTrue = false;
                break;
            }
        }

        if(ChangeToTrue != TooMuchGuest)
        {
            TooMuchGuest = ChangeToTrue;
        }
    }

    //小哥换皮确认
    public void Cmd_SkinConfirm()
    {
        // Takes the first GuestSkinList entry with GuestType -99 and a skin ID that is neither
        // empty nor '普通皮肤'; if there is none, RecordSkinID keeps '普通皮肤'.
        string RecordSkinID = "普通皮肤";

        foreach (var item in LootManager.Instance.GuestSkinList)
        {
            if(item.GuestType == -99 && item.GuestSkinID != "" && item.GuestSkinID != "普通皮肤")
            {
                RecordSkinID = item.GuestSkinID;
                break;
            }
        }

        if(RecordSkinID != "普通皮肤")
        {
            // A named skin is applied on the Normal asset for both graphics, and slots are reset
            // to the setup pose so attachments match the new skin.
            CurrectSpine.skeletonDataAsset = Normal;
            CurrectSpine.Initialize(true);
            ShadowSpine.skeletonDataAsset = Normal;
            ShadowSpine.Initialize(true);

            Spine.Skeleton CurrectSkeleton = CurrectSpine.Skeleton;
            Spine.Skin newSkin = CurrectSkeleton.Data.FindSkin(RecordSkinID);
            CurrectSkeleton.SetSkin(newSkin);
            CurrectSkeleton.SetSlotsToSetupPose();

            Spine.Skeleton ShadowSkeleton = ShadowSpine.Skeleton;
            Spine.Skin newSkin2 = ShadowSkeleton.Data.FindSkin(RecordSkinID);
            ShadowSkeleton.SetSkin(newSkin2);
            ShadowSkeleton.SetSlotsToSetupPose();
        }
        else
        {           
            // Without a named skin, HaveHair is used only when the selected cooker type is 1 in a
            // scene whose name starts with 'WS_', or when PlayerMode is 1 elsewhere; every other
            // case uses Normal.
            if (SceneManager.GetActiveScene().name.StartsWith("WS_"))
            {
                if(WorkShop_Manager.Instance.NowSelectCookerType != 1)
                {
                    CurrectSpine.skeletonDataAsset = Normal;
                    CurrectSpine.Initialize(true);
                    ShadowSpine.skeletonDataAsset = Normal;
                    ShadowSpine.Initialize(true);
                    return;
                }

                CurrectSpine.skeletonDataAsset = HaveHair;
                CurrectSpine.Initialize(true);
                ShadowSpine.skeletonDataAsset = HaveHair;
                ShadowSpine.Initialize(true);
            }
            else
            {
                if(QuestData_Calculator.Instance.PlayerMode != 1)
                {
                    CurrectSpine.skeletonDataAsset = Normal;
                    CurrectSpine.Initialize(true);
                    ShadowSpine.skeletonDataAsset = Normal;
                    ShadowSpine.Initialize(true);
                    return;
                }

                CurrectSpine.skeletonDataAsset = HaveHair;
                CurrectSpine.Initialize(true);
                ShadowSpine.skeletonDataAsset = HaveHair;
                ShadowSpine.Initialize(true);
            }
        }
    }
    #endregion
}
