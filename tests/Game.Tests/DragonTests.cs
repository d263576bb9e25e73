// The dragon mini-game: steering and jumping, group spawns and scrolling, hits (score, combo, HP, fire stone, coin) and
// the end of a run. Runs start as the scene's start button does, from the ready state of its first frame.
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DragonTests : HostTest
{
    /// <summary>
    /// Set by Scene, which every test calls first, so each test works on its own manager, dragon,
    /// body and audio source.
    /// </summary>
    Dragon_Manager M;
    Dragon_Action A;
    Rigidbody2D Body;
    /// <summary>
    /// The source that Dragon_Audio is given; its lastOneShot shows which clip the latest sound
    /// played.
    /// </summary>
    AudioSource Audio;

    // The manager (with the speed button and the audio holder) and the dragon, as the scene holds them.
    void Scene(int mode = 1)
    {
        GameObject game = Obj("DragonGame");
        // The object stays inactive while its components and fields are set, so the components are
        // activated only once SetActive(true) runs with every value in place.
        game.SetActive(false);
        M = game.AddComponent<Dragon_Manager>();
        M.DragonAnimator = game.AddComponent<Animator>();
        // These are the numbers the asserts rely on: HP 3 falls to 2 on a fire hit, speed 4 is the
        // scroll rate in units per second and halves to 2 with SpeedDownRate 0.5 for SpeedDownTime
        // 2 s (40 frames), ComboTime 1 s is 20 frames, and FireStoneEffectTime 10 gives a HUD fill
        // of 9.95 / 10 = 0.995 after one 0.05 s frame.
        M.HP_Base = 3;
        M.MoveSpeed_Base = 4;
        M.SpeedDownRate = 0.5f;
        M.SpeedDownTime = 2;
        M.ComboTime = 1;
        M.FireStoneEffectTime = 10;
        M.CreatSpeed_Now = 0.5f;
        game.AddComponent<Dragon_SpeedUpButton>();
        Audio = game.AddComponent<AudioSource>();
        game.AddComponent<Dragon_Audio>().Player_Setting = Audio;
        game.SetActive(true);

        GameObject dragon = Obj("Dragon");
        dragon.SetActive(false);
        A = dragon.AddComponent<Dragon_Action>();
        A.UnitRigidBody = Body = dragon.AddComponent<Rigidbody2D>();
        A.ActionLogicMode = mode;
        // Bar mode places ActionUnit between these two points: a bar value of 1 puts it at the
        // High point's y of 4.
        A.MovePoints = new[] { Obj("Low").transform, Obj("High").transform };
        A.MovePoints[0].position = new Vector3(0, -4, 0);
        A.MovePoints[1].position = new Vector3(0, 4, 0);
        A.ActionUnit = Obj("Target").transform;
        A.FollowPoint = dragon.transform;
        // FollowPoint moves toward its target at 10 units/s, so one 0.05 s frame moves it 0.5, the
        // figure checked in both mode tests.
        A.MoveSpeed = 10;
        A.ActionBar = Add<Scrollbar>("Bar");
        A.ActionButton = Obj("JumpButton");
        // The jump test expects the velocity to become exactly this value, not to have it added.
        A.UnitUpForce = new Vector2(0, 300);
        A.GravityScale = 3;
        A.JumpAudio = new AudioClip();
        dragon.SetActive(true);
    }

    // The scene's first frame makes the game ready; the start button's call begins the run.
    void StartRun()
    {
        // One frame leaves the game ready (GameStatus 1, as the last test checks); Cmd_GameStart
        // then moves it to 2, the state of play.
        Frames(1);
        M.Cmd_GameStart();
    }

    // A flying unit with its hit logic; a prefab asset when asPrefab, else a scene object.
    static Dragon_HitUnit Unit(int hitType, int objectType, bool asPrefab = false)
    {
        GameObject go = asPrefab ? Engine.Prefab("Unit" + hitType) : Obj("Unit" + hitType);
        // A prefab stays active as a template for Instantiate; a scene object stays inactive until
        // its parts are added and is switched on at the end.
        go.SetActive(asPrefab);
        Dragon_FlyUnit fly = go.AddComponent<Dragon_FlyUnit>();
        fly.ObjectType = objectType;
        // The scroll test sees units move left at 4 units per second.
        fly.MoveWay = new Vector3(-2, 0, 0);
        fly.UnitRigid = go.AddComponent<Rigidbody2D>();
        Dragon_HitUnit hit = go.AddComponent<Dragon_HitUnit>();
        hit.Owner = fly;
        // Hit types as these tests use them: 0 scores, 1 is a combo ring, 2 is fire, 3 a fire
        // stone, 4 heals and 5 is a coin; each test gives objectType the same number.
        hit.HitType = hitType;
        hit.CurrectAnimator = go.AddComponent<Animator>();
        hit.HitAudio = new AudioClip();
        go.SetActive(true);
        return hit;
    }

    // What physics would pass to OnTriggerEnter2D: the dragon's hit zone or the screen's range boundary.
    static Collider2D Zone(string tag)
    {
        GameObject z = Obj(tag);
        // The tag is what the hit logic checks: "HitZone" applies the unit's effect, while "Range"
        // removes the unit without it.
        z.tag = tag;
        return z.AddComponent<Collider2D>();
    }

    [Fact]
    public void JumpModeTurnsGravityOnInPlayJumpsUnlessHeldAndStopsOutsidePlay()
    {
        Scene();
        StartRun();
        // A further frame lets the dragon react to play before the button and gravity are checked.
        Frames(1);
        Assert.True(A.ActionButton.activeSelf);
        Assert.Equal(3, Body.gravityScale);

        // The downward velocity set first shows that a jump replaces the velocity instead of
        // adding 300 to it.
        Body.velocity = new Vector2(0, -50);
        A.Cmd_ButtonDown_UnitAddForce();
        Assert.Equal(new Vector2(0, 300), Body.velocity);
        Assert.Same(A.JumpAudio, Audio.lastOneShot);

        // A combo ring holds the dragon at its height: no jumps, no gravity, then gravity again.
        A.ForcePos = new Vector2(0, 2);
        // 0.75 is the value a ring hit sets, as the combo test shows; while it runs, a press
        // leaves the velocity at its last (0, 300).
        A.ForcePosTimer = 0.75f;
        A.Cmd_ButtonDown_UnitAddForce();
        Assert.Equal(new Vector2(0, 300), Body.velocity);
        Frames(1);
        Assert.Equal(0, Body.gravityScale);
        Assert.Equal(0.5f, A.FollowPoint.position.y, 3);
        // With the frame before, 16 frames of 0.05 s make 0.8 s, which outlasts the 0.75 s timer,
        // so gravity 3 returns.
        Frames(15);
        Assert.Equal(0, A.ForcePosTimer);
        Assert.Equal(3, Body.gravityScale);

        // Status 3 is the end of a run, as the last test shows; outside play the dragon stops and
        // loses its gravity and jump button.
        M.GameStatus = 3;
        Frames(1);
        Assert.Equal(new Vector2(0, 0), Body.velocity);
        Assert.Equal(0, Body.gravityScale);
        Assert.False(A.ActionButton.activeSelf);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void BarModeMovesTheDragonAlongItsPointsOnlyInPlay()
    {
        Scene(0);
        StartRun();
        Frames(1);
        // The bar's top end; the next frame puts ActionUnit at the High point.
        A.ActionBar.value = 1;
        Frames(1);
        Assert.True(A.ActionBar.enabled);
        Assert.Equal(4, A.ActionUnit.position.y, 3);
        Assert.Equal(0.5f, A.FollowPoint.position.y, 3); // 10 units/s for one 0.05 s frame

        // Status 0 is outside play: the bar is disabled and set back to its middle value.
        M.GameStatus = 0;
        Frames(1);
        Assert.False(A.ActionBar.enabled);
        Assert.Equal(0.5f, A.ActionBar.value);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void GroupPatternSpawnsAtItsPointsInTurnAndUnitsScroll()
    {
        Scene();
        GameObject go = Obj("Creator");
        go.SetActive(false);
        Dragon_FlyUnitCreator creator = go.AddComponent<Dragon_FlyUnitCreator>();
        creator.CreatPoints = new[] { Obj("P0").transform, Obj("P1").transform };
        creator.CreatPoints[0].position = new Vector3(10, -2, 0);
        creator.CreatPoints[1].position = new Vector3(10, 2, 0);
        creator.CreatUnits = new[] { Unit(0, 0, true).gameObject };
        creator.Units_Grid = Obj("Units").transform;
        // A base fire-stone time of 100 s keeps stones out of this short run, so only the group's
        // units reach Units_Grid.
        creator.FireStone_CreatTime_Base = 100;
        creator.EventList.Add(new Dragon_FlyUnitCreator.DragonGroupEventInfo { EventString = "1_0_1/0_0_2", KeepTime = 100 });
        go.SetActive(true);
        StartRun();

        Frames(3, 0.25f); // picks the group, then 0.5 s (CreatSpeed_Now × 1): the first unit at point 1
        Assert.Equal(1, creator.Units_Grid.childCount);
        Transform first = creator.Units_Grid.GetChild(0);
        Assert.Equal(new Vector3(10, 2, 0), first.position);

        Frames(4, 0.25f); // 1 s more (× 2): the second at point 0; the first scrolled 4 units/s meanwhile
        Assert.Equal(2, creator.Units_Grid.childCount);
        Assert.Equal(new Vector3(10, -2, 0), creator.Units_Grid.GetChild(1).position);
        // 10 − 4 units/s × 1 s = 6: the four 0.25 s frames after the spawn are the whole time it
        // has scrolled.
        Assert.Equal(6, first.position.x, 3);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void FireStonesSpawnOnTheirOwnClockDuringPlay()
    {
        Scene();
        GameObject go = Obj("Creator");
        go.SetActive(false);
        Dragon_FlyUnitCreator creator = go.AddComponent<Dragon_FlyUnitCreator>();
        creator.CreatPoints = new[] { Obj("P0").transform };
        creator.CreatUnits = new[] { Unit(0, 0, true).gameObject };
        creator.Units_Grid = Obj("Units").transform;
        creator.FireStone_CreatUnit = Unit(3, 3, true).gameObject;
        // With base and minimum both at 1 s, the stone clock runs out within the four 0.25 s
        // frames; the count of one shows the group entry spawns nothing in that time.
        creator.FireStone_CreatTime_Base = 1;
        creator.FireStone_CreatTime_Min = 1;
        creator.FireStone_MinusTime = 100;
        creator.EventList.Add(new Dragon_FlyUnitCreator.DragonGroupEventInfo { EventString = "0_0_100", KeepTime = 1000 });
        go.SetActive(true);
        StartRun();

        Frames(4, 0.25f);
        Assert.Equal(1, creator.Units_Grid.childCount);
        // HitType 3 tells the stone from the ordinary unit prefab.
        Assert.Equal(3, creator.Units_Grid.GetChild(0).GetComponent<Dragon_HitUnit>().HitType);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void BackgroundTilesScrollSpawnOneSuccessorEachAndExpire()
    {
        Scene();
        GameObject prefab = Engine.Prefab("BG");
        Dragon_Background p = prefab.AddComponent<Dragon_Background>();
        p.StartPoint = new Vector3(34, 0, 0);
        p.EndPoint = new Vector3(-34, 0, 0);
        p.BackGround_Prefab = prefab;
        GameObject grid = Obj("BGGrid");
        Dragon_Background tile = Object.Instantiate(prefab, grid.transform).GetComponent<Dragon_Background>();
        // 30 of the 68 units between StartPoint 34 and EndPoint −34 count as already covered, so
        // the tile is at x 34 − 30 = 4.
        tile.NowMoveDis = 30;
        tile.BackGround_Gird = grid;

        Frames(4, 0.25f); // 4 units/s: x 4 -> 0, where the next tile is laid 34 to the right
        Assert.Equal(2, grid.transform.childCount);
        Transform next = grid.transform.GetChild(1);
        Assert.Equal("NewBG", next.name);
        Assert.Equal(34, next.position.x, 3);

        Frames(34, 0.25f); // the first tile reaches EndPoint and goes; the next one is at 0 and lays its own
        // 34 frames of 0.25 s at 4 units/s move 34 units, from 0 to −34; a destroyed object
        // compares false.
        Assert.False(tile);
        Assert.Equal(0, next.position.x, 3);
        // Still two children: the old tile is gone, and each tile has laid exactly one successor.
        Assert.Equal(2, grid.transform.childCount);
        Assert.Equal(34, grid.transform.GetChild(1).position.x, 3);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ScoreHitsCountTheComboAndAComboRingLocksTheDragonUntilTheComboRunsOut()
    {
        Scene();
        StartRun();
        Frames(1);
        Collider2D dragon = Zone("HitZone");

        Dragon_HitUnit ring = Unit(1, 1);
        ring.transform.position = new Vector3(3, 2.5f, 0);
        ring.OnTriggerEnter2D(dragon);
        ring.OnTriggerEnter2D(dragon); // one unit applies once
        Assert.Equal(1, M.Combo_Now);
        // The combo timer starts at ComboTime.
        Assert.Equal(1, M.ComboTimer);
        Assert.Equal(0.75f, A.ForcePosTimer);
        Assert.Equal(2.5f, A.ForcePos.y);
        Assert.True(M.DragonAnimator.GetBool("SpeedUp"));

        Dragon_HitUnit food = Unit(0, 0);
        food.OnTriggerEnter2D(dragon);
        Assert.Equal(2, M.Score_Now); // combo 1 + 1
        Frames(1);
        // The food unit is gone one frame after its hit, while the ring, whose effect is also
        // applied, is still there.
        Assert.False(food);
        Assert.True(ring);
        // The animator's state after a score hit.
        Assert.True(M.DragonAnimator.GetCurrentAnimatorStateInfo(0).IsName("吃"));

        Frames(20); // ComboTime 1 s
        Assert.Equal(0, M.Combo_Now);
        Assert.False(M.DragonAnimator.GetBool("SpeedUp"));

        // Leaving the screen removes a unit without its effect.
        Dragon_HitUnit missed = Unit(0, 0);
        missed.OnTriggerEnter2D(Zone("Range"));
        Frames(1);
        Assert.False(missed);
        Assert.Equal(2, M.Score_Now);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void FireCostsHpAndSlowsTheRunWithTheHeadStarAndHealingStopsAtFullHp()
    {
        Scene();
        Dragon_HeadStar star = Add<Dragon_HeadStar>();
        star.HeadStar = Obj("Star");
        StartRun();
        Frames(1);
        // The current speed starts at MoveSpeed_Base.
        Assert.Equal(4, M.MoveSpeed_Now);
        Collider2D dragon = Zone("HitZone");

        Unit(2, 2).OnTriggerEnter2D(dragon);
        Assert.Equal(2, M.HP_Now);
        Frames(1);
        // One frame later the slowdown is active: 4 × SpeedDownRate 0.5 = 2.
        Assert.True(M.SpeedDown);
        Assert.True(star.HeadStar.activeSelf);
        Assert.Equal(2, M.MoveSpeed_Now);

        Frames(40); // SpeedDownTime 2 s
        Assert.False(M.SpeedDown);
        Assert.False(star.HeadStar.activeSelf);
        Assert.Equal(4, M.MoveSpeed_Now);

        Unit(4, 4).OnTriggerEnter2D(dragon);
        Unit(4, 4).OnTriggerEnter2D(dragon);
        // Two heals from HP 2 stop at 3, HP_Base, rather than reaching 4.
        Assert.Equal(3, M.HP_Now);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void FireStoneStartsItsTimerShownOnTheHudAndFalls()
    {
        Scene();
        GameObject hud = Obj("FireStoneHud");
        hud.SetActive(false);
        Dragon_Item_FireStone item = hud.AddComponent<Dragon_Item_FireStone>();
        item.Manager = M;
        item.Icon = Obj("Icon");
        item.Bar = Add<Image>("Bar");
        hud.SetActive(true);
        StartRun();
        Frames(1);
        Assert.False(item.Icon.activeSelf);

        Dragon_HitUnit stone = Unit(3, 3);
        stone.OnTriggerEnter2D(Zone("HitZone"));
        // The timer is set to FireStoneEffectTime on the hit.
        Assert.Equal(10, M.FireStoneEffectTimer);
        Frames(1);
        Assert.True(item.Icon.activeSelf);
        Assert.Equal(0.995f, item.Bar.fillAmount, 3);
        // The stone's own body gets gravity 2.
        Assert.Equal(2, stone.Owner.UnitRigid.gravityScale);
        Vector3 at = stone.transform.position;
        Frames(1);
        Assert.Equal(at, stone.transform.position); // it drops by physics, no longer scrolls

        // The 201 frames in all cover the 10 s effect, so the icon is hidden again.
        Frames(200);
        Assert.False(item.Icon.activeSelf);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void CoinCountsAndFliesToTheCounter()
    {
        Scene();
        GameObject go = Obj("CoinAni");
        go.SetActive(false);
        CoinAni coins = go.AddComponent<CoinAni>();
        coins.CoinUnit_Prefab = Engine.Prefab("Coin");
        coins.Coin_Grid = Obj("Coins").transform;
        coins.EndPos = Obj("Counter").transform;
        coins.EndPos.position = new Vector3(-8, 4, 0);
        coins.MoveTime = 0.5f;
        go.SetActive(true);
        // No run is started here; one frame gets the coin display going before the hit.
        Frames(1);

        Dragon_HitUnit coin = Unit(5, 5);
        coin.transform.position = new Vector3(2, 1, 0);
        coin.OnTriggerEnter2D(Zone("HitZone"));
        Assert.Equal(1, M.Coin_Count);
        Assert.Equal(1, coins.Coin_Grid.childCount);
        Transform flying = coins.Coin_Grid.GetChild(0);
        // The flying coin starts where the hit unit was.
        Assert.Equal(new Vector3(2, 1, 0), flying.position);
        Frames(5);
        // Five 0.05 s frames are half of MoveTime 0.5, so x has gone halfway from 2 to −8, to −3.
        Assert.Equal(-3, flying.position.x, 3);
        Frames(5);
        // Once the full 0.5 s has passed, the coin is removed from the grid.
        Assert.Equal(0, coins.Coin_Grid.childCount);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void RunEndsWhenHpIsGoneAndClearsTheUnits()
    {
        Scene();
        // With HP 1, a single fire hit ends the run.
        M.HP_Base = 1;
        Frames(1);
        Assert.Equal(1, M.GameStatus);
        M.Cmd_GameStart();
        Assert.Equal(2, M.GameStatus);
        Frames(1);
        Dragon_HitUnit other = Unit(0, 0);

        Unit(2, 2).OnTriggerEnter2D(Zone("HitZone"));
        Frames(1);
        Assert.Equal(3, M.GameStatus);
        Assert.Equal(0, M.HP_Now);
        Frames(1);
        // The frame after the end clears units still on screen, such as this one that was never
        // hit.
        Assert.False(other);
        Assert.False(A.ActionButton.activeSelf);
        M.Cmd_GameStart(); // a new run needs the scene reloaded
        Assert.Equal(3, M.GameStatus);
        Assert.Empty(Engine.Errors);
    }
}
