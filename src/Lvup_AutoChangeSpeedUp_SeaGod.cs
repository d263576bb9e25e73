/*
 * Rebuilds the ChangeSpeed and PunishSpeed of an EventUnit_AutoChange each frame from values
 * stored in Start. The hold bonus grows with SkillLv, which comes from the upgrade level minus
 * LvUpDelay. While a hold is active and that upgrade is at its maximum level, the final
 * ChangeSpeed is doubled. The hold check does not read Active.
 */
using UnityEngine;
using UnityEngine.EventSystems;

//唯一子代专用，用于增加自动换盘速度，调用AutoChange脚本对应的部分
public class Lvup_AutoChangeSpeedUp_SeaGod : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    [Header("升级项关联部分————————————————")]
    [Tooltip("对应的升级项的ID")] public string CurrectLvUpInfoID;
    [Tooltip("对应的升级项")] [HideInInspector] public LvUpInfo CurrectLvUpInfo;
    [Tooltip("升级延迟，等级结算时减去这个值")] public int LvUpDelay;

    [Header("升级项关联部分————————————————")]
    [Tooltip("对应的自动化脚本")] public EventUnit_AutoChange CurrectAutoChange;
    [Tooltip("基础速度")] public float BaseSpeed;
    [Tooltip("基础惩罚速度")] public float BasePunishSpeed;

    public bool Active;

    [Tooltip("技能的基础速度")] public float SkillRate_Base;
    /// <summary>
    /// Stays 0 if the calculator or the upgrade item is missing, so the hold bonus is
    /// SkillRate_Base alone.
    /// </summary>
    [Tooltip("技能的等级")] public int SkillLv;
    [Tooltip("每级额外加速多少")] public float SkillRatePerLv;

    [Tooltip("鼠标是否在范围内")] public bool MouseInZone;

    public float Timer;

    public AudioClip ActiveSound;

    [Tooltip("按压肉饼事件")] public PremiseEventInfo PressEvent;

    [Header("额外强化项关联部分————————————————")]
    [Tooltip("金哥掌控烤台事件")] public PremiseEventInfo BBQCoverEvent;

    public void OnPointerEnter(PointerEventData eventData)
    {
        MouseInZone = true;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        MouseInZone = false;
    }

    // Start is called before the first frame update
    void Start()
    {
        SkillLv = 0;
        // Stored before Update starts overwriting the live values.
        BaseSpeed = CurrectAutoChange.ChangeSpeed;
        BasePunishSpeed = CurrectAutoChange.PunishSpeed;

        BBQCoverEvent.PremiseEventID = "金哥掌控烤肉台";
        BBQCoverEvent.Cmd_LoadEvent();
        // Loaded without conditions because Update writes PressEvent.PremiseEvent whenever the
        // button is not held, whatever the upgrades.
        PressEvent.Cmd_LoadEvent();

        if (QuestData_Calculator.Instance != null)
        {
            CurrectLvUpInfo = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo(CurrectLvUpInfoID);
            if (CurrectLvUpInfo == null)
            {
                Debug.LogError("未找到升级项" + CurrectLvUpInfoID);
                return;
            }

            //带入延迟
            int value = CurrectLvUpInfo.NowLv - LvUpDelay;
            if (value < 0)
            {
                value = 0;
            }
            // Zero counts as a valid level here, and no Active flag is set.
            SkillLv = value;
        }
    }


    // Update is called once per frame
    void Update()
    {
        float ClickValue = BaseSpeed;//鼠标增益
        float BonusValue = BasePunishSpeed;//额外增益
        float TimeValue = 1f;//时间增益

        if (Input.GetMouseButton(0) && MouseInZone)
        {
            bool Able = false;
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
                if (Timer > 0.3f)
                {
                    PressEvent.PremiseEvent.Active = true;
                    //长按造成加速
                    ClickValue = ClickValue + SkillRate_Base + SkillLv * SkillRatePerLv;
                    if (QuestData_Calculator.Instance.PlayerMode == 1)
                    {
                        ClickValue = ClickValue + 1f;
                    }

                    if (CurrectLvUpInfo != null)
                    {
                        // At the maximum level TimeValue becomes 2, which doubles the final
                        // ChangeSpeed, including bonuses added later.
                        if (CurrectLvUpInfo.NowLv == CurrectLvUpInfo.MaxLv)
                        {
                            TimeValue = TimeValue + 1f;
                        }
                    }

                    UI_MouseSpatula.Instance.TouchHold = 0.1f;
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

        if (QuestData_Calculator.Instance.PlayerMode == 1)
        {
            ClickValue = ClickValue + 0.1f;
        }

        //额外因素判断
        if (BBQCoverEvent.PremiseEvent.Active)
        {
            // The cover event adds speed and lowers PunishSpeed whether or not the button is held.
            ClickValue = ClickValue + 1.3f;
            BonusValue = BonusValue - 0.5f;
        }

        // The multiplication comes last, so TimeValue scales every bonus added above. Example: 4.5
        // plus the cover's 1.3 gives 5.8, and times 2 gives 11.6.
        CurrectAutoChange.ChangeSpeed = ClickValue * TimeValue;
        CurrectAutoChange.PunishSpeed = BonusValue;

    }
}
