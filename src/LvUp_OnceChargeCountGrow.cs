/*
 * Scales the charge count of a beach-mode manager once at Start, according to an upgrade level.
 */
using UnityEngine;

public class LvUp_OnceChargeCountGrow : MonoBehaviour
{
    [Header("升级项关联部分————————————————")]
    [Tooltip("对应的升级项的ID")]
    public string CurrectLvUpInfoID;

    [Tooltip("对应的升级项")]
    [HideInInspector]
    public LvUpInfo CurrectLvUpInfo;

    [Tooltip("升级延迟，等级结算时减去这个值")]
    public int LvUpDelay;

    [Header("章鱼哥沙滩关联部分—————————————————")]
    public BeachMode_LeaveSquidwardTentacles Manager;

    void Start()
    {
        if (QuestData_Calculator.Instance != null)
        {
            CurrectLvUpInfo = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo(CurrectLvUpInfoID);

            if (CurrectLvUpInfo == null)
            {
                Debug.LogWarning("未找到升级项" + CurrectLvUpInfoID);
                return;
            }
            else
            {
                int ActiveLv = CurrectLvUpInfo.NowLv - LvUpDelay;

                if (ActiveLv < 0)
                {
                    ActiveLv = 0;
                }

                // Multiplies rather than adds: effective level 0 keeps the value, and level 2
                // triples it (1 + 2 = 3). A missing upgrade entry leaves it unchanged.
                Manager.ChargeCountValue = Manager.ChargeCountValue * (1 + ActiveLv);
            }
        }
    }

}
