/*
 * While music is playing and the upgrade is owned, periodically fills one random unfilled order
 * entry for each waiting guest. Start sets Active from the upgrade level. Update does the timed
 * work and needs Animation_SquidwardTentacles.Instance to exist.
 */
using System.Collections.Generic;
using UnityEngine;

public class LvUp_NiceMusic : MonoBehaviour
{
    [Header("升级项关联部分————————————————")]
    [Tooltip("对应的升级项的ID")]
    public string CurrectLvUpInfoID;

    [Tooltip("对应的升级项")]
    [HideInInspector]
    public LvUpInfo CurrectLvUpInfo;

    [Tooltip("升级延迟，等级结算时减去这个值")]
    public int LvUpDelay;

    [Header("输出按钮关联部分—————————————————")]
    [Tooltip("是否激活")]
    public bool Active;

    public float ActiveTime;

    float Timer;

    void Start()
    {
        // Active starts false, so a missing calculator or upgrade entry leaves the effect off.
        Active = false;

        if (QuestData_Calculator.Instance != null)
        {
            CurrectLvUpInfo = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo(CurrectLvUpInfoID);

            if (CurrectLvUpInfo == null)
            {
                Debug.LogError("未找到升级项" + CurrectLvUpInfoID);
                return;
            }
            else
            {
                int ActiveLv = CurrectLvUpInfo.NowLv - LvUpDelay;

                if (ActiveLv < 0)
                {
                    ActiveLv = 0;
                }

                if (ActiveLv > 0)
                {
                    Active = true;
                }
            }
        }
    }

    void Update()
    {
        if(Animation_SquidwardTentacles.Instance == null)
        {
            return;
        }

        if (Active && Animation_SquidwardTentacles.Instance.StartPlayMusic)
        {
            Timer += Time.deltaTime;

            // Fires after strictly more than ActiveTime seconds, then restarts from 0, so leftover
            // frame time is dropped.
            if(Timer > ActiveTime)
            {
                Timer = 0;

                foreach (GameObject X in PlayerDataManager.Instance.GuestList)
                {
                    GuestAction GuestA = X.GetComponent<GuestAction>();

                    // Only guests in GuestPhase 1 with more than one order entry are served, so a
                    // last remaining entry is never removed this way.
                    if (GuestA.GuestPhase == 1 && GuestA.GuestOrder.Info.Count > 1)
                    {
                        List<OrderInfo> info = new List<OrderInfo>();
                        foreach(OrderInfo info2 in GuestA.GuestOrder.Info)
                        {
                            if (!info2.Get)
                            {
                                info.Add(info2);
                            }
                        }
                        if(info.Count > 0)
                        {
                            // The chosen entry is marked Get and removed from the order before the
                            // guest's order UI is redrawn.
                            OrderInfo info3 = info[Random.Range(0, info.Count)];
                            info3.Get = true;
                            GuestA.GuestOrder.Info.Remove(info3);
                            GuestA.GetComponentInChildren<GuestAction_UI_Order>().Cmd_ShowOrderInfo();
                        }
                    }
                }
            }
        }
        else
        {
            // Stopping the music or losing Active clears the timer, so each play session counts
            // from zero.
            if(Timer>0)
            {
                Timer = 0;
            }
        }
    }
}
