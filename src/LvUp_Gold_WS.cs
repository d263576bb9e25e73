/*
 * Runs a timed takeover state controlled by BBQCoverEvent's premise event. Start derives KeepTime
 * from the upgrade level, hides the visuals, loads the event and hooks Spine completion to the
 * holding loop. On the first active frame, Update shows the unit, starts the top-time event, holds
 * the fryer, converts guest orders to burgers and creates a quest. KeepTimer then counts up to
 * KeepTime, after which the state is torn down. StartAction latches the entry so the setup runs
 * once per activation.
 */
using Spine.Unity;
using System.Collections.Generic;
using UnityEngine;

public class LvUp_Gold_WS : LvUpUnit
{
    #region 升级项关联部分
    [Tooltip("对应的升级项的ID"), Header("升级项关联部分————————————————")]
    public string CurrectLvUpInfoID;
    [Tooltip("对应的升级项"), HideInInspector]
    public LvUpInfo CurrectLvUpInfo;
    [Tooltip("升级延迟，等级结算时减去这个值")]
    public int LvUpDelay;

    #endregion

    #region 烤台掌握关联部分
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
    #endregion

    [Tooltip("引用油炸模块")]
    public EventUnit_AutoChange DeepFriedUnit;

    public List<AudioClip> ActiveAudio;

    // Start is called before the first frame update
    void Start()
    {
        // KeepTime stays 0 unless the level is above zero. With 0, an activation ends on its first
        // active frame.
        KeepTime = 0;

        //初始化
        if (WorkShop_Manager.Instance != null)
        {
            CurrectLvUpInfo = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo(CurrectLvUpInfoID);
            if (CurrectLvUpInfo == null)
            {
                return;
            }

            //计算出对应等级
            int SureLv = CurrectLvUpInfo.NowLv - LvUpDelay;
            if (SureLv < 0)
            {
                SureLv = 0;
            }

            if (SureLv > 0)
            {
                // Worked example: KeepTime_Base 10, KeepTime_Grow 2, level 3 gives 10 + 2 * 2 = 14
                // seconds.
                KeepTime = KeepTime_Base + KeepTime_Grow * (SureLv - 1);
            }
        }

        #region 初始化

        BackGroundCover.SetActive(false);
        SpineUnit.SetActive(false);

        //初始化
        BBQCoverEvent.Cmd_LoadEvent();

        // Complete fires whenever a track animation finishes. The handler switches to the looping
        // holding animation only while StartAction is true, so the one-shot intro is followed by
        // the loop.
        CurrectSpine.AnimationState.Complete += delegate (Spine.TrackEntry trackEntry)
        {
            Cmd_ChangeHoldingAnimation();
        };

        #endregion
    }

    // Update is called once per frame
    void Update()
    {
        //自动赋值
        if (DeepFriedUnit == null)
        {
            // The fryer is looked up by object name every frame until a match is found.
            GameObject FindUnit = GameObject.Find("炸薯条机");
            if (FindUnit != null)
            {
                DeepFriedUnit = FindUnit.GetComponent<EventUnit_AutoChange>();
            }
        }

        if (BBQCoverEvent.PremiseEvent.Active)
        {
            if (StartAction == false)
            {
                BackGroundCover.SetActive(true);
                SpineUnit.SetActive(true);
                UnitAnimator.Play("出现");
                // The intro runs once on track 0, and its completion starts the loop. The voice
                // clip chosen just after uses Random.Range with an exclusive upper bound, so any
                // index of a non-empty ActiveAudio can be drawn.
                CurrectSpine.AnimationState.SetAnimation(0, "金哥开始管理烤台",false);
                //计时烤肉台
                Cmd_ActiveTopTime();
                //播放音效
                GlobalInventory.Instance.SpeakEffectPlayer.PlayOneShot(ActiveAudio[Random.Range(0, ActiveAudio.Count)]);

                if (DeepFriedUnit != null)
                {
                    DeepFriedUnit.HoldMode = true;
                }

                StartAction = true;

                //所有订单变成汉堡
                Cmd_ChangeAllOrderToBurger();

                if (SeaGod_OrderQuest.Instance != null)
                {
                    SeaGod_OrderQuest.Instance.Cmd_CreatQuest();
                }
            }

            //计时消失
            KeepTimer += Time.deltaTime;
            // Any LayerStatus other than 0 forces the timer to KeepTime, which ends the state in
            // this same frame.
            if (RogueMode_Manager.Instance != null && RogueMode_Manager.Instance.LayerStatus != 0)
            {
                KeepTimer = KeepTime;
            }

            if (KeepTimer >= KeepTime)
            {
                UnitAnimator.Play("离开");
                // The timer resets here so the next activation starts counting from zero.
                KeepTimer = 0;

                BBQCoverEvent.PremiseEvent.Active = false;

                PlayerDataManager.Instance.SPTypeList.Remove(23);

                if (DeepFriedUnit != null)
                {
                    DeepFriedUnit.HoldMode = false;
                }

                StartAction = false;
            }
        }
        else
        {
            Timer = 0;
        }

        if (BBQCoverEvent.PremiseEvent.Active == false && SpineUnit.activeSelf == false)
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
        if (StartAction == true)
        {
            CurrectSpine.AnimationState.SetAnimation(0, "金哥管理肉台中", true);
        }
    }

    public void Cmd_ChangeAllOrderToBurger()
    {
        foreach(GameObject Guest in PlayerDataManager.Instance.GuestList)
        {
            GuestAction ReadAction = Guest.GetComponent<GuestAction>();
            if (ReadAction != null)
            {
                int OrderLine = 0;
                bool WillBurger = false;
                // OrderLine counts the entries. WillBurger turns true if any entry not yet
                // received lacks the burger text, and only then is the whole order replaced and
                // its UI redrawn. Guests without GuestAction are skipped.
                foreach(OrderInfo Unit in ReadAction.GuestOrder.Info)
                {
                    if (Unit.OrderType.Contains("汉堡") ==false &&Unit.Get ==false)
                    {
                        WillBurger = true;
                    }
                    OrderLine++;
                }

                if (WillBurger == true && OrderLine > 0)
                {
                    ReadAction.GuestOrder= OrderManager.Instance.Cmd_ChangeAllBurgerOrder(ReadAction.GuestOrder);
                    ReadAction.GetComponentInChildren<GuestAction_UI_Order>().Cmd_ShowOrderInfo();
                }
            }
        }
    }

    public void Cmd_ActiveTopTime()
    {
        // Type 4 is added to both lists only when it is absent, but the top-time event is
        // reactivated and its timer reset on every call.
        if (PlayerDataManager.Instance.SPTypeList.Contains(4) ==false)
        {
            PlayerDataManager.Instance.SPTypeList.Add(4);
            PlayerDataManager.Instance.BeforeSPEvent.Add(4);
        }
        PlayerDataManager.Instance.TopTimeEvent.Active = true;
        PlayerDataManager.Instance.TopTimeEvent_Timer = 0;
    }

    public override void Cmd_RefreshLvUpInfo()
    {
        // KeepTime is recomputed, but a running KeepTimer is left alone, so a new duration applies
        // to the current activation.
        KeepTime = 0;

        //初始化
        if (WorkShop_Manager.Instance != null)
        {
            CurrectLvUpInfo = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo(CurrectLvUpInfoID);
            if (CurrectLvUpInfo == null)
            {
                return;
            }

            //计算出对应等级
            int SureLv = CurrectLvUpInfo.NowLv - LvUpDelay;
            if (SureLv < 0)
            {
                SureLv = 0;
            }

            if (SureLv > 0)
            {
                KeepTime = KeepTime_Base + KeepTime_Grow * (SureLv - 1);
            }
        }
    }
}
