/*
 * Sets the IntervalSpeed of every listed EventUnit_Transport_Out from an upgrade level read once
 * at Start, which is NowLv minus LvUpDelay, or TestLv in Test mode, and never below zero.
 */
using System.Collections.Generic;
using UnityEngine;

public class LvUp_Ingredient_ChargeSpeed : MonoBehaviour
{
    #region 变量
    [Header("升级项关联部分————————————————")]

    [Tooltip("对应的升级项的ID")]
    public string CurrectLvUpInfoID;


    [Tooltip("对应的升级项")]
    [HideInInspector]
    public LvUpInfo CurrectLvUpInfo;

    [Tooltip("升级延迟，等级结算时减去这个值")]
    public int LvUpDelay;

    [Header("升级项关联部分————————————————")]


    [Tooltip("冰淇淋机存储台对应的仓库")]
    public List<EventUnit_Transport_Out> OutEvents;


    public bool Test;
    public int TestLv;
    public float BaseChargeSpeed;
    public float PlusSpeedPerLv;
    #endregion

    #region 函数
    // Start is called before the first frame update
    void Start()
    {
        int LvValue = 0;

        if (QuestData_Calculator.Instance != null)
        {
            CurrectLvUpInfo = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo(CurrectLvUpInfoID);

            if (CurrectLvUpInfo != null)
            {
                // NowLv 4 with LvUpDelay 1 gives level 3.
                LvValue = CurrectLvUpInfo.NowLv - LvUpDelay;

                if (LvValue < 0)
                {
                    LvValue = 0;
                }
            }


        }

        // Test mode overrides any real level.
        if (this.Test)
        {
            LvValue = TestLv;

            if (LvValue < 0)
            {
                LvValue = 0;
            }
        }

        // The per-level value is added: BaseChargeSpeed 10 with PlusSpeedPerLv -1 at level 3 gives
        // 7, and every listed event gets that same interval.
        float CurrectTime = this.BaseChargeSpeed + (this.PlusSpeedPerLv * LvValue);

        foreach (EventUnit_Transport_Out Event in this.OutEvents)
        {
            Event.IntervalSpeed = CurrectTime;
        }
    }
    #endregion
}
