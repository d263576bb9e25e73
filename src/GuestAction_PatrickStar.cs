/*
 * Each frame passes its guest logic and its GuestAudio list to Guest_Audio.Cmd_SoundConfimr; the
 * component keeps no other state or timing.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using UnityEngine.EventSystems;

/// <summary>
/// 派大星的音效逻辑
/// </summary>
public class GuestAction_PatrickStar : MonoBehaviour
{
    public GuestAction CurrectGuestAction;
    public List<GuestAudio> AudioList;


    void Start()
    {
    }

    void Update()
    {
        Guest_Audio.Cmd_SoundConfimr(CurrectGuestAction, AudioList);
    }
}
