/*
 * Using the timer switches its premise event on for KeepTime seconds, and a second use is refused
 * while it runs. Update counts the time and switches the event off again.
 */
using UnityEngine;
using UnityEngine.UI;

public class SandyItem_Timer : SandyItem
{
    public PremiseEventInfo TimerEvent;

    public override bool Cmd_ItemUsing()
    {
        if (NowUsing)
        {
            return false;
        }
        NowUsing = true;
        TimerEvent.PremiseEvent.Active = true;
        return true;
    }

    // Start is called before the first frame update
    void Start()
    {
        TimerEvent.Cmd_LoadEvent();
    }

    // Update is called once per frame
    void Update()
    {
        if (NowUsing)
        {
            KeepTimer += Time.deltaTime;
            if (KeepTimer >= KeepTime)
            {
                // The timer is reset here so the next use counts from zero.
                KeepTimer = 0;
                NowUsing = false;
                
                TimerEvent.PremiseEvent.Active = false;
            }
        }
    }
}
