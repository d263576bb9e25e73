/*
 * In Awake, sets CurrectButton.ButtonType to ChangeButtonType once the effective upgrade level
 * (NowLv minus LvUpDelay, clamped at zero) is positive.
 */
using UnityEngine;
using UnityEngine.UI;

public class Lvup_ChangeOutWay : MonoBehaviour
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
    [Tooltip("对应的按钮事件")]
    public EventUnit_Transport_Out CurrectButton;
    [Tooltip("修改为什么交互模式")]
    public int ChangeButtonType;




    private void Awake()
    {
        if (QuestData_Calculator.Instance != null)
        {
            //尝试获得对应的升级项
            CurrectLvUpInfo = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo(CurrectLvUpInfoID);
            if (CurrectLvUpInfo == null)
            {
                Debug.LogError("未找到升级项" + CurrectLvUpInfoID);
                return;
            }

            // The change is also skipped when the selected quest's TrueQuestNum is 0 or PlayerMode
            // is 1. The ID lookup runs first, so a missing upgrade still logs an error in those
            // modes.
            if (QuestData_Calculator.Instance.SelectQuestData.TrueQuestNum == 0)
                return;
            if (QuestData_Calculator.Instance.PlayerMode == 1)
                return;



            int FinalLevel = CurrectLvUpInfo.NowLv - LvUpDelay;
            if (FinalLevel < 0)
                FinalLevel = 0;

            if (FinalLevel > 0)
            {
                CurrectButton.ButtonType = ChangeButtonType;
            }
        }
    }
}
