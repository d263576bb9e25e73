/*
 * Applies a level-based capacity to ingredient storage when the scene starts. The level comes from
 * the named level-up entry minus LvUpDelay, clamped at zero, or from TestLv when Test is set, and
 * a single limit is computed from it.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 升级项-小料-小料上限
/// </summary>
public class LvUp_Ingredient_MaxCount : MonoBehaviour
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
    public List<EventUnit_Inventory> IngredientInventory;
    public bool Test;
    public int TestLv;

    public int BaseCount;
    public int PlusCountPerLv;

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

        int NowMaxCount = BaseCount + PlusCountPerLv * NowLv;

        // Every item in every listed inventory gets the same MaxCount, and current Counts are left
        // alone. BaseCount 5, PlusCountPerLv 2 and level 3 give 11.
        foreach (var q in IngredientInventory)
        {
            foreach (var w in q.ItemList)
            {
                w.MaxCount = NowMaxCount;
            }
        }
    }
}
