// The Sea God: a visiting guest on restaurant levels, the guest and the boss of the Sea God scene with its order quest
// and skill bar, the Sea God scene's stations and upgrades; and the Flying Dutchman's three tricks. Level() builds the
// level's managers as the scene holds them (PlayerDataManager only holds the lines and lists); Guest() builds a guest as
// its prefab is, its GuestAction off (phases set by hand) unless the test runs it.
using System;
using System.Collections.Generic;
using System.Linq;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test builds its own objects with Level, Guest, BossScene or Dutchman, advances frames, then
/// asserts that Engine.Errors is empty, so an error logged during any frame fails the test even
/// when the other asserts pass.
/// </summary>
public class SeaGodTests : HostTest
{
    /// <summary>
    /// Set by Level. Guest reads its Guest_Grid and line lists, so Level has to run before any
    /// Guest call.
    /// </summary>
    PlayerDataManager Data;
    /// <summary>
    /// Set by Level. Upgraded adds LvUpInfo entries to it, and Dutchman sets the quest time and the
    /// tutorial list on it.
    /// </summary>
    QuestData_Calculator Calc;
    /// <summary>
    /// The Animation_Grid that Level also hands to AnimationRangeInfo. Tests search its children
    /// for spawned bolts and item thunder.
    /// </summary>
    GameObject Effects;

    /// <summary>
    /// The object is created already inactive, so components added to it do not wake until the
    /// caller has filled their fields and activates it.
    /// </summary>
    static GameObject Off(string name, Transform parent = null) { GameObject o = Obj(name, parent); o.SetActive(false); return o; }

    /// <summary>
    /// With lines = n, each line i gets a GuestLine with LineCount i and one point object named
    /// with i, so GuestLineList and PointCounts stay index-aligned.
    /// </summary>
    void Level(int lines = 3)
    {
        // Clears the pooled buffers so objects left by an earlier test do not carry into this one.
        SingletonBase<BufferPoolManager>.GetInstance().Clear();
        Add<EventCenter>();
        GlobalInventory inv = Add<GlobalInventory>();
        // A single AudioSource serves as both the sound player and the speech player.
        inv.SoundEffectPlayer = inv.SpeakEffectPlayer = inv.gameObject.AddComponent<AudioSource>();
        // The data object stays inactive until its components are wired at 34. WorkShop_Manager
        // and RogueMode_DataTransmitter are disabled, so only their fields and instances take
        // part.
        GameObject d = Off("数据");
        Calc = d.AddComponent<QuestData_Calculator>();
        d.AddComponent<WorkShop_Manager>().enabled = false;
        d.AddComponent<RogueMode_DataTransmitter>().SelectionPanel = Obj("升级面板", d.transform);
        d.GetComponent<RogueMode_DataTransmitter>().enabled = false;
        d.AddComponent<QuestData_GuestInfo>().GuestDataList = new List<GuestData>();
        d.SetActive(true);
        // A minimal quest with one true quest number and hard rate 1.
        Calc.SelectQuestData = new QuestData { TrueQuestNum = 1, HardRate_Lv1 = 1 };
        GameObject m = Off("管理器");
        QuestEventManager quest = m.AddComponent<QuestEventManager>();
        // Three wait times of 10 each.
        quest.GuestWaitTime = new List<int> { 10, 10, 10 };
        // Built with Line: 随机 and 沙拉 have one part each; 汉堡 has three parts, with IDs 汉堡0 to 汉堡2.
        m.AddComponent<OrderManager>().OrderInfoList = new List<OrderInfo> { Line("随机"), Line("沙拉"), Line("汉堡", 3) };
        Data = m.AddComponent<PlayerDataManager>();
        // Disabled, so its own update does not run. Guest keeps the lines up to date itself by
        // calling Cmd_TopLineConfirm.
        Data.enabled = false;
        Data.Manager = quest;
        Data.Guest_Grid = Obj("Guest_Grid");
        // Entry point first, exit point second.
        Data.MovePos = new[] { Obj("入口"), Obj("出口") };
        for (int i = 0; i < lines; i++)
        {
            Data.GuestLineList.Add(new GuestLine { LineCount = i, GuestList = new List<GuestAction>() });
            Data.PointCounts.Add(Obj("点位" + i));
        }
        m.SetActive(true);
        // The chained assignment gives the static grid and the Effects field the same object.
        AnimationRangeInfo.Animation_Grid = Effects = Obj("Animation_Grid");
        Add<UI_SceneAnimater>().CurrectAnimator = Add<Animator>();
        Obj("抓娃娃机移动点位");
        // Only asked whether the crowd is too big; its own job is tested elsewhere.
        Animation_SquidwardTentacles.Instance = Off("章鱼哥").AddComponent<Animation_SquidwardTentacles>();
    }

    /// <summary>
    /// The parts count sets the number of entries; each ID is the type followed by the index. For
    /// example, Line("薯条", 2) gives 薯条0 and 薯条1, each with MaxCount 1 and Score 3.
    /// </summary>
    static OrderInfo Line(string type = "汉堡", int parts = 1) => new OrderInfo
    {
        OrderType = type,
        OrderList = Enumerable.Range(0, parts).Select(i => new Data_Trans { ID = type + i, MaxCount = 1, Score = 3 }).ToList()
    };

    /// <summary>A guest of the type at the end of a line; setup adds its special components before it wakes.</summary>
    GuestAction Guest(int type, int phase = 1, int line = 0, Action<GameObject> setup = null, bool run = false, bool ws = false, params OrderInfo[] orders)
    {
        // Created inactive under Guest_Grid, so the setup callback can add components before the
        // guest wakes at 93.
        GameObject go = Off("顾客" + type, Data.Guest_Grid.transform);
        // ws selects the _WS subclass. With run false the component stays disabled, and its phase
        // changes only when a test sets it.
        GuestAction a = ws ? go.AddComponent<GuestAction_WS>() : go.AddComponent<GuestAction>();
        a.enabled = run;
        a.Manager = Data;
        // The type values in use here: 0 for ordinary guests, 8 for the doctor, 24 for the Sea
        // God.
        a.CurrectGuestInfo = new GuestInfo { GuestType = type, GuestHard = 1 };
        // The params array is copied into a list; a call with no orders gives an empty order.
        a.GuestOrder = new Order { Info = orders.ToList() };
        a.GuestPhase = phase;
        // StayPoint is set to the line index.
        a.StayPoint = line;
        a.MoveSpeedRate = 1;
        a.MoveSpeed = 100;
        // Tests compare Timer against this patience of 10: Timer 3 is 30 %, Timer 5 is half, and
        // Timer = KeepTime runs it out.
        a.KeepTime = 10;
        a.MaxHitChance = 3;
        a.GuestRect = go.GetComponent<RectTransform>();
        a.GuestArt = go.AddComponent<Image>();
        a.SpecialAnimator = go.AddComponent<Animator>();
        GuestAction_UI_Order ui = Obj("订单", go.transform).AddComponent<GuestAction_UI_Order>();
        ui.guestAction = a;
        ui.Icon_Grid = Obj("Icon_Grid", ui.transform);
        ui.OrderUnit = Obj("OrderUnit", ui.transform);
        ui.OrderAni = ui.OrderUnit.AddComponent<Animator>();
        ui.Icon_Prefab = Off("订单图标");
        ui.Icon_Prefab.AddComponent<GuestAction_UI_OrderIcon>();
        GuestAction_MarkUnit mark = Obj("标记", go.transform).AddComponent<GuestAction_MarkUnit>();
        // Index 0 is the wave mark and index 1 the thunder mark. Marked reads index 0; the thunder
        // test reads index 1.
        mark.MarkIconList = new[] { "海浪", "劈雷" }.Select(id => new MarkIcon { MarkID = id, MarkUnit = Obj(id, mark.transform) }).ToList();
        Obj("Spine", go.transform).AddComponent<SkeletonGraphic>();
        // Runs while go is still inactive, so the added components wake together with the guest.
        setup?.Invoke(go);
        go.SetActive(true);
        // The guest is appended both to the global list and to the end of its line, so the first
        // Guest call on a line puts that guest at the front.
        Data.GuestList.Add(go);
        Data.GuestLineList[line].GuestList.Add(a);
        // Called after every new guest, so the line state already includes this guest when Guest
        // returns.
        Data.Cmd_TopLineConfirm();
        return a;
    }

    /// <summary>A guest's Spine driver (Action, CurrectSpine, ArtRect) and the component that uses it.</summary>
    static T Skill<T, S>(GameObject go) where T : Component where S : Component
    {
        // dynamic because T and S share no shown base type with these fields. The fields are
        // resolved at run time, so a misspelt field fails only when the test runs.
        dynamic s = go.AddComponent<S>(), t = go.AddComponent<T>();
        s.Action = go.GetComponent<GuestAction>();
        // includeInactive is true because go is still inactive during setup.
        s.CurrectSpine = go.GetComponentInChildren<SkeletonGraphic>(true);
        s.ArtRect = go.transform;
        // The component T gets the driver S as its CurrectSpine.
        t.CurrectSpine = s;
        return t;
    }

    static void RunUntil(Func<bool> done, float seconds)
    {
        // Checks done before each 0.05 s frame and stops at the time limit. For example, seconds =
        // 6 allows at most 120 frames. It can return with done still false, so callers assert
        // afterwards.
        for (float t = 0; t < seconds && !done(); t += 0.05f) Engine.Frame(0.05f);
    }

    /// <summary>
    /// Reads the animation on track 0 of the first SkeletonGraphic among the guest's children.
    /// </summary>
    static string Anim(Component guest) => guest.GetComponentInChildren<SkeletonGraphic>().AnimationState.GetCurrent(0).Animation.Name;

    /// <summary>
    /// Reads whether the wave mark, the first icon, is showing.
    /// </summary>
    static bool Marked(GuestAction g) => g.GetComponentInChildren<GuestAction_MarkUnit>().MarkIconList[0].MarkUnit.activeSelf;

    // --- job 1: the visiting Sea God

    GuestAction Visiting<T>(out T god) where T : Component
    {
        // The setup lambda runs inside Guest before Guest returns, so made is already set when it
        // is copied into god at 126.
        T made = null;
        GuestAction a = Guest(24, setup: go => { made = Skill<T, GuestAction_Spine_SeaGod>(go); ((dynamic)made).Action = go.GetComponent<GuestAction>(); });
        god = made;
        return a;
    }

    [Fact]
    public void VisitingSeaGodPushesOutTheGuestInFrontThenGivesWaitingGuestsSeaGodOrders()
    {
        Level(2);
        GuestAction front = Guest(0, orders: Line());
        GuestAction other = Guest(0, line: 1, orders: Line());
        GuestAction seaGod = Visiting(out GuestAction_SeaGod god);
        Obj("海神补充组件");
        // After 11 frames, the guest in front of the Sea God is expected to have been pushed to
        // phase 2.
        Frames(11);
        Assert.Equal(2, front.GuestPhase);
        // Guests do not run here, so the line entry is removed by hand.
        Data.Cmd_DeleteLineInfo(front); // as the leaving guest does
        Frames(1);
        Assert.Equal("待机2", Anim(god));
        // 3 of KeepTime 10.
        seaGod.Timer = 3; // patience at 30 %
        Frames(1);
        // other started with one order, so index 1 exists only if a Sea God order was added beside
        // it.
        Assert.True(other.GuestOrder.Info[1].SeaGod);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void VisitingSeaGodWithGuestsInOtherLinesRefillsOnlyTheEmptyUsableOutlets_WS()
    {
        Level(3);
        GameObject supply = Obj("海神补充组件");
        // Three outlets on the one supply object, all disabled so they only hold counts.
        EventUnit_Transport_Out[] outs = Enumerable.Range(0, 3).Select(i => supply.AddComponent<EventUnit_Transport_Out>()).ToArray();
        foreach (EventUnit_Transport_Out o in outs) { o.enabled = false; o.ActiveCount = 3; o.AbleUse = true; }
        // Outlet 0 stays empty, outlet 1 already holds 1, and outlet 2 is marked unusable at 157.
        outs[1].LeftCount = 1;
        outs[2].AbleUse = false;
        GuestAction seaGod = Visiting(out GuestAction_SeaGod_WS god);
        Frames(2);
        seaGod.Timer = 3;
        Frames(1);
        // Only the empty, usable outlet is filled, to its ActiveCount of 3. The partly filled one
        // keeps 1, and the unusable one stays at 0.
        Assert.Equal(new[] { 3, 1, 0 }, outs.Select(o => o.LeftCount));
        Assert.Equal("海王预告技能", Anim(god));
        Assert.Empty(Engine.Errors);
    }

    // --- job 2: Sea God scene guests

    GuestAction SceneSeaGod<T>(out T god, int phase = 1) where T : Component
    {
        // The scene is loaded first and given a frame, so the objects built after it belong to
        // this scene.
        UnityEngine.SceneManagement.SceneManager.LoadScene("WS_SeaGodScene");
        Frames(1);
        Level(3);
        // Created with CreatCount 0.1.
        Add<SeaGod_Manager>().CreatCount = 0.1f;
        // The wave point lies at x -500, left of every guest.
        Obj("浪花点位").transform.position = new Vector3(-500, 0, 0);
        T made = null;
        // run is true, so the Sea God's GuestAction updates by itself. The _WS guest class is
        // chosen only when T is the _WS scene variant.
        GuestAction a = Guest(24, phase, run: true, ws: typeof(T) == typeof(GuestAction_SeaGod_SeaGodScene_WS), setup: go =>
        {
            dynamic d = made = Skill<T, GuestAction_Spine_SeaGod_SeaGodScene>(go);
            d.CurrectAction = go.GetComponent<GuestAction>();
            d.BurgetInHand = Obj("手里的汉堡", go.transform);
            d.WaveUnit_Prefab = Engine.Prefab("海浪");
            d.AniEvent = new AnimationEventData { MoveTime = 0.2f };
        }, orders: Line());
        god = made;
        // The end point lies far to the right, at x 1000.
        a.EndPoint = new Vector2(1000, 0);
        return a;
    }

    [Fact]
    public void SceneSeaGodOutOfPatienceSendsAWaveThatSweepsTheMarkedRowAsItPassesThenLeaves()
    {
        GuestAction seaGod = SceneSeaGod(out GuestAction_SeaGod_SeaGodScene god);
        GuestAction near = Guest(0, line: 1, orders: Line()), far = Guest(0, line: 2, orders: Line());
        far.transform.position = new Vector3(100, 0, 0);
        Frames(1);
        // The wave skill is chosen after one frame, once the guests are in place.
        god.SkillType = 0;
        Frames(1);
        Assert.True(Marked(near) && Marked(far));
        // Setting Timer to KeepTime runs his patience out at once.
        seaGod.Timer = seaGod.KeepTime;
        Frames(2); // out of patience: 803 casts the wave (804); the cast plays once and he leaves
        GameObject wave = god.Wave;
        Assert.Equal("海王预告技能2", Anim(god));
        Assert.Equal(2, seaGod.GuestPhase);
        // The wave is moved by hand to x 50, past near at 0 but short of far at 100, so only near
        // should be swept.
        wave.transform.position = new Vector3(50, 0, 0);
        Frames(1);
        Assert.Equal(2, near.GuestPhase);
        // far is not reached yet.
        Assert.Equal(1, far.GuestPhase);
        // Now past far at 100.
        wave.transform.position = new Vector3(150, 0, 0);
        Frames(2);
        Assert.Equal(2, far.GuestPhase);
        // The skill flag clears once the wave has passed the last marked guest.
        Assert.False(god.Skill_01_Active);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void SceneSeaGodWithTheBurgerSkillWalksToTheChargePointAndThrowsABurgerThatSendsTheTargetAway_WS()
    {
        GuestAction seaGod = SceneSeaGod(out GuestAction_SeaGod_SeaGodScene_WS god, phase: 0);
        // The flying-item prefab gets an icon and is registered under its resources path before
        // the throw needs it.
        GameObject fly = Engine.Prefab("移动动画元件");
        fly.AddComponent<UI_ItemMoveAction>().IconArt = Obj("Icon", fly.transform).AddComponent<Image>();
        Resources.Register("Prefab/移动动画元件", fly);
        // The charge point lies at (0, 300).
        Obj("拉里蓄力点位").GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 300);
        // small wants a two-part burger and big a three-part one.
        GuestAction small = Guest(0, line: 1, orders: Line("汉堡", 2)), big = Guest(0, line: 2, orders: Line("汉堡", 3));
        // Starting 1000 below at speed 1000 keeps the walk to the charge point within the 30
        // frames at 231.
        seaGod.StartPoint = new Vector2(0, -1000);
        seaGod.MoveSpeed = 1000;
        Frames(1);
        god.SkillType = 1;
        Frames(1);
        // 805 is expected one frame after skill 1 is chosen, and 806 after 1.5 s more.
        Assert.Equal(805, seaGod.GuestPhase);
        Frames(30);
        Assert.Equal(806, seaGod.GuestPhase);
        Assert.True(god.BurgetInHand.activeSelf);
        Assert.Same(big, god.SelectGuest); // the only one wanting a burger of more than two parts
        // At most 120 frames.
        RunUntil(() => seaGod.GuestPhase != 806, 6); // the 5 s charge, then the throw (807) plays once
        Assert.Equal(2, seaGod.GuestPhase);
        Assert.True(god.Skill02_Active);
        // The target is still in place right after the throw and leaves 5 frames later, while
        // small is untouched.
        Assert.Equal(1, big.GuestPhase);
        Frames(5);
        Assert.Equal(2, big.GuestPhase);
        Assert.Equal(1, small.GuestPhase);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void SceneSeaGodWithTheThunderSkillStrikesTheGuestsHeMarkedThenLeaves()
    {
        GuestAction seaGod = SceneSeaGod(out GuestAction_SeaGod_SeaGodScene god);
        god.Thunder_Prefab = Engine.Prefab("雷");
        GuestAction[] guests = { Guest(0, line: 1, orders: Line()), Guest(0, line: 2, orders: Line()) };
        guests[1].transform.position = new Vector3(100, 0, 0);
        // Skill 2 with one target is set after this frame.
        Frames(1);
        (god.SkillType, god.AttackGuestCount) = (2, 1);
        Frames(1);
        // Single fails unless exactly one guest was chosen; spared is the other one.
        GuestAction hit = god.HitGuest.Single(), spared = guests.Single(g => g != hit);
        // Index 1 is the thunder mark.
        Assert.True(hit.GetComponentInChildren<GuestAction_MarkUnit>().MarkIconList[1].MarkUnit.activeSelf);
        seaGod.Timer = seaGod.KeepTime;
        Frames(2); // out of patience: 808 strikes (809); the cast plays once and he leaves
        Assert.Equal(2, hit.GuestPhase);
        Assert.Equal(1, spared.GuestPhase);
        // Looks only at the direct children of Effects; Single fails if there is no bolt or more
        // than one.
        Transform bolt = Effects.transform.Cast<Transform>().Single(t => t.name.StartsWith("雷"));
        // The bolt is expected 150 above the struck guest.
        Assert.Equal(hit.transform.position.y + 150, bolt.position.y);
        Assert.Equal("海王预告技能2", Anim(god));
        Assert.Equal(2, seaGod.GuestPhase);
        Assert.Empty(Engine.Errors);
    }

    // --- jobs 3 and 4: the boss and his quest

    GuestAction_SeaGod_V2 Boss;
    /// <summary>
    /// Set by BossScene together with Boss.
    /// </summary>
    SeaGod_OrderQuest Quests;

    /// <summary>The Sea God scene's boss, his order quest with its skill bar, and the item bar holding two items.</summary>
    SandyItemManager BossScene()
    {
        // Two lines.
        Level(2);
        // The charge point lies at (0, 100).
        Obj("拉里蓄力点位").GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 100);
        Obj("浪花点位");
        GameObject b = Off("海神", Data.Guest_Grid.transform);
        Boss = b.AddComponent<GuestAction_SeaGod_V2>();
        Boss.MoveSpeed = 1000;
        // The quest test divides the skill timer by this 4 to get the expected bar fill.
        Boss.SeaGodEffectTime = 4;
        Boss.CurrectSpine = Obj("Spine", b.transform).AddComponent<SkeletonGraphic>();
        Boss.BurgetInHand = Obj("手里的汉堡", b.transform);
        Boss.WaveUnit_Prefab = Engine.Prefab("海浪");
        // Spawned waves move 50 to the right each frame through WaveRoll.
        Boss.WaveUnit_Prefab.AddComponent<WaveRoll>();
        Boss.Thunder_Prefab = Engine.Prefab("雷");
        Boss.ItemThunder_Prefab = Engine.Prefab("道具雷");
        // Activated before the manager object, whose SeaGod_Manager holds the boss.
        b.SetActive(true);
        GameObject m = Off("海神管理");
        m.AddComponent<SeaGod_Manager>().SeaGodLogic = Boss;
        Quests = m.AddComponent<SeaGod_OrderQuest>();
        // The order of this list matches the icon images: index 0 is 汉堡 and index 1 is 薯条, which
        // the quest test relies on.
        Quests.OrderTypeList = new List<string> { "汉堡", "薯条", "饮料", "沙拉" };
        Quests.MaxQuestCount = 3;
        Quests.Icon_Grid = Obj("任务图标", m.transform);
        SeaGod_OrderQuest_Icon icon = (Quests.Icon_Prefab = Engine.Prefab("任务图标")).AddComponent<SeaGod_OrderQuest_Icon>();
        // Four images, all starting disabled at 298, so an enabled one shows the dish asked for.
        icon.IconUnit = Enumerable.Range(0, 4).Select(i => Obj("图" + i, icon.transform).AddComponent<Image>()).ToList();
        icon.IconUnit.ForEach(i => i.enabled = false);
        icon.GetMark_BG = Obj("勾底", icon.transform);
        icon.GetMark = Obj("勾", icon.transform);
        Quests.MissionBarAnimator = m.AddComponent<Animator>();
        Quests.SkillBar_Show = Obj("技能条", m.transform).AddComponent<Image>();
        // One icon per skill index 0 to 3, compared against NowSelectSkill.
        Quests.SkillIcon = Enumerable.Range(0, 4).Select(i => Obj("技能" + i, m.transform)).ToArray();
        m.SetActive(true);

        GameObject bar = Off("道具栏");
        SandyItemManager items = bar.AddComponent<SandyItemManager>();
        // An idle item with count 2 and, at 313, an in-use item with count 1. The boss test
        // expects only the idle one to be wiped.
        items.SPItemList = new List<SPItem>
        {
            new SPItem { ItemID = "闲置", Count = 2, CurrectScript = Add<SandyItem>() },
            new SPItem { ItemID = "使用中", Count = 1, CurrectScript = Add<SandyItem>() },
        };
        items.SPItemList[1].CurrectScript.NowUsing = true;
        items.ItemIcon_Grid = Obj("道具网格", bar.transform);
        items.Effect_Grid = Obj("特效网格", bar.transform);
        SandyItem_Icon i0 = (items.ItemIcon_Prefab = Engine.Prefab("道具图标")).AddComponent<SandyItem_Icon>();
        i0.IconArt = Obj("图", i0.transform).AddComponent<Image>();
        i0.Count_Show = Obj("数", i0.transform).AddComponent<Text>();
        i0.Thunder_Show = Obj("闪电", i0.transform);
        bar.SetActive(true);
        return items;
    }

    [Fact]
    public void BossWalksToHisPointFillsTheSkillBarWhileAQuestRunsAndKeepsCastingTillTheBonusItemsAreWiped()
    {
        SandyItemManager items = BossScene();
        Guest(0, orders: Line("沙拉"));
        Frames(5);
        // After 5 frames (0.25 s) the boss is expected in phase 2 with a quest running.
        Assert.Equal(2, Boss.SeaGodPhase);
        Assert.Equal(1, Quests.QuestStatus);
        // Exactly one skill icon is active, and it is the one for the chosen skill.
        Assert.Equal(Quests.SkillIcon[Boss.NowSelectSkill], Assert.Single(Quests.SkillIcon, i => i.activeSelf));
        Frames(20); // 1 s of the 4 s wait (QuestCount 1)
        // 20 frames make 1 s. With SeaGodEffectTime 4, the fill should equal the timer over 4 to
        // three decimals; for example, a timer of 1 gives 0.25.
        Assert.Equal(Boss.SeaGodEffectTimer_Skill / 4, Quests.SkillBar_Show.fillAmount, 3);

        List<int> casts = new List<int>();
        // Runs at most 2000 frames (100 s) and stops once the idle item's count reaches 0.
        for (int t = 0; t < 2000 && items.SPItemList[0].Count > 0; t++)
        {
            // One entry for every frame spent in phase 3, so a single cast adds several entries.
            if (Boss.SeaGodPhase == 3) casts.Add(Boss.NowSelectSkill);
            Engine.Frame(0.05f);
        }
        Assert.Equal(3, casts.Last()); // the bonus-item thunder
        Assert.True(casts.Count > 1); // the end of each cast's animation lets him cast again
        Assert.Equal(new[] { 0, 1 }, items.SPItemList.Select(i => i.Count));
        Assert.Equal(2, Effects.GetComponentsInChildren<Transform>().Count(t => t.name.StartsWith("道具雷"))); // one per item icon
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void OrderQuestAsksForTheFrontGuestsDishesTicksThemAndOnCompletionGrowsAndResetsTheBossTimer()
    {
        BossScene();
        Guest(0, orders: new[] { Line("汉堡"), Line("薯条") });
        Guest(0, line: 1, orders: Line("随机"));
        Frames(10);
        SeaGod_OrderQuest.OrderQuest quest = Assert.Single(Quests.QuestList);
        // The quest dish comes from the front guest's order.
        Assert.Contains(quest.OrderType, new[] { "汉堡", "薯条" });
        SeaGod_OrderQuest_Icon icon = Quests.Icon_Grid.GetComponentInChildren<SeaGod_OrderQuest_Icon>();
        // The image index follows OrderTypeList: 0 for 汉堡, 1 for 薯条.
        Assert.True(icon.IconUnit[quest.OrderType == "汉堡" ? 0 : 1].enabled);
        Assert.True(Boss.SeaGodEffectTimer_Skill > 0);

        // A dish that is not asked for does not tick the quest.
        Quests.Cmd_OrderGiveInfo("沙拉");
        Assert.False(quest.Get);
        // The dish name with the _托盘 suffix completes it. The boss asserts below hold at once,
        // without a frame.
        Quests.Cmd_OrderGiveInfo(quest.OrderType + "_托盘");
        Assert.Equal(1, Boss.SeaGodPhase); // back to choosing, the bar emptied
        Assert.Equal(0, Boss.SeaGodEffectTimer_Skill);
        Frames(1);
        Assert.True(icon.GetMark.activeSelf);
        // QuestCount has grown from 1 to 2.
        Assert.Equal(2, Quests.QuestCount);
        Frames(22); // the bar's leave animation (1 s), then the next quest: two different dishes
        Assert.Equal(1, Quests.QuestStatus);
        // Sorted, so the check does not depend on the order the two dishes were drawn in.
        Assert.Equal(new[] { "汉堡", "薯条" }, Quests.QuestList.Select(q => q.OrderType).OrderBy(t => t));
        Assert.Empty(Engine.Errors);
    }

    // --- job 5: the Sea God scene's stations

    static EventUnit_Inventory Stock(string id, int max, int count, bool run = false)
    {
        // Created inactive so the item list is in place before it wakes.
        GameObject o = Off(id);
        EventUnit_Inventory inv = o.AddComponent<EventUnit_Inventory>();
        inv.InventoryID = id;
        // One item with ID id plus _物品 and empty need, in and out lists.
        inv.ItemList = new List<Data_Trans> { new Data_Trans { ID = id + "_物品", MaxCount = max, Count = count,
            ExtraItemNeedList = new List<ExtraItemNeed>(), Inventory_In = new List<StoreData>(), Inventory_Out = new List<OutboundData>() } };
        // Disabled unless run, so it only holds counts.
        inv.enabled = run;
        o.SetActive(true);
        return inv;
    }

    /// <summary>An upgrade's effect component, its upgrade at the level given.</summary>
    T Upgraded<T>(int lv, Action<T> set) where T : Component
    {
        // The LvUpInfo ID and the component's CurrectLvUpInfoID are the same string, "升级" plus the
        // type name; MaxLv is 3.
        Calc.LvUpInfoList.Add(new LvUpInfo { ID = "升级" + typeof(T).Name, NowLv = lv, MaxLv = 3 });
        GameObject o = Off(typeof(T).Name);
        T c = o.AddComponent<T>();
        ((dynamic)c).CurrectLvUpInfoID = "升级" + typeof(T).Name;
        set(c);
        o.SetActive(true);
        return c;
    }

    [Fact]
    public void SeaGodDoctorOnlyEverWantsSaladsAndAtHalfPatienceTurnsTheNeighbouringLinesFrontOrdersToSalads()
    {
        Level(3);
        GuestAction left = Guest(0, line: 0, orders: new[] { Line("汉堡"), Line("沙拉") });
        GuestAction behind = Guest(0, line: 0, orders: Line("汉堡"));
        GuestAction right = Guest(0, line: 2, orders: Line("薯条"));
        // Type 8 with its own Spine driver.
        GuestAction doc = Guest(8, line: 1, orders: Line("汉堡"), setup: go =>
        {
            GuestAction_Doctor_SeaGod d = Skill<GuestAction_Doctor_SeaGod, GuestAction_Spine_Doctor>(go);
            d.Action = go.GetComponent<GuestAction>();
            // With KeepTime 10, this rate makes Timer 5 the trigger point.
            d.ActiveRate_Type00 = 0.5f;
        });
        Frames(1);
        // His burger order has been replaced by a single salad after one frame.
        Assert.Equal(new[] { "沙拉" }, doc.GuestOrder.Info.Select(o => o.OrderType));
        doc.Timer = 5;
        Frames(1);
        // left's front burger became a salad and its own salad stayed. right's fries became a
        // salad, and behind, not at the front, is unchanged.
        Assert.Equal(new[] { "沙拉", "沙拉" }, left.GuestOrder.Info.Select(o => o.OrderType));
        Assert.Equal(new[] { "沙拉" }, right.GuestOrder.Info.Select(o => o.OrderType));
        Assert.Equal(new[] { "汉堡" }, behind.GuestOrder.Info.Select(o => o.OrderType));
        // The added burger order is expected to be turned back to one salad within 5 frames.
        doc.GuestOrder.Info.Add(Line("汉堡")); // another guest's skill hands him a burger order
        Frames(5);
        Assert.Equal(new[] { "沙拉" }, doc.GuestOrder.Info.Select(o => o.OrderType));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void DrinkMachinesPourAFullThirdMachineIntoOneWithRoomAndAnUnknownUpgradeCountsAsLevelZero()
    {
        Level();
        GameObject o = Off("饮料机");
        SeaGod_DrinkConfirm drinks = o.AddComponent<SeaGod_DrinkConfirm>();
        // An ID that has no LvUpInfo.
        drinks.CurrectLvUpInfoID = "没有的升级";
        // Machines 1 and 3 are full at 2 of 2, and machine 2 is empty.
        drinks.Drink01 = Stock("饮料1", 2, 2);
        drinks.Drink02 = Stock("饮料2", 2, 0);
        drinks.Drink03 = Stock("饮料3", 2, 2);
        o.SetActive(true);
        Frames(1);
        Assert.Equal(0, drinks.TrueLv);
        // Machine 3's 2 moved into machine 2, which had room; machine 1 was already full.
        Assert.Equal(new[] { 2, 2, 0 }, new[] { drinks.Drink01, drinks.Drink02, drinks.Drink03 }.Select(d => d.ItemList[0].Count));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void StationArtTakesTheEntryOfItsSceneTheDiningCarAndTheSeaGodSceneEachTheirOwn()
    {
        // Entry 2 of four for the dining car and entry 3 for the Sea God scene.
        foreach ((string scene, int entry) in new[] { ("WS_DiningCarScene", 2), ("WS_SeaGodScene", 3) })
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene(scene);
            Frames(1);
            GameObject o = Off("美术元件");
            ArtUnit_AutoConfim art = o.AddComponent<ArtUnit_AutoConfim>();
            art.CurrectImage = o.AddComponent<Image>();
            // Four separate sprites, so Assert.Same identifies which entry was taken.
            art.ArtUnitInfoList = Enumerable.Range(0, 4).Select(i => new ArtUnitInfo { CurrectSprite = new Sprite() }).ToList();
            o.SetActive(true);
            Frames(1);
            Assert.Same(art.ArtUnitInfoList[entry].CurrectSprite, art.CurrectImage.sprite);
        }
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void CounterTakesTheKindTheOutEventNamesThenFallsBackToIdleOnceItsStockIsUsedUp()
    {
        Level();
        // Two empty counter stocks with max 1.
        EventUnit_Inventory a = Stock("汉堡A_操作台", 1, 0), b = Stock("汉堡B_操作台", 1, 0);
        GameObject o = Off("柜台");
        EventUnit_InventoryChange_SeaGod counter = o.AddComponent<EventUnit_InventoryChange_SeaGod>();
        counter.EditInventory = new List<EventUnit_Inventory> { a, b };
        counter.EditShelves = new List<ShelvesManager> { Add<ShelvesManager>(), Add<ShelvesManager>() };
        counter.InfoShow_Type0 = Obj("类型0", o.transform).AddComponent<Image>();
        counter.InfoShow_Type1 = Obj("类型1", o.transform).AddComponent<Image>();
        // The counter listens for this event, which the test raises by hand at 484.
        counter.OutEvent = new PremiseEventInfo { PremiseEventID = "放入包装", PremiseEventStatus = true };
        counter.IconCountChange = o.AddComponent<UI_IconCountChangeShow>();
        foreach (Type t in new[] { typeof(UI_ItemMoveAnimation), typeof(EventUnit_SandToGuest), typeof(ButtonAction_Sp_OrderConfirm),
            typeof(EventUnit_Transport_Out), typeof(InventoryFullConfirm_SeaGod), typeof(UI_PerfectBurger) }) o.AddComponent(t);
        // Every Behaviour on o except the counter is disabled, and both shelves too, so only the
        // counter runs; the other components only need to exist.
        foreach (Behaviour c in o.GetComponents<Behaviour>().Concat(counter.EditShelves)) c.enabled = c == counter;
        o.SetActive(true);
        Frames(2);
        // Both stocks are locked while nothing has been named.
        Assert.True(a.UnableUse && b.UnableUse);

        // The same event object that OutEvent names, fetched from EventCenter.
        EventInfoData put = EventCenter.Instance.Cmd_ReturnCurrectEvent("放入包装");
        put.Active = true;
        // b's inventory ID starts with this name, and b is the stock expected to be unlocked.
        put.EventActiver = "汉堡B"; // the button that sent it
        Frames(1);
        Assert.Equal(2, counter.NowStatus);
        // The counter consumes the event.
        Assert.False(put.Active);
        Assert.True(a.UnableUse && !b.UnableUse);
        Assert.Same(b, o.GetComponent<EventUnit_Transport_Out>().CurrectInventory);
        // Stock left on b keeps status 2.
        b.ItemList[0].Count = 1;
        Frames(1);
        Assert.Equal(2, counter.NowStatus);
        b.ItemList[0].Count = 0; // served
        Frames(2);
        // Once b is back to 0, both stocks lock again.
        Assert.Equal(0, counter.NowStatus);
        Assert.True(a.UnableUse && b.UnableUse);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TrayRestockRefillsTheOutletEachCycleOnlyWhileTheTrayHasRoomBeyondWhatIsOnItsWay_WS()
    {
        Level();
        // Tray max 3 with 1 on it, and an outgoing stock of 1 at 506; both run.
        EventUnit_Inventory tray = Stock("托盘", 3, 1, run: true);
        Stock("托盘_出", 5, 1, run: true);
        EventUnit_Transport_Out outlet = Add<EventUnit_Transport_Out>();
        outlet.enabled = false;
        outlet.AbleUse = true;
        // A refill fills the outlet to 2.
        outlet.ActiveCount = 2;
        Upgraded<LvUp_AutoAdd_SeaGod_WS>(2, a =>
        {
            // Base speed 1 and HoldTime 1, plus 0.5 per level, at level 2.
            a.HoldSpeed_Base = a.HoldTime = 1;
            a.HoldSpeed_PlusPerLv = 0.5f;
            a.CompareInventory_In_ID = new List<string> { "托盘" };
            a.CompareInventory_Out_ID = new List<string> { "托盘_出" };
            a.CompareItemID_In = a.CompareItemID_Out = "托盘";
            a.CurrectOut = outlet;
        });
        // 0.55 s covers one 0.5 s cycle.
        Frames(11); // a cycle takes 1 / (1 + 0.5 * 2) = 0.5 s
        // The outlet is filled to its ActiveCount of 2, not just by the one free place.
        Assert.Equal(2, outlet.LeftCount); // 3 - 1 - 1 = 1 free
        outlet.LeftCount = 0;
        // Tray 2 of 3 with 1 on its way leaves no room.
        tray.ItemList[0].Count = 2;
        Frames(10);
        Assert.Equal(0, outlet.LeftCount); // 3 - 2 - 1: no room
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TrayRestockPressesTheTraysSequenceAtTheLevelsSpeedWhileTheTrayHasRoom()
    {
        Level();
        EventUnit_Inventory tray = Stock("托盘", 2, 1, run: true);
        EventUnit_Transport_Out outlet = Add<EventUnit_Transport_Out>();
        outlet.enabled = false;
        (outlet.AbleUse, outlet.ActiveCount, outlet.SerializationCount) = (true, 1, new List<int> { 0 });
        // The sequence presses the one outlet; it is disabled so the upgrade drives it.
        EventUnit_SerializationAction seq = Add<EventUnit_SerializationAction>();
        seq.enabled = false;
        seq.ActiveButtons = new List<EventUnit_Transport_Out> { outlet };
        // Level 2, but the cycle formula below uses the level minus one, unlike the _WS variant
        // above.
        LvUp_AutoAdd_SeaGod add = Upgraded<LvUp_AutoAdd_SeaGod>(2, a =>
        {
            (a.LvUpDelay, a.HoldSpeed_Base, a.HoldSpeed_PlusPerLv, a.HoldTime) = (1, 1, 1, 1);
            a.CompareInventory_In_ID = new List<string> { "托盘" };
            a.CompareInventory_Out_ID = new List<string>();
            a.CompareItemID_In = "托盘";
            a.CurrectSerialization = seq;
        });
        // 9 frames make 0.45 s, short of one 0.5 s cycle.
        Frames(9); // a cycle takes 1 / (1 + 1 * (2 - 1)) = 0.5 s
        Assert.Equal(0, outlet.LeftCount);
        Frames(2);
        // 11 frames (0.55 s) pass one cycle, and one press raises the outlet to 1.
        Assert.Equal(1, outlet.LeftCount);
        (outlet.LeftCount, tray.ItemList[0].Count) = (0, 2);
        // Tray 2 of 2.
        Frames(20);
        Assert.Equal(0, outlet.LeftCount); // the tray is full
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void HoldingOnTheGrillSpeedsItUpWhileItCooksAndTheShelfUpgradeGrowsTheShelves()
    {
        Level();
        Add<UI_MouseSpatula>();
        // The grill's only auto-change logic uses this event, which the test raises at 579.
        EventInfoData cooking = EventCenter.Instance.Cmd_ReturnCurrectEvent("烤肉中");
        EventUnit_AutoChange grill = Add<EventUnit_AutoChange>();
        grill.enabled = false;
        grill.AutoChangeList = new List<AutoChangeLogic> { new AutoChangeLogic { ChangeEvent = cooking } };
        Lvup_AutoChangeSpeedUp_SeaGod hold = Upgraded<Lvup_AutoChangeSpeedUp_SeaGod>(1, h =>
        {
            h.CurrectAutoChange = grill;
            h.SkillRate_Base = 1;
            h.SkillRatePerLv = 0.5f;
            h.PressEvent = new PremiseEventInfo { PremiseEventID = "按压肉饼" };
        });
        Frames(1);
        // The pointer enters with null event data before the button is held.
        hold.OnPointerEnter(null);
        Input.SetMouseButton(0, true);
        Frames(10);
        // 10 frames make 0.5 s.
        Assert.Equal(1, grill.ChangeSpeed); // nothing cooking: holding does nothing
        cooking.Active = true;
        Frames(10);
        Assert.Equal(2.5f, grill.ChangeSpeed); // 1 + 1 + 0.5 * level 1, after 0.3 s of holding
        Assert.True(hold.PressEvent.PremiseEvent.Active);
        Input.SetMouseButton(0, false);
        Frames(1);
        // One frame after release, the speed is back to 1.
        Assert.Equal(1, grill.ChangeSpeed);

        ShelvesManager_SeaGod shelves = Add<ShelvesManager_SeaGod>();
        // Total 4, with shelves of 2 and 3.
        shelves.TotalShelveCount = 4;
        shelves.ShelveList = new List<ShelveData> { new ShelveData { MaxCount = 2 }, new ShelveData { MaxCount = 3 } };
        // Level 2 with CurrectCount 1.
        Upgraded<LvUp_ShelveGrow_SeaGod>(2, g => { g.CurrectShelve = shelves; g.CurrectCount = 1; });
        Frames(1);
        // The total and each shelf grew by 2: 4 to 6, 2 to 4 and 3 to 5.
        Assert.Equal(6, shelves.TotalShelveCount);
        Assert.Equal(new[] { 4, 5 }, shelves.ShelveList.Select(x => x.MaxCount));
        Assert.Empty(Engine.Errors);
    }

    // --- job 6: the Flying Dutchman

    FlyingDutchman_Manager Dutchman(int trick, bool ws = false)
    {
        Level(3);
        // Quest time 999, three tutorial entries 飞天魔鬼教程1 to 3 at 603.
        Calc.SelectQuestData.QuestTime = 999;
        Calc.AllTeachStatus = new TeachStatus { TeachList = new[] { 1, 2, 3 }.Select(i => new TeachData { TeachID = "飞天魔鬼教程" + i }).ToList() };
        Add<LoadBar_Manager>().enabled = false;
        // Set by hand while the load bar manager is disabled.
        LoadBar_Manager.Instance.NowLoading = false;
        GameObject o = Off("飞天魔鬼");
        FlyingDutchman_Manager fd = ws ? o.AddComponent<FlyingDutchman_Manager_WS>() : o.AddComponent<FlyingDutchman_Manager>();
        fd.WaitingTime_Start = 1;
        // Only the one trick under test can be chosen.
        fd.SkillIDs = new List<int> { trick };
        fd.GlobalShake = o.AddComponent<Animator>();
        fd.EnterAudios = new List<AudioClip> { new AudioClip() };
        fd.GreenThunder_Prefab = Engine.Prefab("绿雷");
        foreach (int k in new[] { 1, 2, 3 })
        {
            // Writes the field named Skill0, then k, then the suffix, by reflection on
            // FlyingDutchman_Manager, so it also works for the _WS subclass. A wrong name makes
            // GetField return null and SetValue throw.
            void Set(string field, object v) => typeof(FlyingDutchman_Manager).GetField("Skill0" + k + field).SetValue(fd, v);
            Set("_CurrectSpine", Obj("技能" + k, o.transform).AddComponent<SkeletonGraphic>());
            Set("_Button", Obj("按钮" + k, o.transform));
            Set("_Event", new PremiseEventInfo { PremiseEventID = "飞天魔鬼技能" + k });
            // Two taps to drive him off; tricks 1 and 2 also charge for 2 s.
            Set("_ClickValue", 2);
            if (k < 3) Set("_ChargeTime", 2f);
        }
        // For tricks 2 and 3, the object unit is the Spine's own object.
        fd.Skill02_ObjUnit = fd.Skill02_CurrectSpine.gameObject;
        fd.Skill03_ObjUnit = fd.Skill03_CurrectSpine.gameObject;
        fd.ChangeMineUnit_Animator = (fd.ChangeMineUnit = Obj("改单", o.transform)).AddComponent<Animator>();
        fd.LeaveGuestUnitAnimator = (fd.LeaveGuestUnit = Obj("赶走标记", o.transform)).AddComponent<Animator>();
        fd.Guest_FlyingDutchman_Prefab = Engine.Prefab("魔鬼客人");
        // The guest prefab's GuestAction is disabled.
        fd.Guest_FlyingDutchman_Prefab.AddComponent<GuestAction>().enabled = false;
        // Four gears with IDs "0" to "3", each with its own grid, animator and event.
        fd.GearInfoList = Enumerable.Range(0, 4).Select(i => new SceneGearInfo
        {
            GearID = "" + i, GearGrid = Obj("工作台" + i), GearAni = Add<Animator>(), CurrectEvent = new PremiseEventInfo { PremiseEventID = "工作台事件" + i }
        }).ToList();
        // Each gear gets a stock of max 3; only gear "2" holds 2 items, so it is the only stocked
        // station.
        foreach (SceneGearInfo gear in fd.GearInfoList) Stock("台面" + gear.GearID, 3, gear.GearID == "2" ? 2 : 0).transform.SetParent(gear.GearGrid.transform);
        o.SetActive(true);
        return fd;
    }

    /// <summary>The green lights of the level's workstations, which the quest setup brings.</summary>
    static void Lights(int from, int to)
    {
        // Image objects for indices from up to to minus one; for example, Lights(0, 3) makes 0, 1
        // and 2.
        for (int i = from; i < to; i++) Obj("绿光元件_" + i).AddComponent<Image>();
    }

    /// <summary>
    /// The saved tutorial file under SaveDir; tests look for BeenTeach true in it.
    /// </summary>
    string Saved => System.IO.File.ReadAllText(System.IO.Path.Combine(SaveDir, "Save", "TeachData.json"));

    [Fact]
    public void DutchmanWaitsForFourWorkstationsThenAfterTheCooldownWipesTheCoinsOnTheTableAndSavesHisTutorial()
    {
        FlyingDutchman_Manager fd = Dutchman(1);
        CoinRangeInfo.Coin_Grid = Obj("Coin_Grid");
        // Four disabled coins under Coin_Grid.
        List<GuestAction_UI_Coin> coins = Enumerable.Range(0, 4).Select(i => Add<GuestAction_UI_Coin>("硬币", CoinRangeInfo.Coin_Grid.transform)).ToList();
        coins.ForEach(c => c.enabled = false);
        // Coin 0 is being collected and should survive the wipe.
        coins[0].Active = true; // being collected
        Lights(0, 3);
        // 40 frames make 2 s.
        Frames(40);
        Assert.Equal(0, fd.DutchmanStatus); // three stations only
        Lights(3, 4);
        // At most 2 s (40 frames).
        RunUntil(() => fd.Skill01_Phase == 2, 2); // the cooldown, then his entry
        Frames(1);
        Assert.True(fd.Skill01_Button.activeSelf);
        // ClickValue is 2, so one tap does not drive him off.
        fd.Cmd_Skill01_ButtonDown(); // one tap of two
        RunUntil(() => fd.Skill01_Phase == 3, 3);
        // Only the coin being collected is spared.
        Assert.Equal(new[] { false, true, true, true }, coins.Select(c => c.CoinDestory));
        // 22 frames make 1.1 s.
        Frames(22);
        Assert.Equal(0, fd.DutchmanStatus);
        Assert.False(fd.Skill01_Event.PremiseEvent.Active);
        Assert.Contains("\"BeenTeach\": true", Saved);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void WorkshopDutchmanOnMap2StrikesFirstAfterTwoSecondsWhateverHisStartDelay_WS()
    {
        FlyingDutchman_Manager fd = Dutchman(2, ws: true);
        // A 10 s start delay; the test expects the strike within 2.5 s regardless.
        fd.WaitingTime_Start = 10;
        // Map 2 of the workshop.
        WorkShop_Manager.Instance.NowSelectMap = 2;
        Guest(0, line: 1, orders: Line("沙拉"));
        Lights(0, 4);
        // At most 50 frames.
        RunUntil(() => fd.DutchmanStatus == 2, 2.5f);
        Assert.Equal(2, fd.DutchmanStatus);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void DutchmanChargesAtAWaitingGuestAndReplacesHisOrder()
    {
        FlyingDutchman_Manager fd = Dutchman(2);
        GuestAction guest = Guest(0, line: 1, orders: Line("沙拉"));
        Lights(0, 4);
        // At most 3 s.
        RunUntil(() => fd.Skill02_Phase == 2, 3);
        Assert.True(guest.GetComponentInChildren<GuestAction_UI_Order>().FlyingDutchman_Select);
        // Kept so the assert below can check that a new Order object replaced it.
        Order before = guest.GuestOrder;
        fd.Cmd_Skill02_ButtonDown(); // one tap of two does not drive him off
        // 41 frames make 2.05 s, past the 2 s charge.
        Frames(41);
        Assert.NotSame(before, guest.GuestOrder);
        Assert.Equal(new[] { "随机" }, guest.GuestOrder.Info.Select(i => i.OrderType)); // the only dish the scene can make
        Assert.False(guest.GetComponentInChildren<GuestAction_UI_Order>().FlyingDutchman_Select);
        Frames(22);
        Assert.Equal(0, fd.DutchmanStatus);
        Assert.Contains("\"BeenTeach\": true", Saved);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void DutchmanAsAGuestCutsTheQueueClearsAStationAndBlocksOneUntilTappedAway_WS()
    {
        FlyingDutchman_Manager fd = Dutchman(3, ws: true);
        GuestAction pushed = Guest(0, line: 1, orders: Line());
        Lights(0, 4);
        RunUntil(() => fd.DutchmanStatus == 3, 2);
        Frames(1);
        // The guest he spawned of himself.
        GuestAction ghost = fd.SelfGuest;
        Assert.Equal(2, pushed.GuestPhase);
        Assert.Same(ghost, Data.GuestLineList[1].GuestList[0]);
        // Its order holds 8 entries.
        Assert.Equal(8, ghost.GuestOrder.Info.Count); // a hard guest
        GuestAction marked = Guest(0, line: 2, orders: new[] { Line(), Line() });
        Frames(1);
        // The new guest is the one he marks to leave.
        Assert.Same(marked, fd.NeedLeaveGuest);
        Assert.True(fd.LeaveGuestUnitAnimator.GetCurrentAnimatorStateInfo(0).IsName("影响动画_等待"));
        marked.GuestPhase = 2; // served meanwhile: no longer marked
        Frames(1);
        Assert.True(fd.LeaveGuestUnitAnimator.GetCurrentAnimatorStateInfo(0).IsName("影响动画_隐藏"));

        fd.Cmd_Skill03_LetGuestLeave(); // the ghost's patience runs out three times
        // Its move speed rate is expected to double from 1.
        Assert.Equal(2, marked.MoveSpeedRate);
        // Gear 2's green light image is enabled.
        Assert.True(fd.GearInfoList[2].GreenLightImage.enabled); // the only stocked station
        fd.Cmd_Skill03_AllCleanEvent();
        // Gear 2's 2 items are cleared and its event is raised.
        Assert.Equal(0, fd.GearInfoList[2].ContantInventory[0].ItemList[0].Count);
        Assert.True(fd.GearInfoList[2].CurrectEvent.PremiseEvent.Active);
        fd.Cmd_Skill03_CreatAgain();
        // Destroying the ghost lets the trick go on to phase 5.
        UnityEngine.Object.Destroy(ghost.gameObject); // the ghost guest walks off
        Frames(3);
        Assert.Equal(5, fd.Skill03_Phase);
        Assert.True(fd.Skill03_Button.activeSelf);
        // Two taps, matching ClickValue 2.
        fd.Cmd_Skill03_ButtonDown();
        fd.Cmd_Skill03_ButtonDown();
        Frames(3);
        Assert.Equal(0, fd.DutchmanStatus);
        Assert.False(fd.Skill03_Event.PremiseEvent.Active);
        Assert.Contains("\"BeenTeach\": true", Saved);
        Assert.Empty(Engine.Errors);
    }
}

/// <summary>The wave's own animation: it rolls to the right across the guests.</summary>
public class WaveRoll : MonoBehaviour
{
    /// <summary>
    /// Moves 50 to the right each Update, whatever the frame time; at the tests' 0.05 s frames that
    /// is 1000 a second.
    /// </summary>
    void Update() => transform.position += new Vector3(50, 0, 0);
}
