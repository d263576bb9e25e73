/*
 * Clicks a serialized action on a fixed period once an upgrade level, less a delay, is above zero.
 * Start and Cmd_RefreshLvUpInfo both look up the upgrade by ID, and either can only switch Actice
 * on. Update then counts ClickDelayTimer up each frame. Whenever the timer reaches ClickDelay, it
 * fires ClickEvent, but only if CurrectUnit exists and is active.
 */
using UnityEngine;

/// <summary>
/// 自动激活补货事件
/// </summary>
public class LvUp_AutoActive_WS : LvUpUnit
{
    [Header("升级项关联部分————————————————")]
    [Tooltip("对应的升级项的ID")]
    public string CurrectLvUpInfoID;
    [Tooltip("对应的升级项")]
    [HideInInspector]
    public LvUpInfo CurrectLvUpInfo;
    [Tooltip("升级延迟，等级结算时减去这个值")]
    public int LvUpDelay;

    [Header("章鱼哥自动补货关联部分————————————————")]
    [Tooltip("要自动点击的序列化脚本")]
    public EventUnit_SerializationAction ClickEvent;
    public GameObject CurrectUnit;
    [Tooltip("是否激活")]
    public bool Actice;
    [Tooltip("点击周期")]
    public float ClickDelay;
    [Tooltip("点击周期计时器")]
    public float ClickDelayTimer;

    void Start()
    {
        if (WorkShop_Manager.Instance != null)
        {
            CurrectLvUpInfo = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo(CurrectLvUpInfoID);
            if (CurrectLvUpInfo == null)
            {
                return;
            }
            int Data = (CurrectLvUpInfo.NowLv - LvUpDelay);
            if (Data < 0) { Data = 0; }
            if (Data > 0)
            {
                Actice = true;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (Actice)
        {
            ClickDelayTimer += Time.deltaTime;
            if(ClickDelayTimer >= ClickDelay)
            {
                // The timer resets to zero instead of subtracting ClickDelay, so leftover frame
                // time is dropped. With ClickDelay 2 at 60 fps, clicks land roughly every 2.0 to
                // 2.02 seconds. The reset happens even when no click follows.
                ClickDelayTimer = 0;
                // activeSelf reads only this object's own flag. A unit hidden by an inactive
                // parent still gets clicked.
                if(CurrectUnit != null && CurrectUnit.activeSelf)
                {
                    ClickEvent.Cmd_ButtonDown_Active();
                }
            }
        }
    }

    public override void Cmd_RefreshLvUpInfo()
    {
        if (WorkShop_Manager.Instance != null)
        {
            CurrectLvUpInfo = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo(CurrectLvUpInfoID);
            if (CurrectLvUpInfo == null)
            {
                return;
            }
            int Data = (CurrectLvUpInfo.NowLv - LvUpDelay);
            if (Data < 0) { Data = 0; }
            if (Data > 0)
            {
                Actice = true;
            }
        }
    }
}
