/*
 * At Start, adds CurrectPrice times the effective upgrade level (level minus LvUpDelay, floored at
 * 0) to the linked inventory's ExtraPrice. Nothing happens without a QuestData_Calculator
 * instance, and a missing upgrade only logs a warning.
 */
using System.Numerics;
using UnityEngine;

//升级项：仓库价值提升
public class LvUp_PriceUp : MonoBehaviour
{
    [Header("升级项关联部分————————————————")]
    [Tooltip("对应的升级项的ID")]
    public string CurrectLvUpInfoID;
    [Tooltip("对应的升级项"), HideInInspector]
    public LvUpInfo CurrectLvUpInfo;
    [Tooltip("升级延迟，等级结算时减去这个值")]
    public int LvUpDelay;
    [Header("仓库关联部分—————————————————")]
    [Tooltip("对应的仓库")]
    public EventUnit_Inventory CurrectInventory;
    [Tooltip("对应的价值加值")]
    public int CurrectPrice;

    // Start is called before the first frame update
    void Start()
    {
        if (QuestData_Calculator.Instance != null)
        {
            CurrectLvUpInfo = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo(CurrectLvUpInfoID);
            if (CurrectLvUpInfo == null)
            {
                Debug.LogWarning("未找到升级项" + CurrectLvUpInfoID);
            }
            else
            {
                int TrueLv = CurrectLvUpInfo.NowLv - LvUpDelay;
                if (TrueLv < 0)
                {
                    TrueLv = 0;
                }
                // The bonus is added rather than assigned, so it stacks with other contributions
                // to ExtraPrice. For example, price 5 at effective level 3 adds 15, and level 0
                // adds nothing.
                CurrectInventory.ExtraPrice += CurrectPrice * TrueLv;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
