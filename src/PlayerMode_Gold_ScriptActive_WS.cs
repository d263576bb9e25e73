/*
 * Workshop-only variant: when WorkShop_Manager's NowSelectCookerType is 1, it applies each
 * ChangeScriptStatus state to its scripts and sets the out button's ButtonType to 4, without
 * checking the scene name.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using UnityEngine.SceneManagement;

public class PlayerMode_Gold_ScriptActive_WS : MonoBehaviour
{
    [Header("升级项关联部分————————————————")]
    [Tooltip("对应的脚本")]
    public List<ChangeScriptStatus> CurrectScripts;
    [Tooltip("对应的按钮脚本")]
    public EventUnit_Transport_Out CurrectOut;
    

    void Awake()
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
}
