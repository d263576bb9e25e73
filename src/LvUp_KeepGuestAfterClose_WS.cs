/*
 * Sets the player's retained guest count from the level of one upgrade entry, looked up by
 * CurrectLvUpInfoID in Start and again on each Cmd_RefreshLvUpInfo call; both paths run only while
 * a WorkShop_Manager instance exists, and each overwrites RetainedGuest rather than adding to it.
 */
using UnityEngine;

public class LvUp_KeepGuestAfterClose_WS : LvUpUnit
{
    [Header("升级项关联部分————————————————")]
    [Tooltip("对应的升级项的ID")]
    public string CurrectLvUpInfoID;
    [Tooltip("对应的升级项")]
    [HideInInspector]
    public LvUpInfo CurrectLvUpInfo;
    [Tooltip("升级延迟，等级结算时减去这个值")]
    public int LvUpDelay;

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
            // The delay shifts the level down and the result is floored at zero, e.g. NowLv 3 with
            // LvUpDelay 1 retains 2 guests, and NowLv 0 with delay 1 retains 0.
            int trueLv = CurrectLvUpInfo.NowLv - LvUpDelay;
            if (trueLv < 0)
            {
                trueLv = 0;
            }
            PlayerDataManager.Instance.RetainedGuest = trueLv;
        }
    }

    public override void Cmd_RefreshLvUpInfo()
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
            PlayerDataManager.Instance.RetainedGuest = trueLv;
        }
    }
}
