/*
 * Raises IceOrderCombiner's IcecreamExtraValue entry at index FavorType by an amount that grows
 * with the upgrade level, resolved at Start as NowLv minus LvUpDelay, or TestLv in Test mode,
 * clamped at zero.
 */
using UnityEngine;

public class LvUp_IcecreamMachine_FavorValue : MonoBehaviour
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

    [Tooltip("对应的口味类型")]
    public int FavorType;

    [Tooltip("每一级提升的价格")]
    public int FavorValuePerLv;
    #endregion

    #region 函数
    // Start is called before the first frame update
    void Start()
    {
       

        int LvValue = 0;

        #region 解析逻辑无影响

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
        #endregion

        // Level 0 leaves the entry untouched.
        if (LvValue > 0)
        {
            // Adds rather than assigns, so several components with the same FavorType stack:
            // FavorValuePerLv 5 at level 3 adds 15.
            IceOrderCombiner.Instance.IcecreamExtraValue[FavorType] += (this.FavorValuePerLv * LvValue);
        }
    }
    #endregion
}
