/*
 * Applies preset enabled states to groups of scripts and sets the paired out button's ButtonType
 * to 4 when the gold variant applies. In scenes whose name starts with "WS_", the test is
 * WorkShop_Manager's NowSelectCookerType being 1. In any other scene, the test is
 * QuestData_Calculator's PlayerMode being 1. If the test fails, nothing is changed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using UnityEngine.SceneManagement;

public class PlayerMode_Gold_ScriptActive : MonoBehaviour
{
    [Header("升级项关联部分————————————————")]
    [Tooltip("对应的脚本")]
    public List<ChangeScriptStatus> CurrectScripts;
    [Tooltip("对应的按钮脚本")]
    public EventUnit_Transport_Out CurrectOut;

    void Awake()
    {
        Scene stage = SceneManager.GetActiveScene();

        if (stage.name.StartsWith("WS_"))
        {
            if (WorkShop_Manager.Instance.NowSelectCookerType == 1)
            {
                foreach (ChangeScriptStatus Scrs in CurrectScripts)
                {
                    foreach (MonoBehaviour Scr in Scrs.ScriptList)
                    {
                        Scr.enabled = Scrs.ScriptState;
                    }
                }
                CurrectOut.ButtonType = 4;
            }
        }
        else if (QuestData_Calculator.Instance.PlayerMode == 1)
        {
            foreach (ChangeScriptStatus Scrs in CurrectScripts)
            {
                foreach (MonoBehaviour Scr in Scrs.ScriptList)
                {
                    Scr.enabled = Scrs.ScriptState;
                }
            }
            CurrectOut.ButtonType = 4;
        }
    }
}


/// <summary>
/// Inspector entry that pairs a list of scripts with the one enabled state that Awake assigns to
/// every script in it.
/// </summary>
[System.Serializable]public class ChangeScriptStatus
{
    [Tooltip("对哪些脚本进行影响")]
    public List<MonoBehaviour> ScriptList;
    [Tooltip("把脚本的启用/关闭状态调整为怎样")]
    public bool ScriptState;
}
