/*
 * Keeps quest, score, upgrade, tutorial and settings state in one singleton component that
 * survives scene loads, and moves that state to and from JSON files in a Save folder under the
 * persistent data path. Awake loads settings first. Cmd_LoadData then expands each group's sparse
 * anchor quests into a full interpolated quest list, builds one score record per quest and
 * overlays saved progress, merges tutorial flags, and turns character experience plus equipped
 * skin bonuses into levels. Saved entries are matched back by quest index, upgrade ID, character
 * type or tutorial ID, so anything missing from a save keeps its default. GuestMode skips every
 * file read and write, and loadingDevice 1 skips all file access.
 */
using System.Collections.Generic;
using System;
using System.IO;
using UnityEngine;
using Random = UnityEngine.Random;
using UnityEngine.UI;
using TMPro;
using Spine;
using Spine.Unity;
using UnityEngine.Rendering;

public class QuestData_Calculator : MonoBehaviour
{
    /// <summary>
    /// Checked at the start of every load and save method here. Awake reads settings before other
    /// scripts run, so this must be set on the component beforehand. Cmd_QuestScoreConfirm still
    /// resets coins and levels to zero before it checks this flag.
    /// </summary>
    [Tooltip("游客模式。不执行读档/存档/存档码复制/存档码加载")]
    public bool GuestMode = false;
    /// <summary>
    /// Any value other than 1 reads and writes files in the Save folder; with 1 every load here
    /// skips reading and every save skips writing, so state lives only in memory.
    /// </summary>
    [Tooltip("加载平台模式")]
    public int loadingDevice = 0;
    #region 单例化
    [Tooltip("单例化计算器")]
    public static QuestData_Calculator Instance;
    public QuestData_RogueCalculator RogueCalculator;
    #endregion
    #region 存档信息
    /// <summary>
    /// Compared with the Version stored in ScoreInfo_F.json: a save written by a higher version is
    /// ignored and the reset defaults are kept. Saving always writes this value.
    /// </summary>
    [Tooltip("版本号")]
    public int Version = 0;
    #endregion
    #region 关卡参数配置——————————————————————————
    [Header("关卡参数配置——————————————————————————")]
    [Tooltip("关卡数据列表")]
    public List<QuestDataGroup> QuestDataList;
    [Tooltip("教学模式关卡")]
    public QuestData TeachQuestData;
    [Tooltip("全部关卡的数据")]
    public List<QuestData> AllQuestData;
    [Tooltip("全部关卡的数据")]
    public List<ScoreInfo> AllScoreInfo;
    #endregion
    #region 客人信息参数配置————————————————————————
    [Header("客人信息参数配置————————————————————————")]
    [Tooltip("所有客人的信息")]
    public List<GuestTypeInfo> AllGuestInfo;
    [Tooltip("可以登场的客人的列表")]
    public List<int> AbleGuestList;
    #endregion
    #region 自动生成关卡信息————————————————————————
    [Header("自动生成关卡信息————————————————————————")]
    #endregion
    #region 货币信息
    [Tooltip("当前拥有的货币数量")]
    public int Coin = 0;
    #endregion
    #region 游戏角色模式信息——————————————————————
    [Header("游戏角色模式信息——————————————————————")]
    [Tooltip("游玩模式，海绵宝宝/金哥")]
    public int PlayerMode = 0;
    [Tooltip("游玩模式列表")]
    public List<string> PlayerNameList;
    [Tooltip("小费模式的超难模式")]
    public bool PowerUp = false;
    #endregion
    #region 游戏状态信息————————————————————————
    [Header("游戏状态信息————————————————————————")]
    [Tooltip("是否静音")]
    public bool IsMuteVoise;
    [Tooltip("背景音乐是否静音")]
    public bool IsMuteVoice_BGM;
    [Tooltip("音效是否静音")]
    public bool IsMuteVoice_SE;
    [Tooltip("角色对白是否静音")]
    public bool IsMuteVoice_Speak;
    [Tooltip("测试：编辑模式。此模式下会读取存储的关卡编辑文件替换当前关卡数据")]
    public bool EditMode = false;
    #endregion
    #region 关卡选择相关——————————————————————————
    [Header("关卡选择相关——————————————————————————")]
    [Tooltip("现在选取的关卡地图")]
    public int NowPlayMap = 0;
    [Tooltip("现在选取的关卡模式")]
    public int NowPlayMode = 0;
    [Tooltip("选取的关卡的数据")]
    public QuestData SelectQuestData = null;
    [Tooltip("选取的分数的数据")]
    public ScoreInfo SelectScoreInfo = null;
    /// <summary>
    /// Awake sets the field below to -1 before any quest is chosen.
    /// </summary>
    [Tooltip("当前玩的关卡")]
    public int NowPlayQuest;
    [Tooltip("当前玩的模式")]
    public int PlayMode = 0;
    #endregion
    #region 餐品信息相关——————————————————————————
    [Header("餐品信息相关——————————————————————————")]
    [Tooltip("餐品的类型ID列表")]
    public int[] MealIDList;
    [Tooltip("餐品信息的列表")]
    public List<MenuData> MealDataList;
    #endregion
    #region 升级项相关——————————————————————————
    [Header("升级项相关——————————————————————————")]
    [Tooltip("升级负责角色的数据")]
    public List<LvUpCharacterInfo> CharacterInfoList;
    [Tooltip("升级项列表")]
    public List<LvUpInfo> LvUpInfoList;
    [Tooltip("角色等级类升级项")]
    public List<GrowLvUpInfo> GrowLvUpInfoList;
    #endregion
    #region 海神关：升级数据————————————————
    [Header("海神关：升级数据————————————————")]
    [Tooltip("升级项列表")]
    public List<LvUpInfo> LvUpInfoList_SeaGod;
    #endregion
    #region 教程模块——————————————
    /// <summary>
    /// AllTeachStatus below holds the inspector defaults. Its BeenTeach flags are overwritten by
    /// TeachData.json entries with the same TeachID, and the whole object is written back on save.
    /// </summary>
    [Header("教程模块——————————————")]
    [Tooltip("现在拥有的所有教程状态")]
    public TeachStatus AllTeachStatus;
    #endregion

    #region 老数据备份
    [Header("老数据备份————————————————————————")]
    #region 海绵宝宝数据——————————
    [Header("海绵宝宝数据——————————")]
    [Tooltip("海绵宝宝关卡的区间信息")]
    public List<QuestData> BaseQuestData_Type00;
    [Tooltip("海绵宝宝的集赞模式数据")]
    public List<LikeModeData> LikeModeDataList_Type00;
    [Tooltip("海绵宝宝的集赞模式数据")]
    public List<LikeModeData> TipModeDataList_Type00;
    #endregion
    #region 金哥数据————————————
    [Header("金哥数据————————————")]
    [Tooltip("金哥关卡的区间信息")]
    public List<QuestData> BaseQuestData_Type01;
    [Tooltip("金哥的集赞模式数据")]
    public List<LikeModeData> LikeModeDataList_Type01;
    [Tooltip("金哥的集赞模式数据")]
    public List<LikeModeData> TipModeDataList_Type01;
    #endregion
    #region 金哥：升级数据————————————————
    [Header("金哥：升级数据————————————————")]
    [Tooltip("升级负责角色的数据")]
    public List<LvUpCharacterInfo> CharacterInfoList_Type01_BK;
    [Tooltip("升级项列表")]
    public List<LvUpInfo> LvUpInfoList_Type01_BK;
    [Tooltip("角色等级类升级项")]
    public List<GrowLvUpInfo> GrowLvUpInfoList_Type01_BK;
    #endregion
    #endregion
    #region 基础函数
    /// <summary>
    /// Settings load here, before Start, so mute flags and PlayerMode are ready early; quest and
    /// score data wait for an explicit Cmd_LoadData call.
    /// </summary>
    void Awake()
    {
        //创建单例化
        if (Instance != null)
        {
            // Destroy(this) removes only this component from the duplicate object. The return
            // stops the duplicate from reloading settings or clearing the selection state of the
            // live instance.
            Destroy(this);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);//管理器跨场景保留
        Cmd_LoadGameSetting();
        SelectQuestData = null;
        SelectScoreInfo = null;
        // -1 marks that no quest is being played yet.
        NowPlayQuest = -1;
    }
    // Start is called before the first frame update
    void Start()
    {
        // Read in Start rather than Awake so that, if another object sets
        // QuestData_RogueCalculator.Instance in its Awake, that value is already there. If no such
        // instance exists, this field stays null.
        RogueCalculator = QuestData_RogueCalculator.Instance;
    }
    #endregion
    #region 游戏数据
    #region 数据读取
    /// <summary>
    /// Order matters. The score step iterates the AllQuestData list built by the first step and
    /// loads NowExp, which the last step turns into levels. Swapping steps would build scores for a
    /// stale list or compute levels from unloaded experience.
    /// </summary>
    public void Cmd_LoadData()
    {
        //1.确认关卡数据
        Cmd_BaseQuestDataConfirm();
        //2.读取分数数据
        Cmd_QuestScoreConfirm();
        //3.读取教程数据
        Cmd_LoadTeachData();
        //4.刷新角色的数据
        Cmd_CharacterExpConfirm();
    }
    #endregion
    #region 数据的保存
    public void Cmd_SaveBaseQuestData()
    {
        //1.若为游客模式，则不进行任何操作
        if (GuestMode == true)
        {
            return;
        }
    }
    #endregion
    #region 数据确认
    #region 组合生成关卡
    /// <summary>
    /// Expands each group's anchor quests into one entry per quest number by interpolating between
    /// consecutive anchors. It tags each entry's map and play mode, then numbers the whole list in
    /// order.
    /// </summary>
    public void Cmd_BaseQuestDataConfirm()
    {
        AllQuestData = new List<QuestData>();
        //添加一个新教学关卡为第一关
        AllQuestData.Add(TeachQuestData);
        //通过KeyValue的一对一的匹配，将所有区域的关卡信息整合起来
        for (int i = 0; i < QuestDataList.Count; i++)
        {
            // Anchors need not be sorted, because every pass scans the whole list.
            List<QuestData> BaseInfo = QuestDataList[i].CurrectQuestData;
            //记录该区域的地图ID范围
            Vector2Int BeachMKRange = QuestDataList[i].BeachRange;
            Vector2Int DingingCarMKRange = QuestDataList[i].DiningCarRange;
            Vector2Int SeaGodMKRange = QuestDataList[i].SeaGodRange;
            //1.状态变量
            int CurrectMinKeyValue = 1;
            int CurrectMaxKeyValue = 9999999;
            bool BreakCommand = false;
            // Each pass pairs the anchor equal to the current number with the nearest larger
            // anchor. For example, anchors 1, 5 and 8 give quests 1–4 on pass one and 5–7 on pass
            // two; pass three copies 8 alone and stops.
            while (!BreakCommand)
            {
                QuestData MinQuestData = null;
                QuestData MaxQuestData = null;
                //2.找到关卡ID在这一区间的最小值的关卡
                foreach (QuestData Curr in BaseInfo)
                {
                    // If several anchors share the current number, the last one in the list
                    // becomes MinQuestData.
                    if (Curr.QuestNum == CurrectMinKeyValue)
                    {
                        MinQuestData = Curr;
                    }
                    // The bound tightens each time a closer anchor is seen, so MaxQuestData ends
                    // as the smallest number above the current one. The strict comparison keeps
                    // the first of several duplicates.
                    if (Curr.QuestNum > CurrectMinKeyValue && Curr.QuestNum < CurrectMaxKeyValue)
                    {
                        CurrectMaxKeyValue = Curr.QuestNum;
                        MaxQuestData = Curr;
                    }
                }
                //3.若最小值的关卡未被找到，则说明这个区间查询完毕
                if (MinQuestData == null)
                {
                    // No anchor at the current number ends this group.
                    BreakCommand = true;
                    break;
                }
                //若最大值不存在，说明这是最后一个关卡
                if (MaxQuestData == null)
                {
                    //1.直接复制最小值的关卡数据即可
                    QuestData Add = QuestData.Cmd_Copy(MinQuestData);
                    // The ranges are inclusive and tested in the order beach, dining car, sea god,
                    // so overlapping ranges go to the first match. When no range matches, MapMode
                    // stays 0 and the mode flags keep the values Cmd_Copy took from the anchor.
                    Add.MapMode = 0;
                    if (Add.QuestNum >= BeachMKRange.x && Add.QuestNum <= BeachMKRange.y)
                    {
                        Add.MapMode = 1;
                        Add.BeachMode = true;
                    }
                    else if (Add.QuestNum >= DingingCarMKRange.x && Add.QuestNum <= DingingCarMKRange.y)
                    {
                        Add.MapMode = 2;
                        Add.DiningCarMode = true;
                        Add.HPLimit = true;
                    }
                    else if (Add.QuestNum >= SeaGodMKRange.x && Add.QuestNum <= SeaGodMKRange.y)
                    {
                        // The sea-god range gives MapMode 3 with DiningCarMode on and HPLimit off;
                        // SeaGodMode keeps its value.
                        Add.MapMode = 3;
                        Add.DiningCarMode = true;
                        Add.HPLimit = false;
                    }
                    // Group index 0 sets PlayMode 0 and leaves TipMode and LikeMode as copied from
                    // the anchor.
                    Add.PlayMode = i;
                    switch (i)
                    {
                        case 1:
                            Add.TipMode = true;
                            break;
                        case 2:
                            Add.LikeMode = true;
                            break;
                    }
                    AllQuestData.Add(Add);
                    // The last anchor is added as a plain copy, and the whole group ends here.
                    BreakCommand = true;
                    break;
                }

                // Gap between the two anchors; anchors 1 and 5 give 4 entries.
                int TrueValue = MaxQuestData.QuestNum - MinQuestData.QuestNum;
                //1.若最小值和最大值的关卡相邻，则直接跳过后续配置阶段
                if (TrueValue == 1)
                {
                    //1.直接复制最小值的关卡数据即可
                    QuestData Add = QuestData.Cmd_Copy(MinQuestData);
                    // Adjacent anchors skip interpolation. The formula below divides by TrueValue
                    // - 1, which would be 0/0 here, so the lower anchor is copied unchanged
                    // instead.
                    Add.MapMode = 0;
                    if (Add.QuestNum >= BeachMKRange.x && Add.QuestNum <= BeachMKRange.y)
                    {
                        Add.MapMode = 1;
                        Add.BeachMode = true;
                    }
                    else if (Add.QuestNum >= DingingCarMKRange.x && Add.QuestNum <= DingingCarMKRange.y)
                    {
                        Add.MapMode = 2;
                        Add.DiningCarMode = true;
                        Add.HPLimit = true;
                    }
                    else if (Add.QuestNum >= SeaGodMKRange.x && Add.QuestNum <= SeaGodMKRange.y)
                    {
                        Add.MapMode = 3;
                        Add.DiningCarMode = true;
                        Add.HPLimit = false;
                    }
                    Add.PlayMode = i;
                    switch (i)
                    {
                        case 1:
                            Add.TipMode = true;
                            break;
                        case 2:
                            Add.LikeMode = true;
                            break;
                    }
                    AllQuestData.Add(Add);
                }
                //2.若最小值和最大值的关卡确实有值差，那么就要循环生成
                else
                {
                    // Generates quest numbers from the lower anchor up to one below the upper
                    // anchor. t = j/(TrueValue-1) runs from 0 to 1, so the quest just below the
                    // upper anchor already carries the upper anchor's values. The upper anchor
                    // itself is added on the next pass.
                    for (int j = 0; j < TrueValue; j++)
                    {
                        //定义一个新生成的数据类
                        QuestData AddInQuestData = new QuestData();
                        AddInQuestData.QuestNum = CurrectMinKeyValue + j;
                        // Example: QuestTime 60 at anchor 1 and 90 at anchor 5 gives t = 0, 1/3,
                        // 2/3, 1, so quests 1–4 get 60, 70, 80, 90. Every interpolated value is
                        // floored, so fractional steps round down.
                        AddInQuestData.QuestTime = Mathf.Floor(Mathf.Lerp(MinQuestData.QuestTime, MaxQuestData.QuestTime, (float)j / ((float)TrueValue - 1)));
                        AddInQuestData.NormalEventCount = Mathf.FloorToInt(Mathf.Lerp((float)MinQuestData.NormalEventCount, (float)MaxQuestData.NormalEventCount, (float)j / ((float)TrueValue - 1)));
                        AddInQuestData.SpecialEventCount = Mathf.FloorToInt(Mathf.Lerp((float)MinQuestData.SpecialEventCount, (float)MaxQuestData.SpecialEventCount, (float)j / ((float)TrueValue - 1)));
                        AddInQuestData.HardRate_Lv1 = Mathf.FloorToInt(Mathf.Lerp((float)MinQuestData.HardRate_Lv1, (float)MaxQuestData.HardRate_Lv1, (float)j / ((float)TrueValue - 1)));
                        AddInQuestData.HardRate_Lv2 = Mathf.FloorToInt(Mathf.Lerp((float)MinQuestData.HardRate_Lv2, (float)MaxQuestData.HardRate_Lv2, (float)j / ((float)TrueValue - 1)));
                        AddInQuestData.HardRate_Lv3 = Mathf.FloorToInt(Mathf.Lerp((float)MinQuestData.HardRate_Lv3, (float)MaxQuestData.HardRate_Lv3, (float)j / ((float)TrueValue - 1)));
                        AddInQuestData.HardRate_Lv4 = Mathf.FloorToInt(Mathf.Lerp((float)MinQuestData.HardRate_Lv4, (float)MaxQuestData.HardRate_Lv4, (float)j / ((float)TrueValue - 1)));
                        AddInQuestData.HardRate_Lv5 = Mathf.FloorToInt(Mathf.Lerp((float)MinQuestData.HardRate_Lv5, (float)MaxQuestData.HardRate_Lv5, (float)j / ((float)TrueValue - 1)));
                        AddInQuestData.HardRate_Lv6 = Mathf.FloorToInt(Mathf.Lerp((float)MinQuestData.HardRate_Lv6, (float)MaxQuestData.HardRate_Lv6, (float)j / ((float)TrueValue - 1)));
                        AddInQuestData.HardRate_Lv7 = Mathf.FloorToInt(Mathf.Lerp((float)MinQuestData.HardRate_Lv7, (float)MaxQuestData.HardRate_Lv7, (float)j / ((float)TrueValue - 1)));
                        AddInQuestData.HardRate_Lv8 = Mathf.FloorToInt(Mathf.Lerp((float)MinQuestData.HardRate_Lv8, (float)MaxQuestData.HardRate_Lv8, (float)j / ((float)TrueValue - 1)));
                        AddInQuestData.StarScore_1 = Mathf.FloorToInt(Mathf.Lerp((float)MinQuestData.StarScore_1, (float)MaxQuestData.StarScore_1, (float)j / ((float)TrueValue - 1)));
                        AddInQuestData.StarScore_2 = Mathf.FloorToInt(Mathf.Lerp((float)MinQuestData.StarScore_2, (float)MaxQuestData.StarScore_2, (float)j / ((float)TrueValue - 1)));
                        AddInQuestData.StarScore_3 = Mathf.FloorToInt(Mathf.Lerp((float)MinQuestData.StarScore_3, (float)MaxQuestData.StarScore_3, (float)j / ((float)TrueValue - 1)));
                        // Locked comes from the lower anchor, so one anchor's lock covers every
                        // quest up to the next anchor.
                        AddInQuestData.Locked = MinQuestData.Locked;
                        // Generated entries start as new QuestData, so any field not set in this
                        // block keeps its class default.
                        AddInQuestData.MapMode = 0;
                        if (AddInQuestData.QuestNum >= BeachMKRange.x && AddInQuestData.QuestNum <= BeachMKRange.y)
                        {
                            AddInQuestData.MapMode = 1;
                            AddInQuestData.BeachMode = true;
                        }
                        else if (AddInQuestData.QuestNum >= DingingCarMKRange.x && AddInQuestData.QuestNum <= DingingCarMKRange.y)
                        {
                            AddInQuestData.MapMode = 2;
                            AddInQuestData.DiningCarMode = true;
                            AddInQuestData.HPLimit = true;
                        }
                        else if (AddInQuestData.QuestNum >= SeaGodMKRange.x && AddInQuestData.QuestNum <= SeaGodMKRange.y)
                        {
                            AddInQuestData.MapMode = 3;
                            AddInQuestData.DiningCarMode = true;
                            AddInQuestData.HPLimit = false;
                        }
                        AddInQuestData.PlayMode = i;
                        switch (i)
                        {
                            case 1:
                                AddInQuestData.TipMode = true;
                                break;
                            case 2:
                                AddInQuestData.LikeMode = true;
                                break;
                        }
                        // LikeValue and TipValue are interpolated the same way whatever the play
                        // mode.
                        AddInQuestData.LikeValue = Mathf.FloorToInt(Mathf.Lerp((float)MinQuestData.LikeValue, (float)MaxQuestData.LikeValue, (float)j / ((float)TrueValue - 1)));
                        AddInQuestData.TipValue = Mathf.FloorToInt(Mathf.Lerp((float)MinQuestData.TipValue, (float)MaxQuestData.TipValue, (float)j / ((float)TrueValue - 1)));
                        AllQuestData.Add(AddInQuestData);
                    }
                }
                // The upper anchor becomes the next pass's lower anchor, and the search bound is
                // reset.
                CurrectMinKeyValue = MaxQuestData.QuestNum;
                CurrectMaxKeyValue = 9999999;
            }
        }
        //将关卡的ID改成能自动排列的ID
        int TrueValueID = 0;
        // TrueQuestNum is the position across all groups: the teach quest is 0, then group 0's
        // quests, then group 1's, and so on. Saved scores are matched by this index, so adding or
        // removing quests earlier in the list changes which saved score each later quest receives.
        foreach (QuestData Curr in AllQuestData)
        {
            Curr.TrueQuestNum = TrueValueID;
            TrueValueID++;
        }
    }
    #endregion
    #region 分数信息确认
    /// <summary>
    /// Must run after Cmd_BaseQuestDataConfirm. It builds a zeroed score for every quest and resets
    /// coins, upgrade levels and experience, then overlays ScoreInfo_F.json when allowed.
    /// </summary>
    public void Cmd_QuestScoreConfirm()
    {
        AllScoreInfo = new List<ScoreInfo>();
        foreach (QuestData Curr in AllQuestData)
        {
            ScoreInfo New = new ScoreInfo();
            New.QuestNum = Curr.TrueQuestNum;
            New.Score = 0;
            New.NoWaste = false;
            New.CompleteOrder = false;
            AllScoreInfo.Add(New);
        }
        // These resets happen even in guest mode, so guest play always starts from zero progress.
        Coin = 0;
        foreach (LvUpInfo Curr in LvUpInfoList)
        {
            //若该升级信息无法被拥有，则直接跳过
            if (Curr.UnAbleGet == true)
            {
                // Upgrades marked UnAbleGet keep whatever NowLv they already had.
                continue;
            }
            Curr.NowLv = 0;
        }
        foreach (LvUpCharacterInfo Curr in CharacterInfoList)
        {
            Curr.NowExp = 0;
        }
        foreach (GrowLvUpInfo Curr in GrowLvUpInfoList)
        {
            Curr.NowLv = 0;
        }
        //0.若处于游客模式下，则不读取游戏数据（因为没有）
        if (GuestMode == true)
        {
            return;
        }
        //若平台保存方法没有启用“GetUserID”的模式，则采用Persistent的方式开启存储
        if (loadingDevice != 1)
        {
            // Creates the Save folder, which Cmd_SaveScoreData relies on when it writes the file.
            string FilePath = Path.Combine(Application.persistentDataPath, "Save");
            if (!Directory.Exists(FilePath))
            {
                Directory.CreateDirectory(FilePath);
            }
            string StoredBombIndexPath = Path.Combine(Application.persistentDataPath, "Save", "ScoreInfo_F.json");
            //1.若可以找到存储位置中的数据
            if (File.Exists(StoredBombIndexPath))
            {
                // If the saved version is newer, none of the loaded data is applied and the file
                // is not rewritten here.
                ScoreInfo_Save ConfirmScoreInfo = JsonUtility.FromJson<ScoreInfo_Save>(File.ReadAllText(StoredBombIndexPath));
                //若现在的版本号不小于存储的版本号，则允许读取数据。否则不允许读取数据
                if (Version >= ConfirmScoreInfo.Version)
                {
                    //1.货币数量确认
                    Coin = ConfirmScoreInfo.Coin;
                    //2.关卡数量确认
                    foreach (ScoreInfo CurrInSave in AllScoreInfo)
                    {
                        // Each quest's score is matched by QuestNum, which holds the TrueQuestNum
                        // index. Quests with no saved entry keep score 0, and saved entries with
                        // no matching quest are dropped.
                        foreach (ScoreInfo CurrInRule in ConfirmScoreInfo.AllScoreInfo)
                        {
                            if (CurrInSave.QuestNum == CurrInRule.QuestNum)
                            {
                                CurrInSave.Score = CurrInRule.Score;
                                CurrInSave.NoWaste = CurrInRule.NoWaste;
                                CurrInSave.CompleteOrder = CurrInRule.CompleteOrder;
                                break;
                            }
                        }
                    }
                    //3.升级项确认
                    foreach (LvUpInfo CurrInSave in LvUpInfoList)
                    {
                        foreach (LvUpSave CurrInRule in ConfirmScoreInfo.LvUpInfoList)
                        {
                            // Each upgrade is matched by IDNum, and every branch below breaks out,
                            // so only the first saved match counts.
                            if (CurrInSave.IDNum == CurrInRule.IDNum)
                            {
                                //若该升级信息无法被拥有，则直接跳过
                                if (CurrInSave.UnAbleGet == true)
                                {
                                    // A saved level is ignored for an upgrade that cannot be
                                    // owned.
                                    break;
                                }
                                CurrInSave.NowLv = CurrInRule.NowLv;
                                // A saved level above the current MaxLv is clamped down to MaxLv; MaxLv -1 means no cap.
                                if (CurrInSave.MaxLv != -1 && CurrInSave.NowLv > CurrInSave.MaxLv)
                                {
                                    CurrInSave.NowLv = CurrInSave.MaxLv;
                                    break;
                                }
                                break;
                            }
                        }
                    }
                    //4.角色经验确认
                    foreach (LvUpCharacterInfo CurrInSave in CharacterInfoList)
                    {
                        foreach (LvUpCharacterInfo CurrInRule in ConfirmScoreInfo.CharacterInfoList)
                        {
                            // Characters are matched by Type, and only NowExp is restored; levels
                            // are derived later in Cmd_CharacterExpConfirm.
                            if (CurrInSave.Type == CurrInRule.Type)
                            {
                                CurrInSave.NowExp = CurrInRule.NowExp;
                                break;
                            }
                        }
                    }
                }
            }
            //2.若没有找到存储位置的数据
            else
            {
                // With no file yet, the freshly reset values are written so that the next load
                // finds a file.
                Cmd_SaveScoreData();
            }
        }
    }
    #endregion
    #region 数据保存
    /// <summary>
    /// Writes version, coins, scores, upgrade levels and character data to ScoreInfo_F.json as
    /// indented JSON. The Save folder must already exist.
    /// </summary>
    public void Cmd_SaveScoreData()
    {
        //0.若处于游客模式下，则不进行存储
        if (GuestMode == true)
        {
            return;
        }
        ScoreInfo_Save ConfirmScoreInfo = new ScoreInfo_Save();
        ConfirmScoreInfo.Version = Version;
        // The save object refers to the live list, so its current scores are serialized directly.
        ConfirmScoreInfo.AllScoreInfo = AllScoreInfo;
        ConfirmScoreInfo.Coin = Coin;
        // Only IDNum and NowLv are stored per upgrade; every other upgrade field comes from the
        // inspector on load.
        ConfirmScoreInfo.LvUpInfoList = new List<LvUpSave>();
        foreach (LvUpInfo Curr in LvUpInfoList)
        {
            LvUpSave Add = new LvUpSave();
            Add.IDNum = Curr.IDNum;
            Add.NowLv = Curr.NowLv;
            ConfirmScoreInfo.LvUpInfoList.Add(Add);
        }
        // Whole character objects are serialized, but loading reads back only NowExp.
        ConfirmScoreInfo.CharacterInfoList = CharacterInfoList;
        string Json = JsonUtility.ToJson(ConfirmScoreInfo, true);
        if (loadingDevice != 1)
        {
            File.WriteAllText(Path.Combine(Application.persistentDataPath, "Save", "ScoreInfo_F.json"), Json);
        }
    }
    #endregion
    #region 其他内容
    /// <summary>
    /// 寻找当前关卡对应的成绩数据
    /// </summary>
    /// <param name="QuestID">关卡编号</param>
    /// <returns>成绩数据</returns>
    public ScoreInfo Cmd_FindCurrectScore(int QuestID)
    {
        // The scan does not stop at a match, so with duplicate QuestNum values the last one is
        // returned. It returns null when nothing matches.
        ScoreInfo IFindInfo = null;
        foreach (ScoreInfo Curr in AllScoreInfo)
        {
            if (Curr.QuestNum == QuestID)
            {
                IFindInfo = Curr;
            }
        }
        return IFindInfo;
    }
    /// <summary>
    /// 寻找当前升级项的数据
    /// </summary>
    /// <param name="InfoID">升级ID标识符</param>
    /// <returns>升级项数据</returns>
    public LvUpInfo Cmd_ReturnCurrectLvUpInfo(string InfoID)
    {
        // Mode 0 searches this component's lists, 1 the workshop's and 2 the rogue transmitter's;
        // rogue overrides workshop when both are active. Both singletons are dereferenced here, so
        // they must exist whenever this is called.
        LvUpInfo GetReturn = null;
        int CurrectMode = 0;
        if (WorkShop_Manager.Instance.Active)
        {
            CurrectMode = 1;
        }
        if (RogueMode_DataTransmitter.Instance.RogueMode_Active)
        {
            CurrectMode = 2;
        }
        switch (CurrectMode)
        {
            case 1:
                // The Use flag is set before searching, even if no entry matches.
                WorkShop_Manager.Instance.Use = true;
                foreach (LvUpInfo Curr in WorkShop_Manager.Instance.AllLvUpInfo)
                {
                    if (Curr.ID == InfoID)
                    {
                        GetReturn = Curr;
                        break;
                    }
                }
                break;
            case 2:
                RogueMode_DataTransmitter.Instance.RogueMode_Use = true;
                foreach (LvUpInfo Curr in RogueMode_DataTransmitter.Instance.AllLvUpInfo)
                {
                    if (Curr.ID == InfoID)
                    {
                        GetReturn = Curr;
                        break;
                    }
                }
                break;
            default:
                // Matches by the string ID, not IDNum. LvUpInfoList is searched first and
                // GrowLvUpInfoList only on a miss, so an ID present in both returns the first
                // list's entry.
                List<LvUpInfo> List01 = LvUpInfoList;
                List<GrowLvUpInfo> List02 = GrowLvUpInfoList;
                foreach (LvUpInfo Curr in List01)
                {
                    if (Curr.ID == InfoID)
                    {
                        GetReturn = Curr;
                        break;
                    }
                }
                if (GetReturn == null)
                {
                    foreach (LvUpInfo Curr in List02)
                    {
                        if (Curr.ID == InfoID)
                        {
                            GetReturn = Curr;
                            break;
                        }
                    }
                }
                break;
        }
        // Returns null when no list holds the ID.
        return GetReturn;
    }

    /// <summary>
    /// 计算ing经验条经验
    /// </summary>
    public void Cmd_CharacterExpConfirm()
    {
        // Four sums of equipped skin levels, one per SkinSkillID 1–4; skins with any other skill
        // ID add nothing.
        int SandyEquip = 0;
        int PatrickEquip = 0;
        int SpongeEquip = 0;
        int KrabsEquip = 0;
        // Without a LootManager all four bonuses stay zero.
        if (LootManager.Instance != null)
        {
            foreach (SkinInfo CurrInfo in LootManager.Instance.GuestSkinList)
            {
                foreach (LootInfo_Skin LootInfo in LootManager.Instance.SkinList)
                {
                    // For each equipped guest skin, only the first loot entry with the same
                    // character and skin ID is counted; the break skips any later matches.
                    if (LootInfo.CurrectCharacter == CurrInfo.GuestType && LootInfo.SkinID == CurrInfo.GuestSkinID)
                    {
                        switch (LootInfo.SkinSkillID)
                        {
                            case 1:
                                SandyEquip += LootInfo.Lv;
                                break;
                            case 2:
                                PatrickEquip += LootInfo.Lv;
                                break;
                            case 3:
                                SpongeEquip += LootInfo.Lv;
                                break;
                            case 4:
                                KrabsEquip += LootInfo.Lv;
                                break;
                        }
                        break;
                    }
                }
            }

        }
        // Bonuses are handed out by position in CharacterInfoList, not by character type.
        int[] BouesValue = new int[4] { SandyEquip, PatrickEquip, SpongeEquip, KrabsEquip };
        int Index = 0;
        //1.更新经验
        foreach (LvUpCharacterInfo Curr in CharacterInfoList)
        {
            int CurrExp = Curr.NowExp;
            int CurrLv = 0;
            // Each level costs 500 more experience than the one before, so levels start at 500,
            // 1500 and 3000 total experience. Example: NowExp 1700 minus 500 leaves 1200 (level 1,
            // next cost 1000), minus 1000 leaves 200 (level 2, next cost 1500), so the level is 2.
            // NowExp itself is not changed.
            int PlusLasValue = 500;
            int MaxExp = 500;
            while (CurrExp >= MaxExp)
            {
                CurrLv += 1;
                CurrExp -= MaxExp;
                MaxExp += PlusLasValue;
            }
            Curr.ExLv = 0;
            // Characters beyond the fourth get ExLv 0.
            if (BouesValue.Length > Index)
            {
                Curr.ExLv = BouesValue[Index];
            }
            GrowLvUpInfo TrueInfo = null;
            foreach (GrowLvUpInfo CurrInfo in GrowLvUpInfoList)
            {
                if (CurrInfo.Type == Curr.Type)
                {
                    TrueInfo = CurrInfo;
                    break;
                }
            }
            // The grow entry's level is the experience level plus the skin bonus. If no
            // GrowLvUpInfo has this Type, TrueInfo stays null and this line throws, so every
            // character needs a matching entry.
            TrueInfo.NowLv = CurrLv + Curr.ExLv;
            Index++;
        }
    }
    #endregion
    #region 教程相关内容
    /// <summary>
    /// 教程数据读取
    /// </summary>
    public void Cmd_LoadTeachData()
    {
        if (GuestMode == true)
        {
            return;
        }
        //若平台保存方法没有启用“GetUserID”的模式，则采用Persistent的方式开启存储
        if (loadingDevice != 1)
        {
            string StoredTeachDataPath = Path.Combine(Application.persistentDataPath, "Save", "TeachData.json");
            if (File.Exists(StoredTeachDataPath))
            {
                TeachStatus ConfirmTeachData = JsonUtility.FromJson<TeachStatus>(File.ReadAllText(StoredTeachDataPath));
                // Flags are matched by TeachID: tutorials absent from the file keep their
                // inspector flags, and file entries with unknown IDs are ignored.
                foreach (TeachData Curr in AllTeachStatus.TeachList)
                {
                    foreach (TeachData CurrInfo in ConfirmTeachData.TeachList)
                    {
                        if (Curr.TeachID == CurrInfo.TeachID)
                        {
                            Curr.BeenTeach = CurrInfo.BeenTeach;
                            break;
                        }
                    }
                }
            }
            //2.若没有找到存储位置的数据
            else
            {
                // With no file yet, the current flags are written so that the next load finds a
                // file.
                Cmd_SaveTeachData();
            }
        }
    }
    /// <summary>
    /// 教程数据保存
    /// </summary>
    public void Cmd_SaveTeachData()
    {
        //0.若处于游客模式下，则不进行存储
        if (GuestMode == true)
        {
            return;
        }
        TeachStatus ConfirmTeachData = new TeachStatus();
        ConfirmTeachData = AllTeachStatus;
        string StoredTeachDataPath = Path.Combine(Application.persistentDataPath, "Save", "TeachData.json");
        // Serializes AllTeachStatus as a whole. The Save folder must already exist for the write
        // to succeed.
        string Json = JsonUtility.ToJson(ConfirmTeachData, true);
        if (loadingDevice != 1)
        {
            File.WriteAllText(StoredTeachDataPath, Json);
        }
    }
    #endregion
    #region 游戏设置类
    /// <summary>
    /// Called from Awake. Overwrites the four mute flags and PlayerMode from SettingData.json, or
    /// writes the current values when the file is missing.
    /// </summary>
    public void Cmd_LoadGameSetting()
    {
        //0.若处于游客模式下，则不进行读取
        if (GuestMode == true)
        {
            return;
        }
        //若平台保存方法没有启用“GetUserID”的模式，则采用Persistent的方式开启存储
        if (loadingDevice != 1)
        {
            string StoredGameSeetingDataPath = Path.Combine(Application.persistentDataPath, "Save", "SettingData.json");
            if (File.Exists(StoredGameSeetingDataPath))
            {
                SettingStatus ConfirmGameSetting = JsonUtility.FromJson<SettingStatus>(File.ReadAllText(StoredGameSeetingDataPath));
                IsMuteVoise = ConfirmGameSetting.IsMuteVoise;
                IsMuteVoice_BGM = ConfirmGameSetting.IsMuteVoice_BGM;
                IsMuteVoice_SE = ConfirmGameSetting.IsMuteVoice_SE;
                IsMuteVoice_Speak = ConfirmGameSetting.IsMuteVoice_Speak;
                PlayerMode = ConfirmGameSetting.PlayerMode;
            }
            //2.若没有找到存储位置的数据
            else
            {
                Cmd_SaveGameSetting();
            }
        }
    }
    /// <summary>
    /// 游戏设置数据保存
    /// </summary>
    public void Cmd_SaveGameSetting()
    {
        //0.若处于游客模式下，则不进行存储
        if (GuestMode == true)
        {
            return;
        }
        SettingStatus ConfirmGameSeting = new SettingStatus();
        ConfirmGameSeting.IsMuteVoise = IsMuteVoise;
        ConfirmGameSeting.IsMuteVoice_BGM = IsMuteVoice_BGM;
        ConfirmGameSeting.IsMuteVoice_SE = IsMuteVoice_SE;
        ConfirmGameSeting.IsMuteVoice_Speak = IsMuteVoice_Speak;
        ConfirmGameSeting.PlayerMode = PlayerMode;
        string StoredGameSeetingDataPath = Path.Combine(Application.persistentDataPath, "Save", "SettingData.json");
        string Json = JsonUtility.ToJson(ConfirmGameSeting, true);
        if (loadingDevice != 1)
        {
            // CreateDirectory does nothing if the folder already exists. On a first run, Awake
            // reaches this through Cmd_LoadGameSetting, so the Save folder is created before the
            // other saves need it.
            Directory.CreateDirectory(Path.Combine(Application.persistentDataPath, "Save"));
            File.WriteAllText(StoredGameSeetingDataPath, Json);
        }
    }
    #endregion
    #endregion
    #endregion
}
/// <summary>
/// Configuration for one play mode: sparse anchor quests plus inclusive quest-number ranges that
/// pick each generated quest's map.
/// </summary>
[System.Serializable]
public class QuestDataGroup
{
    #region 区域地图ID分配
    public Vector2Int BaseRange;
    /// <summary>
    /// Each range is inclusive from x to y. Cmd_BaseQuestDataConfirm tests beach, then dining car,
    /// then sea god.
    /// </summary>
    public Vector2Int BeachRange;
    public Vector2Int DiningCarRange;
    public Vector2Int SeaGodRange;
    #endregion
    /// <summary>
    /// Anchor quests, in any order. One must have QuestNum 1, and numbers between anchors are
    /// filled in by interpolation.
    /// </summary>
    public List<QuestData> CurrectQuestData;
}
[System.Serializable]
public class QuestData
{
    [Tooltip("关卡编号")]
    public int QuestNum;
    /// <summary>
    /// Assigned after generation as the quest's position in AllQuestData; ScoreInfo.QuestNum stores
    /// this value.
    /// </summary>
    [Tooltip("后台真实的关卡编号")]
    public int TrueQuestNum;
    [Tooltip("关卡时间")]
    public float QuestTime;
    [Tooltip("普通事件数量")]
    public int NormalEventCount;
    [Tooltip("特殊事件数量")]
    public int SpecialEventCount;
    [Tooltip("客人一个需求的比例")]
    public int HardRate_Lv1;
    [Tooltip("客人二个需求的比例")]
    public int HardRate_Lv2;
    [Tooltip("客人三个需求的比例")]
    public int HardRate_Lv3;
    [Tooltip("客人四个需求的比例")]
    public int HardRate_Lv4;
    [Tooltip("客人四个需求的比例")]
    public int HardRate_Lv5;
    [Tooltip("客人四个需求的比例")]
    public int HardRate_Lv6;
    [Tooltip("客人四个需求的比例")]
    public int HardRate_Lv7;
    [Tooltip("客人四个需求的比例")]
    public int HardRate_Lv8;

    [Tooltip("获得一星的分数要求")]
    public int StarScore_1;
    [Tooltip("获得二星的分数要求")]
    public int StarScore_2;
    [Tooltip("获得三星的分数要求")]
    public int StarScore_3;
    /// <summary>
    /// Set by the range check in Cmd_BaseQuestDataConfirm, which overwrites any inspector value.
    /// </summary>
    [Tooltip("地图模式ID。0：蟹堡王。  1：海滩  2：深海餐车  3：海神")]
    public int MapMode = 0;
    [Tooltip("玩法模式。0：标准模式  1：小费模式  2：集赞模式")]
    public int PlayMode = 0;
    [Tooltip("海滩模式")]
    [HideInInspector]
    public bool BeachMode = false;
    [Tooltip("深海餐车模式")]
    [HideInInspector]
    public bool DiningCarMode = false;
    [Tooltip("海神关模式")]
    [HideInInspector]
    public bool SeaGodMode = false;
    [Tooltip("是否加入三颗心游戏结束的判定机制")]
    public bool HPLimit = false;
    [Tooltip("是否是集赞模式")]
    public bool LikeMode = false;
    [Tooltip("集赞模式的所需点赞数")]
    public int LikeValue = 0;
    [Tooltip("是否是集赞模式")]
    public bool TipMode = false;
    [Tooltip("集赞模式的所需点赞数")]
    public int TipValue = 0;
    [Tooltip("无尽模式")]
    public bool InfinityMode = false;

    /// <summary>
    /// Copied into every generated quest between this anchor and the next one.
    /// </summary>
    [Tooltip("从这个区间开始，到下个区间为止，关卡是否锁定")]
    public bool Locked = false;
    /// <summary>
    /// 复制出新关卡的方法
    /// </summary>
    /// <param name="Original">原始关卡数据</param>
    public static QuestData Cmd_Copy(QuestData Original)
    {
        // Builds a new object field by field. MapMode, PlayMode, SeaGodMode and InfinityMode are
        // not copied and start at their defaults; Cmd_BaseQuestDataConfirm sets the first two
        // right after copying.
        return new QuestData()
        {
            QuestNum = Original.QuestNum,
            TrueQuestNum = Original.TrueQuestNum,
            QuestTime = Original.QuestTime,
            NormalEventCount = Original.NormalEventCount,
            SpecialEventCount = Original.SpecialEventCount,
            HardRate_Lv1 = Original.HardRate_Lv1,
            HardRate_Lv2 = Original.HardRate_Lv2,
            HardRate_Lv3 = Original.HardRate_Lv3,
            HardRate_Lv4 = Original.HardRate_Lv4,
            HardRate_Lv5 = Original.HardRate_Lv5,
            HardRate_Lv6 = Original.HardRate_Lv6,
            HardRate_Lv7 = Original.HardRate_Lv7,
            HardRate_Lv8 = Original.HardRate_Lv8,
            StarScore_1 = Original.StarScore_1,
            StarScore_2 = Original.StarScore_2,
            StarScore_3 = Original.StarScore_3,
            BeachMode = Original.BeachMode,
            DiningCarMode = Original.DiningCarMode,
            HPLimit = Original.HPLimit,
            LikeMode = Original.LikeMode,
            LikeValue = Original.LikeValue,
            TipMode = Original.TipMode,
            TipValue = Original.TipValue,
            Locked = Original.Locked
        };
    }
}
public class QuestInfo_Save
{
    //======关卡存储数据类型=========
    //1.关卡数据类
    [Tooltip("对应的关卡数据")]
    public List<QuestData> SaveInfo;
}
/// <summary>
/// Layout of ScoreInfo_F.json as written by Cmd_SaveScoreData and read by Cmd_QuestScoreConfirm.
/// </summary>
public class ScoreInfo_Save
{
    //1.版本数据
    [Tooltip("版本号")]
    public int Version = 0;
    //2.金币数量数据
    [Tooltip("当前拥有的货币")]
    public int Coin = 0;
    //2.8.0版本更新：金哥模式也通过这个计算器来运作，所以货币种类也要增加
    [Tooltip("金哥模式当前拥有的货币")]
    public int Coin_Type01;
    //3.关卡的分数的 在 关卡全部数据里也有的数
    [Tooltip("对应的关卡数据-海绵宝宝")]
    public List<ScoreInfo> AllScoreInfo;
    //4.升级项数据
    [Tooltip("对应的升级数据")]
    public List<LvUpSave> LvUpInfoList;
    //5.角色数据
    [Tooltip("对应的角色数据")]
    public List<LvUpCharacterInfo> CharacterInfoList;
}
/// <summary>
/// Layout of TeachData.json and also the live tutorial state held by the calculator.
/// </summary>
[System.Serializable]
public class TeachStatus
{
    [Tooltip("教学列表")]
    public List<TeachData> TeachList;
    /// <summary>
    /// 寻找指定ID的教学信息
    /// </summary>
    /// <param name="ID">教学内容ID</param>
    /// <returns></returns>
    public TeachData Cmd_FindTeachInfo(string ID)
    {
        // Returns the first tutorial with this ID, or null when none matches.
        TeachData Return = null;
        foreach (TeachData Curr in TeachList)
        {
            if (Curr.TeachID == ID)
            {
                Return = Curr;
                break;
            }
        }
        return Return;
    }
}
[System.Serializable]
public class TeachData
{
    [Tooltip("教学ID")]
    public string TeachID;
    [Tooltip("是否已经教学")]
    public bool BeenTeach;
}
/// <summary>
/// Layout of SettingData.json; its fields mirror the calculator's mute flags and PlayerMode.
/// </summary>
public class SettingStatus
{
    [Tooltip("是否静音")]
    public bool IsMuteVoise;
    [Tooltip("背景音乐是否静音")]
    public bool IsMuteVoice_BGM;
    [Tooltip("音效是否静音")]
    public bool IsMuteVoice_SE;
    [Tooltip("角色对白是否静音")]
    public bool IsMuteVoice_Speak;
    [Tooltip("玩家模式")]
    public int PlayerMode = 0;
}
/// <summary>
/// QuestNum holds the quest's TrueQuestNum index, not QuestData.QuestNum, and saved scores are
/// matched on it.
/// </summary>
[System.Serializable]
public class ScoreInfo
{
    [Tooltip("关卡编号")]
    public int QuestNum;
    [Tooltip("关卡的分数，每一分对应半颗星星")]
    public int Score;
    [Tooltip("完成所有订单")]
    public bool CompleteOrder;
    [Tooltip("没有浪费")]
    public bool NoWaste;
}
