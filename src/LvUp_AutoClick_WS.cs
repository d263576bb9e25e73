/*
 * Presses ClickEvent on a period that shortens as the upgrade level rises, but only when at least
 * one listed premise event is in its required state. Start and Cmd_RefreshLvUpInfo derive the
 * effective level, set Actice and map that level to ClickDelay. Update finds the animation and
 * leave components by object name, pauses while LeaveAction reports Leaving or AniAction reports
 * FancysonInScene or StartPlayMusic, and at the end of each period asks Cmd_Able before pressing.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class LvUp_AutoClick_WS : LvUpUnit
{
    [Header("升级项关联部分————————————————")]

    [Tooltip("对应的升级项的ID")]
    public string CurrectLvUpInfoID;
    [Tooltip("对应的升级项")][HideInInspector]
    public LvUpInfo CurrectLvUpInfo;
    [Tooltip("升级延迟，等级结算时减去这个值")]
    public int LvUpDelay;


    [Header("章鱼哥自动补货关联部分————————————————")]

    [Tooltip("要自动点击的序列化脚本")]
    public EventUnit_SerializationAction ClickEvent;
    public Animation_SquidwardTentacles AniAction;
    public BeachMode_LeaveSquidwardTentacles LeaveAction;
    
    [Tooltip("是否激活")]
    public bool Actice;
    [Tooltip("点击周期")]
    public float ClickDelay;
    [Tooltip("点击周期计时器")]
    public float ClickDelayTimer;
    [Tooltip("允许添加的事件")]
    public List<PremiseEventInfo> AbleEventList;
    
    void Start()
    {
        // Premise events must be loaded before Cmd_Able reads PremiseEvent, whether or not the
        // level entry is found.
        foreach(PremiseEventInfo _PremiseEventInfo in AbleEventList)
        {
            _PremiseEventInfo.Cmd_LoadEvent();
        }
        // Set before the lookup, so the 10-second period stands when there is no manager or no
        // level entry.
        ClickDelay = 10f;
        if(WorkShop_Manager.Instance != null)
        {
            CurrectLvUpInfo = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo(CurrectLvUpInfoID);
            if(CurrectLvUpInfo == null)
            {
                return;
            }
            int NowLv = CurrectLvUpInfo.NowLv - LvUpDelay;
            if(NowLv < 0){
                NowLv = 0;
            }

            if(NowLv > 0)
            {
                Actice = true;
            }

            // Maps the effective level to seconds between presses. Levels 0 and 1 take the default
            // of 10, levels 2 to 8 give 9 down to 3, and anything above 8 is set to 2 below. For
            // example, level 5 gives 6 seconds.
            switch (NowLv)
            {
                default:
                    ClickDelay = 10f;
                    break;
                
                case 2:
                    ClickDelay = 9f;
                    break;

                case 3:
                    ClickDelay = 8f;
                    break;
                
                case 4:
                    ClickDelay = 7f;
                    break;

                case 5:
                    ClickDelay = 6f;
                    break;

                case 6:
                    ClickDelay = 5f;
                    break;
                
                case 7:
                    ClickDelay = 4f;
                    break;

                case 8:
                    ClickDelay = 3f;
                    break;
            }
            //超出8级则强制修改为最快速度
            if(NowLv > 8)
            {
                ClickDelay = 2f;
            }
        }
    }

    
    void Update()
    {
        //初始化章鱼哥
        if(AniAction == null && GameObject.Find("章鱼哥Spine动画") != null)
        {
            GameObject Squidward = GameObject.Find("章鱼哥Spine动画");
            AniAction = Squidward.GetComponent<Animation_SquidwardTentacles>();
            if(Squidward.GetComponent<BeachMode_LeaveSquidwardTentacles>() != null){
                LeaveAction = Squidward.GetComponent<BeachMode_LeaveSquidwardTentacles>();
            }
        }
        //如果按章鱼哥离开了，则不进行下述的进度计时器等（节约了性能开支）
        if(LeaveAction != null && LeaveAction.Leaving == true)
        {
            return;
        }
        //如果章鱼哥正在放音乐和播放范特西动画，则不进行进度计时
        if(AniAction != null )
        {
            if(AniAction.FancysonInScene == true ||AniAction.StartPlayMusic == true)
            {
                return;
            }
        }
        


        if(Actice)
        {
            ClickDelayTimer += Time.deltaTime;
            // The timer resets whether or not Cmd_Able passes, so a blocked press waits a full
            // ClickDelay before it is tried again.
            if(ClickDelayTimer >= ClickDelay)
            {
                ClickDelayTimer = 0;
                if(Cmd_Able())
                {
                    ClickEvent.Cmd_ButtonDown_Active();
                }
            }
        }
    }
    
    /// <summary>
    /// Returns true at the first event whose Active flag equals its PremiseEventStatus. An empty
    /// list returns false.
    /// </summary>
    public bool Cmd_Able()
    {
        bool Able = false;
		foreach(PremiseEventInfo _PremiseEventInfo in AbleEventList)
		{
			if(_PremiseEventInfo.PremiseEvent.Active == _PremiseEventInfo.PremiseEventStatus)
			{
                Able = true;
                break;
			}
		}
        return Able;
	}

    
	/// <summary>
	/// Starts from 10 so that a missing entry leaves the default period. Actice may be set here but
	/// is never cleared.
	/// </summary>
	public override void Cmd_RefreshLvUpInfo()
    {
        ClickDelay = 10f;
        if(WorkShop_Manager.Instance != null)
        {
            CurrectLvUpInfo = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo(CurrectLvUpInfoID);
            if(CurrectLvUpInfo == null)
            {
                return;
            }
            int NowLv = CurrectLvUpInfo.NowLv - LvUpDelay;
            if(NowLv < 0){
                NowLv = 0;
            }

            if(NowLv > 0)
            {
                Actice = true;
            }

            switch (NowLv)
            {
                default:
                    ClickDelay = 10f;
                    break;
                
                case 2:
                    ClickDelay = 9f;
                    break;

                case 3:
                    ClickDelay = 8f;
                    break;
                
                case 4:
                    ClickDelay = 7f;
                    break;

                case 5:
                    ClickDelay = 6f;
                    break;

                case 6:
                    ClickDelay = 5f;
                    break;
                
                case 7:
                    ClickDelay = 4f;
                    break;

                case 8:
                    ClickDelay = 3f;
                    break;
            }
            //超出8级则强制修改为最快速度
            if(NowLv > 8)
            {
                ClickDelay = 2f;
            }
        }
    }
}
