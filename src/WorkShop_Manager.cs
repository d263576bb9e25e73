/*
 * Keeps a single persistent set of level-editor settings, lets the player change them, saves them
 * to a text code, loads them back from such a code, and starts a level built from them. Most
 * numeric settings are stored as rates from 0 to 1, and Mathf.Lerp maps each rate into its Range_
 * pair to give a NowValue_ field. Selections of guests, upgrades and foods are kept as lists of
 * IDs, checked against QuestEventList, AllLvUpInfo and AllFoodList. Cmd_CombieStatus reads only
 * the NowValue_ fields, so Cmd_ValueConfirm, Cmd_ScoreConfirm_Normal and Cmd_GuestOrderRateConfirm
 * must run first. Cmd_EnterGameConfirm hands the result to QuestData_Calculator and, in one
 * upgrade mode, to RogueMode_DataTransmitter, then switches scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using UnityEngine.SceneManagement;
using TMPro;
using Spine;
using System.Linq;
using Random = UnityEngine.Random;
using Slider = UnityEngine.UI.Slider;

public class WorkShop_Manager : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to run Awake; any later copy removes itself, so all callers share
    /// this one object and its settings.
    /// </summary>
    [Tooltip("单例化工坊管理器")]
    public static WorkShop_Manager Instance;
    [Tooltip("场景切换组件")]
    public GC_ChangeScene ChangeSceneUnit;

    //------------------------------------------------------------基础页面开关-----------------------------------------------------//
    //是否开启了转场界面
    public bool Open;
    //是否为初次读取
    public bool FirstLoad;
    /// <summary>
    /// Latch that lets Update raise FirstLoad only once, on the first frame after the loading bar
    /// stops, and never force it true again afterwards.
    /// </summary>
    private bool FirstLoad_Active;

    [Tooltip("当前是否开启了工坊界面")]
    public int NowOpenType;
    [Tooltip("当前编辑的界面")]
    public int NowEditPanel;

    //关卡基础信息——配置
    [Header("关卡基础信息编辑————————————————")]
    [Tooltip("现在选取的模式")]
    public int NowSelectMode;
    [Tooltip("现在选取的地图")]
    public int NowSelectMap;
    [Header("————————————————")]
    [Tooltip("数值范围_时间")]
    public Vector2Int Range_Time;
    [Tooltip("时间_范围百分比")]
    public float NowRate_Time;
    [Tooltip("当前数值_时间")]
    public int NowValue_Time;
    [Header("————————————————")]
    [Tooltip("数值范围_时间")]
    public Vector2Int Range_RefreshTime;
    [Tooltip("顾客列表刷新时间_范围百分比")]
    public float NowRate_RefreshTime;
    [Tooltip("当前数值_时间")]
    public int NowValue_RefreshTime;
    [Header("————————————————")]
    [Tooltip("数值范围_普通顾客数量")]
    public Vector2Int Range_NormalGuest;
    [Tooltip("普通顾客数量_范围百分比")]
    public float NowRate_NormalGuest;
    [Tooltip("当前数值_时间")]
    public int NowValue_NormalGuest;
    [Header("————————————————")]
    [Tooltip("数值范围_特殊顾客数量")]
    public Vector2Int Range_SPGuest;
    [Tooltip("特殊顾客数量_范围百分比")]
    public float NowRate_SPGuest;
    [Tooltip("当前数值_时间")]
    public int NowValue_SPGuest;
    [Header("————————————————")]
    [Tooltip("数值范围_顾客订单数")]
    public Vector2Int Range_GuestOrder;
    [Tooltip("顾客订单数_范围百分比")]
    public float NowRate_GuestOrder;
    [Tooltip("订单的数值范围")]
    public List<GuestOrderRangeInfo> GuestOrderRangeList;
    [Header("————————————————")]
    [Tooltip("数值范围_目标一星得分")]
    public Vector2Int Range_Score_Lv1;
    [Tooltip("目标一星得分_范围百分比")]
    public float NowRate_Score_Lv1;
    [Tooltip("当前数值_目标一星得分")]
    public int NowValue_Score_Lv1;
    [Header("————————————————")]
    [Tooltip("数值范围_目标二星得分")]
    public Vector2Int Range_Score_Lv2;
    [Tooltip("目标二星得分_范围百分比")]
    public float NowRate_Score_Lv2;
    [Tooltip("当前数值_目标二星得分")]
    public int NowValue_Score_Lv2;
    [Header("————————————————")]
    [Tooltip("数值范围_目标三星得分")]
    public Vector2Int Range_Score_Lv3;
    [Tooltip("目标三星得分_范围百分比")]
    public float NowRate_Score_Lv3;
    [Tooltip("当前数值_目标三星得分")]
    public int NowValue_Score_Lv3;
    [Header("————————————————")]
    [Tooltip("数值范围_目标小费得分")]
    public Vector2Int Range_Score_Tip;
    [Tooltip("目标小费得分_范围百分比")]
    public float NowRate_Score_Tip;
    [Tooltip("当前数值_目标小费得分")]
    public int NowValue_Score_Tip;
    [Header("————————————————")]
    [Tooltip("数值范围_目标点赞得分")]
    public Vector2Int Range_Score_Like;
    [Tooltip("目标点赞得分_范围百分比")]
    public float NowRate_Score_Like;
    [Tooltip("当前数值_目标点赞得分")]
    public int NowValue_Score_Like;
    [Header("————————————————")]
    [Tooltip("数值范围_顾客耐心损耗")]
    public Vector2Int Range_Patience;
    [Tooltip("顾客耐心损耗_范围百分比")]
    public float NowRate_Patience;
    [Tooltip("当前数值_顾客耐心损耗")]
    public int NowValue_Patience;

    //角色与汉堡信息——配置
    [Header("角色基础信息编辑————————————————")]
    [Tooltip("关卡事件信息列表")]
    public List<QuestEventInfo> QuestEventList;
    [Tooltip("当前选取的客人的列表")]
    public List<int> SelectGuestList;
    [Tooltip("允许出现相同顾客")]
    public int AbleSameGuest;

    //关卡信息-升级项记录
    [Header("关卡升级项信息编辑————————————————")]
    [Tooltip("现在选取的升级模式")]
    public int NowSelectLvUpType;
    [Tooltip("现在选取的厨师")]
    public int NowSelectCookerType;
    [Tooltip("现在选取的升级项")]
    public List<int> SelectLvUpInfo;
    [Tooltip("随机升级模式下，可随机出来的汉堡")]
    public List<int> SelectFood_0;
    [Tooltip("随机升级模式下，可随机出来的饮料")]
    public List<int> SelectFood_1;
    [Tooltip("随机升级模式下，可随机出来的炸物")]
    public List<int> SelectFood_2;
    [Tooltip("随机升级模式下，当前获得的升级项")]
    public List<int> NowGetLvUpInfo_Random;
    [Tooltip("工坊模式记录的升级项信息")]
    public List<LvUpInfo> AllLvUpInfo;
    [Tooltip("所有食物的信息")]
    public List<FoodTypeData> AllFoodList;
    [Tooltip("当前选取的食物的类型")]
    public int[] MealIDList;
    [Tooltip("工坊模式下选取的汉堡的美术资源")]
    public Sprite[] NowSelectBurgerSource_WS;

    //触发
    [Tooltip("临时变量：触发")]
    public bool Active;
    public bool Use;

    // ——————————————————关卡数据占位符——————————————————//
    [Tooltip("工坊关卡数据")]
    public QuestData WorkshopQuestData;
    [Tooltip("工坊关卡得分占位符")]
    public ScoreInfo WorkshopQuestScore;

    //——————————————————输出的关卡数据——————————————————//
    [Tooltip("输出的关卡数据文本信息")]
    public string OutPutDataValue;

    [Header("随机升级选项——————————————————————————————————————")]
    [Tooltip("本次的选项")]
    public List<int> NowSelection;

    private void Awake()
    {
        // Only the first instance sets up the defaults; a duplicate removes this component and
        // leaves the kept instance's state alone.
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);//管理器跨场景保留
            // -1 marks "nothing picked"; Cmd_OutputQuestStatus returns false while map, mode or
            // upgrade type is still -1.
            NowSelectMode = -1;
            NowSelectMap = -1;
            NowSelectLvUpType = -1;
            //默认情况下的选择
            SelectGuestList = new List<int>();
            // Seeds the guest selection with every default event; the Contains check keeps an
            // event from being added twice if two entries share an EventID.
            foreach (var i in QuestEventList)
            {
                if (i.DefaultEvent)
                {
                    if (!SelectGuestList.Contains(i.EventID))
                        SelectGuestList.Add(i.EventID);
                }
            }
            //默认情况下的食物选择记录
            SelectFood_0 = new List<int>();
            // Each food pool starts as just ID 0, the same base that Cmd_LoadQuestStatus puts back
            // before adding parsed IDs.
            SelectFood_0.Add(0);
            SelectFood_1 = new List<int>();
            SelectFood_1.Add(0);
            SelectFood_2 = new List<int>();
            SelectFood_2.Add(0);
        }
        else { Destroy(this); }
    }

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        //第一次读取检测
        if (FirstLoad_Active == false && LoadBar_Manager.Instance.NowLoading == false)
        {
            // Set inside the latch, so FirstLoad turns true once, after LoadBar_Manager first
            // reports that it is not loading.
            FirstLoad_Active = true;
            FirstLoad = true;
        }

        //检测当前场景是否是地图场景
        if (SceneManager.GetActiveScene().name == "MapScene")
        {
            // The pair is cleared only when both flags are set; Active alone, as set by
            // Cmd_EnterGameConfirm, stays true.
            if (Active && Use)
            {
                Use = false;
                Active = false;
            }
        }
    }

    //定逻辑对应的计算指令
    public int Cmd_ValueConfirm(int ConfirmType)
    {
        // Any ConfirmType without a case, 4 included, returns this -1. Order counts are handled by
        // Cmd_GuestOrderRateConfirm instead.
        int ReValue = -1;
        switch (ConfirmType)
        {
            case 0:
                // Mathf.Lerp clamps the rate to 0..1, and the int cast cuts off the fraction.
                // Example: Range_Time (60,180) at rate 0.33 gives 99.6, which becomes 99.
                NowValue_Time = (int)Mathf.Lerp(Range_Time.x, Range_Time.y, NowRate_Time);
                ReValue = NowValue_Time;
                break;

            case 1:
                NowValue_RefreshTime = (int)Mathf.Lerp(Range_RefreshTime.x, Range_RefreshTime.y, NowRate_RefreshTime);
                ReValue = NowValue_RefreshTime;
                break;

            case 2:
                NowValue_NormalGuest = (int)Mathf.Lerp(Range_NormalGuest.x, Range_NormalGuest.y, NowRate_NormalGuest);
                ReValue = NowValue_NormalGuest;
                break;

            case 3:
                NowValue_SPGuest = (int)Mathf.Lerp(Range_SPGuest.x, Range_SPGuest.y, NowRate_SPGuest);
                ReValue = NowValue_SPGuest;
                break;

            case 5:
                // Cases 5 to 7 only return the stored star scores without computing them, so
                // Cmd_ScoreConfirm_Normal must run first or the old values come back.
                ReValue = NowValue_Score_Lv1;
                break;

            case 6:
                ReValue = NowValue_Score_Lv2;
                break;

            case 7:
                ReValue = NowValue_Score_Lv3;
                break;

            case 8:
                NowValue_Score_Tip = (int)Mathf.Lerp(Range_Score_Tip.x, Range_Score_Tip.y, NowRate_Score_Tip);
                ReValue = NowValue_Score_Tip;
                break;

            case 9:
                NowValue_Score_Like = (int)Mathf.Lerp(Range_Score_Like.x, Range_Score_Like.y, NowRate_Score_Like);
                ReValue = NowValue_Score_Like;
                break;

            case 10:
                NowValue_Patience = (int)Mathf.Lerp(Range_Patience.x, Range_Patience.y, NowRate_Patience);
                ReValue = NowValue_Patience;
                break;
        }

        return ReValue;
    }

    //顾客订单数-比例计算特殊规则
    public void Cmd_GuestOrderRateConfirm()
    {
        // Every entry reads the same NowRate_GuestOrder, and each turns it into its own count
        // through its own EffectRange window.
        int i = 0;
        foreach (var j in GuestOrderRangeList)
        {

            // Below the window the entry is BeginValue, above it FinalValue, and inside it a
            // two-part blend Begin→Middle→Final. The endpoints land in the blend and give Begin at
            // x and Final at y.
            if (NowRate_GuestOrder < j.EffectRange.x == true)
            {
                //小于有效范围起点，返回起始值
                j.NowValue = (int)j.BeginValue;
            }
            else if (NowRate_GuestOrder > j.EffectRange.y == true)
            {
                //大于有效范围终点，返回终结值
                j.NowValue = (int)j.FinalValue;
            }
            else
            {
                //通过比例进行区分
                float Tem1 = j.EffectRange.y - j.EffectRange.x;
                // Turns the global rate into a position inside this entry's window, and expects
                // EffectRange.y to be greater than x. Example: window (0.2,0.6), global rate 0.5
                // gives 0.3/0.4 = 0.75.
                float NowRate = (NowRate_GuestOrder - j.EffectRange.x) / Tem1;

                // The first half of the window blends Begin→Middle and the second half
                // Middle→Final. Continuing the example, with Begin 0, Middle 10, Final 4, the
                // position 0.75 gives Lerp(10,4,0.5) = 7.
                if (NowRate < 0.5f)
                {
                    //小于50%
                    j.NowValue = (int)(Mathf.Lerp(j.BeginValue, j.MiddleValue, NowRate * 2));
                }
                else
                {
                    //大于50%小于上限
                    j.NowValue = (int)(Mathf.Lerp(j.MiddleValue, j.FinalValue, (NowRate - 0.5f) * 2));
                }
            }

            i++;
        }
    }

    //获取当前订单类型的数量比例信息
    public int Cmd_ReturnCurrectOrderType(int CountType)
    {

        // Returns this entry's share of the summed NowValues as a whole percent, so CountType must
        // be a valid index.
        int Value1 = GuestOrderRangeList[CountType].NowValue;
        float Value2 = 0;
        foreach(var i in GuestOrderRangeList)
        {
            Value2 += i.NowValue;
        }

        int ReReate = 100;

        // Value2 is a float, so the division is not an integer division. Example: counts 2, 3, 5
        // with CountType 1 give 100 × 3/10 = 30; the cast cuts off any fraction.
        ReReate = (int)(100 * (Value1 / Value2));

        return ReReate;
    }

    //分数信息计算
    public void Cmd_ScoreConfirm_Normal()
    {
        // The star thresholds stack, so Lv2 and Lv3 ranges are steps added on top. Example: Lv1
        // (100,300) at 0.5 gives 200; Lv2 (50,150) at 0 adds 50 for 250; Lv3 (50,150) at 1 adds
        // 150 for 400.
        NowValue_Score_Lv1 = (int)Mathf.Lerp(Range_Score_Lv1.x, Range_Score_Lv1.y, NowRate_Score_Lv1);
        NowValue_Score_Lv2 = NowValue_Score_Lv1 + (int)Mathf.Lerp(Range_Score_Lv2.x, Range_Score_Lv2.y, NowRate_Score_Lv2);
        NowValue_Score_Lv3 = NowValue_Score_Lv2 + (int)Mathf.Lerp(Range_Score_Lv3.x, Range_Score_Lv3.y, NowRate_Score_Lv3);
    }

    //顾客选取指令
    public void Cmd_GuestSelectionConfirm(int Selection)
    {
        //如果当前一样，则移除当前选项
        if (SelectGuestList.Contains(Selection))
        {
            // Clicking a selected guest unselects it and does nothing else.
            SelectGuestList.Remove(Selection);
            return;
        }
        else
        {
            //如果没有该选项，则添加
            SelectGuestList.Add(Selection);

            //查询相似选项
            foreach (var i in QuestEventList)
            {
                if (i.EventID == Selection)
                {
                    // A new pick removes every ID listed in that event's SameSelection, so
                    // alternatives that exclude each other cannot stay selected together.
                    foreach (var j in i.SameSelection)
                    {
                        SelectGuestList.Remove(j);
                    }

                    // Stops at the first event with this ID; a Selection missing from
                    // QuestEventList is still added, with nothing removed.
                    return;
                }
            }
        }
    }

    //升级选项选取指令
    public void Cmd_LvUpSelectionConfirm(int Selection)
    {
        //如果当前一样，则移除当前选项
        if (SelectLvUpInfo.Contains(Selection))
        {
            // Toggles the ID. Unlike guests, upgrades have no exclusion rules here.
            SelectLvUpInfo.Remove(Selection);
            return;
        }

        SelectLvUpInfo.Add(Selection);
        return;
    }

    //将当前数值编辑非常量数值，进入输出关卡数值的结构体中
    public void Cmd_CombieStatus()
    {
        WorkshopQuestData = new QuestData();

        //时间设置-数据转换
        WorkshopQuestData.QuestNum = -99999;
        WorkshopQuestData.TrueQuestNum = -99999;
        // In mode 3 the level time is taken from the refresh-time setting instead of the time
        // setting.
        if (NowSelectMode != 3)
        {
            WorkshopQuestData.QuestTime = NowValue_Time;
        }
        else
        {
            WorkshopQuestData.QuestTime = NowValue_RefreshTime;
        }


        //事件数量
        WorkshopQuestData.NormalEventCount = NowValue_NormalGuest;
        WorkshopQuestData.SpecialEventCount = NowValue_SPGuest;

        //顾客的难度比例
        WorkshopQuestData.HardRate_Lv1 = GuestOrderRangeList[0].NowValue;
        WorkshopQuestData.HardRate_Lv2 = GuestOrderRangeList[1].NowValue;
        WorkshopQuestData.HardRate_Lv3 = GuestOrderRangeList[2].NowValue;
        WorkshopQuestData.HardRate_Lv4 = GuestOrderRangeList[3].NowValue;
        WorkshopQuestData.HardRate_Lv5 = GuestOrderRangeList[4].NowValue;
        WorkshopQuestData.HardRate_Lv6 = GuestOrderRangeList[5].NowValue;
        WorkshopQuestData.HardRate_Lv7 = GuestOrderRangeList[6].NowValue;
        WorkshopQuestData.HardRate_Lv8 = GuestOrderRangeList[7].NowValue;

        if (NowSelectMode != 3)
        {
            WorkshopQuestData.StarScore_1 = NowValue_Score_Lv1;
            WorkshopQuestData.StarScore_2 = NowValue_Score_Lv2;
            WorkshopQuestData.StarScore_3 = NowValue_Score_Lv3;
        }
        else
        {
            // Mode 3 ignores the star settings and uses these fixed thresholds.
            WorkshopQuestData.StarScore_1 = 100;
            WorkshopQuestData.StarScore_2 = 200;
            WorkshopQuestData.StarScore_3 = 300;
        }

        WorkshopQuestData.LikeValue = NowValue_Score_Like;
        WorkshopQuestData.TipValue = NowValue_Score_Tip;

        //场景与模式
        WorkshopQuestData.MapMode = NowSelectMap;
        WorkshopQuestData.PlayMode = NowSelectMode;
        // Map 0 sets no flag. Map flags come before the mode switch, so mode 3 turns HPLimit on
        // even on map 3, where the map step had set it to false.
        switch (WorkshopQuestData.MapMode)
        {
            case 1:
                WorkshopQuestData.BeachMode = true;
                break;

            case 2:
                WorkshopQuestData.DiningCarMode = true;
                WorkshopQuestData.HPLimit = true;
                break;

                case 3:
                WorkshopQuestData.SeaGodMode = true;
                WorkshopQuestData.HPLimit = false;
                break;

        }

        //模式
        switch (WorkshopQuestData.PlayMode)
        {
            // Mode 0 adds no flag beyond the map ones.
            case 0:
                break;

            case 1:
                WorkshopQuestData.TipMode = true;
                break;

            case 2:
                WorkshopQuestData.LikeMode = true;
                break;

            case 3:
                WorkshopQuestData.HPLimit = true;
                WorkshopQuestData.InfinityMode = true;
                break;
        }


    }

    //——————————————-—————————-可输出信息——————————————————————————————————//
    //输出工坊模式的关卡信息
    public bool Cmd_OutputQuestStatus()
    {
        //如果没有选取地图与模式，则返回
        if (NowSelectMode == -1 || NowSelectMap == -1 || SelectGuestList.Count <= 0 || NowSelectLvUpType == -1)
        {
            // Exports only when map, mode and upgrade type are chosen and at least one guest is
            // selected; otherwise OutPutDataValue keeps its old text.
            return false;
        }

        // Fields 0 to 10 are the eleven rates and fields 11 and 12 are map and mode, the order
        // Cmd_LoadQuestStatus reads them in.
        string InPutData_01 = NowRate_Time.ToString() + "_" + NowRate_RefreshTime.ToString() + "_" + NowRate_NormalGuest.ToString() + "_" + NowRate_SPGuest.ToString() + "_" + NowRate_GuestOrder.ToString() + "_" + NowRate_Score_Lv1.ToString() + "_" + NowRate_Score_Lv2.ToString() + "_" + NowRate_Score_Lv3.ToString() + "_" + NowRate_Score_Tip.ToString() + "_" + NowRate_Score_Like.ToString() + "_" + NowRate_Patience.ToString() + "_" + NowSelectMap.ToString() + "_" + NowSelectMode.ToString();

        //记录选择的客人
        string InPutData_02 = "";
        int IndexCount = 0;
        // Joins the list with commas and none at the end; [3,7,9] becomes "3,7,9" and an empty
        // list becomes "". The same pattern is used for every list below.
        foreach (var i in SelectGuestList)
        {
            IndexCount++;
            InPutData_02 += i.ToString();
            if (IndexCount < SelectGuestList.Count)
            {
                InPutData_02 += ",";
            }
        }

        //记录选择的升级模式
        string InPutData_03 = "";
        IndexCount = 0;
        foreach (var i in SelectLvUpInfo)
        {
            IndexCount++;
            InPutData_03 += i.ToString();
            if (IndexCount < SelectLvUpInfo.Count)
            {
                InPutData_03 += ",";
            }
        }

        //记录要随机的特殊食物内容
        string InPutData_04 = "";
        IndexCount = 0;
        foreach (var i in SelectFood_0)
        {
            IndexCount++;
            InPutData_04 += i.ToString();
            if (IndexCount < SelectFood_0.Count)
            {
                InPutData_04 += ",";
            }
        }

        string InPutData_05 = "";
        IndexCount = 0;
        foreach (var i in SelectFood_1)
        {
            IndexCount++;
            InPutData_05 += i.ToString();
            if (IndexCount < SelectFood_1.Count)
            {
                InPutData_05 += ",";
            }
        }

        string InPutData_06 = "";
        IndexCount = 0;
        foreach (var i in SelectFood_2)
        {
            IndexCount++;
            InPutData_06 += i.ToString();
            if (IndexCount < SelectFood_2.Count)
            {
                InPutData_06 += ",";
            }
        }

        //记录选择的食物类型
        string InPutData_07 = "";
        IndexCount = 0;
        foreach (var i in MealIDList)
        {
            IndexCount++;
            InPutData_07 += i.ToString();
            if (IndexCount < MealIDList.Length)
            {
                InPutData_07 += ",";
            }
        }


        // The comma lists contain no '_', so splitting this text on '_' gives exactly 22 fields:
        // 13 from the first block, then same-guest flag, guests, cooker, upgrades, upgrade type,
        // three food pools and the meal IDs.
        OutPutDataValue = InPutData_01 + "_" + AbleSameGuest.ToString() + "_" + InPutData_02 + "_" + NowSelectCookerType.ToString() + "_" + InPutData_03 + "_" + NowSelectLvUpType.ToString() + "_" + InPutData_04 + "_" + InPutData_05 + "_" + InPutData_06 + "_" + InPutData_07;

        return true;
    }

    /// <summary>
    /// Checks every field into local variables first and writes members only after all checks pass,
    /// so any failure returns false and leaves the current settings as they were.
    /// </summary>
    public bool Cmd_LoadQuestStatus(string QuestData)
    {
        //判断是否满足输入关卡的要求
        string[] FindData = QuestData.Split("_");
        // Needs exactly 22 '_'-separated fields, the layout Cmd_OutputQuestStatus writes.
        if (FindData.Length != 22) { return false; }

        //成功则读取关卡信息并输出
        float Float_Cache = 0;
        int Int_Cache = 0;
        List<float> NowRateList = new List<float>();

        int MapType = 0;
        int PlayMode = 0;
        int AbleSame = 0;
        List<int> NormalGuestList = new List<int>();
        int CookerType = 0;
        List<int> NormalLvUpSelectList = new List<int>();
        int RandomLvUpSelectList = 0;
        List<int> Food_1 = new List<int>();
        List<int> Food_2 = new List<int>();
        List<int> Food_3 = new List<int>();
        List<int> FinalFoodList = new List<int>();



        //---------------------------进度判断读取环节--------------------------//
        for (int i = 0; i <= 10; i++)
        {
            // Any field that is not a float rejects the whole code; values outside 0..1 are
            // clamped rather than rejected.
            if (float.TryParse(FindData[i], out Float_Cache))
            {
                //限制在0到1之间
                if (Float_Cache > 1f) { Float_Cache = 1f; }
                if (Float_Cache < 0f) { Float_Cache = 0f; }
                NowRateList.Add(Float_Cache);
            }
            else
            {
                return false;
            }
        }

        //读取选择的地图数量
        if (int.TryParse(FindData[11], out Int_Cache))
        {
            // Map and mode must both be 0 to 3, the values Cmd_EnterGameConfirm turns into scene
            // names.
            if (Int_Cache > -1 && Int_Cache < 4)
            {
                MapType = Int_Cache;

            }
            else
            {
                return false;
            }
        }
        else
        {
            return false;
        }

        //读取选择的模式数量
        if (int.TryParse(FindData[12], out Int_Cache))
        {
            if (Int_Cache > -1 && Int_Cache < 4)
            {
                PlayMode = Int_Cache;

            }
            else
            {
                return false;
            }
        }
        else
        {
            return false;
        }

        //读取选择允许相同顾客的存在
        if (int.TryParse(FindData[13], out Int_Cache))
        {
            if (Int_Cache == 0 || Int_Cache == 1)
            {
                AbleSame = Int_Cache;
            }
            else
            {
                return false;
            }
        }
        else
        {
            return false;
        }

        //读取目标顾客的列表
        string[] CheckList = FindData[14].Split(",");
        if (CheckList.Length == 0) { return false; }

        foreach (var i in CheckList)
        {
            // Each guest must exist in QuestEventList and must not clash through SameSelection
            // with guests read before it. An empty field splits into one "" that fails to parse,
            // so the list can never be empty.
            if (int.TryParse(i, out Int_Cache) && Cmd_SearchCurrectGuestInfo(Int_Cache) == true && Cmd_HaveSameGuest(Int_Cache, NormalGuestList) == false)
            {
                NormalGuestList.Add(Int_Cache);
            }
            else
            {
                return false;
            }
        }


        //读取厨师选择类型
        if (int.TryParse(FindData[15], out Int_Cache))
        {
            if (Int_Cache == 0 || Int_Cache == 1)
            {
                CookerType = Int_Cache;
            }
            else
            {
                return false;
            }
        }
        else
        {
            return false;
        }

        //读取目标特殊升级信息
        CheckList = FindData[16].Split(",");
        // String.Split on "" gives a single empty string, which this test treats as an empty
        // upgrade list rather than an error.
        if (CheckList.Length != 1 || CheckList[0] != "")
        {
            foreach (var i in CheckList)
            {
                // IDs must exist in AllLvUpInfo; the same ID may appear more than once.
                if (int.TryParse(i, out Int_Cache) && Cmd_SearchCurrectLvUpInfo(Int_Cache) == true)
                {
                    NormalLvUpSelectList.Add(Int_Cache);
                }
                else
                {
                    return false;
                }
            }
        }

        //读取升级模式类型
        if (int.TryParse(FindData[17], out Int_Cache))
        {
            if (Int_Cache == 0 || Int_Cache == 1)
            {
                RandomLvUpSelectList = Int_Cache;
            }
            else
            {
                return false;
            }
        }
        else
        {
            return false;
        }

        //读取第二种食物信息
        Food_1.Add(0);
        CheckList = FindData[18].Split(",");
        if (CheckList.Length != 1 || CheckList[0] != "")
        {
            foreach (var i in CheckList)
            {
                // Pool 18 accepts only type-0 foods, pool 19 type 1 and pool 20 type 2.
                if (int.TryParse(i, out Int_Cache) && Cmd_SearchCurrectFoodInfo(Int_Cache, 0) == true)
                {
                    if (!Food_1.Contains(Int_Cache))
                    {
                        Food_1.Add(Int_Cache);
                    }
                }
                else
                {
                    return false;
                }
            }
        }



        //读取第三种食物信息
        Food_2.Add(0);
        CheckList = FindData[19].Split(",");
        if (CheckList.Length != 1 || CheckList[0] != "")
        {
            foreach (var i in CheckList)
            {
                if (int.TryParse(i, out Int_Cache) && Cmd_SearchCurrectFoodInfo(Int_Cache, 1) == true)
                {
                    if (!Food_2.Contains(Int_Cache))
                    {
                        Food_2.Add(Int_Cache);
                    }
                }
                else
                {
                    return false;
                }
            }
        }


        //读取第四种食物信息
        Food_3.Add(0);
        CheckList = FindData[20].Split(",");
        if (CheckList.Length != 1 || CheckList[0] != "")
        {
            foreach (var i in CheckList)
            {
                if (int.TryParse(i, out Int_Cache) && Cmd_SearchCurrectFoodInfo(Int_Cache, 2) == true)
                {
                    if (!Food_3.Contains(Int_Cache))
                    {
                        Food_3.Add(Int_Cache);
                    }
                }
                else
                {
                    return false;
                }
            }
        }

        CheckList = FindData[21].Split(",");
        // The meal field must hold exactly three IDs, one per food type slot.
        if (CheckList.Length != 3)
        {
            return false;
        }
        else
        {
            int Index = 0;
            foreach (var i in CheckList)
            {
                // Each meal ID is checked against its own slot's food type (0 burger, 1 drink, 2 fried).
                if (int.TryParse(i, out Int_Cache) && Cmd_SearchCurrectFoodInfo(Int_Cache, Index++) == true)
                {
                    FinalFoodList.Add(Int_Cache);
                }
                else
                {
                    return false;
                }
            }

        }

        //传输选取数值
        NowRate_Time = NowRateList[0];
        NowRate_RefreshTime = NowRateList[1];
        NowRate_NormalGuest = NowRateList[2];
        NowRate_SPGuest = NowRateList[3];
        NowRate_GuestOrder = NowRateList[4];
        NowRate_Score_Lv1 = NowRateList[5];
        NowRate_Score_Lv2 = NowRateList[6];
        NowRate_Score_Lv3 = NowRateList[7];
        NowRate_Score_Tip = NowRateList[8];
        NowRate_Score_Like = NowRateList[9];
        NowRate_Patience = NowRateList[10];

        //传输地图与模式
        NowSelectMap = MapType;
        NowSelectMode = PlayMode;

        //传输环境设置
        AbleSameGuest = AbleSame;

        //传输普通顾客列表
        SelectGuestList = new List<int>();
        // The parsed list replaces the selection, then default events are added back even if the
        // code left them out.
        SelectGuestList = NormalGuestList;
        foreach (var i in QuestEventList)
        {
            if (i.DefaultEvent)
            {
                if (!SelectGuestList.Contains(i.EventID))
                    SelectGuestList.Add(i.EventID);
            }
        }


        //传输特殊模式的厨师选取
        NowSelectCookerType = CookerType;

        //传输升级选取
        NowSelectLvUpType = RandomLvUpSelectList;

        //传输选取升级项的列表
        SelectLvUpInfo = NormalLvUpSelectList;

        //传输随机食物列表
        SelectFood_0 = Food_1;
        SelectFood_1 = Food_2;
        SelectFood_2 = Food_3;

        //传输随机食物图像
        MealIDList[0] = FinalFoodList[0];
        MealIDList[1] = FinalFoodList[1];
        MealIDList[2] = FinalFoodList[2];
        int StartIndex = MealIDList[0];
        NowSelectBurgerSource_WS = Resources.LoadAll<Sprite>("InventoryIcon/汉堡_操作台/" + StartIndex.ToString());

        return true;
    }

    //判断当前客人信息是否存在
    public bool Cmd_SearchCurrectGuestInfo(int GuestID)
    {
        // Linear search by EventID; only existence matters.
        bool Access = false;
        foreach (var i in QuestEventList)
        {
            if (i.EventID == GuestID)
            {
                Access = true;
                break;
            }
        }

        return Access;
    }

    //判断当前列表是否有与其相同的客人
    public bool Cmd_HaveSameGuest(int GuestID, List<int> NowGuestList)
    {
        // True when the list already holds any ID in this guest's SameSelection. An unknown
        // GuestID returns false, and the guest's own ID is not checked.
        bool Access = false;
        foreach (var i in QuestEventList)
        {
            if (i.EventID == GuestID)
            {
                foreach (var j in i.SameSelection)
                {
                    if (NowGuestList.Contains(j))
                    {
                        Access = true;
                        break;
                    }
                }


                // Only the first event with this ID is checked.
                break;
            }
        }

        return Access;
    }

    //判断当前升级项是否存在
    public bool Cmd_SearchCurrectLvUpInfo(int LvUpIDNum)
    {
        // Matches IDNum, the number used in save codes, not the string ID.
        bool Access = false;
        foreach (var i in AllLvUpInfo)
        {
            if (i.IDNum == LvUpIDNum)
            {
                Access = true;
                break;
            }
        }

        return Access;
    }

    //判断当前食物信息
    public bool Cmd_SearchCurrectFoodInfo(int FoodIDNum, int Type)
    {
        // Both type and ID must match, so an ID valid for drinks is rejected when checked as a
        // burger.
        bool Access = false;
        foreach (var i in AllFoodList)
        {
            if (i.FoodType == Type)
            {
                if (i.FoodID == FoodIDNum)
                {
                    Access = true;
                    break;
                }
            }

        }

        return Access;
    }

    //临门一脚的配置
    public void Cmd_EnterGameConfirm()
    {
        //将工坊的客人选择传理进入关卡计算器
        QuestData_Calculator.Instance.AbleGuestList = SelectGuestList;

        //输出关卡信息
        // Enters only with the core settings made, and with the level data built from them.
        if (!Cmd_OutputQuestStatus()) { return; }
        // Builds the level data only after the export check passes, so a level is never entered
        // with a half-chosen setup.
        Cmd_CombieStatus();

        //场景转换传理——传理升级项
        switch (NowSelectLvUpType)
        {
            //固定升级：对全部信息进行编辑
            case 0:
                // Applies the chosen upgrades to AllLvUpInfo and reloads the burger sprites from
                // slot 0 of MealIDList.
                Cmd_SetLvUpInfoData_Instance();
                NowSelectBurgerSource_WS = Resources.LoadAll<Sprite>("InventoryIcon/汉堡_操作台/" + MealIDList[0]);//编辑器选取的汉堡图像
                break;

            //随机升级：重组套餐影响后，通过上下菜的触发来启动
            case 1:
                // Passes the selection lists to the random-upgrade handler, which is switched on
                // there.
                Cmd_RandomLvUpMode_Reset();
                break;


        }

        //场景转换传理——传理关卡设置
        QuestData_Calculator.Instance.SelectQuestData = WorkshopQuestData;
        QuestData_Calculator.Instance.SelectScoreInfo = WorkshopQuestScore;



        //转场场景名
        string SceneName = "MainScene";
        // Scene name is the map base plus a mode suffix. Example: map 1 and mode 3 give
        // "WS_BeachScene_Rogue". "MainScene" stays as the base only when the map is outside 0 to
        // 3.
        switch (NowSelectMap)
        {
            case 0:
                SceneName = "WS_MainScene";
                break;

            case 1:
                SceneName = "WS_BeachScene";
                break;

            case 2:
                SceneName = "WS_DiningCarScene";
                break;

            case 3:
                SceneName = "WS_SeaGodScene";
                break;
        }

        switch (NowSelectMode)
        {
            case 0:
                SceneName = SceneName + "_Normal";
                break;

            case 1:
                SceneName = SceneName + "_Tip";
                break;

            case 2:
                SceneName = SceneName + "_Like";
                break;

            case 3:
                SceneName = SceneName + "_Rogue";
                break;
        }

        // Raised right before the scene change; Update resets it together with Use in the scene
        // named "MapScene".
        Active = true;
        ChangeSceneUnit.SceneID = SceneName;
        ChangeSceneUnit.Cmd_ChangeScene();
    }

    //信息搜寻器
    public LvUpInfo Cmd_ReturnCurrectLvUpInfo_WS(string InfoID)
    {
        // Searches by the string ID field and returns null when nothing matches.
        LvUpInfo Final = null;

        foreach (var j in AllLvUpInfo)
        {
            if (j.ID == InfoID)
            {
                Final = j;
                break;
            }
        }

        return Final;
    }

    //固定升级模式，环节过程——将读取到的数值替换到升级项的实际数据中
    public void Cmd_SetLvUpInfoData_Instance()
    {
        // Every entry with UnAbleGet false drops to level 0. Then each selected entry is set to
        // its MaxLv, whatever its UnAbleGet; unselected entries with UnAbleGet true keep their
        // level.
        foreach (var i in AllLvUpInfo)
        {
            //先将所有不可以升级的项目进行初始化
            if (i.UnAbleGet == false)
            {
                i.NowLv = 0;
            }

            if (SelectLvUpInfo.Contains(i.IDNum))
            {
                i.NowLv = i.MaxLv;

            }
        }

    }

    //随机升级模式部分
    public void Cmd_RandomLvUpMode_Reset()
    {
        // The lists are shared by reference with the transmitter, not copied, and they are
        // assigned before its reset is called.
        RogueMode_DataTransmitter UnitTem = RogueMode_DataTransmitter.Instance;

        QuestData_Calculator.Instance.AbleGuestList = SelectGuestList;
        UnitTem.SelectLvUpInfo = SelectLvUpInfo;
        UnitTem.SelectFood_0= SelectFood_0;
        UnitTem.SelectFood_1 = SelectFood_1;
        UnitTem.SelectFood_2 = SelectFood_2;

        RogueMode_DataTransmitter.Instance.Cmd_RandomLvUpMode_Reset();
        RogueMode_DataTransmitter.Instance.RogueMode_Active = true;
    }

    /// <summary>
    /// One order-count curve. NowValue is written by Cmd_GuestOrderRateConfirm: BeginValue below
    /// EffectRange, FinalValue above it, and a blend through MiddleValue inside it.
    /// </summary>
    [System.Serializable]
    public class GuestOrderRangeInfo
    {
        [Tooltip("此数值的生效范围，大于/小于则为0")]
        public Vector2 EffectRange;
        [Tooltip("初始值")]
        public float BeginValue;
        [Tooltip("中间值")]
        public float MiddleValue;
        [Tooltip("最终值")]
        public float FinalValue;
        [Tooltip("当前值")]
        public int NowValue;
    }
}

/// <summary>
/// EventID is the key for saving, loading and selection. SameSelection lists IDs that cannot be
/// selected together with this one, and DefaultEvent entries are always added back to the guest
/// selection.
/// </summary>
[System.Serializable]
public class QuestEventInfo
{
    [Tooltip("事件名称")]
    public string EventName;
    [Tooltip("事件ID")]
    public int EventID;
    [Tooltip("事件对应的Spine资源预制体")]
    public GameObject EventUnit_Prefab;
    [Tooltip("事件类型。0：顾客 1：事件")]
    public int EventType;
    [Tooltip("相同选项")]
    public List<int> SameSelection;
    [Tooltip("订单难度类型")]
    public int GuestHardLv;
    [Tooltip("不允许登场的地图")]
    public List<int> UnableMap;
    [Tooltip("默认开启事件")]
    public bool DefaultEvent;

}

/// <summary>
/// FoodType 0, 1 and 2 line up with SelectFood_0, SelectFood_1, SelectFood_2 and the three
/// MealIDList slots, and FoodID is unique only within its type.
/// </summary>
[System.Serializable]
public class FoodTypeData
{
    [Tooltip("食物类型")]
    public int FoodType;
    [Tooltip("食物ID")]
    public int FoodID;
    [Tooltip("食物名称")]
    public string FoodName;
    [Tooltip("食物图标")]
    public Sprite FoodIcon;
    [Tooltip("使用此食物的前提条件")]
    public List<int> PremiseLvUp;
    [Tooltip("食物描述")]
    public string FoodDescribe;
}
