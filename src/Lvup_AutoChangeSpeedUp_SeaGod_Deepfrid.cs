/*
 * Rebuilds the ChangeSpeed and PunishSpeed of an EventUnit_AutoChange each frame from two upgrade
 * levels. Start stores the base values, sets SkillLv and Active from the first upgrade, and sets
 * Skill2Lv from the second. Update adds a fixed Skill2Lv bonus every frame. While Active, it also
 * adds a hold bonus after more than 0.3 seconds of left-button holding over this element during an
 * active change. Update logs the speeds through Debug.LogError on every frame.
 */
using UnityEngine;
using UnityEngine.EventSystems;

//唯一子代深炸，用于增加自动换盘速度，调用AutoChange脚本对应的部分
public class Lvup_AutoChangeSpeedUp_SeaGod_Deepfrid : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    [Header("升级项关联部分————————————————")]
    [Tooltip("对应的升级项的ID")] public string CurrectLvUpInfoID;
    [Tooltip("对应的升级项")] [HideInInspector] public LvUpInfo CurrectLvUpInfo;
    [Tooltip("升级延迟，等级结算时减去这个值")] public int LvUpDelay;

    [Header("升级项关联部分————————————————")]
    [Tooltip("对应的升级项的ID")] public string CurrectLvUpInfoID2;
    [Tooltip("对应的升级项")] [HideInInspector] public LvUpInfo CurrectLvUpInfo2;
    [Tooltip("升级延迟，等级结算时减去这个值")] public int LvUpDelay2;

    [Header("升级项关联部分————————————————")]
    [Tooltip("对应的自动化脚本")] public EventUnit_AutoChange CurrectAutoChange;
    [Tooltip("基础速度")] public float BaseSpeed;
    [Tooltip("基础惩罚速度")] public float BasePunishSpeed;

    public bool Active;

    [Tooltip("技能的基础速度")] public float SkillRate_Base;
    /// <summary>
    /// Level of the first upgrade after its delay; stays 0 if that item is missing.
    /// </summary>
    [Tooltip("技能的等级")] public int SkillLv;
    [Tooltip("每级额外加速多少")] public float SkillRatePerLv;

    /// <summary>
    /// Stays 0 if the second upgrade item is missing, because Start returns before setting it.
    /// </summary>
    [Tooltip("技能2的等级")] public int Skill2Lv;
    [Tooltip("技能2每级额外加速多少")] public float Skill2RatePerLv;

    [Tooltip("鼠标是否在范围内")] public bool MouseInZone;

    public float Timer;

    public AudioClip ActiveSound;

    [Tooltip("按压事件")] public PremiseEventInfo PressEvent;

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
        // Loaded first, so PressEvent is ready even when an upgrade lookup fails.
        PressEvent.Cmd_LoadEvent();

        SkillLv = 0;
        BaseSpeed = CurrectAutoChange.ChangeSpeed;
        BasePunishSpeed = CurrectAutoChange.PunishSpeed;

        if (QuestData_Calculator.Instance != null)
        {
            CurrectLvUpInfo = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo(CurrectLvUpInfoID);
            if (CurrectLvUpInfo == null)
            {
                Debug.LogError("未找到升级项" + CurrectLvUpInfoID);
            }
            else
            {
                //带入延迟
                int value = CurrectLvUpInfo.NowLv - LvUpDelay;
                if (value < 0)
                {
                    value = 0;
                }
                if (value > 0)
                {
                    // Active, which gates the hold bonus, depends only on the first upgrade.
                    Active = true;
                }
                SkillLv = value;
            }

            // Looked up even when the first item is missing, because the first branch does not
            // return.
            CurrectLvUpInfo2 = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo(CurrectLvUpInfoID2);
            if (CurrectLvUpInfo2 == null)
            {
                Debug.LogError("未找到升级项" + CurrectLvUpInfoID2);
                return;
            }
            //带入延迟
            int value2 = CurrectLvUpInfo2.NowLv - LvUpDelay2;
            if (value2 < 0)
            {
                value2 = 0;
            }
           
            // Clamped to zero or more before it is stored.
            Skill2Lv = value2;
        }
    }


    // Update is called once per frame
    void Update()
    {
        float ClickValue = BaseSpeed;//鼠标增益
        float BonusValue = BasePunishSpeed;//额外增益
        float TimeValue = 1f;//时间增益

        // Applied every frame, held or not. Example: Skill2Lv 2 at 0.25 per level adds 0.5.
        ClickValue = ClickValue + Skill2Lv * Skill2RatePerLv;
        // Logs this bonus on every frame through Debug.LogError.
        Debug.LogError(gameObject.name + "速度提升" + (Skill2Lv * Skill2RatePerLv) );
        if (Active)
        {
            if (Input.GetMouseButton(0))
            {
                if (MouseInZone)
                {
                    bool Able = false;
                    foreach (var each in CurrectAutoChange.AutoChangeList)
                    {
                        if (each.ChangeEvent.Active)
                        {
                            Able = true;
                        }
                    }

                    // Able is true when any entry's ChangeEvent is active; otherwise PressEvent is
                    // cleared and the hold starts over.
                    if (Able)
                    {
                        Timer = Timer + Time.deltaTime;
                        if (Timer > 0.3f)
                        {
                            PressEvent.PremiseEvent.Active = true;
                            Debug.LogError(gameObject.name + "触发长按，加速炸东西");
                            //长按造成加速
                            ClickValue = ClickValue + SkillRate_Base + SkillLv * SkillRatePerLv;
                            UI_MouseSpatula.Instance.TouchHold = 0.1f;

                        }
                    }
                    else
                    {
                        PressEvent.PremiseEvent.Active = false;
                        Timer = 0;
                    }
                }
                else
                {
                    // Moving out of the zone while holding clears PressEvent and restarts the
                    // 0.3-second delay.
                    PressEvent.PremiseEvent.Active = false;
                    Timer = 0;
                }
            }
            else
            {
                PressEvent.PremiseEvent.Active = false;
                Timer = 0;
            }
        }

        Debug.LogError(gameObject.name +"最终速度" + ClickValue);
        // TimeValue stays 1 here, so ChangeSpeed equals ClickValue; PunishSpeed is written back
        // unchanged from BasePunishSpeed.
        CurrectAutoChange.ChangeSpeed = ClickValue * TimeValue;
        CurrectAutoChange.PunishSpeed = BonusValue;

    }
}
