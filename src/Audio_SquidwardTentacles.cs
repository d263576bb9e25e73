/*
 * Plays voice clips matched to the Spine clip on CurrectSpine. Start hooks AnimationState.Start so
 * each new clip runs Cmd_AudioConfirm, which compares the track 0 clip name with the last one
 * stored and reacts only when it changes. Update mutes the source during the tutorial and plays
 * one finish line when the quest ends.
 */
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;

public class Audio_SquidwardTentacles : MonoBehaviour
{
    #region 声明变量
    //声音类
    [System.Serializable]
    public class takoAudioInfo
    {
        public string CurrectAniName;
        public bool Active;
        public List<AudioClip> CurrectAudio;
    }
    [Tooltip("声音动画关联列表")]
    public List<takoAudioInfo> TakoAudioList;
    public List<AudioClip> FinishVoice;

    //播放器
    [Tooltip("播放器")]
    public AudioSource Player;

    //上次播放的动画名
    public string AniName_LocalSave;

    //当前父类里Spine的参考数据
    public SkeletonGraphic CurrectSpine;

    //发送完成标志
    public bool GameFinish;

    //吹笛音效关联列表
    public List<AudioClip> BadMusic;
    public List<AudioClip> NiceMusic;
    #endregion

    #region 声明方法
    void Start()
    {
        //每当动画开始播放，就进行一次音效确认
        CurrectSpine.AnimationState.Start += delegate
        {
            Cmd_AudioConfirm();
        };
    }

    void Update()
    {
        if (Animation_SquidwardTentacles.Instance.TeachMode)
        {
            Player.volume = 0;
        }
        else
        {
            Player.volume = 1;
        }

        // GameFinish latches, so the finish line plays once per quest end.
        if (QuestEventManager.Instance.QuestFinish && !GameFinish)
        {
            Player.Stop();
            GameFinish = true;
            Player.PlayOneShot(FinishVoice[Random.Range(0, FinishVoice.Count)]);
        }
    }

    //音效确认
    public void Cmd_AudioConfirm()
    {
        // Start also fires when the same clip is set again, so the name check keeps a re-set '吹笛'
        // or idle clip from restarting its sound; any change stops the current sound first.
        string NowAniName = CurrectSpine.AnimationState.GetCurrent(0).Animation.Name;

        //若此时与播放动画名不相同
        if (AniName_LocalSave != NowAniName)
        {
            AniName_LocalSave = NowAniName;

            Player.Stop();

            // '吹笛' is handled apart from TakoAudioList: it takes a random clip from BadMusic, or
            // from NiceMusic once the upgrade level is above 0. Otherwise every entry with the
            // same name is flagged and plays one random clip.
            if(AniName_LocalSave != "吹笛")
            {
                //遍历动画-音效index列表
                foreach (var item in TakoAudioList)
                {
                    if (item.CurrectAniName != NowAniName && item.Active)
                    {
                        item.Active = false;
                    }

                    //匹配相同的动画，播放音效
                    if (item.CurrectAniName == NowAniName)
                    {
                        item.Active = true;
                        Player.PlayOneShot(item.CurrectAudio[Random.Range(0, item.CurrectAudio.Count)]);
                    }
                }
            }
            else
            {
                if(Animation_SquidwardTentacles.Instance.NiceMusic <= 0)
                {
                    Player.PlayOneShot(BadMusic[Random.Range(0, BadMusic.Count)]);
                }
                else
                {
                    Player.PlayOneShot(NiceMusic[Random.Range(0, NiceMusic.Count)]);
                }
            }

        }
    }
    #endregion
}
