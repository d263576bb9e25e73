/*
 * Enables plates only while an event is active and sets their speed from an upgrade level. Start
 * zeroes the plate count and loads ActiveEvent. Update acts on the event's on and off edges, using
 * Ready so each change is applied once.
 */
using UnityEngine;

public class LvUp_Plate : MonoBehaviour
{
    [Header("升级项关联部分————————————————")]
    [Tooltip("对应的升级项的ID")]
    public string CurrectLvUpInfoID;

    [Tooltip("对应的升级项")]
    [HideInInspector]
    public LvUpInfo CurrectLvUpInfo;

    [Tooltip("升级延迟，等级结算时减去这个值")]
    public int LvUpDelay;

    [Header("输出按钮关联部分—————————————————")]
    [Tooltip("当前的等级")]
    public int nowLv = 0;

    [Tooltip("餐盘逻辑")]
    public float BasePlateSpeed = 1f;

    [Tooltip("餐盘逻辑")]
    public SeaGod_Plate Platelogic;

    [Tooltip("餐盘逻辑")]
    public float PlusPlateSpeedPerLv = 0.5f;

    [Tooltip("触发事件")]
    public PremiseEventInfo ActiveEvent;

    [Tooltip("完成触发")]
    public bool Ready;


    void Start()
    {
        Platelogic.MaxPlateCount = 0;

        nowLv = 0;

        if (QuestData_Calculator.Instance != null)
        {
            CurrectLvUpInfo = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo(CurrectLvUpInfoID);

            // Returning here also skips loading ActiveEvent, and Update then does nothing because
            // CurrectLvUpInfo is null.
            if (CurrectLvUpInfo == null)
            {
                Debug.LogError("未找到升级项" + CurrectLvUpInfoID);
                return;
            }
        }

        ActiveEvent.Cmd_LoadEvent();
    }

    void Update()
    {
        if (CurrectLvUpInfo != null)
        {
            if (ActiveEvent.PremiseEvent.Active && !Ready)
            {
                // The level is read at each activation, so an upgrade change shows on the next
                // activation.
                int ActiveLv = CurrectLvUpInfo.NowLv - LvUpDelay;

                if (ActiveLv < 0)
                {
                    ActiveLv = 0;
                }

                if (ActiveLv > 0)
                {
                    nowLv = ActiveLv;
                }

                Platelogic.MaxPlateCount = 2;

                // Speed grows from level 1: with the defaults and nowLv 3, 1 + 0.5 × 2 = 2. nowLv
                // keeps its previous value when the effective level is 0.
                Platelogic.PlateSpeed = BasePlateSpeed + PlusPlateSpeedPerLv * (nowLv - 1);

                Ready = true;
            }

            if (!ActiveEvent.PremiseEvent.Active && Ready)
            {
                // Deactivation removes all plates and restores the base speed.
                Platelogic.MaxPlateCount = 0;

                Platelogic.PlateSpeed = BasePlateSpeed;

                Ready = false;
            }
        }
    }
}
