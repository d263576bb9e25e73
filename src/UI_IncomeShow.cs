/*
 * Shows level income as a fill bar and a number, and places three star markers along the line from
 * UIPos[0] to UIPos[1]. Each star sits at its star score's share of the third star score. Start
 * builds the stars once from the selected quest data and records their scores in ScoreValues. Each
 * star then lights itself by comparing its Rate with current income.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_IncomeShow : MonoBehaviour
{
    [Tooltip("引用关卡事件管理器")]
    public QuestEventManager QuestManager;
    [Tooltip("当前收入进度条")]
    public Image Income_Bar;
    [Tooltip("星星预制体")]
    public GameObject Star_Prefab;
    [Tooltip("星星预制体存储网格")]
    public GameObject Star_Grid;
    public List<RectTransform> UIPos;
    public List<int> ScoreValues;
    [Tooltip("艺术字资源")]
    public Text Value_Show;


    // Start is called before the first frame update
    void Start()
    {
        // Removes any children already in the grid so only the three stars built below remain.
        // Destroy takes effect at the end of the frame.
        for (int i = Star_Grid.transform.childCount - 1; i >= 0; i--)
        {
            Destroy(Star_Grid.transform.GetChild(i).gameObject);
        }
        ScoreValues = new List<int>();
        // The float casts avoid integer division. For example, StarScore_1 100 and StarScore_3 400
        // give a Rate of 0.25, placing the first star a quarter of the way along.
        float Rate = (float)QuestData_Calculator.Instance.SelectQuestData.StarScore_1 / (float)QuestData_Calculator.Instance.SelectQuestData.StarScore_3;
        // Vector2.Lerp clamps the rate to 0..1, so a star score above StarScore_3 lands on
        // UIPos[1].
        Vector2 TargetPos = Vector2.Lerp(UIPos[0].anchoredPosition, UIPos[1].anchoredPosition, Rate);
        GameObject Prefab = Instantiate(Star_Prefab, Star_Grid.transform);
        // The star prefab compares this Rate against live income each frame to pick its sprite.
        Prefab.GetComponent<UI_IncomeShow_Star>().Rate = Rate;
        Prefab.GetComponent<UI_IncomeShow_Star>().CurrectIncome = QuestData_Calculator.Instance.SelectQuestData.StarScore_1;
        Prefab.GetComponent<RectTransform>().anchoredPosition = TargetPos;
        ScoreValues.Add(QuestData_Calculator.Instance.SelectQuestData.StarScore_1);

        Rate = (float)QuestData_Calculator.Instance.SelectQuestData.StarScore_2 / (float)QuestData_Calculator.Instance.SelectQuestData.StarScore_3;
        TargetPos = Vector2.Lerp(UIPos[0].anchoredPosition, UIPos[1].anchoredPosition, Rate);
        Prefab = Instantiate(Star_Prefab, Star_Grid.transform);
        Prefab.GetComponent<UI_IncomeShow_Star>().Rate = Rate;
        Prefab.GetComponent<UI_IncomeShow_Star>().CurrectIncome = QuestData_Calculator.Instance.SelectQuestData.StarScore_2;
        Prefab.GetComponent<RectTransform>().anchoredPosition = TargetPos;
        ScoreValues.Add(QuestData_Calculator.Instance.SelectQuestData.StarScore_2);

        // StarScore_3 divided by itself gives 1, so the third star sits exactly at UIPos[1].
        Rate = (float)QuestData_Calculator.Instance.SelectQuestData.StarScore_3 / (float)QuestData_Calculator.Instance.SelectQuestData.StarScore_3;
        TargetPos = Vector2.Lerp(UIPos[0].anchoredPosition, UIPos[1].anchoredPosition, Rate);
        Prefab = Instantiate(Star_Prefab, Star_Grid.transform);
        Prefab.GetComponent<UI_IncomeShow_Star>().Rate = Rate;
        Prefab.GetComponent<UI_IncomeShow_Star>().CurrectIncome = QuestData_Calculator.Instance.SelectQuestData.StarScore_3;
        Prefab.GetComponent<RectTransform>().anchoredPosition = TargetPos;
        ScoreValues.Add(QuestData_Calculator.Instance.SelectQuestData.StarScore_3);
    }

    // Update is called once per frame
    void Update()
    {
        // The bar's full mark is QuestManager.QuestIncome. For example, 60 earned of 120 fills
        // half the bar.
        Income_Bar.fillAmount = (float)QuestManager.QuestIncome_Now / (float)QuestManager.QuestIncome;

        //数字显示部分
        int ShowValue = QuestManager.QuestIncome_Now;
        Value_Show.text = ShowValue.ToString();
    }
}
