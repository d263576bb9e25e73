/*
 * Shows the quest result: the fail panel when FinishType is 1, otherwise the finish panel plus a
 * phased animation that Update drives through Cmd_AniAction while AniAction is set. Within each
 * phase, AniPlay guards one-time setup and PhaseTimer, on unscaled time, decides when to move on.
 * Cmd_ButtonDown_NextQuest selects the following quest and loads a scene.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class QuestData_GameFinishPanel_Tip : MonoBehaviour
{
	[Header("结算界面相关——————————————————————————")]
	[Tooltip("游戏结束界面")]
	public GameObject GameFinishPanel;
	[Tooltip("失败结束界面")]
	public GameObject GameOverPanel;
	[Tooltip("星星")]
	public GameObject Star_1;
	public GameObject Star_2;
	public GameObject Star_3;
	[Tooltip("关卡结束表现阶段")]
	public int QuestFinishPhase;
	[Tooltip("计时用变量")]
	public float PhaseTime;
	[Tooltip("计时器")]
	public float PhaseTimer;
	[Tooltip("这个阶段是否执行了")]
	public bool AniPlay;
	[Tooltip("这个阶段的特殊事件是否触发")]
	public bool AniEvent;
	[Tooltip("对应的动画树")]
	public Animator UIAnimator;
	[Tooltip("触发动画播放")]
	public bool AniAction;
	[Tooltip("文字描述显示")]
	public Text NowInfo_Show;
	[Tooltip("数值获取显示")]
	public Text GetCoin_Show;
	[Tooltip("关卡得分")]
	public int QuestScore;
	[Tooltip("基础收入")]
	public int BaseValue;
	[Tooltip("关卡成本")]
	public int QuestCost;
	[Tooltip("最终收入")]
	public int FinalBonas;
	public int TipTarget;
	[Tooltip("选关按钮")]
	public GameObject QuestSelectButton;
	[Tooltip("下一关按钮")]
	public GameObject NextQuestButton;
	[Tooltip("下一关遮罩")]
	public GameObject NextQuestMask;
	public AudioSource SoundPlayer;
	public AudioClip MoneyAudio;
	public AudioClip StarAudio;
	public int FinishType;
	[Tooltip("调用场景切换组件")]
	public GC_ChangeScene ChangeSceneUnit;

	private void Start()
	{
		GameFinishPanel.SetActive(value: false);
		GameOverPanel.SetActive(value: false);
		if (FinishType != 1)
		{
			GameFinishPanel.SetActive(value: true);
			AniAction = true;
		}
		else
		{
			GameOverPanel.SetActive(value: true);
		}
	}

	private void Update()
	{
		if (AniAction)
		{
			Cmd_AniAction();
		}
	}

	public void Cmd_AniAction()
	{
		switch (QuestFinishPhase)
		{
		// Phase 0 shows the tip target and after 2 seconds jumps straight to phase 100.
		case 0:
			if (!AniPlay)
			{
				UIAnimator.Play("第一阶段");
				PhaseTime = 2f;
				AniPlay = true;
				NowInfo_Show.text = "小费目标：";
				GetCoin_Show.text = TipTarget.ToString();
				GlobalInventory.Instance.SoundEffectPlayer.PlayOneShot(MoneyAudio);
			}
			if (AniPlay)
			{
				PhaseTimer += Time.unscaledDeltaTime;
				if (PhaseTimer >= PhaseTime)
				{
					PhaseTimer = 0f;
					AniPlay = false;
					QuestFinishPhase = 100;
				}
			}
			break;
		case 99:
			if (!AniPlay)
			{
				UIAnimator.Play("第三阶段");
				PhaseTime = 1.5f;
				AniPlay = true;
				NowInfo_Show.text = "获得奖励：";
				GlobalInventory.Instance.SoundEffectPlayer.PlayOneShot(MoneyAudio);
			}
			if (AniPlay)
			{
				PhaseTimer += Time.unscaledDeltaTime;
				// The bonus figure appears one second into the 1.5-second phase; AniEvent limits
				// this to one update and is cleared on leaving the phase.
				if (PhaseTimer >= 1f && !AniEvent)
				{
					AniEvent = true;
					GetCoin_Show.text = FinalBonas.ToString();
				}
				if (PhaseTimer >= PhaseTime)
				{
					AniEvent = false;
					PhaseTimer = 0f;
					AniPlay = false;
					QuestFinishPhase = 100;
				}
			}
			break;
		// Runs once, since it clears AniAction; a selected score below 2 puts the mask over the
		// next-quest button.
		case 100:
			NowInfo_Show.text = "获得奖励：";
			GetCoin_Show.text = FinalBonas.ToString();
			AniAction = false;
			QuestSelectButton.SetActive(value: true);
			if (QuestData_Calculator.Instance.SelectScoreInfo.Score < 2)
			{
				NextQuestMask.SetActive(value: true);
			}
			NextQuestButton.SetActive(value: true);
			UIAnimator.Play("默认阶段");
			break;
		}
	}

	public void Cmd_ButtonDown_NextQuest()
	{
		// The next quest is the entry whose TrueQuestNum is one higher; it is taken only when it
		// is unlocked and on the same map mode, otherwise the player goes to the map scene.
		int num = QuestData_Calculator.Instance.SelectQuestData.TrueQuestNum;
		num++;
		bool flag = false;
		List<QuestData> allQuestData = QuestData_Calculator.Instance.AllQuestData;
		List<ScoreInfo> allScoreInfo = QuestData_Calculator.Instance.AllScoreInfo;
		foreach (QuestData item in allQuestData)
		{
			if (item.TrueQuestNum != num)
			{
				continue;
			}
			// The first entry with that number decides, even if a later one would qualify.
			if (item.Locked)
			{
				break;
			}
			if (item.MapMode != QuestData_Calculator.Instance.SelectQuestData.MapMode)
			{
				break;
			}
			flag = true;
			QuestData_Calculator.Instance.SelectQuestData = item;
			break;
		}
		string text = "";
		if (flag)
		{
			// Without a matching QuestNum, the previous SelectScoreInfo stays selected.
			foreach (ScoreInfo item2 in allScoreInfo)
			{
				if (item2.QuestNum == num)
				{
					QuestData_Calculator.Instance.SelectScoreInfo = item2;
					break;
				}
			}
			text = "DataResetScene";
			QuestData_Calculator.Instance.NowPlayQuest++;
		}
		else
		{
			text = "MapScene";
		}
		// Time scale is set back to 1 before the scene change, so the loaded scene does not keep a
		// paused or slowed time scale.
		Time.timeScale = 1f;
		ChangeSceneUnit.SceneID = text;
		ChangeSceneUnit.Cmd_ChangeScene();
		GC.Collect();
	}
}
