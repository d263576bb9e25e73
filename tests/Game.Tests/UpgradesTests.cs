// Upgrade effects in a level: the LvUp_* components look their upgrade up by ID (story, workshop or rogue list), take
// max(0, NowLv - LvUpDelay) and write it into the stations they are wired to; LvUpUnit ones re-read it when a rogue card
// raises a level. The stations here are dormant holders (their own scripts don't run): the tests read what the upgrade
// wrote into them, or what it called on them.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test first calls Globals to build the cross-scene managers on one object and register the
/// level's upgrade rows; it then wires LvUp_* components to stations and steps frames. Held creates
/// each station under the inactive Dormant object, so Held can only be used after Globals. Unit
/// activates an upgrade only after its fields are set, so its Awake sees them. Most tests wire a
/// delay of 1 and write the expected values in lv, so level 3 gives lv 2 and level 0 gives lv 0.
/// Asleep adds managers that are reached through their Instance but whose Update is off.
/// </summary>
public class UpgradesTests : HostTest
{
    /// <summary>
    /// All five are set by Globals from components on the same GlobalManager object; a test that
    /// reads them before calling Globals gets null.
    /// </summary>
    QuestData_Calculator Q;
    WorkShop_Manager W;
    RogueMode_DataTransmitter R;
    EventCenter Events;
    GameObject Dormant;

    // The managers that live across scenes, and the level's event centre, as the scenes hold them.
    void Globals(params LvUpInfo[] story)
    {
        GameObject g = Obj("GlobalManager");
        // The managers are added while the object is inactive, so all of them exist before any of
        // their Awake methods runs.
        g.SetActive(false);
        Q = g.AddComponent<QuestData_Calculator>();
        Q.GuestMode = true;
        W = g.AddComponent<WorkShop_Manager>();
        R = g.AddComponent<RogueMode_DataTransmitter>();
        R.SelectionPanel = Obj("SelectionPanel");
        g.AddComponent<LoadBar_Manager>();
        Events = g.AddComponent<EventCenter>();
        g.SetActive(true);
        Frames(1); // the boot frame loads the save (none in guest mode), then the level's upgrades are bought
        Q.LvUpInfoList.AddRange(story);
        // Stations are parented here, and an inactive parent keeps their Awake, Start and Update
        // from ever running.
        Dormant = Obj("Stations");
        Dormant.SetActive(false);
    }

    /// <summary>
    /// IDNum is the hash of the ID string, which the rogue test puts into SelectLvUpInfo to mark a
    /// row. MaxLv defaults to 9, and -1 is used for an uncapped row.
    /// </summary>
    static LvUpInfo Up(string id, int lv, int max = 9) => new LvUpInfo { ID = id, IDNum = id.GetHashCode(), NowLv = lv, MaxLv = max };

    // An upgrade component as the inspector holds it: fields set before Awake.
    static T Unit<T>(Action<T> set) where T : Component
    {
        // AddComponent on an inactive object defers Awake and OnEnable until SetActive(true), so
        // set can fill the inspector fields first. Start waits for the next frame, which is why
        // each test calls Frames after wiring.
        GameObject go = Obj(typeof(T).Name);
        go.SetActive(false);
        T c = go.AddComponent<T>();
        set(c);
        go.SetActive(true);
        return c;
    }

    // The same with the upgrade's ID and a delay of 1, as most tests wire them.
    static T Unit<T>(string id, Action<T> set) where T : Component => Unit<T>(u =>
    {
        // The fields are found by name through reflection, so each T passed here must declare
        // public fields named CurrectLvUpInfoID and LvUpDelay, or GetField returns null and the
        // call throws. set runs last, so a test can still override either value.
        typeof(T).GetField("CurrectLvUpInfoID").SetValue(u, id);
        typeof(T).GetField("LvUpDelay").SetValue(u, 1);
        set(u);
    });

    // A station the upgrade is wired to, whose own scripts stay asleep.
    T Held<T>() where T : Component => Obj(typeof(T).Name, Dormant.transform).AddComponent<T>();

    [Fact]
    public void LookupAnswersFromTheStoryWorkshopOrRogueListByMode()
    {
        // The three rows share an ID and differ only in level, so Assert.Same shows which list
        // answered.
        LvUpInfo story = Up("价格", 1), shop = Up("价格", 2), rogue = Up("价格", 3);
        Globals(story);
        W.AllLvUpInfo.Add(shop);
        R.AllLvUpInfo.Add(rogue);
        // The grow list answers only in story mode; once the workshop is active, "成长" returns
        // null.
        Q.GrowLvUpInfoList.Add(new GrowLvUpInfo { ID = "成长", NowLv = 4 });

        Assert.Same(story, Q.Cmd_ReturnCurrectLvUpInfo("价格"));
        Assert.Equal(4, Q.Cmd_ReturnCurrectLvUpInfo("成长").NowLv);
        // Turning a mode on is enough, and the lookup itself sets W.Use or R.RogueMode_Use. Rogue
        // mode wins even while the workshop is still active.
        W.Active = true;
        Assert.Same(shop, Q.Cmd_ReturnCurrectLvUpInfo("价格"));
        Assert.Null(Q.Cmd_ReturnCurrectLvUpInfo("成长"));
        Assert.True(W.Use);
        R.RogueMode_Active = true;
        Assert.Same(rogue, Q.Cmd_ReturnCurrectLvUpInfo("价格"));
        Assert.True(R.RogueMode_Use);
    }

    // A manager the level's scripts reach through its Instance, whose own frame logic stays off.
    static T Asleep<T>() where T : Behaviour
    {
        T c = Add<T>();
        // Add runs Awake on the active object before the component is disabled; disabling stops
        // only its frame updates.
        c.enabled = false;
        return c;
    }

    [Theory, InlineData(0), InlineData(3)]
    public void PriceAndStationSpeedsTakeOnlyTheLevelAboveTheDelay(int nowLv)
    {
        Globals(Up("升级", nowLv));
        // For nowLv 3, lv is 2, so ExtraPrice keeps its 4 and gains 5 per level to reach 14, and
        // the output speed is 1 + 0.5 × 2 = 2. For nowLv 0, every value stays at its base.
        int lv = Math.Max(0, nowLv - 1);
        EventUnit_Inventory shelf = Held<EventUnit_Inventory>();
        shelf.ExtraPrice = 4;
        EventUnit_Transport_Out outBtn = Held<EventUnit_Transport_Out>(), charger = Held<EventUnit_Transport_Out>();
        outBtn.IntervalSpeed = 1;
        EventUnit_ChargeBar bar = Held<EventUnit_ChargeBar>();
        Unit<LvUp_PriceUp>("升级", u => { u.CurrectInventory = shelf; u.CurrectPrice = 5; });
        Unit<LvUp_OutSpeed>("升级", u => { u.CurrectOut = outBtn; u.CurrateRate = 0.5f; });
        Unit<LvUp_Ingredient_ChargeSpeed>("升级", u => { u.OutEvents.Add(charger); u.BaseChargeSpeed = 1; u.PlusSpeedPerLv = 0.25f; });
        Unit<LvUp_Ingredient_HandleSpeed>("升级", u => { u.ChargeBarUnit = bar; u.BaseSpeedRate = 1; u.SpeedRatePerLv = 0.5f; });
        // One frame runs Start on all four units; they need the row that Globals registered.
        Frames(1);
        Assert.Equal(4 + 5 * lv, shelf.ExtraPrice);
        Assert.Equal(1 + 0.5f * lv, outBtn.IntervalSpeed);
        Assert.Equal(1 + 0.25f * lv, charger.IntervalSpeed);
        Assert.Equal(1 + 0.5f * lv, bar.ChargeSpeedRate);
        Assert.Empty(Engine.Errors);
    }

    // Where tips land: coin point 1 and the coin grid (offset, so a world position would show); coins come from the pool
    // (their own scripts asleep).
    GameObject CoinGrid(PlayerDataManager pdm)
    {
        // Two points are listed so that index 1 can be the one used. P1 and the grid have
        // different anchored positions, so a coin placed by world position would not land at (30,
        // 40).
        pdm.CoinPoint = new List<GameObject> { Obj("P0"), Obj("P1") };
        pdm.CoinPoint[1].GetComponent<RectTransform>().anchoredPosition = new Vector2(30, 40);
        GameObject grid = Obj("CoinGrid");
        grid.GetComponent<RectTransform>().anchoredPosition = new Vector2(200, 0);
        Unit<CoinRangeInfo>(c => c.Coin_Grid_Set = grid);
        // The coin prefab is inactive and holds only the coin component. It is registered under
        // Prefab/Coin so the tip can load it from Resources without waking the coin's own scripts.
        GameObject coin = Engine.Prefab("Coin");
        coin.SetActive(false);
        coin.AddComponent<GuestAction_UI_Coin>();
        Resources.Register("Prefab/Coin", coin);
        return grid;
    }

    [Theory, InlineData(0), InlineData(3)]
    public void RushHourCountLineAndTipsFollowTheLevel(int nowLv)
    {
        Globals(Up("高峰", nowLv));
        int lv = Math.Max(0, nowLv - 1);
        PlayerDataManager pdm = Asleep<PlayerDataManager>();
        pdm.TopTimeCount = 6;
        GameObject grid = CoinGrid(pdm);

        Unit<LvUp_TopTimeCountUp>("高峰", u => { });
        Unit<LvUp_TopTimeLine>("高峰", u => { });
        Unit<LvUp_TopTimeChip>("高峰", u => { u.NowGuestCount = 5; });
        Frames(2);

        // The rush-hour count gains lv over its 6, so it is 8 at level 3.
        Assert.Equal(6 + lv, pdm.TopTimeCount);
        Assert.Equal(lv, LvUp_TopTimeLine.Instance.Lv);
        // Level 2 gives a tip of 3 after 5 rush-hour guests: a 2 and a 1 coin at the coin point.
        var coins = grid.GetComponentsInChildren<GuestAction_UI_Coin>(true);
        Assert.Equal(lv == 0 ? new int[0] : new[] { 2, 1 }, Array.ConvertAll(coins, c => c.CoinValue));
        // Every coin, whatever its value, takes P1's anchored position under the grid, not the
        // grid's (200, 0) offset.
        foreach (var c in coins) Assert.Equal(new Vector2(30, 40), c.GetComponent<RectTransform>().anchoredPosition);
        Assert.Empty(Engine.Errors);
    }

    [Theory, InlineData(0), InlineData(3)]
    public void CapacityAndStockGrowByTheLevel(int nowLv)
    {
        Globals(Up("容量", nowLv));
        int lv = Math.Max(0, nowLv - 1);
        ShelvesManager shelves = Held<ShelvesManager>();
        // The two shelves start equal, but only the one whose ItemID matches "汉堡" grows by 2 per
        // level, reaching 7 at level 3, while "薯条" stays at 3.
        shelves.ShelveList = new List<ShelveData> { new ShelveData { ItemID = "薯条", MaxCount = 3 }, new ShelveData { ItemID = "汉堡", MaxCount = 3 } };
        EventUnit_Inventory store = Held<EventUnit_Inventory>();
        Data_Trans bread = new Data_Trans
        {
            ID = "面包", Inventory_In = new List<StoreData> { new StoreData { GetCount = 1 } },
            Inventory_Out = new List<OutboundData> { new OutboundData { OutCount = 1 } }
        };
        store.ItemList = new List<Data_Trans> { bread };
        EventUnit_Transport_Out outBtn = Held<EventUnit_Transport_Out>();
        outBtn.ActiveCount = 1;

        Unit<LvUp_ShelveGrow>("容量", u => { u.CurrectShelve = shelves; u.ItemID = "汉堡"; u.CurrectCount = 2; });
        Unit<LvUp_inventoryInOut>("容量", u =>
        {
            u.CurrectInventory = store;
            // The in and out amounts are matched to the item by ID and added per level to its
            // existing counts: at level 3, GetCount is 1 + 2 × 2 = 5 and OutCount is 1 + 3 × 2 =
            // 7.
            u.ItemInList.Add(new ItemInOutInfo { ID = "面包", Count = 2 });
            u.ItemOutList.Add(new ItemInOutInfo { ID = "面包", Count = 3 });
        });
        // ActiveCount gains one per level, so it is 3 at level 3.
        Unit<LvUp_OutCount>("容量", u => { u.CurrectOut = outBtn; u.CurrateCount = 1; });
        Frames(1);

        Assert.Equal(new[] { 3, 3 + 2 * lv }, shelves.ShelveList.ConvertAll(d => d.MaxCount));
        Assert.Equal(1 + 2 * lv, bread.Inventory_In[0].GetCount);
        Assert.Equal(1 + 3 * lv, bread.Inventory_Out[0].OutCount);
        Assert.Equal(1 + lv, outBtn.ActiveCount);
        Assert.Empty(Engine.Errors);
    }

    // Level 1 with the delay of 1 leaves the vacuum off; level 3 runs it 2 s after each 1 s cooldown.
    [Theory, InlineData(1), InlineData(3)]
    public void VacuumPicksUpForItsLevelAboveTheDelayBetweenCooldowns(int nowLv)
    {
        Globals(Up("吸尘器", nowLv));
        LvUp_VacuumCleaner vacuum = Unit<LvUp_VacuumCleaner>("吸尘器", u =>
        {
            (u.EventInfo, u.ActionKeepTime_PerLv, u.CD_Time) = (new PremiseEventInfo { PremiseEventID = "自动捡钱" }, 1, 1);
            (u.ArtUnit, u.AnimatorUnit, u.CD_Colors) = (Obj("吸尘器"), u.gameObject.AddComponent<Animator>(), new List<Color> { Color.white, Color.white });
            u.CDBar = u.ArtUnit.AddComponent<Image>();
        });
        // After 25 frames the event is on only above level 1. After 45 more frames the run has
        // ended, so the event is off for both levels.
        Frames(25);
        Assert.Equal(nowLv > 1, Events.Cmd_ReturnCurrectEvent("自动捡钱").Active);
        Frames(45);
        Assert.False(Events.Cmd_ReturnCurrectEvent("自动捡钱").Active);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void PlatesFollowTheirEventAtTheLevelsSpeed()
    {
        Globals(Up("餐盘", 3));
        SeaGod_Plate plate = Held<SeaGod_Plate>();
        plate.MaxPlateCount = 5;
        // Only the ID is set here. With the event off after the first frame, MaxPlateCount drops
        // from 5 to 0; with it on, there are 2 plates at speed 2; and turning it off again gives 0
        // plates at speed 1.
        Unit<LvUp_Plate>(u => { u.CurrectLvUpInfoID = "餐盘"; u.Platelogic = plate; u.ActiveEvent.PremiseEventID = "餐盘事件"; });
        Frames(1);
        Assert.Equal(0, plate.MaxPlateCount);

        Events.Cmd_ReturnCurrectEvent("餐盘事件").Active = true;
        Frames(1);
        Assert.Equal((2, 2f), (plate.MaxPlateCount, plate.PlateSpeed));

        Events.Cmd_ReturnCurrectEvent("餐盘事件").Active = false;
        Frames(1);
        Assert.Equal((0, 1f), (plate.MaxPlateCount, plate.PlateSpeed));
    }

    [Theory, InlineData(0), InlineData(3)]
    public void ExactLevelTablesSwitchObjectsScriptsAndPlaces(int nowLv)
    {
        Globals(Up("布局", nowLv));
        // The first meal ID, 1, selects SPBurgerUnit[1], which HideUnit shows in place of the
        // normal burger at both levels.
        Q.MealIDList = new[] { 1, 0, 0 };
        bool up = nowLv == 3; // level 2 after the delay of 1
        GameObject shown = Obj("Shown"), gone = Obj("Gone"), hide0 = Obj("Hide0"), hide2 = Obj("Hide2"), normal = Obj("Burger"), sp = Obj("SPBurger1");
        // Shown starts inactive and Gone active, so any change at level 2 is visible.
        shown.SetActive(false);
        sp.SetActive(false);
        CoinRangeInfo script = Add<CoinRangeInfo>();
        script.enabled = false;
        RectTransform rect = Obj("Rect").GetComponent<RectTransform>();

        Unit<LvUp_ObjectActive>("布局", u =>
        {
                        // Each table entry acts only when its CurrectLv equals the level left
                        // after the delay, which is 2 for nowLv 3. At level 0 only the CurrectLv 0
                        // entries apply, so Hide0 is hidden and Hide2 stays shown.
                        u.ObjActiveList.Add(new LvUp_ObjectActive.GameObjectActiveInfo { CurrectLv = 2, CurrectUnit = shown, ActiveType = true });
            u.ObjActiveList.Add(new LvUp_ObjectActive.GameObjectActiveInfo { CurrectLv = 2, CurrectUnit = gone, ActiveType = false });
        });
        Unit<LvUp_HideUnit>("布局", u =>
        {
                        u.HideUnitList.Add(new LvUp_HideUnit.HideUnit { CurrectLv = 0, CurrectUnit = hide0 });
            u.HideUnitList.Add(new LvUp_HideUnit.HideUnit { CurrectLv = 2, CurrectUnit = hide2 });
            u.NormalUnit.Add(normal);
            u.SPBurgerUnit.AddRange(new GameObject[] { null, sp });
        });
        Unit<LvUp_ScriptActive>("布局", u =>
        {
                        u.CurrectScripts.Add(new ScriptStatus { InfoLv = 2, ScriptList = new List<MonoBehaviour> { script }, ScriptState = true });
        });
        Unit<LvUp_PosChange>("布局", u =>
        {
                        // The rect keeps its (0, 0) anchored position unless the level is exactly
                        // 2.
                        u.PosDataInfo.Add(new LvUp_PosChange.UnitPosData { CurrectLv = 2, CurrectRect = rect, CurrectPos = new Vector2(5, 6) });
        });
        Frames(1);

        Assert.Equal(up, shown.activeSelf);
        Assert.Equal(!up, gone.activeSelf);
        Assert.Equal((up, !up), (hide0.activeSelf, hide2.activeSelf));
        Assert.Equal((false, true), (normal.activeSelf, sp.activeSelf)); // burger 1 of the menu swaps in its own station
        Assert.Equal(up, script.enabled);
        Assert.Equal(up ? new Vector2(5, 6) : new Vector2(0, 0), rect.anchoredPosition);
        Assert.Empty(Engine.Errors);
    }

    // An output button that can be pressed (its own checks asleep): a press sets LeftCount to ActiveCount.
    EventUnit_Transport_Out Button(int activeCount = 1)
    {
        EventUnit_Transport_Out b = Held<EventUnit_Transport_Out>();
        // AbleUse and a single SerializationCount entry let a press go through while the station's
        // own logic sleeps.
        b.AbleUse = true;
        b.ActiveCount = activeCount;
        b.SerializationCount = new List<int> { 0 };
        return b;
    }

    EventUnit_SerializationAction Sequence(EventUnit_Transport_Out button)
    {
        // The sequence wraps one button, so the test can read whether the sequence pressed it.
        EventUnit_SerializationAction seq = Held<EventUnit_SerializationAction>();
        seq.ActiveButtons = new List<EventUnit_Transport_Out> { button };
        return seq;
    }

    [Theory, InlineData(0), InlineData(3)]
    public void AutoActionsPressTheirButtonsOnlyAboveTheDelay(int nowLv)
    {
        Globals(Up("自动", nowLv));
        bool up = nowLv == 3;
        Add<GlobalInventory>();
        // "营业" is turned on before the units start, because the click and recharge units list it
        // as a premise that must be true.
        Events.Cmd_ReturnCurrectEvent("营业").Active = true;
        EventUnit_Inventory patties = Held<EventUnit_Inventory>();
        patties.InventoryID = "肉饼_仓库";
        // One patty out of a maximum of 3 leaves room for 2. The add unit finds this store through
        // GlobalInventory by the "肉饼_仓库" ID.
        patties.ItemList = new List<Data_Trans> { new Data_Trans { ID = "肉饼", Count = 1, MaxCount = 3 } };
        GlobalInventory.Instance.InventoryList.Add(patties);
        EventUnit_Transport_Out actionBtn = Button(2), addBtn = Button(), clickBtn = Button(), rechargeBtn = Button(), rechargeSeqBtn = Button();

        Unit<LvUp_AutoAction>("自动", u => { u.CurrectButtonList.Add(actionBtn); });
        Unit<LvUp_AutoAdd>("自动", u =>
        {
            u.HoldTime = 1; u.CurrectOut = addBtn;
            u.CompareInventory_In_ID.Add("肉饼_仓库"); u.CompareItemID_In = "肉饼";
        });
        Unit<LvUp_AutoClick>("自动", u =>
        {
            u.ClickEvent = Sequence(clickBtn);
            u.AbleEventList.Add(new PremiseEventInfo { PremiseEventID = "营业", PremiseEventStatus = true });
        });
        Unit<LvUp_AutoRecharge>("自动", u =>
        {
            u.HoldTime = 3; u.OutAction = rechargeBtn; u.SerializationAction = Sequence(rechargeSeqBtn);
            u.EventInfoList.Add(new PremiseEventInfo { PremiseEventID = "营业", PremiseEventStatus = true });
        });
        // The second argument steps half-second frames, so two frames make 1 s, which is the add
        // unit's HoldTime.
        Frames(2, 0.5f);
        // A press sets LeftCount to the button's ActiveCount, so 2 shows that the action unit
        // pressed the button once.
        Assert.Equal(up ? 2 : 0, actionBtn.LeftCount);
        Assert.Equal(up ? 1 : 0, addBtn.LeftCount); // room for 2 more patties
        // The recharge unit presses both its own output button and the button of its sequence.
        Assert.Equal(up ? (1, 1) : (0, 0), (rechargeBtn.LeftCount, rechargeSeqBtn.LeftCount));
        Frames(15, 0.5f);
        Assert.Equal(0, clickBtn.LeftCount); // level 2 clicks every 9 s
        Frames(2, 0.5f);
        Assert.Equal(up ? 1 : 0, clickBtn.LeftCount);
        Assert.Empty(Engine.Errors);
    }

    [Theory, InlineData(0), InlineData(3)]
    public void DispensersRefillTheirItemWhenItRunsOut(int nowLv)
    {
        Globals(Up("道具", nowLv));
        bool up = nowLv == 3;
        Asleep<QuestEventManager>();
        GameObject icon = Engine.Prefab("ItemIcon");
        SandyItem_Icon iconUnit = icon.AddComponent<SandyItem_Icon>();
        iconUnit.IconArt = icon.AddComponent<Image>();
        iconUnit.Count_Show = Obj("Count", icon.transform).AddComponent<Text>();
        iconUnit.Thunder_Show = Obj("Thunder", icon.transform);
        GameObject grid = Obj("ItemGrid");
        // Each dispenser unit refills the SPItem with its own ID, so the two counts move together.
        SandyItemManager items = Unit<SandyItemManager>(m =>
        {
            m.ItemIcon_Prefab = icon;
            m.ItemIcon_Grid = grid;
            m.SPItemList.Add(new SPItem { ItemID = "自助" });
            m.SPItemList.Add(new SPItem { ItemID = "汉堡卡" });
        });
        // A GiveTime_Base of 5 with a GiveTime_LvGrow of 1 gives the interval the checks below
        // rely on: nothing at 3.5 s and one item at 4.5 s.
        Unit<LvUp_AutoTake_Item>("道具", u => { u.GiveTime_Base = 5; u.GiveTime_LvGrow = 1; u.ItemID = "自助"; });
        Unit<LvUp_ChangeToBurgerItem>("道具", u => { u.GiveTime_Base = 5; u.GiveTime_LvGrow = 1; u.ItemID = "汉堡卡"; });

        Frames(7, 0.5f);
        Assert.Equal(new[] { 0, 0 }, items.SPItemList.ConvertAll(i => i.Count)); // level 2 gives one every 4 s
        Frames(2, 0.5f);
        int n = up ? 1 : 0;
        Assert.Equal(new[] { n, n }, items.SPItemList.ConvertAll(i => i.Count));
        Frames(10, 0.5f);
        Assert.Equal(new[] { n, n }, items.SPItemList.ConvertAll(i => i.Count)); // not while one is held
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void RogueCardOnAnUncappedUpgradeTakesEffectAtTheFloorRefreshOnce()
    {
        Globals();
        // A MaxLv of -1 marks the row as uncapped, so the random draw can still offer it.
        LvUpInfo rush = Up("进店", 1, -1);
        R.RogueMode_Active = true;
        R.AllLvUpInfo.Add(rush);
        R.SelectLvUpInfo.Add(rush.IDNum);
        R.MealIDList = new int[3];
        R.Selection_Grid = Obj("SelectionGrid");
        R.Selection_Prefab = Engine.Prefab("Card");
        R.Selection_Prefab.SetActive(false);
        R.Selection_Prefab.AddComponent<RogueMode_LvUpCard>();
        R.MovePoints = new List<Vector2> { new Vector2(-300, 0), new Vector2(0, 0), new Vector2(300, 0) };
        PlayerDataManager pdm = Asleep<PlayerDataManager>();
        pdm.TopTimeCount = 6;
        GameObject canvas = Obj("MainCanvas"), global = Obj("GlobalLvUp");
        RogueMode_Manager rm = Asleep<RogueMode_Manager>();
        rm.MainCanvasGrid = canvas;
        rm.GlobalLvUpGrid = global;
        canvas.SetActive(false);
        // The count unit sits under the main canvas and the line unit under the global grid. These
        // are the two grids the rogue manager is given, and units are added while each grid is
        // inactive so their fields are set before Awake.
        canvas.AddComponent<LvUp_TopTimeCountUp_WS>().CurrectLvUpInfoID = "进店";
        canvas.SetActive(true);
        global.SetActive(false);
        LvUp_TopTimeLine_WS line = global.AddComponent<LvUp_TopTimeLine_WS>();
        line.CurrectLvUpInfoID = "进店";
        global.SetActive(true);
        Frames(1);
        // The _WS units take NowLv 1 without any delay, so the count goes from 6 to 7 and the
        // line's Lv is 1.
        Assert.Equal((7, 1), (pdm.TopTimeCount, line.Lv));

        Assert.True(R.Cmd_SetLvUpInfoData_Random()); // MaxLv -1: no cap
        Assert.Equal((3, 0f, true), (R.Selection_Grid.transform.childCount, Time.timeScale, R.SelectionPanel.activeSelf));
        // AllSelect[1] is the middle card, and its own SelectionID and SelectionType are passed
        // back with it.
        RogueMode_LvUpCard card = R.AllSelect[1];
        R.Cmd_SelectLvUpInfoData_Random(card, card.SelectionID, card.SelectionType);
        R.Cmd_SelectLvUpInfoData_Random(card, card.SelectionID, card.SelectionType); // a second tap picks

        // The refresh re-reads the picked row, now at level 2, giving a count of 8 and a line Lv
        // of 2. A second refresh without a new pick leaves the count at 8, so the gain is applied
        // once and not on every refresh.
        rm.Cmd_RefreshLvUpInfo();
        Assert.Equal((8, 2), (pdm.TopTimeCount, line.Lv));
        rm.Cmd_RefreshLvUpInfo(); // the next floor, no pick
        Assert.Equal(8, pdm.TopTimeCount);
        Assert.Empty(Engine.Errors);
    }

    [Theory, InlineData(0), InlineData(3)]
    public void IcecreamMachineAndCombinerUpgradesSetTheirValuesByLevel(int nowLv)
    {
        Globals(Up("冰淇淋", nowLv));
        int lv = Math.Max(0, nowLv - 1);
        EventUnit_Icecream_Pull pull = Held<EventUnit_Icecream_Pull>();
        EventUnit_Transport_Out charger = Held<EventUnit_Transport_Out>(), packer = Held<EventUnit_Transport_Out>();
        Image chargerArt = Obj("ChargerArt").AddComponent<Image>();
        // The charger's sprite is picked by lv, so it shows chargerLooks[0] at level 0 and
        // chargerLooks[2] at level 3.
        Sprite[] chargerLooks = { new Sprite(), new Sprite(), new Sprite() };
        // FavorType 1 writes slot 1 at 2 per level, giving 4 at level 3, while slot 0 stays 0.
        IceOrderCombiner combiner = Unit<IceOrderCombiner>(c => c.IcecreamExtraValue.AddRange(new[] { 0, 0 }));
        EventUnit_AutoChange craft = Held<EventUnit_AutoChange>();
        craft.AutoChangeList = new List<AutoChangeLogic> { new AutoChangeLogic { ID = "冰淇淋球" } };
        EventUnit_Inventory package = Held<EventUnit_Inventory>();
        package.ItemList = new List<Data_Trans> { new Data_Trans(), new Data_Trans() };
        IcePlayerDataManager ice = Asleep<IcePlayerDataManager>();

        // The pull time falls by 0.5 per level, from 3 to 2 at level 3.
        Unit<LvUp_IcecreamMachine_ChangeSpeed>("冰淇淋", u => { u.ChangeUnits.Add(pull); u.BaseSpeed = 3; u.MinusSpeedPerLv = 0.5f; });
        Unit<LvUp_IcecreamMachine_FavorChargeSpeed>("冰淇淋", u =>
        {
            u.OutEvents.Add(charger); u.BaseChargeSpeed = 1; u.PlusChargeSpeedPerLv = 0.5f;
            u.ChargerImage.Add(chargerArt); u.ChargerSprite.AddRange(chargerLooks);
        });
        Unit<LvUp_IcecreamMachine_FavorValue>("冰淇淋", u => { u.FavorType = 1; u.FavorValuePerLv = 2; });
        Unit<LvUp_IcecreamMachine_IcecreamCraftSpeed>("冰淇淋", u =>
        {
            // ChangeSpeedList is indexed by lv, so the craft time is 4 at level 0 and 2 at level
            // 3.
            u.ChangeUnits = craft; u.CurrectChangeLogicID = "冰淇淋球"; u.ChangeSpeedList.AddRange(new[] { 4f, 3f, 2f, 1f });
        });
        // Every item in the package store gets MaxCount 2 + lv, so both items read 4 at level 3.
        Unit<LvUp_IcecreamCombine_PackageCount>("冰淇淋", u => { u.CurrectInventory = package; u.BaseCount = 2; u.PlusCountPerLv = 1; });
        Unit<LvUp_IcecreamCombine_PackageMedalRate>("冰淇淋", u => { u.BasePackageRate = 0.1f; u.PlusPackageRatePerLv = 0.05f; });
        Unit<LvUp_IcecreamCombine_PackageSpeed>("冰淇淋", u => { u.OutEvent = packer; u.BaseSpeed = 2; u.PlusSpeedPerLv = 0.25f; });
        Frames(1);

        Assert.Equal(3 - 0.5f * lv, pull.ChangeTime);
        Assert.Equal((1 + 0.5f * lv, chargerLooks[lv]), (charger.IntervalSpeed, chargerArt.sprite));
        Assert.Equal(new List<int> { 0, 2 * lv }, combiner.IcecreamExtraValue);
        Assert.Equal(4f - lv, craft.AutoChangeList[0].ChangeTime);
        Assert.Equal(new[] { 2 + lv, 2 + lv }, package.ItemList.ConvertAll(d => d.MaxCount));
        Assert.Equal(0.1f + 0.05f * lv, ice.MedalRate_Package);
        Assert.Equal(2 + 0.25f * lv, packer.IntervalSpeed);
        Assert.Empty(Engine.Errors);
    }

    [Theory, InlineData(0), InlineData(3)]
    public void HoldingOverTheGrillSpeedsItUpOnlyWithTheUpgrade(int nowLv)
    {
        Globals(Up("按压", nowLv));
        int lv = Math.Max(0, nowLv - 1);
        UI_MouseSpatula spatula = Add<UI_MouseSpatula>();
        EventUnit_AutoChange grill = Held<EventUnit_AutoChange>();
        grill.AutoChangeList = new List<AutoChangeLogic> { new AutoChangeLogic { ChangeEvent = Events.Cmd_ReturnCurrectEvent("煎肉") } };
        // The grill's change event is turned on before the upgrade starts.
        grill.AutoChangeList[0].ChangeEvent.Active = true;
        Lvup_AutoChangeSpeedUp speedUp = Unit<Lvup_AutoChangeSpeedUp>(u =>
        {
            u.CurrectLvUpInfoID = u.CurrectLvUpInfoID_2 = "按压"; u.LvUpDelay = u.LvUpDelay_2 = 1; u.CurrectAutoChange = grill;
            u.PressEvent.PremiseEventID = "按压肉饼";
        });
        Frames(1);
        // The pointer enters with null event data, and the mouse is then held for 8 frames.
        speedUp.OnPointerEnter(null);
        Input.SetMouseButton(0, true);
        Frames(8);

        // At level 3, lv is 2: 1 + 0.1 × 2 = 1.2, plus 1 while held, gives 2.2, and the punish
        // speed is 1 − 0.05 × 2 = 0.9. At level 0, neither the hold bonus nor the press event
        // applies.
        float speed = 1 + 0.1f * lv + (lv > 0 ? 1 : 0);
        Assert.Equal(speed, grill.ChangeSpeed, 4);
        Assert.Equal(1 - 0.05f * lv, grill.PunishSpeed, 4);
        Assert.Equal(lv > 0, Events.Cmd_ReturnCurrectEvent("按压肉饼").Active);
        Assert.Equal(lv > 0 ? 0.1f : 0, spatula.TouchHold);
        Input.SetMouseButton(0, false);
        Frames(1);
        // Releasing the mouse removes only the hold bonus; the 0.1-per-level part stays.
        Assert.Equal(1 + 0.1f * lv, grill.ChangeSpeed, 4);
        Assert.Empty(Engine.Errors);
    }

    [Theory, InlineData(0), InlineData(3)]
    public void SnailWalksAndCalmsGuestsAndTheGoldUpgradeHoldsTheGrillForTheLevelsTime(int nowLv)
    {
        Globals(Up("角色", nowLv));
        bool up = nowLv == 3;
        GlobalInventory inv = Add<GlobalInventory>();
        inv.SoundEffectPlayer = inv.SpeakEffectPlayer = inv.gameObject.AddComponent<AudioSource>();
        PlayerDataManager pdm = Asleep<PlayerDataManager>();
        GameObject snail = Obj("Snail");
        RectTransform a = Obj("A").GetComponent<RectTransform>(), b = Obj("B").GetComponent<RectTransform>();
        b.anchoredPosition = new Vector2(100, 0);
        LvUp_Snail pet = Unit<LvUp_Snail>("角色", u =>
        {
            u.Snail_Unit = snail; u.Snail_Rect = snail.GetComponent<RectTransform>();
            u.MovePoints.AddRange(new[] { a, b }); u.CurrectSpine = snail.AddComponent<Spine.Unity.SkeletonGraphic>();
            u.BasicMoveSpeed = 50; u.MoveSpeedGrow_Lv = 25; u.CalmRate = 0.5f;
        });
        EventUnit_AutoChange fryer = Held<EventUnit_AutoChange>();
        fryer.AutoChangeList = new List<AutoChangeLogic> { new AutoChangeLogic { HavePunish = true } };
        GameObject krabs = Obj("Krabs");
        Unit<LvUp_Gold>("角色", u =>
        {
            u.KeepTime_Base = 5; u.KeepTime_Grow = 2; u.BBQCoverEvent.PremiseEventID = "金哥掌控烤肉台";
            u.BackGroundCover = Obj("Cover"); u.SpineUnit = krabs; u.CurrectSpine = krabs.AddComponent<Spine.Unity.SkeletonGraphic>();
            u.UnitAnimator = krabs.AddComponent<Animator>(); u.DeepFriedUnit = fryer; u.ActiveAudio.Add(new AudioClip());
        });
        Frames(21);
        Assert.Equal(up, snail.activeSelf);
        Assert.Equal(up ? 75 : 0, snail.GetComponent<RectTransform>().anchoredPosition.x, 3); // 50 + 25 per level above 1

        // Turning the event on brings Krabs in, and he must switch off the fryer's punish flag
        // while he holds the grill.
        Events.Cmd_ReturnCurrectEvent("金哥掌控烤肉台").Active = true;
        Frames(1);
        Assert.Equal(up, Events.Cmd_ReturnCurrectEvent("金哥掌控烤肉台").Active); // level 0 keeps him for 0 s
        Assert.Equal(up, !fryer.AutoChangeList[0].HavePunish);
        // His arrival also sets special type 4 and turns on the rush-hour event, at both levels.
        Assert.Equal(new[] { 4 }, pdm.SPTypeList); // and brings the rush hour
        Assert.True(pdm.TopTimeEvent.Active);
        if (!up) return;
        Frames(138);
        Assert.True(Events.Cmd_ReturnCurrectEvent("金哥掌控烤肉台").Active);
        Frames(2);
        Assert.False(Events.Cmd_ReturnCurrectEvent("金哥掌控烤肉台").Active); // 5 + 2 per level above 1 seconds
        Assert.True(fryer.AutoChangeList[0].HavePunish);
        // When his time ends, the punish flag is restored and his animator plays "离开".
        Assert.True(krabs.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("离开"));

        GuestAction guest = Add<GuestAction>();
        guest.enabled = false;
        (guest.TopLineActive, guest.GuestPhase, guest.Timer, guest.KeepTime) = (true, 1, 2, 10);
        GuestAction_UI_Timer bar = Add<GuestAction_UI_Timer>("Bar", guest.transform);
        bar.enabled = false;
        bar.BarAni = bar.gameObject.AddComponent<Animator>();
        // The snail's trigger is called directly with a collider on the guest. Taking half of 10
        // off the 2 s left stops the timer at 0 rather than below it, and the patience bar is
        // shaken.
        pet.OnTriggerEnter2D(guest.gameObject.AddComponent<Collider2D>());
        Frames(1);
        Assert.Equal(0, guest.Timer); // 2 s left, calmed by half of 10
        Assert.True(bar.BarAni.GetCurrentAnimatorStateInfo(0).IsName("耐心条_震动"));
        Assert.Empty(Engine.Errors);
    }

    // A waiting guest at the front (its own scripts asleep, the order event loaded as its Start does) and a finished salad.
    GuestAction Waiting(PlayerDataManager pdm, params string[] orders)
    {
        GuestAction g = Held<GuestAction>();
        (g.Manager, g.GuestPhase, g.TopLineActive) = (pdm, 1, true);
        g.CurrectGuestInfo = new GuestInfo();
        // Each order holds one "菜" line with a MaxCount of 1, matching the item that Dish stores
        // hold.
        g.GuestOrder.Info = new List<OrderInfo>(Array.ConvertAll(orders, o => new OrderInfo
        {
            OrderType = o, OrderList = new List<Data_Trans> { new Data_Trans { ID = "菜", MaxCount = 1 } }
        }));
        g.TakeOrderEvent = new PremiseEventInfo { PremiseEventID = "顾客获得餐品" };
        g.TakeOrderEvent.Cmd_LoadEvent();
        return g;
    }

    EventUnit_Inventory Dish(string id, int count, Transform parent = null)
    {
        EventUnit_Inventory d = Held<EventUnit_Inventory>();
        // parent ?? d.transform.parent keeps the dish under Dormant unless another parent is
        // given, and SetParent with false keeps its local placement.
        d.transform.SetParent(parent ?? d.transform.parent, false);
        d.InventoryID = id;
        d.ItemList = new List<Data_Trans> { new Data_Trans { ID = "菜", Count = count, MaxCount = 1,
            Inventory_In = new List<StoreData>(), Inventory_Out = new List<OutboundData>() } };
        return d;
    }

    [Fact]
    public void HourglassServesTheGuestFromAStationAndSelfServiceFromTheShelfWhileItsEventIsOn()
    {
        Globals(Up("沙漏", 2));
        Add<GlobalInventory>();
        PlayerDataManager pdm = Asleep<PlayerDataManager>();
        pdm.Manager = Asleep<QuestEventManager>();
        GuestAction guest = Waiting(pdm, "沙拉", "沙拉", "汉堡");
        EventUnit_Inventory station = Dish("沙拉_货架", 1);
        // The empty burger station is listed before the salad station, so serving must pass over a
        // station with no stock.
        GlobalInventory.Instance.InventoryList.AddRange(new[] { Dish("汉堡_操作台", 0), station });
        ShelvesManager shelf = Obj("汉堡_货架").AddComponent<ShelvesManager>();
        shelf.enabled = false;
        shelf.ShelveList = new List<ShelveData> { new ShelveData { ItemID = "沙拉", Icon_Grid = Obj("Grid", shelf.transform) } };
        Dish("沙拉_托盘", 1, shelf.ShelveList[0].Icon_Grid.transform);
        // At level 2, a delay of 2 leaves 0 and the unit stays inactive, while a delay of 1 leaves
        // 1 and the unit is active.
        LvUp_SandToClickTarget off = Unit<LvUp_SandToClickTarget>(u => (u.CurrectLvUpInfoID, u.LvUpDelay) = ("沙漏", 2));
        LvUp_SandToClickTarget on = Unit<LvUp_SandToClickTarget>("沙漏", u => { });
        Unit<LvUp_AutoTake>(u => u.CurrectAction = guest);
        Add<GraphicRaycaster>();
        Frames(1);
        Assert.Equal((false, true), (off.Active, on.Active));

        // A click finds what is under the pointer by the canvas raycast, which hits nothing here.
        Input.SetMouseButton(0, true);
        Frames(2);
        Input.SetMouseButton(0, false);
        Assert.Equal(3, guest.GuestOrder.Info.Count);
        on.Cmd_SandOrderToClickGuest(guest, 0); // what a click on the guest does
        // Unity's == reports a destroyed object as null, so serving the first salad used up and
        // removed the station.
        Assert.True(station == null); // the empty burger station is passed over
        Assert.Equal(new[] { "沙拉", "汉堡" }, guest.GuestOrder.Info.ConvertAll(i => i.OrderType));

        // Twenty frames with "自助取餐" off serve nothing more. Once it is on, the second salad is
        // taken from the tray dish under the shelf's icon grid, leaving the grid empty.
        Frames(20);
        Assert.Equal(2, guest.GuestOrder.Info.Count);
        Events.Cmd_ReturnCurrectEvent("自助取餐").Active = true;
        Frames(11);
        Assert.Equal(new[] { "汉堡" }, guest.GuestOrder.Info.ConvertAll(i => i.OrderType));
        Assert.Equal(0, shelf.ShelveList[0].Icon_Grid.transform.childCount);
        Assert.Empty(Engine.Errors);
    }

    [Theory, InlineData(0), InlineData(3)]
    public void ClawMachineTakesAWaitingGuestOnceAndALossPaysHimTheLevelsCoins(int nowLv)
    {
        Globals(Up("娃娃机", nowLv));
        bool up = nowLv == 3;
        Add<GlobalInventory>();
        PlayerDataManager pdm = Asleep<PlayerDataManager>();
        GameObject grid = CoinGrid(pdm);
        GuestAction guest = Waiting(pdm, "沙拉");
        (guest.TopLineActive, guest.StayPoint) = (false, 1);
        pdm.GuestList.Add(guest.gameObject);
        GameObject machine = Obj("Machine");
        LvUp_Catcher claw = Unit<LvUp_Catcher>("娃娃机", u =>
        {
            (u.Catcher_Unit, u.ChargeTime, u.AnswerRange) = (machine, 1, new Vector2(0, 1));
            u.AnimationPlayer = machine.AddComponent<Animator>();
        });
        Frames(19);
        Assert.Equal(up, machine.activeSelf);
        Assert.Equal(1, guest.GuestPhase);
        Frames(2);
        Assert.Equal(up ? -1000 : 1, guest.GuestPhase); // he walks over to it
        if (!up) return;
        // Setting the phase to -1002 puts him at the machine, and 11 frames later the machine
        // plays "失败", a loss.
        guest.GuestPhase = -1002; // and is there
        Frames(11);
        Assert.True(claw.AnimationPlayer.GetCurrentAnimatorStateInfo(0).IsName("失败"));
        // Playing "待机" ends the loss clip, after which the guest moves to phase -1004 and is paid.
        claw.AnimationPlayer.Play("待机"); // the machine's animation ends
        Frames(2);
        Assert.Equal(-1004, guest.GuestPhase);
        Assert.Equal(2, grid.transform.childCount); // 10 per level above 1: two 10s
        guest.GuestPhase = 1;
        Frames(40);
        Assert.Equal(1, guest.GuestPhase); // a guest plays once
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void MissingUpgradeCountsAsLevelZeroAndWorkshopTipsLandAtTheCoinPoint()
    {
        // No rows are registered, so "无" finds nothing and every unit here works at level 0.
        Globals();
        W.Active = true;
        Add<GlobalInventory>();
        EventUnit_Inventory full = Held<EventUnit_Inventory>(), gated = Held<EventUnit_Inventory>();
        full.ItemList = new List<Data_Trans> { new Data_Trans { Count = 2, MaxCount = 2 } };
        LvUp_AutoAdd_SeaGod_WS add = Unit<LvUp_AutoAdd_SeaGod_WS>(u => { u.CurrectLvUpInfoID = "无"; u.HoldSpeed_Base = 1; u.HoldSpeed_PlusPerLv = 0.5f; u.HoldTime = 100; });
        Unit<LvUp_PosInventoryConfirm>(u =>
        {
            u.CurrectLvUpInfoID = "无";
            u.CompareData.Add(new LvUp_PosInventoryConfirm.CompareInfo { CurrectLv = 0, CompareInventory = full, CurrectInventory = gated });
        });
        PlayerDataManager pdm = Asleep<PlayerDataManager>();
        GameObject grid = CoinGrid(pdm);
        LvUp_TopTimeChip_WS chip = Unit<LvUp_TopTimeChip_WS>(u => u.CurrectLvUpInfoID = "无");
        Frames(1);

        // With the level at 0, the final hold speed is the base 1 with no 0.5-per-level gain.
        Assert.Equal(1, add.HoldSpeed_Final);
        Assert.True(gated.UnableUse); // the level-0 entry: closed while the compared store is full
        // A single coin drop must land at P1's anchored position under the grid, as in story mode.
        chip.Cmd_CoinDrop_Confirm(1);
        Assert.Equal(new Vector2(30, 40), grid.transform.GetChild(0).GetComponent<RectTransform>().anchoredPosition);
        Assert.Empty(Engine.Errors);
    }
}
