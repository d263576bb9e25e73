/*
 * Runs the sea-god guest's skills from its GuestAction state. While the guest waits in phase 1 off
 * the top line, it switches the front guest of its StayPoint line to phase 2 every half second. On
 * the top line it chooses a skill once per cycle and fires it when Timer / KeepTime reaches
 * ActiveTimeValue, which then rises by 0.3. Skill 0 adds a random order to each other waiting
 * top-line guest, and skill 1 refills spent transport units. A Spine completion ends the cycle,
 * and phase 2 resets all skill state.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 海神的行动逻辑
/// </summary>
public class GuestAction_SeaGod : MonoBehaviour
{
    public GuestAction Action;
    [Tooltip("对应的Spine逻辑")]
    public GuestAction_Spine_SeaGod CurrectSpine;
    public float PrepareTimer;
    [Tooltip("技能的发动阈值")]
    public float ActiveTimeValue;
    public bool SkillPrepare;
    public int SkillType;
    public bool SkillReady;
    public float SkillActive;

    public GameObject SourceChargeUnit;
    public EventUnit_Transport_Out[] GodChargeList;



    void Start()
    {
        if (QuestEventManager.Instance == null)
        {
            return;
        }

        ActiveTimeValue = 0.3f;
        SkillPrepare = false;
        SkillActive = 0f;

        SkillType = -1;

        // Every completed Spine entry calls Cmd_ChangeHoldingAnimation, which is how a fired skill
        // cycle ends.
        CurrectSpine.CurrectSpine.AnimationState.Complete += a =>
        {
            Cmd_ChangeHoldingAnimation();
        };


        Cmd_ChargeSource_Prepare();
    }


    void Update()
    {
        //排斥最顶端顾客
        if (Action.GuestPhase == 1 && Action.TopLineActive == false)
        {
            PrepareTimer += Time.deltaTime;
            if (PrepareTimer > 0.5f)
            {
                PrepareTimer = 0;
                // StayPoint is used as an index into GuestLineList, so that line must hold at
                // least one guest; the front guest's order is hidden before it leaves.
                Action.Manager.GuestLineList[Action.StayPoint].GuestList[0].HideOrder = true;
                Action.Manager.GuestLineList[Action.StayPoint].GuestList[0].GuestPhase = 2;
            }
        }
        //走向顶点
        if (Action.GuestPhase == 1 && Action.TopLineActive == true)
        {
            //技能判断
            if (!SkillPrepare)
            {

                int Count = 1;
                //检测顶端对列
                foreach (var i in Action.Manager.GuestLineList)
                {
                    if (i.LineCount > 1 && !i.GuestList.Contains(Action))
                    {
                        Count++;
                    }
                }
                if (Count > 0 && Count < 2)
                {
                    SkillType = 0;
                    CurrectSpine.Cmd_SkillAnimationActive(0);
                }
                else
                {
                    SkillType = 1;
                    CurrectSpine.Cmd_SkillAnimationActive(2);
                }

                SkillPrepare = true;
            }

            //动画执行到一定时机
            if (SkillPrepare && SkillReady == false && Action.Timer / Action.KeepTime >= ActiveTimeValue)
            {
                // Example: the first firing happens at a ratio of 0.3 and moves the threshold to
                // 0.6, so once the cycle ends the next skill fires at 0.6, then at 0.9.
                ActiveTimeValue = ActiveTimeValue + 0.3F;
                SkillActive = 0.2f;
                switch (SkillType)
                {
                    case 0:
                        CurrectSpine.Cmd_SkillAnimationActive(1);
                        Cmd_GetNewGodOrder();
                        break;
                    case 1:
                        CurrectSpine.Cmd_SkillAnimationActive(3);
                        Cmd_ChargeSource();
                        break;
                }

                SkillReady = true;
            }


            // Until SkillActive drops to zero, Cmd_ChangeHoldingAnimation ignores completions, so
            // a cycle cannot end within 0.2 s of firing.
            if (SkillActive > 0f)
            {
                SkillActive -= Time.deltaTime;
            }
        }

        //不在最顶端复位技能
        if (Action.GuestPhase == 2 && SkillPrepare == true)
        {
            ActiveTimeValue = 0.3f;
            SkillPrepare = false;
            SkillActive = 0f;

            SkillType = -1;

            Cmd_ChargeSource_Prepare();
        }
    }


    public void Cmd_ChangeHoldingAnimation()
    {
        if (SkillPrepare && SkillReady == true && SkillActive <= 0f)
        {
            SkillReady = false;
            SkillPrepare = false;
        }
    }

    /// <summary>
    /// 获取新的点单
    /// </summary>
    public void Cmd_GetNewGodOrder()
    {
        // Guests for which the random order comes back null are skipped; each added order is
        // flagged SeaGod and the guest's order UI is redrawn.
        foreach (var i in PlayerDataManager.Instance.GuestList)
        {
            GuestAction Script = i.GetComponent<GuestAction>();
            if (Script != Action && Script.TopLineActive && Script.GuestPhase == 1)
            {
                OrderInfo NewInfo = OrderManager.Instance.Cmd_GetRandomOrderInfo();
                if (NewInfo != null)
                {
                    /// 添加回复订单
                    NewInfo.SeaGod = true;
                    Script.GuestOrder.Info.Add(NewInfo);
                    Script.GetComponentInChildren<GuestAction_UI_Order>().Cmd_ShowOrderInfo();
                }
            }
        }
    }

    /// <summary>
    /// 获取补给单位
    /// </summary>
    public void Cmd_ChargeSource_Prepare()
    {
        // Looks the object up by its scene name and caches every EventUnit_Transport_Out component
        // on it for Cmd_ChargeSource.
        this.SourceChargeUnit = GameObject.Find("海神补充组件");
        GodChargeList = SourceChargeUnit.GetComponents<EventUnit_Transport_Out>();
    }

    /// <summary>
    /// 慷慨的补给
    /// </summary>
    public void Cmd_ChargeSource()
    {
        foreach (var i in GodChargeList)
        {
            // Only usable units with LeftCount at zero or below are refilled, by adding
            // ActiveCount: LeftCount 0 with ActiveCount 3 becomes 3, and -1 becomes 2.
            if (i.AbleUse && i.LeftCount <= 0)
            {
                if (i.CurrectSoundEffect != null)
                {
                    GlobalInventory.Instance.SoundEffectPlayer.PlayOneShot(i.CurrectSoundEffect);
                }
                i.LeftCount = i.LeftCount + i.ActiveCount;
            }
        }
    }
}
