/*
 * Runs a skill loop for a sea-god guest alongside its GuestAction and the Spine view component.
 * While the guest waits in phase 1 with its top-line flag off, it sends away the front guest of
 * its line every half second. Once the flag is on, it chooses one of two skills by counting other
 * busy lines, then fires that skill each time the guest's patience ratio passes another 0.3 step.
 * A Complete handler rearms the skill after each firing, and leaving for phase 2 resets the state
 * so the component can be reused.
 */
using UnityEngine;

public class GuestAction_SeaGod_WS : MonoBehaviour
{
    public GuestAction Action;
    [Tooltip("对应的Spine逻辑")]
    public GuestAction_Spine_SeaGod CurrectSpine;
    /// <summary>
    /// Counts up only while the guest waits without its top-line flag, and returns to 0 every 0.5
    /// s.
    /// </summary>
    public float PrepareTimer;

    [Tooltip("技能的发动阈值")]
    public float ActiveTimeValue;
    /// <summary>
    /// SkillPrepare means a skill has been chosen. SkillReady means it has fired and is waiting for
    /// the Complete handler to rearm it.
    /// </summary>
    public bool SkillPrepare;
    public int SkillType;
    public bool SkillReady;

    /// <summary>
    /// Seconds, counted down from 0.2 after each firing, during which an animation end does not
    /// rearm the skill.
    /// </summary>
    public float SkillActive;

    public GameObject SourceChargeUnit;
    public EventUnit_Transport_Out[] GodChargeList;

    // Start is called before the first frame update
    void Start()
    {
        // Without the quest event manager, the fields keep their inspector values and no Complete
        // handler is attached.
        if(QuestEventManager.Instance==null)
        {
            return;
        }

        ActiveTimeValue = 0.3f;
        SkillPrepare = false;
        SkillActive = 0;
        SkillType = -1;

        // Every Complete event, looping or not, goes to Cmd_ChangeHoldingAnimation.
        CurrectSpine.CurrectSpine.AnimationState.Complete += delegate (Spine.TrackEntry a)
        {
            Cmd_ChangeHoldingAnimation();
        };

        // 准备蓄力的代码
        Cmd_ChargeSource_Prepare();
    }

    // Update is called once per frame
    void Update()
    {
        // 如果客人是才刚预备的话 
        if (Action.GuestPhase == 1)
        {
            // 看看如果客人没有触发海神任务就倒计时(因为可能会被加速)
            if(Action.TopLineActive==false)
            {
                PrepareTimer = PrepareTimer + Time.deltaTime;
                if (PrepareTimer > 0.5f)
                {
                    PrepareTimer = 0;

                    // 让顾客越过客人
                    Action.Manager.GuestLineList[Action.StayPoint].GuestList[0].HideOrder = true;
                    Action.Manager.GuestLineList[Action.StayPoint].GuestList[0].GuestPhase = 2;
                }
            }
           
        }
        if (Action.GuestPhase == 1)
        {
            if (Action.TopLineActive == true)
            {
                // 选择技能
                if (SkillPrepare==false)
                {
                    // 看看那个任务板上有没有东西
                    int TargetCount = 1;
                    foreach(GuestLine G in Action.Manager.GuestLineList)
                    {
                        if(G.LineCount>1 && G.GuestList.Contains(Action)==false)
                        {
                            TargetCount = TargetCount + 1;
                        }
                    }
                    // 随咧是0是冰块，1召唤蓄力点
                    if (TargetCount > 0 && TargetCount < 2)
                    {
                        SkillType = 0;
                        CurrectSpine.Cmd_SkillAnimationActive(0);
                    }
                    else
                    {
                        SkillType = 1;
                        CurrectSpine.Cmd_SkillAnimationActive(2);

                    }
                    // 突入技能预备状态
                    SkillPrepare = true;

                }
                if (SkillPrepare==true && SkillReady==false)
                {
                    // For example, KeepTime 20 and Timer 6 give 0.3, which is the first firing.
                    if ((Action.Timer / Action.KeepTime) >= ActiveTimeValue)
                    {
                        ActiveTimeValue = ActiveTimeValue + 0.3f;


                        // 发动技能
                        SkillActive = 0.2f;
                        switch (SkillType)
                        {
                            case 0:
                                {
                                    CurrectSpine.Cmd_SkillAnimationActive(1);
                                    // 给桌子上的顾客生成冰块
                                    Cmd_GetNewGodOrder();
                                    break;
                                }
                            case 1:
                                {
                                    CurrectSpine.Cmd_SkillAnimationActive(3);
                                    // 召唤蓄力点
                                    Cmd_ChargeSource();
                                    break;
                                }
                        }
                        // 进入技能发动状态
                        SkillReady = true;
                    }
                }

                // Once this reaches 0, the next animation end can rearm the skill.
                if (SkillActive > 0)
                {
                    SkillActive = SkillActive - Time.deltaTime;
                }
            }
        }

        if (Action.GuestPhase == 2)
        {
            // SkillPrepare is cleared here, so the reset runs only once per departure.
            if (SkillPrepare == true)
            {
                // 读条好和技能修复为默认状态，方便前端的复用
                ActiveTimeValue = 0.3f;
                // 恢复数值
                SkillPrepare = false;
                SkillActive = 0;
                SkillType = -1;
                // 恢复触发点位
                Cmd_ChargeSource_Prepare();
            }
        }
    }

    // 技能动画切换器
    public void Cmd_ChangeHoldingAnimation()
    {
        // The skill rearms only after the 0.2 s window has ended and an animation completes. The
        // next phase-1 frame then chooses a skill again.
        if(SkillPrepare==true && SkillReady==true && SkillActive<=0)
        {
            // 关掉蓄力
            SkillReady = false;
            SkillPrepare = false;
        }
    }

    // 给顾客发布客人订单
    public void Cmd_GetNewGodOrder()
    {
        // 遍历所有客人
        foreach (GameObject k in PlayerDataManager.Instance.GuestList)
        {
            GuestAction K_X = k.GetComponent<GuestAction>();
            // 如果这个客人不是自己并且在队列中并且还在默认状态，那么就生成一个新订单
            if (K_X != Action && K_X.TopLineActive == true && K_X.GuestPhase == 1)
            {
                // Each other guest that is waiting with its top-line flag set gets one random
                // order marked SeaGod, and its order UI is refreshed. A null result from the order
                // manager adds nothing.
                OrderInfo NewOrder = OrderManager.Instance.Cmd_GetRandomOrderInfo();
                // 如果真能生成订单了的话
                if (NewOrder != null)
                {
                    // 设置敏感
                    NewOrder.SeaGod = true;
                    // 把订单放走
                    K_X.GuestOrder.Info.Add(NewOrder);
                    K_X.GetComponentInChildren<GuestAction_UI_Order>().Cmd_ShowOrderInfo();
                }
            }
        }
    }

    public void Cmd_ChargeSource_Prepare()
    {
        // The named object must be in the scene, because the GetComponents call on a null result
        // throws. Every EventUnit_Transport_Out on it is collected.
        SourceChargeUnit = GameObject.Find("海神补充组件");
        GodChargeList = SourceChargeUnit.GetComponents<EventUnit_Transport_Out>();
    }

    public void Cmd_ChargeSource()
    {
        foreach(EventUnit_Transport_Out Out in GodChargeList)
        {
            // Only usable outlets that are empty are refilled. LeftCount grows by ActiveCount, and
            // the outlet's sound plays once if it has one.
            if(Out.AbleUse==true && Out.LeftCount<=0)
            {
                if (Out.CurrectSoundEffect != null)
                {
                    GlobalInventory.Instance.SoundEffectPlayer.PlayOneShot(Out.CurrectSoundEffect);
                }
                Out.LeftCount += Out.ActiveCount;
            }
        }
        
    }
}
