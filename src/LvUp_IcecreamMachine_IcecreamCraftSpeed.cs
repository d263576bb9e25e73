/*
 * Sets the change time of one AutoChangeLogic inside ChangeUnits from an upgrade level read at
 * Start (NowLv minus LvUpDelay, or TestLv in Test mode, clamped at zero). The logic is looked up
 * by CurrectChangeLogicID, and the time is taken from ChangeSpeedList by level rather than
 * computed.
 */
using System.Collections.Generic;
using UnityEngine;

public class LvUp_IcecreamMachine_IcecreamCraftSpeed : MonoBehaviour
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
    public EventUnit_AutoChange ChangeUnits;

    [Tooltip("对应的自动变化逻辑")]
    public string CurrectChangeLogicID;

    [Tooltip("对应的自动变化逻辑")]
    public AutoChangeLogic CurrectChangeLogic;

    [Tooltip("基础变更时间")]
    public List<float> ChangeSpeedList;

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

        //先找到对应的自动变化逻辑
        foreach (AutoChangeLogic Change in ChangeUnits.AutoChangeList)
        {
            // The first entry with a matching ID is used; with no match CurrectChangeLogic keeps
            // whatever the inspector assigned.
            if (Change.ID==CurrectChangeLogicID)
            {
                CurrectChangeLogic = Change;
                break;
            }
        }

        switch (LvValue)
        {

            // Level 0 and any level above 3 both fall back to ChangeSpeedList[0], so level 4 gets
            // the base time again.
            default:
                CurrectChangeLogic.ChangeTime = ChangeSpeedList[0];
                break;

            // Levels 1 to 3 index the list directly, so it needs four entries; for example level 2
            // uses ChangeSpeedList[2].
            case 1:
                CurrectChangeLogic.ChangeTime = ChangeSpeedList[1];
                break;

            case 2:
                CurrectChangeLogic.ChangeTime = ChangeSpeedList[2];
                break;

            case 3:
                CurrectChangeLogic.ChangeTime = ChangeSpeedList[3];
                break;
        }
        

    }
    #endregion
}
