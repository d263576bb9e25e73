/*
 * Manages meal experience data: it loads and saves it as JSON, turns total experience into levels
 * and unlocks, adds experience when an item is handed in, rolls a random set of one meal per type
 * and loads the sprites for the chosen burger. It is a singleton reached through Instance that
 * survives scene loads, and the live data it works on are QuestData_Calculator's MealDataList and
 * MealIDList. Cmd_LoadMealInfo resets, loads, then calls Cmd_MealLvConfirm and
 * Cmd_RefreshBurgerSourceInfo in that order. Update rerolls the set once each time
 * QuestEventManager reports a finished quest.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class MenuPanel_MealDataConfirm : MonoBehaviour
{
    public static MenuPanel_MealDataConfirm Instance;

    public bool SetActive;

    [Tooltip("刷新套餐效果")] public bool RefreshSet;
    [Tooltip("套餐列表")] public List<int> SetList;
    [Tooltip("当前选取的汉堡的美术资源")] public Sprite[] NowSelectBurgerSource;

    private void Awake()
    {
        #region 建立实例
        // A second copy removes only this component, leaving its GameObject in the scene.
        if (Instance != null)
        {
            Destroy(this);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);//管理器跨场景保留
        #endregion
    }

    private void Start()
    {
    }

    private void Update()
    {
        if (QuestEventManager.Instance != null)
        {
            #region 刷新套餐
            // RefreshSet latches after the first reroll so the set changes once per finish; it is
            // cleared when QuestFinish turns false again or the quest manager is gone.
            if (QuestEventManager.Instance.QuestFinish == true && RefreshSet == false)
            {
                RefreshSet = true;
                Cmd_RefreshSetInfo();

            }
            if (QuestEventManager.Instance.QuestFinish == false && RefreshSet == true)
            {
                RefreshSet = false;

            }
            #endregion
        }
        else
        {
            RefreshSet = false;
        }
    }

    /// <summary>
    /// Values are reset before anything is read, so guest mode, loadingDevice 1 or a missing file
    /// all end with IDs 0 and zero experience.
    /// </summary>
    public void Cmd_LoadMealInfo()
    {
        #region 加载保存的餐品信息
        //餐品ID初始化
        QuestData_Calculator.Instance.MealIDList[0] = 0;
        QuestData_Calculator.Instance.MealIDList[1] = 0;
        QuestData_Calculator.Instance.MealIDList[2] = 0;

        foreach (MenuData data in QuestData_Calculator.Instance.MealDataList)
        {
            data.MealExp = 0;
            data.NowMealLv = 0;
            data.NowMealExp = 0;
            data.NeedMealExp = 0;

            //解锁情况初始化
            foreach (MealInfo mealInfo in data.MealInfoList)
            {
                mealInfo.Unlock = false;
            }
        }

        //访客存档直接初始化
        if (QuestData_Calculator.Instance.GuestMode == false)
        {
            //加载游玩存档
            if (QuestData_Calculator.Instance.loadingDevice != 1)
            {
                string path = Path.Combine(Application.persistentDataPath, "Save", "MealData.json");

                if (File.Exists(path))
                {
                    // Only the three IDs and each type's MealExp come from the file; level and
                    // progress are recomputed afterwards. Experience is matched by MealType, so
                    // saved types absent from the live list are ignored and live types absent from
                    // the save stay at 0.
                    MenuData_Save menuDataSave = JsonUtility.FromJson<MenuData_Save>(File.ReadAllText(path));

                    //餐品ID确认
                    QuestData_Calculator.Instance.MealIDList[0] = menuDataSave.MealIDList[0];
                    QuestData_Calculator.Instance.MealIDList[1] = menuDataSave.MealIDList[1];
                    QuestData_Calculator.Instance.MealIDList[2] = menuDataSave.MealIDList[2];

                    //总经验确认
                    foreach (MenuData menu in QuestData_Calculator.Instance.MealDataList)
                    {
                        foreach (MenuData tempMenuData in menuDataSave.MealDataList)
                        {
                            if (menu.MealType == tempMenuData.MealType)
                            {
                                menu.MealExp = tempMenuData.MealExp;
                                break;
                            }
                        }
                    }
                }
                else
                {
                    // A missing file is replaced by writing the freshly reset values, so the next
                    // load finds one.
                    Debug.LogError("没有餐品等级信息，新建对应餐品等级存档");
                    //新建存档
                    Cmd_SaveMealInfo();
                }
            }
        }

        //计算餐品等级信息
        Cmd_MealLvConfirm();
        //刷新主界面取用的汉堡材料
        Cmd_RefreshBurgerSourceInfo();
        #endregion
    }

    public void Cmd_SaveMealInfo()
    {
        if(QuestData_Calculator.Instance.GuestMode == true)
        {
            return;
        }

        #region 保存餐品信息
        MenuData_Save menuDataSave = new MenuData_Save();
        menuDataSave.MealIDList = new List<int>();
        //数据装载
        foreach (int a in QuestData_Calculator.Instance.MealIDList)
        {
            menuDataSave.MealIDList.Add(a);
        }
        // The live list itself is assigned rather than copied, so the JSON reflects whatever
        // MealDataList holds at this moment; the IDs are copied into a new list.
        menuDataSave.MealDataList = QuestData_Calculator.Instance.MealDataList;


        //转码
        string jsonString = JsonUtility.ToJson(menuDataSave, true);

        //写入
        if (QuestData_Calculator.Instance.loadingDevice != 1)
        {
            // With loadingDevice 1 nothing is written, matching Cmd_LoadMealInfo, which does not
            // read in that case.
            File.WriteAllText(Path.Combine(Application.persistentDataPath, "Save", "MealData.json"), jsonString);
        }
        #endregion
    }

    /// <summary>
    /// Adds one experience point to the meal type named by the item's ID and saves. Keywords are
    /// tested in order and the first hit wins; an ID with the burger keyword that fails
    /// Cmd_IsBurgerConfirm earns nothing and is not tested for the other keywords. Levels are not
    /// recomputed here but in Cmd_MealLvConfirm.
    /// </summary>
    public static void Cmd_MealExpConfirm(EventUnit_Inventory CurrectInventory)
    {
        #region 餐品经验游标
        //获取种类
        string MealType = "";
        string InventoryID = CurrectInventory.InventoryID;
        if (InventoryID.Contains("汉堡"))
        {
            if (CurrectInventory.Cmd_IsBurgerConfirm())
            {
                MealType = "汉堡";
            }
        }
        else if (InventoryID.Contains("饮料"))
        {
            MealType = "饮料";
        }
        else if (InventoryID.Contains("薯条"))
        {
            MealType = "炸物";
        }

        if (MealType == "")
        {
            return;
        }

        //赋值
        foreach (MenuData data in QuestData_Calculator.Instance.MealDataList)
        {
            if (data.MealType == MealType)
            {
                data.MealExp += 1;
                break;
            }
        }
        //写入
        Instance.Cmd_SaveMealInfo();
        #endregion
    }

    /// <summary>
    /// Rebuilds level, progress and requirement from MealExp alone: level n costs n points, so
    /// level L costs L(L+1)/2 in total. For example MealExp 5 spends 1, then 2, giving level 2 with
    /// 2 of 3 points toward level 3. Levels stop at 100, with any leftover kept in NowMealExp.
    /// Unlock flags are then recomputed from scratch: a meal is unlocked when its UnlockLv is at or
    /// below the level.
    /// </summary>
    public void Cmd_MealLvConfirm()
    {
        #region 餐品等级游标
        foreach (MenuData data in QuestData_Calculator.Instance.MealDataList)
        {
            //餐品等级确认
            data.NowMealLv = 0;
            data.NeedMealExp = 1;
            data.NowMealExp = data.MealExp;
            while (data.NowMealExp >= data.NeedMealExp)
            {
                //确认升级
                data.NowMealExp -= data.NeedMealExp;
                data.NowMealLv += 1;
                data.NeedMealExp += 1;

                if (data.NowMealLv >= 100)
                {
                    break;
                }
            }

            //确认满足等级的材料
            foreach (MealInfo info in data.MealInfoList)
            {
                //清零
                info.Unlock = false;
                //判定
                if (info.UnlockLv <= data.NowMealLv)
                {
                    info.Unlock = true;
                }
            }

        }
        #endregion
    }

    /// <summary>
    /// Picks one random unlocked meal ID per type in the order of MealDataList, and meal ID 4 is
    /// never picked for the first type. The integer Random.Range excludes its maximum, so each
    /// candidate is equally likely, and each type needs at least one candidate for the index to be
    /// valid.
    /// </summary>
    public void Cmd_RefreshSetInfo()
    {
        #region 刷新套餐信息
        SetList = new List<int>();
        List<int> SourceList = new List<int>();
        SourceList.Clear();
        foreach (MealInfo info in QuestData_Calculator.Instance.MealDataList[0].MealInfoList)
        {
            if (info.Unlock == true && info.MealID != 4)
            {
                SourceList.Add(info.MealID);
            }
        }
        SetList.Add(SourceList[Random.Range(0, SourceList.Count)]);

        SourceList.Clear();
        foreach (MealInfo info in QuestData_Calculator.Instance.MealDataList[1].MealInfoList)
        {
            if (info.Unlock == true)
            {
                SourceList.Add(info.MealID);
            }
        }
        SetList.Add(SourceList[Random.Range(0, SourceList.Count)]);

        SourceList.Clear();
        foreach (MealInfo info in QuestData_Calculator.Instance.MealDataList[2].MealInfoList)
        {
            if (info.Unlock == true)
            {
                SourceList.Add(info.MealID);
            }
        }
        SetList.Add(SourceList[Random.Range(0, SourceList.Count)]);
        #endregion
    }

    /// <summary>
    /// Loads every sprite in the Resources folder named after the first chosen meal ID, so it must
    /// be called again whenever MealIDList[0] changes.
    /// </summary>
    public void Cmd_RefreshBurgerSourceInfo()
    {
        int spriteID = QuestData_Calculator.Instance.MealIDList[0];

        NowSelectBurgerSource = Resources.LoadAll<Sprite>("InventoryIcon/汉堡_操作台/" + spriteID.ToString());
    }
}
