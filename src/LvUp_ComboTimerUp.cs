/*
 * Scales the combo manager's CleanValue once at Start. Each effective level (NowLv minus
 * LvUpDelay, clamped at zero) adds 50% of the value held at that point, so level 2 doubles it.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;


public class LvUp_ComboTimerUp : MonoBehaviour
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
    [Tooltip("设备与等级的关联表")]
    public ComboManager Manager;


    void Start()
    {
        if (QuestData_Calculator.Instance != null)
        {
            //尝试获得对应的升级项
            CurrectLvUpInfo = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo(CurrectLvUpInfoID);
            if (CurrectLvUpInfo == null)
            {
                return;
            }

            int FinalLevel = CurrectLvUpInfo.NowLv - LvUpDelay;
            if (FinalLevel < 0)
                FinalLevel = 0;



            // The multiply applies to whatever Manager holds, so two such components on one
            // manager compound.
            Manager.CleanValue *= (1 + FinalLevel * 0.5f);
        }
    }
}
