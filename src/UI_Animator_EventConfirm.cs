/*
 * Each frame, picks an animation from prerequisite event states and plays it. An entry wins when
 * all its conditions match their expected states, and later winners replace earlier ones. An
 * optional punish rule overrides the choice once the punish timer passes a set fraction. Start
 * resolves event IDs to shared event objects, which Update then reads.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_Animator_EventConfirm : MonoBehaviour
{
    public Animator CurrectAnimator;
    public AnimatorStateInfo AniState;
    
    //动画列表
    public List<AnimationEventInfo> AnimationEventList;

    public string Name;

    [Header("惩罚过半相关判定————————————————")]

    [Tooltip("是否启用此逻辑")]
    public bool SpEvent_Punish;

    [Tooltip("对应的自动化脚本")]
    public EventUnit_AutoChange AutoChangeUnit;

    [Tooltip("触发的百分比")]
    public float ActiveRate;

    [Tooltip("对应的动画名称")]
    public string SPAniName;

    // Start is called before the first frame update
    void Start()
    {
        // Captured once here and not refreshed afterwards.
        AniState = CurrectAnimator.GetCurrentAnimatorStateInfo(0);
        foreach (var Ani in AnimationEventList)
        {
            foreach (var Event in Ani.PremiseEventList)
            {
                Event.PremiseEvent = EventCenter.Instance.Cmd_ReturnCurrectEvent(Event.PremiseEventID);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        string EventName = "";
       foreach(var Ani in AnimationEventList)
        {
            // An entry with an empty condition list stays true and so matches.
            bool CanChange = true;
            foreach (var Event in Ani.PremiseEventList)
            {
                if (Event.PremiseEvent.Active != Event.PremiseEventStatus)
                {
                    CanChange = false;
                    break;
                }
            }

            // Later matching entries overwrite earlier ones, so the last fully matching entry
            // decides.
            if(CanChange)
            {
                EventName = Ani.AnimationName;
                Name = EventName;
            }
        }

        // Example: with PunishTime 10, PunishTimer 6 and ActiveRate 0.5, the ratio 0.6 exceeds the
        // rate and SPAniName replaces the chosen name.
        if(SpEvent_Punish && AutoChangeUnit.PunishMode && (AutoChangeUnit.PunishTimer/AutoChangeUnit.PunishTime)>ActiveRate)
        {
            EventName = SPAniName;
            Name = EventName;
        }

        // When nothing matched, no Play call is made and the animator keeps its current state.
        if (EventName != "")
        {
            CurrectAnimator.Play(EventName);
        }
    }
}
