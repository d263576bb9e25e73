/*
 * Sets the speeds of the inherited AutoChange target every frame. Start captures the base speeds
 * and loads the premise event. It switches Active on from an upgrade level or from cooker type 1,
 * loading PressEvent only in those cases. A second upgrade permanently raises the base speed and
 * lowers the base penalty. Update rebuilds both values from those bases, adds long-press,
 * cooker-type and event bonuses, then replaces any value at or below zero with 1 before writing
 * them back.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
public class Lvup_AutoChangeSpeedUp_WS : Lvup_AutoChangeSpeedUp, IPointerEnterHandler, IPointerExitHandler
{
    /// <summary>
    /// MouseInZone is kept current by these pointer callbacks, which Unity's EventSystem sends when
    /// this object can receive pointer raycasts.
    /// </summary>
    public override void OnPointerEnter(PointerEventData eventData)
    {
        MouseInZone = true;
    }
    public override void OnPointerExit(PointerEventData eventData)
    {
        MouseInZone = false;
    }
    void Start()
    {
        //速度配置中转
        BaseSpeed = CurrectAutoChange.ChangeSpeed;
        BasePunishSpeed = CurrectAutoChange.PunishSpeed;
        //加载金哥技
        BBQCoverEvent.PremiseEventID = "金哥掌控烤肉台";
        // Uses the ID assigned just above, replacing any Inspector value.
        BBQCoverEvent.Cmd_LoadEvent();
        if (WorkShop_Manager.Instance != null)
        {
            CurrectLvUpInfo = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo(CurrectLvUpInfoID);
            if (CurrectLvUpInfo != null)
            {
                int Data = (CurrectLvUpInfo.NowLv - LvUpDelay);
                if (Data < 0) { Data = 0; }
                if (Data > 0)
                {
                    Active = true;

                    // PressEvent is loaded only when the component activates. Both activation
                    // branches can run, in which case it is loaded twice.
                    PressEvent.Cmd_LoadEvent();
                }
            }
            if(WorkShop_Manager.Instance.NowSelectCookerType == 1)
            {
                Active = true;

                PressEvent.Cmd_LoadEvent();
            }

            CurrectLvUpInfo_2 = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo(CurrectLvUpInfoID_2);
            if (CurrectLvUpInfo_2 != null)
            {
                // Example: Data 2 adds 0.2 to BaseSpeed and removes 0.1 from BasePunishSpeed. This
                // is done once in Start, so every Update builds on the adjusted bases.
                int Data = (CurrectLvUpInfo_2.NowLv - LvUpDelay_2);
                if (Data < 0) { Data = 0; }
                if (Data > 0)
                {
                    BaseSpeed += 0.1f * Data;
                    BasePunishSpeed -= 0.05f * Data;
                }
            }
        }
    }
    // Update is called once per frame
    void Update()
    {
        //速度配置中转
        float BaseSpeedData = BaseSpeed;
        float BasePunishData = BasePunishSpeed;

        if (Active)
        {
            if (Input.GetMouseButton(0) && MouseInZone)
            {
                bool CheckState = false;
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
                    // The bonus starts only after 0.3 seconds of holding. It adds 1, plus another
                    // 1 for cooker type 1.
                    if (Timer > 0.3f)
                    {
                        PressEvent.PremiseEvent.Active = true;
                        BaseSpeedData ++;
                        UI_MouseSpatula.Instance.TouchHold = 0.1f;
                        if (WorkShop_Manager.Instance.NowSelectCookerType == 1)
                        {
                            BaseSpeedData++;
                        }
                    }
                }
                else
                {
                    // Only the timer resets here. PressEvent stays as set until release or until
                    // the pointer leaves.
                    Timer = 0;
                }
            }
            else
            {
                PressEvent.PremiseEvent.Active = false;
                Timer = 0;
            }
        }

        // Applied every frame for cooker type 1, whether or not the component is active.
        if (WorkShop_Manager.Instance.NowSelectCookerType == 1)
        {
            BaseSpeedData += 0.1f;
        }

        if (BBQCoverEvent.PremiseEvent.Active)
        {
            BaseSpeedData += 1.3f;
            BasePunishData -= 0.5f;
        }

        // Zero or negative results become 1 rather than a small positive number. Example: a
        // penalty base of 0.4 with the event active gives -0.1, which is written as 1.
        if(BaseSpeedData <= 0)
        {
            BaseSpeedData = 1;
        }
        if(BasePunishData <= 0)
        {
            BasePunishData = 1;
        }

        CurrectAutoChange.ChangeSpeed = BaseSpeedData;
        CurrectAutoChange.PunishSpeed = BasePunishData;
    }
}
