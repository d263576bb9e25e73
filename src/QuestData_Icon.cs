/*
 * A quest button in the selection grid. QuestData_IconCreator fills Manager, CurrectData and
 * CurrectScore right after instantiating it, and Start then draws the button from them. Start sets
 * the stars from the score, the gold frame and photo when both NoWaste and CompleteOrder are set,
 * and the like-mode marker, and it decides AbleSelect. Pressing the button writes the selection
 * into the manager and asks the creator to open the info panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class QuestData_Icon : MonoBehaviour
{
    [Tooltip("引用管理器")]public QuestData_Calculator Manager;
    [Tooltip("关卡名称显示")]public Text QuestShow;
    [Tooltip("对应的关卡数据")]public QuestData CurrectData;
    [Tooltip("对应的分数数据")]public ScoreInfo CurrectScore;
    [Tooltip("一星")]public GameObject Star_1;
    [Tooltip("二星")]public GameObject Star_2;
    [Tooltip("三星")]public GameObject Star_3;

    [Tooltip("相框金边")]public GameObject GoldOutLine;
    [Tooltip("相框")]public Image PhotoFrame;
    [Tooltip("相框颜色")]public List<Color> PhotoFrame_Colors;
    [Tooltip("照片")]public Image Photo;
    [Tooltip("照片种类")]public List<Sprite> PhotoType;
    public GameObject NormalMode_Show;
    public GameObject LikeMode_Show;

    [Tooltip("能否选取此关卡")]public bool AbleSelect;
    // Start is called before the first frame update
    void Start()
    {
        QuestShow.text = CurrectData.QuestNum.ToString();
        Star_1.SetActive(false);
        Star_2.SetActive(false);
        Star_3.SetActive(false);
        int getScore = CurrectScore.Score;
        // Scores of 2, 4 and 5 light one, two and three stars. For example, a score of 4 shows two
        // stars.
        if(getScore >= 2)
        {
            Star_1.SetActive(true);
        }
        if (getScore >= 4)
        {
            Star_2.SetActive(true);
        }
        if (getScore >= 5)
        {
            Star_3.SetActive(true);
        }
        GoldOutLine.SetActive(false);
        Photo.sprite = PhotoType[0];
        if(CurrectScore.NoWaste == true && CurrectScore.CompleteOrder == true)
        {
            GoldOutLine.SetActive(true);
            Photo.sprite = PhotoType[1];
        }
        NormalMode_Show.SetActive(true);
        LikeMode_Show.SetActive(false);
        if (CurrectData.LikeMode == true)
        {
            NormalMode_Show.SetActive(false);
            LikeMode_Show.SetActive(true);
        }
        AbleSelect = false;
        // The quest is selectable when the record for QuestNum minus 1 scores 2 or more, or when
        // no such record exists. A record below 2 blocks it.
        bool FindMoreScore = false;
        foreach (ScoreInfo ss in Manager.AllScoreInfo)
        {
            if(ss.QuestNum == CurrectScore.QuestNum - 1)
            {
                FindMoreScore = true;
                if(ss.Score < 2)
                {
                    break;
                }
                else
                {
                    AbleSelect = true;
                    break;
                }
            }
        }
        if(FindMoreScore == false)
        {
            AbleSelect = true;
        }
        // A locked quest is never selectable, whatever the previous score, and it gets the locked
        // frame colour and photo.
        if(CurrectData.Locked == true)
        {
            AbleSelect = false;
            PhotoFrame.color = PhotoFrame_Colors[1];
            Photo.sprite = PhotoType[2];
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void Cmd_ButtonDown_SelectQuest()
    {
        // Pressing the quest that is already selected does nothing. NowPlayQuest stores this
        // button's index among the grid's children, and the creator later divides it by the child
        // count to get a scroll position.
        if(AbleSelect == true && Manager.SelectQuestData != CurrectData)
        {
            Manager.SelectQuestData = CurrectData;
            Manager.SelectScoreInfo = CurrectScore;
            Manager.PlayMode = Manager.NowPlayMode;
            QuestData_Calculator.Instance.NowPlayQuest = this.gameObject.transform.GetSiblingIndex();
            QuestData_IconCreator.Instance.Cmd_QuestInfoShow();
        }
    }
}
