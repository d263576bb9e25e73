/*
 * Sets the ChangeTime of every listed EventUnit_Icecream_Pull from an upgrade level resolved at
 * Start: NowLv minus LvUpDelay, or TestLv in Test mode, with negatives raised to zero.
 */
using System.Collections.Generic;
using UnityEngine;

public class LvUp_IcecreamMachine_ChangeSpeed :  MonoBehaviour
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


    [Tooltip("测试模式")]
    public bool Test;

    [Tooltip("测试等级")]
    public int TestLv;

    [Tooltip("冰淇淋的口味变化组件")]
    public List<EventUnit_Icecream_Pull> ChangeUnits;

    [Tooltip("基础变更时间")]
    public float BaseSpeed;

    [Tooltip("每一级的减值")]
    public float MinusSpeedPerLv;
    #endregion


    #region 函数
    // Start is called before the first frame update
    void Start()
    {
        int LvValue = 0;

        if (QuestData_Calculator.Instance != null)
        {
             // Without a calculator instance the level stays 0 unless Test is set.
             CurrectLvUpInfo = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo(CurrectLvUpInfoID);

            if (CurrectLvUpInfo != null)
            {
                 LvValue = CurrectLvUpInfo.NowLv - LvUpDelay;

                if (LvValue < 0)
                {
                    LvValue = 0;
                }
            }

            
        }

        if (this.Test)
        {
            LvValue = TestLv;

            if (LvValue < 0)
            {
                LvValue = 0;
            }
        }


        // Each level subtracts MinusSpeedPerLv: BaseSpeed 3 and 0.5 at level 2 give 2. The result
        // is not clamped, so high levels can reach zero or below.
        float CurrectTime = BaseSpeed - (MinusSpeedPerLv * LvValue);

        foreach (EventUnit_Icecream_Pull Pull in ChangeUnits)
        {
            // All units share the same time.
            Pull.ChangeTime = CurrectTime;

        }
    }
    #endregion
}
