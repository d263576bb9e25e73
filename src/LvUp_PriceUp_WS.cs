/*
 * Adds a per-level price bonus to a linked inventory's ExtraPrice, once in Start and only when a
 * WorkShop_Manager instance exists.
 */
using UnityEngine;

public class LvUp_PriceUp_WS : MonoBehaviour
{
    [Header("升级项关联部分————————————————")]
    [Tooltip("对应的升级项的ID")]
    public string CurrectLvUpInfoID;
    [Tooltip("对应的升级项")][HideInInspector]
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
        if (WorkShop_Manager.Instance != null)
        {
            CurrectLvUpInfo = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo(CurrectLvUpInfoID);
            if (CurrectLvUpInfo == null)
            {
                // A missing entry only logs a warning and leaves the price untouched.
                Debug.LogWarning("未找到升级项" + CurrectLvUpInfoID);
                return;
            }
            int trueLv = CurrectLvUpInfo.NowLv - LvUpDelay;
            if (trueLv < 0)
            {
                trueLv = 0;
            }
            // Additive on the existing ExtraPrice; e.g. CurrectPrice 5 at level 3 adds 15, and
            // level 0 adds nothing.
            CurrectInventory.ExtraPrice += CurrectPrice * trueLv;
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
