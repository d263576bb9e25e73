/*
 * Applies the effects of the selected meal IDs to scene objects and guest actions, reading the
 * first three entries of a list taken from the workshop, rogue or quest source. Update runs
 * Cmd_MealEffectInfo_Gear once after loading ends, to set speeds, prices and locked slots. It runs
 * Gear again after a rogue layer goes from status 2 to 0, and calls
 * Cmd_MealEffectInfo_Gear_RealTime every frame while Active. Guest code calls
 * Cmd_MealEffectInfo_Guest for each served item, and Cmd_ChangeOrderToDrink swaps an order entry
 * for the drink order that Gear cached. Burger_Color_ColorID and DrinkOrder carry state between
 * these calls.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.SceneManagement;

#pragma warning disable 0618
public class MealEffectInfo_Manager : MonoBehaviour
{
    [Tooltip("触发数值替换效果的计数")]
    public int StatusEffectCount;
    /// <summary>
    /// Set once Gear has run for the current load; clearing it makes Update run Gear again after
    /// loading.
    /// </summary>
    public bool Active;
    /// <summary>
    /// Latched when the rogue LayerStatus reaches 2, so that a later status 0 causes exactly one
    /// reset.
    /// </summary>
    public bool Prepare;

    #region 炸鱼排单元
    [Header("炸鱼排相关——————————————————————")]
    public EventUnit_AutoChange DeepfriedUnit;
    public Lvup_AutoChangeSpeedUp BurgerSpeedUnit;
    #endregion

    #region 汉堡万花筒单元
    [Header("彩色汉堡相关——————————————————————")]
    [Tooltip("记录的色彩ID")]
    public List<string> Burger_Color_ColorID;
    public string NowSelectBurgerColor;
    #endregion

    #region 夏日特饮单元
    [Header("夏日特饮相关——————————————————————")]
    [Tooltip("饮料订单")]
    public OrderInfo DrinkOrder;
    #endregion

    public static MealEffectInfo_Manager Instance;

    #region Awake
    void Awake()
    {
        // A duplicate destroys only this component, not its GameObject, so Instance keeps the
        // first one.
        if (Instance != null)
            GameObject.Destroy(this);
        else
            Instance = this;

        //初始化给品数量
        StatusEffectCount = 3;

        Burger_Color_ColorID = new List<string>();
    }
    #endregion

    #region Update
    void Update()
    {
        // The rogue layer handling is skipped when the scene has no RogueMode_Manager.
        if (RogueMode_Manager.Instance != null)
        {
            if (RogueMode_Manager.Instance.LayerStatus == 2)
                Prepare = true;

            // Example: status 2 on one frame sets Prepare; when status later reads 0, Active is
            // cleared and the block below applies Gear again once loading is over.
            if (RogueMode_Manager.Instance.LayerStatus == 0 && Prepare == true)
            {
                //这里用来重设Data值(开始游戏)
                Prepare = false;
                Active = false;
            }
        }

        // Waits for LoadBar_Manager to finish loading so that the objects Gear looks up by name
        // exist; RealTime then also runs on this same frame.
        if (!Active && !LoadBar_Manager.Instance.NowLoading)
        {
            Active = true;
            //把资料快取进来
            Cmd_MealEffectInfo_Gear();
        }
        if (Active)
            Cmd_MealEffectInfo_Gear_RealTime();
    }
    #endregion

    public static void Cmd_MealEffectInfo_Gear()
    {
        int Mode = 0;
        // Rogue is checked last, so it wins when both the workshop and the rogue mode are active.
        if (WorkShop_Manager.Instance.Active == true)
            Mode = 1;//开发模式
        if (RogueMode_DataTransmitter.Instance.RogueMode_Active == true)
            Mode = 2;//工廠模式
        // Entries 0, 1 and 2 of the chosen array drive the three switches below, so the array
        // needs at least three entries.
        int[] MealIDList = Mode switch
        {
            1 => WorkShop_Manager.Instance.MealIDList,
            2 => RogueMode_DataTransmitter.Instance.MealIDList,
            _ => QuestData_Calculator.Instance.MealIDList,
        };
        // Case 3 sets UnableUse on four named slots, the first only when NowPlayMap is not 3. Case
        // 4 doubles the meal speed of four griddles, and case 5 locks up to four slots. Each
        // lookup is skipped when its object is absent.
        switch (MealIDList[0])
        {
            //全都不会坏
            case 3:
                if (QuestData_Calculator.Instance.NowPlayMap != 3 && GameObject.Find("番茄槽") != null)
                    GameObject.Find("番茄槽").GetComponent<EventUnit_Inventory>().UnableUse = true;

                if (GameObject.Find("洋葱槽") != null)
                    GameObject.Find("洋葱槽").GetComponent<EventUnit_Inventory>().UnableUse = true;

                if (GameObject.Find("腌菜槽") != null)
                    GameObject.Find("腌菜槽").GetComponent<EventUnit_Inventory>().UnableUse = true;

                if (GameObject.Find("芝士栏") != null)
                    GameObject.Find("芝士栏").GetComponent<EventUnit_Inventory>().UnableUse = true;

                break;
            //烤盘加速
            case 4:

                if(GameObject.Find("一号烤盘") != null)
                    GameObject.Find("一号烤盘").GetComponent<EventUnit_AutoChange>().ChangeSpeed_Meal = 2f;//烤盘加速

                if (GameObject.Find("二号烤盘") != null)
                    GameObject.Find("二号烤盘").GetComponent<EventUnit_AutoChange>().ChangeSpeed_Meal = 2f;//烤盘加速

                if (GameObject.Find("三号烤盘") != null)
                    GameObject.Find("三号烤盘").GetComponent<EventUnit_AutoChange>().ChangeSpeed_Meal = 2f;//烤盘加速

                if (GameObject.Find("四号烤盘") != null)
                    GameObject.Find("四号烤盘").GetComponent<EventUnit_AutoChange>().ChangeSpeed_Meal = 2f;//烤盘加速

                // Only burger counters that pass Cmd_IsBurgerConfirm lose half a price rate, 1.0
                // becoming 0.5; set, not subtracted, since rogue floors run this again.
                foreach (EventUnit_Inventory Inventory in GlobalInventory.Instance.InventoryList)
                {
                    if (Inventory.InventoryID.Contains("汉堡_操作台") && Inventory.Cmd_IsBurgerConfirm() == true)
                        Inventory.PriceRate = 0.5f;
                }
                break;
            //上菜速度
            case 5:
                //没东西坏
                if (QuestData_Calculator.Instance.NowPlayMap != 3)
                {
                    if (GameObject.Find("生菜槽") != null)
                        GameObject.Find("生菜槽").GetComponent<EventUnit_Inventory>().UnableUse = true;

                    if (GameObject.Find("番茄槽") != null)
                        GameObject.Find("番茄槽").GetComponent<EventUnit_Inventory>().UnableUse = true;
                }

                if (GameObject.Find("洋葱槽") != null)
                    GameObject.Find("洋葱槽").GetComponent<EventUnit_Inventory>().UnableUse = true;

                if (GameObject.Find("腌菜槽") != null)
                    GameObject.Find("腌菜槽").GetComponent<EventUnit_Inventory>().UnableUse = true;
                break;
        }
        //饮料
        if (MealIDList[1] == 1)
        {
            //订单转饮料:初始化饮料订单
            Instance.DrinkOrder = OrderManager.Instance.Cmd_DrinkOrder();
        }

        //薯条
        switch (MealIDList[2])
        {
            // The third entry 1 doubles both the fryer's meal speed and its punish speed. Case 2
            // changes nothing here; its effect is applied in Cmd_MealEffectInfo_Guest.
            case 1:
                GameObject.Find("炸薯条机").GetComponent<EventUnit_AutoChange>().ChangeSpeed_Meal = 2f;//炸加速
                GameObject.Find("炸薯条机").GetComponent<EventUnit_AutoChange>().PunishSpeed_Meal = 2f;//懲罰炸加速
                break;
            case 2:
                break;
            case 3:
                // The fryer runs at half speed while every fries counter sells at a price rate of
                // 2.
                GameObject.Find("炸薯条机").GetComponent<EventUnit_AutoChange>().ChangeSpeed_Meal = 0.5f;//炸加速
                foreach (EventUnit_Inventory Inventory in GlobalInventory.Instance.InventoryList)
                {
                    if (Inventory.InventoryID.Contains("薯条_操作台"))
                    {
                        //薯条价格
                        Inventory.PriceRate = 2f;
                    }
                }
                break;
            case 4://炸魚排改版
                // The fries price moves on the first run only; rogue floors run this again.
                bool FirstRun = Instance.DeepfriedUnit == null;
                // Cmd_MealEffectInfo_Gear_RealTime uses both of these references every frame.
                Instance.DeepfriedUnit = GameObject.Find("炸薯条机").GetComponent<EventUnit_AutoChange>();
                Instance.BurgerSpeedUnit = GameObject.Find("序列化脚本_肉饼").GetComponent<Lvup_AutoChangeSpeedUp>();
                Instance.DeepfriedUnit.ChangeSpeed_Meal = 0.5f;//炸加速
                int ExtraPrice = 0;
                float Rate = 1f;
                // Takes ExtraPrice and PriceRate from the first burger counter only; with none
                // they stay 0 and 1.
                foreach (EventUnit_Inventory Inventory in GlobalInventory.Instance.InventoryList)
                {
                    if (Inventory.InventoryID.Contains("汉堡_操作台"))
                    {
                        ExtraPrice = Inventory.ExtraPrice;
                        Rate = Inventory.PriceRate;
                        break;
                    }
                }
                // Example: a burger ExtraPrice of 0 becomes 1, so on the first run the fries
                // BasePrice moves by 1 - 3 = -2. The fries rate copies the burger rate, which is
                // 0.5 when the first entry's case 4 ran above.
                ExtraPrice++;
                foreach (EventUnit_Inventory Inventory in GlobalInventory.Instance.InventoryList)
                {
                    if (Inventory.InventoryID.Contains("薯条_操作台"))
                    {
                        //薯条价格
                        if (FirstRun) Inventory.BasePrice += ExtraPrice - 3;
                        Inventory.PriceRate = Rate;
                    }
                }
                break;
        }
    }

    public static void Cmd_MealEffectInfo_Gear_RealTime()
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
        // With the third entry 4, the fryer speed follows BurgerSpeedUnit.BaseSpeed on every
        // frame; this relies on Gear's case 4 having filled both references, which Update ensures
        // by running Gear first.
        if (MealIDList[2] == 4)
        {
            Instance.DeepfriedUnit.ChangeSpeed = Instance.BurgerSpeedUnit.BaseSpeed;
        }
    }

    /// <summary>
    /// Classifies the inventory by a substring of its ID, with burger checked first, then applies
    /// the matching MealIDList entry to the guest's action. A burger item that fails
    /// Cmd_IsBurgerConfirm leaves Type empty and returns without checking the other kinds.
    /// </summary>
    public static void Cmd_MealEffectInfo_Guest(GuestAction Action, EventUnit_Inventory Inventory)
    {
        //先判断是薯条还是汉堡还是饮料
        string Type = "";

        string InventoryID = Inventory.InventoryID;
        if (InventoryID.Contains("汉堡"))
        {
            if (Inventory.Cmd_IsBurgerConfirm() == true)
                Type = "汉堡";
        }
        else if (InventoryID.Contains("饮料"))
        {
            Type = "饮料";
        }
        else if (InventoryID.Contains("薯条"))
        {
            Type = "炸物";
        }
        if (Type == "")
            return;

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
        if (Type == "汉堡")
        {
            switch (MealIDList[0])
            {
                //彩色汉堡
                case 1:
                    // A color not yet in Burger_Color_ColorID is recorded and adds 1 ExtraPrice to
                    // every confirmed burger counter and shelf, and to fries counters when the
                    // third entry is 4; three distinct colors give +3. A repeated color adds
                    // nothing, but the burger picks a new color either way.
                    if (Inventory.GetComponent<MealInfo_Burger_Color>() != null)
                    {
                        if (Instance.Burger_Color_ColorID.Contains(Inventory.GetComponent<MealInfo_Burger_Color>().SelectColor) == false)
                        {
                            Instance.Burger_Color_ColorID.Add(Inventory.GetComponent<MealInfo_Burger_Color>().SelectColor);
                            bool FryBuff = false;
                            if (MealIDList[2] == 4)
                                FryBuff = true;
                            //加元素
                            foreach (EventUnit_Inventory item in GlobalInventory.Instance.InventoryList)
                            {
                                if ((item.InventoryID.Contains("汉堡_操作台") || item.InventoryID.Contains("汉堡_货架")) && item.Cmd_IsBurgerConfirm())
                                    item.ExtraPrice++;

                                if (FryBuff && item.InventoryID.Contains("薯条_操作台"))
                                    item.ExtraPrice++;
                            }
                        }
                        Inventory.GetComponent<MealInfo_Burger_Color>().Cmd_ChangeColor();
                    }
                    break;
                //脏汉堡
                case 2:
                    // Cases 2 and 3 only set flags on the guest's action.
                    Action.GetDirtyBurger = true;
                    break;
                //乱斗汉堡
                case 3:
                    Action.GetJungleBurger = true;
                    break;
            }
        }
        else if (Type == "饮料")
        {
            switch (MealIDList[1])
            {
                //饮料变饮料
                case 1:
                    // Range(0, 100) with ints yields 0 to 99, so a value below 10 is a 10% chance.
                    if(UnityEngine.Random.Range(0, 100)<10)
                        Action.Drink_Change = true;
                    break;
                //饮料办电击
                case 2:
                    if (UnityEngine.Random.Range(0, 100) < 10)
                        Action.DrinkStun = true;
                    break;
                //获得支数
                case 3:
                    // Cases 3 and 4 add to DrinkValue and set BackForOrder: 10 for +1, 40 for +2.
                    Action.DrinkValue += 1;
                    Action.DrinkValuePlus = true;
                    Action.BackForOrder = 10;
                    break;
                //获得支数(多)
                case 4:
                    Action.DrinkValue += 2;
                    Action.DrinkValuePlus = true;
                    Action.BackForOrder = 40;
                    break;
                //薯条兼饮料加速(防误触)
                case 5:
                    // Skipped in SkillMode; otherwise Timer drops by a tenth of KeepTime, so 3
                    // when KeepTime is 30.
                    if (Action.SkillMode == true)
                        break;
                    Action.Timer -= Action.KeepTime / 10f;
                    break;
            }
        }
        else if (Type == "炸物")
        {
            //珊瑚功能
            if (MealIDList[2] == 2)
                Action.GetCoral = true;
        }
    }
    /// <summary>
    /// Replaces one random non-drink entry of the guest's order with a copy of DrinkOrder, so Gear
    /// must already have set DrinkOrder. An order made only of drinks is left unchanged.
    /// </summary>
    public void Cmd_ChangeOrderToDrink(GuestAction Action)
    {
        #region 替换订单
        List<OrderInfo> NoSelectList = new List<OrderInfo>();
        //抽取替换非饮料为饮料
        foreach (OrderInfo Info in Action.GuestOrder.Info)
        {
            if (Info.OrderType.Contains("饮料") == false)
                NoSelectList.Add(Info);
        }

        if (NoSelectList.Count > 0)
        {
            OrderInfo RemoveInfo = NoSelectList[UnityEngine.Random.Range(0, NoSelectList.Count)];

            // The copy is appended at the end rather than at the removed entry's position, and the
            // order UI is then redrawn.
            Action.GuestOrder.Info.Remove(RemoveInfo);

            OrderInfo Info = OrderInfo.Cmd_Copy(DrinkOrder);
            Action.GuestOrder.Info.Add(Info);

            Action.GetComponentInChildren<GuestAction_UI_Order>().Cmd_ShowOrderInfo();
        }
        #endregion
    }
}
#pragma warning restore 0618
