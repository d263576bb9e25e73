/*
 * The shared 未给齐 event is checked each frame. Each firing is consumed to mark the run as not fully
 * completed and, if the level limits HP, to take one HP, which ends the quest at 0. When
 * QuestEventManager reports the quest finished, Cmd_GameFinish runs once, guarded by Finish.
 * Subclasses replace the HP rule and the settlement while reusing the star and score helpers.
 */
using UnityEngine;

/// <summary>
/// 标准模式的结算模块（集赞、爬塔、小费模式的结算模块由它派生）：记录客人未给齐（有血量限制的关卡同时扣血，
/// 血量为0时关卡提前结束），关卡结束时按收入对比三颗星的分数要求评分，写入关卡成绩（每颗星两分），加上金币并存档，
/// 然后打开结算界面。
/// </summary>
public class QuestData_GameFinishInfo : MonoBehaviour
{
    [Tooltip("玩家的血量")]
    public int PlayerHP = 3;
    [Tooltip("客人未给齐的事件")]
    public PremiseEventInfo UnCompleteEvent;
    [Tooltip("结算界面")]
    public GameObject FinishPanel;
    [Tooltip("完成所有订单")]
    public bool CompleteOrder;
    [Tooltip("已经结算")]
    public bool Finish;

    void Start()
    {
        UnCompleteEvent.PremiseEventID = "未给齐";
        UnCompleteEvent.Cmd_LoadEvent();
        CompleteOrder = true;
        Finish = false;
    }

    void Update()
    {
        if (Finish)
        {
            return;
        }
        if (UnCompleteEvent.PremiseEvent.Active)
        {
            // The flag is cleared here so that one unfulfilled guest costs exactly one HP; if it
            // stayed set, HP would drop again on every frame.
            UnCompleteEvent.PremiseEvent.Active = false;
            CompleteOrder = false;
            if (Cmd_HPLimitConfirm())
            {
                PlayerHP -= 1;
                if (PlayerHP <= 0)
                {
                    // Running out of HP is handled by the QuestFinish check below, in this same
                    // frame.
                    QuestEventManager.Instance.QuestStart = false;
                    QuestEventManager.Instance.QuestFinish = true;
                }
            }
        }
        if (QuestEventManager.Instance.QuestFinish)
        {
            Finish = true;
            Cmd_GameFinish();
        }
    }

    /// <summary>
    /// 客人未给齐时是否扣血
    /// </summary>
    protected virtual bool Cmd_HPLimitConfirm()
    {
        return QuestData_Calculator.Instance.SelectQuestData.HPLimit;
    }

    /// <summary>
    /// 按三颗星的分数要求评分，每颗星两分
    /// </summary>
    protected int Cmd_StarScoreConfirm(int Value)
    {
        QuestData Data = QuestData_Calculator.Instance.SelectQuestData;
        int Score = 0;
        // The checks run in rising order and each later one overwrites the last, so with
        // thresholds 100/200/300 an income of 250 scores 4.
        if (Value >= Data.StarScore_1) { Score = 2; }
        if (Value >= Data.StarScore_2) { Score = 4; }
        if (Value >= Data.StarScore_3) { Score = 6; }
        return Score;
    }

    /// <summary>
    /// 只保留最好的成绩；得到星星且完成了所有订单时记为完美评价
    /// </summary>
    protected void Cmd_ScoreConfirm(int Score)
    {
        ScoreInfo Info = QuestData_Calculator.Instance.SelectScoreInfo;
        if (Score > Info.Score)
        {
            Info.Score = Score;
        }
        // A score of 2 or more means at least one star. The flags are only ever set and never
        // cleared, so a later, worse run keeps an earlier perfect mark.
        if (Score >= 2 && CompleteOrder)
        {
            Info.CompleteOrder = true;
            Info.NoWaste = true;
        }
    }

    /// <summary>
    /// 结算：血量耗尽时不得分也不获得金币
    /// </summary>
    public virtual void Cmd_GameFinish()
    {
        int Income = QuestEventManager.Instance.QuestIncome_Now;
        if (PlayerHP > 0)
        {
            Cmd_ScoreConfirm(Cmd_StarScoreConfirm(Income));
            if (Income > 0)
            {
                QuestData_Calculator.Instance.Coin += Income;
            }
        }
        QuestData_Calculator.Instance.Cmd_SaveScoreData();
        FinishPanel.SetActive(true);
    }
}
