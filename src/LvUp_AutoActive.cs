/*
 * Presses a serialized button on a fixed period once an upgrade level is reached. Start enables it
 * when the upgrade's NowLv exceeds LvUpDelay. Update then calls ClickEvent's button-down every
 * ClickDelay seconds, but only while CurrectUnit exists and its own active flag is set; activeSelf
 * ignores inactive parents.
 */
using UnityEngine;
using UnityEngine.Events;
using Spine;
using UnityEngine.UIElements;
using EventType = EventCenter.EventType;
using UnityEngine.UI;
using System.Runtime.CompilerServices;

/// <summary>
/// 升级项关联脚本——点函数触发
/// </summary>
public class LvUp_AutoActive : MonoBehaviour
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

    // Start is called before the first frame update
    void Start()
    {
        if (QuestData_Calculator.Instance != null)
        {
            CurrectLvUpInfo = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo(CurrectLvUpInfoID);
            if (CurrectLvUpInfo == null)
            {
                // With no matching upgrade entry, Actice stays false.
                return;
            }
            int Lv = CurrectLvUpInfo.NowLv - LvUpDelay;
            if (Lv < 0)
            {
                Lv = 0;
            }
            if (Lv > 0)
            {
                Actice = true;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        //章鱼哥自动补货
        if (Actice == true)
        {
            ClickDelayTimer += Time.deltaTime;
            if (ClickDelayTimer >= ClickDelay)
            {
                // The timer resets each time the period elapses, even when the click is skipped,
                // and any time past ClickDelay is dropped rather than carried over.
                ClickDelayTimer = 0;
                if (CurrectUnit != null && CurrectUnit.activeSelf == true)
                {
                    ClickEvent.Cmd_ButtonDown_Active();
                }
            }
        }
    }
}
