/*
 * Keeps a set of output buttons re-arming themselves once an upgrade level is reached. Start turns
 * it on when the upgrade's level minus LvUpDelay is positive, or when GoldMode_AutoActive is set
 * and PlayerMode is 1. While it is on, Update waits until every button of every prerequisite
 * action has run out. It then reloads each usable, empty button of its own with ActiveCount and
 * plays that button's sound.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using Spine;
using UnityEngine.UIElements;
using EventType = EventCenter.EventType;
using UnityEngine.UI;
using System.Runtime.CompilerServices;

/// <summary>
/// 升级项关联脚本——点按钮触发
/// </summary>
public class LvUp_AutoAction : MonoBehaviour
{
    [Header("升级项关联部分————————————————")]
    [Tooltip("对应的升级项的ID")]
    public string CurrectLvUpInfoID;

    [Tooltip("对应的升级项")]
    [HideInInspector]
    public LvUpInfo CurrectLvUpInfo;

    [Tooltip("升级延迟，等级结算时减去这个值")]
    public int LvUpDelay;

    [Header("自动触发部分————————————————")]
    [Tooltip("对应的按钮列表")]
    public List<EventUnit_Transport_Out> CurrectButtonList;

    public bool Active;

    public Vector2 IntervalTimeRange;
    public float IntervalTime;
    public float Timer;

    [Tooltip("金哥模式下，会自动启用。")]
    public bool GoldMode_AutoActive;

    public List<LvUp_AutoAction> PremiseAction;

    // Start is called before the first frame update
    void Start()
    {
        IntervalTime = Random.Range(IntervalTimeRange.x, IntervalTimeRange.y);

        if (QuestData_Calculator.Instance != null)
        {
            CurrectLvUpInfo = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo(CurrectLvUpInfoID);
            if (CurrectLvUpInfo == null)
            {
                // Returning here also skips the PlayerMode check below, so a missing upgrade entry
                // leaves the action off.
                return;
            }
            int Lv = CurrectLvUpInfo.NowLv - LvUpDelay;
            if (Lv < 0)
            {
                Lv = 0;
            }
            // Turning on needs NowLv above LvUpDelay: NowLv 3 with a delay of 2 gives 1 and
            // activates, while NowLv 2 gives 0 and does not.
            if (Lv > 0)
            {
                Active = true;
            }
        }
        if (GoldMode_AutoActive == true && QuestData_Calculator.Instance != null && QuestData_Calculator.Instance.PlayerMode == 1)
        {
            Active = true;
        }

    }

    // Update is called once per frame
    void Update()
    {
        if (Active == true )
        {
            bool CurrectReady = true;
            // Any prerequisite button with LeftCount above zero holds this action back; an empty
            // PremiseAction list is always ready.
            foreach (LvUp_AutoAction Items in PremiseAction)
            {
                foreach (EventUnit_Transport_Out Items1 in Items.CurrectButtonList)
                {
                    if (Items1.LeftCount > 0)
                    {
                        CurrectReady = false;
                        break;
                    }
                }
            }
            if (CurrectReady == true)
            {
                foreach (EventUnit_Transport_Out Items in CurrectButtonList)
                {
                    if (Items.AbleUse == true)
                    {
                        // Only buttons that have used up their count are reloaded, so a running
                        // batch is never cut short or topped up.
                        if (Items.LeftCount <= 0)
                        {
                            if (Items.CurrectSoundEffect != null)
                            {
                                GlobalInventory.Instance.SoundEffectPlayer.PlayOneShot(Items.CurrectSoundEffect);

                            }
                            Items.LeftCount = Items.ActiveCount;
                            
                        }
                    }
                }
            }
        }
        
    }
}
