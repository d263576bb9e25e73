/*
 * Hides this object until the linked upgrade has gone past LvUpDelay levels. For example, a delay
 * of 2 hides it at levels 0 to 2 and shows it from level 3.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;


public class InfinityMode_Drink : MonoBehaviour
{
    [Header("升级项关联部分————————————————")]
    [Tooltip("对应的升级项的ID")]public string CurrectLvUpInfoID;
    [Tooltip("对应的升级项")][HideInInspector]public LvUpInfo CurrectLvUpInfo;
    [Tooltip("升级延迟，等级结算时减去这个值")]public int LvUpDelay;

    void Start()
    {

        if(QuestData_Calculator.Instance != null && QuestData_Calculator.Instance != null)
        {
            CurrectLvUpInfo = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo(CurrectLvUpInfoID);
            // An unknown ID logs an error and leaves the object active.
            if (CurrectLvUpInfo == null)
            {
                Debug.LogError("未找到升级项" + CurrectLvUpInfoID);
                return;
            }
            int NowLv = CurrectLvUpInfo.NowLv - LvUpDelay;
            // Clamping to 0 does not change the hide decision, since both negative and zero levels
            // hide the object.
            if(NowLv < 0)
            {
                NowLv = 0;
            }
            if(NowLv <= 0)
            {
                this.gameObject.SetActive(false);
            }
        }
    }
}
