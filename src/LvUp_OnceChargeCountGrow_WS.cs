/*
 * Scales the charge count of the linked beach manager by the effective level of one upgrade entry,
 * once in Start and only when a WorkShop_Manager instance exists.
 */
using UnityEngine;

public class LvUp_OnceChargeCountGrow_WS : MonoBehaviour
{
    [Header("升级项关联部分————————————————")]
    [Tooltip("对应的升级项的ID")]
    public string CurrectLvUpInfoID;
    [Tooltip("对应的升级项")][HideInInspector]
    public LvUpInfo CurrectLvUpInfo;
    [Tooltip("升级延迟，等级结算时减去这个值")]
    public int LvUpDelay;



    [Header("章鱼哥沙滩关联部分—————————————————")]
    public BeachMode_LeaveSquidwardTentacles Manager;

    // Start is called before the first frame update
    void Start()
    {
        if (WorkShop_Manager.Instance != null)
        {
            CurrectLvUpInfo = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo(CurrectLvUpInfoID);
            if (CurrectLvUpInfo == null)
            {
                Debug.LogWarning("未找到升级项" + CurrectLvUpInfoID);
                return;
            }
            int trueLv = CurrectLvUpInfo.NowLv - LvUpDelay;
            if (trueLv < 0)
            {
                trueLv = 0;
            }
            // Multiplies by one plus the level, so level 0 leaves the value unchanged and level 2
            // triples it.
            Manager.ChargeCountValue *= (1 + trueLv);
        }
    }
}
