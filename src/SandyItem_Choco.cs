/*
 * Using the item finds the front-line guest in phase 1 whose order has the most undelivered
 * entries and gives that guest chocolate. On success it also sets the first teaching event's
 * premise flag to the status stored on the event info. That teaching event is loaded once in
 * Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class SandyItem_Choco : SandyItem
{
    [Header("巧克力教学模块————————————————————")]
    [Tooltip("教学事件01")]
    public PremiseEventInfo TeachEvent01;

    public override bool Cmd_ItemUsing()
    {
        bool SucceedAction = false;
        // Starting far below zero lets a guest whose entries are all delivered still be picked.
        // The strict > keeps the earliest guest on ties, so undelivered counts 0, 2, 2 pick the
        // second guest.
        int MinCount = -900;
        GuestAction CurrectGuest = null;
        foreach (GameObject ggo in PlayerDataManager.Instance.GuestList)
        {
            if (ggo.GetComponent<GuestAction>() != null)
            {
                GuestAction g = ggo.GetComponent<GuestAction>();
                if (g.TopLineActive && g.GuestPhase == 1)
                {
                    int UnGiveCount = 0;
                    foreach (OrderInfo orderUnit in g.GuestOrder.Info)
                    {
                        if (orderUnit.Get == false)
                        {
                            UnGiveCount += 1;
                        }
                    }
                    if (UnGiveCount > MinCount)
                    {
                        MinCount = UnGiveCount;
                        CurrectGuest = g;
                    }
                }
            }            
        }

        if (CurrectGuest != null)
        {
            CurrectGuest.Cmd_GetChoco();
            SucceedAction = true;
            // The teaching flag is only written when a guest was found.
            TeachEvent01.PremiseEvent.Active = TeachEvent01.PremiseEventStatus;
        }

        return SucceedAction;
    }
    
    // Start is called before the first frame update
    void Start()
    {
        Cmd_TeachEventConfirm();
    }

    // Update is called once per frame
    public void Update()
    {
    }

    public void Cmd_TeachEventConfirm()
    {
        TeachEvent01.Cmd_LoadEvent();
    }
}
