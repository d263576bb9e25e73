/*
 * Raises an output button's interval speed once at Start, scaled by an upgrade level.
 */
using UnityEngine;

public class LvUp_OutSpeed : MonoBehaviour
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
    [Tooltip("对应的按钮")]
    public EventUnit_Transport_Out CurrectOut;

    [Tooltip("对应的提升速度倍率")]
    public float CurrateRate;

    void Start()
    {

        if (QuestData_Calculator.Instance != null)
        {
            CurrectLvUpInfo = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo(CurrectLvUpInfoID);

            if (CurrectLvUpInfo == null)
            {
                Debug.LogError("未找到升级项" + CurrectLvUpInfoID);
                return;
            }
            else
            {
                int ActiveLv = CurrectLvUpInfo.NowLv - LvUpDelay;

                if (ActiveLv < 0)
                {
                    ActiveLv = 0;
                }

                // Adds a linear bonus to the configured speed: CurrateRate 0.5 at effective level
                // 2 adds 1. Level 0, or a missing upgrade entry, leaves IntervalSpeed unchanged.
                CurrectOut.IntervalSpeed = CurrectOut.IntervalSpeed + CurrateRate * ActiveLv;
            }
        }

    }

    void Update()
    {

    }
}
