/*
 * At Start, enables or disables lists of MonoBehaviours according to the effective upgrade level
 * (level minus LvUpDelay, floored at 0). For every ScriptStatus whose InfoLv equals that level,
 * each script in its ScriptList gets enabled set to ScriptState. Levels without an entry leave all
 * scripts as they were.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

//升级项：脚本系统启动关闭
public class LvUp_ScriptActive : MonoBehaviour
{
    [Header("升级项关联部分————————————————")]
    [Tooltip("对应的升级项的ID")]
    public string CurrectLvUpInfoID;
    [Tooltip("对应的升级项"), HideInInspector]
    public LvUpInfo CurrectLvUpInfo;
    [Tooltip("升级延迟，等级结算时减去这个值")]
    public int LvUpDelay;
    [Header("升级项关联部分————————————————")]
    [Tooltip("对应的升级项")]
    public List<ScriptStatus> CurrectScripts;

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
                foreach (ScriptStatus TargetStats in CurrectScripts)
                {
                    // Exact match only. Entries for one level apply in list order, so a later
                    // entry can override an earlier one for the same script.
                    if(TargetStats.InfoLv == TrueLv)
                    {
                        foreach (MonoBehaviour NowB in TargetStats.ScriptList)
                        {
                            NowB.enabled = TargetStats.ScriptState;
                        }
                    }
                }
            }
        }

        
    }
}

/// <summary>
/// One level-to-state rule, serializable for Inspector editing and declared outside the component
/// class.
/// </summary>
[Serializable]
public class ScriptStatus
{
    [Tooltip("对应的技能等级")]
    public int InfoLv;
    [Tooltip("对哪些脚本进行影响")]
    public List<MonoBehaviour> ScriptList;
    [Tooltip("把脚本的启用/关闭状态调整为怎样")]
    public bool ScriptState;
}
