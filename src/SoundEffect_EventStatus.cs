/*
 * Plays a sound while any of its event groups matches, and fades the volume with a button's state.
 * Start resolves each PremiseEventID through EventCenter. Update treats a group as matching when
 * every event's Active equals its wanted status, and starts or stops the AudioSource only when the
 * overall result changes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

//音效
[System.Serializable]
public class SoundEffectConfirm
{
    [Tooltip("监听的对应的事件")]
    public List<PremiseEventInfo> ActiveEvents;
}

public class SoundEffect_EventStatus : MonoBehaviour
{
    public AudioSource source;
    public List<SoundEffectConfirm> ActiveEventList;

    [Tooltip("对应的按钮")]
    public EventUnit_Transport_Out ButtonAction;
    public float VolumeSpeed;
    public bool Active;
    public bool NowStatus;


    void Start()
    {
        foreach (SoundEffectConfirm Data in ActiveEventList)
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
        bool Confirm = false;
        foreach (SoundEffectConfirm Data in ActiveEventList)
        {
            // A group with no events matches at once.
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
            if (EachConfirm)
            {
                Confirm = true;
                break;
            }
        }

        // Play and Stop run only on a change, so the clip is not restarted every frame.
        if (Active != Confirm)
        {
            Active = Confirm;
            if (Active)
                source.Play();
            else
                source.Stop();
        }

        if (ButtonAction != null)
        {
            // While the button is active the volume falls by VolumeSpeed per second; otherwise it
            // rises toward 1.
            if (ButtonAction.Active)
            {
                if (source.volume > 0)
                    source.volume -= VolumeSpeed * Time.deltaTime;
            }
            else
            {
                if (source.volume < 1)
                    source.volume += VolumeSpeed * Time.deltaTime;
            }
        }
    }
}
