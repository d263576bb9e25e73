/*
 * Runs a timed helper that switches an auto-collect PremiseEvent on and off in a repeating cycle,
 * with the run time scaled by an upgrade level. Start and Cmd_RefreshLvUpInfo read the level only
 * when a WorkShop_Manager exists. The level is NowLv minus LvUpDelay, floored at zero, and a
 * positive level shows ArtUnit, sets Able, and sets the run time to the per-level time times the
 * level. Update then alternates a run phase (event active, first color) and a cooldown phase
 * (second color), drawing the remaining fraction on CDBar.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class LvUp_VacuumCleaner_WS : LvUpUnit
{
    [Header("升级项关联部分————————————————")]
    [Tooltip("对应的升级项的ID")]
    public string CurrectLvUpInfoID;
    [Tooltip("对应的升级项")]
    [HideInInspector]
    public LvUpInfo CurrectLvUpInfo;

    /// <summary>
    /// With NowLv 3 and LvUpDelay 1, the effective level is 2; a negative result is clamped to 0.
    /// </summary>
    [Tooltip("升级延迟，等级结算时减去这个值")]
    public int LvUpDelay;

    [Header("吸尘器功能—————————————————")]
    [Tooltip("每一级能运行的时间")]
    public float ActionKeepTime_PerLv;
    [Tooltip("运行时间")]
    [HideInInspector]
    public float ActionKeepTime;
    [Tooltip("运行时间-计时器")]
    [HideInInspector]
    public float ActionKeepTimer;
    [Tooltip("冷却时间")]
    public float CD_Time;
    [Tooltip("冷却时间-计时器")]
    [HideInInspector]
    public float CD_Timer;
    [Tooltip("能否启动")]
    [HideInInspector]
    public bool Able;
    [Tooltip("是否处于启动状态")]
    [HideInInspector]
    public bool Active;
    [Tooltip("对应的自动捡钱事件")]
    public PremiseEventInfo EventInfo;

    [Header("造型显示功能—————————————————")]
    [Tooltip("美术元件")]
    public GameObject ArtUnit;

    [Header("CD显示功能—————————————————")]
    [Tooltip("CD显示元件")]
    public GameObject CDBar_Unit;
    [Tooltip("CD显示UI图片")]
    public Image CDBar;
    [Tooltip("CD颜色")]
    public List<Color> CD_Colors;

    [Tooltip("吸钱器动画")]
    public Animator AnimatorUnit;

    private void Start()
    {
        // Resolves the event by ID, which must happen before Active is set at the end of Start.
        EventInfo.PremiseEvent = EventCenter.Instance.Cmd_ReturnCurrectEvent(EventInfo.PremiseEventID);

        ArtUnit.SetActive(false);
        if(WorkShop_Manager.Instance != null)
        {
            CurrectLvUpInfo = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo(CurrectLvUpInfoID);

            
            if(CurrectLvUpInfo == null)
            {
                Debug.LogWarning("未找到升级项" + CurrectLvUpInfoID);
                return;
            }
            int CurrectLv = CurrectLvUpInfo.NowLv - LvUpDelay;
            if(CurrectLv < 0)
            {
                CurrectLv = 0;
            }
            // Visibility is gated on the delayed level. With NowLv 1 and LvUpDelay 1 the helper
            // stays hidden and is not Able, since its run time would be 0.
            if (CurrectLv > 0)
            {
                ArtUnit.SetActive(true);
                Able = true;
                ActionKeepTime = ActionKeepTime_PerLv * CurrectLv;
            }
                
        }

        EventInfo.PremiseEvent.Active = false;
        // Starting with a full cooldown means the first run begins only after CD_Time seconds.
        CD_Timer = CD_Time;
    }

    private void Update()
    {        
        if (Able)
        {
            // Run time is checked first, then cooldown; when both reach zero, the next run starts.
            if (ActionKeepTimer > 0)
            {
                ActionKeepTimer -= Time.deltaTime;
                if (ActionKeepTimer <= 0)
                {
                    EventInfo.PremiseEvent.Active = false;
                    AnimatorUnit.Play("默认动画");
                }
                CDBar.fillAmount = ActionKeepTimer / ActionKeepTime;
                CDBar.color = CD_Colors[0];

            }
            else if (CD_Timer > 0)
            {
                CD_Timer -= Time.deltaTime;
                CDBar.fillAmount = CD_Timer / CD_Time;
                CDBar.color = CD_Colors[1];
            }
            else
            {
                // Resets both timers at once, so the cooldown counts only after the run ends.
                ActionKeepTimer = ActionKeepTime;
                CD_Timer = CD_Time;
                EventInfo.PremiseEvent.Active = true;
                AnimatorUnit.Play("呼吸动画");
            }
        }




    }

    /// <summary>
    /// Repeats the level calculation from Start for use after an upgrade changes. It does not look
    /// up the event again, and it restarts the cycle with a full cooldown.
    /// </summary>
    public override void Cmd_RefreshLvUpInfo()
    {
        ArtUnit.SetActive(false);
        if (WorkShop_Manager.Instance != null)
        {
            CurrectLvUpInfo = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo(CurrectLvUpInfoID);


            if (CurrectLvUpInfo == null)
            {
                Debug.LogWarning("未找到升级项" + CurrectLvUpInfoID);
                return;
            }
            int CurrectLv = CurrectLvUpInfo.NowLv - LvUpDelay;
            if (CurrectLv < 0)
            {
                CurrectLv = 0;
            }
            if (CurrectLv > 0)
            {
                ArtUnit.SetActive(true);
                Able = true;
                ActionKeepTime = ActionKeepTime_PerLv * CurrectLv;
            }

        }

        EventInfo.PremiseEvent.Active = false;
        CD_Timer = CD_Time;
    }
}
