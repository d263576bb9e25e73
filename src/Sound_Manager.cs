/*
 * Cycles a three-step sound setting and enables or disables the first two audio sources to match.
 * It also publishes one effects source through a static field that other scripts play clips on.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

public class Sound_Manager : MonoBehaviour
{
    [Tooltip("音效组件")]
    public static AudioSource SeUnit;

    [Tooltip("音效组件")]
    public AudioSource SeUnit_Select;

    [Tooltip("声音元件")]
    public List<AudioSource> AudioUnitList;

    [Tooltip("音效的状态")]
    public int SoundActive;

    void Awake()
    {
        // Set in Awake so the static source is ready before other scripts' Start methods run.
        SeUnit = SeUnit_Select;
        Cmd_EditSoundMute();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void Cmd_ChangeVoice()
    {
        // Steps 0, 1, 2, then back to 0. State 0 enables both sources, 1 only the second, and 2
        // neither.
        SoundActive++;
        if(SoundActive>2)
        {
            SoundActive = 0;
        }

        Cmd_EditSoundMute();
    }

    //根据当前音乐开闭状态来确定内容
    public void Cmd_EditSoundMute()
    {
        switch (SoundActive)
        {
            // Values outside 0 to 2 leave both sources as they are.
            default:
                break;
            case 0:
                AudioUnitList[0].enabled = true;
                AudioUnitList[1].enabled = true;
                break;
            case 1:
                AudioUnitList[0].enabled = false;
                AudioUnitList[1].enabled = true;
                break;
            case 2:
                AudioUnitList[0].enabled = false;
                AudioUnitList[1].enabled = false;
                break;
        }
    }

}
