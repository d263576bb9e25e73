/*
 * Sets the maximum count of every item in CurrectInventory from an upgrade level read once at
 * Start. The level is the LvUpInfo's NowLv minus LvUpDelay, or TestLv when Test is set, clamped to
 * zero either way.
 */
using UnityEngine;

public class LvUp_IcecreamCombine_PackageCount : MonoBehaviour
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



    [Tooltip("对应的仓库")]
    public EventUnit_Inventory CurrectInventory;

    [Tooltip("基础数量")]
    public int BaseCount;

    [Tooltip("每一级增加的数量")]
    public int PlusCountPerLv;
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
                // For example NowLv 3 with LvUpDelay 1 gives level 2; a missing calculator or info
                // leaves level 0.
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

        // With BaseCount 5 and PlusCountPerLv 2, level 2 gives 9 per item.
        int CurrectGetCount = BaseCount + (PlusCountPerLv * LvValue);

        // Applied only once here, so later level changes are not picked up by this component.
        foreach (Data_Trans Trans in CurrectInventory.ItemList)
        {
            Trans.MaxCount = CurrectGetCount;
        }
    }
    #endregion
}
