/*
 * When the upgrade level is above zero, switches CurrectButton to ChangeButtonType. It does not
 * switch when the selected quest's TrueQuestNum is 0 or the selected cooker type is 1. Awake
 * applies this before the Start methods of objects loaded with it, and Cmd_RefreshLvUpInfo repeats
 * the same checks later.
 */
using TMPro;
using UnityEngine;

public class Lvup_ChangeOutWay_WS : LvUpUnit
{
    [Header("升级项关联部分————————————————")]

    [Tooltip("对应的升级项的ID")]
    public string CurrectLvUpInfoID;
    [Tooltip("对应的升级项")][HideInInspector]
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
        if(WorkShop_Manager.Instance != null)
        {
            Debug.Log("触发刷新");
            CurrectLvUpInfo = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo(CurrectLvUpInfoID);
            Debug.Log("当前等级：" + CurrectLvUpInfo?.NowLv);
            if(CurrectLvUpInfo == null)
			{
				return;
			}

			// Either early exit leaves the button type as it was; nothing here restores a type
			// changed earlier.
			if(QuestData_Calculator.Instance.SelectQuestData.TrueQuestNum == 0)
			{
				return;
			}

			if(WorkShop_Manager.Instance.NowSelectCookerType == 1)
			{
				return;
			}

			int NowLv = CurrectLvUpInfo.NowLv - LvUpDelay;
			if(NowLv < 0){
				NowLv = 0;
			}


			if(NowLv > 0)
			{
                CurrectButton.ButtonType = ChangeButtonType;
			}
        }
    }

    

	/// <summary>
	/// Repeats Awake's checks. Once ButtonType has been changed, no path here sets it back.
	/// </summary>
	public override void Cmd_RefreshLvUpInfo()
    {
        Debug.Log("触发刷新");
        CurrectLvUpInfo = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo(CurrectLvUpInfoID);
        Debug.Log("当前等级：" + CurrectLvUpInfo?.NowLv);
        if(CurrectLvUpInfo == null)
        {
            return;
        }

        if(QuestData_Calculator.Instance.SelectQuestData.TrueQuestNum == 0)
        {
            return;
        }

        if(WorkShop_Manager.Instance.NowSelectCookerType == 1)
        {
            return;
        }

        int NowLv = CurrectLvUpInfo.NowLv - LvUpDelay;
        if(NowLv < 0){
            NowLv = 0;
        }


        if(NowLv > 0)
        {
            CurrectButton.ButtonType = ChangeButtonType;
        }
    }
}
