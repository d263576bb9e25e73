// A level of the restaurant: the clock brings guests, dishes from the stations are served, coins are collected, and at
// closing the finish unit scores the level and saves it. Level() builds the scene as the level's scenes hold it (the
// managers that live across scenes first, then the level's own objects); the tests only add what their job uses.
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Tests a restaurant level under a hosted engine, end to end. Each test calls Level() first,
/// because Canvas, Point, Station, Hud and the other helpers build on the objects it creates. The
/// test then adds the stations, shelves, controls or HUD it needs and calls Open(), which wakes
/// everything under the canvas together. Time moves through Frames, RunUntil and Engine.Run, while
/// Drag, Raise, Press and direct pointer calls stand in for the player and for station controls.
/// The protected fields set by Level() carry the level's state to the helpers and assertions, and
/// every test ends by checking that Engine.Errors is empty.
/// </summary>
public class RestaurantTests : HostTest
{
    /// <summary>
    /// Set by Level(); xUnit makes a new class instance per test, so these never carry over from
    /// another test.
    /// </summary>
    protected QuestData_Calculator Q;
    protected QuestData Quest;
    protected QuestEventManager Clock;
    protected PlayerDataManager Guests;
    protected OrderManager Orders;
    protected GameObject GuestPrefab, Canvas;

    // The level: 20 s, one plain guest at about the middle, one-line orders of "汉堡" (a bun and a patty) worth 6. No
    // LoadBar_Manager: the level opens on its first frame.
    protected void Level(int normalGuests = 1, int playMode = 0)
    {
        // The object stays inactive while its components are added and filled, so their Awake runs
        // only when it is activated below, with every field already set.
        GameObject g = Obj("GlobalManager");
        g.SetActive(false);
        Q = g.AddComponent<QuestData_Calculator>();
        g.AddComponent<WorkShop_Manager>().enabled = false; // the map's; here only asked which upgrade list counts
        g.AddComponent<RogueMode_DataTransmitter>().SelectionPanel = Obj("SelectionPanel");
        g.AddComponent<QuestData_GuestInfo>().GuestDataList = new List<GuestData>();
        g.AddComponent<MenuPanel_MealDataConfirm>().enabled = false; // the menu's set meals: not this level's job
        g.AddComponent<LootManager>().GuestSkinList = new List<SkinInfo>(); // keeps g across scenes
        g.AddComponent<GC_RestartHelper>();
        g.SetActive(true);
        // Star thresholds of 4, 8 and 12 feed the finish units' scoring; tests change QuestTime,
        // guest counts and hard rates on this object after Level() returns.
        Quest = new QuestData { QuestNum = 1, TrueQuestNum = 1, QuestTime = 20, NormalEventCount = normalGuests, HardRate_Lv1 = 1, StarScore_1 = 4, StarScore_2 = 8, StarScore_3 = 12 };
        Q.AllQuestData.Add(Quest);
        Q.AllScoreInfo.Add(new ScoreInfo { QuestNum = 1 });
        // The selected quest and score entry are the ones just added, so the finish units score
        // and save entry 0.
        Q.SelectQuestData = Quest;
        Q.SelectScoreInfo = Q.AllScoreInfo[0];
        Q.MealIDList = new int[2];
        Q.PlayMode = playMode;
        // Empties the shared pool so a coin pooled in an earlier test cannot turn up in this one's
        // coin grid.
        SingletonBase<BufferPoolManager>.GetInstance().Clear();
        QuestData_GameFinishInfo_Tip.TipCount = 0; // a static the tip mode's finish unit resets

        // The canvas stays inactive until Open(), so the tests can add stations and units beneath
        // it before any of them wake.
        Canvas = Obj("Canvas");
        Canvas.SetActive(false);
        Canvas.AddComponent<EventCenter>();
        Canvas.AddComponent<GlobalInventory>().SoundEffectPlayer = Canvas.AddComponent<AudioSource>();
        // Empty named children that the level scene holds under its canvas.
        Obj("抓娃娃机移动点位", Canvas.transform);
        Obj("小偷（蟹老板）存储网格", Canvas.transform);
        Obj("小偷（痞老板）存储网格", Canvas.transform);
        // Coins() and the tests read coins from CoinRangeInfo.Coin_Grid, so dropped coins are
        // expected under the grid given here.
        Canvas.AddComponent<CoinRangeInfo>().Coin_Grid_Set = Obj("Coin_Grid", Canvas.transform);
        Canvas.AddComponent<AnimationRangeInfo>().Animation_Grid_Set = Obj("Animation_Grid", Canvas.transform);
        Canvas.AddComponent<CoinPoint>().CoinPos_Set = Obj("CoinPos", Canvas.transform);
        Animation_SquidwardTentacles squidward = Obj("章鱼哥", Canvas.transform).AddComponent<Animation_SquidwardTentacles>();
        squidward.CurrectSpine = Obj("Spine", squidward.transform).AddComponent<Spine.Unity.SkeletonGraphic>();
        squidward.ShadowSpine = Obj("Shadow", squidward.transform).AddComponent<Spine.Unity.SkeletonGraphic>();
        squidward.enabled = false; // the helper's own job is tested elsewhere

        GameObject m = Obj("Manager", Canvas.transform);
        // The clock component; MaxLineGuestCount of 2 limits the line, which the closing test
        // raises to 3 so that three guests queue.
        Clock = m.AddComponent<QuestEventManager>();
        Clock.TimeEventID = "时间事件";
        Clock.MaxGuestCount = 4;
        Clock.MaxLineGuestCount = 2;
        // The first waiting guest is expected to get 10 s of patience, the first entry here.
        Clock.GuestWaitTime = new List<int> { 10, 8, 6 };
        Orders = m.AddComponent<OrderManager>();
        // The only order type, a bun and a patty with a max of 1 each and a count of 0; a station
        // with both items at 1 can fill it.
        Orders.OrderInfoList = new List<OrderInfo> { new OrderInfo { OrderType = "汉堡", OrderList = { Item("面包_必要", 1), Item("肉饼_必要", 1) } } };
        Guests = m.AddComponent<PlayerDataManager>();
        Guests.NormalGuestList = new List<int>();
        Guests.Guest_Grid = Obj("Guest_Grid", Canvas.transform);
        // A single waiting spot at the origin; a guest waiting for food is expected to stand at
        // (0, 0).
        Guests.PointCounts = new List<GameObject> { Point("点位0", 0, 0) };
        Guests.GuestLineList = new List<GuestLine> { new GuestLine { GuestList = new List<GuestAction>() } };
        // Entrance at x −500 and exit at x 500; with MoveSpeed 1000, a guest covers the 500 to the
        // waiting spot in about 0.5 s.
        Guests.MovePos = new[] { Point("入口", -500, 0), Point("出口", 500, 0) };
        Guests.IcecreamPoint = Point("冰淇淋机", 0, 200).GetComponent<RectTransform>();
        Guests.CoinPoint = new List<GameObject> { Point("硬币点0", 0, -100) };

        GuestPrefab = Engine.Prefab("Guest");
        GuestAction guest = GuestPrefab.AddComponent<GuestAction>();
        guest.GuestRect = GuestPrefab.GetComponent<RectTransform>();
        guest.GuestArt = GuestPrefab.AddComponent<Image>();
        // A fast walk keeps arrival and departure within a few frames, which is why 20 frames are
        // enough for a leaving guest to be gone.
        guest.MoveSpeed = 1000;
        guest.MaxHitChance = 3;
        // Guests are drop targets. The drag controls below use AreaID "客人", the part before the
        // underscore in this target ID, in the same pattern as the grill and shake targets with
        // theirs.
        GuestPrefab.AddComponent<ButtonTarget>().TargetID = "客人_柜台";
        // Guest type 0 maps to this prefab.
        Guests.Guest_Prefabs = new List<GuestPerfabInfo> { new GuestPerfabInfo { GuestType = 0, GuestPrefab_Unit = GuestPrefab } };

        // The coin prefab that dropped coins are made from; its CoinValue is what Coins() reports.
        GameObject coin = Engine.Prefab("Coin");
        GuestAction_UI_Coin c = coin.AddComponent<GuestAction_UI_Coin>();
        c.Art = Obj("Art", coin.transform);
        c.CoinImage = c.Art.AddComponent<Image>();
        c.CoinSprites = new List<CoinInfo>();
        // Registered under this path so that code loading "Prefab/Coin" through Resources gets
        // this prefab.
        Resources.Register("Prefab/Coin", coin);
        GameObject fly = Engine.Prefab("移动动画元件");
        fly.AddComponent<UI_ItemMoveAction>().IconArt = Obj("Icon", fly.transform).AddComponent<Image>();
        // The flying item prefab, registered the same way.
        Resources.Register("Prefab/移动动画元件", fly);
    }

    // The HUD as the level scenes hold it: every mode's units, of which GameModeManager keeps those of the play mode.
    protected GameModeManager Hud()
    {
        // The HUD hangs under the still inactive canvas, so Hud() must be called before Open() for
        // its units to wake with the level.
        GameObject h = Obj("HUD", Canvas.transform);
        GameModeManager mode = h.AddComponent<GameModeManager>();
        // Orders can be handed over only while this event holds.
        mode.AbleOrderEvent = new PremiseEventInfo { PremiseEventID = "可以给予食物" };
        mode.EventManager = Clock;
        mode.IncomingUnit = Obj("收入", h.transform);
        mode.LikeUnit = Obj("点赞", h.transform);
        mode.TipModeIncomingUnit = Obj("小费进度", h.transform);
        // The countdown reads the clock directly and shows the time with the four digit images
        // below.
        UI_CountDownShow time = mode.CountDownShowUnit = Obj("倒计时", h.transform).AddComponent<UI_CountDownShow>();
        time.QuestManager = Clock;
        time.TimeUnit = Obj("时间", time.transform);
        time.CloseUnit = Obj("打烊", time.transform);
        time.TimerAni = time.gameObject.AddComponent<Animator>();
        time.NumberSprites = new List<Sprite>();
        // Sprites named "0" to "9" let a test read the shown digits by sprite name. The images
        // read minutes then seconds, so 60.5 s shows 0, 1, 0, 0, that is 01:00.
        for (int i = 0; i < 10; i++) time.NumberSprites.Add(new Sprite { name = i.ToString() });
        time.TimeImage = new List<Image>();
        for (int i = 0; i < 4; i++) time.TimeImage.Add(Obj("数字" + i, time.transform).AddComponent<Image>());
        // The combo counter; one serve in like mode takes its count to 1.
        ComboManager combo = mode.comboManager = Obj("连击", h.transform).AddComponent<ComboManager>();
        combo.ComboEvent = new PremiseEventInfo { PremiseEventID = "连击" };
        combo.ComboIcon = Obj("连击图标", combo.transform);
        combo.ComboShow = Obj("连击数", combo.transform);
        combo.ComboWord = combo.ComboShow.AddComponent<Text>();
        combo.KeepTime_Show = combo.ComboIcon.AddComponent<Image>();
        combo.CleanValue = 5;
        combo.FollowUnit = Obj("跟随", h.transform);
        combo.EndUnit = Obj("赞终点", h.transform);
        // The like icon prefab, moved to its end point over 1 s.
        combo.LikeUnit_Prefab = Engine.Prefab("赞");
        AnchoredPositionMover likeFly = combo.LikeUnit_Prefab.AddComponent<AnchoredPositionMover>();
        likeFly.MoveTime = 1;
        likeFly.UnitRect = combo.LikeUnit_Prefab.GetComponent<RectTransform>();

        // The standard finish unit and its panel, which starts hidden and is expected to show at
        // the end of a normal level.
        QuestData_GameFinishInfo normal = mode.NormalFinishUnit = h.AddComponent<QuestData_GameFinishInfo>();
        normal.UnCompleteEvent = new PremiseEventInfo();
        normal.FinishPanel = mode.NormalFinishUI = Obj("标准结算界面", h.transform);
        normal.FinishPanel.SetActive(false);
        // The like mode finish unit shares one LikeManager with the panel and the mode manager.
        QuestData_GameFinishInfo_Like like = mode.LikeFinishUnit = h.AddComponent<QuestData_GameFinishInfo_Like>();
        like.UnCompleteEvent = new PremiseEventInfo();
        like.LikeManager = mode.LikeManager = h.AddComponent<LikeMode_Manager>();
        mode.LikeFinishUI = Obj("集赞结算", h.transform);
        QuestData_GameFinishPanel_Like likePanel = Panel<QuestData_GameFinishPanel_Like>(mode.LikeFinishUI);
        like.FinishPanel = likePanel.gameObject;
        likePanel.LikeManager = like.LikeManager;
        // In the like test, one like at 2 coins each yields Q.Coin of 2.
        likePanel.InComingPerLike = 2;
        QuestData_GameFinishInfo_Rogue rogue = mode.RogueFinishUnit = h.AddComponent<QuestData_GameFinishInfo_Rogue>();
        rogue.UnCompleteEvent = new PremiseEventInfo();
        rogue.RogueManager = mode.RogueManager = h.AddComponent<RogueMode_Manager>();
        rogue.FinishPanel = mode.RogueFinishUI = Obj("爬塔结算", h.transform);
        // The tip mode finish unit; its static TipCount is reset by Level().
        QuestData_GameFinishInfo_Tip tip = mode.TipFinishUnit = h.AddComponent<QuestData_GameFinishInfo_Tip>();
        tip.UnCompleteEvent = new PremiseEventInfo();
        tip.TipInfoList = new List<QuestData_GameFinishInfo_Tip.TipInfo>();
        mode.TipFinishUI = Obj("小费结算", h.transform);
        tip.FinishPanel = Panel<QuestData_GameFinishPanel_Tip>(mode.TipFinishUI).gameObject;
        return mode;
    }

    // A results panel (shut until the level ends) with its texts, buttons and scene change.
    static T Panel<T>(GameObject ui) where T : Component
    {
        // The panel object is named after its type and starts inactive.
        GameObject p = Obj(typeof(T).Name, ui.transform);
        p.SetActive(false);
        T panel = p.AddComponent<T>();
        // Fills public fields by name. GetField returns only public fields, and null for a missing
        // one, in which case SetValue throws. Every panel type passed here must therefore declare
        // all of these fields.
        foreach (string f in new[] { "GameFinishPanel", "GameOverPanel", "QuestSelectButton", "NextQuestButton", "NextQuestMask", "Star_1", "Star_2", "Star_3" })
            typeof(T).GetField(f).SetValue(panel, Obj(f, p.transform));
        foreach (string f in new[] { "NowInfo_Show", "GetCoin_Show" })
            typeof(T).GetField(f).SetValue(panel, Obj(f, p.transform).AddComponent<Text>());
        // The animator and scene changer go on the panel object itself; the like panel's
        // next-quest button goes through the scene changer.
        typeof(T).GetField("UIAnimator").SetValue(panel, p.AddComponent<Animator>());
        typeof(T).GetField("ChangeSceneUnit").SetValue(panel, p.AddComponent<GC_ChangeScene>());
        return panel;
    }

    /// <summary>
    /// Places a named object at an anchored position under the canvas. It relies on Obj giving the
    /// object a RectTransform and on Level() having set Canvas.
    /// </summary>
    protected GameObject Point(string name, float x, float y)
    {
        GameObject p = Obj(name, Canvas.transform);
        p.GetComponent<RectTransform>().anchoredPosition = new Vector2(x, y);
        return p;
    }

    /// <summary>
    /// Defaults are a count of 0 and a score of 3. The three lists start empty rather than null, so
    /// code that walks them finds no entries.
    /// </summary>
    protected static Data_Trans Item(string id, int max, int count = 0, float score = 3) =>
        new Data_Trans { ID = id, MaxCount = max, Count = count, Score = score, ExtraItemNeedList = new List<ExtraItemNeed>(), Inventory_In = new List<StoreData>(), Inventory_Out = new List<OutboundData>() };

    // A prep station holding a burger (full when count is 1), with the drag that serves it.
    protected EventUnit_Inventory Station(string id = "汉堡_操作台", int count = 1)
    {
        // The object name and the InventoryID are the same, so tests can find a station by its id
        // with GameObject.Find.
        GameObject s = Obj(id, Canvas.transform);
        EventUnit_Inventory inv = s.AddComponent<EventUnit_Inventory>();
        inv.InventoryID = id;
        // Both items take the same count, so 1 gives a full burger and 0 an empty station.
        inv.ItemList = new List<Data_Trans> { Item("面包_必要", 1, count), Item("肉饼_必要", 1, count) };
        return inv;
    }

    // The dish on a station can be dragged to a guest (the station's drag control and the serve check on it).
    protected ButtonAction_Sp_OrderConfirm Draggable(EventUnit_Inventory inv)
    {
        // An Image on the station object, alongside the drag control and serve check below.
        inv.gameObject.AddComponent<Image>();
        EventUnit_Transport_Out drag = inv.gameObject.AddComponent<EventUnit_Transport_Out>();
        // Type 2 is the drag control; its drop is checked against the guest area ID.
        drag.ButtonType = 2;
        drag.AreaID = "客人";
        drag.CurrectInventory = inv;
        drag.PremiseEventInfoList = new List<PremiseEventInfo>();
        drag.ActiveEventList = new List<ActiveEventInfo>();
        // The serve check wraps the drag control. Only a full dish that matches the guest's order
        // is taken, as the serve test shows.
        ButtonAction_Sp_OrderConfirm serve = inv.gameObject.AddComponent<ButtonAction_Sp_OrderConfirm>();
        serve.ButtonEvent = drag;
        serve.AreaID = "客人";
        serve.ActiveEvent = new PremiseEventInfo { PremiseEventID = "" };
        return serve;
    }

    // A drag from the object to the target (at a screen point), as the event system sends it to the object's handlers.
    protected static void Drag(GameObject from, GameObject to, Vector2 at = default)
    {
        // The same event goes to all three handlers, and its raycast names the object dropped on.
        // The position is the screen point used by the feeding area test.
        PointerEventData e = new PointerEventData(null) { pointerCurrentRaycast = new RaycastResult { gameObject = to }, position = at };
        // The mouse button is held through the begin and drag calls and released before the end
        // call, in the order of a real drag and drop.
        Input.SetMouseButton(0, true);
        ExecuteEvents.Execute<IBeginDragHandler>(from, e, (h, d) => h.OnBeginDrag((PointerEventData)d));
        ExecuteEvents.Execute<IDragHandler>(from, e, (h, d) => h.OnDrag((PointerEventData)d));
        Input.SetMouseButton(0, false);
        ExecuteEvents.Execute<IEndDragHandler>(from, e, (h, d) => h.OnEndDrag((PointerEventData)d));
    }

    protected GuestAction WaitingGuest()
    {
        // Waits up to 40 s, or 800 frames of 0.05 s, for the first guest to reach phase 1. If no
        // guest arrives, indexing GuestList[0] on the next line throws.
        RunUntil(() => Guests.GuestList.Count > 0 && Guests.GuestList[0].GetComponent<GuestAction>().GuestPhase == 1, 40);
        return Guests.GuestList[0].GetComponent<GuestAction>();
    }

    protected int[] Coins()
    {
        List<int> v = new List<int>();
        // Only active coins count. A collected coin is deactivated but stays in the grid for
        // reuse, so the result lists coins still on the floor, in child order.
        foreach (Transform c in CoinRangeInfo.Coin_Grid.transform)
            if (c.gameObject.activeSelf) v.Add(c.GetComponent<GuestAction_UI_Coin>().CoinValue);
        return v.ToArray();
    }

    protected void Open()
    {
        // Waking the canvas runs Awake and OnEnable for everything beneath it. Two frames let
        // Start and the level's first frame run, so the clock has started when Open() returns.
        Canvas.SetActive(true);
        Frames(2);
    }

    /// <summary>
    /// The guests queued in the only line, front first.
    /// </summary>
    protected List<GuestAction> InLine => Guests.GuestLineList[0].GuestList;

    // Runs frames until the condition holds (or the seconds run out).
    protected static void RunUntil(System.Func<bool> done, float seconds, float dt = 0.05f)
    {
        // The condition is checked before each frame, and the loop stops on the first true. It
        // never fails on a timeout; the caller's next assertion does. For example, 12 s at 0.05 s
        // allows at most 240 frames.
        for (float t = 0; t < seconds && !done(); t += dt) Engine.Frame(dt);
    }

    [Fact]
    public void GuestComesOnTheClockQueuesWaitsAndLeavesWhenPatienceRunsOut()
    {
        Level();
        Station();
        Open();
        // No load bar is present, so the clock is already running after Open().
        Assert.True(Clock.QuestStart);
        Assert.Empty(Guests.GuestList);
        // The first guest arrives by the clock within 12 s.
        RunUntil(() => Guests.GuestList.Count > 0, 12);
        GuestAction guest = Guests.GuestList[0].GetComponent<GuestAction>();
        // The arriving guest is both in GuestList and at the front of the line.
        Assert.Same(guest, InLine[0]);
        Assert.Single(guest.GuestOrder.Info);
        RunUntil(() => guest.GuestPhase == (int)GuestPhaseEnum.等待食物, 2);
        Assert.True(guest.TopLineActive);
        Assert.Equal(new Vector2(0, 0), guest.GuestRect.anchoredPosition);
        // Patience starts at the first GuestWaitTime entry.
        Assert.Equal(10f, guest.KeepTime);

        // The window of 11 s is just past the 10 s of patience, so the guest must change phase
        // because the patience runs out.
        RunUntil(() => guest.GuestPhase != (int)GuestPhaseEnum.等待食物, 11);
        Assert.Equal((int)GuestPhaseEnum.离开, guest.GuestPhase);
        // An unserved guest leaving raises this event.
        Assert.True(EventCenter.Instance.Cmd_ReturnCurrectEvent("未给齐").Active);
        Frames(20);
        Assert.Empty(InLine);
        Assert.Empty(Guests.GuestList);
        // A destroyed Unity object compares equal to null through Unity's overloaded ==, so this
        // checks that the guest was destroyed.
        Assert.True(guest == null);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void FinishedDishDraggedOnTheFrontGuestIsPaidWrongOrUnfinishedIsRefused()
    {
        Level();
        // The burger station is empty, and the fries station is full but holds nothing that was
        // ordered.
        EventUnit_Inventory burger = Station(count: 0);
        EventUnit_Inventory fries = Station("薯条_操作台");
        Draggable(burger);
        Draggable(fries);
        Open();
        GuestAction guest = WaitingGuest();

        // Two drops that must both be refused.
        Drag(burger.gameObject, guest.gameObject); // unfinished
        Drag(fries.gameObject, guest.gameObject);  // not ordered
        Frames(1);
        Assert.Single(guest.GuestOrder.Info);
        // The fries stay on their station when refused.
        Assert.Equal(1, fries.ItemList[0].Count);
        Assert.Empty(Coins());

        // Filling the burger lets the same drag succeed.
        burger.ItemList.ForEach(i => i.Count = 1);
        Drag(burger.gameObject, guest.gameObject);
        // Serving empties the station.
        Assert.All(burger.ItemList, i => Assert.Equal(0, i.Count));
        Assert.Empty(guest.GuestOrder.Info);
        Assert.True(guest.OrderComplete);
        // The order worth 6 is paid as two coins, a 5 and a 1.
        Assert.Equal(new[] { 5, 1 }, Coins());
        Assert.Equal((int)GuestPhaseEnum.离开, guest.GuestPhase);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ClosingSendsTheBackOfTheLineAwayAndTheServedLevelIsScoredAndSaved()
    {
        Level(normalGuests: 3);
        // An 8 s day with three guests and room for all three in line, so closing comes while a
        // line is still queued.
        Quest.QuestTime = 8;
        Clock.MaxLineGuestCount = 3;
        // A standalone normal finish unit with its own hidden panel; no HUD is built here.
        QuestData_GameFinishInfo finish = Add<QuestData_GameFinishInfo>("结算", Canvas.transform);
        finish.UnCompleteEvent = new PremiseEventInfo();
        finish.FinishPanel = Obj("结算界面", Canvas.transform);
        finish.FinishPanel.SetActive(false);
        Draggable(Station());
        Open();
        // Copies the line before closing, because closing removes guests from InLine.
        RunUntil(() => InLine.Count == 3, 8);
        List<GuestAction> line = new List<GuestAction>(InLine);
        // QuestStart turning false marks closing time.
        RunUntil(() => !Clock.QuestStart, 8);
        // After closing, the front guest is still waiting (phase 1) and the two behind have moved
        // on (phase 2); only the front guest stays in line.
        Assert.Equal(new[] { 1, 2, 2 }, line.ConvertAll(g => g.GuestPhase).ToArray());
        GuestAction front = line[0];
        Assert.Equal(new[] { front }, InLine);

        // The station is found by name, since Station() named it with its id.
        Drag(GameObject.Find("汉堡_操作台"), front.gameObject);
        // Entering each coin with the pointer collects it: 5 + 1 gives income of 6.
        foreach (Transform coin in CoinRangeInfo.Coin_Grid.transform)
            coin.GetComponent<GuestAction_UI_Coin>().OnPointerEnter(null);
        Assert.Equal(6, Clock.QuestIncome_Now);
        // The level does not finish at the moment of serving; it does finish within the next 5 s.
        Assert.False(Clock.QuestFinish);
        RunUntil(() => Clock.QuestFinish, 5);
        Frames(1);

        Assert.True(finish.FinishPanel.activeSelf);
        // The finish unit is expected to have written the score file under SaveDir; the test reads
        // it back as JSON.
        ScoreInfo_Save saved = JsonUtility.FromJson<ScoreInfo_Save>(File.ReadAllText(Path.Combine(SaveDir, "Save", "ScoreInfo_F.json")));
        Assert.Equal(6, saved.Coin);
        Assert.Equal(2, saved.AllScoreInfo[0].Score);
        Assert.True(saved.AllScoreInfo[0].CompleteOrder);
        Assert.Empty(Engine.Errors);
    }

    // An event as a station's control raises it: flag, who raised it, and the broadcast.
    static void Raise(string id, string by = "")
    {
        // Marks the event active and who raised it, then fires ChangeEvent. Listeners run during
        // Invoke, so their effects are visible as soon as Raise returns.
        EventInfoData e = EventCenter.Instance.Cmd_ReturnCurrectEvent(id);
        e.Active = true;
        e.EventActiver = by;
        EventCenter.Instance.ChangeEvent.Invoke();
    }

    [Fact]
    public void ShelvedDishAndThenTheStationsOwnAreSentToTheWaitingGuest()
    {
        Level();
        // Moves the level from the first hard rate to the second, which gives the guest an order
        // of two burgers.
        Quest.HardRate_Lv1 = 0;
        Quest.HardRate_Lv2 = 1; // two burgers
        EventUnit_Inventory burger = Station();
        ShelvesManager shelves = Add<ShelvesManager>("货架", Canvas.transform);
        shelves.InEventID = "入货架";
        // The icon prefab that the shelf copies into its grid; each copy has its own inventory and
        // send unit.
        GameObject icon = Engine.Prefab("汉堡_货架");
        EventUnit_Inventory iconStock = icon.AddComponent<EventUnit_Inventory>();
        iconStock.InventoryID = "汉堡_货架";
        EventUnit_SandToGuest iconSend = icon.AddComponent<EventUnit_SandToGuest>();
        iconSend.SendEvent = new PremiseEventInfo { PremiseEventID = "" };
        iconSend.ActiveEvent = new PremiseEventInfo { PremiseEventID = "" };
        GameObject grid = Obj("Icon_Grid", Canvas.transform);
        // The shelf takes burgers into icons made from this prefab under the given grid.
        shelves.ShelveList = new List<ShelveData> { new ShelveData { ItemID = "汉堡", MaxCount = 3, LimitCount = 2, Icon_Prefab = icon, Icon_Grid = grid } };
        // Serving from the station goes through the shelf first, as the first send shows.
        EventUnit_SandToGuest send = burger.gameObject.AddComponent<EventUnit_SandToGuest>();
        send.CurrectInventory = burger;
        send.CurrectShelve = shelves;
        send.ItemName = "汉堡";
        send.SendEvent = new PremiseEventInfo { PremiseEventID = "送餐", PremiseEventStatus = true };
        send.ActiveEvent = new PremiseEventInfo { PremiseEventID = "" };
        Open();

        // Raised with the station's id as the activator, this moves the burger from the station
        // into a new shelf icon: the station drops to 0 and the icon's patty reads 1.
        Raise("入货架", "汉堡_操作台");
        Assert.Equal(1, grid.transform.childCount);
        Assert.Equal(0, burger.ItemList[0].Count);
        Assert.Equal(1, grid.transform.GetChild(0).GetComponent<EventUnit_Inventory>().ItemList[1].Count);
        // Refills the station, so a second burger is ready outside the shelf.
        burger.ItemList.ForEach(i => i.Count = 1);

        GuestAction guest = WaitingGuest();
        // The first send takes the shelved burger. The icon is removed, the station keeps its 1,
        // and one line of the order is left.
        Raise("送餐");
        Frames(2);
        Assert.Equal(0, grid.transform.childCount);
        Assert.Single(guest.GuestOrder.Info);
        Assert.Equal(1, burger.ItemList[0].Count);

        // The second send, with the shelf empty, takes the station's own burger and completes the
        // order.
        Raise("送餐");
        Frames(2);
        Assert.Equal(0, burger.ItemList[0].Count);
        Assert.Empty(guest.GuestOrder.Info);
        // Each of the two burgers pays 6, as a 5 and a 1.
        Assert.Equal(new[] { 5, 1, 5, 1 }, Coins());
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void CoinsPayOnceWhenCollectedAndAreReusedForTheNextDrop()
    {
        Level();
        Station();
        Open();
        GuestAction guest = WaitingGuest();
        // A drop of 7 splits into a 5 and a 2.
        guest.Cmd_CoinDrop_Confirm(7, 0);
        Frames(1);
        Assert.Equal(new[] { 5, 2 }, Coins());
        GuestAction_UI_Coin five = CoinRangeInfo.Coin_Grid.transform.GetChild(0).GetComponent<GuestAction_UI_Coin>();
        five.OnPointerEnter(null);
        // The second enter on the same coin adds nothing, so income stays at 5.
        five.OnPointerEnter(null);
        Assert.Equal(5, Clock.QuestIncome_Now);
        // After collection the coin is hidden but kept in the grid.
        Frames(10);
        Assert.False(five.gameObject.activeSelf);

        // The next drop reuses the hidden coin object rather than adding a new one.
        guest.Cmd_CoinDrop_Confirm(1, 0);
        Frames(1);
        Assert.True(five.gameObject.activeSelf); // the pooled coin, as a 1 now
        Assert.Equal(1, five.CoinValue);
        // Collected as type 3, the coin raises the tip count instead of the income.
        five.Type = 3;
        five.OnPointerEnter(null);
        Assert.Equal(5, Clock.QuestIncome_Now);
        Assert.Equal(1, QuestData_GameFinishInfo_Tip.TipCount);

        Q.PlayMode = 2; // like mode pays in likes, not coins
        // In like mode no coin is dropped, so only the two coins from before remain active.
        guest.Cmd_CoinDrop_Confirm(3, 0);
        Assert.Equal(2, Coins().Length);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void LikeModeHudCountsDownLikesFollowTheComboAndTheNextLevelIsLoadedThroughTheResetScene()
    {
        // The level is built in the loaded like scene; the LootManager keeps the global object
        // when scenes change.
        SceneManager.LoadScene("MainScene_Like");
        Frames(1);
        Level(playMode: 2);
        // A second quest exists so that "next quest" has something to select.
        Q.AllQuestData.Add(new QuestData { QuestNum = 2, TrueQuestNum = 2 });
        Q.AllScoreInfo.Add(new ScoreInfo { QuestNum = 2 });
        // Just over a minute, with one like per serve.
        Quest.QuestTime = 60.5f;
        Quest.LikeValue = 1;
        GameModeManager mode = Hud();
        Draggable(Station());
        Open();
        // Play mode 2 puts the clock in like mode, and the HUD keeps only the like units enabled.
        Assert.True(Clock.LikeMode);
        Assert.False(mode.IncomingUnit.activeSelf);
        Assert.True(mode.LikeUnit.activeSelf);
        Assert.True(mode.LikeFinishUnit.enabled);
        Assert.False(mode.NormalFinishUnit.enabled);
        Assert.False(mode.RogueManager.enabled);
        Assert.Equal(new[] { "0", "1", "0", "0" }, mode.CountDownShowUnit.TimeImage.ConvertAll(i => i.sprite.name).ToArray());
        Assert.True(mode.CountDownShowUnit.TimeUnit.activeSelf); // a whole minute left is not closing time

        GuestAction guest = WaitingGuest();
        Drag(GameObject.Find("汉堡_操作台"), guest.gameObject);
        Frames(1);
        // Serving in like mode drops no coins; it adds to the combo and the likes.
        Assert.Empty(Coins());
        Assert.Equal(1, mode.comboManager.NowCombeCount);
        Assert.Equal(1, mode.LikeManager.NowCount);
        // The rest of the 60.5 s day runs out within 40 s of frames.
        RunUntil(() => Clock.QuestFinish, 40);
        Frames(1);
        Assert.True(mode.CountDownShowUnit.CloseUnit.activeSelf);
        Assert.True(mode.LikeFinishUnit.FinishPanel.activeSelf);
        // The like result is scored and paid: one like at 2 coins each makes Q.Coin 2.
        Assert.Equal(6, Q.SelectScoreInfo.Score);
        Assert.Equal(2, Q.Coin);

        QuestData_GameFinishPanel_Like panel = mode.LikeFinishUnit.FinishPanel.GetComponent<QuestData_GameFinishPanel_Like>();
        // Waits for the panel to show its next-quest button before pressing it.
        RunUntil(() => panel.NextQuestButton.activeSelf, 5);
        // When the reset scene loads, this builds the restart action and scene changer that the
        // scene holds, which lead on to the next level.
        System.Action<Scene, LoadSceneMode> build = (scene, _) => { if (scene.name == "DataResetScene") Add<GC_RestartAction>().ChangeSceneUnit = Add<GC_ChangeScene>(); };
        SceneManager.sceneLoaded += build;
        // The handler is always removed, so scene loads in later tests do not run it.
        try
        {
            panel.Cmd_ButtonDown_NextQuest(); // its button
            Frames(1);
            // The press passes through the reset scene first, and one frame later the like scene
            // is back.
            Assert.Equal("DataResetScene", SceneManager.GetActiveScene().name);
            Frames(1);
        }
        finally { SceneManager.sceneLoaded -= build; }
        Assert.Equal("MainScene_Like", SceneManager.GetActiveScene().name);
        // The restart selects the second quest and its score entry.
        Assert.Equal(2, Q.SelectQuestData.TrueQuestNum);
        Assert.Same(Q.AllScoreInfo[1], Q.SelectScoreInfo);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void SequencedSpatulaStocksTheGrillWhichCooksThenBurns()
    {
        Level();
        // The grill starts empty, and its second item is renamed to the raw patty that the cooking
        // rule looks for.
        EventUnit_Inventory grill = Station("肉饼_烤架", 0);
        Data_Trans meat = grill.ItemList[1];
        meat.ID = "肉饼_生";
        // Each raise of this event stores one raw patty.
        meat.Inventory_In.Add(new StoreData { StoreEventID = "放肉饼", GetCount = 1, MaxEvent = new List<EffectEvent>() });
        EventUnit_Transport_Out put = grill.gameObject.AddComponent<EventUnit_Transport_Out>();
        // Type 4 with a one-entry sequence, driven by another object's action.
        put.ButtonType = 4;
        put.SerializationCount = new List<int> { 0 };
        put.ActiveCount = 1;
        put.PremiseEventInfoList = new List<PremiseEventInfo>();
        put.ActiveEventList = new List<ActiveEventInfo> { new ActiveEventInfo { ActiveEventID = "放肉饼", ActiveEventStatus = true } };
        EventUnit_AutoChange cook = grill.gameObject.AddComponent<EventUnit_AutoChange>();
        cook.AutoChangeList = new List<AutoChangeLogic> { new AutoChangeLogic { ChangeEventID = "开火", TargetItemName = "肉饼_生", ChangeItemName = "肉饼_熟", ChangeTime = 2,
            HavePunish = true, PunishItemName = "肉饼_熟", ChangePunishItemName = "肉饼_焦", PunishChangeTime = 2, PunishEventList = new List<PunishEventInfo>() } };
        GameObject spatula = Point("铲子", 30, 40);
        spatula.AddComponent<Image>();
        // Dragging the spatula onto its area fires the grill's control.
        EventUnit_SerializationAction seq = put.SerializationOwner = spatula.AddComponent<EventUnit_SerializationAction>();
        seq.ButtonType = 2;
        seq.AreaID = "烤架";
        GameObject target = Obj("烤架区域", Canvas.transform);
        target.AddComponent<ButtonTarget>().TargetID = "烤架_1";
        Open();

        Drag(spatula, target);
        // The spatula returns to its start of (30, 40) after the drop.
        Assert.Equal(new Vector2(30, 40), spatula.GetComponent<RectTransform>().anchoredPosition);
        Frames(2);
        Assert.Equal(1, meat.Count);
        Raise("开火");
        // 2.1 s is just past ChangeTime, so the patty is cooked but not yet burnt.
        Engine.Run(2.1f);
        Assert.Equal("肉饼_熟", meat.ID);
        // Another 2.1 s is past PunishChangeTime, so the patty burns.
        Engine.Run(2.1f);
        Assert.Equal("肉饼_焦", meat.ID);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void HeldSequenceStocksOncePerHoldAndItsAppendEntryFollows()
    {
        Level();
        EventUnit_Inventory bread = Station("面包槽", 0);
        // A type 4 control with a one-slot sequence stores one bun per firing.
        EventUnit_Transport_Out put = Control(bread, 4);
        put.SerializationCount = new List<int> { 0 };
        // The patty stores on its own event, which only the append control raises.
        bread.ItemList[1].Inventory_In.Add(new StoreData { StoreEventID = "放肉饼", GetCount = 1, MaxEvent = new List<EffectEvent>() });
        // The append control has an empty sequence and raises the patty event when the main
        // sequence fires.
        EventUnit_Transport_Out append = bread.gameObject.AddComponent<EventUnit_Transport_Out>();
        (append.ButtonType, append.AppendLogic, append.ActiveCount) = (4, true, 1);
        (append.SerializationCount, append.PremiseEventInfoList) = (new List<int>(), new List<PremiseEventInfo>());
        append.ActiveEventList = new List<ActiveEventInfo> { new ActiveEventInfo { ActiveEventID = "放肉饼", ActiveEventStatus = true } };
        GameObject button = Point("长按按钮", 0, 0);
        button.AddComponent<Image>();
        // Both controls share one hold button with a 0.2 s hold.
        EventUnit_SerializationAction seq = put.SerializationOwner = append.SerializationOwner = button.AddComponent<EventUnit_SerializationAction>();
        (seq.ButtonType, seq.PressTime) = (1, 0.2f);
        Open();

        seq.OnPointerEnter(null);
        seq.OnPointerDown(null);
        Frames(4); // fires at 0.2 s held, then the press ends
        seq.OnPointerUp(null);
        Frames(4);
        Assert.Equal((1, 1), (bread.ItemList[0].Count, bread.ItemList[1].Count)); // a one-slot sequence's append follows
        Frames(10); // released, the pointer still over it
        // Ten more frames with the pointer still over the button store no second bun: one firing
        // per hold.
        Assert.Equal(1, bread.ItemList[0].Count);
        Assert.Empty(Engine.Errors);
    }

    // A station's own control of the given type: each firing raises "放面包", which stores one bun (up to 5).
    protected static EventUnit_Transport_Out Control(EventUnit_Inventory inv, int type)
    {
        // Raises the bun's cap to 5 so that repeated firings, and the lever refill, have room.
        inv.ItemList[0].MaxCount = 5;
        inv.ItemList[0].Inventory_In.Add(new StoreData { StoreEventID = "放面包", GetCount = 1, MaxEvent = new List<EffectEvent>() });
        inv.gameObject.AddComponent<Image>();
        EventUnit_Transport_Out c = inv.gameObject.AddComponent<EventUnit_Transport_Out>();
        c.ButtonType = type;
        c.ActiveCount = 1;
        c.CurrectInventory = inv;
        c.PremiseEventInfoList = new List<PremiseEventInfo>();
        // Each firing raises the store event with status true; the store then sets it back, as the
        // click test checks.
        c.ActiveEventList = new List<ActiveEventInfo> { new ActiveEventInfo { ActiveEventID = "放面包", ActiveEventStatus = true } };
        return c;
    }

    /// <summary>
    /// Holds for the given frames (0.05 s each, so 8 frames is 0.4 s), releases, then runs two
    /// frames for the result.
    /// </summary>
    static void Press(EventUnit_Transport_Out c, int frames)
    {
        c.OnPointerDown(null);
        Frames(frames);
        c.OnPointerUp(null);
        Frames(2);
    }

    [Fact]
    public void ClickStocksTheStationOnlyWhenItsPremiseHoldsAndTheClickIsQuick()
    {
        Level();
        EventUnit_Inventory bread = Station("面包槽", 0);
        EventUnit_Transport_Out click = Control(bread, 0);
        // The click works only while the shop-open event is true.
        click.PremiseEventInfoList.Add(new PremiseEventInfo { PremiseEventID = "开店", PremiseEventStatus = true });
        Open();
        // The pointer is over the control before the presses, as it would be for a real click.
        click.OnPointerEnter(null);
        Press(click, 2); // the shop is not open yet
        Assert.Equal(0, bread.ItemList[0].Count);
        Raise("开店");
        Frames(1);
        // A press of 0.4 s is too long to count as a click.
        Press(click, 8); // held 0.4 s: not a click
        Assert.Equal(0, bread.ItemList[0].Count);
        Press(click, 2);
        Assert.Equal(1, bread.ItemList[0].Count);
        Assert.False(EventCenter.Instance.Cmd_ReturnCurrectEvent("放面包").Active); // spent by the store
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void GroupedStationsSpendAnOutboundEventOnce()
    {
        Level();
        // Two stations with the same item IDs; only the first has the outbound rule.
        EventUnit_Inventory first = Station("薯条_1", 0), second = Station("薯条_2", 0);
        first.ItemList[0].Inventory_Out.Add(new OutboundData { OutboundEventID = "出薯条", OutCount = 1, MinEvent = new List<EffectEvent>() });
        Open();
        second.ItemList[0].Count = 2; // the second member's items are copies of the first's
        Raise("出薯条");
        Frames(1);
        // The second went from 2 to 1 and the first stayed at 0, so one raise took one item from
        // the group, not one from each member.
        Assert.Equal((0, 1), (first.ItemList[0].Count, second.ItemList[0].Count));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void HoldStocksOnceWhenHeldLongEnough()
    {
        Level();
        EventUnit_Inventory bread = Station("面包槽", 0);
        EventUnit_Transport_Out hold = Control(bread, 1);
        // A hold must last 0.5 s to fire.
        hold.PressTime = 0.5f;
        Open();
        hold.OnPointerEnter(null);
        // Released after 6 frames, or 0.3 s, which is short of 0.5 s.
        Press(hold, 6); // let go at 0.3 s
        Assert.Equal(0, bread.ItemList[0].Count);
        hold.OnPointerDown(null);
        // Still held after 20 frames, or 1 s, the control stocks once, not twice.
        Frames(20); // held on for 1 s
        Assert.Equal(1, bread.ItemList[0].Count);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ShakeOverItsAreaStocksAndTheControlGoesBack()
    {
        Level();
        EventUnit_Inventory bread = Station("面包槽", 0);
        EventUnit_Transport_Out shake = Control(bread, 3);
        // The shake must last 0.3 s over the area with this ID; the station starts at (30, 40) so
        // the test can check that it returns there.
        shake.ShakeTime = 0.3f;
        shake.AreaID = "摇晃区";
        bread.GetComponent<RectTransform>().anchoredPosition = new Vector2(30, 40);
        GameObject area = Obj("摇晃区", Canvas.transform);
        area.AddComponent<ButtonTarget>().TargetID = "摇晃区_1";
        Open();
        // Two pointer events, one over the area at x 200 and one off it at x −200.
        PointerEventData over = new PointerEventData(null) { pointerCurrentRaycast = new RaycastResult { gameObject = area }, position = new Vector2(200, 0) };
        PointerEventData off = new PointerEventData(null) { pointerCurrentRaycast = new RaycastResult { gameObject = Canvas }, position = new Vector2(-200, 0) };
        Input.SetMouseButton(0, true);
        shake.OnBeginDrag(over);
        // Half a second of drag off the area stores nothing.
        for (int i = 0; i < 10; i++) { Frames(1); shake.OnDrag(off); }
        Assert.Equal(0, bread.ItemList[0].Count);
        // Half a second over the area exceeds the 0.3 s shake time.
        for (int i = 0; i < 10; i++) { Frames(1); shake.OnDrag(over); }
        Input.SetMouseButton(0, false);
        shake.OnEndDrag(over);
        Frames(2);
        Assert.Equal(1, bread.ItemList[0].Count);
        // After the drag ends, the control returns to where it started.
        Assert.Equal(new Vector2(30, 40), bread.GetComponent<RectTransform>().anchoredPosition);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void PullingTheLeverRightRefillsTheStationOverTheChargeTime()
    {
        Level();
        // The bun starts at 2, and Control raises its cap to 5.
        EventUnit_Inventory bread = Station("面包槽", 2);
        EventUnit_Transport_Out refill = Control(bread, 0);
        EventUnit_ChargeBar bar = Add<EventUnit_ChargeBar>("补货拉杆", Canvas.transform);
        // The lever travels from x 0 to x 100 and must be pulled 50 along that way to fire; the
        // other values set how fast it pulls and charges.
        bar.BarMoveRangeUnit = new List<Transform> { Point("拉杆起点", 0, 0).transform, Point("拉杆终点", 100, 0).transform };
        bar.BarImageUnit = Point("拉栓", 0, 0);
        bar.BarTouchUnit = Point("拉栓触点", 0, 0);
        bar.ActiveDis = 50;
        bar.BasePullSpeed = 200;
        bar.MaxPullSpeed = 1000;
        bar.PullSpeedUpRate = 1000;
        bar.BaseChargeSpeed = 100;
        bar.ChargeSpeedRate = 1;
        bar.ChargeTime = 1;
        bar.LightUnit = bar.gameObject.AddComponent<Image>();
        Color off = Color.white, on = new Color(1, 0, 0, 1);
        bar.LightingColor = new List<Color> { off, on };
        // Its list of stations is a private class of the lever: filled as the scene's serialized data would be.
        System.Type infoType = typeof(EventUnit_ChargeBar).GetNestedType("ChargeInfo", BindingFlags.NonPublic);
        object info = System.Activator.CreateInstance(infoType);
        infoType.GetField("CurrectInventory").SetValue(info, bread);
        infoType.GetField("ItemID").SetValue(info, "面包");
        infoType.GetField("OutEvent").SetValue(info, refill);
        System.Collections.IList infos = (System.Collections.IList)System.Activator.CreateInstance(typeof(List<>).MakeGenericType(infoType));
        infos.Add(info);
        // The private instance field takes the one-station list.
        typeof(EventUnit_ChargeBar).GetField("OutEvents", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(bar, infos);
        Open();

        bar.OnBeginDrag(new PointerEventData(null) { position = new Vector2(0, 0) });
        // A pull of −80 goes against the lever's direction, so it neither engages nor fires.
        bar.OnDrag(new PointerEventData(null) { position = new Vector2(-80, 0) }); // the wrong way
        Frames(2);
        Assert.False(bar.Using || bar.Active);
        // A pull of 80 goes past ActiveDis 50, so the lever fires and lights up.
        bar.OnDrag(new PointerEventData(null) { position = new Vector2(80, 0) });
        RunUntil(() => bar.Active, 2);
        Assert.Equal(on, bar.LightUnit.color);
        // The stock rises only after firing, not at the moment of activation.
        Assert.Equal(2, bread.ItemList[0].Count);
        Engine.Run(0.3f);
        Assert.InRange(bread.ItemList[0].Count, 3, 4); // spread over the second
        Engine.Run(1);
        // The charge ends at the cap of 5 set by Control, and the light goes back to its first
        // colour.
        Assert.Equal(5, bread.ItemList[0].Count);
        Assert.False(bar.Active);
        Assert.Equal(off, bar.LightUnit.color);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void DishDroppedOnTheFeedingAreaIsThrownAwayElsewhereItStays()
    {
        Level();
        // Around its centre at (300, 0), the area spans x 250 to 350 and y −50 to 50. So (300,
        // 100) misses it and (310, 20) is inside.
        GameObject area = Point("章鱼哥喂食区域", 300, 0); // 100 x 100
        area.AddComponent<Image>();
        GameObject counter = Obj("操作台", Canvas.transform);
        EventUnit_Inventory station = Station();
        // The station sits under the counter next to the package, whose box art shows while the
        // status is Added.
        station.transform.SetParent(counter.transform, false);
        ButtonAction_Sp_CleanConfirm bin = station.gameObject.AddComponent<ButtonAction_Sp_CleanConfirm>();
        bin.ButtonEvent = Draggable(station).ButtonEvent;
        bin.CurrectInventory = station;
        SeaGod_PackageConfirm package = Add<SeaGod_PackageConfirm>("包装", counter.transform);
        GameObject box = Obj("盒子", package.transform);
        package.InventoryStatusList = new List<SeaGod_PackageConfirm.PackageInventoryStatus> { new SeaGod_PackageConfirm.PackageInventoryStatus { Added = true, UsingInventory = station, NowPackageType = 1, PackageArts = new List<GameObject> { box } } };
        EventUnit_Inventory shelved = Station("汉堡_货架");
        ButtonAction_Sp_CleanConfirm shelfBin = shelved.gameObject.AddComponent<ButtonAction_Sp_CleanConfirm>();
        shelfBin.ButtonEvent = Draggable(shelved).ButtonEvent;
        // The shelf bin uses PosID −1; its station is destroyed when dropped in the area.
        shelfBin.PosID = -1;
        Open();
        Assert.True(box.activeSelf);

        // Dropped beside the area, neither dish is thrown away.
        Drag(station.gameObject, Canvas, new Vector2(300, 100)); // beside the area
        Drag(shelved.gameObject, Canvas, new Vector2(300, 100));
        Assert.Equal(1, station.ItemList[0].Count);
        Assert.True(shelved != null);
        Drag(station.gameObject, Canvas, new Vector2(310, 20));
        Drag(shelved.gameObject, Canvas, new Vector2(310, 20));
        Frames(1);
        // Inside the area, the station empties, the package resets and its box hides, the shelved
        // object is destroyed, and the area's image is switched off.
        Assert.All(station.ItemList, i => Assert.Equal(0, i.Count));
        Assert.False(package.InventoryStatusList[0].Added);
        Assert.False(box.activeSelf);
        Assert.True(shelved == null);
        Assert.False(area.GetComponent<Image>().enabled);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void StockIconsLaidOutInLinesAlongXFillTheirBoxEvenly()
    {
        Level();
        EventUnit_Inventory fries = Station("薯条_操作台");
        // A single item, full at 6 of 6, so six icons are laid out.
        fries.ItemList = new List<Data_Trans> { Item("薯条", 6, 6) };
        Canvas.AddComponent<GlobalItemMoveAnimation>().IconRangeShowList = new List<UI_IconRangeShow>();
        // Icon sprites load by the path InventoryIcon/<station id>/<item id>.
        Resources.Register("InventoryIcon/薯条_操作台/薯条", new Sprite { name = "薯条" });
        GameObject cell = Engine.Prefab("拼接美术元件");
        cell.AddComponent<Image>();
        Resources.Register("Prefab/拼接美术元件", cell);
        UI_IconRangeShow_WebGrid show = Add<UI_IconRangeShow_WebGrid>("薯条图标", Canvas.transform);
        show.Inventory = fries;
        // The box runs from (0, 0) to (90, 60).
        show.StartPoint = Point("起点", 0, 0);
        show.EndPoint = Point("终点", 90, 60);
        show.ImageUnit_Grid = Obj("图标格", Canvas.transform);
        show.PremiseRefreshEventInfo = new List<PremiseEventInfo>();
        show.UnCountItem = new List<string>();
        show.ChangeLineWay = 1; // three to a line along x, the lines along y
        show.ChangeLineCount = 3;
        show.CurrectAnimator = show.gameObject.AddComponent<Animator>();
        Open();
        List<Vector2> at = new List<Vector2>();
        // Each laid-out icon's anchored position.
        foreach (Transform icon in show.ImageUnit_Grid.transform) at.Add(icon.GetComponent<RectTransform>().anchoredPosition);
        Assert.Equal(6, at.Count);
        Assert.Contains(new Vector2(60, 30), at); // the last slot of the second line
        // The expected (60, 30) matches steps of 90 / 3 = 30 along x and 60 / 2 = 30 along y; no
        // icon goes past those steps.
        Assert.All(at, p => Assert.True(p.x <= 60 && p.y <= 30));
        Assert.Empty(Engine.Errors);
    }
}
