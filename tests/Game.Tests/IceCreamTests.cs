// Ice-cream mode: a day at the ice-cream counter through the game's own classes, the scene built as an
// inspector would hold it (objects built inactive, fields set, then activated).
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Runs the ice-cream counter's components through whole scenarios inside the HostTest host. Each
/// Fact builds its own scene with Counter and the builders below, steps time with Frames, and
/// finishes by asserting that Engine.Errors stayed empty. The three fields are set by Counter and
/// read by the helpers and Facts after it.
/// </summary>
public class IceCreamTests : HostTest
{
    IceQuestEventManager quest;
    IcePlayerDataManager players;
    /// <summary>
    /// Parent given to CoinRangeInfo; Drops reads the coins and medals placed under it.
    /// </summary>
    GameObject coinGrid;

    /// <summary>
    /// The HostTest constructor runs before this body, so each Fact starts with the fresh static
    /// values put back and then an empty buffer pool.
    /// </summary>
    public IceCreamTests() { SingletonBase<BufferPoolManager>.GetInstance().Clear(); }

    /// <summary>
    /// Adds the component to an inactive object, runs set, then activates it. Anything the
    /// component does on activation therefore already sees the fields set; adding it to an active
    /// object would run that start-up before set.
    /// </summary>
    static T Build<T>(string name, System.Action<T> set) where T : Component
    {
        GameObject go = Obj(name);
        go.SetActive(false);
        T c = go.AddComponent<T>();
        set(c);
        go.SetActive(true);
        return c;
    }

    /// <summary>
    /// Returns a marker placed x units along the horizontal axis. The cast throws
    /// InvalidCastException if the object's transform is not a RectTransform.
    /// </summary>
    static GameObject At(float x)
    {
        GameObject g = Obj("point");
        ((RectTransform)g.transform).anchoredPosition = new Vector2(x, 0);
        return g;
    }

    /// <summary>
    /// An item stack with the given count and a default cap of 9. The three lists start empty
    /// rather than null, so code that walks them sees no entries.
    /// </summary>
    static Data_Trans Item(string id, int count, int max = 9) => new Data_Trans
    {
        ID = id, Count = count, MaxCount = max, ExtraItemNeedList = new List<ExtraItemNeed>(),
        Inventory_In = new List<StoreData>(), Inventory_Out = new List<OutboundData>()
    };

    /// <summary>
    /// Pointer data whose current raycast hits target, as the event system would report under the
    /// pointer. Over(null) is used to begin drags over nothing.
    /// </summary>
    static PointerEventData Over(GameObject target) =>
        new PointerEventData(null) { pointerCurrentRaycast = new RaycastResult { gameObject = target } };

    /// <summary>
    /// Looks up an event by ID in the EventCenter that Counter adds, so it needs Counter to have
    /// run first.
    /// </summary>
    static EventInfoData Event(string id) => EventCenter.Instance.Cmd_ReturnCurrectEvent(id);

    /// <summary>The counter's shared objects and the quest object (clock and guest spawner on one object).</summary>
    void Counter(float questTime = 100, int lines = 1)
    {
        // The shared singletons are added first, so they already exist when the quest object is
        // activated at the end.
        Add<EventCenter>();
        Add<GlobalInventory>().SoundEffectPlayer = Add<AudioSource>();
        Add<EventUnit_IcecreamInventory_SandLogic>();
        Add<EventUnit_IcecreamInventory_SetAlpha>();
        IceOrderCombiner orders = Add<IceOrderCombiner>();
        // One topping with count 0 and cap 2, the same item that Station puts into each station's
        // original data.
        orders.OriginalIngredientsData.Add(Item("冰淇淋星星", 0, 2));
        // With base value 5 and this extra-value table, the one-scoop order from OrderSeaweedCone
        // is worth 6. The serving Fact adds a tip of 4 to reach its asserted 10.
        orders.Icecream_BaseValue = 5;
        orders.IcecreamExtraValue = new List<int> { 0, 1, 2, 3 };
        coinGrid = Obj("coins");
        // coinGrid is kept in the field so Drops can find what is placed under it.
        Build<CoinRangeInfo>("coinRange", c => c.Coin_Grid_Set = coinGrid);
        Build<AnimationRangeInfo>("aniRange", a => a.Animation_Grid_Set = Obj("anis"));
        Build<CoinPoint>("coinPoint", p => { p.CoinPos_Set = Obj("coinBar"); p.MedalPos_Set = Obj("medalBar"); });
        // The quest object stays inactive until both of its components have every field set.
        GameObject q = Obj("quest");
        q.SetActive(false);
        quest = q.AddComponent<IceQuestEventManager>();
        // The day's length as QuestTimer counts it. The first Fact's 10 is reached within its
        // forty frames of 0.5.
        quest.QuestTime = questTime;
        quest.MaxGuestCount = 6;
        quest.MaxLineGuestCount = 3;
        players = q.AddComponent<IcePlayerDataManager>();
        players.Guest_Grid = Obj("guests");
        // Two far-off points at -600 and 600.
        players.MovePos = new[] { At(-600), At(600) };
        // Line i gets a stay point and a coin point at x = i * 100, so lines: 3 puts them at 0,
        // 100 and 200. LineCount = i numbers the line.
        for (int i = 0; i < lines; i++)
        {
            players.GuestLineList.Add(new IceGuestLine { LineCount = i, StayPoint = At(i * 100), GuestList = new List<IceGuestAction>() });
            players.CoinPoint.Add(At(i * 100).transform);
        }
        // Type 0 is the only type listed here, and its prefab is GuestPrefab(2), so spawned guests
        // have a patience KeepTime of 2.
        players.AbleGuest.Add(0);
        players.Guest_Prefabs.Add(new IceGuestPerfabInfo { GuestType = 0, GuestPrefab_Unit = GuestPrefab(2) });
        // One builder serves for both coins and medals; a medal is marked by SpecialCoin.
        players.Coin_Prefab = CoinPrefab();
        players.Medal_Prefab = CoinPrefab();
        // Four zero medal rates. Paying Facts expect a single coin drop, while the item Fact
        // raises a guest's MedalRate_Base to 100 and expects a medal as well.
        players.MedalRate_Inspendent.AddRange(new float[4]);
        // Activation starts both quest components with every field above in place.
        q.SetActive(true);
    }

    /// <summary>
    /// A guest prefab with the given patience. MoveSpeed 2000 lets a guest reach its stay point
    /// within WaitingGuest's ten frames. The ButtonTarget ID equals the AreaID that Servable sets,
    /// which gives a dragged dessert a target to match.
    /// </summary>
    static GameObject GuestPrefab(float keepTime)
    {
        GameObject p = Engine.Prefab("guest");
        IceGuestAction g = p.AddComponent<IceGuestAction>();
        g.GuestRect = (RectTransform)p.transform;
        g.GuestArt = p.AddComponent<Image>();
        g.MoveSpeed = 2000;
        g.KeepTime = keepTime;
        g.WaitSpeedValue = 1;
        g.HoldTime = 100; // Patrick keeps the pay choice the test sets
        p.AddComponent<ButtonTarget>().TargetID = "顾客";
        return p;
    }

    /// <summary>
    /// A coin-shaped prefab with an art child and an Image. It is used for coins, for medals and
    /// for each pay item.
    /// </summary>
    static GameObject CoinPrefab()
    {
        GameObject p = Engine.Prefab("coin");
        IceGuestAction_UI_Coin c = p.AddComponent<IceGuestAction_UI_Coin>();
        c.Art = Obj("art", p.transform);
        c.CoinImage = Add<Image>("image", p.transform);
        return p;
    }

    /// <summary>
    /// Registers the fly prefab under the resource path the game loads by that name. Facts that
    /// credit coins call this first.
    /// </summary>
    static void FlyPrefab()
    {
        GameObject fly = Engine.Prefab("fly");
        fly.AddComponent<UI_ItemMoveAction>().IconArt = Add<Image>("icon", fly.transform);
        Resources.Register("Prefab/移动动画元件", fly);
    }

    /// <summary>
    /// The coin and medal components found under coinGrid at the time of the call.
    /// </summary>
    IceGuestAction_UI_Coin[] Drops() => coinGrid.GetComponentsInChildren<IceGuestAction_UI_Coin>();

    /// <summary>Seats a guest of the type in the line the spawner points at, as an arrival does.</summary>
    IceGuestAction Seat(int type, GameObject prefab)
    {
        // Inserted at index 0, so this type's prefab comes before the entries already listed.
        players.Guest_Prefabs.Insert(0, new IceGuestPerfabInfo { GuestType = type, GuestPrefab_Unit = prefab });
        players.Cmd_CreatCurrecrtGuest(new GuestInfo { GuestType = type }, false);
        // The new guest is taken as the last GuestList entry, so this relies on creation appending
        // to that list.
        return players.GuestList.Last().GetComponent<IceGuestAction>();
    }

    /// <summary>A guest with a long patience, seated and waiting at the head of its line.</summary>
    IceGuestAction WaitingGuest(int type = 0, GameObject prefab = null)
    {
        // Ten frames are 0.5 of time at dt 0.05. The assert stops the Fact early if the guest has
        // not reached phase 1 by then.
        IceGuestAction guest = Seat(type, prefab ?? GuestPrefab(100));
        Frames(10);
        Assert.Equal(1, guest.GuestPhase);
        return guest;
    }

    /// <summary>A cone order of one seaweed scoop (worth 5 + 1).</summary>
    static void OrderSeaweedCone(IceGuestAction g)
    {
        // PackageType 1 is the type Fill(station, 1, ...) places. FavorCount { 2 } is one scoop of
        // flavour 2, the flavour the Facts fill with, and the order has no toppings.
        g.GuestIceOrder = new IcecreamOrder { PackageType = 1, FavorCount = new List<int> { 2 }, IngredientsInfo = new List<Data_Trans>() };
        // The order the guest shows is derived from GuestIceOrder by the SandLogic singleton, so
        // the two agree.
        g.GuestOrder.Info = new List<OrderInfo> { EventUnit_IcecreamInventory_SandLogic.Instance.Cmd_ChangeIcecremToOrder(g.GuestIceOrder) };
    }

    /// <summary>
    /// An inventory with the given ID and a list copy of items, activated after both are set.
    /// </summary>
    static EventUnit_Inventory Inv(string id, params Data_Trans[] items) =>
        Build<EventUnit_Inventory>(id, i => { i.InventoryID = id; i.ItemList = items.ToList(); });

    /// <summary>A button the sources only read (its own press logic belongs to the restaurant core).</summary>
    static EventUnit_Transport_Out Holder(int activeCount = 0)
    {
        EventUnit_Transport_Out o = Add<EventUnit_Transport_Out>("button");
        // Disabling the component keeps its own Update from running. Its fields change only here
        // and through the game code that reads them.
        o.enabled = false;
        o.AbleUse = true;
        o.ActiveCount = activeCount;
        return o;
    }

    /// <summary>
    /// A serving station. Its EventUnit_Inventory starts under the empty-station ID, which the melt
    /// Fact expects it to return to, and the four package images fill PackageList.
    /// </summary>
    static EventUnit_IcecreamInventory Station(string name = "组装台_1")
    {
        GameObject s = Obj(name);
        s.SetActive(false);
        s.AddComponent<EventUnit_Inventory>().InventoryID = "空冰淇淋仓库";
        EventUnit_IcecreamInventory ice = s.AddComponent<EventUnit_IcecreamInventory>();
        ice.MainImage = s.AddComponent<Image>();
        for (int i = 0; i < 4; i++) ice.PackageList.Add(Add<Image>("package", s.transform));
        ice.IcecreamAnimator = s.AddComponent<Animator>();
        ice.OriginalData = new IcecreamData { Ingredients = new List<Data_Trans> { Item("冰淇淋星星", 0, 2) } };
        ice.IcecreamBall_Mask = Add<Image>("冰淇淋球_遮罩", s.transform);
        ice.IcecreamBall_Grid = Obj("balls", s.transform);
        // IceFavorCount 10 is the start value the scoop Fact reads back as TotalFaverCount. In the
        // melt Fact the bar is about half full after 5 and empty after 10.05, which matches a fall
        // of one per unit of time.
        ice.MoveDistence = 50;
        ice.IceFavorCount = 10;
        // Assigns the ball prefab and keeps its transform in one statement.
        Transform p = (ice.IcecreamBall_Prefab = Engine.Prefab("ball")).transform;
        EventUnit_Icecream b = p.gameObject.AddComponent<EventUnit_Icecream>();
        // Four default colours for the ball.
        b.IcecreamColor.AddRange(new Color[4]);
        b.IcecreamImage = Add<Image>("冰淇淋球_美术", p);
        b.BananaImage = Add<Image>("banana", p);
        b.CherrySprite.Add(new Sprite());
        for (int i = 0; i < 2; i++)
        {
            b.WaffleImages.Add(Add<Image>("waffle", p));
            b.CherryImages.Add(Add<Image>("cherry", p));
        }
        for (int i = 0; i < 5; i++) b.StarImages.Add(Add<Image>("star", p));
        // Each position list gets five zero vectors, so indices 0 to 4 can be read.
        foreach (List<Vector2> at in new[] { b.CenterPos_Waffle_NoIce, b.CenterPos_Waffle_HaveIce, b.CenterPos_Cherry_NoIce,
            b.CenterPos_Cherry_HaveIce, b.BasePos_Star_NoIce, b.BasePos_Star_HaveIce }) at.AddRange(new Vector2[5]);
        // Activated only after every reference is set.
        s.SetActive(true);
        return ice;
    }

    /// <summary>
    /// Sets the package type and confirms it, adds one scoop of the given flavour, then copies the
    /// station's state into its EventUnit_Inventory. Package 1 is a cone and 2 is a box, as the
    /// serving Fact's comments use them.
    /// </summary>
    static void Fill(EventUnit_IcecreamInventory station, int package, int flavour)
    {
        station.PackageStatus = package;
        station.Cmd_PackageConfirm();
        station.Cmd_GetIcecreamSource("冰淇淋", flavour);
        EventUnit_IcecreamInventory_SandLogic.Instance.Cmd_ChangeIcecreamInventoryToBaseInventory(station.GetComponent<EventUnit_Inventory>(), station);
    }

    /// <summary>
    /// A barrel on the given stock. Colour i is (0, i, 0, 1), so each flavour has its own colour
    /// and flavour 1 shows as (0, 1, 0, 1).
    /// </summary>
    static EventUnit_Icecream_Pull Barrel(EventUnit_Inventory stock) => Build<EventUnit_Icecream_Pull>("barrel", p =>
    {
        p.Inventory = stock;
        p.barrelAni = p.gameObject.AddComponent<Animator>();
        p.IcecreamArt = Add<Image>("art", p.transform);
        for (int i = 0; i < 4; i++) p.FavorColorList.Add(new Color(0, i, 0, 1));
        p.ChangeTime = 0.2f;
        p.ChangeFavorBar = Obj("bar", p.transform);
        p.ChangeFavorBar_Show = Add<Image>("fill", p.ChangeFavorBar.transform);
    });

    /// <summary>
    /// A scoop stall on stock that reads barrel's flavour. Its button is a disabled Holder, so
    /// scooping happens only through drags.
    /// </summary>
    static EventUnit_Icecream_GetSource ScoopSource(EventUnit_Inventory stock, EventUnit_Icecream_Pull barrel) =>
        Build<EventUnit_Icecream_GetSource>("scoops", g =>
        {
            g.CurrectInventory = stock;
            g.ButtonLogic = Holder();
            g.SourceID = "冰淇淋";
            g.IcecreamFaverInfo = barrel;
            g.CurrectAnimator = g.gameObject.AddComponent<Animator>();
        });

    /// <summary>
    /// Adds serving to the station object, with its own out-button on the same object.
    /// ActiveEvent's premise is the event the serving Fact expects to be active after a correct
    /// serve.
    /// </summary>
    static EventUnit_Sp_IceOrderConfirm Servable(EventUnit_IcecreamInventory station)
    {
        EventUnit_Sp_IceOrderConfirm serve = station.gameObject.AddComponent<EventUnit_Sp_IceOrderConfirm>();
        serve.ButtonEvent = station.gameObject.AddComponent<EventUnit_Transport_Out>();
        serve.AreaID = "顾客";
        serve.UnitCanvas = station.gameObject.AddComponent<Canvas>();
        serve.ActiveEvent.PremiseEventID = "顾客获得冰淇淋";
        serve.ActiveEvent.PremiseEventStatus = true;
        return serve;
    }

    static void DragTo(EventUnit_Sp_IceOrderConfirm serve, GameObject target)
    {
        serve.ButtonEvent.Active = true; // the station's button is held while dragging
        // The drag begins over nothing and both moves and ends over target.
        serve.OnBeginDrag(Over(null));
        serve.OnDrag(Over(target));
        serve.OnEndDrag(Over(target));
    }

    // Job 1
    [Fact]
    public void DaySpreadsArrivalsRunsTheClockAndEndsAtItsLength()
    {
        // A day 10 long.
        Counter(questTime: 10);
        // Four guests give the four time events asserted below.
        quest.GuestCount = 4;
        players.enabled = false; // the arrivals themselves are job 2
        Build<IceQuestCombiner>("combiner", c => c.Manager = quest);
        UI_CountDownShow_Icecream clock = Build<UI_CountDownShow_Icecream>("clock", c =>
        {
            c.QuestManager = quest;
            c.DailyText = Add<Text>("day");
            c.TimeText = Add<Text>("time");
            c.WorkTime = new Vector2(540, 1260);
        });

        // Ten frames of 0.5 are 5 of the 10. The asserted 03:00 in the afternoon matches halfway
        // through WorkTime 540 to 1260 read as minutes: 900, which is 15:00.
        Frames(10, 0.5f);
        Assert.Equal(4, quest.TimeEventList.Count);
        // Each arrival time lies between 0.2 and 9 of the 10-long day.
        Assert.All(quest.TimeEventList, e => Assert.InRange(e.TimeValue, 0.2f, 9f));
        Assert.Equal("03:00", clock.TimeText.text);
        Assert.Equal("第1天下午", clock.DailyText.text);

        // Thirty more frames bring elapsed time to 20, but QuestTimer is expected to stop at 10.
        Frames(30, 0.5f);
        Assert.True(quest.QuestFinish);
        Assert.Equal(10f, quest.QuestTimer);
        Assert.All(quest.TimeEventList, e => Assert.True(e.Active));
        Assert.Equal("正常营业", quest.GlobalTimeEvent.EventActiver);
        // 1260 read as minutes is 21:00, shown as 09:00 in the evening.
        Assert.Equal("09:00", clock.TimeText.text);
        Assert.Equal("第1天晚上", clock.DailyText.text);

        IceGuestAction late = Seat(0, GuestPrefab(100)); // the counter has closed: a guest arriving leaves at once
        // Four frames of 0.1. Phase 2 is the phase other Facts see after a guest is served or sent
        // off.
        Frames(4, 0.1f);
        Assert.Equal(2, late.GuestPhase);
        Assert.Empty(Engine.Errors);
    }

    // Job 2
    [Fact]
    public void GuestArrivesOrdersWithIconsAndPatienceBarThenLeavesWhenPatienceRunsOut()
    {
        Counter();
        // The bubble and the bar are added to the shared prefab, so the spawned guest's clone
        // carries them.
        GameObject prefab = players.Guest_Prefabs[0].GuestPrefab_Unit;
        IceGuestAction_UI_OrderIcon icon = Engine.Prefab("icon").AddComponent<IceGuestAction_UI_OrderIcon>();
        icon.IceImage = icon.ConeImage = icon.BoxImage = Add<Image>("image", icon.transform);
        icon.Image_Star = icon.Image_Waffle = icon.Image_Cherry = icon.Image_Banana = Obj("topping", icon.transform);
        icon.FavorColor = Enumerable.Repeat(Color.white, 4).ToList();
        IceGuestAction_UI_Order bubble = Add<IceGuestAction_UI_Order>("bubble", prefab.transform);
        bubble.OrderUnit = Obj("unit", bubble.transform);
        bubble.Icon_Prefab_Big = icon.gameObject;
        bubble.Icon_Grid_Big = Obj("grid", bubble.OrderUnit.transform);
        bubble.Selection_BG = (RectTransform)Obj("bg", bubble.transform).transform;
        IceGuestAction_UI_Timer bar = Add<IceGuestAction_UI_Timer>("patience", prefab.transform);
        bar.KeepTimeUnit = Obj("unit", bar.transform);
        bar.KeepTime_Show = Add<Image>("fill", bar.KeepTimeUnit.transform);
        bar.TipMark = Add<Image>("tip", bar.KeepTimeUnit.transform);
        // A single arrival at 0.1, which three frames of 0.05 pass.
        quest.TimeEventList = new List<TimeEvent> { new TimeEvent { EventType = "正常营业", TimeValue = 0.1f } };

        Frames(3);
        IceGuestAction guest = Assert.Single(players.GuestLineList[0].GuestList);
        Assert.True(guest.TopLineActive);
        Frames(10);
        Assert.Equal(1, guest.GuestPhase);
        bubble = guest.GetComponentInChildren<IceGuestAction_UI_Order>();
        Assert.True(bubble.OrderUnit.activeSelf);
        IcecreamOrder order = guest.GuestIceOrder;
        // One icon per scoop flavour, one per topping unit, and one more.
        Assert.Equal(order.FavorCount.Count + order.IngredientsInfo.Sum(i => i.Count) + 1, bubble.Icon_Grid_Big.transform.childCount);
        Assert.Equal(order.PackageType == 1 ? "甜筒" : "冰淇淋盒", guest.GuestOrder.Info[0].OrderType);
        bar = guest.GetComponentInChildren<IceGuestAction_UI_Timer>();
        Assert.True(bar.KeepTimeUnit.activeSelf && bar.TipMark.enabled);
        // After about 0.65 of time the patience fill is expected to be partly drained.
        Assert.InRange(bar.KeepTime_Show.fillAmount, 0.01f, 0.5f);

        // Sixty frames are 3 more, past the patience KeepTime of 2 from GuestPrefab(2).
        Frames(60);
        Assert.True(Event("未给齐").Active);
        Assert.Empty(players.GuestList);
        Assert.True(guest == null); // walked out and destroyed
        Assert.Empty(Engine.Errors);
    }

    // Job 3
    [Fact]
    public void ConeOnTheStationThenFlavourScoopAndToppingEachTakeOneFromStock()
    {
        Counter();
        Sprite seaweed = new Sprite();
        UI_Icecream_Spoon spoon = Build<UI_Icecream_Spoon>("spoon", s =>
        {
            s.SpoonUnit = Obj("unit", s.transform);
            s.Spoon_Inside_Art = Add<Image>("art", s.transform);
            // Maps this source ID and type 2 to the seaweed sprite that the spoon is later
            // expected to show.
            s.SpoonArtList.Add(new UI_Icecream_Spoon.SpoonArtInfo { SourceID = "冰淇淋", SourceType = 2, Art = seaweed });
        });
        EventUnit_IcecreamInventory station = Station();
        Build<EventUnit_IcecreamInventory_Package>("packages", p =>
        {
            p.IcecreamList.Add(station);
            p.PackageAbleEvent.PremiseEventID = "可以放置包装";
            p.AddConeEvent.PremiseEventID = "放置甜筒";
            p.AddBoxEvent.PremiseEventID = "放置包装盒";
        });
        // The barrel's stock holds one unit with a cap of 1.
        EventUnit_Icecream_Pull barrel = Barrel(Inv("冰淇淋桶", Item("冰淇淋", 1, 1)));
        EventUnit_Inventory flavours = Inv("口味台", Item("海草酱", 1));
        EventUnit_Icecream_GetFavor_Click tap = Build<EventUnit_Icecream_GetFavor_Click>("seaweed", c =>
        {
            c.CurrectInventory = flavours;
            c.ButtonLogic = Holder();
            c.SourceID = "海草酱";
            c.FavorID = 1;
            // The tap changes this barrel's flavour.
            c.IcecreamFaverInfoList.Add(barrel);
        });
        EventUnit_Inventory scoops = Inv("冰淇淋台_1", Item("冰淇淋", 2));
        EventUnit_Icecream_GetSource scoop = ScoopSource(scoops, barrel);
        EventUnit_Inventory toppings = Inv("小料台", Item("冰淇淋星星", 1));
        EventUnit_Transport_Out toppingButton = Holder();
        Build<EventUnit_Icecream_GetSource_Single>("stars", g =>
        {
            g.CurrectInventory = toppings;
            g.ButtonLogic = toppingButton;
            g.SourceID = "冰淇淋星星";
            g.IcecreamInventoryID = "组装台_1";
            g.CurrectAnimator = g.gameObject.AddComponent<Animator>();
        });
        Frames(2);
        Assert.True(Event("可以放置包装").Active);

        Event("放置甜筒").Active = true;          // the cone button's event
        EventCenter.Instance.ChangeEvent.Invoke(); // the barrel was filled
        // Thirty frames, 1.5 of time, for the cone to be placed.
        Frames(30);
        Assert.Equal(1, station.PackageStatus);
        Assert.True(station.PackageList[0].enabled);
        // Once a package is placed, the event that allows placing one goes back off.
        Assert.False(Event("可以放置包装").Active);

        tap.Cmd_ChangeFavor();
        Frames(6);
        // FavorID 1 gives NowFavor 1 and colour index 1, and the flavour stock goes from 1 to 0.
        Assert.Equal(1, barrel.NowFavor);
        Assert.Equal(barrel.FavorColorList[1], barrel.IcecreamArt.color);
        Assert.Equal(0, flavours.ItemList[0].Count);

        // A scoop is a drag: beginning it shows the spoon.
        scoop.OnBeginDrag(Over(null));
        Assert.True(spoon.SpoonUnit.activeSelf);
        Assert.Same(seaweed, spoon.Spoon_Inside_Art.sprite);
        // Dragging over a package slot sets a bool on the station's animator.
        scoop.OnDrag(Over(station.PackageList[0].gameObject));
        Assert.True(station.IcecreamAnimator.GetBool("呼吸"));
        scoop.OnEndDrag(Over(station.PackageList[0].gameObject));
        Assert.Equal(2, Assert.Single(station.IcecreamList).Icecreamfavor);
        // The stall's stock goes from 2 to 1.
        Assert.Equal(1, scoops.ItemList[0].Count);
        Assert.Equal(10f, station.TotalFaverCount);

        // The button is on for one frame and off for the next, which counts as one press; the
        // single topping goes from 1 to 0.
        toppingButton.Active = true;
        Frames(1);
        toppingButton.Active = false;
        Frames(1);
        Assert.Equal(0, toppings.ItemList[0].Count);
        EventUnit_Inventory mirror = station.GetComponent<EventUnit_Inventory>();
        Assert.Equal("甜筒", mirror.InventoryID);
        // The station's inventory lists the scoop and then the topping, each with count 1.
        Assert.Equal(new[] { "海草冰淇淋:1", "冰淇淋星星:1" }, mirror.ItemList.Select(i => i.ID + ":" + i.Count));
        EventUnit_Icecream art = Assert.Single(station.IcecreamBall_Grid.GetComponentsInChildren<EventUnit_Icecream>());
        // One star image is on, for the one topping.
        Assert.Equal(1, art.StarImages.Count(i => i.enabled));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void RefusedOrEmptySourcesGiveNothingAndEmptyStocksRefill()
    {
        Counter();
        Build<UI_Icecream_Spoon>("spoon", s => { s.SpoonUnit = Obj("unit", s.transform); s.Spoon_Inside_Art = Add<Image>("art", s.transform); });
        EventUnit_IcecreamInventory station = Station();
        EventUnit_Icecream_Pull barrel = Barrel(Inv("冰淇淋桶"));
        EventUnit_Inventory scoops = Inv("冰淇淋台_1", Item("冰淇淋", 1));
        EventUnit_Icecream_GetSource scoop = ScoopSource(scoops, barrel);
        // Gives the scoop stall a target ID, so flavour drags can land on it.
        scoop.gameObject.AddComponent<ButtonTarget>().TargetID = "冰淇淋库";
        // One flavour unit with a cap of 5.
        EventUnit_Inventory flavours = Inv("口味台", Item("草莓酱", 1, 5));
        // ActiveCount 5 and 3 are the LeftCount values expected once each refill fires.
        EventUnit_Transport_Out flavourOut = Holder(5), coneOut = Holder(3);
        EventUnit_Icecream_GetFavor drag = Build<EventUnit_Icecream_GetFavor>("strawberry", g =>
        {
            g.CurrectInventory = flavours;
            g.ButtonLogic = flavourOut;
            g.SourceID = "草莓酱";
            g.FavorID = 2;
        });
        EventUnit_Favor_Recharge refill = Build<EventUnit_Favor_Recharge>("refill", r =>
        {
            r.CurrectInventory = flavours;
            r.CurrectItemID = "草莓酱";
            r.CurrectOut = flavourOut;
            r.DelayTime = 0.5f;
            r.ChargeUnit = Obj("unit", r.transform);
            r.CurrectButton = Add<Button>("button");
            r.CDBar = Add<Image>("cd", r.transform);
        });
        Build<EventUnit_Cone_Recharge>("cones", r => { r.CurrectInventory = Inv("甜筒仓库", Item("甜筒", 0)); r.CurrectOut = coneOut; r.DelayTime = 0.5f; });
        Frames(2);

        // A flavour dragged onto the scoop stall flavours its barrel and uses one; with none left a drag does nothing.
        for (int i = 0; i < 2; i++)
        {
            // The first pass spends the single unit. The second finds a count of 0 and changes
            // nothing, so NowFavor is 2 and the stock is 0.
            drag.OnBeginDrag(Over(null));
            drag.OnDrag(Over(scoop.gameObject));
            drag.OnEndDrag(Over(scoop.gameObject));
            Frames(1);
        }
        Assert.Equal(2, barrel.NowFavor);
        Assert.Equal(0, flavours.ItemList[0].Count);

        // A scoop dropped on a station without a cone or box is refused; once packaged, an empty stall adds nothing.
        for (int i = 0; i < 2; i++)
        {
            // In the first pass there is no package, so the scoop is refused. The package is then
            // set and the stall emptied, so in the second pass there is nothing to add.
            scoop.OnBeginDrag(Over(null));
            scoop.OnDrag(Over(station.gameObject));
            scoop.OnEndDrag(Over(station.gameObject));
            Assert.Empty(station.IcecreamList);
            station.PackageStatus = 1;
            scoops.ItemList[0].Count = 0;
            Frames(1);
        }

        // Empty stocks refill after their delay: the flavour button is locked while its out-button refills.
        Frames(10);
        Assert.True(refill.ChargeUnit.activeSelf);
        Assert.False(refill.CurrectButton.enabled);
        Assert.Equal(5, flavourOut.LeftCount);
        Assert.Equal(3, coneOut.LeftCount);
        flavourOut.LeftCount = 0; // the out-button has delivered
        Frames(1);
        Assert.False(refill.ChargeUnit.activeSelf);
        Assert.True(refill.CurrectButton.enabled);
        Assert.Empty(Engine.Errors);
    }

    // Job 4
    [Fact]
    public void DessertMeltsItsFavourBarFallsAndTheStationClearsAtZero()
    {
        Counter();
        EventUnit_IcecreamInventory station = Station();
        EventUnit_IcecreamFavorBar bar = Build<EventUnit_IcecreamFavorBar>("favour", b => { b.CurrectIcecream = station; b.FavorBar = Add<Image>("bar"); });
        Frames(1);
        // A box with flavour 3.
        Fill(station, 2, 3);
        Assert.Equal("冰淇淋盒", station.GetComponent<EventUnit_Inventory>().InventoryID);

        // A hundred frames are 5 of time.
        Frames(100);
        Assert.InRange(bar.FavorBar.fillAmount, 0.45f, 0.55f);
        // A hundred and one more bring the total to 10.05, just past the start value of 10.
        Frames(101);
        Assert.Equal(0, station.PackageStatus);
        Assert.Empty(station.IcecreamList);
        Assert.Equal(0, station.IcecreamBall_Grid.transform.childCount);
        Assert.Equal("空冰淇淋仓库", station.GetComponent<EventUnit_Inventory>().InventoryID);
        Assert.Equal(0f, bar.FavorBar.fillAmount);
        Assert.Empty(Engine.Errors);
    }

    // Job 5
    [Fact]
    public void RightDessertPaysCoinsAndTipAndTheGuestLeavesWrongOneIsRefusedBinEmpties()
    {
        Counter();
        // The tip added to a correct serve.
        players.TipStatus_PlusValue = 4;
        EventUnit_IcecreamInventory station = Station();
        EventUnit_Sp_IceOrderConfirm serve = Servable(station);
        GameObject bin = Obj("bin");
        bin.AddComponent<ButtonTarget>().TargetID = "垃圾桶";
        IceGuestAction guest = WaitingGuest();
        OrderSeaweedCone(guest);

        Fill(station, 2, 2); // a box for a cone order
        // A box for a cone order: the scoop stays, the guest keeps waiting and the order is
        // unchanged.
        DragTo(serve, guest.gameObject);
        Assert.Single(station.IcecreamList);
        Assert.Equal(1, guest.GuestPhase);
        Assert.Single(guest.GuestOrder.Info);
        // Dropping on the bin empties the station.
        DragTo(serve, bin);
        Assert.Equal(0, station.PackageStatus);
        Assert.Empty(station.IcecreamList);

        // This time a cone, which matches the order.
        Fill(station, 1, 2);
        Frames(2);
        DragTo(serve, guest.gameObject);
        Assert.Equal(0, station.PackageStatus);
        Assert.Equal(2, guest.GuestPhase);
        Assert.True(Event("顾客获得冰淇淋").Active);
        Assert.Equal(10, Assert.Single(Drops()).CoinValue); // 6 for the scoop + 4 tip
        // Ten frames for the guest to walk off and be removed from GuestList.
        Frames(10);
        Assert.Empty(players.GuestList);
        Assert.Empty(Engine.Errors);
    }

    // Job 6
    [Fact]
    public void HoveringCoinsCreditsIncomeAndMedalsOnceAndTheHudShowsThem()
    {
        Counter();
        FlyPrefab();
        UI_IncomeShow_Icecream hud = Build<UI_IncomeShow_Icecream>("income", h =>
        {
            h.QuestManager = quest;
            h.Value_Show = Add<Text>("coins");
            h.Medal_Show = Add<Text>("medals");
        });
        // Instantiated straight under coinGrid, with no guest paying.
        IceGuestAction_UI_Coin coin = Object.Instantiate(players.Coin_Prefab, coinGrid.transform).GetComponent<IceGuestAction_UI_Coin>();
        coin.CoinValue = 5;
        IceGuestAction_UI_Coin medal = Object.Instantiate(players.Medal_Prefab, coinGrid.transform).GetComponent<IceGuestAction_UI_Coin>();
        medal.SpecialCoin = true;
        medal.CoinValue = 1;
        Frames(1);

        // Hovering the same coin twice is expected to credit its 5 only once.
        coin.OnPointerEnter(Over(coin.gameObject));
        coin.OnPointerEnter(Over(coin.gameObject));
        medal.OnPointerEnter(Over(medal.gameObject));
        Frames(1);
        Assert.Equal(5, quest.QuestIncome_Now);
        Assert.Equal(1, quest.QuestIncome_Medal);
        Assert.Equal("5", hud.Value_Show.text);
        Assert.Equal("1", hud.Medal_Show.text);
        // The coins are gone after ten frames.
        Frames(10);
        Assert.True(coin == null && medal == null);
        Assert.Empty(Engine.Errors);
    }

    // Job 7
    [Fact]
    public void MrsPuffOutOfPatienceSendsAwayHerLineAndTheLinesBesideIt()
    {
        Counter(lines: 3);
        Frames(1);
        // The first prefab has a patience of 1 and the second a patience of 100.
        GameObject puffPrefab = GuestPrefab(1), calm = GuestPrefab(100);
        IceGuestAction_MrsPuff sweep = puffPrefab.AddComponent<IceGuestAction_MrsPuff>();
        sweep.CurrectAction = puffPrefab.GetComponent<IceGuestAction>();
        // Both delays are 0.2.
        sweep.DelayTime = sweep.AfterTime = 0.2f;
        IceGuestAction puff = Seat(6, puffPrefab);                   // line 2
        IceGuestAction beside = Seat(0, calm), away = Seat(0, calm); // lines 1 and 0
        IceGuestAction behind = Seat(0, calm);                       // line 2, behind her

        // Sixty frames are 3 of time, past a patience of 1 plus both delays.
        Frames(60);
        Assert.True(puff == null && beside == null && behind == null);
        Assert.Equal(1, away.GuestPhase);
        Assert.Equal(new[] { away.gameObject }, players.GuestList);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void PatrickKeepsHisPayThenPaysItAsMoneyOrThreefoldAsADiamondBothCreditedAsCoins()
    {
        Counter(lines: 2);
        FlyPrefab();
        Frames(1);
        GameObject patrick = GuestPrefab(100);
        // Four pay items on the shared prefab.
        for (int i = 0; i < 4; i++) patrick.GetComponent<IceGuestAction>().PayItemPrefabList.Add(CoinPrefab());
        EventUnit_IcecreamInventory station = Station();
        EventUnit_Sp_IceOrderConfirm serve = Servable(station);
        // Both guests are type 3 on the same prefab; Seat inserts it once for each.
        IceGuestAction money = Seat(3, patrick), diamond = Seat(3, patrick);
        Frames(10);

        foreach ((IceGuestAction guest, int choice) in new[] { (money, 0), (diamond, 3) })
        {
            OrderSeaweedCone(guest);
            Fill(station, 1, 2);
            Frames(1);
            DragTo(serve, guest.gameObject);
            // The one-scoop cone is worth 6, held back as HideCoin while the guest is in phase 6.
            Assert.Equal(6, guest.HideCoin);
            Assert.Equal(6, guest.GuestPhase);
            // The choice is set and then pressed: HideCoin returns to 0 and the guest moves to
            // phase 2.
            guest.PaySelection = choice;
            guest.Cmd_ButtonDown_PatrickStar();
            Frames(1);
            Assert.Equal(0, guest.HideCoin);
            Assert.Equal(2, guest.GuestPhase);
        }
        // 6 paid as money and 18 = 3 × 6 paid as a diamond.
        Assert.Equal(new[] { 6, 18 }, Drops().Select(c => c.CoinValue).OrderBy(v => v));
        foreach (IceGuestAction_UI_Coin c in Drops()) c.OnPointerEnter(Over(c.gameObject));
        // 6 + 18 = 24, credited as coins, with no medals.
        Assert.Equal(24, quest.QuestIncome_Now);
        Assert.Equal(0, quest.QuestIncome_Medal);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void JellyfishStingsAHeadOfLineGuestAwayAndIsSwatted()
    {
        Counter();
        Frames(1);
        IceGuestAction guest = WaitingGuest();
        JellyFishActicon_Ice jelly = Build<JellyFishActicon_Ice>("jellyfish", j =>
        {
            j.JellyfishRect = (RectTransform)j.transform;
            j.MoveSpeed = 2000;
            // HurtPersent 100 and a range wider than the scene.
            j.HurtPersent = 100;
            j.MoveRange = new List<Vector2> { new Vector2(-2000, -2000), new Vector2(2000, 2000) };
            j.CurrectSpine = Add<Spine.Unity.SkeletonGraphic>("spine", j.transform);
        });
        Frames(2);
        // Within two frames the jellyfish takes the waiting guest.
        Assert.Same(guest, jelly.GuestInfo);
        Frames(4);
        Assert.Equal("蛰人", jelly.CurrectSpine.AnimationState.GetCurrent(0).Animation.Name);
        Frames(30);
        // Thirty frames later the guest is destroyed and GuestInfo is cleared.
        Assert.True(guest == null);
        Assert.Null(jelly.GuestInfo);

        // Pressing the jellyfish destroys it within one frame.
        jelly.Cmd_ButtonDown_Kill();
        Frames(1);
        Assert.True(jelly == null);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void SandyGuestServedHandsOverHerItem()
    {
        Counter();
        Frames(1);
        SandyItemManager items = Build<SandyItemManager>("items", m =>
        {
            m.SPItemList.Add(new SPItem { ItemID = "巧克力" });
            SandyItem_Icon icon = Engine.Prefab("icon").AddComponent<SandyItem_Icon>();
            icon.IconArt = Add<Image>("art", icon.transform);
            icon.Count_Show = Add<Text>("count", icon.transform);
            icon.Thunder_Show = Obj("thunder", icon.transform);
            m.ItemIcon_Prefab = icon.gameObject;
            m.ItemIcon_Grid = Obj("grid");
        });
        GameObject sandyPrefab = GuestPrefab(100);
        IceGuestAction_Sandy gift = sandyPrefab.AddComponent<IceGuestAction_Sandy>();
        gift.CurrectGuestAction = sandyPrefab.GetComponent<IceGuestAction>();
        gift.ItemIcon = Obj("gift", sandyPrefab.transform);
        gift.CurrectIcon = Add<Image>("art", gift.ItemIcon.transform);
        gift.ItemList.Add(new IceGuestAction_Sandy.SandyGetItemInfo { ItemID = "巧克力", ItemCount = 2 });
        EventUnit_IcecreamInventory station = Station();
        EventUnit_Sp_IceOrderConfirm serve = Servable(station);
        // The enum value GuestType.Oriel is used as the guest type.
        IceGuestAction sandy = WaitingGuest((int)GuestType.Oriel, sandyPrefab);
        OrderSeaweedCone(sandy);
        Fill(station, 1, 2);
        Frames(1);

        DragTo(serve, sandy.gameObject);
        Frames(1);
        // Phase 7 after serving, with the gift icon shown.
        Assert.Equal(7, sandy.GuestPhase);
        Assert.True(sandy.GetComponent<IceGuestAction_Sandy>().ItemIcon.activeSelf);
        // Sixty-two frames are 3.1 of time. The count of 2 equals the ItemCount given to the
        // guest.
        Frames(62);
        Assert.Equal(2, items.Cmd_GetItem("巧克力").Count);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void IceItemsChocolatePaysInFullMermaidManChasesType7AndTheTimerSlowsTheDay()
    {
        Counter(lines: 2);
        Frames(1);
        GameObject lucky = GuestPrefab(100);
        // With MedalRate_Base 100 this guest's payment includes a medal.
        lucky.GetComponent<IceGuestAction>().MedalRate_Base = 100;
        IceGuestAction paid = WaitingGuest(0, lucky);
        // A second guest of type 7 in the other line, on a fresh GuestPrefab(100).
        IceGuestAction seven = WaitingGuest(7);
        OrderSeaweedCone(paid);
        SandyItem_Choco_Ice choco = Add<SandyItem_Choco_Ice>("choco");
        SandyItem_MermaidMan_Ice mermaid = Add<SandyItem_MermaidMan_Ice>("mermaid");
        // The slowdown lasts 1.
        SandyItem_Timer timer = Build<SandyItem_Timer>("timer", t => { t.TimerEvent.PremiseEventID = "减速事件"; t.KeepTime = 1; });
        Frames(1);

        Assert.True(choco.Cmd_ItemUsing()); // the head of line with the most open orders: the first seated
        Assert.Equal(2, paid.GuestPhase);
        Assert.Equal(new[] { 1, 1, 5 }, Drops().Select(c => c.CoinValue).OrderBy(v => v)); // 6 coins and a medal
        Assert.Single(Drops(), c => c.SpecialCoin);

        Assert.True(mermaid.Cmd_ItemUsing());
        Assert.Equal(2, seven.GuestPhase);
        // The type 7 guest is sent off at double speed.
        Assert.Equal(2f, seven.MoveSpeedRate);
        Frames(10);
        Assert.False(choco.Cmd_ItemUsing()); // nobody waits any more

        IceGuestAction waiting = WaitingGuest();
        Assert.True(timer.Cmd_ItemUsing());
        Frames(1);
        // The day clock and the waiting guest both run at half rate.
        Assert.Equal(0.5f, quest.SpeedRate);
        Assert.Equal(0.5f, waiting.ExtraRate);
        // Twenty-one frames are 1.05 in all, past KeepTime 1, so both rates are back to 1.
        Frames(20);
        Assert.Equal(1f, quest.SpeedRate);
        Assert.Equal(1f, waiting.ExtraRate);
        Assert.Empty(Engine.Errors);
    }

    // Job 8
    [Fact]
    public void PauseStopsTheDayClockAndThePanelsCloseButtonResumesIt()
    {
        Counter();
        GameObject panel = Engine.Prefab("pause");
        panel.AddComponent<GC_StopPanel>().ChangeScene_Restart = Add<GC_ChangeScene>("restart", panel.transform);
        // Registers the panel under the resource path the game loads by that name.
        Resources.Register("Prefab/暂停模块", panel);
        GC_StopFunction_Ice stop = Build<GC_StopFunction_Ice>("stop", s => s.StopUnit_Grid = Obj("grid").transform);
        // The panel is present but inactive before the stop button is pressed.
        Assert.False(stop.StopUnit.activeSelf);
        Frames(10);
        float before = quest.QuestTimer;

        // While timeScale is 0, ten frames leave QuestTimer where it was.
        stop.Cmd_ButtonDown_Stop();
        Frames(10);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(stop.StopUnit.activeSelf);
        Assert.Equal(before, quest.QuestTimer);

        // The panel's close button restores timeScale to 1, hides the panel and lets the clock
        // move again.
        stop.StopUnit.GetComponent<GC_StopPanel>().Cmd_ButtonDown_Close();
        Frames(10);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(stop.StopUnit.activeSelf);
        Assert.True(quest.QuestTimer > before);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void MachineMovesTheBarrelWhenThereIsRoomCraftsAndClearsOnceItsCraftEventIsRaised()
    {
        Counter();
        // The barrel stock holds 0 with a cap of 5, which leaves room; the output stock holds 0.
        Inv("冰淇淋桶", Item("冰淇淋", 0, 5));
        Inv("冰淇淋出口", Item("冰淇淋", 0));
        // ActiveCount 2 and 3 become the LeftCount values asserted below.
        EventUnit_Transport_Out start = Holder(2), output = Holder(3);
        EventUnit_IcecreamMeshine machine = Build<EventUnit_IcecreamMeshine>("machine", m =>
        {
            // HoldTime 0.2.
            m.HoldTime = 0.2f;
            m.CompareInventory_In_ID.Add("冰淇淋桶");
            m.CompareInventory_Out_ID.Add("冰淇淋出口");
            m.CompareItemID_In = m.CompareItemID_Out = "冰淇淋";
            m.CurrectOut_Start = start;
            m.CurrectOut_Out = output;
            m.IcecreamAnimator = m.gameObject.AddComponent<Animator>();
            m.Event_IcecreamCraftComplete.PremiseEventID = "冰淇淋制作完成";
            m.Event_IcecreamCraftComplete.PremiseEventStatus = true;
        });

        // Forty frames are 2 of time. The machine is active and playing the making state, the
        // start button's LeftCount is 2 and the output has not fired.
        Frames(40);
        Assert.True(machine.NowActive);
        Assert.True(machine.IcecreamAnimator.GetCurrentAnimatorStateInfo(0).IsName("冰淇淋机_制作冰淇淋"));
        Assert.Equal(2, start.LeftCount);
        Assert.Equal(0, output.LeftCount);

        // Once the craft event is raised, within two frames the output LeftCount becomes 3 and the
        // machine moves to the cleaning state.
        Event("冰淇淋制作完成").Active = true;
        Frames(2);
        Assert.Equal(3, output.LeftCount);
        Assert.True(machine.IcecreamAnimator.GetCurrentAnimatorStateInfo(0).IsName("冰淇淋机_清理"));
        // Twenty more frames, 1 of time, and the machine is no longer active.
        Frames(20);
        Assert.False(machine.NowActive);
        Assert.Empty(Engine.Errors);
    }
}
