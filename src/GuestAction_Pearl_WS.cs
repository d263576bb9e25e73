/*
 * Variant of the Pearl skill whose Start, Update and item removal on animation completion repeat
 * the base behaviour. Here the threshold and the animation speed range are fixed rather than
 * derived from quest progress. Because Start calls the virtual methods, the overrides below are
 * what feed CurrectSpine.ActiveRate and AnimationSpeedRate.
 */
using Spine;
using System.Collections.Generic;
using UnityEngine;

public class GuestAction_Pearl_WS : GuestAction_Pearl
{
    void Start()
    {
        if (QuestEventManager.Instance == null)
        {
            return;
        }
        LostEvent.PremiseEvent = EventCenter.Instance.Cmd_ReturnCurrectEvent(LostEvent.PremiseEventID);
        // This must come before the copy on the next line; otherwise the Spine script would
        // receive whatever ActiveRate held before.
        Cmd_ActiveValueConfirm();
        CurrectSpine.ActiveRate = ActiveRate;
        Cmd_AniSpeedEffect_Start();
        CurrectSpine.CurrectSpine.AnimationState.Complete += delegate (TrackEntry trackEntry) {
            Cmd_ChangeHoldingAnimation();
        };
    }
    private void Update()
    {
        if (CurrectSpine.ActiveRate > 0.1f)
        {
            if (!EnterAudio.Active)
            {
                GlobalInventory.Instance.SpeakEffectPlayer.PlayOneShot(EnterAudio.CurrectAudio[UnityEngine.Random.Range(0, EnterAudio.CurrectAudio.Count)]);
                EnterAudio.Active = true;
            }
        }
        if (Active)
        {
            if (!CryAudio.Active)
            {
                GlobalInventory.Instance.SpeakEffectPlayer.PlayOneShot(CryAudio.CurrectAudio[UnityEngine.Random.Range(0, CryAudio.CurrectAudio.Count)]);
                CryAudio.Active = true;
            }
        }
        if (CurrectGuestAction.GuestPhase == 1)
        {
            if (CurrectGuestAction.TopLineActive)
            {
                // Active follows the base rule: phase 1, on the top line, and Timer / KeepTime
                // above ActiveRate.
                if ((CurrectGuestAction.Timer / CurrectGuestAction.KeepTime) > ActiveRate)
                {
                    Active = true;
                }
                else
                {
                    Active = false;
                }
            }
            else
            {
                Active = false;
            }
        }
        else
        {
            Active = false;
        }
    }
    public override void Cmd_ChangeHoldingAnimation()
    {
        if (Active)
        {
            bool BeenChange = false;
            // At most one item is removed per completion, and the scene shake plays even when none
            // of the 50 picks qualify.
            for (int i = 0; i < 50; i++)
            {
                var RandomUnit = GlobalInventory.Instance.InventoryList[Random.Range(0, GlobalInventory.Instance.InventoryList.Count)];
                if (!RandomUnit.InventoryID.Contains("_货架"))
                {
                    if (RandomUnit.gameObject.GetComponent<EventUnit_AutoChange>() == null)
                    {
                        var RemoveItemList = new List<Data_Trans>();
                        foreach (var item in RandomUnit.ItemList)
                        {
                            if (!item.ID.Contains("必要"))
                            {
                                if (item.Count > 0)
                                {
                                    RemoveItemList.Add(item);
                                }
                            }
                        }
                        if (RemoveItemList.Count > 0)
                        {
                            var RemoveItem = RemoveItemList[UnityEngine.Random.Range(0, RemoveItemList.Count)];
                            RemoveItem.Count--;
                            EventCenter.Instance.ChangeEvent.Invoke();
                            GlobalInventory.Instance.refreshEvent = true;
                            LostEvent.PremiseEvent.Active = true;
                            GlobalInventory.Instance.SoundEffectPlayer.PlayOneShot(SkillAudio);
                            BeenChange = true;
                        }
                        if (BeenChange)
                        {
                            break;
                        }
                    }
                }
            }
            UI_SceneAnimater.Instance.Cmd_PlayAni("场景_震动");
        }
    }
    public override void Cmd_ActiveValueConfirm()
    {
        // The skill triggers once half of KeepTime has passed, unless the InstanceActive_Rate
        // percent roll (0–100) drops the threshold to 0. Unlike the base, there is no quest-number
        // gate and no per-quest reduction.
        ActiveRate = 0.5f;
        if (UnityEngine.Random.Range(0f, 100f) < InstanceActive_Rate)
        {
            ActiveRate = 0;
        }
    }

    public override void Cmd_AniSpeedEffect_Start()
    {
        // With this fixed range, the Spine script lerps TimeScale from 1 to 2 as patience runs
        // out, whatever the quest progress.
        CurrectSpine.AnimationSpeedRate = new Vector2(1, 2);
    }
}
