/*
 * Sets the running and penalty speeds of an EventUnit_AutoChange every frame from an upgrade
 * level, a held mouse press, the selected cooker type and a loaded premise event. Start reads the
 * base speeds, loads both events and derives SkillLv from the upgrade. Each Update starts again
 * from the base speeds and adds a long-press bonus once the left button has been held over this
 * object for more than 0.3 seconds while any change logic is running. It also adds cooker-type and
 * event bonuses and writes the result back. No flag gates the press handling.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
public class Lvup_AutoChangeSpeedUp_SeaGod_WS : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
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
    [Tooltip("鼠标是否在范围内")]
    public bool MouseInZone;
    public float Timer;
    public AudioClip ActiveSound;
    [Tooltip("按压肉饼事件")]
    public PremiseEventInfo PressEvent;
    [Header("额外强化项关联部分————————————————")]
    [Tooltip("金哥掌控烤台事件")]
    public PremiseEventInfo BBQCoverEvent;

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
        SkillLv = 0;
        // Read before any Update here overwrites them, so they hold the AutoChange's configured
        // speeds.
        BaseSpeed = CurrectAutoChange.ChangeSpeed;
        BasePunishSpeed = CurrectAutoChange.PunishSpeed;
        //加载金哥技
        BBQCoverEvent.PremiseEventID = "金哥掌控烤肉台";
        BBQCoverEvent.Cmd_LoadEvent();
        PressEvent.Cmd_LoadEvent();
        if (WorkShop_Manager.Instance != null)
        {
            CurrectLvUpInfo = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo(CurrectLvUpInfoID);
            // A missing upgrade is silent here. SkillLv stays 0 and the max-level multiplier below
            // never applies.
            if (CurrectLvUpInfo != null)
            {
                int Data = (CurrectLvUpInfo.NowLv - LvUpDelay);
                if (Data < 0) { Data = 0; }
                SkillLv = Data;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        float BaseSpeedData = BaseSpeed;
        float BasePunishData = BasePunishSpeed;
        float BasePlusRateData = 1;

        if (Input.GetMouseButton(0) && MouseInZone)
        {
            bool CheckState = false;
            foreach(AutoChangeLogic item in CurrectAutoChange.AutoChangeList)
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
                // No bonus before 0.3 seconds of holding. Example: base 1, SkillRate_Base 0.5,
                // SkillLv 4 and 0.25 per level give 1+0.5+1=2.5.
                if (Timer > 0.3f)
                {
                    PressEvent.PremiseEvent.Active = true;
                    BaseSpeedData += SkillRate_Base + SkillLv * SkillRatePerLv;

                    // Cooker type 1 adds a further 1 during the long press, on top of the constant
                    // 0.1 added below.
                    if (WorkShop_Manager.Instance.NowSelectCookerType == 1)
                    {
                        BaseSpeedData++;
                    }
                    // Raises the multiplier from 1 to 2 only during a long press at maximum level.
                    // This doubles the whole total, including the later cooker and event
                    // additions.
                    if(CurrectLvUpInfo != null && CurrectLvUpInfo.NowLv == CurrectLvUpInfo.MaxLv)
                    {
                        BasePlusRateData++;
                    }
                    UI_MouseSpatula.Instance.TouchHold = 0.1f;
                }
            }
            else
            {
                // Only the timer resets here. PressEvent keeps its state until the button is
                // released or the pointer leaves.
                Timer = 0;
            }
        }
        else
        {
            PressEvent.PremiseEvent.Active = false;
            Timer = 0;
        }

        // Applied every frame for cooker type 1, held or not.
        if (WorkShop_Manager.Instance.NowSelectCookerType == 1)
        {
            BaseSpeedData += 0.1f;
        }

        if(BBQCoverEvent.PremiseEvent.Active)
        {
            // While the premise event is active, the component runs faster and is penalized less.
            // PunishSpeed is not clamped here.
            BaseSpeedData += 1.3f;
            BasePunishData -= 0.5f;
        }

        // Example: 2.5, plus 1 and 0.1 for cooker type 1, gives 3.6. At maximum level the
        // multiplier doubles this to 7.2.
        CurrectAutoChange.ChangeSpeed = BaseSpeedData * BasePlusRateData;
        CurrectAutoChange.PunishSpeed = BasePunishData;
    }
}
