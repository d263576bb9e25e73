/*
 * Presses a serialization button on a timer whose period gets shorter as the upgrade level rises.
 * Start loads the allowed events and picks ClickDelay from the level minus LvUpDelay. Update first
 * looks up the animation components by object name. It waits while LeaveAction.Leaving,
 * AniAction.FancysonInScene or AniAction.StartPlayMusic is true. It then fires when the period has
 * passed and any listed event is in its expected state.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LvUp_AutoClick : MonoBehaviour
{
    [Header("升级项关联部分————————————————")]
    [Tooltip("对应的升级项的ID")] public string CurrectLvUpInfoID;
    [Tooltip("对应的升级项")] [HideInInspector] public LvUpInfo CurrectLvUpInfo;
    [Tooltip("升级延迟，等级结算时减去这个值")] public int LvUpDelay;

    [Header("章鱼哥自动补货关联部分————————————————")]
    [Tooltip("要自动点击的序列化脚本")] public EventUnit_SerializationAction ClickEvent;
    public Animation_SquidwardTentacles AniAction;
    public BeachMode_LeaveSquidwardTentacles LeaveAction;
    /// <summary>
    /// Set in Start only when the level after the delay is above zero; otherwise the timer never
    /// runs.
    /// </summary>
    [Tooltip("是否激活")] public bool Actice;
    [Tooltip("点击周期")] public float ClickDelay;
    [Tooltip("点击周期计时器")] public float ClickDelayTimer;

    /// <summary>
    /// Loaded in Start even when the upgrade item is missing; Cmd_Able reads PremiseEvent from each
    /// entry.
    /// </summary>
    [Tooltip("允许添加的事件")] public List<PremiseEventInfo> AbleEventList;
    
    // Start is called before the first frame update
    void Start()
    {
        // Default used when the calculator is absent or the upgrade item is not found.
        ClickDelay = 10;
        if (QuestData_Calculator.Instance != null)
        {
            CurrectLvUpInfo = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo(CurrectLvUpInfoID);
            if (CurrectLvUpInfo == null)
            {
                return;
            }

            //带入延迟
            int value = CurrectLvUpInfo.NowLv - LvUpDelay;
            if (value < 0)
            {
                value = 0;
            }

            if (value > 0)
            {
                Actice = true;
            }

            // Levels 0 and 1 fall to the default of 10 seconds; levels 2 to 8 map to 9 down to 3
            // seconds, one second less per level.
            switch (value)
            {
                default:
                    ClickDelay = 10;
                    break;
                case 2:
                    ClickDelay = 9;
                    break;
                case 3:
                    ClickDelay = 8;
                    break;
                case 4:
                    ClickDelay = 7;
                    break;
                case 5:
                    ClickDelay = 6;
                    break;
                case 6:
                    ClickDelay = 5;
                    break;
                case 7:
                    ClickDelay = 4;
                    break;
                case 8:
                    ClickDelay = 3;
                    break;
            }

            // Every level above 8 uses 2 seconds. Example: level 12 minus a delay of 2 gives 10,
            // which means a 2-second period.
            if (value > 8)
            {
                ClickDelay = 2;
            }
        }

        foreach (var each in AbleEventList)
        {
            each.Cmd_LoadEvent();
        }
    }

    // Update is called once per frame
    void Update()
    {
        if(AniAction == null)
        {
            // Retried every frame until AniAction has been obtained from the named object.
            if (GameObject.Find("章鱼哥Spine动画") != null)
            {
                GameObject SpineAniObj = GameObject.Find("章鱼哥Spine动画");
                AniAction = SpineAniObj.GetComponent<Animation_SquidwardTentacles>();

                if (SpineAniObj.GetComponent<BeachMode_LeaveSquidwardTentacles>() != null)
                {
                    LeaveAction = SpineAniObj.GetComponent<BeachMode_LeaveSquidwardTentacles>();
                }
            }
        }

        if (LeaveAction != null)
        {
            // The early returns come before the timer update, so while any of these flags is set
            // no time builds up toward ClickDelay.
            if (LeaveAction.Leaving)
            {
                return;
            }
        }

        if (AniAction != null)
        {
            if (AniAction.FancysonInScene)
            {
                return;
            }

            if (AniAction.StartPlayMusic)
            {
                return;
            }
        }

        if (Actice)
        {
            ClickDelayTimer = ClickDelayTimer + Time.deltaTime;
            if (ClickDelayTimer >= ClickDelay)
            {
                // Reset whether or not the press is allowed, so a blocked cycle waits a full
                // period again.
                ClickDelayTimer = 0;
                bool AbleResult = Cmd_Able();
                if (AbleResult)
                {
                    ClickEvent.Cmd_ButtonDown_Active();
                }
            }
        }
    }

    /// <summary>
    /// 判断是否允许触发
    /// </summary>
    public bool Cmd_Able()
    {

        // Becomes true as soon as one entry matches; an empty list gives false, so nothing is ever
        // clicked.
        bool Result = false;

        foreach (var each in AbleEventList)
        {
            if (each.PremiseEvent.Active == each.PremiseEventStatus)
            {
                Result = true;
                break;
            }
        }
       
        return Result;
    }
}
