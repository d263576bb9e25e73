// The workshop: the level editor in the map scene (mode, map, numbers, guests, upgrades, dishes, cooker), its share
// code, entering a WS_<Map>_<Mode> level with fixed or random upgrades, and the WS level's own guests, clock and cooker
// switch. Editor() builds the map scene's workshop as its scene holds it; the global managers are kept across scene
// loads as the game's loader keeps them.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class WorkshopTests : HostTest
{
    protected WorkShop_Manager M;
    protected WorkShow_Panel P;
    protected QuestData_Calculator Q;
    protected RogueMode_DataTransmitter T;
    protected GameObject Global;

    /// <summary>
    /// Builds n children under parent, each named after the component type plus its index and
    /// carrying a new T, in index order; Many&lt;Image&gt;(2, r) gives children Image0 and Image1,
    /// with list position i matching the suffix i.
    /// </summary>
    static List<T> Many<T>(int n, Transform parent) where T : Component =>
        Enumerable.Range(0, n).Select(i => Obj(typeof(T).Name + i, parent).AddComponent<T>()).ToList();

    /// <summary>
    /// Plain children named Part0 to Part(n-1), for panels and tabs whose only tested state is
    /// activeSelf.
    /// </summary>
    static List<GameObject> Objs(int n, Transform parent) => Enumerable.Range(0, n).Select(i => Obj("Part" + i, parent)).ToList();

    /// <summary>
    /// MaxLv is always 3, so an upgrade the workshop raises to its maximum reads 3 afterwards.
    /// IDNum is what LvUpButton matches, while the ID string is what the level helpers'
    /// CurrectLvUpInfoID is compared against.
    /// </summary>
    static LvUpInfo Up(int id, int unlockMap = 0, bool unable = false, int lv = 0) =>
        new LvUpInfo { ID = "升级" + id, IDNum = id, MaxLv = 3, NowLv = lv, UnlcokMap = unlockMap, UnAbleGet = unable };

    /// <summary>
    /// premise lists the upgrade IDNums a dish needs first: Food(0, 1, 1) is the type-0 dish with
    /// ID 1, which stays unpickable until upgrade 1 is selected.
    /// </summary>
    static FoodTypeData Food(int type, int id, params int[] premise) =>
        new FoodTypeData { FoodType = type, FoodID = id, FoodName = "食物" + id, PremiseLvUp = premise.ToList() };

    /// <summary>
    /// Null arrays become empty lists, so SameSelection and UnableMap are never null. Each event
    /// also gets its own prefab named after its ID.
    /// </summary>
    static QuestEventInfo Event(int id, bool byDefault = false, int[] same = null, int[] unableMap = null) =>
        new QuestEventInfo { EventName = "事件" + id, EventID = id, EventType = 1, DefaultEvent = byDefault, EventUnit_Prefab = Engine.Prefab("事件" + id),
            SameSelection = (same ?? new int[0]).ToList(), UnableMap = (unableMap ?? new int[0]).ToList() };

    // The managers that live across scenes; set() fills their inspector fields before they wake.
    protected void Globals(System.Action set)
    {
        // Global stays inactive while its components are added, so Unity runs none of their Awake
        // or OnEnable until set() has filled their fields.
        Global = Obj("GlobalManager");
        Global.SetActive(false);
        Q = Global.AddComponent<QuestData_Calculator>();
        // GuestMode is switched on before the manager wakes, the same as the other inspector
        // fields.
        Q.GuestMode = true;
        T = Global.AddComponent<RogueMode_DataTransmitter>();
        T.SelectionPanel = Obj("SelectionPanel", Global.transform);
        // One slot per food type: the first test reads MealIDList[0] after picking a type-0 dish,
        // and the second test expects {1, 2, 3} after one dish of each of types 0, 1 and 2.
        T.MealIDList = new int[3];
        Global.AddComponent<LoadBar_Manager>();
        M = Global.AddComponent<WorkShop_Manager>();
        // The scene changer is on the same kept object, so it survives the LoadScene calls the
        // tests make.
        M.ChangeSceneUnit = Global.AddComponent<GC_ChangeScene>();
        M.MealIDList = new int[3];
        set();
        // Activating only after set() means every component wakes with its test data already in
        // place.
        Global.SetActive(true);
        // Keeps Q, T, M and the scene changer alive across the scene loads in the second, third
        // and fourth tests, the way the game's loader keeps them.
        Object.DontDestroyOnLoad(Global);
    }

    // The map scene's workshop panel.
    protected void Editor()
    {
        // These are T's own upgrade and food lists, separate from M's. Up(1, lv: 2) starts at
        // level 2, yet the rogue test expects level 0 once the random level has been entered.
        Globals(() =>
        {
            T.AllLvUpInfo = new List<LvUpInfo> { Up(1, lv: 2), Up(2) };
            T.AllFoodList = new List<FoodTypeData> { Food(0, 0), Food(1, 0), Food(1, 2), Food(2, 0) };
            // The time bar maps 0..1 onto 60..180 seconds: a full bar gives the 180 the first test
            // expects, and a half bar gives 60 + 0.5 * 120 = 120, the QuestTime the third test
            // expects.
            M.Range_Time = new Vector2Int(60, 180);
            M.Range_RefreshTime = new Vector2Int(10, 30);
            M.Range_Patience = new Vector2Int(0, 10);
            // Eight guest-order ranges, all with the same values, so no band of the range favours
            // another.
            M.GuestOrderRangeList = Enumerable.Range(0, 8).Select(i => new WorkShop_Manager.GuestOrderRangeInfo { EffectRange = new Vector2(0, 1), BeginValue = 1, MiddleValue = 1, FinalValue = 1 }).ToList();
            // Event 100 is the default guest. Events 1 and 2 name each other as the same kind, so
            // picking one replaces the other. Event 3 is barred from map 1. On map 1 the first
            // test therefore lists only guests 1 and 2.
            M.QuestEventList = new List<QuestEventInfo> { Event(100, true), Event(1, same: new[] { 2 }), Event(2, same: new[] { 1 }), Event(3, unableMap: new[] { 1 }) };
            // Upgrade 3 belongs to map 1, so it is masked from the random pool. Upgrade 4 cannot
            // be picked and starts at level 1. The third test expects {0, 3, 0, 1} after entering
            // with only upgrade 2 selected: selected goes to MaxLv, unselected to 0, and the
            // unpickable one keeps its level.
            M.AllLvUpInfo = new List<LvUpInfo> { Up(1), Up(2), Up(3, unlockMap: 1), Up(4, unable: true, lv: 1) };
            // Two dishes per food type, so the share-code test can pick a second dish of each
            // type. Only Food(0, 1, 1) has a premise.
            M.AllFoodList = new List<FoodTypeData> { Food(0, 0), Food(0, 1, 1), Food(1, 0), Food(1, 2), Food(2, 0), Food(2, 3) };
            M.WorkshopQuestScore = new ScoreInfo();
        });

        // The panel is built inactive for the same reason as Global: its fields must be wired
        // before it wakes.
        GameObject root = Obj("WorkShopPanel");
        root.SetActive(false);
        P = root.AddComponent<WorkShow_Panel>();
        Transform r = root.transform;
        P.PanelUnit = Obj("PanelUnit", r);
        // Four edit tabs. Right after opening, only tab 0 is expected active.
        P.PanelEditUnitList = Objs(4, r);
        P.AbleEditPartList = Objs(2, r);
        P.EditPartIcons = Many<Image>(2, r);
        // Index 1 is the grey the first test expects on EditPartIcons[0] while no mode or map is
        // chosen.
        P.IconColors = new List<Color> { Color.white, new Color(0.5f, 0.5f, 0.5f, 1f) };
        P.EditPartList = Objs(7, r);
        P.PlayMode_Show = Obj("Mode", r).AddComponent<Text>();
        P.PlayMap_Show_1 = Obj("Map1", r).AddComponent<Text>();
        P.PlayMap_Show_2 = Obj("Map2", r).AddComponent<Text>();
        // Scrollbars and value texts do not share one index scheme: scrollbar 14 with edit 10
        // writes value text 13 and sets scrollbar 13 (see Slide).
        P.EditScrollbarList = Many<Scrollbar>(15, r);
        P.EditValueShowList = Many<Text>(15, r);
        P.GuestOrderShowList = Many<Text>(16, r);
        P.OutPutQuestData = Obj("Code", r).AddComponent<InputField>();
        P.UnableTip = Obj("Tip", r).AddComponent<Text>();
        // The first unable tip is still shown one frame after it appears and is hidden 45 frames
        // later.
        P.UnableTipTime = 2;
        P.GuestIcon_Prefab = Engine.Prefab("GuestIcon");
        // The guest icon prefab gets its info component and the three children it writes to, so
        // instances cloned from it are complete.
        WorkShop_Panel_GuestInfo gi = P.GuestIcon_Prefab.AddComponent<WorkShop_Panel_GuestInfo>();
        gi.SaveSlot = Obj("Slot", P.GuestIcon_Prefab.transform);
        gi.Name_Show = Obj("Name", P.GuestIcon_Prefab.transform).AddComponent<Text>();
        gi.Select_Show = Obj("Select", P.GuestIcon_Prefab.transform).AddComponent<Image>();
        P.GuestIcon_Grid = Obj("GuestGrid", r);
        P.GuestIcon_Grid.AddComponent<GridLayoutGroup>();
        P.SlideBar_Guest = Obj("GuestBar", r).AddComponent<Scrollbar>();
        P.SameGuest_Mark = Obj("Same", r).AddComponent<Image>();
        P.LvUpIcon_Prefab = Engine.Prefab("LvUpIcon");
        // Upgrade icons carry a mask image. The first test reads MaskUnit.enabled to see that a
        // map's own upgrade is excluded from the random pool.
        WorkShop_Panel_LvUpInfo li = P.LvUpIcon_Prefab.AddComponent<WorkShop_Panel_LvUpInfo>();
        Transform lp = P.LvUpIcon_Prefab.transform;
        li.LvUp_Icon = Obj("Icon", lp).AddComponent<Image>();
        li.LvUp_Name = Obj("Name", lp).AddComponent<Text>();
        li.LvUp_Select = Obj("Select", lp).AddComponent<Image>();
        li.MaskUnit = Obj("Mask", lp).AddComponent<Image>();
        P.FoodIcon_Prefab = Engine.Prefab("FoodIcon");
        // Food icons carry a blocking mask and a selection mark. The first test reads Select_Mark
        // once a dish has been accepted.
        WorkShop_Panel_FoodInfo fi = P.FoodIcon_Prefab.AddComponent<WorkShop_Panel_FoodInfo>();
        Transform fp = P.FoodIcon_Prefab.transform;
        fi.UnableSelect_Mask = Obj("Mask", fp).AddComponent<Image>();
        fi.Select_Mark = Obj("Mark", fp).AddComponent<Image>();
        fi.Icon = Obj("Icon", fp).AddComponent<Image>();
        fi.Name = Obj("Name", fp).AddComponent<Text>();
        P.LvUpIcon_Grid = Obj("LvUpGrid", r);
        P.LvUpIcon_Grid.AddComponent<GridLayoutGroup>();
        P.LvUpPanels = Objs(2, r);
        P.Empty_Prefab = Engine.Prefab("Empty");
        // Two sprites for NowLvUpType, matching the two upgrade types the mode choice switches
        // between: fixed (0) and random (1).
        P.NowLvUpType_Sprite = new List<Sprite> { new Sprite(), new Sprite() };
        P.NowLvUpType = Obj("LvUpType", r).AddComponent<Image>();
        P.SlideBar_LvUp = Obj("LvUpBar", r).AddComponent<Scrollbar>();
        // Two cooker icons. Cmd_CookerConfirm(1) is expected to light only the second one.
        P.SelectCookerIcons = Many<Image>(2, r);
        P.UploadPanel = Obj("Upload", r);
        P.QuestName_InputZone = Obj("QuestName", r).AddComponent<InputField>();
        // Activating wakes the panel. The three frames let its start-up run before any test reads
        // its lists or buttons.
        root.SetActive(true);
        Frames(3);
    }

    /// <summary>
    /// First throws if no button matches, so a dish missing from the built grid fails the test
    /// right at the lookup.
    /// </summary>
    WorkShop_Panel_FoodInfo FoodButton(int type, int id) =>
        P.FoodButtonList.First(f => f.CurrectFoodInfo.FoodType == type && f.CurrectFoodInfo.FoodID == id);

    /// <summary>
    /// Matches by IDNum, so LvUpButton(3) is the map-1 upgrade from M's list.
    /// </summary>
    WorkShop_Panel_LvUpInfo LvUpButton(int id) => P.LvUpButtonList.First(b => b.CurrectLvUpInfo.IDNum == id);

    /// <summary>
    /// Sets the bar's value, then asks the panel to re-read edit entry edit. Both indexes are
    /// passed because they differ beyond the first bars: Slide(14, 0.5f, 10) is the one that ends
    /// in the speed text.
    /// </summary>
    void Slide(int bar, float value, int edit)
    {
        P.EditScrollbarList[bar].value = value;
        P.Cmd_RefreshValueInfo(edit);
    }

    [Fact]
    public void EditorOpensWithItsTabsAndPicksModeMapNumbersGuestsUpgradesDishesAndCooker()
    {
        Editor();
        // The panel stays closed until the map's start button is pressed.
        Assert.False(P.PanelUnit.activeSelf);
        Assert.True(P.PanelEditUnitList[0].activeSelf);
        Assert.True(P.AbleEditPartList[0].activeSelf && P.AbleEditPartList[1].activeSelf); // no mode nor map yet
        Assert.Equal(new Color(0.5f, 0.5f, 0.5f, 1f), P.EditPartIcons[0].color);
        // The map's button that opens the workshop: Open is the scene's setting (no code sets it).
        GameObject b = Obj("StartButton");
        // The button is built inactive, and M.Open is set before activation, so the button's
        // start-up check already sees the workshop as open.
        b.SetActive(false);
        WorkShop_ButtonStatus start = b.AddComponent<WorkShop_ButtonStatus>();
        start.button = b.AddComponent<Button>();
        M.Open = true;
        b.SetActive(true);
        Frames(1);
        // With Open set, the start button is expected to come up enabled.
        Assert.True(start.button.enabled);
        start.Cmd_ButtonDown();
        Assert.True(P.PanelUnit.activeSelf);
        // Switching to tab 2 leaves only that tab active out of the four.
        P.Cmd_ChangeEditPanelPart(2);
        Assert.Equal(new[] { false, false, true, false }, P.PanelEditUnitList.Select(p => p.activeSelf));

        // Mode 3 fixes map 0 and the random upgrade type (1), and shows edit part 3.
        P.Cmd_ChangeQuestType(3); // the rogue mode: map 0, random upgrades, no fixed dishes
        Assert.Equal(0, M.NowSelectMap);
        Assert.Equal(1, M.NowSelectLvUpType);
        Assert.True(P.EditPartList[3].activeSelf);
        Assert.False(P.AbleEditPartList[0].activeSelf);
        Assert.True(LvUpButton(3).MaskUnit.enabled); // a map's own upgrade is not in the random pool
        // Back in mode 0, the map can be chosen freely. Map 1 then filters the guest list through
        // each event's UnableMap.
        P.Cmd_ChangeQuestType(0);
        P.Cmd_RefreshSelectMap(1);
        Assert.Equal("海滩", P.PlayMap_Show_1.text);
        Assert.Equal("标准模式", P.PlayMode_Show.text);
        Assert.Equal(new[] { 1, 2 }, P.GuestList.Select(g => g.CurrectGuestData.EventID)); // no default event, none barred from the beach

        Slide(0, 1f, 0);
        // A full time bar gives the top of Range_Time, 180.
        Assert.Equal(180, M.NowValue_Time);
        Assert.Equal("180秒", P.EditValueShowList[0].text);
        Slide(14, 0.5f, 10);
        // The speed text for a half bar is expected to read 1.5 times, and scrollbar 13 is set to
        // match the 0.5 given to bar 14.
        Assert.Equal("1.5倍速", P.EditValueShowList[13].text);
        Assert.Equal(0.5f, P.EditScrollbarList[13].value);

        // Guests 1 and 2 are the same kind, so after both taps only guest 2 is selected and guest
        // 1's mark is off. The default 100 stays first in SelectGuestList.
        P.GuestList[0].Cmd_ButtonDown_Select();
        P.GuestList[1].Cmd_ButtonDown_Select(); // the same kind of guest replaces the first
        Assert.Equal(new[] { 100, 2 }, M.SelectGuestList);
        Assert.False(P.GuestList[0].Select_Show.enabled);
        Assert.True(P.GuestList[1].Select_Show.enabled);

        // Rejected: M.MealIDList[0] stays 0 until upgrade 1 is selected.
        FoodButton(0, 1).Cmd_ButtonDown_Select(); // the burger needs upgrade 1 first
        Assert.Equal(0, M.MealIDList[0]);
        LvUpButton(1).Cmd_ButtonDonw_Select();
        FoodButton(0, 1).Cmd_ButtonDown_Select();
        // Selecting upgrade 1 makes the same tap succeed and fills slot 0 with dish ID 1.
        Assert.Equal(new[] { 1 }, M.SelectLvUpInfo);
        Assert.Equal(1, M.MealIDList[0]);
        Assert.True(FoodButton(0, 1).Select_Mark.enabled);
        // The cooker choice is stored on M and shown by lighting only that cooker's icon.
        P.Cmd_CookerConfirm(1);
        Assert.Equal(1, M.NowSelectCookerType);
        Assert.True(P.SelectCookerIcons[1].enabled && !P.SelectCookerIcons[0].enabled);
        // 3 tools, then 2 dishes of each kind: each block padded to a row of three, no blank row after the tools.
        Assert.Equal(4, P.SlideBar_LvUp.numberOfSteps);
        // Engine.Errors collects logged errors; each test ends by requiring none.
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ShareCodeCarriesTheSettingsBackAndStartsTheLevelOrShowsTheTip()
    {
        Editor();
        // Exporting before a mode and map are set writes no code and shows the incomplete-settings
        // tip.
        P.Cmd_OutPutValueData(1); // no mode nor map yet
        Assert.Equal("", P.OutPutQuestData.text);
        Assert.Equal("尚有核心数据没有配置，请配置完成后再尝试。", P.UnableTip.text);
        // One frame later the tip is visible. After 45 more frames, with UnableTipTime 2, it is
        // hidden again.
        Frames(1);
        Assert.True(P.UnableTip.enabled);
        Frames(45);
        Assert.False(P.UnableTip.enabled);

        // In mode 3, picks go into the random pools: type 1 ID 2 and type 2 ID 3 join the pools
        // that already hold ID 0, which the load later expects as SelectFood_1 {0, 2} and
        // SelectFood_2 {0, 3}.
        P.Cmd_ChangeQuestType(3); // random pools: a drink and a fried dish
        FoodButton(1, 2).Cmd_ButtonDown_Select();
        FoodButton(2, 3).Cmd_ButtonDown_Select();
        // Mode 1 on map 2, with upgrade 1 and one fixed dish of each type. Upgrade 1 comes first,
        // because dish (0, 1) needs it.
        P.Cmd_ChangeQuestType(1);
        P.Cmd_RefreshSelectMap(2);
        LvUpButton(1).Cmd_ButtonDonw_Select();
        foreach (var f in new[] { (0, 1), (1, 2), (2, 3) }) FoodButton(f.Item1, f.Item2).Cmd_ButtonDown_Select();
        Slide(0, 1f, 0);
        P.Cmd_OutPutValueData(1);
        string code = P.OutPutQuestData.text;
        // A complete code has 22 fields joined by underscores. The load step rejects shorter input
        // such as a three-field code.
        Assert.Equal(22, code.Split('_').Length);

        // Each setting is moved away from its exported value, so the load below has to restore
        // mode, map, time, pool and meal slot.
        P.Cmd_ChangeQuestType(0);
        P.Cmd_RefreshSelectMap(0);
        Slide(0, 0f, 0);
        M.SelectFood_2 = new List<int> { 0 };
        M.MealIDList[2] = 0;
        // Too few fields: the load refuses it with the incomplete-data tip and leaves the mode at
        // 0.
        P.OutPutQuestData.text = "0_1_2";
        P.Cmd_LoadValueData();
        Assert.Equal("关卡数据不完整，请确认后重新输入。", P.UnableTip.text);
        Assert.Equal(0, M.NowSelectMode);

        P.OutPutQuestData.text = code;
        // The full code restores every setting and starts the level at once. The asserted scene
        // name is built from the map and mode.
        P.Cmd_LoadValueData();
        // NowRate_Time is the bar fraction, 1, carried through the code.
        Assert.Equal((1, 2, 1f), (M.NowSelectMode, M.NowSelectMap, M.NowRate_Time));
        Assert.Equal(new[] { 1, 2, 3 }, M.MealIDList);
        Assert.Equal(new[] { 0, 3 }, M.SelectFood_2);
        Assert.Equal(new[] { 0, 2 }, M.SelectFood_1);
        Assert.Equal(new[] { 1 }, M.SelectLvUpInfo);
        // Mode 1 turns on TipMode and map 2 turns on DiningCarMode in the quest data handed to Q.
        Assert.True(Q.SelectQuestData.TipMode && Q.SelectQuestData.DiningCarMode);
        Frames(1);
        Assert.Equal("WS_DiningCarScene_Tip", SceneManager.GetActiveScene().name);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void EnteringAFixedLevelGivesItsDataAndMaxUpgradesAndTheMapClearsTheFlags()
    {
        Editor();
        // With no core settings, entering neither loads a scene nor builds quest data.
        M.Cmd_EnterGameConfirm(); // the start opens only with the core settings made
        Frames(1);
        Assert.Equal("", SceneManager.GetActiveScene().name);
        Assert.Null(Q.SelectQuestData);

        P.Cmd_ChangeQuestType(0);
        P.Cmd_RefreshSelectMap(1);
        Slide(0, 0.5f, 0);
        LvUpButton(2).Cmd_ButtonDonw_Select();
        // Upgrade 1 is left at level 2, as a leftover from an earlier level. The asserts below
        // expect entering to reset it to 0 because it is not selected.
        M.AllLvUpInfo[0].NowLv = 2; // left from an earlier level
        Sprite bun = new Sprite();
        // Registers a sprite under the resource path built from the burger station's ID. Entering
        // is expected to put it in NowSelectBurgerSource_WS even though no code was loaded.
        Resources.Register("InventoryIcon/汉堡_操作台/0", bun);
        // The settings are combined before entering, in the same order the panel's start uses.
        P.Cmd_CombieValueData();
        M.Cmd_EnterGameConfirm();
        Assert.Contains(bun, M.NowSelectBurgerSource_WS); // the picked burger's art, not only a loaded code's
        // The half time bar gives 60 + 0.5 * (180 - 60) = 120 seconds.
        Assert.Equal(120, Q.SelectQuestData.QuestTime);
        Assert.True(Q.SelectQuestData.BeachMode);
        // Q gets the very list instance M holds, not a copy. Changing one changes the other.
        Assert.Same(M.SelectGuestList, Q.AbleGuestList);
        // Upgrade 2 (selected) rises to MaxLv 3, upgrade 1 drops to 0, upgrade 3 stays at 0, and
        // the unpickable upgrade 4 keeps its level 1.
        Assert.Equal(new[] { 0, 3, 0, 1 }, M.AllLvUpInfo.Select(u => u.NowLv));
        Assert.True(M.Active);
        Frames(1);
        Assert.Equal("WS_BeachScene_Normal", SceneManager.GetActiveScene().name);

        GameObject level = Obj("Level");
        // The level object is built inactive, so WorkShop_UnitActive and the helper wake in the WS
        // level with both lists filled.
        level.SetActive(false);
        WorkShop_UnitActive swap = level.AddComponent<WorkShop_UnitActive>();
        swap.ActiveUnit_Normal = new[] { Obj("Normal", level.transform) };
        swap.ActiveUnit_WorkShop = new[] { Obj("WS", level.transform) };
        // The WS unit starts hidden. The assert expects activation to swap it on and the normal
        // unit off.
        swap.ActiveUnit_WorkShop[0].SetActive(false);
        LvUp_AutoActive_WS helper = level.AddComponent<LvUp_AutoActive_WS>();
        // The helper names upgrade 2, which entering raised to 3, so the helper is expected to be
        // active. M.Use is expected to be set by the level's start-up.
        helper.CurrectLvUpInfoID = "升级2";
        level.SetActive(true);
        Frames(1);
        Assert.False(swap.ActiveUnit_Normal[0].activeSelf);
        Assert.True(swap.ActiveUnit_WorkShop[0].activeSelf);
        Assert.True(helper.Actice);
        Assert.True(M.Use);

        // Loading the map scene is expected to clear both Active and Use on the kept manager.
        SceneManager.LoadScene("MapScene");
        Frames(2);
        Assert.False(M.Active || M.Use);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void RandomLevelStartsFromZeroRaisesLevelsByCardsAndTheResetClearsTheRun()
    {
        Editor();
        // Mode 3 with upgrade 1 selected: entering starts the rogue run on T.
        P.Cmd_ChangeQuestType(3);
        LvUpButton(1).Cmd_ButtonDonw_Select();
        P.Cmd_CombieValueData();
        M.Cmd_EnterGameConfirm();
        Assert.True(T.RogueMode_Active);
        // T shares M's selected list instance, and T's upgrade 1 starts from level 0 even though
        // Editor set it to 2.
        Assert.Same(M.SelectLvUpInfo, T.SelectLvUpInfo);
        Assert.Equal(0, T.AllLvUpInfo[0].NowLv);
        // Rogue quests get fixed star scores: 100 for one star, 300 for three.
        Assert.Equal((100, 300), (Q.SelectQuestData.StarScore_1, Q.SelectQuestData.StarScore_3)); // fixed rogue stars
        Frames(1);
        Assert.Equal("WS_MainScene_Rogue", SceneManager.GetActiveScene().name);

        GameObject level = Obj("Level");
        level.SetActive(false);
        RogueMode_Manager rogue = level.AddComponent<RogueMode_Manager>();
        rogue.enabled = false; // its floor loop is tested with the rogue floors; here only its refresh of the upgrades
        rogue.GlobalLvUpGrid = Obj("Global", level.transform);
        rogue.MainCanvasGrid = Obj("Main", level.transform);
        // This helper watches upgrade 1, still at level 0, so it is expected to be inactive at
        // first.
        LvUp_AutoActive_WS helper = rogue.GlobalLvUpGrid.AddComponent<LvUp_AutoActive_WS>();
        helper.CurrectLvUpInfoID = "升级1";
        T.Selection_Grid = Obj("Cards", level.transform);
        T.MovePoints = new List<Vector2> { new Vector2(), new Vector2(), new Vector2() };
        T.Selection_Prefab = Engine.Prefab("Card");
        RogueMode_LvUpCard card = T.Selection_Prefab.AddComponent<RogueMode_LvUpCard>();
        // One Image serves as both the icon and the selection mark, and one Text as all three text
        // fields. Only their presence matters here.
        card.LvUpInfo_Show_Icon = card.Select_Show = T.Selection_Prefab.AddComponent<Image>();
        card.LvUpInfo_Show_Name = card.LvUpInfo_Show_Lv = card.LvUpInfo_Show_Describe = Obj("Text", T.Selection_Prefab.transform).AddComponent<Text>();
        level.SetActive(true);
        Frames(1);
        Assert.False(helper.Actice);

        // With only upgrade 1 in the pool, the draw is expected to succeed.
        Assert.True(T.Cmd_SetLvUpInfoData_Random()); // only upgrade 1 is in the pool
        // After these two taps on the second card, refreshing is expected to turn the upgrade-1
        // helper on, so the tapped card has raised upgrade 1 above level 0.
        T.AllSelect[1].Cmd_ButtonDown_SelectLvUp();
        T.AllSelect[1].Cmd_ButtonDown_SelectLvUp();
        rogue.Cmd_RefreshLvUpInfo();
        Assert.True(helper.Actice);

        // The reset is expected to return T's upgrade 1 to level 0, clearing the run.
        level.AddComponent<WorkShop_Reset>().Cmd_ResetQuest();
        Assert.Equal(0, T.AllLvUpInfo[0].NowLv);
        Assert.Empty(Engine.Errors);
    }

    // ---------------------------------------------------------------- a WS level (as Cmd_EnterGameConfirm leaves it)
    protected QuestEventManager Clock;
    /// <summary>
    /// These fields are filled by WsLevel and stay null in the editor and clock tests.
    /// </summary>
    protected PlayerDataManager_Rogue Guests;
    protected ComboManager Combo;
    protected SandyItemManager Items;
    protected Animation_SquidwardTentacles Squidward;
    protected GameObject Canvas;

    /// <summary>
    /// upgrades becomes M's upgrade list, for the skills that read their level by ID string, such
    /// as Sandy's and Gold's.
    /// </summary>
    protected void WsLevel(params LvUpInfo[] upgrades)
    {
        Globals(() =>
        {
            M.AllLvUpInfo = upgrades.ToList();
            Global.AddComponent<QuestData_GuestInfo>().GuestDataList = new List<GuestData>();
            Global.AddComponent<MenuPanel_MealDataConfirm>();
            Global.AddComponent<LootManager>().GuestSkinList = new List<SkinInfo>();
        });
        // Mode 0 and Active match what entering a normal WS level leaves behind.
        M.NowSelectMode = 0;
        M.Active = true;
        // A 60-second quest at hard rate 1, with no flags set.
        Q.SelectQuestData = new QuestData { QuestTime = 60, HardRate_Lv1 = 1 };
        Q.SelectScoreInfo = new ScoreInfo();
        Q.MealIDList = new int[3];
        // The singleton is fetched statically, not rebuilt with the scene objects, so it is
        // cleared before each level.
        SingletonBase<BufferPoolManager>.GetInstance().Clear();

        Canvas = Obj("Canvas");
        // The canvas stays inactive until Open, so every level component below wakes at once with
        // its fields set.
        Canvas.SetActive(false);
        Canvas.AddComponent<EventCenter>();
        GlobalInventory inventory = Canvas.AddComponent<GlobalInventory>();
        // One AudioSource plays both speech and sound effects.
        inventory.SpeakEffectPlayer = inventory.SoundEffectPlayer = Canvas.AddComponent<AudioSource>();
        Canvas.AddComponent<UI_SceneAnimater>().CurrectAnimator = Canvas.AddComponent<Animator>();
        // These named children are created only for their names, under the canvas.
        Point("拉里蓄力点位", 0, 300);
        foreach (string n in new[] { "抓娃娃机移动点位", "小偷（蟹老板）存储网格", "小偷（痞老板）存储网格" }) Obj(n, Canvas.transform);
        Canvas.AddComponent<CoinRangeInfo>().Coin_Grid_Set = Obj("Coin_Grid", Canvas.transform);
        Canvas.AddComponent<AnimationRangeInfo>().Animation_Grid_Set = Obj("Animation_Grid", Canvas.transform);
        Canvas.AddComponent<CoinPoint>().CoinPos_Set = Obj("CoinPos", Canvas.transform);
        Canvas.AddComponent<GuestAction_SplateKiller_Globle>();
        // Squidward's component needs both skeletons and the calm button. The Fancyson test reads
        // PlayPhase and CalmButton on it.
        Squidward = Obj("章鱼哥Spine动画", Canvas.transform).AddComponent<Animation_SquidwardTentacles>();
        Squidward.CurrectSpine = Obj("Spine", Squidward.transform).AddComponent<Spine.Unity.SkeletonGraphic>();
        Squidward.ShadowSpine = Obj("Shadow", Squidward.transform).AddComponent<Spine.Unity.SkeletonGraphic>();
        Squidward.CalmButton = Obj("Calm", Squidward.transform);
        Squidward.enabled = false; // its own job is the restaurant's
        Canvas.AddComponent<QuestData_GameFinishInfo_Tip>().TipInfoList = new List<QuestData_GameFinishInfo_Tip.TipInfo>();
        Combo = Canvas.AddComponent<ComboManager>();
        // Combo counting is on from the start. The first WS test expects the count to rise by one
        // per served order.
        Combo.Active = true;
        Combo.ComboIcon = Obj("ComboIcon", Canvas.transform);
        Combo.ComboShow = Obj("ComboShow", Canvas.transform);
        Combo.ComboWord = Combo.ComboShow.AddComponent<Text>();
        Combo.KeepTime_Show = Combo.ComboIcon.AddComponent<Image>();
        Combo.CleanValue = 5;
        Combo.ComboEvent.PremiseEventID = "连击";
        Items = Canvas.AddComponent<SandyItemManager>();
        // The item IDs the skill tests later fetch through Cmd_GetItem must already be in this
        // list.
        Items.SPItemList = new[] { "神奇海螺", "冰淇淋", "巧克力", "吹笛", "道具A", "道具B" }.Select(i => new SPItem { ItemID = i }).ToList();
        Items.ItemIcon_Grid = Obj("ItemGrid", Canvas.transform);
        Items.ItemIcon_Prefab = Engine.Prefab("ItemIcon");
        SandyItem_Icon icon = Items.ItemIcon_Prefab.AddComponent<SandyItem_Icon>();
        icon.IconArt = Items.ItemIcon_Prefab.AddComponent<Image>();
        icon.Count_Show = Obj("Count", Items.ItemIcon_Prefab.transform).AddComponent<Text>();
        icon.Thunder_Show = Obj("Thunder", Items.ItemIcon_Prefab.transform);

        GameObject m = Obj("Manager", Canvas.transform);
        Clock = m.AddComponent<QuestEventManager>();
        Clock.TimeEventID = "时间事件";
        // At most six guests. Three wait times, one per line, and a 10-second rush hour.
        Clock.MaxGuestCount = 6;
        Clock.GuestWaitTime = new List<int> { 10, 8, 6 };
        Clock.RushHour_Time = 10;
        // The only order is one bun and one patty. A fresh Station() holds exactly one of each, so
        // every new station can fill one order.
        m.AddComponent<OrderManager>().OrderInfoList = new List<OrderInfo> { new OrderInfo { OrderType = "汉堡", OrderList = { Item("面包_必要", 1), Item("肉饼_必要", 1) } } };
        Guests = m.AddComponent<PlayerDataManager_Rogue>();
        Guests.NormalGuestList = new List<int>();
        Guests.Guest_Grid = Obj("Guest_Grid", Canvas.transform);
        // Three stay points, one for each of the three guest lines numbered 0 to 2.
        Guests.PointCounts = new List<GameObject> { Point("点位0", -200, 0), Point("点位1", 0, 0), Point("点位2", 200, 0) };
        Guests.GuestLineList = Enumerable.Range(0, 3).Select(i => new GuestLine { LineCount = i, GuestList = new List<GuestAction>() }).ToList();
        // Entrance at x = -500 and exit at x = 500. With MoveSpeed 1000, a guest covers that gap
        // in about half a second.
        Guests.MovePos = new[] { Point("入口", -500, 0), Point("出口", 500, 0) };
        Guests.IcecreamPoint = Point("冰淇淋机", 0, 200).GetComponent<RectTransform>();
        Guests.CoinPoint = Enumerable.Range(0, 3).Select(i => Point("硬币点" + i, 0, -100)).ToList();
        Guests.Guest_Prefabs = new List<GuestPerfabInfo>();
        // The ordinary type-0 guest that every WS test spawns. Station() adds the default counter.
        Kind(0);
        Station();

        // The coin prefab is registered under the resource path the payouts load from. Coins
        // counts its clones under the canvas.
        GameObject coin = Engine.Prefab("Coin");
        GuestAction_UI_Coin c = coin.AddComponent<GuestAction_UI_Coin>();
        c.Art = Obj("Art", coin.transform);
        c.CoinImage = c.Art.AddComponent<Image>();
        c.CoinSprites = new List<CoinInfo>();
        c.AutoGetEvent.PremiseEventID = "自动拾取";
        Resources.Register("Prefab/Coin", coin);
        // The moving-icon prefab is registered under its resource path in the same way.
        GameObject fly = Engine.Prefab("移动动画元件");
        fly.AddComponent<UI_ItemMoveAction>().IconArt = Obj("Icon", fly.transform).AddComponent<Image>();
        Resources.Register("Prefab/移动动画元件", fly);
    }

    protected GameObject Point(string name, float x, float y)
    {
        GameObject p = Obj(name, Canvas.transform);
        // Points live under the canvas with their anchored position set, so line, entrance and
        // coin positions are fixed.
        p.GetComponent<RectTransform>().anchoredPosition = new Vector2(x, y);
        return p;
    }

    /// <summary>
    /// Items default to score 3. Serving the bun and the patty scores 3 + 3 = 6, the coin sum the
    /// first WS test expects.
    /// </summary>
    protected static Data_Trans Item(string id, int max, int count = 0, float score = 3) =>
        new Data_Trans { ID = id, MaxCount = max, Count = count, Score = score, ExtraItemNeedList = new List<ExtraItemNeed>(), Inventory_In = new List<StoreData>(), Inventory_Out = new List<OutboundData>() };

    protected EventUnit_Inventory Station(string id = "汉堡_操作台")
    {
        // Each call makes a new, fully stocked counter. A test that serves twice passes two
        // stations, so the second serve does not depend on stock the first one used.
        EventUnit_Inventory inv = Obj(id, Canvas.transform).AddComponent<EventUnit_Inventory>();
        inv.InventoryID = id;
        inv.ItemList = new List<Data_Trans> { Item("面包_必要", 1, 1), Item("肉饼_必要", 1, 1) };
        return inv;
    }

    // A guest prefab of a kind (its order bubble only as the reference the skills refresh); the spawner picks it by type.
    protected GameObject Kind(int type, string name = null)
    {
        // Without a name, the prefab is named by the WS prefix plus its type, e.g. type 30. The
        // spawner finds it through the GuestType entry added at the end.
        GameObject p = Engine.Prefab(name ?? "WS_顾客预制体_" + type);
        GuestAction_WS g = p.AddComponent<GuestAction_WS>();
        g.GuestRect = p.GetComponent<RectTransform>();
        g.GuestArt = p.AddComponent<Image>();
        g.SpecialAnimator = p.AddComponent<Animator>();
        // A fast walk, so a guest reaches its place within RunUntil's two-second limit.
        g.MoveSpeed = 1000;
        g.MaxHitChance = 3;
        GuestAction_UI_Order order = Obj("Order", p.transform).AddComponent<GuestAction_UI_Order>();
        // The order bubble and its icon prefab stay disabled. They exist only as references the
        // skills refresh.
        order.enabled = false;
        order.guestAction = g;
        order.Icon_Grid = order.gameObject;
        order.Icon_Prefab = Engine.Prefab("OrderIcon");
        order.Icon_Prefab.AddComponent<GuestAction_UI_OrderIcon>().enabled = false;
        Guests.Guest_Prefabs.Add(new GuestPerfabInfo { GuestType = type, GuestPrefab_Unit = p });
        return p;
    }

    // A special guest's prefab: its skill component wired to the guest, its Spine helper (idle here) to a skeleton.
    protected T Skill<T>(int type, string name = null) where T : Component
    {
        GameObject p = Kind(type, name);
        T skill = p.AddComponent<T>();
        foreach (System.Reflection.FieldInfo f in typeof(T).GetFields())
        {
            if (f.FieldType == typeof(GuestAction) && !f.IsDefined(typeof(HideInInspector), false)) f.SetValue(skill, p.GetComponent<GuestAction>());
            // Only field types whose name starts with the Spine helper prefix get a child built
            // for them.
            if (!f.FieldType.Name.StartsWith("GuestAction_Spine")) continue;
            Component spine = Obj("Spine", p.transform).AddComponent(f.FieldType);
            ((Behaviour)spine).enabled = false;
            // Inside the helper, SkeletonGraphic fields get the child's skeleton, Transform and
            // RectTransform fields get the child's rect, and GuestAction fields get the guest.
            foreach (System.Reflection.FieldInfo g in f.FieldType.GetFields())
                if (g.FieldType == typeof(Spine.Unity.SkeletonGraphic)) g.SetValue(spine, spine.GetComponent<Spine.Unity.SkeletonGraphic>() ?? spine.gameObject.AddComponent<Spine.Unity.SkeletonGraphic>());
                else if (g.FieldType == typeof(Transform) || g.FieldType == typeof(RectTransform)) g.SetValue(spine, spine.GetComponent<RectTransform>());
                else if (g.FieldType == typeof(GuestAction)) g.SetValue(spine, p.GetComponent<GuestAction>());
            f.SetValue(skill, spine);
        }
        return skill;
    }

    protected GuestAction_WS Waiting(int type)
    {
        // Runs for up to two seconds until the guest reaches phase 1, its waiting phase. If it
        // never does, it still returns the guest, and the caller's asserts catch the failure.
        GuestAction_WS g = Spawn(type);
        RunUntil(() => g.GuestPhase == 1, 2);
        return g;
    }

    protected GuestAction_WS Spawn(int type, int hard = 1)
    {
        // Uses GuestList.Last(), so the guest just created must be the newest entry.
        Guests.Cmd_CreatCurrecrtGuest(new GuestInfo { GuestType = type, GuestHard = hard }, false);
        return Guests.GuestList.Last().GetComponent<GuestAction_WS>();
    }

    protected void Open()
    {
        // Waking the canvas starts the level. The two frames let the components' start-up finish
        // before any guest spawns.
        Canvas.SetActive(true);
        Frames(2);
    }

    protected static void RunUntil(System.Func<bool> done, float seconds, float dt = 0.05f)
    {
        // Steps the engine by dt until done() is true or seconds have passed: two seconds at 0.05
        // is at most 40 frames.
        for (float t = 0; t < seconds && !done(); t += dt) Engine.Frame(dt);
    }

    /// <summary>
    /// Coins are found fresh on each read, so a count taken before a serve can be compared with the
    /// one after.
    /// </summary>
    protected List<GuestAction_UI_Coin> Coins => Canvas.GetComponentsInChildren<GuestAction_UI_Coin>().ToList();

    [Fact]
    public void WsGuestIsServedAndPaysPooledCoinsInNormalModeAndATipInTipMode()
    {
        WsLevel();
        Open();
        GuestAction_WS guest = Spawn(0);
        RunUntil(() => guest.GuestPhase == 1, 2);
        // The fresh station fills the order at once: the guest is done, moves to phase 2, and pays
        // 6.
        Assert.True(guest.Cmd_CompareOrderInventory(Station()));
        Assert.True(guest.OrderComplete);
        Assert.Equal(2, guest.GuestPhase);
        Assert.Equal(6, Coins.Sum(c => c.CoinValue)); // a bun and a patty at 3, pooled coins of 5 and 1
        Assert.Equal(1, Combo.NowCombeCount);

        // The workshop's mode 1 and the clock's TipMode are both set. The meal then pays no coins,
        // only one tip coin of type 3 and value 1, while the combo still rises to 2.
        M.NowSelectMode = 1; // the workshop's tip mode: no coins for the meal, a tip coin
        Clock.TipMode = true;
        GuestAction_WS second = Spawn(0);
        RunUntil(() => second.GuestPhase == 1, 2);
        int before = Coins.Count;
        Assert.True(second.Cmd_CompareOrderInventory(Station()));
        Assert.Equal(2, Combo.NowCombeCount);
        GuestAction_UI_Coin tip = Assert.Single(Coins.Skip(before));
        Assert.Equal((3, 1), (tip.Type, tip.CoinValue));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void SummerDrinkSwapsOneLineForADrinkOnceNotAtEveryLaterServe()
    {
        WsLevel();
        Open();
        Obj("Meals").AddComponent<MealEffectInfo_Manager>().DrinkOrder = new OrderInfo { OrderType = "饮料" };
        // The drink order is set before the manager is disabled, so Instance still holds it
        // without the manager running.
        MealEffectInfo_Manager.Instance.enabled = false;
        GuestAction_WS guest = Waiting(0);
        OrderInfo burger = guest.GuestOrder.Info[0];
        // Four burger lines. After two serves, one burger and one drink are left, which shows the
        // drink took a line's place only once.
        guest.GuestOrder.Info.AddRange(new[] { OrderInfo.Cmd_Copy(burger), OrderInfo.Cmd_Copy(burger), OrderInfo.Cmd_Copy(burger) });
        guest.Drink_Change = true;
        guest.Cmd_CompareOrderInventory(Station());
        guest.Cmd_CompareOrderInventory(Station());
        Assert.Equal(new[] { "汉堡", "饮料" }, guest.GuestOrder.Info.Select(o => o.OrderType).OrderBy(t => t));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ChocoGuestDropsExtraCoinsAndChocolateInGoldModePaysTheHeldCoins()
    {
        WsLevel();
        Skill<GuestAction_Choco_WS>(30);
        Open();
        Waiting(30).Cmd_CompareOrderInventory(Station());
        Frames(1);
        // The meal's 6 plus one to three extra coins: the sum must fall between 7 and 9.
        Assert.InRange(Coins.Sum(c => c.CoinValue), 6 + 1, 6 + 3);
        // Cooker 1 holds coins until the order is done, so a chocolate alone is expected to pay 6
        // + 1 + 4 = 11 on top of the earlier total.
        M.NowSelectCookerType = 1; // cooker 1 holds coins back until the order is done
        int before = Coins.Sum(c => c.CoinValue);
        Waiting(30).Cmd_GetChoco();
        Frames(1);
        Assert.Equal(6 + 1 + 4, Coins.Sum(c => c.CoinValue) - before); // the meal, the running combo's coin, the chocolate
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void BarnacleBoyEatsHisChocolateAndLeavesWithMermaidManWhoRenewsHisOrder()
    {
        WsLevel();
        GuestAction_BarnacleBoy_WS b = Skill<GuestAction_BarnacleBoy_WS>(11, "WS_顾客预制体_企鹅男孩");
        (b.EatingTime_Type00, b.KeepTimeRate_Type00) = (2, 1);
        GuestAction_MermaidMan_WS mm = Skill<GuestAction_MermaidMan_WS>(15, "WS_顾客预制体_美人鱼战士");
        (mm.MaxCompleteCount, mm.RefreshTime) = (1, new Vector2(50, 50));
        Open();
        GuestAction_WS boy = Waiting(11), man = Waiting(15);
        Assert.True(man.Cmd_CompareOrderInventory(Station()));
        Assert.Equal((1, 1), (man.GuestPhase, man.GetComponent<GuestAction_MermaidMan_WS>().NowCompleteCount));
        Assert.Single(man.GuestOrder.Info); // a new order
        boy.Cmd_GetChoco();
        Frames(20);
        // Twenty frames into the two-second eat, the boy is still in phase 9. The man leaves once
        // the boy does.
        Assert.Equal(9, boy.GuestPhase); // still eating
        RunUntil(() => boy.GuestPhase == 2, 2);
        Frames(1);
        Assert.Equal(2, man.GuestPhase);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void SalesmanFakesIllnessTakesNoCoinsAndGivesChocolate()
    {
        WsLevel();
        GuestAction_Salesman_WS s = Skill<GuestAction_Salesman_WS>(19);
        // A 100 rate makes the fake certain, and the range 2..3 sets how many orders the fake
        // covers.
        s.StartFake_Rate = 100;
        s.StartFake_OrderRange = new Vector2Int(2, 3);
        Open();
        GuestAction_WS g = Waiting(19);
        Frames(1);
        Assert.True(g.GetComponent<GuestAction_Salesman_WS>().FakeMode);
        g.Cmd_CompareOrderInventory(Station());
        g.Cmd_CompareOrderInventory(Station());
        // Two serves send the salesman away without a coin, and two chocolates are counted.
        Assert.Equal(2, g.GuestPhase);
        Assert.Empty(Coins);
        Assert.Equal(2, Items.Cmd_GetItem("巧克力").Count);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void MrsPuffOutOfPatienceSendsAwayHerLineAndTheNextNotFarther()
    {
        WsLevel();
        GuestAction_MrsPuff_WS puff = Skill<GuestAction_MrsPuff_WS>(6);
        puff.DelayTime = puff.AfterTime = 0.5f;
        Open();
        GuestAction_WS p = Waiting(6), near = Waiting(0), far = Waiting(0); // lines 2, 1, 0
        // Setting Timer to KeepTime uses up all of her patience at once.
        p.Timer = p.KeepTime;
        Frames(15);
        // After 15 frames, she is in phase 5, the next line's guest has left, and the guest in the
        // line after that still waits.
        Assert.Equal((5, 2, 1), (p.GuestPhase, near.GuestPhase, far.GuestPhase));
        Frames(15);
        Assert.Equal(2, p.GuestPhase);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void LarryServedEarlyBringsTheRushHourAndServedLateJustLeaves()
    {
        WsLevel();
        GuestAction_Larry_WS larry = Skill<GuestAction_Larry_WS>(12);
        larry.ActiveValue_Type00 = 0.5f;
        larry.Mark = Obj("Mark", larry.transform);
        // Both points are the mark's own rect, so any move lands on the mark.
        larry.Points = new List<RectTransform> { larry.Mark.GetComponent<RectTransform>(), larry.Mark.GetComponent<RectTransform>() };
        Open();
        GuestAction_WS late = Waiting(12), early = Waiting(12);
        // The late one is set to 0.6 of his patience, past ActiveValue 0.5: served, he just
        // leaves. The early one, served at once, is expected to start the rush-hour event and add
        // special type 4.
        late.Timer = late.KeepTime * 0.6f;
        late.Cmd_CompareOrderInventory(Station());
        early.Cmd_CompareOrderInventory(Station());
        Frames(2);
        Assert.Equal(2, late.GuestPhase);
        RunUntil(() => Guests.TopTimeEvent.Active, 5);
        Assert.True(Guests.TopTimeEvent.Active);
        Assert.Contains(4, Guests.SPTypeList);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void SpatulaKillerWandersScaringGuestsAndComesBackWhenItLeavesUnserved()
    {
        WsLevel();
        GuestAction_SplateKiller_WS k = Skill<GuestAction_SplateKiller_WS>(26);
        // Two movement points for the killer's walk, with DoubleChack set to 2.
        k.DoubleChack = 2;
        k.MovePoint = new List<Vector2> { new Vector2(-300, 100), new Vector2(300, 100) };
        // The ordinary guest prefab gets a mark component, which the killer's scaring uses.
        Guests.Guest_Prefabs[0].GuestPrefab_Unit.AddComponent<GuestAction_MarkUnit>().MarkIconList = new List<MarkIcon>();
        Open();
        GuestAction_WS killer = Waiting(26), other = Waiting(0);
        Frames(3);
        // Three frames in, the killer is in phase 16. After 25 more frames, the danger rate is
        // above zero and the other guest's wait speed is above 1.
        Assert.Equal(16, killer.GuestPhase);
        Frames(25);
        Assert.True(GuestAction_SplateKiller_Globle.DangerRate > 0);
        Assert.True(other.WaitSpeedValue > 1f); // the others' patience drains faster
        Object.Destroy(killer.gameObject); // unserved, in a level that is not the rogue mode's
        Frames(1);
        // Exactly one killer remains after the first is destroyed, so a new one has come back.
        Assert.Single(Object.FindObjectsOfType<GuestAction_SplateKiller_WS>());
        Assert.Empty(Engine.Errors);
    }

    // ---------------------------------------------------------------- the WS clock and the cooker switch
    WorkShop_Manager Workshop(int lvUpType = 0, int cooker = 0)
    {
        // Globals with nothing to set. The upgrade type and cooker are set afterwards, before
        // anything that reads them is built.
        Globals(() => { });
        (M.NowSelectLvUpType, M.NowSelectCookerType) = (lvUpType, cooker);
        return M;
    }

    UI_CountDownShow_WS CountDown(QuestEventManager clock)
    {
        GameObject o = Obj("倒计时");
        o.SetActive(false);
        UI_CountDownShow_WS c = o.AddComponent<UI_CountDownShow_WS>();
        c.QuestManager = clock;
        // The digit sprites are named 0 to 9, so Shown can read the displayed time back from
        // sprite names.
        c.NumberSprites = Enumerable.Range(0, 10).Select(i => new Sprite { name = i.ToString() }).ToList();
        c.TimeImage = Many<Image>(4, o.transform);
        (c.TimeUnit, c.CloseUnit, c.InfinityUnit) = (Obj("Time", o.transform), Obj("Close", o.transform), Obj("Infinity", o.transform));
        c.TimerAni = o.AddComponent<Animator>();
        o.SetActive(true);
        return c;
    }

    /// <summary>
    /// Returns the closing text if the close unit is active, otherwise minutes and seconds from the
    /// four digit images, e.g. 75 seconds left as 01:15.
    /// </summary>
    static string Shown(UI_CountDownShow_WS c) =>
        c.CloseUnit.activeSelf ? "打烊" : c.TimeImage[0].sprite.name + c.TimeImage[1].sprite.name + ":" + c.TimeImage[2].sprite.name + c.TimeImage[3].sprite.name;

    [Fact]
    public void WsCountDownShowsMinutesAndSecondsBreathesNearTheEndAndInRandomModeTimeCanComeBack()
    {
        Workshop();
        QuestEventManager clock = Add<QuestEventManager>();
        clock.enabled = false; // only its numbers
        // QuestTime 100: timer 25 leaves 75 s (01:15), 40 leaves 60 s (01:00), 95 leaves 5 s (the
        // strong breathing state), and 120 is past the end, so closed.
        clock.QuestTime = 100;
        UI_CountDownShow_WS fixedClock = CountDown(clock);
        clock.QuestTimer = 25;
        Frames(1);
        Assert.Equal("01:15", Shown(fixedClock));
        clock.QuestTimer = 40;
        Frames(1);
        Assert.Equal("01:00", Shown(fixedClock)); // a whole minute left is not closing time
        clock.QuestTimer = 95;
        Frames(1);
        Assert.True(fixedClock.TimerAni.GetCurrentAnimatorStateInfo(0).IsName("呼吸缩放_剧烈"));
        clock.QuestTimer = 120;
        Frames(1);
        Assert.Equal("打烊", Shown(fixedClock));

        M.NowSelectLvUpType = 1; // random upgrades: a cleared floor gives the time back
        // In random mode, timer 30 leaves 70 s, shown as 01:10, with the still animation state
        // rather than the breathing one.
        UI_CountDownShow_WS randomClock = CountDown(clock);
        Frames(1);
        clock.QuestTimer = 30;
        Frames(1);
        Assert.Equal("01:10", Shown(randomClock));
        Assert.True(randomClock.TimerAni.GetCurrentAnimatorStateInfo(0).IsName("静态"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void GoldCookerSwitchesTheScriptGroupsAndTheServeButtonOnlyForCookerOne()
    {
        foreach (int cooker in new[] { 0, 1 })
        {
            // Each loop pass starts from an empty engine, so the second pass does not see the
            // first pass's objects.
            Engine.Reset();
            Workshop(cooker: cooker);
            GameObject o = Obj("金哥模式");
            o.SetActive(false);
            PlayerMode_Gold_ScriptActive_WS sw = o.AddComponent<PlayerMode_Gold_ScriptActive_WS>();
            // The switch sets each group's scripts to its ScriptState only for cooker 1. For any
            // other cooker the asserts expect the reverse: the first group off, the second on.
            WorkShop_Reset on = Add<WorkShop_Reset>(), off = Add<WorkShop_Reset>();
            on.enabled = false;
            sw.CurrectScripts = new List<ChangeScriptStatus> { new ChangeScriptStatus { ScriptList = new List<MonoBehaviour> { on }, ScriptState = true },
                new ChangeScriptStatus { ScriptList = new List<MonoBehaviour> { off }, ScriptState = false } };
            sw.CurrectOut = Obj("出餐口", o.transform).AddComponent<EventUnit_Transport_Out>();
            o.SetActive(true);
            Assert.Equal(cooker == 1, on.enabled);
            Assert.Equal(cooker != 1, off.enabled);
            // The serving outlet's ButtonType is expected to be 4 with cooker 1 and 0 otherwise.
            Assert.Equal(cooker == 1 ? 4 : 0, sw.CurrectOut.ButtonType);
        }
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void AdventurerTakesOutTheConchAndServedGivesIt()
    {
        WsLevel();
        Skill<GuestAction_Adventurer_WS>(29);
        Open();
        GuestAction_WS g = Waiting(29);
        // At 0.4 of his patience, the adventurer takes the conch out and enters skill mode.
        g.Timer = g.KeepTime * 0.4f;
        Frames(1);
        Assert.True(g.GetComponent<GuestAction_Adventurer_WS>().TakeConch && g.SkillMode);
        g.Cmd_CompareOrderInventory(Station());
        Frames(1);
        // Served, he moves to phase 21 and the conch count becomes 1.
        Assert.Equal((21, 1), (g.GuestPhase, Items.Cmd_GetItem("神奇海螺").Count));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void CookerServedGivesIceCream()
    {
        WsLevel();
        // ExtraCount 1, and serving gives two ice creams: the base plus the extra.
        Skill<GuestAction_Cooker_WS>(28).ExtraCount = 1;
        Open();
        GuestAction_WS g = Waiting(28);
        g.Cmd_CompareOrderInventory(Station());
        Assert.Equal((20, 2), (g.GuestPhase, Items.Cmd_GetItem("冰淇淋").Count));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void SandyServedHandsOverTheItemHerUpgradeLevelGives()
    {
        // Sandy's upgrade is at level 1, and the served guest is expected to hand over only the
        // first item, A, not B.
        WsLevel(new LvUpInfo { ID = "珊迪道具", NowLv = 1 });
        GuestAction_Sandy_WS sandy = Skill<GuestAction_Sandy_WS>(9);
        sandy.CurrectLvUpInfoID = "珊迪道具";
        sandy.ItemList = new[] { "道具A", "道具B" }.Select(i => new GuestAction_Sandy.SandyGetItemInfo { ItemID = i }).ToList();
        sandy.ItemIcon = Obj("ItemIcon", sandy.transform);
        sandy.CurrectIcon = sandy.ItemIcon.AddComponent<Image>();
        sandy.StartPos = sandy.ItemIcon;
        Open();
        GuestAction_WS g = Waiting(9);
        g.Cmd_CompareOrderInventory(Station());
        Frames(1);
        Assert.True(g.GetComponent<GuestAction_Sandy_WS>().ItemIcon.activeSelf);
        RunUntil(() => g.GuestPhase == 2, 4);
        Frames(1);
        Assert.Equal((1, 0), (Items.Cmd_GetItem("道具A").Count, Items.Cmd_GetItem("道具B").Count));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void GoldTakesAnyThreeDishesThenTakesOverTheGrillOnTap()
    {
        WsLevel(new LvUpInfo { ID = "金哥", NowLv = 4 }); // 4 levels: always active
        GuestAction_Gold_WS gold = Skill<GuestAction_Gold_WS>(23);
        gold.CurrectLvUpInfoID = "金哥";
        gold.BBQCoverEvent.PremiseEventID = "金哥管理烤台";
        Open();
        GuestAction_WS g = Waiting(23);
        // Gold's three orders are all of the random type. Three serves from fresh stations
        // complete them and put him in phase 15.
        Assert.Equal(new[] { "随机", "随机", "随机" }, g.GuestOrder.Info.Select(o => o.OrderType));
        for (int i = 0; i < 3; i++) g.Cmd_CompareOrderInventory(Station());
        Assert.Equal(15, g.GuestPhase);
        // The tap makes him take over the grill, completes the order, and sets the grill event
        // active.
        g.GetComponent<GuestAction_Gold_WS>().Cmd_ButtonDown_GoldCoverBBQConfirm();
        Assert.True(g.GetComponent<GuestAction_Gold_WS>().CoverBBQ && g.OrderComplete);
        Assert.True(EventCenter.Instance.Cmd_ReturnCurrectEvent("金哥管理烤台").Active);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void DirtyBubbleDrainsTheNextLineAndBurstsAfterEnoughTaps()
    {
        WsLevel();
        GuestAction_DirtyBubble_WS bubble = Skill<GuestAction_DirtyBubble_WS>(31);
        (bubble.ClickCount_Type00, bubble.GuestPatienceDown_Type00) = (2, 0.25f);
        Open();
        GuestAction_WS b = Waiting(31), near = Waiting(0);
        float before = near.Timer;
        b.GetComponent<GuestAction_DirtyBubble_WS>().SkillActive = true; // as its Spine sets it
        Frames(1);
        // The next guest's Timer is expected to rise by KeepTime * 0.25, with 0.1 s of slack for
        // the frame.
        Assert.InRange(near.Timer - before, near.KeepTime * 0.25f, near.KeepTime * 0.25f + 0.1f);
        // The first tap leaves the bubble waiting in phase 1. The second, reaching
        // ClickCount_Type00, sends it to phase 8.
        b.GetComponent<GuestAction_DirtyBubble_WS>().Cmd_ForceLeave();
        Assert.Equal(1, b.GuestPhase);
        b.GetComponent<GuestAction_DirtyBubble_WS>().Cmd_ForceLeave();
        Assert.Equal(8, b.GuestPhase);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void PearlPastHalfHerPatienceKnocksAnExtraOffACounterAndShakesTheScene()
    {
        WsLevel();
        GuestAction_Pearl_WS pearl = Skill<GuestAction_Pearl_WS>(32);
        pearl.LostEvent.PremiseEventID = "珍珠哭闹";
        pearl.EnterAudio = new GuestAudio { CurrectAudio = new List<AudioClip> { null } };
        pearl.CryAudio = new GuestAudio { CurrectAudio = new List<AudioClip> { null } };
        EventUnit_Inventory fries = Station("薯条_操作台");
        // The fries counter's third item starts with 2. One cry at 0.6 of her patience knocks it
        // down to 1.
        fries.ItemList.Add(Item("盐", 2, 2));
        Open();
        GuestAction_WS g = Waiting(32);
        g.Timer = g.KeepTime * 0.6f;
        Frames(1);
        // The cry is started on her skeleton directly, because her Spine helper is disabled.
        g.GetComponentInChildren<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "哭闹", false);
        Frames(1);
        Assert.Equal(1, fries.ItemList[2].Count);
        Assert.True(EventCenter.Instance.Cmd_ReturnCurrectEvent("珍珠哭闹").Active);
        Assert.True(UI_SceneAnimater.Instance.CurrectAnimator.GetCurrentAnimatorStateInfo(0).IsName("场景_震动"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void FancysonTemptsSquidwardToPlayUntilHeLeaves()
    {
        WsLevel();
        // A 100 rate makes him always tempt Squidward: phase 1 and one stop needed, with the calm
        // button shown.
        Skill<GuestAction_Fancyson_WS>(33).LetPlayMusic_Rate = 100;
        Open();
        GuestAction_WS g = Waiting(33);
        Frames(1);
        Assert.True(Squidward.FancysonInScene && Squidward.CalmButton.activeSelf);
        Assert.Equal((1, 1), (Squidward.PlayPhase, Squidward.StopNeedCount));
        // Destroying him is expected to clear Squidward's flag and hide the calm button.
        Object.Destroy(g.gameObject);
        Frames(1);
        Assert.False(Squidward.FancysonInScene || Squidward.CalmButton.activeSelf);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void MayorAtTheTopAddsAnOrderToHimselfAndTheNextLine()
    {
        WsLevel();
        Skill<GuestAction_Mayor_WS>(34).PlusMark_Prefab = Engine.Prefab("PlusMark");
        Open();
        GuestAction_WS mayor = Waiting(34), near = Waiting(0);
        // No order before his first action. When his skeleton's animation ends, he adds one order
        // to himself and one to the next line's guest.
        Assert.Empty(mayor.GuestOrder.Info);
        mayor.GetComponentInChildren<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "待机", false);
        Frames(1); // the animation ends: the first action is always his skill
        Assert.Single(mayor.GuestOrder.Info);
        Assert.Equal(2, near.GuestOrder.Info.Count);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ManRayThrowsABasketOnThePrepStationOrShootsAFullBurger()
    {
        WsLevel();
        GuestAction_ManRay_WS ray = Skill<GuestAction_ManRay_WS>(35);
        // Its skeleton is taken from its own Spine helper, so this assignment must come after
        // Skill has built that helper.
        ray.CurrectSpine = ray.ManRaySpine.CurrectSpine;
        ray.ActiveTime_Type00 = 0.5f;
        ray.Basket_Prefab = Engine.Prefab("洗衣篮");
        ray.Basket_Prefab.AddComponent<GuestAction_ManRay_Basket>().enabled = false;
        ray.Lazer_Prefab = Engine.Prefab("射线");
        ray.Lazer_Prefab.AddComponent<GuestAction_ManRay_Lazer>().enabled = false;
        ray.Lazer_ShootPoint = Obj("ShootPoint", ray.transform);
        // The basket spot is named after the burger station's ID, so baskets land on that station.
        GameObject spot = Obj("洗衣篮存储位点_汉堡_操作台", Canvas.transform);
        Open();
        Waiting(35);
        Frames(60);
        // The first inventory in GlobalInventory is expected to be the burger station, which both
        // baskets and lasers target.
        EventUnit_Inventory prep = GlobalInventory.Instance.InventoryList[0];
        Assert.All(spot.GetComponentsInChildren<GuestAction_ManRay_Basket>(), b => Assert.Same(prep, b.CurrectInventory));
        Assert.All(Canvas.GetComponentsInChildren<GuestAction_ManRay_Lazer>(), l => Assert.Same(prep, l.Burger));
        Assert.True(spot.transform.childCount > 0 && Canvas.GetComponentsInChildren<GuestAction_ManRay_Lazer>().Length > 0);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void AvengerOrdersBurgersAndStealsTheNextLinesFrontWhoseGuestIsKnockedOut()
    {
        WsLevel();
        GuestAction_Avenger_WS av = Skill<GuestAction_Avenger_WS>(36);
        (av.HitChance_Set, av.HitEffect_Prefab) = (1, Engine.Prefab("Hit"));
        // The ordinary guest prefab gets a skeleton for the knocked-out state.
        Obj("Spine", Guests.Guest_Prefabs[0].GuestPrefab_Unit.transform).AddComponent<Spine.Unity.SkeletonGraphic>();
        Open();
        GuestAction_WS avenger = Waiting(36), near = Waiting(0);
        Assert.Equal(8, avenger.GuestOrder.Info.Count(o => o.OrderType == "汉堡"));
        avenger.Timer = avenger.KeepTime * 0.96f;
        Frames(1);
        Assert.Same(avenger, Guests.GuestLineList[1].GuestList[0]);
        Assert.Equal(1, avenger.StayPoint);
        // The displaced guest leaves with its order hidden.
        RunUntil(() => near.GuestPhase == 2, 3);
        Assert.True(near.HideOrder);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void PatrickTappedPaysHisDiamondWhichInTheWorkshopsTipModeIsAFiveTip()
    {
        WsLevel();
        GuestAction_WS patrick = Kind(3).GetComponent<GuestAction_WS>();
        (patrick.SPSkill, patrick.HoldTime) = (true, 0.1f);
        GameObject diamond = Engine.Prefab("钻石");
        diamond.AddComponent<GuestAction_UI_Coin>().enabled = false;
        patrick.PayItemPrefabList = new List<GameObject> { null, null, null, diamond };
        ExtraAction_PatrickStar.DiamondCount = 5; // five payouts without one: the diamond is due
        // The workshop's tip mode, so the diamond is expected to arrive as one coin of type 3 and
        // value 5.
        M.NowSelectMode = 1;
        Open();
        GuestAction_WS g = Waiting(3);
        g.Cmd_CompareOrderInventory(Station());
        Frames(4);
        // Patrick is tapped after the serve, and the only coin expected is the diamond's tip.
        g.Cmd_ButtonDown_PatrickStar();
        Frames(1);
        GuestAction_UI_Coin paid = Assert.Single(Coins);
        Assert.Equal((3, 5), (paid.Type, paid.CoinValue));
        Assert.Empty(Engine.Errors);
    }
}
