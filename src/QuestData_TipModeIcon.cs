using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One tip-challenge level icon in the grid. It shows the level number, a cleared mark at 2 points,
/// and the lock state, and opens the level info card like the normal icon.
/// </summary>
public class QuestData_TipModeIcon : MonoBehaviour
{
    [Tooltip("引用管理器")]public QuestData_Calculator Manager;
    [Tooltip("关卡名称显示")]public Text QuestShow;
    [Tooltip("对应的关卡数据")]public QuestData CurrectData;
    [Tooltip("对应的分数数据")]public ScoreInfo CurrectScore;
    [Tooltip("达成标志")]public GameObject Complete_Show;

    [Tooltip("相框")]public Image PhotoFrame;
    [Tooltip("相框颜色")]public List<Color> PhotoFrame_Colors;
    [Tooltip("照片")]public Image Photo;
    [Tooltip("照片种类")]public List<Sprite> PhotoType;

    [Tooltip("能否选取此关卡")]public bool AbleSelect;

    void Start()
    {
        QuestShow.text = CurrectData.QuestNum.ToString();
        Complete_Show.SetActive(CurrectScore.Score >= 2);
        Photo.sprite = PhotoType[0];
        // Same rule as the normal icon: the previous QuestNum needs at least 2 points, and a level
        // without a previous record is open.
        AbleSelect = true;
        foreach (ScoreInfo ss in Manager.AllScoreInfo)
        {
            if (ss.QuestNum == CurrectScore.QuestNum - 1)
            {
                AbleSelect = ss.Score >= 2;
                break;
            }
        }
        // Locked overrides everything.
        if (CurrectData.Locked == true)
        {
            AbleSelect = false;
            PhotoFrame.color = PhotoFrame_Colors[1];
            Photo.sprite = PhotoType[1];
        }
    }

    public void Cmd_ButtonDown_SelectQuest()
    {
        if (AbleSelect == true && Manager.SelectQuestData != CurrectData)
        {
            Manager.SelectQuestData = CurrectData;
            Manager.SelectScoreInfo = CurrectScore;
            //关卡内的玩法编号：1爬塔 2集赞 3小费（地图的分组里小费是1）
            Manager.PlayMode = 3;
            QuestData_Calculator.Instance.NowPlayQuest = this.gameObject.transform.GetSiblingIndex();
            QuestData_IconCreator.Instance.Cmd_QuestInfoShow();
        }
    }
}
