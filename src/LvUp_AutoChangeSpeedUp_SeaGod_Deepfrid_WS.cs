/*
 * Sets the running speed of an EventUnit_AutoChange every frame from two upgrade levels and a held
 * mouse press. Start loads PressEvent and reads the AutoChange's ChangeSpeed and PunishSpeed as
 * base values. The first upgrade supplies SkillLv and can set Active, and the second supplies
 * Skill2Lv. Each Update rebuilds the speed from the base. The Skill2Lv bonus is always added. When
 * Active is set, the left button has been held over this object for more than 0.3 seconds, and any
 * change logic is running, the skill bonus is added and PressEvent is marked active. The result is
 * written back to the AutoChange. Cmd_RefreshLvUpInfo recomputes only the two levels and Active.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
public class Lvup_AutoChangeSpeedUp_SeaGod_Deepfrid_WS : LvUpUnit, IPointerEnterHandler, IPointerExitHandler
{
    [Header("升级项关联部分————————————————")]
    [Tooltip("对应的升级项的ID")]
    public string CurrectLvUpInfoID;
    [Tooltip("对应的升级项")]
    [HideInInspector]
    public LvUpInfo CurrectLvUpInfo;
    [Tooltip("升级延迟，等级结算时减去这个值")]
    public int LvUpDelay;

    [Header("升级项关联部分————————————————")]
    [Tooltip("对应的升级项的ID")]
    public string CurrectLvUpInfoID2;
    [Tooltip("对应的升级项")]
    [HideInInspector]
    public LvUpInfo CurrectLvUpInfo2;
    [Tooltip("升级延迟，等级结算时减去这个值")]
    public int LvUpDelay2;

    [Header("升级项关联部分————————————————")]
    [Tooltip("对应的自动化脚本")]
    public EventUnit_AutoChange CurrectAutoChange;
    [Tooltip("基础速度")]
    public float BaseSpeed;
    [Tooltip("基础惩罚速度")]
    public float BasePunishSpeed;

    public bool Active;
    [Tooltip("技能的基础速度")]
    public float SkillRate_Base;
    [Tooltip("技能的等级")]
    public int SkillLv;
    [Tooltip("每级额外加速多少")]
    public float SkillRatePerLv;
    [Tooltip("技能2的等级")]
    public int Skill2Lv;
    [Tooltip("技能2每级额外加速多少")]
    public float Skill2RatePerLv;
    /// <summary>
    /// Set by the pointer enter and exit callbacks. Unity's EventSystem delivers these only when
    /// this object can receive pointer raycasts.
    /// </summary>
    [Tooltip("鼠标是否在范围内")]
    public bool MouseInZone;
    /// <summary>
    /// Seconds the button has been held over the zone while some change logic is active. It resets
    /// to 0 when any of those conditions fails while Active is set.
    /// </summary>
    public float Timer;
    public AudioClip ActiveSound;
    [Tooltip("按压事件")]
    public PremiseEventInfo PressEvent;

    public void OnPointerEnter(PointerEventData eventData)
    {
        MouseInZone = true;
    }
    public void OnPointerExit(PointerEventData eventData)
    {
        MouseInZone = false;
    }
    void Start()
    {
        // Loaded first because Update writes to PressEvent.PremiseEvent every active frame.
        PressEvent.Cmd_LoadEvent();
        SkillLv = 0;
        // Captured before this component's first Update writes to the AutoChange, so these are the
        // configured starting speeds.
        BaseSpeed = CurrectAutoChange.ChangeSpeed;
        BasePunishSpeed = CurrectAutoChange.PunishSpeed;
        if (WorkShop_Manager.Instance != null)
        {
            CurrectLvUpInfo = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo(CurrectLvUpInfoID);
            if (CurrectLvUpInfo == null)
            {
                // A missing first upgrade does not stop the second lookup. SkillLv stays 0 and
                // Active keeps its serialized value.
                Debug.LogError("未找到升级项" + CurrectLvUpInfoID);
            }
            else
            {
                int Data = (CurrectLvUpInfo.NowLv - LvUpDelay);
                if (Data < 0) { Data = 0; }
                if (Data > 0)
                {
                    Active = true;
                }
                // SkillLv takes the clamped level even when it is 0. Active is only switched on
                // for a positive level.
                SkillLv = Data;
            }

            CurrectLvUpInfo2 = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo(CurrectLvUpInfoID2);
            if (CurrectLvUpInfo2 == null)
            {
                Debug.LogError("未找到升级项" + CurrectLvUpInfoID2);
                return;
            }
            int Data2 = (CurrectLvUpInfo2.NowLv - LvUpDelay2);
            if (Data2 < 0) { Data2 = 0; }
            // Clamped to zero and applied in Update whether or not Active is set.
            Skill2Lv = Data2;
        }
    }

    // Update is called once per frame
    void Update()
    {
        float BaseSpeedData = BaseSpeed;
        float BasePunishData = BasePunishSpeed;
        // Stays 1 here, so the final multiply leaves the speed unchanged.
        float BasePlusRateData = 1;

        // Example: Skill2Lv 3 at 0.2 per level adds 0.6 every frame.
        BaseSpeedData += Skill2Lv * Skill2RatePerLv;
        Debug.LogError(gameObject.name + "速度提升" + (Skill2Lv * Skill2RatePerLv));

        // When inactive, PressEvent and Timer are left as they were and only the Skill2 bonus
        // applies.
        if (Active)
        {
            if (Input.GetMouseButton(0) && MouseInZone)
            {
                bool CheckState = false;
                // Any single active change logic is enough to count the hold.
                foreach (AutoChangeLogic item in CurrectAutoChange.AutoChangeList)
                {
                    if (item.ChangeEvent.Active)
                    {
                        CheckState = true;
                        break;
                    }
                }
                if (CheckState)
                {
                    Timer += Time.deltaTime;
                    // No bonus until the hold passes 0.3 seconds. Example: base 1, Skill2 bonus
                    // 0.6, SkillRate_Base 1, SkillLv 2 and 0.5 per level give 1+0.6+1+1=3.6 while
                    // held.
                    if (Timer > 0.3f)
                    {
                        PressEvent.PremiseEvent.Active = true;
                        Debug.LogError(gameObject.name + "触发长按，加速炸东西");
                        BaseSpeedData += SkillRate_Base + SkillLv * SkillRatePerLv;
                        // Refreshed each frame while the long press lasts, so it is kept up only
                        // while the hold continues.
                        UI_MouseSpatula.Instance.TouchHold = 0.1f;
                    }
                }
                else
                {
                    // Clears both the press flag and the timer, so a new hold must again last 0.3
                    // seconds.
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

        Debug.LogError(gameObject.name +"最终速度" + BaseSpeedData);

        // Written every frame, so releasing the mouse drops the speed back to base plus the Skill2
        // bonus on the next Update.
        CurrectAutoChange.ChangeSpeed = BaseSpeedData * BasePlusRateData;
        CurrectAutoChange.PunishSpeed = BasePunishData;
    }

    /// <summary>
    /// Recomputes SkillLv, Skill2Lv and Active like Start, but does not reload PressEvent or
    /// re-read the base speeds. Active cannot be turned off here.
    /// </summary>
    public override void Cmd_RefreshLvUpInfo()
    {
        if (WorkShop_Manager.Instance != null)
        {
            CurrectLvUpInfo = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo(CurrectLvUpInfoID);
            if (CurrectLvUpInfo == null)
            {
                Debug.LogError("未找到升级项" + CurrectLvUpInfoID);
            }
            else
            {
                int Data = (CurrectLvUpInfo.NowLv - LvUpDelay);
                if (Data < 0) { Data = 0; }
                if (Data > 0)
                {
                    Active = true;
                }
                SkillLv = Data;
            }

            CurrectLvUpInfo2 = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo(CurrectLvUpInfoID2);
            if (CurrectLvUpInfo2 == null)
            {
                Debug.LogError("未找到升级项" + CurrectLvUpInfoID2);
                return;
            }
            int Data2 = (CurrectLvUpInfo2.NowLv - LvUpDelay2);
            if (Data2 < 0) { Data2 = 0; }
            Skill2Lv = Data2;
        }
    }
}
