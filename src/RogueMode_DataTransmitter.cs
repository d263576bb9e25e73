/*
 * Keeps Rogue-mode run data in one singleton that survives scene loads, and drives the upgrade
 * draft between layers. Cmd_EnterRogueMode builds the guest, upgrade and food pools, resets levels
 * and meals through Cmd_RandomLvUpMode_Reset, then loads the Rogue workshop scene. At a layer
 * break, Cmd_SetLvUpInfoData_Random filters the pools, spawns three RogueMode_LvUpCard objects and
 * pauses game time. The cards call back into Cmd_ChangeLvUpInfoSelection for swipes and into
 * Cmd_SelectLvUpInfoData_Random for a two-tap confirm, which applies the pick and resumes time.
 * AllSelect, NowSelect and MovePoints are shared with the cards, which read them every frame.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class RogueMode_DataTransmitter : MonoBehaviour
{
    [Tooltip("单例化Rogue模式数据传输器")]
    public static RogueMode_DataTransmitter Instance;

    [Tooltip("rogue模式下的关卡信息")]
    public QuestData RogueQuestData;
    [Tooltip("rogue模式下的得分信息，占位用")]
    public ScoreInfo RogueScoreInfo;

    [Tooltip("场景切换模块")]
    public GC_ChangeScene ChangeSceneUnit;

    [Tooltip("启动Rogue模式")]
    public bool RogueMode_Active;
    [Tooltip("触发过Rogue模式")]
    public bool RogueMode_Use;

    [Header("Rogue模式下，顾客种类相关的随机项—————————————")]
    [Tooltip("选择的顾客的列表")]
    public List<int> SelectGuestList;

    [Header("Rogue模式下，升级项相关的随机项——————————————")]
    [Tooltip("当前选取的升级项")]
    public List<int> SelectLvUpInfo;
    [Tooltip("全升级项列表")]
    public List<LvUpInfo> AllLvUpInfo;

    [Header("Rogue模式下，餐品相关的随机项——————————————")]
    [Tooltip("所有餐品的列表")]
    public List<FoodTypeData> AllFoodList;

    [Tooltip("随机升级模式下，可随机出来的汉堡")]
    public List<int> SelectFood_0;
    [Tooltip("随机升级模式下，可随机出来的饮料")]
    public List<int> SelectFood_1;
    [Tooltip("随机升级模式下，可随机出来的炸物")]
    public List<int> SelectFood_2;

    /// <summary>
    /// Three meal slots: index 0 burger, 1 drink, 2 fried food. They match SelectFood_0/1/2 and
    /// card types 1, 2 and 3. The reset writes 0 into each slot.
    /// </summary>
    [Tooltip("当前选取的食物的类型")]
    public int[] MealIDList;
    [Tooltip("工坊模式下选取的汉堡的美术资源")]
    public Sprite[] NowSelectBurgerSource_WS;

    [Header("Rogue模式下，刷新随机项的表现相关——————————————")]
    [Tooltip("刷新界面")]
    public GameObject SelectionPanel;
    [Tooltip("按钮预制体")]
    public GameObject Selection_Prefab;
    [Tooltip("按钮存储元件")]
    public GameObject Selection_Grid;

    [Tooltip("当前的三个选项")]
    public List<RogueMode_LvUpCard> AllSelect;
    [Tooltip("现在选择的选项")]
    public RogueMode_LvUpCard NowSelect;
    /// <summary>
    /// Anchored positions for the three card slots. Index 1 is the centre slot, the only one whose
    /// card is full size and can be confirmed.
    /// </summary>
    [Tooltip("移动点位")]
    public List<Vector2> MovePoints;

    private void Awake()
    {
        // A second copy removes its own component and returns before Instance or SelectionPanel
        // are touched, so the first copy keeps its state across scene loads.
        if (Instance != null)
        {
            Destroy(this);
            return;
        }

        Instance = this;
        DontDestroyOnLoad(gameObject);//管理器跨场景保留

        // The draft panel starts hidden; only Cmd_SetLvUpInfoData_Random shows it.
        SelectionPanel.SetActive(false);
    }

    //重置Rogue升级内容
    public void Cmd_RandomLvUpMode_Reset()
    {
        // Upgrades flagged UnAbleGet keep their level, and every other upgrade returns to level 0
        // for the new run.
        foreach (LvUpInfo LvUpInfo in AllLvUpInfo)
        {
            if (!LvUpInfo.UnAbleGet)
            {
                LvUpInfo.NowLv = 0;
            }
        }
        MealIDList[0] = 0;
        MealIDList[1] = 0;
        MealIDList[2] = 0;
        // Reloads the burger sprite set for the meal now in slot 0, using the same path as when a
        // burger card is picked, so the workshop art matches the reset meal.
        NowSelectBurgerSource_WS = Resources.LoadAll<Sprite>("InventoryIcon/汉堡_操作台/" + MealIDList[0]);
    }
    void Start()
    {

    }
    void Update()
    {
        // Both flags must be set for this block to run, and it clears them, so it fires once per
        // arrival at MapScene and also switches the workshop manager off.
        if(SceneManager.GetActiveScene().name == "MapScene" && RogueMode_Active && RogueMode_Use)
        {
            WorkShop_Manager.Instance.Use = false;
            WorkShop_Manager.Instance.Active = false;

            RogueMode_Use = false;
            RogueMode_Active = false;
        }
    }
    //按下rogue模式进入关卡按钮
    public void Cmd_EnterRogueMode()
    {
        //将关卡内容赋给teaminfo
        QuestData_Calculator.Instance.SelectQuestData = RogueQuestData;
        QuestData_Calculator.Instance.SelectScoreInfo = RogueScoreInfo;
        //把可选顾客全部变成可选属性
        QuestData_Calculator.Instance.AbleGuestList = new List<int>();
        // Guests whose UnlockQuest is at most 100 join the pool, e.g. 100 is included and 101 is
        // not. The list is rebuilt from empty, so a second run starts with no leftovers.
        foreach (GuestTypeInfo GuestInfo in QuestData_Calculator.Instance.AllGuestInfo)
        {
            if (GuestInfo.UnlockQuest <= 100)
            {
                QuestData_Calculator.Instance.AbleGuestList.Add(GuestInfo.GuestID);
            }
        }
        SelectLvUpInfo = new List<int>();
        //加载毕业刷新升级池
        foreach (LvUpInfo LvUpInfo in AllLvUpInfo)
        {
            // Only obtainable upgrades with UnlcokMap 0 enter the draw pool.
            // Cmd_SetLvUpInfoData_Random later filters this list by level cap.
            if (!LvUpInfo.UnAbleGet && LvUpInfo.UnlcokMap == 0)
            {
                SelectLvUpInfo.Add(LvUpInfo.IDNum);
            }
        }
        //根据餐品的池子zoujorogue模式随机刷新的食物池子
        SelectFood_0 = new List<int>();
        SelectFood_1 = new List<int>();
        SelectFood_2 = new List<int>();
        // Foods are sorted into the three pools by FoodType 0, 1 or 2; any other FoodType value is
        // dropped.
        foreach (FoodTypeData FoodInfo in AllFoodList)
        {
            switch (FoodInfo.FoodType)
            {
                case 0:SelectFood_0.Add(FoodInfo.FoodID);break;
                case 1:SelectFood_1.Add(FoodInfo.FoodID);break;
                case 2:SelectFood_2.Add(FoodInfo.FoodID);break;
            }
        }

        // The reset runs after the pools are built and before the scene change, so the new scene
        // sees level-0 upgrades and zeroed meal slots.
        Cmd_RandomLvUpMode_Reset();

        WorkShop_Manager.Instance.Active = true;
        RogueMode_Active = true;
        // The scene load comes last, after WorkShop_Manager and RogueMode_Active are set.
        ChangeSceneUnit.SceneID = "WS_MainScene_Rogue";
        ChangeSceneUnit.Cmd_ChangeScene();
    }

    //随机刷新升级选项（抽卡）
    public bool Cmd_SetLvUpInfoData_Random()
    {
        // The candidate list mixes upgrades (Type 0) and foods (Types 1 to 3, one per meal slot).
        // The indices drawn below point into this list.
        var SelectionList = new List<RogueSelection>();
        foreach (LvUpInfo RogueCard in AllLvUpInfo)
        {
            // Upgrades already at MaxLv are left out, so a card can never push a level above its
            // maximum; MaxLv -1 means no cap.
            if (SelectLvUpInfo.Contains(RogueCard.IDNum) && (RogueCard.MaxLv == -1 || RogueCard.NowLv < RogueCard.MaxLv))
            {
                var NewSelection = new RogueSelection();
                NewSelection.Type = 0;
                NewSelection.ID = RogueCard.IDNum;
                SelectionList.Add(NewSelection);
            }
        }

        // A food qualifies only if it differs from the meal already in its slot and every
        // prerequisite upgrade has been taken at least once. The same check repeats for the drink
        // and fried-food pools.
        foreach (int FoodID in SelectFood_0)
        {
            //如果当前的食物个体是已经获取的，剔除
            if (FoodID != MealIDList[0])
            {
                if(Cmd_HavePremiseLvUp(0,FoodID))
                {
                    var NewSelection = new RogueSelection();
                    NewSelection.Type = 1;
                    NewSelection.ID = FoodID;
                    SelectionList.Add(NewSelection);
                }
            }
        }

        foreach (int FoodID in SelectFood_1)
        {
            //如果当前的食物个体是已经获取的，剔除
            if (FoodID != MealIDList[1])
            {
                //如果具备前置物品的条件，则可以展示
                if (Cmd_HavePremiseLvUp(1, FoodID))
                {
                    var NewSelection = new RogueSelection();
                    NewSelection.Type = 2;
                    NewSelection.ID = FoodID;
                    SelectionList.Add(NewSelection);
                }
            }
        }

        foreach (int FoodID in SelectFood_2)
        {
            //如果当前的食物个体是已经获取的，剔除
            if (FoodID != MealIDList[2])
            {
                if (Cmd_HavePremiseLvUp(2, FoodID))
                {
                    var NewSelection = new RogueSelection();
                    NewSelection.Type = 3;
                    NewSelection.ID = FoodID;
                    SelectionList.Add(NewSelection);
                }
            }
        }

        //若没有可选项
        if (SelectionList.Count <= 0)
        {
            // With no candidates, nothing is spawned and the panel stays hidden; the caller then
            // skips the choice step.
            return false;
        }

        //清空现有加载项
        for (int i = Selection_Grid.transform.childCount - 1; i >= 0; i--)
        {
            // Cards left from the previous draft are removed before the new ones are made.
            Destroy(Selection_Grid.transform.GetChild(i).gameObject);
        }

        //清空现有选中项
        NowSelect = null;

        AllSelect = new List<RogueMode_LvUpCard>();
        //从列表里面随机抽三张卡出来
        var TempList = new List<int>();
        // i advances only on an accepted draw, so the loop ends with exactly three indices. With
        // three or more candidates a repeat is redrawn, so all three are distinct. With fewer, a
        // repeat is accepted: one candidate yields indices 0, 0, 0 and three identical cards.
        for (int i = 0; i < 3;)
        {
            //随机一个数，查看当前数在数组中是否已经被抽取过了
            int TepInt = Random.Range(0, SelectionList.Count);
            //如果没有，那么抽取成功，进入下一次循环
            if (!TempList.Contains(TepInt))
            {
                i++;
                TempList.Add(TepInt);
            }
            //如果有，那么会有两种情况
            else
            {
                //如果当前选项不足3个，允许重复抽取
                if (SelectionList.Count < 3)
                {
                    i++;
                    TempList.Add(TepInt);
                }
                //如果当前选项有至少3个，那么需要重新随机出新的项
                else
                {
                    continue;
                }
            }
        }

        for (int i = 0; i < 3; i++)
        {
            Debug.Log("当前选择编号：" + TempList[i]);
            RogueSelection NewSelection = SelectionList[TempList[i]];
            Debug.Log("结果：" + NewSelection.Type + "-" + NewSelection.ID);
            // Each card is placed at MovePoints[i] with PosCount i, so the second drawn card
            // starts in the centre slot. The card's own Start later fills its text and icon from
            // Manager, SelectionType and SelectionID.
            GameObject RogueLvUpCard = Instantiate(Selection_Prefab, Selection_Grid.transform);
            RogueLvUpCard.GetComponent<RectTransform>().anchoredPosition = MovePoints[i];
            RogueLvUpCard.transform.localScale = new Vector3(1, 1, 1);
            var NewLvUpCard = RogueLvUpCard.GetComponent<RogueMode_LvUpCard>();
            NewLvUpCard.PosCount = i;
            NewLvUpCard.Manager = this;
            NewLvUpCard.SelectionType = NewSelection.Type;
            NewLvUpCard.SelectionID = NewSelection.ID;

            AllSelect.Add(NewLvUpCard);
        }

        SelectionPanel.SetActive(true);
        // Game time stops while the player chooses. Cards animate on unscaled time, and the pick
        // restores timeScale to 1.
        Time.timeScale = 0;
        return true;
    }

    //判断食品升级项是否具备前置条件
    public bool Cmd_HavePremiseLvUp(int Type,int data)
    {
        // The match uses FoodType as well as FoodID, so the same ID under another food type is not
        // picked up.
        FoodTypeData FoodData = null;
        foreach (FoodTypeData TempFood in AllFoodList)
        {
            if (TempFood.FoodType == Type && TempFood.FoodID == data)
            {
                FoodData = TempFood;
                break;
            }
        }

        // Stays true unless some upgrade named in the food's PremiseLvUp is at level 0 or below,
        // and an empty PremiseLvUp gives true. Example: PremiseLvUp {5} with upgrade 5 at NowLv 0
        // gives false; at NowLv 1 it gives true.
        bool HavePremise = true;
        foreach (LvUpInfo LvUpInfo in AllLvUpInfo)
        {
            if (FoodData.PremiseLvUp.Contains(LvUpInfo.IDNum) && LvUpInfo.NowLv <= 0)
            {
                HavePremise = false;
                break;
            }
        }
        return HavePremise;
    }

    //左右滑动切换当前选择的升级项
    public void Cmd_ChangeLvUpInfoSelection(int ChangeWay)
    {
        //判断有无在播放动画的。如果有，结束判断
        foreach (RogueMode_LvUpCard LvUpCard in AllSelect)
        {
            // Swipes are ignored while any card is still sliding, so list order and on-screen
            // positions cannot drift apart.
            if (LvUpCard.PosChanging)
            {
                return;
            }
        }

        // Clearing NowSelect means the card that lands in the centre after a swipe needs two taps
        // again before anything is applied.
        NowSelect = null;

        //更改顺序
        RogueMode_LvUpCard TempLvUpCard = null;
        switch (ChangeWay)
        {
            //左滑，中右左
            case 4:
                // A left swipe rotates [A,B,C] to [B,C,A]. C becomes the centre card and is drawn
                // on top, and A moves to the back of the draw order.
                TempLvUpCard = AllSelect[0];
                AllSelect.RemoveAt(0);
                AllSelect.Add(TempLvUpCard);
                AllSelect[1].transform.SetAsLastSibling();
                AllSelect[2].transform.SetAsFirstSibling();
                break;
            //右滑，左中右
            case 6:
                // A right swipe rotates [A,B,C] to [C,A,B]. A becomes the centre card on top, and
                // C goes to the back. Any ChangeWay other than 4 or 6 leaves the order as it is
                // but still replays the slide.
                TempLvUpCard = AllSelect[AllSelect.Count - 1];
                AllSelect.RemoveAt(AllSelect.Count - 1);
                AllSelect.Insert(0, TempLvUpCard);
                AllSelect[1].transform.SetAsLastSibling();
                AllSelect[0].transform.SetAsFirstSibling();
                break;
        }

        //执行信息交替动画
        foreach (RogueMode_LvUpCard LvUpCard in AllSelect)
        {
            // Each card takes its new index as PosCount and slides from its current spot to
            // MovePoints at that index.
            LvUpCard.Cmd_MovePoint_Active();
        }
    }

    //选择升级项
    public void Cmd_SelectLvUpInfoData_Random(RogueMode_LvUpCard card, int Selection, int LvUpType)
    {
        //首次选择
        if (NowSelect != card)
        {
            // The first tap only marks the card, and its highlight follows NowSelect; a second tap
            // on the same card applies it.
            NowSelect = card;
            return;
        }

        //判断是什么类型的
        switch (LvUpType)
        {
            case 0:
                // Type 0 raises by one every upgrade whose IDNum matches the selection.
                foreach (LvUpInfo LvUpInfo in AllLvUpInfo)
                {
                    if (LvUpInfo.IDNum == Selection)
                    {
                        LvUpInfo.NowLv++;
                    }
                }
                break;
            case 1:
                // Types 1 to 3 overwrite meal slots 0 to 2; only the burger slot also reloads its
                // sprite set.
                MealIDList[0] = Selection;
                NowSelectBurgerSource_WS = Resources.LoadAll<Sprite>("InventoryIcon/汉堡_操作台/" + MealIDList[0]);
                break;
            case 2:
                MealIDList[1] = Selection;
                break;
            case 3:
                MealIDList[2] = Selection;
                break;
        }

        // Hiding the panel and restoring time lets RogueMode_Manager leave its waiting state,
        // which checks both.
        SelectionPanel.SetActive(false);
        Time.timeScale = 1;
    }

    //用于获取当前其他脚本对应的升级信息的具体数值
    public LvUpInfo Cmd_ReturnCurrectLvUpInfo_Rogue(string InfoID)
    {
        // Returns the first upgrade whose string ID matches, or null if none does.
        LvUpInfo LvUpData = null;
        foreach (LvUpInfo LvUpInfo in AllLvUpInfo)
        {
            if (LvUpInfo.ID == InfoID)
            {
                LvUpData = LvUpInfo;
                break;
            }
        }
        return LvUpData;
    }

    /// <summary>
    /// One draft candidate. Type 0 is an upgrade identified by IDNum; Types 1 to 3 are a food
    /// identified by FoodID for meal slots 0 to 2.
    /// </summary>
    public class RogueSelection
    {
        [Tooltip("升级项类型")]
        public int Type;
        [Tooltip("升级项ID")]
        public int ID;
    }
}
