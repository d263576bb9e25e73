/*
 * Sets a charge bar's speed when the scene starts, from a level-up entry's level. The level is
 * looked up by ID, lowered by LvUpDelay and clamped at zero, or replaced by TestLv when Test is
 * on, and is then fed into a linear formula.
 */
using UnityEngine;

/// <summary>
/// 升级项-小料冰淇淋机-处理速度提升
/// </summary>
public class LvUp_Ingredient_HandleSpeed : MonoBehaviour
{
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
    public EventUnit_ChargeBar ChargeBarUnit;
    public bool Test;
    public int TestLv;

    public float BaseSpeedRate;
    public float SpeedRatePerLv;

    // Start is called before the first frame update
    void Start()
    {
        int NowLv = 0;
        if (QuestData_Calculator.Instance != null)
        {
            CurrectLvUpInfo = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo(CurrectLvUpInfoID);
            if (CurrectLvUpInfo != null)
            {
                NowLv = CurrectLvUpInfo.NowLv - LvUpDelay;
                if (NowLv < 0)
                    NowLv = 0;
            }
        }
        if (Test)
        {
            NowLv = TestLv;
            if (NowLv < 0)
                NowLv = 0;
        }
        // Example: BaseSpeedRate 1, SpeedRatePerLv 0.2, NowLv 4 and LvUpDelay 1 give level 3 and a
        // rate of 1.6. With no calculator or no entry, the level stays 0 and only the base rate
        // applies.
        ChargeBarUnit.ChargeSpeedRate = BaseSpeedRate + SpeedRatePerLv * NowLv;
    }
}
