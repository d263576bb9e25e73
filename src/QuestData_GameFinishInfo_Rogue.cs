using UnityEngine;

/// <summary>
/// 爬塔模式的结算模块：客人未给齐时扣血，血量为0时关卡结束；
/// 按累计总分对比三颗星的分数要求评分，写入成绩（每颗星两分），加上金币并存档，然后打开结算界面。
/// </summary>
public class QuestData_GameFinishInfo_Rogue : MonoBehaviour
{
    [Tooltip("玩家的血量")]
    public int PlayerHP = 3;
    [Tooltip("客人未给齐的事件")]
    public PremiseEventInfo UnCompleteEvent;
    [Tooltip("爬塔模式管理器")]
    public RogueMode_Manager RogueManager;
    [Tooltip("结算界面")]
    public GameObject FinishPanel;
    [Tooltip("已经结算")]
    public bool Finish;

    void Start()
    {
        UnCompleteEvent.PremiseEventID = "未给齐";
        UnCompleteEvent.Cmd_LoadEvent();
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
            UnCompleteEvent.PremiseEvent.Active = false;
            PlayerHP -= 1;
            if (PlayerHP <= 0)
            {
                QuestEventManager.Instance.QuestStart = false;
                QuestEventManager.Instance.QuestFinish = true;
            }
        }
        if (QuestEventManager.Instance.QuestFinish)
        {
            Finish = true;
            Cmd_GameFinish();
        }
    }

    public void Cmd_GameFinish()
    {
        QuestData Data = QuestData_Calculator.Instance.SelectQuestData;
        int TotalScore = RogueManager.TotalScore;
        int Score = 0;
        if (TotalScore >= Data.StarScore_1) { Score = 2; }
        if (TotalScore >= Data.StarScore_2) { Score = 4; }
        if (TotalScore >= Data.StarScore_3) { Score = 6; }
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
