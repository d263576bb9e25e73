/*
 * Drives one food entry button in a WorkShow_Panel. Start fills the icon and name from
 * CurrectFoodInfo, then checks the entry's state against the shared WorkShop_Manager selections.
 * Behaviour splits on Manager.NowSelectLvUpType. In mode 0 the entry is locked unless all its
 * prerequisite upgrade IDs are selected, and picking it writes its FoodID into the MealIDList slot
 * for its FoodType. In mode 1 picking toggles its FoodID in one of three per-type sets, and
 * picking ends with Panel.Cmd_RefreshLvUpInfo.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Spine;
using Spine.Unity;

public class WorkShop_Panel_FoodInfo : MonoBehaviour
{
    // 引用当前工作管理器
    public WorkShop_Manager Manager ;
    // 引用即将序列化的面板
    public WorkShow_Panel Panel ;
    // 当前面板引用的食物数据类
    public FoodTypeData CurrectFoodInfo ;
    // 不可选择状态的遮罩
    public Image UnableSelect_Mask ;
    // 选择标记物
    public Image Select_Mark ;
    // 图标资源
    public Image Icon ;
    // 文本
    public Text Name ;

    void Start()
    {
        // 将图标和文本资源进行赋值
        Icon.sprite = CurrectFoodInfo.FoodIcon ;
        Name.text = CurrectFoodInfo.FoodName ;
        // This check can clear a MealIDList slot and call Panel.Cmd_RefreshLvUpInfo, so Manager
        // and Panel must be assigned before Start runs.
        Cmd_ButtonStatusConfirm();
    }

    void Update()
    {

    }

    // 当按下按钮时，校验自身的状态
    public void Cmd_ButtonStatusConfirm()
    {
        bool ShowUnit;
        // Only types 0 and 1 are handled; any other value leaves both the mask and the selection
        // mark as they were.
        switch (Manager.NowSelectLvUpType) {
            case 0:
                ShowUnit = true ;
                // The entry is available only when every ID in PremiseLvUp is in
                // Manager.SelectLvUpInfo, and an empty PremiseLvUp makes it always available. For
                // example, prerequisites {3, 7} with selections {3} fails at 7 and locks the
                // entry.
                foreach (var item in CurrectFoodInfo.PremiseLvUp)
                {
                    if (!Manager.SelectLvUpInfo.Contains(item)) {
                        ShowUnit = false;
                        break; 
                    }
                }

                if (ShowUnit) {
                    UnableSelect_Mask.enabled = false ;
                } else {
                    UnableSelect_Mask.enabled = true;
                    
                    // 已经不能显示了，但是商品还是解锁的那种
                    if (WorkShop_Manager.Instance.MealIDList[CurrectFoodInfo.FoodType] == CurrectFoodInfo.FoodID) {                        
                        // Resetting the slot to 0 keeps a locked food from staying the chosen
                        // meal. MealIDList is indexed by FoodType, so that value must be a valid
                        // index.
                        WorkShop_Manager.Instance.MealIDList[CurrectFoodInfo.FoodType] = 0 ;

                        // 刷新提前升级描述
                        Panel.Cmd_RefreshLvUpInfo();
                    }
                }

                // 如果存在于列表，开启标记物
                if (WorkShop_Manager.Instance.MealIDList[CurrectFoodInfo.FoodType] == CurrectFoodInfo.FoodID) {
                    Select_Mark.enabled = true;
                } else {
                    Select_Mark.enabled = false ;
                }
            break;

            case 1:
                UnableSelect_Mask.enabled = false ;
                // In this mode the mask is always cleared, and the mark follows membership in the
                // set for this FoodType. FoodType values outside 0 to 2 leave the mark unchanged.
                switch (CurrectFoodInfo.FoodType) { 
                    case 0 :
                        if (Manager.SelectFood_0.Contains(CurrectFoodInfo.FoodID)) {
                            Select_Mark.enabled = true;
                        } else {
                            Select_Mark.enabled = false ;
                        }
                        break ;

                    case 1 :
                        if (Manager.SelectFood_1.Contains(CurrectFoodInfo.FoodID)) {
                            Select_Mark.enabled = true;
                        } else {
                            Select_Mark.enabled = false ;
                        }
                        break ;

                    case 2 :
                        if (Manager.SelectFood_2.Contains(CurrectFoodInfo.FoodID)) {
                            Select_Mark.enabled = true;
                        } else {
                            Select_Mark.enabled = false ;
                        }
                        break ;
                    
                }
            break;
        }
        
    }

    public void Cmd_ButtonDown_Select() {
        switch (Manager.NowSelectLvUpType) {
                case 0:
                    // This relies on the mask state left by the last Cmd_ButtonStatusConfirm. A
                    // locked entry is ignored here, but the panel is still refreshed below.
                    if (!UnableSelect_Mask.enabled) {
                        WorkShop_Manager.Instance.MealIDList[CurrectFoodInfo.FoodType] = CurrectFoodInfo.FoodID ;
                    }      
                break;

                case 1:
                    
                    // FoodID 0 is never toggled, and returning here also skips the panel refresh
                    // at the end.
                    if (CurrectFoodInfo.FoodID == 0) { return ; }
                    
                    switch (CurrectFoodInfo.FoodType) { 
                            case 0 :
                                // This is a toggle: pressing an entry already in the set removes
                                // its ID, and pressing one not in the set adds it.
                                if (Manager.SelectFood_0.Contains(CurrectFoodInfo.FoodID)) {
                                    Manager.SelectFood_0.Remove(CurrectFoodInfo.FoodID);
                                } else {
                                    Manager.SelectFood_0.Add(CurrectFoodInfo.FoodID);
                                }
                                break ;

                            case 1 :
                                if (Manager.SelectFood_1.Contains(CurrectFoodInfo.FoodID)) {
                                    Manager.SelectFood_1.Remove(CurrectFoodInfo.FoodID);
                                } else {
                                    Manager.SelectFood_1.Add(CurrectFoodInfo.FoodID);
                                }
                                break ;

                            case 2 :
                                if (Manager.SelectFood_2.Contains(CurrectFoodInfo.FoodID)) {
                                    Manager.SelectFood_2.Remove(CurrectFoodInfo.FoodID);
                                } else {
                                    Manager.SelectFood_2.Add(CurrectFoodInfo.FoodID);
                                }
                                break ;          
                        }
                break ;
        }

        // This runs after both modes, so the panel redraws after the manager's lists change.
        Panel.Cmd_RefreshLvUpInfo();
    }
}
