/*
 * Turns a burger station into the small variant when the first meal entry is 5. Awake reads the
 * meal list from the same workshop, rogue or quest source as the other meal scripts, then calls
 * Cmd_ChangeMealEffect. That method strips the listed items, lowers the price rate and narrows the
 * art.
 */
using System.Collections.Generic;
using UnityEngine;

public class MealInfo_Burger_Mini : MonoBehaviour
{
    [Tooltip("对应的汉堡仓库")]
    public EventUnit_Inventory CurrectInventory;
    [Tooltip("要移除的物品")]
    public List<string> RemoveItem;
    [Tooltip("范围显示")]
    public UI_IconRangeShow IconRangeShow;
    [Tooltip("汉堡美术元件")]
    public RectTransform BurgerArtRect;

    void Awake()
    {
        int Mode = 0;
        if (WorkShop_Manager.Instance.Active == true)
            Mode = 1;//开发模式
        if (RogueMode_DataTransmitter.Instance.RogueMode_Active == true)
            Mode = 2;//工廠模式
        int[] MealIDList = Mode switch
        {
            1 => WorkShop_Manager.Instance.MealIDList,
            2 => RogueMode_DataTransmitter.Instance.MealIDList,
            _ => QuestData_Calculator.Instance.MealIDList,
        };
        switch (MealIDList[0])
        {
            //大小汉堡
            case 5:
                Cmd_ChangeMealEffect();
                break;
        }
    }

    public void Cmd_ChangeMealEffect()
    {
        //修改效果
        List<Data_Trans> TransList = CurrectInventory.ItemList;
        // Walks backward so that RemoveAt does not shift items not yet checked; every entry whose
        // ID is in RemoveItem is removed.
        for (int i = TransList.Count - 1; i >= 0; i--)
        {
            if (RemoveItem.Contains(TransList[i].ID) == true)
                TransList.RemoveAt(i);
        }
        // A relative change: a rate of 1 becomes 0.5, and a second call would bring it to 0.
        CurrectInventory.PriceRate-=0.5f;

        IconRangeShow.EndPointChangeRange = 6;
        BurgerArtRect.localScale = new Vector3(0.6f, 1f, 1f);
    }
}
