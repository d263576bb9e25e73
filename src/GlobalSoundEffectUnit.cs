/*
 * Keeps one instance that forwards Cmd_SoundEffectConfirm to every one-shot sound component
 * registered in SingleSoundEffectList; a later duplicate destroys only its own component.
 */
using System.Collections.Generic;
using UnityEngine;

//音效播放集中單元
public class GlobalSoundEffectUnit : MonoBehaviour
{
    public static GlobalSoundEffectUnit Instance;
    public List<SoundEffect_EventStatus_OneShot> SingleSoundEffectList;
    void Awake()
    {
        if (Instance != null)
            GameObject.Destroy(this);
        else
            Instance = this;
    }

    public void Cmd_SoundEffectConfirm()
    {
        foreach (SoundEffect_EventStatus_OneShot Data in SingleSoundEffectList)
            Data.Cmd_SoundEffectConfirm();
    }
}
