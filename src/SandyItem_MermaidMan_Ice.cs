/*
 * This is the ice-mode version of the type 7 guest item, working on IceGuestAction guests from
 * IcePlayerDataManager. Each matching guest at phase 1 or lower gets double move speed rate and
 * phase 2.
 */
using UnityEngine;
using UnityEngine.UI;

public class SandyItem_MermaidMan_Ice : SandyItem
{
    public override bool Cmd_ItemUsing()
    {
        if (NowUsing)
        {
            return false;
        }

        bool SucceedActive = false;
        
        foreach(GameObject ggo in IcePlayerDataManager.Instance.GuestList)
        {
            IceGuestAction gg = ggo.GetComponent<IceGuestAction>();
            if (gg != null && gg.CurrectGuestInfo.GuestType == 7 && gg.GuestPhase <= 1)
            {
                // A guest moved to phase 2 no longer matches the phase limit on a later use.
                gg.MoveSpeedRate = gg.MoveSpeedRate * 2;
                gg.GuestPhase = 2;
                SucceedActive = true;
            }
        }

        if (SucceedActive)
        {
            NowUsing = true;
            return true;
        }
        else
        {
            return false;
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // The flag lasts one frame and only stops a repeat use within the frame that set it.
        if (NowUsing)
        {
            NowUsing = false;
        }
    }
}
