/*
 * Drives the end-of-level panel for the like-collecting mode as a small timed state machine. Start
 * shows the game-over panel when FinishType is 1, and otherwise shows the finish panel and arms
 * the animation. While armed, Update calls Cmd_AniAction each frame, which steps QuestFinishPhase
 * from 0 (like count) to 1 (multiplier, then BaseValue) to 100 (final income and buttons). The
 * next-quest button moves the shared selection in QuestData_Calculator forward and loads a scene.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class QuestData_GameFinishPanel_Like : MonoBehaviour
{
    [Header("结算界面相关——————————————————————————")]
    [Tooltip("引用集赞管理器")]public LikeMode_Manager LikeManager;
    [Tooltip("标准结束界面")]public GameObject GameFinishPanel;
    [Tooltip("失败结束界面")]public GameObject GameOverPanel;
    [Tooltip("每个赞价值多少")]public int InComingPerLike;
    [Tooltip("星星")]public GameObject Star_1;
    public GameObject Star_2;
    public GameObject Star_3;
    [Tooltip("关卡结束表现阶段")]public int QuestFinishPhase;
    [Tooltip("计时用变量")]public float PhaseTime;
    [Tooltip("计时器")]public float PhaseTimer;
    [Tooltip("这个阶段是否执行了")]public bool AniPlay;
    [Tooltip("这个阶段的特殊事件是否触发")]public bool AniEvent;
    [Tooltip("对应的动画树")]public Animator UIAnimator;
    [Tooltip("触发动画播放")]public bool AniAction;
    [Tooltip("文字描述显示")]public Text NowInfo_Show;
    [Tooltip("数值获取显示")]public Text GetCoin_Show;
    [Tooltip("关卡得分")]public int QuestScore;
    [Tooltip("基础收入")]public int BaseValue;
    [Tooltip("关卡成本")]public int QuestCost;
    [Tooltip("最终收入")]public int FinalBonas;

    [Tooltip("选关按钮")]public GameObject QuestSelectButton;
    [Tooltip("下一关按钮")]public GameObject NextQuestButton;
    [Tooltip("下一关遮罩")]public GameObject NextQuestMask;

    public AudioSource SoundPlayer;
    public AudioClip MoneyAudio;
    public AudioClip StarAudio;

    public int FinishType;

    [Tooltip("调用场景切换组件")]public GC_ChangeScene ChangeSceneUnit;

    // Start is called before the first frame update
    void Start()
    {
        GameFinishPanel.SetActive(false);
        GameOverPanel.SetActive(false);
        if (FinishType != 1)
        {
            GameFinishPanel.SetActive(true);
            AniAction = true;
        }
        else
        {
            GameOverPanel.SetActive(true);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (AniAction == true)
        {
            Cmd_AniAction();
        }
    }

    /// <summary>
    /// Each phase uses AniPlay as a one-shot entry flag. The first call runs the setup block, and
    /// later calls only add to PhaseTimer until PhaseTime is reached. The timer and flag are then
    /// reset before the phase number changes, so the next phase's setup runs on the following
    /// frame.
    /// </summary>
    public void Cmd_AniAction()
    {
        switch (QuestFinishPhase)
        {
            case 0:
                #region 显示数据阶段
                if (AniPlay == false)
                {
                    UIAnimator.Play("第一阶段");
                    PhaseTime = 2f;
                    AniPlay = true;
                    NowInfo_Show.text = "获赞：";
                    GetCoin_Show.text = LikeManager.NowCount.ToString();
                    GlobalInventory.Instance.SoundEffectPlayer.PlayOneShot(MoneyAudio);
                }
                #endregion
                #region 控制阶段跳转
                if (AniPlay)
                {
                    // Unscaled time lets the sequence keep advancing even when Time.timeScale is
                    // 0.
                    PhaseTimer += Time.unscaledDeltaTime;
                }
                if (PhaseTimer >= PhaseTime)
                {
                    PhaseTimer = 0;
                    AniPlay = false;
                    QuestFinishPhase = 1;
                }
                #endregion
                break;
            case 1:
                #region 金币数量乘以因子
                if (AniPlay == false)
                {
                    UIAnimator.Play("第三阶段");
                    PhaseTime = 1.5f;
                    AniPlay = true;
                    NowInfo_Show.text = "结算收入：";
                    // Appends to the like count written in phase 0. For example, 12 likes with
                    // InComingPerLike 5 shows "12×5".
                    GetCoin_Show.text += "×" + InComingPerLike.ToString();
                }
                #endregion
                #region 控制阶段跳转
                if (AniPlay)
                {
                    PhaseTimer += Time.unscaledDeltaTime;
                }
                // AniEvent makes the swap to BaseValue happen once, 1 second into this 1.5-second
                // phase. The flag is cleared again when the phase ends.
                if (PhaseTimer >= 1f && AniEvent == false)
                {
                    AniEvent = true;
                    GetCoin_Show.text = BaseValue.ToString();
                }
                if (PhaseTimer >= PhaseTime)
                {
                    AniEvent = false;
                    PhaseTimer = 0;
                    AniPlay = false;
                    // Goes straight to the final state; no other phase number is handled between 1
                    // and 100.
                    QuestFinishPhase = 100;
                }
                #endregion
                break;
            // Clearing AniAction stops Update from calling this again, so the final state is
            // applied only once. The next-quest mask is shown when the selected quest's score is
            // below 2.
            case 100:
                NowInfo_Show.text = "最终收入：";
                GetCoin_Show.text = BaseValue.ToString();
                AniAction = false;
                QuestSelectButton.SetActive(true);
                if(QuestData_Calculator.Instance.SelectScoreInfo.Score < 2)
                {
                    NextQuestMask.SetActive(true);
                }
                NextQuestButton.SetActive(true);
                UIAnimator.Play("默认阶段");
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Looks for the quest whose TrueQuestNum is one above the selected quest's. It is accepted
    /// only if it is unlocked and has the same MapMode. The first ID match ends the search whether
    /// or not it is accepted.
    /// </summary>
    public void Cmd_ButtonDown_NextQuest()
    {
        //获取下一关关卡ID
        int CurrectQuestID = QuestData_Calculator.Instance.SelectQuestData.TrueQuestNum;
        CurrectQuestID = CurrectQuestID + 1;
        bool Success = false;

        //搜寻该ID对应的关卡数据
        List<QuestData> QuestDataList = QuestData_Calculator.Instance.AllQuestData;
        List<ScoreInfo> ScoreInfoList = QuestData_Calculator.Instance.AllScoreInfo;
        foreach (QuestData qd in QuestDataList)
        {
            if (qd.TrueQuestNum == CurrectQuestID)
            {
                if (qd.Locked == true)
                {
                    break;
                }
                if(qd.MapMode != QuestData_Calculator.Instance.SelectQuestData.MapMode)
                {
                    break;
                }
                else
                {
                    Success = true;
                    QuestData_Calculator.Instance.SelectQuestData = qd;
                    break;
                }
            }
        }

        string mm = "";
        //若搜寻到，则将其输入；若搜寻不到，则返回地图。
        if (Success)
        {
            foreach (ScoreInfo ss in ScoreInfoList)
            {
                if (ss.QuestNum == CurrectQuestID)
                {
                    QuestData_Calculator.Instance.SelectScoreInfo = ss;
                    break;
                }
            }
            mm = "DataResetScene";
            QuestData_Calculator.Instance.NowPlayQuest += 1;
        }
        else
        {
            mm = "MapScene";
        }


        // Resets time to normal speed before the scene change that follows.
        Time.timeScale = 1.0f;
        ChangeSceneUnit.SceneID = mm;
        ChangeSceneUnit.Cmd_ChangeScene();
        GC.Collect();
    }
}
