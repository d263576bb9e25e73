using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows only the running score in infinity mode.
/// </summary>
public class UI_IncomeShow_Infinity : MonoBehaviour
{
    [Tooltip("引用关卡事件管理器")]
    public QuestEventManager QuestManager;
    [Tooltip("当前得分")]
    public Text NowScore;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        NowScore.text = QuestManager.QuestIncome_Now.ToString();
    }
}
