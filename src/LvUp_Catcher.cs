/*
 * Runs a minigame unit that the upgrade level switches on. Start shows Catcher_Unit only when the
 * effective level (NowLv minus LvUpDelay, clamped at zero) is positive, and sets CoinCount to 10
 * per level. Update then cycles: charge for ChargeTime, pick a random eligible guest, roll a win
 * or loss, and wait for that guest to reach phase -1002. It then plays the matching animation and,
 * once the animator is back in "待机", reports the result through the guest's phase. GuestPhase
 * values are the handshake between this script and GuestAction.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class LvUp_Catcher : MonoBehaviour
{
    [Header("升级项关联部分————————————————")]
    [Tooltip("对应的升级项的ID")]
    public string CurrectLvUpInfoID;
    [Tooltip("对应的升级项")]
    [HideInInspector]
    public LvUpInfo CurrectLvUpInfo;
    [Tooltip("升级延迟，等级结算时减去这个值")]
    public int LvUpDelay;

    [Header("抓娃娃机关联部分—————————————————")]
    [Tooltip("是否激活")]
    public bool Active;
    [Tooltip("对应的按钮")]
    public GameObject Catcher_Unit;
    [Tooltip("充能时间")]
    public float ChargeTime;
    [Tooltip("充能的计时器")]
    public float ChargeTimer;
    [Tooltip("玩过的客人")]
    public List<GuestAction> PlayedGuest;
    [Tooltip("在玩的客人")]
    public GuestAction PlayingGuest;
    [Tooltip("结果区间。前面是成功的百分比，后面是失败的百分比")]
    public Vector2 AnswerRange;
    [Tooltip("结果")]
    public int Answer;
    [Tooltip("开始播放动画")]
    public bool AniPlay;
    [Tooltip("动画播放器")]
    public Animator AnimationPlayer;

    public float HoldTimer;

    public AudioClip GetMoneyAudio;
    public AudioClip LoserAudio;

    public int CoinCount;


    void Start()
    {
        Catcher_Unit.SetActive(false);

        if (QuestData_Calculator.Instance != null)
        {
            //尝试获得对应的升级项
            CurrectLvUpInfo = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo(CurrectLvUpInfoID);
            if (CurrectLvUpInfo == null)
            {
                return;
            }

            int FinalLevel = CurrectLvUpInfo.NowLv - LvUpDelay;
            if (FinalLevel < 0)
                FinalLevel = 0;

            if (FinalLevel > 0)
            {
                //实现循环激活
                Active = true;
            }

            // CoinCount is set even at level 0, where it becomes 0; level 3 gives 30.
            CoinCount = 10 * FinalLevel;
        }

        if (Active)
        {
            Catcher_Unit.SetActive(true);
        }
    }



    void Update()
    {
        if (Active)
        {
            if (PlayingGuest == null)
            {
                AniPlay = false;

                ChargeTimer += Time.deltaTime;
                if (ChargeTimer > ChargeTime)
                {
                    //更新当前可用的顾客
                    List<GuestAction> AbleGuests = new List<GuestAction>();
                    foreach (GameObject Guest in PlayerDataManager.Instance.GuestList)
                    {
                        if (Guest != null && Guest.GetComponent<GuestAction>() != null)
                        {
                            GuestAction ThisGuest = Guest.GetComponent<GuestAction>();
                            // Eligible guests are in phase 1, not on the top line (the opposite of
                            // the auto-take condition), and not in PlayedGuest. PlayedGuest is
                            // never cleared here, so each guest plays at most once per component
                            // lifetime.
                            if (ThisGuest.GuestPhase == 1 && ThisGuest.TopLineActive == false && PlayedGuest.Contains(ThisGuest) == false)
                                AbleGuests.Add(ThisGuest);
                        }
                    }

                    if (AbleGuests.Count > 0)
                    {
                        //随机选一个顾客
                        PlayingGuest = AbleGuests[UnityEngine.Random.Range(0, AbleGuests.Count)];
                        PlayedGuest.Add(PlayingGuest);
                        // Setting -1000 takes the guest out of phase 1, so it fails the
                        // eligibility check. The script then waits for the phase to become -1002.
                        PlayingGuest.GuestPhase = -1000;

                        //随机选出要执行的结果
                        if (UnityEngine.Random.Range(0, AnswerRange.x + AnswerRange.y) <= AnswerRange.x)
                        {
                            //顾客赢
                            Answer = 0;
                        }
                        else
                        {
                            //顾客输
                            Answer = 1;
                        }
                    }

                    // The timer resets whether or not a guest was found, so an empty search waits
                    // a full ChargeTime before trying again.
                    ChargeTimer = 0;
                }
            }
            else
            {
                //播放动画
                if (PlayingGuest.GuestPhase == -1002 && AniPlay == false)
                {
                    if (Answer != 1)
                    {
                        AnimationPlayer.Play("胜利");
                    }
                    else
                    {
                        AnimationPlayer.Play("失败");
                    }
                    AniPlay = true;
                }

                if (AniPlay)
                {
                    //由于动画是异步的，所以设置推迟更新的动画态度
                    if (HoldTimer < 0.5f)
                    {
                        HoldTimer += Time.deltaTime;
                        return;
                    }

                    //判断动画是否执行完成
                    if (AnimationPlayer.GetCurrentAnimatorStateInfo(0).IsName("待机"))
                    {
                        //播放完成，通知客人行为
                        if (Answer != 1)
                        {
                            PlayingGuest.GuestPhase = -1003;
                            if (GetMoneyAudio != null)
                            {
                                GlobalInventory.Instance.SoundEffectPlayer.PlayOneShot(GetMoneyAudio);
                            }
                        }
                        else
                        {
                            PlayingGuest.Cmd_CoinDrop_Confirm(CoinCount, 0);
                            PlayingGuest.GuestPhase = -1004;

                            if (LoserAudio != null)
                            {
                                GlobalInventory.Instance.SoundEffectPlayer.PlayOneShot(LoserAudio);
                            }
                        }

                        //清空对应变量
                        PlayingGuest = null;
                        HoldTimer = 0;
                    }
                }
            }
        }
    }
}
