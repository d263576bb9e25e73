/*
 * A mode-select button in the map-select screen. On start it works out whether its mode is
 * unlocked. Each frame it plays the selected or the default animation by comparing PlayMode with
 * the calculator's NowPlayMode. On press it switches the shared NowPlayMode and asks the
 * map-select manager to refresh. A mode unlocks only when every quest of a lower play mode has a
 * score record of 2 or more.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuestData_ChangePlayMode : MonoBehaviour
{
    [Tooltip("引用关卡按钮生成器")]public MapSelect_Manager Manager;
    [Tooltip("游戏模式")]public int PlayMode;
    [Tooltip("此游戏模式是否已解锁")]public bool PlayModeUnlock;

    [Header("UI相关")]
    [Tooltip("能否选取的标志")]public Image LockMark;
    [Tooltip("选取状态显示")]public Image Select_Show;
    public Animator Select_Ani;
    // Start is called before the first frame update
    void Start()
    {
        // The unlock state has to be worked out before the lock mark is shown or hidden below.
        Cmd_UnlockConfirm();
        LockMark.enabled = true;
        if (PlayModeUnlock == true)
        {
            LockMark.enabled = false;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if(QuestData_Calculator.Instance.NowPlayMode == PlayMode)
        {
            Select_Ani.Play("模式选择_选中");
        }
        else
        {
            Select_Ani.Play("模式选择_默认");
        }
    }

    /// <summary>
    /// Starts from unlocked and clears the flag at the first quest of a lower mode whose score
    /// record is missing or below 2. Example: with PlayMode 2, a mode-1 quest scored 1 keeps this
    /// mode locked, while quests of mode 2 or higher are never checked.
    /// </summary>
    public void Cmd_UnlockConfirm()
    {
        PlayModeUnlock = true;
        foreach (QuestData qd in QuestData_Calculator.Instance.AllQuestData)
        {
            if (qd.PlayMode < PlayMode)
            {
                ScoreInfo Score = QuestData_Calculator.Instance.Cmd_FindCurrectScore(qd.TrueQuestNum);
                if (Score == null)
                {
                    Debug.LogError("没有对应关卡的得分数据！请排查！关卡ID：" + qd.TrueQuestNum.ToString());
                    PlayModeUnlock = false;
                    return;
                }
                if (Score.Score < 2)
                {
                    PlayModeUnlock = false;
                    return;
                }
            }
        }
    }

    public void Cmd_ChangePlayMode()
    {
        // Ignores presses on a locked mode and on the mode already active, so the map refresh only
        // runs on a real change.
        if(PlayModeUnlock == true && QuestData_Calculator.Instance.NowPlayMode != PlayMode)
        {
            QuestData_Calculator.Instance.NowPlayMode = PlayMode;
            Manager.Cmd_RefreshMapStatus();
        }
    }
}
