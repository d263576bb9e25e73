/*
 * Builds the quest-selection screen and handles its buttons. Start clears the manager's selection
 * and calls Cmd_QuestIconCreat, which rebuilds the icon grid for the current map and play mode,
 * refills the background strip and works out a scroll target. Update applies that target two
 * frames later. Icon buttons reach Cmd_QuestInfoShow through the static Instance to fill the
 * details panel. The start button turns the selected quest, map and mode into a scene name, and
 * other entry points jump the scroll view, start infinity mode, or delete saved scores and
 * regenerate data.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class QuestData_IconCreator : MonoBehaviour
{
    public QuestData_Calculator Manager;
    public static QuestData_IconCreator Instance;

    [Header("关卡按钮相关——————————————————————————")]
    [Tooltip("关卡选项预制体")]public GameObject QuestIcon_Prefab;
    public GameObject QuestIcon_Prefab_G;
    [Tooltip("关卡选项空位")]public GameObject Empty_Prefab;
    [Tooltip("小费关卡选项预制体")]public GameObject TipQuestIcon_Prefab;
    [Tooltip("无尽模式关卡选项预制体")]public GameObject InfinityQuestIcon_Prefab;
    [Tooltip("关卡选项存储网格")]public GameObject QuestIcon_Grid;
    [Tooltip("关卡选项存储网格")]public GameObject BackGround_Prefab;
    [Tooltip("带门的背景图预制体")]public GameObject BackGround_Door_Prefab;
    [Tooltip("后续的背景图预制体")]public GameObject BackGround_Grid;
    [Tooltip("中心位置")]public GameObject CenterPos;
    [Header("关卡场景ID——————————————————————————")]
    [Tooltip("关卡场景ID")]public string MissionSceneID;
    [Tooltip("数据重置场景ID")]public string ResetSceneID;

    public ScrollRect ScrollUnit;
    public int RefreshScrollPos;
    public Vector2 RefreshVector;
    [Tooltip("最新关卡的百分比阈值")]public float NowQuestRate;
    [Tooltip("沙滩关的百分比阈值")]public float BeachQuestRate;
    [Tooltip("餐车关的百分比阈值")]public float DiningCarQuestRate;
    [Tooltip("场景切换组件")]public GC_ChangeScene ChangeSceneUnit;

    [Tooltip("关卡详情面板")]public GameObject QuestInfoPanel;
    public Text QuestName;
    public GameObject Star_1;
    public GameObject Star_2;
    public GameObject Star_3;
    public Text Score_1;
    public Text Score_2;
    public Text Score_3;
    public Text QuestTime;
    public List<Image> QuestCountImages;
    public List<Image> QuestTimeImages;
    public List<Sprite> WordSprites;
    private void Awake()
    {
        // Keeps the first instance. A later duplicate removes only its own component, not its
        // GameObject.
        if(Instance != null)
        {
            Destroy(this);
            return;
        }
        Instance = this;
    }
    // Start is called before the first frame update
    void Start()
    {
        Manager = QuestData_Calculator.Instance;
        // With the selection cleared, the info panel stays closed and the start button does
        // nothing until an icon is pressed.
        Manager.SelectQuestData = null;
        Manager.SelectScoreInfo = null;
        Cmd_QuestIconCreat();
    }
    /// <summary>
    /// Can be called again to rebuild, for example after the play mode changes. It returns without
    /// doing anything if any of the required prefabs is unassigned.
    /// </summary>
    public void Cmd_QuestIconCreat()
    {
        //异常清查
        if (Empty_Prefab == null || QuestIcon_Prefab == null || TipQuestIcon_Prefab == null || QuestIcon_Prefab_G == null || BackGround_Prefab == null || BackGround_Door_Prefab == null)
        {
            return;
        }

        //遍历网格下所有子物体,并删除
        for (int i = QuestIcon_Grid.transform.childCount - 1; i > 0; i--)
        {
            DestroyImmediate(QuestIcon_Grid.transform.GetChild(i).gameObject);
        }




        //如果没有空位则给予空位
        bool EmptyStatus = true;
        // A spacer is added only when the grid is empty. EmptyStatus then becomes false, which
        // marks this as a first build rather than a rebuild.
        if (QuestIcon_Grid.transform.childCount <= 0)
        {
            EmptyStatus = false;
            GameObject.Instantiate(Empty_Prefab,QuestIcon_Grid.transform);
        }



        // PlayerMode 1 picks the alternative icon prefab; PlayerMode 1 also picks the alternative
        // tutorial scene later.
        GameObject IconPrefab = QuestIcon_Prefab;
        if(Manager.PlayerMode != 1)
        {
            IconPrefab = QuestIcon_Prefab;
        }
        else
        {
            IconPrefab = QuestIcon_Prefab_G;
        }
        //复制指定数量的关卡按钮到网格中,并赋予名称
        bool SelectStatus = false;
        int CompleteCount = 0;
        int SelectPos = 0;
        // Icons are created, in AllQuestData order, only for quests on NowPlayMap and NowPlayMode.
        foreach (QuestData qd in QuestData_Calculator.Instance.AllQuestData)
        {
            //决定普通模式还是集赞模式
            if (qd.MapMode == QuestData_Calculator.Instance.NowPlayMap && qd.PlayMode == QuestData_Calculator.Instance.NowPlayMode)
            {
                //再决定普通关卡还是小费关卡
                if(qd.TipMode == false)
                {
                    GameObject TrueQuestIcon = GameObject.Instantiate(IconPrefab, QuestIcon_Grid.transform);
                    QuestData_Icon qi = TrueQuestIcon.GetComponent<QuestData_Icon>();
                    qi.Manager = Manager;
                    qi.CurrectData = qd;
                    qi.CurrectScore = Cmd_FindCurrectScore(Manager.PlayerMode, qi.CurrectData.TrueQuestNum);
                    // Until the first quest scoring below 2 is found, SelectPos takes the child
                    // count after each cleared icon is added. Example: spacer at index 0 and icons
                    // at 1, 2, 3, with the first two cleared, gives SelectPos 3, which is the
                    // index of the first uncleared icon.
                    if (SelectStatus == false)
                    {
                        //如果当前关卡不够，则将该关卡设为最新提醒关卡,并锁住当前关卡之后的关卡
                        if(qi.CurrectScore.Score < 2)
                        {
                            SelectStatus = true;
                        }
                        else
                        {
                            SelectPos = QuestIcon_Grid.transform.childCount;
                            CompleteCount++;
                        }
                    }
                }
                else
                {
                    GameObject TrueQuestIcon = GameObject.Instantiate(TipQuestIcon_Prefab, QuestIcon_Grid.transform);
                    QuestData_TipModeIcon tip = TrueQuestIcon.GetComponent<QuestData_TipModeIcon>();
                    tip.Manager = Manager;
                    tip.CurrectData = qd;
                    tip.CurrectScore = Cmd_FindCurrectScore(Manager.PlayerMode, tip.CurrectData.TrueQuestNum);
                    if (SelectStatus == false)
                    {
                        //如果当前关卡不够，则将该关卡设为最新提醒关卡,并锁住当前关卡之后的关卡
                        if (tip.CurrectScore.Score < 2)
                        {
                            SelectStatus = true;
                        }
                        else
                        {
                            SelectPos = QuestIcon_Grid.transform.childCount;
                            CompleteCount++;
                        }
                    }
                }
            }
        }




        //复制指定数量的背景图片到背景图网格中
        int BackGroundCount = (QuestIcon_Grid.transform.childCount / 4) + 1;
        //首先清理所有子物体
        for (int i = BackGround_Grid.transform.childCount - 1; i >= 0; i--)
        {
            // Destroy takes effect at the end of the frame, so the old backgrounds still exist
            // while the new ones are being added.
            Destroy(BackGround_Grid.transform.GetChild(i).gameObject);
        }
        GameObject.Instantiate(BackGround_Door_Prefab, BackGround_Grid.transform);
        for (int i = 0; i < BackGroundCount; i++)
        {
            GameObject.Instantiate(BackGround_Prefab, BackGround_Grid.transform);
        }




        //复制完毕后，根据玩家的游戏进度，将滚动条的位置设置到指定地方
        int GridCount = QuestIcon_Grid.transform.childCount;
        // This is the horizontal normalizedPosition. It is 1 (the right end) when no quest below 2
        // was found; otherwise it is SelectPos over the child count, so 3 of 8 children gives
        // 0.375.
        if (SelectStatus == false)
        {
            RefreshVector = new Vector2(1, 0);
        }
        else
        {
            RefreshVector = new Vector2((float)SelectPos / GridCount, 0);
        }

        // A rebuild starts at the left. On a first build a remembered NowPlayQuest overrides the
        // progress position, and -1 means none is stored.
        if (EmptyStatus == true)
        {
            RefreshVector = new Vector2(0, 0);
        }
        else
        {
            if(QuestData_Calculator.Instance.NowPlayQuest != -1)
            {
                RefreshVector = new Vector2((float)QuestData_Calculator.Instance.NowPlayQuest / GridCount, 0);
            }
        }
        // Counted down in Update. The scroll position is written two frames after this call, not
        // immediately.
        RefreshScrollPos = 2;
    }
    public void Cmd_RefreshPos()
    {
        ScrollUnit.normalizedPosition = RefreshVector;
    }
    /// <summary>
    /// -1 jumps to the left end, and 0, 1 and 2 use the inspector-set rates. Any other value does
    /// nothing.
    /// </summary>
    public void Cmd_QuickChangePos(int ChangeCase)
    {
        switch (ChangeCase)
        {
            case -1:
                //滚动到最底层
                ScrollUnit.normalizedPosition = new Vector2(0, 0);
                break;
            case 0:
                //滚动到最新的地方
                ScrollUnit.normalizedPosition = new Vector2(NowQuestRate, 0);
                break;
            case 1:
                //滚动到沙滩区
                ScrollUnit.normalizedPosition = new Vector2(BeachQuestRate, 0);
                break;
            case 2:
                //滚动到餐车区
                ScrollUnit.normalizedPosition = new Vector2(DiningCarQuestRate, 0);
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Linear scan over every record. If QuestNum is duplicated, the last match wins, and null is
    /// returned when nothing matches. Type plays no part in the match.
    /// </summary>
    public ScoreInfo Cmd_FindCurrectScore(int Type, int QuestID)
    {
        ScoreInfo TrueScoreInfo = null;
        foreach (ScoreInfo ss in Manager.AllScoreInfo)
        {
            if(ss.QuestNum == QuestID)
            {
                TrueScoreInfo = ss;
            }
        }
        return TrueScoreInfo;
    }

    /// <summary>
    /// Does nothing while no quest is selected.
    /// </summary>
    public void Cmd_ButtonDown_ChangeScene()
    {
        if (Manager.SelectQuestData != null)
        {
            //刷新可选择的顾客清单
            QuestData_Calculator.Instance.AbleGuestList = new List<int>();
            // AbleGuestList is rebuilt with every guest whose UnlockQuest is at or below the
            // selected TrueQuestNum, so quest 3 allows guests unlocked at 0 to 3.
            foreach (GuestTypeInfo guest in QuestData_Calculator.Instance.AllGuestInfo)
            {
                if(guest.UnlockQuest <= Manager.SelectQuestData.TrueQuestNum)
                {
                    QuestData_Calculator.Instance.AbleGuestList.Add(guest.GuestID);
                }
            }
            // Quest 0 always goes to a tutorial scene, whatever the map and mode.
            if (Manager.SelectQuestData.TrueQuestNum == 0)
            {
                if(Manager.PlayerMode != 1)
                {
                    ChangeSceneUnit.SceneID = "TeachScene";
                }
                else
                {
                    ChangeSceneUnit.SceneID = "TeachScene_G";
                }
            }
            else
            {
                string temp1 = "";
                switch (Manager.NowPlayMap)
                {
                    default:
                        temp1 = "MainScene";
                        break;
                    case 1:
                        temp1 = "BeachScene";
                        break;
                    case 2:
                        temp1 = "DiningCarScene";
                        break;
                    case 3:
                        temp1 = "SeaGodScene";
                        break;
                }
                string temp2 = "";
                switch (Manager.NowPlayMode)
                {
                    default:
                        temp2 = "Normal";
                        break;
                    case 1:
                        temp2 = "Tip";
                        break;
                    case 2:
                        temp2 = "Like";
                        break;
                }
                // Example: map 2 with mode 1 gives "DiningCarScene_Tip". Unlisted values fall back
                // to MainScene and Normal.
                ChangeSceneUnit.SceneID = temp1 + "_" + temp2;
            }
            Time.timeScale = 1.0f;
            ChangeSceneUnit.Cmd_ChangeScene();
        }
    }

    /// <summary>
    /// Closes the panel when nothing is selected. Otherwise it expects SelectScoreInfo to be set
    /// together with SelectQuestData.
    /// </summary>
    public void Cmd_QuestInfoShow()
    {
        if (Manager.SelectQuestData == null)
        {
            QuestInfoPanel.SetActive(false);
            return;
        }

        QuestInfoPanel.SetActive(true);
        Score_1.text = Manager.SelectQuestData.StarScore_1.ToString();
        Score_2.text = Manager.SelectQuestData.StarScore_2.ToString();
        Score_3.text = Manager.SelectQuestData.StarScore_3.ToString();
        Star_1.SetActive(false);
        Star_2.SetActive(false);
        Star_3.SetActive(false);
        // The panel's star thresholds are 2, 4 and 6.
        if (Manager.SelectScoreInfo.Score >= 2)
        {
            Star_1.SetActive(true);
        }
        if (Manager.SelectScoreInfo.Score >= 4)
        {
            Star_2.SetActive(true);
        }
        if (Manager.SelectScoreInfo.Score >= 6)
        {
            Star_3.SetActive(true);
        }

        //处理时间变换
        int Seconds = (int)Manager.SelectQuestData.QuestTime;
        int Minutes = 0;
        while (Seconds >= 60)
        {
            Seconds = Seconds - 60;
            Minutes++;
        }
        int temp1 = Minutes % 10;
        int temp2 = ((int)(Minutes - temp1)) / 10;
        QuestTimeImages[0].sprite = WordSprites[temp2];
        QuestTimeImages[1].sprite = WordSprites[temp1];
        temp1 = Seconds % 10;
        temp2 = ((int)(Seconds - temp1)) / 10;
        QuestTimeImages[2].sprite = WordSprites[temp2];
        QuestTimeImages[3].sprite = WordSprites[temp1];
        //处理关卡变换
        int QuestNum = Manager.SelectQuestData.QuestNum;
        if (QuestNum < 10)
        {
            QuestCountImages[0].gameObject.SetActive(true);
            QuestCountImages[0].sprite = WordSprites[QuestNum];
            QuestCountImages[1].gameObject.SetActive(false);
            QuestCountImages[2].gameObject.SetActive(false);
        }
        else if (QuestNum < 100)
        {
            temp1 = QuestNum % 10;
            temp2 = ((int)(QuestNum - temp1)) / 10;
            QuestCountImages[0].gameObject.SetActive(true);
            QuestCountImages[1].gameObject.SetActive(true);
            QuestCountImages[0].sprite = WordSprites[temp2];
            QuestCountImages[1].sprite = WordSprites[temp1];
            QuestCountImages[2].gameObject.SetActive(false);
        }
        else if (QuestNum < 1000)
        {
            temp1 = QuestNum % 10;
            int temp3 = ((int)(QuestNum % 100)) / 10;
            temp2 = ((int)((QuestNum / 100) % 10));
            QuestCountImages[0].gameObject.SetActive(true);
            QuestCountImages[1].gameObject.SetActive(true);
            QuestCountImages[2].gameObject.SetActive(true);
            QuestCountImages[0].sprite = WordSprites[temp2];
            QuestCountImages[1].sprite = WordSprites[temp3];
            QuestCountImages[2].sprite = WordSprites[temp1];
        }
    }
    /// <summary>
    /// With the selection cleared, Cmd_QuestInfoShow hides the panel.
    /// </summary>
    public void Cmd_ButtonDown_BackToSelect()
    {
        Manager.SelectQuestData = null;
        Manager.SelectScoreInfo = null;
        Cmd_QuestInfoShow();
    }
    public void Cmd_ChangeToInfinityMode()
    {
        // The infinity quest and score replace any grid selection, so later screens read the
        // infinity data.
        Manager.SelectQuestData = Manager.RogueCalculator.InfinityQuestData;
        Manager.SelectScoreInfo = Manager.RogueCalculator.InfinityScoreData;
        Time.timeScale = 1.0f;
        string Temp_SceneID = "MainScene";
        // Every range is checked, so if ranges overlap the last matching RogueType decides the
        // scene.
        foreach (RogueType rt in Manager.RogueCalculator.RogueTypeData)
        {
            // The range whose x..y holds the stored layer. If nothing matches, MainScene is loaded.
            if(rt.LayerRange.x <= Manager.RogueCalculator.infinityScore.Layer && rt.LayerRange.y >= Manager.RogueCalculator.infinityScore.Layer)
            {
                Temp_SceneID = rt.SceneID;
            }
        }
        SceneManager.LoadScene(Temp_SceneID, LoadSceneMode.Single);
    }
    /// <summary>
    /// Deletes the saved score file under persistentDataPath/Save if it exists. The manager then
    /// rebuilds quest, score and character data in that order before the reset scene loads.
    /// </summary>
    public void Cmd_ResetScoreData()
    {
        string ScoreData_Path = Path.Combine(Application.persistentDataPath, "Save", "ScoreInfo_F.json");
        if (File.Exists(ScoreData_Path))
        {
            File.Delete(ScoreData_Path);
        }
        //重新激活数据的生成

        Manager.Cmd_BaseQuestDataConfirm();
        Manager.Cmd_QuestScoreConfirm();
        Manager.Cmd_CharacterExpConfirm();

        Time.timeScale = 1.0f;
        SceneManager.LoadScene(ResetSceneID, LoadSceneMode.Single);
    }
    // Update is called once per frame
    void Update()
    {
        // The countdown is set to 2 by Cmd_QuestIconCreat. The scroll position is written once
        // when it reaches zero and not again until the next rebuild.
        if(RefreshScrollPos > 0)
        {
            RefreshScrollPos -= 1;
            if(RefreshScrollPos <= 0)
            {
                Cmd_RefreshPos();
            }
        }
    }
}
