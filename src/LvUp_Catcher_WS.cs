/*
 * Once the upgrade level is above zero, runs a claw-machine game for guests. When ChargeTime
 * elapses with no game running, Update picks a random guest that is in phase 1, not at the top
 * line and not in PlayedGuest. It marks that guest with phase -1000 and rolls the result in
 * advance. It then waits for the guest's phase to reach -1002, plays the matching animation, and
 * settles the outcome once the Animator is back in the state named "待机". Start and
 * Cmd_RefreshLvUpInfo share the level check that shows Catcher_Unit and sets CoinCount.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LvUp_Catcher_WS : LvUpUnit
{
    [Header("升级项关联部分————————————————")]

    [Tooltip("对应的升级项的ID")]
    public string CurrectLvUpInfoID;
    [Tooltip("对应的升级项")][HideInInspector]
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
        // Hidden first, so an early return on a missing level entry leaves the unit hidden.
        Catcher_Unit.SetActive(false);
        if (QuestData_Calculator.Instance != null)
        {
            CurrectLvUpInfo = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo(CurrectLvUpInfoID);
            if (CurrectLvUpInfo == null)
            {
                return;
            }
            int NowLv = CurrectLvUpInfo.NowLv - LvUpDelay;
            if (NowLv < 0)
            {
                NowLv = 0;
            }

            if (NowLv > 0)
            {
                Active = true;
            }

            // Coins dropped for an Answer of 1 scale with the level: level 3 gives 30.
            CoinCount = 10 * NowLv;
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
                // ChargeTimer resets after every attempt, whether or not a guest was found, so an
                // empty attempt waits another full ChargeTime.
                if (ChargeTimer > ChargeTime)
                {
                    List<GuestAction> GuestActionList = new List<GuestAction>();
                    foreach (GameObject _Guest in PlayerDataManager.Instance.GuestList)
                    {
                        if (_Guest.GetComponent<GuestAction>() != null)
                        {
                            GuestAction It = _Guest.GetComponent<GuestAction>();


                            // PlayedGuest only grows here, so a guest is never picked again while
                            // it stays in that list.
                            if (It.GuestPhase == 1 && !It.TopLineActive && !PlayedGuest.Contains(It))
                            {
                                GuestActionList.Add(It);
                            }
                        }
                    }
                    if (GuestActionList.Count > 0){
                        PlayingGuest = GuestActionList[UnityEngine.Random.Range(0, GuestActionList.Count)];
                        PlayedGuest.Add(PlayingGuest);
                        PlayingGuest.GuestPhase = -1000;
                        // Answer 0 has probability x/(x+y). With AnswerRange (70, 30), a roll from
                        // 0 to 100 at or below 70 gives 0; otherwise the result is 1.
                        if(UnityEngine.Random.Range(0f, AnswerRange.x + AnswerRange.y) <= AnswerRange.x){
                            Answer = 0;
                        }
                        else{
                            Answer = 1;
                        }


                        
                    }
                    ChargeTimer = 0;
                }
            }
            else
            {
                //makeyourmove->confirm为待机，赢了则为胜利
                if (PlayingGuest.GuestPhase == -1002 && !AniPlay)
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
                    //半秒之后动画播放器的结果一定为待机，则这时判定结果为待机
                    if (HoldTimer < 0.5f)
                    {
                        HoldTimer += Time.deltaTime;
                    }
                    else if (AnimationPlayer.GetCurrentAnimatorStateInfo(0).IsName("待机"))
                    {
                        
                        // Answer 0 sets phase -1003 and plays GetMoneyAudio. Answer 1 drops
                        // CoinCount coins, sets phase -1004 and plays LoserAudio. Either way the
                        // machine is freed and HoldTimer is reset for the next game.
                        if (Answer != 1)
                        {
                            
                            PlayingGuest.GuestPhase = -1003;

                            if(GetMoneyAudio != null)
                            {
                                GlobalInventory.Instance.SoundEffectPlayer.PlayOneShot(GetMoneyAudio);
                            }


                        }
                        else
                        {
                            
                            PlayingGuest.Cmd_CoinDrop_Confirm(CoinCount, 0);
                            PlayingGuest.GuestPhase = -1004;

                            if(LoserAudio != null)
                            {
                                GlobalInventory.Instance.SoundEffectPlayer.PlayOneShot(LoserAudio);
                            }
                        }
                        PlayingGuest = null;
                        HoldTimer = 0;
                    }
                }
            }
        }

    }

    
    /// <summary>
    /// The unit is hidden and then shown again whenever Active is already true, because this check
    /// never clears Active.
    /// </summary>
    public override void Cmd_RefreshLvUpInfo()
    {
        Catcher_Unit.SetActive(false);
        if(QuestData_Calculator.Instance != null)
		{
			CurrectLvUpInfo = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo(CurrectLvUpInfoID);
			if(CurrectLvUpInfo == null)
				{
					return;
				}
			int NowLv = CurrectLvUpInfo.NowLv - LvUpDelay;
			if(NowLv < 0){
				NowLv = 0;
			}

			if(NowLv > 0)
			{
				Active = true;
			}

			CoinCount = 10 * NowLv;
		}
        if(Active)
        {
            Catcher_Unit.SetActive(true);
        }
    }
}
