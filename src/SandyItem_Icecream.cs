/*
 * Using the item picks the front-line, phase 1 guest with the most undelivered order entries,
 * leaving out two guest types, and writes a fixed phase value onto it. The first teaching event is
 * loaded in Start, but this method never sets its flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class SandyItem_Icecream : SandyItem
{
    [Header("冰淇淋教学模块————————————————————")]
    [Tooltip("教学事件01")]
    public PremiseEventInfo TeachEvent01;
    
    public override bool Cmd_ItemUsing()
    {
        bool SucceedAction = false;
        // Starting at zero means a guest only qualifies with at least one undelivered entry.
        // Counts 0, 3, 3 pick the second guest, and all zeros leave no target, so the use fails.
        int MinCount = 0;
        GuestAction CurrectGuest = null;
        foreach (GameObject ggo in PlayerDataManager.Instance.GuestList)
        {
            if (ggo.GetComponent<GuestAction>() != null)
            {
                GuestAction g = ggo.GetComponent<GuestAction>();
                // Guest types 27 and 28 are never targeted.
                if (g.CurrectGuestInfo.GuestType != 27
                    && g.CurrectGuestInfo.GuestType != 28 && g.TopLineActive && g.GuestPhase == 1)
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
            // The item's whole effect on the chosen guest is this phase value.
            CurrectGuest.GuestPhase = -3010;
            SucceedAction = true;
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
