/*
 * Spawns scripted guests when tutorial events fire. Start resolves each entry's premise event from
 * EventCenter, and Update hands the entry's GuestInfo to PlayerDataManager once that event reaches
 * its required state.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.UI;
using System;

//触发事件生成顾客并插入序列
public class Teach_GuestCreator : MonoBehaviour
{
    public List<CreatGuestInfo> CreatGuestInfoList;

    void Start()
    {
        foreach (var x in CreatGuestInfoList)
        {
            x.CurrectEvent.PremiseEvent = EventCenter.Instance.Cmd_ReturnCurrectEvent(x.CurrectEvent.PremiseEventID);
        }
    }


    void Update()
    {
        foreach (var x in CreatGuestInfoList)
        {
            // BeenActived makes each entry spawn only once, and the break limits spawning to one
            // guest per frame even if several entries become ready together.
            if (!x.BeenActived)
            {
                if (x.CurrectEvent.PremiseEvent.Active == x.CurrectEvent.PremiseEventStatus)
                {
                    x.BeenActived = true;
                    PlayerDataManager.Instance.Cmd_CreatCurrecrtGuest(x.CurrectGuestInfo, true);
                    break;
                }
            }
        }  
    }
}
/// <summary>
/// Pairs a trigger event with the guest to create; BeenActived is kept only in memory.
/// </summary>
[Serializable]
public class CreatGuestInfo
{
    //触发事件
    public PremiseEventInfo CurrectEvent;
    //生成的顾客信息
    public GuestInfo CurrectGuestInfo;
    //已经执行过了
    public bool BeenActived;
}
