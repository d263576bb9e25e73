/*
 * Workshop variant of the bubble guest: the same Start flow, but click count and drain are chosen
 * by the selected cooker type, and the threshold never scales with quest number. Update and
 * Cmd_ForceLeave repeat the parent's drain and click logic.
 */
using UnityEngine;
using Spine;

public class GuestAction_DirtyBubble_WS : GuestAction_DirtyBubble
{
    void Start()
    {
        if (QuestEventManager.Instance == null)
            return;
        Cmd_ActiveValueConfirm();
        SpineAction.ActiveRate = ActiveRate;
        // Cooker type 1 uses the Type01 values; any other type uses Type00.
        if (WorkShop_Manager.Instance.NowSelectCookerType != 1)
        {
            ClickCount = ClickCount_Type00;
            GuestPatienceDown = GuestPatienceDown_Type00;
        }
        else
        {

            ClickCount = ClickCount_Type01;
            GuestPatienceDown = GuestPatienceDown_Type01;
        }
    }

    public override void Cmd_ActiveValueConfirm()
    {
        // Always starts from the Type00 threshold, with no per-quest lowering and no minimum
        // clamp.
        ActiveRate = ActiveRate_Type00;
        // The instant-start roll has no quest threshold here: any roll in 0–100 below
        // InstanceActive_Rate sets the threshold to 0.
        if (Random.Range(0f, 100f) < InstanceActive_Rate)
        {
            ActiveRate = 0;
        }

    }


    void Update()
    {
        if (SkillActive)
        {
            foreach (GuestLine L in PlayerDataManager.Instance.GuestLineList)
            {
                if (L.LineCount == CurrectAction.StayPoint + 1 || L.LineCount == CurrectAction.StayPoint - 1)
                {
                    foreach (GuestAction G in L.GuestList)
                    {
                        if (G != CurrectAction && G.GuestPhase == 1 && G.TopLineActive)
                        {
                            if (!G.PatienceWaiting)
                                G.Timer += G.KeepTime * GuestPatienceDown;
                        }
                    }
                }
            }
            SkillActive = false;
        }
    }

    public override void Cmd_ForceLeave()
    {
        if (CurrectAction.GuestPhase == 1)
        {
            // Clicks before the limit only puncture; reaching ClickCount sends the guest to phase
            // 8.
            NowClickCount++;
            if (NowClickCount >= ClickCount)
            {
                CurrectAction.KeepTime = 1;
                CurrectAction.Timer = 0;
                CurrectAction.GuestPhase = 8;
                GlobalInventory.Instance.SoundEffectPlayer.PlayOneShot(BreakVoice);
            }
            else
            {
                SpineAction.Cmd_PunctureBubble();
                GlobalInventory.Instance.SoundEffectPlayer.PlayOneShot(PopVoice);
            }
        }
    }
}
