/*
 * At Start, grows the linked ShelvesManager_SeaGod by CurrectCount per effective upgrade level
 * (level minus LvUpDelay, floored at 0). The bonus goes both into TotalShelveCount and into the
 * MaxCount of every ShelveData in its list.
 */
using UnityEngine;

//升级项：货架槽位增加（海神格挡币）
public class LvUp_ShelveGrow_SeaGod : MonoBehaviour
{
    [Header("升级项关联部分————————————————")]
    [Tooltip("对应的升级项的ID")]
    public string CurrectLvUpInfoID;
    [Tooltip("对应的升级项"), HideInInspector]
    public LvUpInfo CurrectLvUpInfo;
    [Tooltip("升级延迟，等级结算时减去这个值")]
    public int LvUpDelay;
    [Header("货架关联部分—————————————————")]
    [Tooltip("对应的货架")]
    public ShelvesManager_SeaGod CurrectShelve;
    [Tooltip("每级获得的货架槽位")]
    public int CurrectCount;

    // Start is called before the first frame update
    void Start()
    {
        if (QuestData_Calculator.Instance != null)
        {
            CurrectLvUpInfo = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo(CurrectLvUpInfoID);
            if (CurrectLvUpInfo == null)
            {
                Debug.LogWarning("未找到升级项" + CurrectLvUpInfoID);
            }
            else
            {
                int TrueLv = CurrectLvUpInfo.NowLv - LvUpDelay;
                if (TrueLv < 0)
                {
                    TrueLv = 0;
                }
                // The full bonus goes to the total and to each shelf, not split among them. For
                // example, count 1 at level 2 adds 2 to TotalShelveCount, and each of three
                // shelves gains 2.
                CurrectShelve.TotalShelveCount += CurrectCount * TrueLv;
                foreach (ShelveData item in CurrectShelve.ShelveList)
                {
                    item.MaxCount += CurrectCount * TrueLv;
                }
            }
        }
    }
}
