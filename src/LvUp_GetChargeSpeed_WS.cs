/*
 * When WorkShop_Manager exists, Start raises the linked manager's LeaveSpeed by 0.5 per upgrade
 * level, after the delay is subtracted and the level is clamped at zero.
 */
using UnityEngine;

public class LvUp_GetChargeSpeed_WS : MonoBehaviour
{
    #region 升级项关联部分
    [Tooltip("对应的升级项的ID"), Header("升级项关联部分————————————————")]
    public string CurrectLvUpInfoID;
    [Tooltip("对应的升级项"), HideInInspector]
    public LvUpInfo CurrectLvUpInfo;
    [Tooltip("升级延迟，等级结算时减去这个值")]
    public int LvUpDelay;
    #endregion

    #region 章鱼哥沙滩关联部分
    [Header("章鱼哥沙滩关联部分—————————————————")]
    public BeachMode_LeaveSquidwardTentacles Manager;
    #endregion

    // Start is called before the first frame update
    void Start()
    {
        //初始化
        if (WorkShop_Manager.Instance != null)
        {
            CurrectLvUpInfo = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo(CurrectLvUpInfoID);
            if (CurrectLvUpInfo == null)
            {
                Debug.LogWarning("未找到升级项" + CurrectLvUpInfoID);
                return;
            }

            //计算出对应等级
            int SureLv = CurrectLvUpInfo.NowLv - LvUpDelay;
            if (SureLv < 0)
            {
                SureLv = 0;
            }

            // Level 3 adds 1.5 and level 0 adds nothing. The addition is in place, so repeated
            // runs accumulate.
            Manager.LeaveSpeed += SureLv * 0.5f;
        }
    }
}
