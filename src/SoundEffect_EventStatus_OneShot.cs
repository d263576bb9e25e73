/*
 * Plays one-shot clips for the event groups that currently match. Start registers this component
 * with GlobalSoundEffectUnit and resolves each event ID. Nothing is checked per frame: each
 * Cmd_SoundEffectConfirm call plays the clip of every group whose events all have their wanted
 * status.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

//音效
[System.Serializable]
public class SoundEffectInfo
{
    [Tooltip("监听的对应的事件")]
    public List<PremiseEventInfo> ActiveEvents;
    [Tooltip("对应的音频")]
    public AudioClip CurrectClip;
}

public class SoundEffect_EventStatus_OneShot : MonoBehaviour
{
    public AudioSource source;
    public List<SoundEffectInfo> SoundEffectList;

    void Start()
    {
        // GlobalSoundEffectUnit.Instance must exist before this Start runs.
        GlobalSoundEffectUnit.Instance.SingleSoundEffectList.Add(this);

        foreach (SoundEffectInfo Data in SoundEffectList)
        {
            foreach (PremiseEventInfo EventData in Data.ActiveEvents)
            {
                EventData.PremiseEvent = EventCenter.Instance.Cmd_ReturnCurrectEvent(EventData.PremiseEventID);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void Cmd_SoundEffectConfirm()
    {
        foreach (SoundEffectInfo Data in SoundEffectList)
        {
            //判断是否可以回应
            bool EachConfirm = true;
            foreach (PremiseEventInfo EventData in Data.ActiveEvents)
            {
                //確認事件
                if (EventData.PremiseEvent.Active != EventData.PremiseEventStatus)
                {
                    EachConfirm = false;
                    break;
                }
            }

            //符合件數
            if(EachConfirm)
            {
                // Several groups can match in one call, and each plays its own clip; a group with
                // no events always plays.
                source.PlayOneShot(Data.CurrectClip);
            }
        }
    }
}
