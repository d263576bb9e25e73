/*
 * Plays each configured guest voice line once when the guest is in its phase. Update passes this
 * guest and its list to the static Cmd_SoundConfimr. That method checks every GuestAudio entry and
 * plays a random clip through GlobalInventory's SpeakEffectPlayer.
 */
using System.Collections.Generic;
using UnityEngine;

public class Guest_Audio : MonoBehaviour
{
    public GuestAction CurrectGuest;
    public List<GuestAudio> AudioList;
    
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        Cmd_SoundConfimr(CurrectGuest,AudioList);
    }

    public static void Cmd_SoundConfimr(GuestAction guest,List<GuestAudio> VoiceList)
    {
        foreach(GuestAudio Audio in VoiceList)
        {
            if(Audio.Active == false && guest.GuestPhase == Audio.CurrectPhase)
            {
                //判断是不是特殊触发类型
                if(Audio.SpcialType == 1)
                {
                    if(guest.TopLineActive == true)
                    {
                        Audio.Active = true;
                        // Random.Range with ints excludes the maximum, so every index is
                        // reachable, but the list needs at least one clip.
                        GlobalInventory.Instance.SpeakEffectPlayer.PlayOneShot(Audio.CurrectAudio[UnityEngine.Random.Range(0, Audio.CurrectAudio.Count)]);
                    }                 
                }
                else if(Audio.SpcialType == 2)
                {
                    if(guest.OrderComplete == true)
                    {
                        Audio.Active = true;
                        GlobalInventory.Instance.SpeakEffectPlayer.PlayOneShot(Audio.CurrectAudio[UnityEngine.Random.Range(0, Audio.CurrectAudio.Count)]);
                    }
                }
                else
                {
                    Audio.Active = true;
                    GlobalInventory.Instance.SpeakEffectPlayer.PlayOneShot(Audio.CurrectAudio[UnityEngine.Random.Range(0, Audio.CurrectAudio.Count)]);
                }
            }
        }
    }
}

[System.Serializable]
public class GuestAudio
{
    /// <summary>
    /// Set when the clip plays and never cleared in this code, so each entry plays at most once.
    /// </summary>
    public bool Active ;
    public int CurrectPhase ;
    public List<AudioClip> CurrectAudio;
    public int SpcialType;
}
