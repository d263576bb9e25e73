/*
 * Runs a timed takeover of the grill station, scaled by an upgrade level. Start reads the level
 * once to set KeepTime, hides the visuals and loads BBQCoverEvent. On the event's first active
 * frame, Update shows the unit, starts the Spine intro, turns on the top-time event, saves and
 * clears the fryer's punish flags, plays a voice clip and rewrites open guest orders. When
 * KeepTimer reaches KeepTime, the event is switched off, entry 23 leaves SPTypeList and the flags
 * are restored. StartAction keeps that setup to one run per activation.
 */
using Spine.Unity;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LvUp_Gold : MonoBehaviour
{
    [Header("升级项关联部分————————————————")]
    [Tooltip("对应的升级项的ID")]
    public string CurrectLvUpInfoID;

    [Tooltip("对应的升级项")]
    [HideInInspector]
    public LvUpInfo CurrectLvUpInfo;

    [Tooltip("升级延迟，等级结算时减去这个值")]
    public int LvUpDelay;

    [Header("烤台掌握关联部分—————————————————")]
    [Tooltip("持续时间")]
    public float KeepTime_Base;
    [Tooltip("持续时间每级额外成长")]
    public float KeepTime_Grow;
    [Tooltip("最终持续时间")]
    public float KeepTime;
    [Tooltip("持续时间计时器")]
    public float KeepTimer;
    [Tooltip("烤肉台掌控状态事件")]
    public PremiseEventInfo BBQCoverEvent;
    [Tooltip("背景元件")]
    public GameObject BackGroundCover;
    [Tooltip("Spine元件")]
    public GameObject SpineUnit;
    [Tooltip("对应的Spine")]
    public SkeletonGraphic CurrectSpine;
    [Tooltip("登场")]
    public bool StartAction;
    [Tooltip("单位动画")]
    public Animator UnitAnimator;
    private float Timer;
    [Tooltip("引用油炸模块")]
    public EventUnit_AutoChange DeepFriedUnit;

    public List<AudioClip> ActiveAudio;

    /// <summary>
    /// One saved HavePunish value per fryer AutoChangeLogic, in list order, so the end of the
    /// takeover can restore them by index.
    /// </summary>
    List<bool> NowStatus;

    void Start()
    {
        KeepTime = 0;

        if (QuestData_Calculator.Instance != null)
        {
            CurrectLvUpInfo = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo(CurrectLvUpInfoID);

            if (CurrectLvUpInfo == null)
            {
                // A missing upgrade entry returns before the visuals are hidden and before
                // BBQCoverEvent is loaded.
                return;
            }

           // The effective level is the upgrade level minus the delay, floored at 0. Example:
           // NowLv 3 and LvUpDelay 1 give 2, so KeepTime = KeepTime_Base + KeepTime_Grow. At level
           // 0, KeepTime stays 0 and an activation ends on its first frame.
           int ActiveLv = CurrectLvUpInfo.NowLv - LvUpDelay;

            if (ActiveLv < 0)
            {
                ActiveLv = 0;
            }

            if (ActiveLv > 0)
            {
                KeepTime = KeepTime_Base + KeepTime_Grow * (ActiveLv - 1);
            }
        }

        BackGroundCover.SetActive(false);
        SpineUnit.SetActive(false);

        // Every Spine animation completion on this skeleton calls Cmd_ChangeHoldingAnimation. That
        // is how the one-shot intro set in Update hands over to the looping hold animation while
        // StartAction is true.
        CurrectSpine.AnimationState.Complete += a =>
        {
            Cmd_ChangeHoldingAnimation();
        };

        BBQCoverEvent.Cmd_LoadEvent();
    }

    void Update()
    {
        // The fryer is looked up by its scene object name every frame until it is found; without
        // it, the punish flags are neither saved nor restored.
        if(DeepFriedUnit == null)
        {
            GameObject DeepFried = GameObject.Find("炸薯条机");
            if(DeepFried != null)
            {
                DeepFriedUnit = DeepFried.GetComponent<EventUnit_AutoChange>();
            }
        }

        if (BBQCoverEvent.PremiseEvent.Active)
        {
            if (!StartAction)
            {
                BackGroundCover.SetActive(true);
                SpineUnit.SetActive(true);
                UnitAnimator.Play("出现");
                CurrectSpine.AnimationState.SetAnimation(0, "金哥开始管理烤台", false);
                Cmd_ActiveTopTime();
                NowStatus = new List<bool>();

                if(DeepFriedUnit != null)
                {
                    foreach (AutoChangeLogic x in DeepFriedUnit.AutoChangeList)
                    {
                        NowStatus.Add(x.HavePunish);
                        x.HavePunish = false;
                    }
                }
                
                // Random.Range with int bounds excludes the upper bound, so any clip can be
                // picked; ActiveAudio must hold at least one clip.
                GlobalInventory.Instance.SpeakEffectPlayer.PlayOneShot(ActiveAudio[Random.Range(0, ActiveAudio.Count)]);
                StartAction = true;
                Cmd_ChangeAllOrderToBurger();
                if (SeaGod_OrderQuest.Instance != null)
                {
                    SeaGod_OrderQuest.Instance.Cmd_CreatQuest();
                }
            }
            KeepTimer += Time.deltaTime;

            if (KeepTimer >= KeepTime)
            {
                UnitAnimator.Play("离开");
                KeepTimer = 0;
                BBQCoverEvent.PremiseEvent.Active = false;
                PlayerDataManager.Instance.SPTypeList.Remove(23);

                if (DeepFriedUnit != null)
                {
                    for (int i = 0; i < DeepFriedUnit.AutoChangeList.Count && i < NowStatus.Count; i++)
                    {
                        // NowStatus is only filled if the fryer was found at activation; entries
                        // without a saved value are left as they are.
                        DeepFriedUnit.AutoChangeList[i].HavePunish = NowStatus[i];
                    }
                }

                StartAction = false;
            }
        }
        else
        {
            Timer = 0;
        }

        if (!BBQCoverEvent.PremiseEvent.Active && !SpineUnit.activeSelf)
        {
            if (UnitAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1)
            {
                BackGroundCover.SetActive(false);
                SpineUnit.SetActive(false);
            }
        }
    }

    public void Cmd_ChangeHoldingAnimation()
    {
        if (StartAction)
        {
            CurrectSpine.AnimationState.SetAnimation(0, "金哥管理肉台中", true);
        }
    }

    /// <summary>
    /// Replaces the whole order of any guest that still has an unfilled entry whose OrderType lacks
    /// the substring 汉堡, then redraws that guest's order UI. Guests whose remaining entries all
    /// contain it, or are all filled, are left alone.
    /// </summary>
    public void Cmd_ChangeAllOrderToBurger()
    {
        foreach(GameObject X in PlayerDataManager.Instance.GuestList)
        {
            if(X != null)
            {
                GuestAction GuestA = X.GetComponent<GuestAction>();
                if(GuestA != null)
                {
                    int HaveCount = 0;
                    bool HaveNotBQQOrder = false;
                    foreach(OrderInfo y in GuestA.GuestOrder.Info)
                    {
                        if(!y.OrderType.Contains("汉堡") && !y.Get)
                        {
                            HaveNotBQQOrder = true;
                        }
                        HaveCount++;
                    }

                    if(HaveNotBQQOrder && HaveCount>0)
                    {
                        GuestA.GuestOrder = OrderManager.Instance.Cmd_ChangeAllBurgerOrder(GuestA.GuestOrder);
                        GuestA.GetComponentInChildren<GuestAction_UI_Order>().Cmd_ShowOrderInfo();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Adds 4 to SPTypeList and BeforeSPEvent at most once, so repeated calls do not duplicate it.
    /// The top-time event is still re-activated and its timer reset on every call.
    /// </summary>
    public void Cmd_ActiveTopTime()
    {
        if (!PlayerDataManager.Instance.SPTypeList.Contains(4))
        {
            PlayerDataManager.Instance.SPTypeList.Add(4);
            PlayerDataManager.Instance.BeforeSPEvent.Add(4);
        }

        PlayerDataManager.Instance.TopTimeEvent.Active = true;
        PlayerDataManager.Instance.TopTimeEvent_Timer = 0;
    }

}
