/*
 * At Start, when the effective upgrade level (level minus LvUpDelay, floored at 0) is at least 1,
 * finds the entry in CurrectAutoChangeLogic.AutoChangeList whose ID equals CurrectAutoChangeID and
 * clears its HavePunish flag. Level 0 or a missing ID leaves every entry untouched.
 */
using System.Numerics;
using UnityEngine;

//升级项：关闭自动处理事件的惩罚
public class LvUp_PunishOff : MonoBehaviour
{
    [Header("升级项关联部分————————————————")]
    [Tooltip("对应的升级项的ID")]
    public string CurrectLvUpInfoID;
    [Tooltip("对应的升级项"), HideInInspector]
    public LvUpInfo CurrectLvUpInfo;
    [Tooltip("升级延迟，等级结算时减去这个值")]
    public int LvUpDelay;
    [Header("自动执行关联部分————————————————")]
    [Tooltip("影响的自动处理事件")]
    public EventUnit_AutoChange CurrectAutoChangeLogic;
    [Tooltip("对应的自动处理事件的ID")]
    public string CurrectAutoChangeID;

    // Start is called before the first frame update
    void Start()
    {
        if (QuestData_Calculator.Instance != null)
        {
            CurrectLvUpInfo = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo(CurrectLvUpInfoID);
            if (CurrectLvUpInfo == null)
            {
                Debug.LogError("未找到升级项" + CurrectLvUpInfoID);
            }
            else
            {
                int TrueLv = CurrectLvUpInfo.NowLv - LvUpDelay;
                if (TrueLv < 0)
                {
                    TrueLv = 0;
                }
                // Any positive level has the same effect; higher levels change nothing more.
                if (TrueLv > 0)
                {
                    foreach (AutoChangeLogic TempLogic in CurrectAutoChangeLogic.AutoChangeList)
                    {
                        if (TempLogic.ID == CurrectAutoChangeID)
                        {
                            TempLogic.HavePunish = false;
                            // Returning after the first match means later entries with the same ID
                            // keep HavePunish as it was.
                            return;
                        }
                    }
                }
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
