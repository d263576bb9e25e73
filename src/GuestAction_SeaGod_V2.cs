/*
 * Drives a boss guest through a timed skill loop on a UI canvas. It first glides its RectTransform
 * to a named point, then repeatedly picks one of four skills, runs that skill's preparation every
 * frame while a timer fills, casts it, and waits for the effect and the one-shot cast animation to
 * end before picking again. SeaGodPhase is the outer state (0 move, 1 select, 2 prepare and wait,
 * 3 cast, 4 resolve), and NowSelectSkill decides which Cmd_Skill methods run in each state.
 * GuestPhase reports progress as codes such as 101, 202 or 402, where the hundreds digit is the
 * skill and the last digit the step. Targets and items come from the PlayerDataManager,
 * SandyItemManager and SeaGod_OrderQuest singletons.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.UIElements;
using UnityEngine.Windows;

/// <summary>
/// Start uses BurgetInHand and CurrectSpine without a null check, so both must be assigned before
/// the object is enabled.
/// </summary>
public class GuestAction_SeaGod_V2 : MonoBehaviour
{
    // 海神的技能类型
    public int SkillType = 0;
    /// <summary>
    /// Filled from SeaGod_OrderQuest.Instance inside Update. Until it is non-null, every Update
    /// returns early and the state machine does not advance.
    /// </summary>
    [Tooltip("任务组件")]
    public SeaGod_OrderQuest QuestUnit;

    // 移动相关变量============================================================
    [Header("海神移动到目标点位的相关变量————————————")]
    // 海神开始移动
    [Tooltip("开始移动")]
    public bool StartMove = false;

    // 海神起始点位
    [Tooltip("开始点位")]
    public Vector2 StartPoint;

    // 拉里蓄力点位
    public Vector2 LarryPoint;

    // 要移动的距离
    [Tooltip("要移动的距离")]
    public float MoveDis = 0.0f;

    // 现在移动了的距离
    [Tooltip("现在移动的距离")]
    public float NowMoveDis = 0.0f;

    // 移动的速度
    [Tooltip("移动的速度")]
    public float MoveSpeed;

    // 客人的阶段变量,用于传参
    [Tooltip("顾客当前的阶段")]
    public int GuestPhase = 0;

    // 技能相关算法============================================================
    [Header("海神技能相关变量————————————")]
    // 海神已经就绪
    [Tooltip("已经在场景里就绪")]
    public bool ReadyInScene = false;

    // 海神的阶段
    [Tooltip("海神的行动阶段")]
    public int SeaGodPhase = 0;// 0是预备，1是等待

    // 海神的技能使用次数计数器(计数器同时是总任务的数字)
    [Tooltip("海神的技能计数")]
    public int SeaGodSkillCount;

    // 现在的技能类型
    [Tooltip("现在选取的技能")]
    public int NowSelectSkill = 0;

    // 海神的等待计时器
    [Tooltip("海神的读条时间")]
    public float SeaGodEffectTime;
    /// <summary>
    /// Counts seconds in phase 2, but only while the quest status is 1. It is reset to 0 on entry
    /// to phase 1, on entry to phase 2 and each time it fires.
    /// </summary>
    [Tooltip("海神的技能触发计时器")]
    public float SeaGodEffectTimer_Skill = 0.0f;
    /// <summary>
    /// Set by the Spine Complete handler and cleared in phase 4 when it is used. Phase 3 is the
    /// only step in this class that starts a non-looping clip.
    /// </summary>
    public bool AniFinish = false;
    [Tooltip("海神的Spine元件")]
    public Spine.Unity.SkeletonGraphic CurrectSpine;

    // 海神一号技能==============================
    [Header("一号技能相关——————————————————————————————————————————")]
    // 可选择的排
    [Tooltip("可选的排")]
    public List<int> AbleSelectRows;
    // 选取的排
    [Tooltip("选择的行")]
    public int SelectRow;
    // 海浪元件的预制体
    [Tooltip("海浪元件预制体")]
    public GameObject WaveUnit_Prefab;
    // 开始准备
    [Tooltip("一号技能准备")]
    public bool Skill_01_Prepare;
    // 开始发动
    [Tooltip("一号技能发动")]
    public bool Skill_01_Active;
    // 生成的海浪
    public GameObject Wave;
    // 要减速的客人
    public List<GuestAction> EffectGuests;

    // 海神的二号技能==============
    [Header("二号技能相关——————————————————————————————————————————")]
    // 开始准备
    [Tooltip("二号技能进入准备")]
    public bool Skill_02_Prepare;
    // 选取的客人
    [Tooltip("选取的客人")]
    public GuestAction SelectGuest;
    // 飞出去的汉堡的元件
    [Tooltip("飞出去的汉堡的元件")]
    public GameObject AniUnit_Prefab;
    /// <summary>
    /// Supplies the sprite, flight time and icon size for the pooled flying unit that skill two
    /// spawns.
    /// </summary>
    public AnimationEventData AniEvent;
    [Tooltip("汉堡起始点位")]
    public GameObject BurgerStartPoint;
    /// <summary>
    /// Pooled flying unit from skill two. Cmd_Skill02_Confirm treats the unit becoming inactive as
    /// its arrival, then sets this field back to null.
    /// </summary>
    public GameObject BurgerUnit;
    /// <summary>
    /// Held-item visual. It is shown only while skill two is selected and hidden on every pass
    /// through phase 1 and at skill two's cast.
    /// </summary>
    public GameObject BurgetInHand;
    // 开始发动
    [Tooltip("二号技能触发")]
    public bool Skill02_Active;

    // 海神的三号技能==============
    [Header("技能三相关——————————————————————————————————————————————")]
    // 开始准备
    [Tooltip("技能三进入准备阶段")]
    public bool Skill_03_Prepare;
    // 选取的客人的数量
    [Tooltip("对几个客人造成攻击")]
    public int AttackGuestCount = 0;
    // 选取的客人
    [Tooltip("攻击的客人的列表")]
    public List<GuestAction> HitGuest;
    // 闪光元件
    public GameObject Thunder_Prefab;

    // 海神的四号技能==============
    [Header("技能四相关——————————————————————————————————————————————")]
    // 开始准备
    [Tooltip("技能四进入准备阶段")]
    public bool Skill_04_Prepare;
    // 闪光元件
    public GameObject ItemThunder_Prefab;


    // ====================================================================

    private void Start()
    {
        // Every run starts with the glide to the charge point, whatever value the inspector held.
        SeaGodPhase= 0;
        BurgetInHand.SetActive(false);
        // Only the cast (phase 3) plays once; its end sets AniFinish, which lets phase 4 pick the next skill.
        CurrectSpine.AnimationState.Complete += delegate (Spine.TrackEntry a)
        {
            // Spine raises Complete at the end of every loop of a looping track too, which is why
            // looping entries are ignored here.
            if (!a.Loop) { AniFinish = true; }
        };
    }

    /// <summary>
    /// Runs one step of the phase machine per frame. Phases 1 and 3 each do their work in a single
    /// frame and move on, while phases 0, 2 and 4 wait across frames.
    /// </summary>
    private void Update()
    {
        if (QuestUnit==null)
        {
            // The singleton may not exist during the first frames, so the lookup is retried every
            // frame.
            QuestUnit = SeaGod_OrderQuest.Instance;
            return;
        }
        //============================读取任务条的值
        SeaGodSkillCount = QuestUnit.QuestCount;
        // 如果因为意外计数变成0了的话还原
        if (SeaGodSkillCount <= 0)
        {
            // Kept at least 1 because it divides SeaGodEffectTime in phase 2. A count of 0 would
            // make that wait divide by zero.
            SeaGodSkillCount = 1;
        }
        switch (SeaGodPhase)
        {
            // Phase 0 is a linear glide in anchored UI space at MoveSpeed units per second.
            case 0:
                {
                    //  -----------------------控制海神的参数
                    GuestPhase = 0;
                    // -----------------------控制海神移动到指定位置
                    if (StartMove == false)
                    {
                        // The path is captured once, on the first frame of phase 0. StartMove is
                        // never reset in this class, and SeaGodPhase returns to 0 only in Start,
                        // so the glide happens once per run.
                        StartMove = true;

                        // 获取点位
                        StartPoint = this.GetComponent<RectTransform>().anchoredPosition;
                        // The named point must exist in the active scene when phase 0 begins. Find
                        // returns null otherwise, and the GetComponent call then throws.
                        LarryPoint = GameObject.Find("拉里蓄力点位").GetComponent<RectTransform>().anchoredPosition;

                        // MoveDis is measured in the same anchored units as MoveSpeed, so the
                        // glide takes MoveDis / MoveSpeed seconds. For example, 300 / 150 gives 2
                        // s.
                        MoveDis = Vector2.Distance(LarryPoint, StartPoint);
                        NowMoveDis = 0;

                    }
                    // Lerp clamps t to [0,1], so an overshoot on the last frame lands exactly on
                    // LarryPoint. With a positive MoveSpeed and a zero distance, t becomes
                    // infinite, which also clamps to 1, and the check below passes on the first
                    // frame.
                    NowMoveDis += MoveSpeed * Time.deltaTime;
                    this.GetComponent<RectTransform>().anchoredPosition = Vector2.Lerp(StartPoint, LarryPoint, NowMoveDis / MoveDis);

                    if (NowMoveDis >= MoveDis)
                    {
                        
                        SeaGodPhase = 1;
                        // The skill timer starts from zero, so the first wait in phase 2 is a full
                        // one.
                        SeaGodEffectTimer_Skill = 0;
                    }
                    break;
                }
            // Phase 1 lasts one frame: it picks a skill, sets the idle loop and any per-skill
            // setup, then moves straight to phase 2.
            case 1:
                {
                    //  -----------------------选择技能
                    GuestPhase = 1;
                    BurgetInHand.SetActive(false);
                    NowSelectSkill = Cmd_SkillSelect();// 0是一号技能 1是二号 2是三号 3是四号
                    // Skill 0 gets one idle loop and every other skill gets the alternate one.
                    // Both loop, so neither of them raises AniFinish.
                    CurrectSpine.AnimationState.SetAnimation(0, NowSelectSkill == 0 ? "待机" : "待机2", true);
                    switch (NowSelectSkill)
                    {
                        // 0是一号技能 1是二号 2是三号 3是四号
                        case 0:
                            {
                                // The row is fixed here, once per cast, so the row marked during
                                // phase 2 is the same row the wave hits in phase 3.
                                Cmd_Skill_01_Prepare();
                                GuestPhase = 101;
                                break;
                            }
                        case 1:
                            {
                                // The held item stays visible through phase 2 and is hidden again
                                // at the cast.
                                BurgetInHand.SetActive(true);
                                GuestPhase = 201;
                                break;
                            }
                        case 2:
                            {
                                // The integer overload of Random.Range excludes the maximum, so
                                // the skill targets 1 to 3 guests.
                                AttackGuestCount = UnityEngine.Random.Range(1,4);
                                GuestPhase = 301;
                                break;
                            }
                        case 3:
                            {
                                GuestPhase = 401;
                                break;
                            }
                    }
                    // The timer is reset again so the waiting time is counted only from the start
                    // of phase 2.
                    SeaGodPhase = 2;
                    SeaGodEffectTimer_Skill = 0;
                    break;
                }
            // Phase 2 runs the chosen skill's preparation every frame, so targets and marks follow
            // guests who arrive or leave during the wait.
            case 2:
                {
                    //  -----------------------对应技能准备阶段
                    switch (NowSelectSkill)
                    {
                        // 0是一号技能 1是二号 2是三号 3是四号
                        case 0:
                            {
                                Cmd_Skill_01_Waiting();
                                break;
                            }
                        case 1:
                            {
                                Cmd_Skill_02_Prepare();
                                break;
                            }
                        case 2:
                            {
                                Cmd_Skill_03_SelectTarget();
                                break;
                            }
                        case 3:
                            {
                                Cmd_Skill_04_Prepare();
                                break;
                            }
                    }
                    //  -----------------------等待阶段 
                    if (QuestUnit.QuestStatus == 1)
                    {
                        // The timer only grows while the quest status is 1. Any other status
                        // freezes it without resetting it.
                        SeaGodEffectTimer_Skill = SeaGodEffectTimer_Skill + Time.deltaTime;
                        // The wait shrinks as the quest count grows. For example, SeaGodEffectTime
                        // 10 fires after 5 s when the count is 2, and after 2 s when the count is
                        // 5.
                        if (SeaGodEffectTimer_Skill >= (SeaGodEffectTime / SeaGodSkillCount))
                        {
                            SeaGodEffectTimer_Skill = 0;
                            SeaGodPhase = 3;
                        }
                    }
                    break;
                }
            // Phase 3 lasts one frame: it starts the non-looping cast clip and fires the skill.
            // Skill two uses one clip and every other skill uses the other.
            case 3:
                {
                    //  -----------------------对应技能发动阶段
                    CurrectSpine.AnimationState.SetAnimation(0, NowSelectSkill == 1 ? "海王预告技能" : "海王预告技能2", false);
                    switch (NowSelectSkill)
                    {
                        // 0是一号技能 1是二号 2是三号 3是四号
                        case 0:
                            {
                                Cmd_Skill_01_Active();
                                GuestPhase = 102;
                                break;
                            }
                        case 1:
                            {
                                Cmd_Skill02_Active();
                                // Skill two's held item is hidden once the throw starts.
                                BurgetInHand.SetActive(false);
                                GuestPhase = 202;
                                break;
                            }
                        case 2:
                            {
                                Cmd_Skill03_Active();
                                GuestPhase = 302;
                                break;
                            }
                        case 3:
                            {
                                Cmd_Skill_04_Active();
                                GuestPhase = 402;
                                break;
                            }
                    }
                    // Any phase value the skill call set is replaced here, so the machine always
                    // moves on to phase 4.
                    SeaGodPhase = 4;
                    break;
                }
            // In phase 4, skills one and two first finish their running effect each frame and only
            // then check AniFinish, while skills three and four only wait for the clip. An
            // AniFinish that was raised during the effect stays set and is used as soon as the
            // effect ends.
            case 4:
                {
                    //  -----------------------对应技能结束或者发动后直接重新回到计时器
                    switch (NowSelectSkill)
                    {
                        case 0:
                            {
                                // Skill_01_Active stays true until the wave is gone or no affected
                                // guest is left to send away.
                                if (Skill_01_Active)
                                {
                                    Cmd_Skill_01_EffectGuest();
                                }
                                else
                                {
                                    // AniFinish is set when the cast animation ends (Start).
                                    if (AniFinish)
                                    {
                                        AniFinish = false;
                                        SeaGodPhase = 1;
                                    }
                                }
                                break;

                            }
                        case 1:
                            {
                                if(Skill02_Active==true)
                                {
                                    // Skill two stays in this branch until the flying unit
                                    // deactivates.
                                    Cmd_Skill02_Confirm();
                                }
                                else
                                {
                                    if (AniFinish)
                                    {
                                        AniFinish = false;
                                        SeaGodPhase = 1;
                                    }
                                }
                                break;
                            }
                        case 2:
                            {
                                if (AniFinish)
                                {
                                    AniFinish = false;
                                    SeaGodPhase = 1;
                                }
                                break;
                            }
                        case 3:
                            {
                                if (AniFinish)
                                {
                                    AniFinish = false;
                                    SeaGodPhase = 1;
                                }
                                break;
                            }
                    }
                    break;
                }


        }
    }

    public void Cmd_ResetSkill() { }

    /// <summary>
    /// Collects every skill whose condition holds and picks one uniformly from that list. A skill
    /// can appear more than once in the list, which raises its odds.
    /// </summary>
    public int Cmd_SkillSelect() 
    {
        int SelectValue = 0;
        List<int> AbleTpyes = new List<int>();
        // Skill 0 is always a candidate, so the list is never empty and the Count check below
        // always passes.
        AbleTpyes.Add(0);
        // 看看有没有顾客
        bool HaveGuest = false;
        // GuestList entries without a GuestAction are skipped.
        foreach (GameObject k in PlayerDataManager.Instance.GuestList)
        {
            if (k.GetComponent<GuestAction>() != null)
            {
                HaveGuest = true;
                // 看看有没有汉堡订单
                GuestAction G_X = k.GetComponent<GuestAction>();
                foreach (OrderInfo info in G_X.GuestOrder.Info)
                {
                    if (!info.Get && info.OrderType.Contains("汉堡"))
                    {
                        // Skill 1 is added once for each guest that has an unfinished burger
                        // order. For example, two such guests with at least one guest present give
                        // {0,1,1,2}, so skill 1 has a 2-in-4 chance.
                        AbleTpyes.Add(1);
                        break;
                    }
                }
            }
        }
        if (HaveGuest)
        {
            // Skill 2 only needs at least one guest.
            AbleTpyes.Add(2);
        }
        // 看看是否有积分物品
        if (SandyItemManager.Instance.IconList.Count > 0)
        {
            // Skill 3 needs at least one item icon on screen.
            AbleTpyes.Add(3);
        }
        // 随机选取
        
        if (AbleTpyes.Count > 0) 
        {
            SelectValue = AbleTpyes[UnityEngine.Random.Range(0, AbleTpyes.Count)];
        }
        // 返回选取到的技能
        return SelectValue;
    }

    //=====================================一号技能算法

    public void Cmd_Skill_01_Prepare()
    {
        // 看看哪些排有客人呃
        AbleSelectRows = new List<int>();
        // Rows are positions inside each GuestLine's GuestList. Row 0 is always a candidate. Row 1
        // is added if any line holds 2 or more guests, and row 2 if any line holds 3 or more.
        // Duplicates are skipped, so every candidate row has equal odds. For example, lines of
        // sizes 1 and 3 give {0,1,2}.
        AbleSelectRows.Add(0);
        // 最下一定有客人
        foreach (GuestLine G in PlayerDataManager.Instance.GuestLineList)
        {
            if (G.GuestList.Count >= 2 )
            {
                if(!AbleSelectRows.Contains(1))
                {
                    AbleSelectRows.Add(1);
                }
                
            }
            if (G.GuestList.Count >= 3)
            {
                if (!AbleSelectRows.Contains(2))
                {
                    AbleSelectRows.Add(2);
                }

            }
        }
        // 然后从候选名单里随机选取
        SelectRow = AbleSelectRows[UnityEngine.Random.Range(0, AbleSelectRows.Count)];

    }

    /// <summary>
    /// Marks the guest at position SelectRow in every line long enough to have one, as long as its
    /// GuestPhase passes the range test. Because it runs every frame of phase 2, guests who arrive
    /// late are marked too.
    /// </summary>
    public void Cmd_Skill_01_Waiting()
    {
        foreach(GuestLine G in PlayerDataManager.Instance.GuestLineList)
        {
            if(G.GuestList.Count>SelectRow)
            {
                GuestAction GR = G.GuestList[SelectRow];
                // The range test accepts any phase from 1 up to 2998.
                if(GR.GuestPhase>=1 && GR.GuestPhase<2999)
                {
                    GR.GetComponentInChildren<GuestAction_MarkUnit>().Cmd_ActiveCurrectMark("海浪");
                }
            }
        }
    }

    /// <summary>
    /// Takes a snapshot of the affected guests using the same rule as the marks, spawns the wave
    /// under the guest grid at a named point, and sets its sibling order. In UI layout, later
    /// siblings draw on top of earlier ones.
    /// </summary>
    public void Cmd_Skill_01_Active()
    {
        EffectGuests = new List<GuestAction>();
        // 记录那一排受影响的客人
        foreach (GuestLine G in PlayerDataManager.Instance.GuestLineList)
        {
            if (G.GuestList.Count > SelectRow)
            {
                GuestAction GR = G.GuestList[SelectRow];
                if (GR.GuestPhase >= 1 && GR.GuestPhase < 2999)
                {
                    EffectGuests.Add(GR);
                }
                
            }
        }
        // 生成海浪
        GameObject HaiLang = GameObject.Instantiate(WaveUnit_Prefab, PlayerDataManager.Instance.Guest_Grid.transform);
        // The named spawn point must exist in the scene, or Find returns null and this line
        // throws.
        HaiLang.transform.position = GameObject.Find("浪花点位").transform.position;
        Wave = HaiLang;
        // 根据行数设置一个相对的层级
        switch(SelectRow)
        {
            case 0:
                {
                    // As the last sibling, the wave draws over every guest in the grid.
                    HaiLang.transform.SetAsLastSibling();
                    break;
                }
            case 1:
                {
                    // For the middle row, the wave goes to sibling index 3 so it draws above the
                    // first three children and below the rest. With 4 or fewer children, it goes
                    // to the back instead.
                    if (PlayerDataManager.Instance.Guest_Grid.transform.childCount <= 4)
                    {
                        HaiLang.transform.SetAsFirstSibling();
                    }
                    else
                    {
                        HaiLang.transform.SetSiblingIndex(3);
                    }
                    break;
                }
            case 2:
                {
                    HaiLang.transform.SetAsLastSibling();
                    break;
                }
        }
        
        // 开始发动
        Skill_01_Active = true;
    }

    /// <summary>
    /// Runs every frame of phase 4 for skill one. A guest is sent away once the wave's world x is
    /// greater than the guest's own x.
    /// </summary>
    public void Cmd_Skill_01_EffectGuest()
    {
        // Unity's overloaded null check is also true once the wave GameObject has been destroyed,
        // which ends the skill.
        if(Wave==null)
        {
            // 海浪消失后停止检测顾客
            Skill_01_Active = false;
            return;
        }
        // 如果这个海浪走到了客人旁边,那么就让客人离开
        bool Alive = false;
        foreach (GuestAction GR in EffectGuests)
        {
            // Any snapshot guest not yet in phase 2 keeps the skill running and keeps its mark
            // shown.
            if(GR.GuestPhase!=2)
            {
                Alive = true;
                GR.GetComponentInChildren<GuestAction_MarkUnit>().Cmd_ActiveCurrectMark("海浪");
            }
            // The GuestPhase != 2 check stops a guest from being hit on later frames, which would
            // triple its speed rate again.
            if(GR.GuestPhase!=2 && Wave.transform.position.x>GR.transform.position.x)
            {
                // 1.把物理改成和海神一样
                GR.GetComponentInChildren<Spine.Unity.SkeletonGraphic>().PhysicsPositionInheritanceFactor = new Vector2(2,2);
                // 2.加移动速率
                GR.MoveSpeedRate = GR.MoveSpeedRate * 3;
                // 3.隐藏掉客人声明
                GR.HideOrder = true;
                // 4.状态转换
                GR.GuestPhase = 2;

            }

        }
        // 如果没有顾客了
        if(Alive==false)
        {
            Skill_01_Active = false;
        }
    }

    //=====================================二号技能算法

    public void Cmd_Skill_02_Prepare()
    {
        // 确定目标是否改变
        if(SelectGuest !=null)
        {
            // A target that is no longer in phase 1 is dropped.
            if (SelectGuest.GuestPhase!=1)
            {
                SelectGuest = null;
            }
        }
        // 如果原来的客人不符合要求了的话
        if(SelectGuest!=null)
        {
            // 如果客人的暗号不是汉堡，或者不在队伍里
            bool EffectGuestState = false;
            // The target is kept only while it still has an unfinished burger order with more than
            // two entries in its OrderList.
            foreach (OrderInfo H in SelectGuest.GuestOrder.Info)
            {
                if (!H.Get && H.OrderType.Contains("汉堡"))
                {
                    // 数一数他的暗号数量
                    int Count = 0;
                    foreach (Data_Trans D in H.OrderList)
                    {
                        // Count ends up as the number of entries in OrderList.
                        Count++;
                    }
                    if (Count > 2)
                    {
                        EffectGuestState = true;
                        break;
                    }
                }
            }
            if (EffectGuestState == false)
            {
                SelectGuest = null;
            }
        }
        // 如果没有服务目标了的话
        if (SelectGuest == null)
        {
            // Picks uniformly among guests that meet the same rule. If none qualify, SelectGuest
            // stays null and no flying unit is spawned at cast.
            List<GuestAction> AbleTarget = new List<GuestAction>();
            foreach (GameObject k in PlayerDataManager.Instance.GuestList)
            {
                if (k.GetComponent<GuestAction>() != null)
                {
                    // 看看有没有汉堡订单
                    GuestAction G_X = k.GetComponent<GuestAction>();
                    foreach (OrderInfo info in G_X.GuestOrder.Info)
                    {
                        if (!info.Get && info.OrderType.Contains("汉堡"))
                        {
                            // 数一数他的暗号数量
                            int Count = 0;
                            foreach (Data_Trans D in info.OrderList)
                            {
                                Count++;
                            }
                            if (Count > 2)
                            {
                                AbleTarget.Add(G_X);
                                break;
                            }
                        }
                    }
                }
            }
            // 从里面随机选取一个
            if (AbleTarget.Count > 0)
            {
                SelectGuest = AbleTarget[UnityEngine.Random.Range(0, AbleTarget.Count)];
            }
        }
    }

    // 二号技能正式启动技能
    public void Cmd_Skill02_Active()
    {
        if(SelectGuest!=null)
        {
            // Gets a pooled object by prefab path. All setup, including Skill02_Active = true,
            // happens inside the callback, and only when the object has a UI_ItemMoveAction.
            SingletonBase<BufferPoolManager>.GetInstance().GetObj("Prefab/移动动画元件", (AniUnit) =>
            {
                // 安排父级
                UI_ItemMoveAction U = AniUnit.GetComponent<UI_ItemMoveAction>();
                if (U != null)
                {
                    AniUnit.transform.SetParent(AnimationRangeInfo.Animation_Grid.transform);
                    Debug.Log("生成了移动动画元件");
                    // SetParent keeps the world transform by default, which can leave a non-unit
                    // local scale, so the scale is forced to 1.
                    AniUnit.transform.localScale=new Vector3(1,1,1);
                    // 安排点位
                    AniUnit.transform.position = this.transform.position;
                    // 安排起终点
                    U.StartPos = this.gameObject;
                    // The unit flies from the sea god to the chosen guest. The unit's own script
                    // moves it.
                    U.EndPos = SelectGuest.gameObject;
                    // 安排美术和样式
                    U.IconArt.sprite = AniEvent.Art;
                    U.MoveTime = AniEvent.MoveTime;
                    AniUnit.GetComponent<RectTransform>().sizeDelta = AniEvent.IconSize;

                    // Kept so Cmd_Skill02_Confirm can watch for the unit becoming inactive.
                    BurgerUnit = AniUnit;
                    // 启动技能
                    Skill02_Active = true;
                }
            });
        }
        else
        {
            SeaGodPhase = 1;
        }
    }

    // 二号技能确定和结束技能
    public void Cmd_Skill02_Confirm()
    {
        // Until the unit deactivates, this method does nothing each frame.
        if(BurgerUnit.activeSelf==false)
        {
            
            if(Skill02_Active)
            {
                Skill02_Active = false;
                BurgerUnit = null;
                // 让客人越过客人
                if(SelectGuest!=null)
                {
                    // Sends the target away the same way the wave does, but without changing its
                    // physics factor.
                    SelectGuest.MoveSpeedRate = SelectGuest.MoveSpeedRate * 3;
                    SelectGuest.HideOrder = true;
                    SelectGuest.GuestPhase = 2;
                }
               
            }
           
        }
    }

    //=====================================三号技能算法

    public void Cmd_Skill_03_SelectTarget()
    {
        
        // 筛选掉不行的
        for (int o = HitGuest.Count - 1; o >= 0; o--)
        {
            // Looping backwards keeps the indices valid while removing. Destroyed guests and
            // guests no longer in phase 1 are dropped.
            if (HitGuest[o]==null)
            {
                HitGuest.RemoveAt(o);
            }
            else if(HitGuest[o].GuestPhase!=1)
            {
                HitGuest.RemoveAt(o);
            }
        }
        
        // At most one target is added per frame, so reaching 3 targets takes at least three frames
        // of phase 2. The list stays shorter if too few guests are waiting.
        if(HitGuest.Count<AttackGuestCount)
        {
            // 先看看现在有多少客人具备能力
            List<GuestAction> GuestCanUse = new List<GuestAction>();
            foreach (GameObject k in PlayerDataManager.Instance.GuestList)
            {
                if (k.GetComponent<GuestAction>() != null)
                {
                    GuestAction G_X = k.GetComponent<GuestAction>();
                    // Only waiting guests that are not already targeted qualify, so a guest is
                    // never added twice.
                    if(!HitGuest.Contains(G_X) && G_X.GuestPhase==1)
                    {
                        GuestCanUse.Add(G_X);
                    }
                }
            }
            // 从中随机选取
            if(GuestCanUse.Count>0)
            {
                HitGuest.Add(GuestCanUse[UnityEngine.Random.Range(0, GuestCanUse.Count)]);
            }
        }
        
        // 显示目标身上的标记
        if(HitGuest.Count>0)
        {
            foreach (GuestAction G in HitGuest)
            {
                // Marks are reapplied every frame, so newly added targets show one too.
                G.GetComponentInChildren<GuestAction_MarkUnit>().Cmd_ActiveCurrectMark("劈雷");
            }
        }
    }

    public void Cmd_Skill03_Active()
    {
        // 修改顾客状态
        if(HitGuest.Count>0)
        {
            // Every target gets a strike effect placed 150 higher on world y, a push-down
            // animation, double speed, a hidden order and phase 2.
            for (int i = 0; i < HitGuest.Count; i++)
            {
                GameObject TU = GameObject.Instantiate(Thunder_Prefab, AnimationRangeInfo.Animation_Grid.transform);
                Vector2 P = HitGuest[i].transform.position;
                P.y = P.y + 150;
                TU.transform.position = P;
                // 压住顾客
                HitGuest[i].SpecialAnimator.Play("通用动画_下移");
                HitGuest[i].MoveSpeedRate = HitGuest[i].MoveSpeedRate * 2;
                HitGuest[i].HideOrder = true;
                HitGuest[i].GuestPhase = 2;
            }
        }

        // 顾客离开
        PlayerDataManager.Instance.Cmd_TopLineConfirm();
        // The scene shake plays even when no target was hit.
        UI_SceneAnimater.Instance.Cmd_PlayAni("场景_震动");
    }

    //=====================================四号技能算法

    public void Cmd_Skill_04_Prepare()
    {
        // Sets every icon's thunder timer to 0.25 on each frame of phase 2, so the value is held
        // there for the whole wait.
        foreach(SandyItem_Icon I in SandyItemManager.Instance.IconList)
        {
            // 让所有在图标上的计时器冲天
            I.ThunderIcon_Timer = 0.25f;
        }
    }

    /// <summary>
    /// Spawns a strike on each icon, sets the count of every item not in use to zero, empties
    /// BeforeItem with a new list, then refreshes the icons.
    /// </summary>
    public void Cmd_Skill_04_Active()
    {
        foreach (SandyItem_Icon I in SandyItemManager.Instance.IconList)
        {
            // 在每个图标上生成闪电
            GameObject IU = GameObject.Instantiate(ItemThunder_Prefab, AnimationRangeInfo.Animation_Grid.transform);
            IU.transform.position = I.transform.position;
        }

        // 让现在有的分数物品都下线,除了正在使用的
        foreach (SPItem S in SandyItemManager.Instance.SPItemList)
        {
            if(S.CurrectScript.NowUsing==false)
            {
                // Items whose script reports NowUsing keep their count.
                S.Count = 0;
            }
        }
        // 把前瞻列表清空
        SandyItemManager.Instance.BeforeItem = new List<string>();
        // 让UI界面整体下线
        SandyItemManager.Instance.Cmd_RefreshItemIcon();
        // 震动一下
        UI_SceneAnimater.Instance.Cmd_PlayAni("场景_震动");
    }
}
