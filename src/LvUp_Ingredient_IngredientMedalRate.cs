/*
 * Writes one ingredient type's medal probability into IcePlayerDataManager when the scene starts.
 * The level is the looked-up level minus LvUpDelay, clamped at zero, or TestLv when Test is set,
 * and the probability grows linearly with it.
 */
using UnityEngine;

/// <summary>
/// 升级项-小料-额外小料大概率
/// </summary>
public class LvUp_Ingredient_IngredientMedalRate : MonoBehaviour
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
    public bool Test;
    public int TestLv;

    [Tooltip("小料类型")]
    public int IngredientType;
    [Tooltip("基础的额外小料获得徽章的概率")]
    public float BaseIngredientRate;
    [Tooltip("每级额外小料获得徽章的概率提升")]
    public float IngredientRatePerLv;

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
        // IngredientType is used directly as the array index. A base of 0.1, 0.05 per level and
        // level 2 store 0.2; with no calculator or no entry, only the base is stored.
        IcePlayerDataManager.Instance.MedalRate_Inspendent[IngredientType] = BaseIngredientRate + IngredientRatePerLv* NowLv;
    }
}
