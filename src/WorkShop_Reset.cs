using UnityEngine;

public class WorkShop_Reset : MonoBehaviour
{
    
    /// <summary>
    /// Works only in the active workshop while in mode 1. Otherwise the call does nothing.
    /// </summary>
    public void Cmd_ResetQuest() {
        // 仅在工作台激活且处于对应升级模式时允许使用
        if (WorkShop_Manager.Instance.Active && WorkShop_Manager.Instance.NowSelectLvUpType == 1) {
            foreach (var item in WorkShop_Manager.Instance.AllLvUpInfo)
            {
                // Entries flagged UnAbleGet keep their current level.
                if (!item.UnAbleGet) {
                    item.NowLv = 0 ;
                }
            }
        
            // 菜品列表重制
            WorkShop_Manager.Instance.MealIDList[0] = 0 ;
            WorkShop_Manager.Instance.MealIDList[1] = 0 ;
            WorkShop_Manager.Instance.MealIDList[2] = 0 ;

            // Always reads 0 here, so the burger sprites are loaded from the "0" folder.
            int handVal = WorkShop_Manager.Instance.MealIDList[0];
            WorkShop_Manager.Instance.NowSelectBurgerSource_WS = Resources.LoadAll<Sprite>("InventoryIcon/汉堡_操作台/" + handVal.ToString());
        }
    }
}
