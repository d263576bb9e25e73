/*
 * Drives an upgrade-gated ice cream machine as a four-phase loop. Awake registers the single
 * Instance, hides the machine and, at upgrade level 1 or more, shows it and starts at phase 3;
 * Start then loads the three events. Each frame while Active: phase 3 plays the idle animation and
 * drops to 0, and phase 0 refills on a timer. A matching OutEvent moves 0 to 1, which starts the
 * making animation and parks in phase 2.
 */
using UnityEngine;

public class LvUp_IceCream : LvUpUnit
{
    public static LvUp_IceCream Instance;

    [Header("升级项关联部分————————————————")]
    [Tooltip("对应的升级项的ID")]
    public string CurrectLvUpInfoID;

    [Tooltip("对应的升级项")]
    [HideInInspector]
    public LvUpInfo CurrectLvUpInfo;

    [Tooltip("升级延迟，等级结算时减去这个值")]
    public int LvUpDelay;

    [Header("冰淇淋机关联部分————————————————")]
    [Tooltip("是否启动")]
    public bool Active;

    [Tooltip("冰淇淋机元件")]
    public GameObject IceCreamMechine;

    [Tooltip("冰淇淋机的补充间隔，每几秒补充一个甜筒")]
    public float IceCreamChargeTime;

    [Tooltip("冰淇淋机的补充间隔计时器")]
    public float IceCreamChargeTimer;

    [Tooltip("允许入库事件")]
    public PremiseEventInfo AbleInEvent;

    [Tooltip("入库事件")]
    public PremiseEventInfo InEvent;

    [Tooltip("出库事件")]
    public PremiseEventInfo OutEvent;

    [Tooltip("冰淇淋机的状态")]
    public int IcecreamMechinePhase = 0;

    [Tooltip("冰淇淋机的动画状态机")]
    public Animator IcecreamAnimator;

    private void Awake()
    {
        // A second instance removes only this component, leaving its GameObject, so Instance keeps
        // pointing at the first.
        if(Instance != null)
        {
            Destroy(this);
            return;
        }
        else
        {
            Instance = this;
        }

        IceCreamMechine.SetActive(false);

        if (QuestData_Calculator.Instance != null)
        {
            CurrectLvUpInfo = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo(CurrectLvUpInfoID);

            if (CurrectLvUpInfo == null)
            {
                return;
            }

            int ActiveLv = CurrectLvUpInfo.NowLv - LvUpDelay;

            if (ActiveLv < 0)
            {
                ActiveLv = 0;
            }

            if (ActiveLv > 0)
            {
                Active = true;
            }

            if (Active)
            {
                IceCreamMechine.SetActive(true);
                IcecreamMechinePhase = 3;
            }
        }

    }

    void Start()
    {
        AbleInEvent.Cmd_LoadEvent();

        InEvent.Cmd_LoadEvent();

        OutEvent.Cmd_LoadEvent();
    }

    void Update()
    {
        if (Active)
        {
            // Checked before the switch, so a match turns phase 0 into 1 and case 1 runs in the
            // same frame. The match is against the event's configured status, which may be true or
            // false.
            if(OutEvent.PremiseEvent.Active == OutEvent.PremiseEventStatus)
            {
                if(IcecreamMechinePhase == 0)
                {
                    IcecreamMechinePhase = 1;
                }
            }

            switch (IcecreamMechinePhase)
            {
                case 0:
                    IceCreamChargeTimer += Time.deltaTime;

                    // The timer resets whether or not AbleInEvent allowed the refill, so a blocked
                    // refill waits a full IceCreamChargeTime again.
                    if (IceCreamChargeTimer >= IceCreamChargeTime)
                    {
                        if (AbleInEvent.PremiseEvent.Active)
                        {
                            // InEvent is set to its configured status and tagged with this
                            // machine's activer name. ChangeEvent is then raised so listeners see
                            // the change.
                            InEvent.PremiseEvent.Active = InEvent.PremiseEventStatus;
                            InEvent.PremiseEvent.EventActiver = "冰淇淋机";
                            EventCenter.Instance.ChangeEvent.Invoke();
                        }
                        IceCreamChargeTimer = 0;
                    }
                    break;
                case 1:
                    IceCreamChargeTimer = 0;
                    IcecreamAnimator.Play("制作冰淇淋");
                    IcecreamMechinePhase = 2;
                    break;
                // Phase 2 does nothing here; this class never moves it on from 2.
                case 2:
                    
                    break;
                case 3:
                    IcecreamAnimator.Play("待机");
                    IcecreamMechinePhase = 0;
                    break;
            }

        }
    }
}
