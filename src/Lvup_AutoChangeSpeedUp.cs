/*
 * Rebuilds the ChangeSpeed and PunishSpeed of an EventUnit_AutoChange every frame from stored base
 * values plus bonuses. Start stores the base speeds, loads the events and applies the second
 * upgrade's permanent bonus. Update adds a hold bonus when the left mouse button has been held
 * over this UI element for more than 0.3 seconds during an active change. It also adds the
 * player-mode and cover-event bonuses, then raises any result that is zero or below to 1. Pointer
 * enter and exit keep MouseInZone up to date.
 */
using UnityEngine;
using UnityEngine.EventSystems;

//用于增加自动换盘速度，调用AutoChange脚本对应的部分
public class Lvup_AutoChangeSpeedUp : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    [Header("升级项关联部分————————————————")]
    [Tooltip("对应的升级项的ID")] public string CurrectLvUpInfoID;
    [Tooltip("对应的升级项")] [HideInInspector] public LvUpInfo CurrectLvUpInfo;
    [Tooltip("升级延迟，等级结算时减去这个值")] public int LvUpDelay;

    [Header("升级项关联部分————————————————")]
    [Tooltip("对应的升级项的ID")] public string CurrectLvUpInfoID_2;
    [Tooltip("对应的升级项")] [HideInInspector] public LvUpInfo CurrectLvUpInfo_2;
    [Tooltip("升级延迟，等级结算时减去这个值")] public int LvUpDelay_2;

    [Header("升级项关联部分————————————————")]
    [Tooltip("对应的自动化脚本")] public EventUnit_AutoChange CurrectAutoChange;
    /// <summary>
    /// Starting ChangeSpeed stored in Start and raised by the second upgrade; Update rebuilds the
    /// speed from it each frame rather than adding to the live value.
    /// </summary>
    [Tooltip("基础速度")] public float BaseSpeed;
    [Tooltip("基础惩罚速度")] public float BasePunishSpeed;

    /// <summary>
    /// Turns on the hold bonus; set when the first upgrade is above its delay or when player mode
    /// is 1.
    /// </summary>
    public bool Active;

    public bool MouseInZone;

    public float Timer;

    public AudioClip ActiveSound;

    [Tooltip("按压肉饼事件")] public PremiseEventInfo PressEvent;

    [Header("额外强化项关联部分————————————————")]
    [Tooltip("金哥掌控烤台事件")] public PremiseEventInfo BBQCoverEvent;

    public virtual void OnPointerEnter(PointerEventData eventData)
    {
        MouseInZone = true;
    }

    public virtual void OnPointerExit(PointerEventData eventData)
    {
        MouseInZone = false;
    }

    // Start is called before the first frame update
    void Start()
    {
        // Stored here because Update overwrites ChangeSpeed from its first frame onward.
        BaseSpeed = CurrectAutoChange.ChangeSpeed;
        BasePunishSpeed = CurrectAutoChange.PunishSpeed;

        // The event ID is set in code, replacing any value entered in the Inspector.
        BBQCoverEvent.PremiseEventID = "金哥掌控烤肉台";
        BBQCoverEvent.Cmd_LoadEvent();

        if (QuestData_Calculator.Instance != null)
        {
            CurrectLvUpInfo = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo(CurrectLvUpInfoID);
            if (CurrectLvUpInfo != null)
            {
                int value = CurrectLvUpInfo.NowLv - LvUpDelay;
                if (value < 0)
                {
                    value = 0;
                }

                if (value > 0)
                {
                    Active = true;

                    // PressEvent is loaded only when Active becomes true, and Update writes
                    // PressEvent.PremiseEvent only inside the Active branch.
                    PressEvent.Cmd_LoadEvent();
                }
            }

            // Player mode 1 turns on the hold bonus whatever the upgrade level.
            if (QuestData_Calculator.Instance.PlayerMode == 1)
            {
                Active = true;

                PressEvent.Cmd_LoadEvent();
            }

            CurrectLvUpInfo_2 = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo(CurrectLvUpInfoID_2);
            if(CurrectLvUpInfo_2 != null) 
            {
                int value = CurrectLvUpInfo_2.NowLv - LvUpDelay_2;
                if (value < 0)
                {
                    value = 0;
                }
                if (value > 0)
                {
                    // Example: a level of 3 after the delay adds 0.3 to BaseSpeed and takes 0.15
                    // from BasePunishSpeed.
                    BaseSpeed = BaseSpeed + 0.1f * value;
                    BasePunishSpeed = BasePunishSpeed - 0.05f * value;
                }
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        float ClickValue = BaseSpeed;//鼠标增益
        float BonusValue = BasePunishSpeed;//额外增益

        if (Active)
        {
            if (Input.GetMouseButton(0) && MouseInZone)
            {
                bool Able = false;
                // Able becomes true if any entry's ChangeEvent is active; the loop does not stop
                // early.
                foreach (var each in CurrectAutoChange.AutoChangeList)
                {
                    if (each.ChangeEvent.Active)
                    {
                        Able = true;
                    }
                }

                if (Able)
                {
                    Timer = Timer + Time.deltaTime;
                    // The bonus starts only after more than 0.3 seconds of continuous holding;
                    // releasing the button resets Timer.
                    if (Timer > 0.3f)
                    {
                        PressEvent.PremiseEvent.Active = true;
                        //长按造成加速
                        ClickValue = ClickValue + 1f;
                        // Written on every frame while the hold bonus applies.
                        UI_MouseSpatula.Instance.TouchHold = 0.1f;

                        if (QuestData_Calculator.Instance.PlayerMode == 1)
                        {
                            ClickValue = ClickValue + 1f;
                        }
                    }
                }
                else
                {
                    // Holding while no change is active restarts the 0.3-second delay.
                    Timer = 0;
                }
            }
            else
            {
                PressEvent.PremiseEvent.Active = false;
                Timer = 0;
            }
        }

        // Applies in player mode 1 even when the button is not held, on top of the hold bonuses.
        if (QuestData_Calculator.Instance.PlayerMode == 1)
        {
            ClickValue = ClickValue + 0.1f;
        }

        //额外因素判断
        if (BBQCoverEvent.PremiseEvent.Active)
        {
            ClickValue = ClickValue + 1.3f;
            BonusValue = BonusValue - 0.5f;
        }

        CurrectAutoChange.ChangeSpeed = ClickValue;
        CurrectAutoChange.PunishSpeed = BonusValue;
        // Checked after the values are assigned, so neither speed stays at zero or below. Example:
        // a punish value of -0.2 after the cover event becomes 1.
        if (CurrectAutoChange.ChangeSpeed <= 0)
        {
            CurrectAutoChange.ChangeSpeed = 1;
        }

        if (CurrectAutoChange.PunishSpeed <= 0)
        {
            CurrectAutoChange.PunishSpeed = 1;
        }
    }
}
