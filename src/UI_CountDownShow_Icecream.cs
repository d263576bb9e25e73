/*
 * Shows the in-game clock and day for the ice-cream level. Start picks the day number from the
 * selected quest data, defaulting to 1, and each Update maps the share of QuestTimer over
 * QuestTime onto the WorkTime minute range and prints it as a 12-hour time plus a part-of-day
 * label.
 */
using UnityEngine;
using UnityEngine.UI;
public class UI_CountDownShow_Icecream : MonoBehaviour
{
    [Tooltip("引用冰淇淋关卡事件管理器")]
    public IceQuestEventManager QuestManager;

    [Tooltip("当前天数")]
    public int Time_Day;

    [Tooltip("日期显示文本")]
    public Text DailyText;

    [Tooltip("时间显示文本")]
    public Text TimeText;
    
    [Tooltip("动画表现")]
    public Animator TimerAni;
    
    [Tooltip("触发呼吸")]
    public bool BreathAni_Active;
    
    [Tooltip("呼吸强化")]
    public bool BreathAni_PowerUp;

    [Tooltip("工作时间。前面是开始时间，后面是打烊时间，需要换算成分钟。\n例：9点00→540分钟,21点00→1260分钟")]
    public Vector2 WorkTime;
    // Start is called before the first frame update
    void Start()
    {
        BreathAni_Active = false;
        BreathAni_PowerUp = false;

        if (QuestData_Calculator.Instance != null &&
            QuestData_Calculator.Instance.SelectQuestData != null)
        {
            Time_Day = QuestData_Calculator.Instance.SelectQuestData.QuestNum;
        }
        else
        {
            Time_Day = 1;
        }
    }

    // Update is called once per frame
    void Update()
    {
        float Per = QuestManager.QuestTimer/QuestManager.QuestTime;

        // Mathf.Lerp clamps the fraction to 0..1 and the cast truncates; with WorkTime (540, 1260)
        // and half the time gone this gives 900 minutes, shown as 03:00 下午.
        int TimerTotalMinu = (int)Mathf.Lerp(WorkTime.x, WorkTime.y, Per);

        int Hour = (TimerTotalMinu) / 60;

        int Minu = TimerTotalMinu - (Hour * 60);

        int Hour_Name = Hour;

        // Only hours above 12 wrap, so noon still reads 12.
        if (Hour>12)
        {
            Hour_Name = Hour - 12;
        }

        string HourToShow = "";
        string MinuToShow = "";
        string DailyToShow = "";
        
        if (Hour_Name < 10) { HourToShow = "0" + Hour_Name; }
        else { HourToShow = Hour_Name.ToString(); }

        if (Minu < 10) { MinuToShow = "0" + Minu; }
        else { MinuToShow = Minu.ToString(); }

        // The label uses the 24-hour Hour, not the wrapped display hour.
        if (Hour<12)
        {
            DailyToShow = "早上";
        }
        else if (Hour<14)
        {
            DailyToShow = "中午";
        }
        else if (Hour < 18)
        {
            DailyToShow = "下午";
        }
        else
        {
            DailyToShow = "晚上";
        }

        DailyText.text = "第"+Time_Day +"天"+ DailyToShow;
        TimeText.text = HourToShow + ":" + MinuToShow; 
    }
}
