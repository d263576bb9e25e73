/*
 * Using the item finds every guest of type 7 whose phase is 1 or lower, doubles its move speed
 * rate and moves it to phase 2. The use succeeds if at least one guest matched.
 */
using UnityEngine;
using UnityEngine.UI;

public class SandyItem_MermaidMan : SandyItem
{
    public override bool Cmd_ItemUsing()
    {
        if (NowUsing)
        {
            return false;
        }

        bool SucceedActive = false;
        
        foreach(GameObject ggo in PlayerDataManager.Instance.GuestList)
        {
            GuestAction gg = ggo.GetComponent<GuestAction>();
            if (gg != null && gg.CurrectGuestInfo.GuestType == 7 && gg.GuestPhase <= 1)
            {
                // Phase 2 is above the match limit of 1, so a later use skips this guest while its
                // phase stays there.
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
        // NowUsing is cleared on the next frame, so it only blocks a second use within the same
        // frame.
        if (NowUsing)
        {
            NowUsing = false;
        }
    }
}
