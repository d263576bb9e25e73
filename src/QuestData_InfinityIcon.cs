/*
 * A button for infinity mode on the quest screen. Its photo shows whether AbleSelect is set.
 * Pressing it while selectable sets PlayMode to 1, records its sibling index as NowPlayQuest, and
 * hands off to the icon creator, which picks and loads the infinity scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class QuestData_InfinityIcon : MonoBehaviour
{
    [Tooltip("引用管理器")]public QuestData_Calculator Manager;
    [Tooltip("引用按钮生成器")] public QuestData_IconCreator IconCreator;
    [Tooltip("关卡名称显示")]public Text QuestShow;
    [Tooltip("对应的关卡数据")] public QuestData CurrectData;
    [Tooltip("对应的分数数据")] public ScoreInfo CurrectScore;
    [Tooltip("关卡类型。0：普通关  1：沙滩关  2：深海关")] public int QuestType;

    [Tooltip("相框金边")]public GameObject GoldOutLine;
    [Tooltip("相框")]public Image PhotoFrame;
    [Tooltip("相框颜色")]public List<Color> PhotoFrame_Colors;
    [Tooltip("照片")]public Image Photo;
    [Tooltip("照片种类")]public List<Sprite> PhotoType;

    [Tooltip("能否选取此关卡")]public bool AbleSelect;
    [Tooltip("比对是否解锁的关卡")]public int CompareQuest;
    // Start is called before the first frame update
    void Start()
    {
        // AbleSelect has to be set before Start runs, because the photo is chosen once here and
        // never refreshed.
        if(AbleSelect == true)
        {
            Photo.sprite = PhotoType[0];
        }
        else
        {
            Photo.sprite = PhotoType[1];
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public void Cmd_ButtonDown_SelectQuest()
    {
        if(AbleSelect == true)
        {
            QuestData_Calculator.Instance.PlayMode = 1;
            // The creator later divides this index by the grid's child count to get the scroll
            // position when the grid is first built.
            QuestData_Calculator.Instance.NowPlayQuest = this.gameObject.transform.GetSiblingIndex();
            IconCreator.Cmd_ChangeToInfinityMode();
        }
    }
}
