/*
 * One meal type summary on the main view: MenuPanel fills CurrectMenuData and CurrectMeal and then
 * calls Cmd_RefreshIconInfo to show the icon, level and progress; a click opens the edit view for
 * MealType.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuPanel_TypeSelectIcon : MonoBehaviour
{
    [Tooltip("引用菜单管理器")] public MenuPanel Manager;
    [Tooltip("餐品类型")] public string MealType;
    public MenuData CurrectMenuData;
    [Tooltip("对应的餐品")] public MealInfo CurrectMeal;

    [Tooltip("刷新图标信息")]
    public Image CurrectIcon;
    public Text Lv;
    public Image NowExp;

    public void Cmd_RefreshIconInfo()
    {
        CurrectIcon.sprite = CurrectMeal.MealIcon;
        Lv.text = CurrectMenuData.NowMealLv.ToString();
        NowExp.fillAmount = ((float)CurrectMenuData.NowMealExp / (float)CurrectMenuData.NeedMealExp);
    }

    public void Cmd_ButtonDown_EditCurrectMeal()
    {
        Manager.Cmd_PanelStatusConfirm(MealType);
    }
}
