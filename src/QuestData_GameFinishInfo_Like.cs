using UnityEngine;

/// <summary>
/// 集赞模式的结算模块：客人未给齐时记录（有血量限制的关卡同时扣血，血量为0时关卡提前结束）；
/// 关卡结束时获得的赞达到关卡所需点赞数即得三星，写入成绩，按每个赞的价值加上金币并存档，然后打开集赞结算界面。
/// </summary>
public class QuestData_GameFinishInfo_Like : MonoBehaviour
{
    [Tooltip("玩家的血量")]
    public int PlayerHP = 3;
    [Tooltip("客人未给齐的事件")]
    public PremiseEventInfo UnCompleteEvent;
    [Tooltip("集赞模式管理器")]
    public LikeMode_Manager LikeManager;
    [Tooltip("集赞结算界面")]
    public QuestData_GameFinishPanel_Like FinishPanel;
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
            UnCompleteEvent.PremiseEvent.Active = false;
            CompleteOrder = false;
            if (QuestData_Calculator.Instance.SelectQuestData.HPLimit)
            {
                PlayerHP -= 1;
                if (PlayerHP <= 0)
                {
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

    public void Cmd_GameFinish()
    {
        int Score = 0;
        int Bonas = 0;
        if (PlayerHP > 0)
        {
            if (LikeManager.NowCount >= QuestData_Calculator.Instance.SelectQuestData.LikeValue)
            {
                Score = 6;
            }
            ScoreInfo Info = QuestData_Calculator.Instance.SelectScoreInfo;
            if (Score > Info.Score)
            {
                Info.Score = Score;
            }
            if (Score >= 2 && CompleteOrder)
            {
                Info.CompleteOrder = true;
                Info.NoWaste = true;
            }
            Bonas = LikeManager.NowCount * FinishPanel.InComingPerLike;
            QuestData_Calculator.Instance.Coin += Bonas;
            FinishPanel.FinishType = 0;
        }
        else
        {
            FinishPanel.FinishType = 1;
        }
        QuestData_Calculator.Instance.Cmd_SaveScoreData();
        FinishPanel.QuestScore = Score;
        FinishPanel.BaseValue = Bonas;
        FinishPanel.FinalBonas = Bonas;
        FinishPanel.gameObject.SetActive(true);
    }
}
