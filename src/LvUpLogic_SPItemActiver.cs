/*
 * Once activated, this counts hit events from the event manager's CreatEvent. Each time
 * EffectCount of them build up during GameState 2, it picks a random event ID from AbleItemList
 * and arms every matching entry in EventManager.ActiveInfo, with that entry's count zeroed.
 * Raising the frequency record's level lowers the required count. Leaving state 2 deactivates the
 * skill and clears the progress.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LvUpLogic_SPItemActiver : LvUpLogic
{
    [Tooltip("频率升级项ID")]
    public int LvUpID_Effect;
    [Tooltip("频率升级项")]
    public Mole_LvUpInfo LvUpInfo_Effect;


    [Tooltip("是否启动")]
    public bool Active;
    public int NowCount;
    public List<int> AbleItemList;
    public int EffectCount_Base;
    public int EffectCount;

    public WhackMole_Manager Manager;
    public WhackMole_EventManager EventManager;

    public float UpTime;

    // Start is called before the first frame update
    void Start()
    {
        LvUpInfo = WhackMole_LvUpManager.Instance.Cmd_GetCurrectInfo(LvUpID);

        LvUpInfo_Effect = WhackMole_LvUpManager.Instance.Cmd_GetCurrectInfo(LvUpID_Effect);


        EventManager.CreatEvent.AddListener(Cmd_HitEventConfirm);
    }


    public override void Cmd_LvUpInfoConfirm()
    {
        ActiveCount = BaseActiveCount;
        NowCount = 0;
        // Each level removes one required hit, with a floor of 1. Base 5 at level 6 gives -1,
        // which is clamped to 1, so every counted hit triggers.
        EffectCount = EffectCount_Base - LvUpInfo_Effect.NowLv;
        if(EffectCount < 1)
        {
            EffectCount = 1;
        }
    }

    public override void Cmd_LvUpInfoActive()
    {
        if (ActiveCount > 0&& !Active)
        {
            Active = true;
            ActiveCount--;
        }
    }


    void Cmd_HitEventConfirm(int HitType)
    {
        if (!Active)
        {
            return;
        }

        // Only types 0 and 14 add progress; any other value is ignored.
        switch (HitType)
        {
            case 0:
                NowCount++;
                break;
            case 14:
                NowCount++;
                break;

            default:
                break;
        }
    }


    // Update is called once per frame
    void Update()
    {

        if (Manager.GameState != 2)
        {
            Active = false;
            NowCount = 0;
            return;
        }

        // Subtracting instead of zeroing keeps surplus hits. Only one trigger can happen per
        // frame, so 7 hits with EffectCount 3 fire on two frames and leave 1.
        if(Active&&NowCount >= EffectCount)
        {
            NowCount -= EffectCount;
            int Result = AbleItemList[UnityEngine.Random.Range(0, AbleItemList.Count)];

            foreach (WhackMole_EventManager.WhackMoleEveniInfo item in EventManager.ActiveInfo)
            {
                if(item.EventID == Result)
                {
                    item.EventCount = 0 ;
                    item.Active = true;
                }
            }

        }

    }
}
