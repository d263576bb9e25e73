/*
 * Turns the linked plate logic on while a premise event is active and off again when it ends, with
 * plate speed scaled by the upgrade level. Start zeroes the plate count and loads the event.
 * Update uses Ready as an edge flag so each transition is applied once rather than every frame.
 */
using UnityEngine;

public class LvUp_Plate_WS : MonoBehaviour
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
    public int nowLv;
    [Tooltip("餐盘逻辑")]
    public SeaGod_Plate_WS Platelogic;
    [Tooltip("触发事件")]
    public PremiseEventInfo ActiveEvent;
    [Tooltip("完成触发")]
    public bool Ready;

    // Start is called before the first frame update
    void Start()
    {
        Platelogic.MaxPlateCount = 0;
        nowLv = 0;
        if (QuestData_Calculator.Instance != null)
        {
            CurrectLvUpInfo = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo(CurrectLvUpInfoID);
            if (CurrectLvUpInfo == null)
            {
                Debug.LogError("未找到升级项" + CurrectLvUpInfoID);
                return;
            }
        }
        // Skipped when the lookup fails, and Update then does nothing because CurrectLvUpInfo is
        // null.
        ActiveEvent.Cmd_LoadEvent();
    }

    // Update is called once per frame
    void Update()
    {
        if (CurrectLvUpInfo != null)
        {
            if (ActiveEvent.PremiseEvent.Active && Ready == false)
            {
                int trueLv = CurrectLvUpInfo.NowLv - LvUpDelay;
                if (trueLv < 0)
                {
                    trueLv = 0;
                }
                // nowLv is only raised here, so a level of zero keeps the value set earlier (zero
                // from Start).
                if (trueLv > 0)
                {
                    nowLv = trueLv;
                }
                Platelogic.MaxPlateCount = 2;
                // With the defaults below, level 2 gives 1 + 0.5 * 2 = 2.
                Platelogic.PlateSpeed = BasePlateSpeed + PlusPlateSpeedPerLv * nowLv;
                Ready = true;
            }

            if (ActiveEvent.PremiseEvent.Active == false && Ready)
            {
                Platelogic.MaxPlateCount = 0;
                Platelogic.PlateSpeed = BasePlateSpeed;
                Ready = false;
            }
        }
    }


    [Tooltip("餐盘逻辑")]
    public float BasePlateSpeed = 1;
    [Tooltip("餐盘逻辑")]
    public float PlusPlateSpeedPerLv = 0.5f;
}
