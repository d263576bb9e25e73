/*
 * Raises Manager.LeaveSpeed once at Start by 0.5 for each effective upgrade level, where the level
 * is NowLv minus LvUpDelay, clamped at zero.
 */
using UnityEngine;
using TMPro;

public class LvUp_GetChargeSpeed : MonoBehaviour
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


    // Start is called before the first frame update
    void Start()
    {
        if (QuestData_Calculator.Instance != null)
        {
            //尝试获得对应的升级项
            CurrectLvUpInfo = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo(CurrectLvUpInfoID);
            if (CurrectLvUpInfo == null)
            {
                Debug.LogWarning("未找到升级项" + CurrectLvUpInfoID);
                return;
            }

            int FinalLevel = CurrectLvUpInfo.NowLv - LvUpDelay;
            if (FinalLevel < 0)
                FinalLevel = 0;

            //控制每级+50%的速度
            Manager.LeaveSpeed += FinalLevel * 0.5f;
        }
    }
}
