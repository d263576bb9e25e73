/*
 * The HP rule is overridden so that every unfulfilled guest costs HP, whatever the level's flag
 * says. Settlement scores RogueManager's total against the star thresholds and adds that total as
 * coins even when HP is gone, and it never sets the perfect flags.
 */
using UnityEngine;

/// <summary>
/// 爬塔模式的结算模块：客人未给齐时总是扣血，血量为0时关卡结束；
/// 按累计总分对比三颗星的分数要求评分，写入成绩（每颗星两分），加上金币并存档，然后打开结算界面。
/// </summary>
public class QuestData_GameFinishInfo_Rogue : QuestData_GameFinishInfo
{
    [Tooltip("爬塔模式管理器")]
    public RogueMode_Manager RogueManager;

    protected override bool Cmd_HPLimitConfirm()
    {
        return true;
    }

    public override void Cmd_GameFinish()
    {
        int TotalScore = RogueManager.TotalScore;
        int Score = Cmd_StarScoreConfirm(TotalScore);
        ScoreInfo Info = QuestData_Calculator.Instance.SelectScoreInfo;
        if (Score > Info.Score)
        {
            Info.Score = Score;
        }
        QuestData_Calculator.Instance.Coin += TotalScore;
        QuestData_Calculator.Instance.Cmd_SaveScoreData();
        FinishPanel.SetActive(true);
    }
}
