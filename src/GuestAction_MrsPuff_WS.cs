/*
 * Carries out a guest's clear-out effect while its GuestAction has CleanOtherGuest set. DelayTime
 * counts down first. On the frame it reaches zero, the guest's line is looked up in
 * PlayerDataManager. Every other guest at phase 1 or above is then switched to phase 2, whether it
 * stands on that line or on the lines numbered one above or one below it. After that, AfterTime
 * counts down and clears the flag, which ends the effect.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using UnityEngine.EventSystems;

/// <summary>
/// 泡芙夫人行为逻辑
/// </summary>
public class GuestAction_MrsPuff_WS : MonoBehaviour
{
    public GuestAction CurrectAction;
    [Tooltip("赶人的延迟时间")]
    public float DelayTime;
    public float AfterTime;


    void Start()
    {
    }

    void Update()
    {
        if (CurrectAction.CleanOtherGuest)
        {
            // If DelayTime starts at zero or below, the clear-out is skipped and only the
            // AfterTime countdown runs.
            if (DelayTime > 0)
            {
                DelayTime -= Time.deltaTime;
                if (DelayTime <= 0)
                {
                    //寻找在哪条线
                    int currentLine = -1;
                    // When the guest is in no line, currentLine stays -1 and the range test below
                    // matches lines numbered -2 to 0.
                    foreach (var i in PlayerDataManager.Instance.GuestLineList)
                    {
                        if (i.GuestList.Contains(CurrectAction))
                        {
                            currentLine = i.LineCount;
                            break;
                        }
                    }

                    //让在相邻线上的所有顾客全部离开
                    foreach (var i in PlayerDataManager.Instance.GuestLineList)
                    {
                        if (i.LineCount == currentLine || i.LineCount == currentLine + 1 || i.LineCount == currentLine - 1)
                        {
                            //正在点单或者等待中            
                            foreach (var tt in i.GuestList)
                            {
                                if (tt != CurrectAction && tt.GuestPhase >= 1)
                                {
                                    tt.GetComponent<GuestAction>().GuestPhase = 2;
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                AfterTime -= Time.deltaTime;
                if (AfterTime <= 0)
                {
                    CurrectAction.CleanOtherGuest = false;
                }
            }
        }
    }
}
