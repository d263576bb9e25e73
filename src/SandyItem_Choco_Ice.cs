/*
 * This is the ice-mode chocolate item. It scans IcePlayerDataManager's guest list for
 * IceGuestAction guests that are front-line and in phase 1, picks the one with the most
 * undelivered order entries and gives it chocolate. It has no teaching event.
 */
using UnityEngine;
using UnityEngine.UI;

public class SandyItem_Choco_Ice : SandyItem
{
    public override bool Cmd_ItemUsing()
    {
        bool SucceedAction = false;
        // Any eligible guest beats this start value, even one with zero undelivered entries, and
        // ties go to the earlier guest in the list.
        int MinCount = -900;
        IceGuestAction CurrectGuest = null;
        foreach (GameObject ggo in IcePlayerDataManager.Instance.GuestList)
        {
            if (ggo.GetComponent<IceGuestAction>() != null)
            {
                IceGuestAction g = ggo.GetComponent<IceGuestAction>();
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
        }

        // The result is false only when no guest met the front-line, phase 1 condition.
        return SucceedAction;
    }
    
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    public void Update()
    {
    }
}
