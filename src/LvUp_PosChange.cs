/*
 * At Start, moves UI elements to positions configured per upgrade level, using the effective level
 * (upgrade level minus LvUpDelay, floored at 0). Each UnitPosData whose CurrectLv equals that
 * level sets its RectTransform's anchoredPosition to CurrectPos. A level with no entry leaves the
 * layout as authored.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

//升级项：道具摆放位置改变
public class LvUp_PosChange : MonoBehaviour
{
    [Header("升级项关联部分————————————————")]
    [Tooltip("对应的升级项的ID")]
    public string CurrectLvUpInfoID;
    [Tooltip("对应的升级项"), HideInInspector]
    public LvUpInfo CurrectLvUpInfo;
    [Tooltip("升级延迟，等级结算时减去这个值")]
    public int LvUpDelay;
    [Header("输出按钮关联部分—————————————————")]
    public List<UnitPosData> PosDataInfo;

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
                foreach (UnitPosData currectPosData in PosDataInfo)
                {
                    // Exact match only. Several entries may share a level to move several
                    // elements, and a later entry for the same rect overwrites an earlier one.
                    if (currectPosData.CurrectLv == TrueLv)
                    {
                        currectPosData.CurrectRect.anchoredPosition = currectPosData.CurrectPos;
                    }
                }
            }
        }
    }

    /// <summary>
    /// One level-to-position rule, serializable so PosDataInfo can be edited in the Inspector.
    /// </summary>
    [Serializable]
    public class UnitPosData
    {
        public int CurrectLv;
        public RectTransform CurrectRect;
        public Vector2 CurrectPos;
    }

}
