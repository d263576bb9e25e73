/*
 * Sets the player's package medal rate from an upgrade level, resolved in Start as NowLv minus
 * LvUpDelay, overridden by TestLv in Test mode, and never below zero.
 */
using UnityEngine;

public class LvUp_IcecreamCombine_PackageMedalRate : MonoBehaviour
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



    [Tooltip("基础概率")]
    public float BasePackageRate;

    [Tooltip("每一级增加的概率")]
    public float PlusPackageRatePerLv;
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
                // If QuestData_Calculator or the matching LvUpInfo is missing, the level stays 0
                // and the base rate applies.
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


        // Overwrites rather than adds: BasePackageRate 0.1 and PlusPackageRatePerLv 0.05 at level
        // 2 give 0.2.
        IcePlayerDataManager.Instance.MedalRate_Package = BasePackageRate + (PlusPackageRatePerLv * LvValue);
    }
    #endregion
}
