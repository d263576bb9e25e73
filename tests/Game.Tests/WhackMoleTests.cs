// Whack-a-mole: a paid start, units popping on the clock and whacked for score, level-ups into the upgrade choice, the
// round's end, the upgrade skills and the tutorial flag. The game's Animator controllers are not here, so the host
// moves their states as they would: a hole's unit reaches "等待" once up and "默认" once back down (Run does that every
// frame), and the tests play the camera states ("场景_放大", "场景_等待") the controllers reach.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class WhackMoleTests : HostTest
{
    /// <summary>
    /// The manager under test; Build replaces it and every other field here, and xUnit makes a new
    /// test-class instance for each test, so nothing carries between tests.
    /// </summary>
    WhackMole_Manager M;
    WhackMole_EventManager E;
    WhackMole_LvUpManager L;
    WhackMole_ItemManager Items;
    WhackMole_HummerManager Hummers;
    /// <summary>
    /// Stays null unless Build is given a coin count or the tutorial test creates it, so tests that
    /// start a run without coins expect play to begin with no QuestData_Calculator present.
    /// </summary>
    QuestData_Calculator Data;
    LvUpLogic_PowerHummer Power;
    LvUpLogic_SPItemActiver Activer;
    /// <summary>
    /// The same list object is handed to the event manager as its HoleList and walked by Run each
    /// frame, so holes must be added to it rather than to a copy.
    /// </summary>
    readonly List<WhackMole_Hole> Holes = new List<WhackMole_Hole>();

    static Animator An(Transform p) => Obj("Animator", p).AddComponent<Animator>();
    static Text Tx(Transform p) => Obj("Text", p).AddComponent<Text>();
    static Image Im(Transform p) => Obj("Image", p).AddComponent<Image>();
    static GameObject[] Gos(Transform p, int n) => Enumerable.Range(0, n).Select(i => Obj("Art" + i, p)).ToArray();
    /// <summary>
    /// The red channel falls as 1, 0.5, 0.333…, so every entry differs and a test can tell which
    /// index an image's color came from.
    /// </summary>
    static Color[] Colors(int n) => Enumerable.Range(0, n).Select(i => new Color(1f / (i + 1), 1, 1, 1)).ToArray();

    // An upgrade whose level-0 entry carries its own description.
    static Mole_LvUpInfo Up(int id, int type, int premise = 0, int max = -1) => new Mole_LvUpInfo
    {
        Name = "U" + id, Describe = "D" + id, IDNum = id, Type = type, PremireLvUp = premise, MaxLv = max,
        NameLvInfo = new List<Mole_NameLvInfo> { new Mole_NameLvInfo { Lv = 0, Name = "N" + id, Describe = "L0 【X】" } }
    };

    // The whack-a-mole scene as its inspector holds it, activated at once like a scene load.
    void Build(int coins = -1)
    {
        // The pool is reached through a singleton that outlives a single test, so it is emptied
        // before the scene is built again.
        SingletonBase<BufferPoolManager>.GetInstance().Clear();
        GameObject root = Obj("Scene");
        // The root stays inactive while every reference is wired, so no component's Awake or Start
        // runs on a half-built scene; they all run at the SetActive(true) below.
        root.SetActive(false);
        Transform r = root.transform;
        // The default of -1 builds no coin data at all; only the payment test passes coins.
        if (coins >= 0)
        {
            Data = Obj("Data", r).AddComponent<QuestData_Calculator>();
            Data.Coin = coins;
        }
        Sound_Manager snd = Obj("Sound", r).AddComponent<Sound_Manager>();
        snd.SeUnit_Select = snd.gameObject.AddComponent<AudioSource>();
        snd.AudioUnitList = new List<AudioSource> { snd.SeUnit_Select, snd.gameObject.AddComponent<AudioSource>() };

        M = Obj("Manager", r).AddComponent<WhackMole_Manager>();
        // With these numbers the level-up test expects, at level 2, a target of 5, a pop interval
        // of 0.8 and a hole up-time of 1.5; QuestTime 4 sets when the round-end test sees the
        // clock run out.
        M.EventTime_Base = 1; M.EventTime_Min = 0.5f; M.EventTime_Rate = 0.1f; M.CreatCount_Base = 1; M.QuestTime = 4;
        M.ActiveTime = 2; M.ActiveTime_Min = 1; M.ActiveTime_Miuns = 0.5f; M.TheFinal_Base = 3; M.TheFinal_Rate = 2;
        M.GearAnimator = An(M.transform); M.GlobalCoinAnimator = An(M.transform); M.GetScoreAnimator = An(M.transform);
        M.GlobalCoin_Word = Tx(M.transform); M.GetScore_Show = Tx(M.transform);
        E = Obj("Events", r).AddComponent<WhackMole_EventManager>();
        // The manager and event manager point at each other, and the event manager shares Holes,
        // so holes added below are the ones it pops.
        E.Manager = M; M.EventManager = E; E.HoleList = Holes;
        // This event ID is the same 2 that the item activator's AbleItemList names, which is what
        // the activator test later sees popped.
        E.ActiveInfo.Add(new WhackMole_EventManager.WhackMoleEveniInfo { EventID = 2, EventRate = new Vector2Int(99, 99) });
        for (int i = 0; i < 3; i++)
        {
            WhackMole_Hole h = Obj("Hole" + i, r).AddComponent<WhackMole_Hole>();
            Transform t = h.transform;
            h.Manager = M; h.EventManager = E; h.HitButton = Obj("HitButton", t); h.AllHitBox = Gos(t, 2);
            h.HoleAnimator = An(t); h.UnitAnimator = An(t); h.PlanktonAnimator = An(t); h.HelmetAnimator = An(t);
            // One pair of art objects fills every sprite slot, so whichever unit type a hole
            // shows, it toggles the same two objects.
            h.AllImage = h.ShowSprite_Plankton = h.HitSprite_Plankton = h.ShowSprite_Karen = h.HitSprite_Karen =
                h.ShowSprite_PatrickStar = h.HitSprite_PatrickStar = h.ShowSprite_SuperStar = h.ShowSprite_IronFist =
                h.ShowSprite_Rocket = h.ShowSprite_Plankton_SeaUrchin = h.HitSprite_Plankton_SeaUrchin = Gos(t, 2);
            Holes.Add(h);
        }
        Items = Obj("Items", r).AddComponent<WhackMole_ItemManager>();
        Items.SuperStar = Items.gameObject.AddComponent<ItemEvent_SuperStar>();
        Items.SuperStar.Manager = M; Items.SuperStar.ActiveTime = 2; Items.SuperStar.EffectScoreRate = 1;
        Items.IronFist = Items.gameObject.AddComponent<ItemEvent_IronFist>();
        Items.IronFist.Manager = M; Items.IronFist.EventManager = E; Items.IronFist.ActiveTime = 1;
        WhackMole_Table table = Obj("Table", r).AddComponent<WhackMole_Table>();
        table.TableAnimator = An(table.transform);
        Hummers = Obj("Hummers", r).AddComponent<WhackMole_HummerManager>();
        Hummers.Manager = M; Hummers.Hummer_Grid = Hummers.transform;
        // The hammer is a prefab that is registered under a resource path instead of placed in the
        // scene, so the hammer manager can create hammers from it after activation.
        GameObject hummer = Engine.Prefab("Hummer");
        WhackMole_Hummer hu = hummer.AddComponent<WhackMole_Hummer>();
        hu.HummerAnimator = hummer.AddComponent<Animator>();
        hu.PowerHummerImage = Obj("Bar", hummer.transform);
        hu.PowerHummerTime_Show = hu.PowerHummerImage.AddComponent<Image>();
        Resources.Register("Prefab/锤子预制体", hummer);

        // The skill logics sit on the upgrade manager's object before it, so their Start fetches their upgrades
        // before its Start resets them.
        GameObject lv = Obj("LvUp", r);
        Transform lt = lv.transform;
        Power = lv.AddComponent<LvUpLogic_PowerHummer>();
        // Both effect IDs name upgrade 11, whose premise is this skill's ID 1; BaseActiveCount 2
        // is the "2" the power test reads, and speed base 2 with time base 1 give the 2x rate that
        // ends after one second.
        Power.LvUpID = 1; Power.LvUpID_Effect = Power.LvUpID_Time = 11; Power.BaseActiveCount = 2; Power.Manager = M;
        Power.EffectSpeed_Base = 2; Power.EffectSpeed_LvRate = 0.5f; Power.EffectTime_Base = 1; Power.HummerManager = Hummers;
        Power.Cycle = Engine.Prefab("Ring");
        Power.Cycle.AddComponent<LvUp_SubLogic_PowerHummer_TimeShow>().TimerShow = Power.Cycle.AddComponent<Image>();
        LvUpLogic_IronFist fist = lv.AddComponent<LvUpLogic_IronFist>();
        // Each skill's effect and count IDs point at the follow-up upgrade (21, 31, 41, 51) whose
        // premise is that skill's own ID.
        fist.LvUpID = 2; fist.LvUpID_Effect = fist.LvUpID_Count = 21; fist.BaseActiveCount = 1;
        fist.IronFistLogic = Items.IronFist; fist.IronFistUnit = Obj("FistBar", lt);
        LvUpLogic_SuperStar star = lv.AddComponent<LvUpLogic_SuperStar>();
        star.LvUpID = 3; star.LvUpID_Effect = star.LvUpID_Count = 31; star.BaseActiveCount = 1; star.StarLogic = Items.SuperStar;
        LvUpLogic_TimeUpButton time = lv.AddComponent<LvUpLogic_TimeUpButton>();
        // UpTime 3 is the amount the time-up skill is expected to move QuestTimer by, which the
        // skills test checks as the timer falling below -2.
        time.LvUpID = 4; time.LvUpID_Count = 41; time.BaseActiveCount = 1; time.Manager = M; time.UpTime = 3;
        Activer = lv.AddComponent<LvUpLogic_SPItemActiver>();
        Activer.LvUpID = 5; Activer.LvUpID_Effect = 51; Activer.BaseActiveCount = 1; Activer.EffectCount_Base = 2;
        Activer.AbleItemList = new List<int> { 2 }; Activer.Manager = M; Activer.EventManager = E;

        L = lv.AddComponent<WhackMole_LvUpManager>();
        L.Manager = M;
        // Upgrades 1–5 are type-0 picks, each with a type 1 or 2 follow-up capped at level 3 that
        // requires it; 99 is a type-3 entry with no premise, capped at 2. Browse(0) looks for a
        // type-0 card.
        L.LvUpList = new List<Mole_LvUpInfo> { Up(1, 0), Up(2, 0), Up(3, 0), Up(4, 0), Up(5, 0), Up(11, 1, 1, 3),
            Up(21, 2, 2, 3), Up(31, 1, 3, 3), Up(41, 2, 4, 3), Up(51, 1, 5, 3), Up(99, 3, 0, 2) };
        L.LvUpPanel = Obj("Panel", r);
        L.LvUpPanelAnimator = An(lt); L.SkipButtonAnimator = An(lt); L.SceneAnimator = An(lt); L.TableAnimator = An(lt);
        L.InfoShowAnimator = An(lt); L.LvUpInfo_Name_Show = Tx(lt); L.LvUpInfo_Describe_Show = Tx(lt);
        // One point per card, with the middle point used by the card that Browse reads as
        // SelectButton.
        L.CreatPoints = new[] { new Vector2(-300, 0), new Vector2(0, 0), new Vector2(300, 0) };
        L.IconMoveTime = 0.2f;
        for (int i = 0; i < 3; i++)
        {
            WhackMole_LvUpButton c = Obj("Card" + i, L.LvUpPanel.transform).AddComponent<WhackMole_LvUpButton>();
            Transform t = c.transform;
            c.Manager = L; c.ClickRange = Im(t); c.NameInfo = Tx(t); c.IconInfoList = new[] { Im(t) };
            c.IconUnitList = Gos(t, 7); c.BlockUnit = Obj("Block", t); c.SelectChangeColor = Colors(2);
            c.LvUpMarkInfo = Obj("Mark", t); c.ChangeIcon = Obj("Change", t); c.SelectConfirmMark = Obj("Confirm", t);
            c.IconAnimator = An(t);
            L.LvUpIcon.Add(c);
            L.LvUpIconUnits.Add(c.gameObject);
        }
        // Two pick slots; the payment test expects slot 1 to be locked once play starts, so a
        // single pick fills the open slots and the next choice offers replacement.
        for (int i = 0; i < 2; i++)
        {
            WhackMole_SelectLvUp s = Obj("Slot" + i, r).AddComponent<WhackMole_SelectLvUp>();
            Transform t = s.transform;
            s.Manager = L; s.CurrectCount = i; s.BackgroundIcon = Im(t); s.Locking = Im(t); s.Icon = Obj("Icon", t);
            s.IconUnitList = Gos(t, 7); s.SpriteList = new[] { Im(t) }; s.ChangeIcon = Obj("Change", t);
            s.LvUpIcon = Obj("LvUp", t); s.LockingColors = Colors(3); s.SelectAnimator = An(t);
            L.SelectLvUpIcons.Add(s);
        }
        // Three skill icons, filled in pick order: Pick returns the icon at the index of the
        // newest pick.
        for (int i = 0; i < 3; i++)
        {
            WhackMole_LvUpActive a = Obj("Skill" + i, r).AddComponent<WhackMole_LvUpActive>();
            Transform t = a.transform;
            a.Manager = L; a.ArtUnit = Obj("Art", t); a.IconUnits = new List<Image> { Im(t) };
            a.IconUnitList = Gos(t, 7).ToList(); a.IconColor = Colors(2); a.ChanceShow = Tx(t);
            a.ClickAnimator = An(t); a.TableAnimator = An(t);
            L.ActiveLvUpIcons.Add(a);
        }
        root.SetActive(true);
        // This first run lets every Start execute and checks no error was logged while wiring took
        // effect.
        Run(0.1f);
    }

    // Frames, with each hole's unit animator moving as its controller would.
    void Run(float seconds)
    {
        // Steps are fixed at 0.05 s, and the small tolerance stops float drift from adding a step:
        // Run(0.1f) gives exactly two frames, not a third at t≈0.0999.
        for (float t = 0; t < seconds - 1e-4f; t += 0.05f)
        {
            foreach (WhackMole_Hole h in Holes)
            {
                // States are set before the frame, so the hole sees its unit already in the
                // expected state on that frame.
                if (h.Active_Type == 1) h.UnitAnimator.Play("等待");
                if (h.Active_Type == 3) h.UnitAnimator.Play("默认");
            }
            Engine.Frame(0.05f);
        }
        // Any error the engine logged during these frames fails the test here.
        Assert.Empty(Engine.Errors);
    }

    void RunUntil(Func<bool> done, float max = 6)
    {
        // done is checked before each 0.05 s step, so an already-true condition runs no frames;
        // max caps the wait in seconds.
        for (float t = 0; !done(); t += 0.05f)
        {
            Assert.True(t < max, "timed out");
            Run(0.05f);
        }
    }

    // The start button, then the entry animation reaching its zoomed state.
    void StartRun()
    {
        M.Cmd_GameStart();
        // The gear animator's zoom state is what moves the game from state 1 to 2; the test plays
        // it directly.
        M.GearAnimator.Play("场景_放大");
        Run(0.1f);
        Assert.Equal(2, M.GameState);
    }

    // Scores the level's target, waits for the level-up's holes and the upgrade panel, then the camera's wait state.
    void ToChoice()
    {
        // Scoring the whole current target at once forces a level-up; state 5 comes only after the
        // popped holes go down.
        M.Cmd_GetScore(M.TheFinal);
        RunUntil(() => M.GameState == 5);
        Run(0.05f);
        L.SceneAnimator.Play("场景_等待");
        Run(0.15f);
        Assert.Equal(2, L.RoguePhase);
    }

    // Browses the carousel until the middle card offers an upgrade of the given type.
    WhackMole_LvUpButton Browse(int type)
    {
        while (L.SelectButton.Info.Type != type)
        {
            // One selection change per loop, then 0.3 s so the 0.2 s icon move finishes before the
            // middle card is read again.
            L.Cmd_ChangeSelection(4);
            Run(0.3f);
        }
        return L.SelectButton;
    }

    // A free hole pops the given unit, as the pop clock does.
    WhackMole_Hole Pop(int type)
    {
        // First throws when every hole is busy or cooling down, which fails the calling test.
        WhackMole_Hole h = Holes.First(x => x.Active_Type == 4 && x.CoolDown <= 0);
        h.UnitType = type;
        h.Cmd_ActiveConfirm();
        return h;
    }

    // Applies picks as a taken upgrade does (Cmd_LvUpInfoConfirm binds the skill icons).
    WhackMole_LvUpActive Pick(int id)
    {
        // The info is added before confirming, so Cmd_LvUpInfoConfirm binds icons from a list that
        // already includes it.
        L.NowSelectLvUp.Add(L.Cmd_GetCurrectInfo(id));
        L.Cmd_LvUpInfoConfirm();
        return L.ActiveLvUpIcons[L.NowSelectLvUp.Count - 1];
    }

    [Fact]
    public void Start_PaysHundredCoins_PlaysTheEntry_ThenPlays_AndRefusesExactlyHundred()
    {
        Build(coins: 100);
        M.Cmd_GameStart();
        // Exactly 100 coins is refused: the state stays 0 and the balance is untouched.
        Assert.Equal(0, M.GameState);
        Assert.Equal(100, Data.Coin);

        Data.Coin = 150;
        M.Cmd_GameStart();
        Assert.Equal(50, Data.Coin);
        Assert.Equal("-100", M.GlobalCoin_Word.text);
        Assert.Equal(1, M.GameState);
        Assert.True(M.GearAnimator.GetBool("Active"));
        Assert.True(L.SelectLvUpIcons[1].Locking.enabled);
        // Half a second without the zoom state keeps the game in state 1; play waits for the
        // animation.
        Run(0.5f);
        Assert.Equal(1, M.GameState);
        M.GearAnimator.Play("场景_放大");
        Run(0.1f);
        Assert.Equal(2, M.GameState);
        // Starting again during play charges nothing.
        M.Cmd_GameStart();
        Assert.Equal(50, Data.Coin);
    }

    [Fact]
    public void Clock_PopsUnits_AndHitsScoreByType()
    {
        Build();
        StartRun();
        var hits = new List<int>();
        E.HitEvent.AddListener(hits.Add);
        // With a pop interval of 1 s nothing has popped by 0.8 s; the next 0.2 s brings exactly
        // one unit up.
        Run(0.8f);
        Assert.All(Holes, h => Assert.Equal(4, h.Active_Type));
        Run(0.2f);
        WhackMole_Hole up = Holes.Single(h => h.Active_Type == 1 || h.Active_Type == 2);
        Assert.True(up.HitButton.activeSelf);
        up.Cmd_ButtonDown_Hit();
        Assert.Equal(1, M.NowScore);
        Assert.Equal("+1!", M.GetScore_Show.text);
        Assert.Equal(3, up.Active_Type);
        // The hole is already going down (type 3), so a second hit scores nothing.
        up.Cmd_ButtonDown_Hit();
        Assert.Equal(1, M.NowScore);

        WhackMole_Hole karen = Pop(7);
        // Unit type 7 needs two hits: the first scores nothing, the second adds 5 (1 to 6).
        karen.Cmd_ButtonDown_Hit();
        Assert.Equal(1, M.NowScore);
        karen.Cmd_ButtonDown_Hit();
        Assert.Equal(6, M.NowScore);
        // Type 14 adds 2, taking the score from 6 to 8.
        Pop(14).Cmd_ButtonDown_Hit();
        Assert.Equal(8, M.NowScore);
        // Lets the hit holes go back down so Pop can find a free one.
        Run(0.1f);
        // Type 1 costs 10, but the score stops at 0 from 8 while the popup still shows "-10!".
        Pop(1).Cmd_ButtonDown_Hit();
        Assert.Equal(0, M.NowScore);
        Assert.Equal("-10!", M.GetScore_Show.text);
        // One entry per unit, with its type; the karen's scoreless first hit adds none.
        Assert.Equal(new[] { 0, 7, 14, 1 }, hits);
    }

    [Fact]
    public void Helmet_MakesPatrickTakeTwoHits_AndIsUsedUp()
    {
        Build();
        StartRun();
        M.Cmd_GetScore(2);
        // A helmet is spent when the type-1 unit pops, not when it is hit.
        Items.HelmetCount = 1;
        WhackMole_Hole patrick = Pop(1);
        Assert.Equal(0, Items.HelmetCount);
        // The helmeted first hit costs nothing and leaves the unit up; only the second takes the 2
        // points.
        patrick.Cmd_ButtonDown_Hit();
        Assert.Equal(2, M.NowScore);
        Assert.Equal(1, patrick.Active_Type);
        patrick.Cmd_ButtonDown_Hit();
        Assert.Equal(0, M.NowScore);
        Run(0.1f);
        // With no helmet left, the next type-1 pop has a hit count of 1.
        Assert.Equal(1, Pop(1).HitCount);
    }

    [Fact]
    public void ReachingTheTarget_LevelsUp_AndOpensTheChoiceOnceTheHolesAreDown()
    {
        Build();
        StartRun();
        Run(1.2f);
        Assert.Contains(Holes, h => h.Active_Type == 2);
        // 3 is the level-1 target (TheFinal_Base), so this one call levels up.
        M.Cmd_GetScore(3);
        Run(0.05f);
        Assert.Equal(2, M.QuestLv);
        Assert.Equal(0, M.NowScore);
        Assert.Equal(5, M.TheFinal);
        Assert.Equal(0.8f, M.EventTime, 4);
        Assert.All(Holes, h => Assert.Equal(1.5f, h.ActiveTime));
        Assert.Equal(4, M.GameState);
        // The game holds state 4 while a hole is still up, and the panel stays hidden until state
        // 5.
        Run(1.0f);
        Assert.Equal(4, M.GameState);
        Assert.False(L.LvUpPanel.activeSelf);
        RunUntil(() => M.GameState == 5);
        Run(0.05f);
        Assert.True(L.LvUpPanel.activeSelf);
        Assert.Equal(1, L.RoguePhase);
        // The three cards must offer three different upgrades.
        Assert.Equal(3, L.LvUpIcon.Select(c => c.Info).Distinct().Count());
    }

    [Fact]
    public void RoundEndsOnTime_AfterTheHolesAreDown()
    {
        Build();
        StartRun();
        // QuestTime 4 with no scoring ends the round: state 3 at level 1, then state 0 once the
        // holes are idle and the gear stops.
        RunUntil(() => M.GameState != 2);
        Assert.Equal(3, M.GameState);
        Assert.Equal(1, M.QuestLv);
        RunUntil(() => M.GameState == 0);
        Assert.All(Holes, h => Assert.Equal(4, h.Active_Type));
        Assert.False(M.GearAnimator.GetBool("Active"));
    }

    [Fact]
    public void PickingAnUpgrade_TakesTwoPresses_BindsItsSkill_AndReturnsToPlay()
    {
        Build();
        StartRun();
        ToChoice();
        WhackMole_LvUpButton card = Browse(0);
        Mole_LvUpInfo info = card.Info;
        Assert.Equal("N" + info.IDNum, L.LvUpInfo_Name_Show.text);
        Assert.Equal("L0 2", L.LvUpInfo_Describe_Show.text);
        // The first press only marks the card; the pick is taken on the second.
        card.Cmd_ButtonDown_LvUp();
        Assert.Empty(L.NowSelectLvUp);
        card.Cmd_ButtonDown_LvUp();
        Assert.Equal(new[] { info }, L.NowSelectLvUp);
        Assert.Equal(3, L.RoguePhase);
        Assert.Equal(info.IDNum, L.ActiveLvUpIcons[0].CurrectLogic.LvUpID);
        Assert.True(L.ActiveLvUpIcons[0].ArtUnit.activeSelf);
        Assert.True(L.SelectLvUpIcons[0].Icon.activeSelf);
        // After 1.1 s the panel is closed and the camera is in its return state; playing the zoom
        // state resumes play and resets the phase to 0.
        Run(1.1f);
        Assert.False(L.LvUpPanel.activeSelf);
        Assert.True(L.SceneAnimator.GetCurrentAnimatorStateInfo(0).IsName("场景_返回游戏"));
        L.SceneAnimator.Play("场景_放大");
        Run(0.1f);
        Assert.Equal(2, M.GameState);
        Assert.Equal(0, L.RoguePhase);
    }

    [Fact]
    public void FullSlots_ReplaceThePickInPlace_AndSkipLeavesThePicks()
    {
        Build();
        StartRun();
        ToChoice();
        WhackMole_LvUpButton card = Browse(0);
        card.Cmd_ButtonDown_LvUp();
        card.Cmd_ButtonDown_LvUp();
        Run(1.1f);
        L.SceneAnimator.Play("场景_放大");
        Run(0.1f);

        ToChoice();
        card = Browse(0);
        Mole_LvUpInfo info = card.Info;
        // With the open slots filled by the first pick, the card is in mode 3, and its press waits
        // for a slot to be chosen for the swap.
        Assert.Equal(3, card.SelectMode);
        card.Cmd_ButtonDown_LvUp();
        Assert.True(L.SelectChange);
        // Swapping into slot 0 replaces the earlier pick, so the list still holds a single entry,
        // now the new one.
        L.SelectLvUpIcons[0].Cmd_ButtonDown_Change();
        Assert.Equal(new[] { info }, L.NowSelectLvUp);
        Assert.Equal(3, L.RoguePhase);
        Run(1.1f);
        L.SceneAnimator.Play("场景_放大");
        Run(0.1f);

        ToChoice();
        // Skipping keeps the current picks and ends the choice just as a pick does.
        L.Cmd_SkipSelection();
        Assert.Equal(new[] { info }, L.NowSelectLvUp);
        Assert.Equal(3, L.RoguePhase);
    }

    [Fact]
    public void PowerHammer_SpendsACharge_SpeedsTheHammer_AndASecondChargeLastsItsFullTime()
    {
        Build();
        StartRun();
        WhackMole_LvUpActive icon = Pick(1);
        // One frame lets the icon show its charge count.
        Run(0.05f);
        Assert.Equal("2", icon.ChanceShow.text);
        // The charge is spent at once; the hammer speed-up starts on the next frame and adds the
        // timer ring under the icon.
        icon.Cmd_ButtonDown_Active();
        Assert.Equal(1, Power.ActiveCount);
        Run(0.05f);
        Assert.True(Hummers.PowerHummerMode);
        Assert.Equal(2f, Hummers.SpeedUpRate);
        Assert.NotNull(icon.GetComponentInChildren<LvUp_SubLogic_PowerHummer_TimeShow>());
        // One second (EffectTime_Base) ends the effect, restores the rate to 1 and removes the
        // ring.
        Run(1.0f);
        Assert.False(Hummers.PowerHummerMode);
        Assert.Equal(1f, Hummers.SpeedUpRate);
        Assert.Null(icon.GetComponentInChildren<LvUp_SubLogic_PowerHummer_TimeShow>());

        icon.Cmd_ButtonDown_Active();
        Run(0.5f);
        Assert.True(Hummers.PowerHummerMode);
        Assert.Equal(0, Power.ActiveCount);
        // With no charges left the icon takes its second color.
        Assert.Equal(icon.IconColor[1], icon.IconUnits[0].color);
    }

    [Fact]
    public void Skills_TimeUpStarAndFist_RunTheirEffects_AndNotOutsidePlay()
    {
        Build();
        StartRun();
        WhackMole_LvUpActive time = Pick(4), star = Pick(3), fist = Pick(2);
        Run(0.5f);
        time.Cmd_ButtonDown_Active();
        // Each press of the time skill must leave the quest timer below -2.
        Assert.True(M.QuestTimer < -2);
        time.Cmd_ButtonDown_Active();
        Assert.True(M.QuestTimer < -2);

        // The star's EffectScoreRate of 1 makes a type-0 hit worth 2 instead of 1.
        star.Cmd_ButtonDown_Active();
        Assert.Equal(1f, M.ScoreRate);
        Pop(0).Cmd_ButtonDown_Hit();
        Assert.Equal(2, M.NowScore);

        WhackMole_Hole patrick = Pop(1), plankton = Pop(0);
        Run(0.1f);
        // One fist charge knocks down the plankton but leaves the type-1 unit up.
        fist.Cmd_ButtonDown_Active();
        Assert.Equal(0, fist.CurrectLogic.ActiveCount);
        Run(0.1f);
        Assert.NotEqual(2, plankton.Active_Type);
        Assert.Equal(2, patrick.Active_Type);
        // The fist's hit (+2 under the star) reached the target: in the level-up a recharged skill stays unused.
        Assert.Equal(2, M.QuestLv);
        Assert.Equal(4, M.GameState);
        L.Cmd_LvUpInfoConfirm();
        star.Cmd_ButtonDown_Active();
        Assert.Equal(1, star.CurrectLogic.ActiveCount);
    }

    [Fact]
    public void ItemActivator_TurnsPopsIntoASuperStar()
    {
        Build();
        StartRun();
        var pops = new List<int>();
        E.CreatEvent.AddListener(pops.Add);
        // Activating spends the only charge and turns the activator on.
        Pick(5).Cmd_ButtonDown_Active();
        Assert.True(Activer.Active);
        Assert.Equal(0, Activer.ActiveCount);
        RunUntil(() => pops.Count == 3, 4);
        // The first two pops stay type 0 and the third becomes event 2, the activator's allowed
        // item.
        Assert.Equal(new[] { 0, 0, 2 }, pops);
    }

    [Fact]
    public void MoleTutorial_IsMarkedTaughtAndSaved_OnceItsEventsMatch()
    {
        GameObject go = Obj("Teach");
        // As in Build, the object is wired while inactive so the tutorial component starts with
        // its data and events in place.
        go.SetActive(false);
        Data = go.AddComponent<QuestData_Calculator>();
        TeachData teach = new TeachData { TeachID = "打地鼠教程" };
        Data.AllTeachStatus = new TeachStatus { TeachList = new List<TeachData> { teach } };
        go.AddComponent<EventCenter>();
        Teach_EventConfirm_Mole t = go.AddComponent<Teach_EventConfirm_Mole>();
        t.CurrectEvents = new List<PremiseEventInfo> { new PremiseEventInfo { PremiseEventID = "打地鼠完成", PremiseEventStatus = true } };
        go.SetActive(true);
        // Two frames with the required event inactive must leave the tutorial untaught.
        Frames(2);
        Assert.False(teach.BeenTeach);
        EventCenter.Instance.Cmd_ReturnCurrectEvent("打地鼠完成").Active = true;
        // One frame after the event turns active, the tutorial is marked taught and the teach data
        // is written to the save folder.
        Frames(1);
        Assert.True(teach.BeenTeach);
        string saved = File.ReadAllText(Path.Combine(SaveDir, "Save", "TeachData.json"));
        Assert.Contains("打地鼠教程", saved);
        // After the save the component disables itself.
        Frames(2);
        Assert.False(t.enabled);
        Assert.Empty(Engine.Errors);
    }
}
