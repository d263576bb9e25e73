/*
 * One meal icon in the edit view: MenuPanel sets Manager and info when creating it, Start shows
 * the icon and dims locked meals, and a click on an unlocked meal is passed back to MenuPanel.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuPanel_MealIcon : MonoBehaviour
{
    [Tooltip("面板脚本")] public MenuPanel Manager;
    [Tooltip("对应的餐品")] public MealInfo info;

    [Tooltip("图标")] public Image Icon;

    public Color LockColor;
    public Image Lock_Show;

    private void Start()
    {
        Icon.sprite = info.MealIcon;

        Lock_Show.enabled = false;
        if(info.Unlock == false)
        {
            Lock_Show.enabled = true;
            Icon.color = LockColor;
        }
    }

    public void Cmd_ButtonDown_Select()
    {
        if(info.Unlock == true)
        {
            Manager.Cmd_ButtonDown_SelectCurrectMeal(info);
        }
    }
}
