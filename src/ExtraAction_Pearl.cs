/*
 * Adds a second effect to the Pearl guest's skill. Once the guest's SPSkill flag is on, every
 * completion of the Pearl Spine animation calls Cmd_ExtraSkillEvent. While the GuestAction_Pearl
 * skill is active, that method deletes one unfulfilled entry from the order of a random waiting
 * guest.
 */
using System.Collections.Generic;
using UnityEngine;

public class ExtraAction_Pearl : MonoBehaviour
{
    private GuestAction Action;
    private GuestAction_Pearl Skill;
    private bool Active;
    // Start is called before the first frame update
    void Start()
    {
        Action = GetComponent<GuestAction>();
        Skill = GetComponent<GuestAction_Pearl>();
    }

    // Update is called once per frame
    void Update()
    {
        if (Action.SPSkill)
        {
            // Active latches so the Complete handler is attached only once; without it every frame
            // with SPSkill set would add another subscription.
            if (!Active)
            {
                Active = true;
                Skill.CurrectSpine.CurrectSpine.AnimationState.Complete += delegate (Spine.TrackEntry trackEntry) {
                    Cmd_ExtraSkillEvent();
                };
            }
        }
    }

    public void Cmd_ExtraSkillEvent()
    {
        if (Skill.Active)
        {
            List<GuestAction> PosibleList = new List<GuestAction>();
            foreach (var item in PlayerDataManager.Instance.GuestList)
            {
                GuestAction CurrectAction = item.GetComponent<GuestAction>();
                if (CurrectAction.TopLineActive)
                {
                    if (CurrectAction.GuestPhase == 1)
                    {
                        // Only guests with more than one order entry qualify, so removing one
                        // entry never leaves an order empty.
                        if (CurrectAction.GuestOrder.Info.Count > 1)
                        {
                            PosibleList.Add(CurrectAction);
                        }
                    }
                }
            }
            if (PosibleList.Count > 0)
            {
                GuestAction NewOrderGct = PosibleList[UnityEngine.Random.Range(0, PosibleList.Count)];
                List<OrderInfo> NotGetList = new List<OrderInfo>();
                foreach (var item in NewOrderGct.GuestOrder.Info)
                {
                    if (!item.Get)
                    {
                        NotGetList.Add(item);
                    }
                }
                // If every entry of the chosen guest is already Get, nothing is removed and no
                // other guest is tried.
                if (NotGetList.Count > 0)
                {
                    var RandomInfo = NotGetList[UnityEngine.Random.Range(0, NotGetList.Count)];
                    NewOrderGct.GuestOrder.Info.Remove(RandomInfo);
                }
            }
        }
    }
}
