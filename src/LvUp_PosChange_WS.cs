/*
 * Moves UI elements to per-level anchored positions based on the effective level of one upgrade
 * entry, applied once in Start when a WorkShop_Manager instance exists.
 */
using System.Collections.Generic;
using UnityEngine;

public class LvUp_PosChange_WS : MonoBehaviour
{
    [Header("升级项关联部分————————————————")]
    [Tooltip("对应的升级项的ID")]
    public string CurrectLvUpInfoID;
    [Tooltip("对应的升级项")][HideInInspector]
    public LvUpInfo CurrectLvUpInfo;
    [Tooltip("升级延迟，等级结算时减去这个值")]
    public int LvUpDelay;

    [Header("输出按钮关联部分—————————————————")]
    public List<UnitPosData> PosDataInfo;

    // Start is called before the first frame update
    void Start()
    {
        if (WorkShop_Manager.Instance != null)
        {
            CurrectLvUpInfo = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo(CurrectLvUpInfoID);
            if (CurrectLvUpInfo == null)
            {
                Debug.LogError("未找到升级项" + CurrectLvUpInfoID);
                return;
            }
            int trueLv = CurrectLvUpInfo.NowLv - LvUpDelay;
            if (trueLv < 0)
            {
                trueLv = 0;
            }
            foreach (UnitPosData info in PosDataInfo)
            {
                // Exact level match only; if several entries at that level target the same
                // RectTransform, the last one in the list wins because they are applied in order.
                if (info.CurrectLv == trueLv)
                {
                    info.CurrectRect.anchoredPosition = info.CurrectPos;
                }
            }
        }
    }

    [System.Serializable]
    public class UnitPosData
    {
        public int CurrectLv;
        public RectTransform CurrectRect;
        public Vector2 CurrectPos;
    }
}
