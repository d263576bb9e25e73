/*
 * Sets OutEvent's IntervalSpeed once at Start from an upgrade level, which is the LvUpInfo's NowLv
 * minus LvUpDelay, or TestLv in Test mode, clamped at zero.
 */
using UnityEngine;

public class LvUp_IcecreamCombine_PackageSpeed : MonoBehaviour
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
    public EventUnit_Transport_Out OutEvent;

    [Tooltip("基础变更时间")]
    public float BaseSpeed;

    [Tooltip("每一级的减值")]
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
                // With LvUpDelay 1, NowLv 1 resolves to level 0 and NowLv 3 to level 2.
                LvValue = CurrectLvUpInfo.NowLv - LvUpDelay;

                if (LvValue < 0)
                {
                    LvValue = 0;
                }
            }


        }

        // Test mode replaces the computed level even when a real LvUpInfo was found.
        if (this.Test)
        {
            LvValue = TestLv;

            if (LvValue < 0)
            {
                LvValue = 0;
            }
        }


        // PlusSpeedPerLv is added, so it must be negative to shorten the interval: BaseSpeed 2 and
        // -0.25 at level 2 give 1.5.
        float CurrectTime = BaseSpeed + (PlusSpeedPerLv * LvValue);

        OutEvent.IntervalSpeed = CurrectTime;
    }
    #endregion
}
