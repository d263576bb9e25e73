using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Alternates between a run phase, while the auto-pickup event is active, and a cooldown phase,
/// with a bar showing the time left in each.
/// </summary>
public class LvUp_VacuumCleaner : MonoBehaviour
{


    #region 升级项关联




    /// <summary>
    /// 对应的升级项名称
    /// </summary>
    [Header("升级项关联部分————————————————")]
    [Tooltip("对应的升级项的ID")]
    public string CurrectLvUpInfoID;



    /// <summary>
    /// 对应的升级项
    /// </summary>
    [Tooltip("对应的升级项")]
    [HideInInspector]
    public LvUpInfo CurrectLvUpInfo;


    /// <summary>
    /// 升级延迟
    /// </summary>
    [Tooltip("升级延迟，等级结算时减去这个值")]
    public int LvUpDelay;

    #endregion

    #region 吸尘器功能关联

    [Header("吸尘器功能—————————————————")]

    /// <summary>
    /// 运行时间
    /// </summary>
    [Tooltip("每一级能运行的时间")]
    public float ActionKeepTime_PerLv;

    /// <summary>
    /// 运行时间
    /// </summary>
    [Tooltip("运行时间")]
    [HideInInspector]
    public float ActionKeepTime;



    /// <summary>
    /// 运行时间计时器
    /// </summary>
    [Tooltip("运行时间-计时器")]
    [HideInInspector]
    public float ActionKeepTimer;

    /// <summary>
    /// 冷却时间
    /// </summary>
    [Tooltip("冷却时间")]
    public float CD_Time;

    /// <summary>
    /// 冷却时间计时器
    /// </summary>
    [Tooltip("冷却时间-计时器")]
    [HideInInspector]
    public float CD_Timer;



    /// <summary>
    /// 能否启动
    /// </summary>
    [Tooltip("能否启动")]
    [HideInInspector]
    public bool Able;


    /// <summary>
    /// 是否启动
    /// </summary>
    [Tooltip("是否处于启动状态")]
    [HideInInspector]
    public bool Active;


    /// <summary>
    /// 对应事件
    /// </summary>
    [Tooltip("对应的自动捡钱事件")]
    public PremiseEventInfo EventInfo;


    #endregion


    #region 造型显示功能

    [Header("造型显示功能—————————————————")]

    /// <summary>
    /// 吸尘器美术
    /// </summary>
    [Tooltip("美术元件")]
    public GameObject ArtUnit;



    #endregion

    #region 吸尘器CD显示功能

    [Header("CD显示功能—————————————————")]
    /// <summary>
    /// 吸尘器美术单位
    /// </summary>
    [Tooltip("CD显示元件")]
    public GameObject CDBar_Unit;

    /// <summary>
    /// 吸尘器CD显示
    /// </summary>
    [Tooltip("CD显示UI图片")]
    public Image CDBar;

    /// <summary>
    /// 吸尘器CD颜色
    /// </summary>
    [Tooltip("CD颜色")]
    public List<Color> CD_Colors;

    #endregion

    /// <summary>
    /// 动画
    /// </summary>
    [Tooltip("吸钱器动画")]
    public Animator AnimatorUnit;





    // Start is called before the first frame update
    void Start()
    {
        // This lookup runs before the level check, so the event gets switched off even when the
        // upgrade is not found.
        EventInfo.PremiseEvent = EventCenter.Instance.Cmd_ReturnCurrectEvent(EventInfo.PremiseEventID);

        //最开始先把吸尘器造型藏起来
        ArtUnit.SetActive(false);


        if (QuestData_Calculator.Instance != null)
        {
            CurrectLvUpInfo = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo(CurrectLvUpInfoID);
            if (CurrectLvUpInfo == null)
            {
                Debug.LogWarning("未找到升级项" + CurrectLvUpInfoID);
                return;
            }

            int NowLv = CurrectLvUpInfo.NowLv - LvUpDelay;
            if(NowLv < 0)
            {
                NowLv = 0;
            }

            // The delayed level is checked here, so the art and the cycle stay off until the
            // stored level exceeds the delay.
            if(NowLv>0)
            {
                ArtUnit.SetActive(true);
                Able = true;

                ActionKeepTime = ActionKeepTime_PerLv * NowLv;
                
            }

        }


        EventInfo.PremiseEvent.Active = false;
        // It starts in cooldown, so the first run only begins after a full CD_Time.
        CD_Timer = CD_Time;
    }

    // Update is called once per frame
    void Update()
    {
        //首先判断能不能动
        //计算时间倒计时
        if (Able)
        {
            // Run phase. The bar drains from 1 towards 0 and uses the first colour.
            if(ActionKeepTimer > 0)
            {
                ActionKeepTimer -= Time.deltaTime;
                if(ActionKeepTimer <= 0)
                {
                    EventInfo.PremiseEvent.Active = false;

                    AnimatorUnit.Play("默认动画");
                }

                //吸尘器CD显示
                CDBar.fillAmount = ActionKeepTimer / ActionKeepTime;
                CDBar.color = CD_Colors[0];
            }
            else
            {
                // Cooldown phase, using the second colour; when it reaches zero both timers are
                // reloaded and the event turns on.
                if(CD_Timer > 0)
                {
                    CD_Timer -= Time.deltaTime;

                    //吸尘器CD显示
                    CDBar.fillAmount = CD_Timer / CD_Time;
                    CDBar.color = CD_Colors[1];
                }
                else
                {
                    ActionKeepTimer = ActionKeepTime;
                    CD_Timer = CD_Time;

                    EventInfo.PremiseEvent.Active = true;

                    AnimatorUnit.Play("呼吸动画");
                }
            }    
        }
       
    }
}
