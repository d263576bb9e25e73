/*
 * Copies the manager's current income and medal income into two text fields every frame.
 */
using UnityEngine;
using UnityEngine.UI;
public class UI_IncomeShow_Icecream : MonoBehaviour
{
    [Tooltip("引用关卡事件管理器")]
    public IceQuestEventManager QuestManager;

    [Tooltip("当前收入")]
    public Text Value_Show;

    [Tooltip("当前勋章收入")]
    public Text Medal_Show;
    // Update is called once per frame
    void Update()
    {
        // medalValue holds the plain income, not the medals.
        int medalValue = QuestManager.QuestIncome_Now;
        Value_Show.text = medalValue.ToString();
        Medal_Show.text = QuestManager.QuestIncome_Medal.ToString();
    }
}
