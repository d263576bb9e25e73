/*
 * Shows the rogue-mode score target from RogueMode_Manager, as current and target numbers plus a
 * fill bar. When QuestTarget is zero or below, the score text is hidden and the bar is shown full.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_IncomeShow_Rogue : MonoBehaviour
{
    [Tooltip("引用关卡事件管理器")]
    public RogueMode_Manager Manager;
    [Tooltip("得分信息")]
    public GameObject ScoreInfo;
    [Tooltip("当前得分")]
    public Text NowScore;
    [Tooltip("目标得分")]
    public Text TargetScore;
    [Tooltip("得分进度")]
    public Image TargetBar;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // A zero or negative target means there is no score goal; this also keeps the division
        // below from using a zero divisor.
        if(Manager.QuestTarget <= 0)
        {
            ScoreInfo.SetActive(false);
            TargetBar.fillAmount = 1;
        }
        else
        {
            // Only calls SetActive when the info is hidden, instead of on every frame.
            if (ScoreInfo.activeSelf == false)
            {
                ScoreInfo.SetActive(true);
            }
            NowScore.text = Manager.NowTarget.ToString();
            TargetScore.text = Manager.QuestTarget.ToString();
            if (Manager.QuestTarget != 0)
            {
                // For example, NowTarget 30 against QuestTarget 120 gives a fill of 0.25.
                TargetBar.fillAmount = (float)Manager.NowTarget / (float)Manager.QuestTarget;
            }
        }
    }
}
