/*
 * This replaces the standard settlement. With HP left, reaching the level's LikeValue gives the
 * full 6 points and anything less gives 0, and the coins earned are likes times the panel's
 * InComingPerLike, so 12 likes at 5 each add 60. FinishType tells the panel whether HP ran out (1)
 * or not (0).
 */
using UnityEngine;

/// <summary>
/// 集赞模式的结算模块：客人未给齐时记录（有血量限制的关卡同时扣血，血量为0时关卡提前结束）；
/// 关卡结束时获得的赞达到关卡所需点赞数即得三星，写入成绩，按每个赞的价值加上金币并存档，然后打开集赞结算界面
/// （结算界面上的QuestData_GameFinishPanel_Like）。
/// </summary>
public class QuestData_GameFinishInfo_Like : QuestData_GameFinishInfo
{
    [Tooltip("集赞模式管理器")]
    public LikeMode_Manager LikeManager;

    public override void Cmd_GameFinish()
    {
        QuestData_GameFinishPanel_Like Panel = FinishPanel.GetComponent<QuestData_GameFinishPanel_Like>();
        int Score = 0;
        int Bonas = 0;
        if (PlayerHP > 0)
        {
            if (LikeManager.NowCount >= QuestData_Calculator.Instance.SelectQuestData.LikeValue)
            {
                Score = 6;
            }
            Cmd_ScoreConfirm(Score);
            Bonas = LikeManager.NowCount * Panel.InComingPerLike;
            QuestData_Calculator.Instance.Coin += Bonas;
            Panel.FinishType = 0;
        }
        else
        {
            Panel.FinishType = 1;
        }
        QuestData_Calculator.Instance.Cmd_SaveScoreData();
        Panel.QuestScore = Score;
        Panel.BaseValue = Bonas;
        Panel.FinalBonas = Bonas;
        FinishPanel.SetActive(true);
    }
}
