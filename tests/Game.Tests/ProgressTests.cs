// Progress that every scene reads: the level list and the save files, the level map, the mode and character switches,
// endless mode, the reset, the save code, the currency counters, and the start-up load with the managers living on
// from scene to scene.
using System;
using System.Collections.Generic;
using System.IO;
using Spine.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Runs the game's progress managers through simulated frames and checks what each scene sees of
/// their state. Each fact builds the first scene's managers with Managers, sometimes after writing
/// a score save that the start-up load then reads. It then adds scene components the way a scene
/// load would, through Scene, and presses their button commands. Results are read back through the
/// managers' Instance properties and the JSON files under the Save folder. Every fact ends by
/// requiring Engine.Errors to be empty, so an error logged anywhere in the managers fails it.
/// </summary>
public class ProgressTests : HostTest
{
    /// <summary>
    /// Builds a path inside the Save subfolder of the host's save directory. WriteScores writes
    /// there and the facts read back from there, so the start-up load must look in the same folder.
    /// </summary>
    string SavePath(string file) => Path.Combine(SaveDir, "Save", file);

    /// <summary>An object built as a scene load does: inactive, the component added and set, then activated.</summary>
    static T Scene<T>(Action<T> set = null) where T : Component
    {
        GameObject go = Obj(typeof(T).Name);
        // Setting the object inactive before AddComponent holds back the component's activation
        // callbacks. That way set can fill its fields first, as the inspector would for a scene
        // object, and the activation on the last line then runs them with the fields already
        // filled.
        go.SetActive(false);
        T c = go.AddComponent<T>();
        set?.Invoke(c);
        go.SetActive(true);
        return c;
    }

    static QuestDataGroup Group(params QuestData[] keys) =>
        new QuestDataGroup { CurrectQuestData = new List<QuestData>(keys) };

    /// <summary>The first scene's managers, each on its own object, as the inspector holds them: key levels 1 and 5 for
    /// the normal mode (level 1's range locked when asked), key level 1 for the tip mode, two upgrades (one uncapped),
    /// one character, one tutorial, three meal types and one guest.</summary>
    static List<GameObject> Managers(bool lockFirstRange = false)
    {
        var roots = new List<GameObject>();
        T M<T>() where T : Component
        {
            // Each manager gets its own inactive object, added to roots. None of them activates
            // until every manager has been added and configured.
            GameObject g = Obj(typeof(T).Name);
            g.SetActive(false);
            roots.Add(g);
            return g.AddComponent<T>();
        }
        M<LoadBar_Manager>();
        QuestData_Calculator c = M<QuestData_Calculator>();
        // The normal mode's key levels have times 60 and 120. The first fact expects the levels
        // between them to take evenly spaced times.
        c.QuestDataList.Add(Group(new QuestData { QuestNum = 1, QuestTime = 60, Locked = lockFirstRange },
            new QuestData { QuestNum = 5, QuestTime = 120 }));
        // The second group is the tip mode and holds a single key level.
        c.QuestDataList.Add(Group(new QuestData { QuestNum = 1, QuestTime = 90 }));
        c.LvUpInfoList.Add(new LvUpInfo { ID = "A", IDNum = 1, MaxLv = 5 });
        c.LvUpInfoList.Add(new LvUpInfo { ID = "B", IDNum = 2, MaxLv = -1 });
        // The character info, the grow info and the first entry of PlayerNameList all use the same
        // type string.
        c.CharacterInfoList.Add(new LvUpCharacterInfo { Type = "海绵宝宝", TypeID = 1 });
        c.GrowLvUpInfoList.Add(new GrowLvUpInfo { Type = "海绵宝宝", ID = "G" });
        c.AllTeachStatus.TeachList.Add(new TeachData { TeachID = "T1" });
        // MealIDList gets one slot for each of the three meal types added on the next line.
        c.MealIDList = new int[3];
        for (int i = 0; i < 3; i++) c.MealDataList.Add(new MenuData { MealType = i.ToString(), MealInfoList = new List<MealInfo>() });
        c.PlayerNameList = new List<string> { "海绵宝宝", "金哥" };
        M<LootManager>();
        M<MenuPanel_MealDataConfirm>();
        M<QuestData_GuestInfo>().GuestDataList.Add(new GuestData { ID = 1 });
        M<QuestData_RogueCalculator>();
        M<WorkShop_Manager>();
        // At this point the last entry in roots is the data transmitter's own object, so the
        // selection panel becomes its child and stays with it.
        M<RogueMode_DataTransmitter>().SelectionPanel = Obj("升级卡", roots[roots.Count - 1].transform);
        // The managers are activated only after every one of them is configured.
        foreach (GameObject g in roots) g.SetActive(true);
        return roots;
    }

    /// <summary>
    /// Lists the singleton slots in the order Managers creates them. The last fact compares this
    /// array before and after a scene change.
    /// </summary>
    static MonoBehaviour[] Instances() => new MonoBehaviour[] { LoadBar_Manager.Instance, QuestData_Calculator.Instance,
        LootManager.Instance, MenuPanel_MealDataConfirm.Instance, QuestData_GuestInfo.Instance,
        QuestData_RogueCalculator.Instance, WorkShop_Manager.Instance, RogueMode_DataTransmitter.Instance };

    /// <summary>Starts the game: the managers, then the first frame, which runs the start-up load.</summary>
    static QuestData_Calculator StartGame(bool lockFirstRange = false)
    {
        Managers(lockFirstRange);
        // The single frame runs the start-up load. The facts read the expanded level list straight
        // after it.
        Frames(1);
        return QuestData_Calculator.Instance;
    }

    /// <summary>
    /// Writes the score save with QuestNum set to each argument's index, so scores[0] is the
    /// teaching level and scores[i] is level i. For example, WriteScores(0, 2, 2) marks the
    /// teaching level and level 1 with score 2. The upgrade and character lists stay empty. The
    /// file has to be written before StartGame for the load to see it.
    /// </summary>
    void WriteScores(int coin, params int[] scores)
    {
        var save = new ScoreInfo_Save { Coin = coin, AllScoreInfo = new List<ScoreInfo>(), LvUpInfoList = new List<LvUpSave>(),
            CharacterInfoList = new List<LvUpCharacterInfo>() };
        for (int i = 0; i < scores.Length; i++) save.AllScoreInfo.Add(new ScoreInfo { QuestNum = i, Score = scores[i] });
        File.WriteAllText(SavePath("ScoreInfo_F.json"), JsonUtility.ToJson(save, true));
    }

    /// <summary>
    /// Builds an icon prefab with every child the normal icon fills. The photo frame gets two
    /// colours and the photo gets three sprites.
    /// </summary>
    static GameObject IconPrefab(string name)
    {
        GameObject p = Engine.Prefab(name);
        QuestData_Icon qi = p.AddComponent<QuestData_Icon>();
        Transform t = p.transform;
        qi.QuestShow = Obj("编号", t).AddComponent<Text>();
        qi.Star_1 = Obj("星1", t);
        qi.Star_2 = Obj("星2", t);
        qi.Star_3 = Obj("星3", t);
        qi.GoldOutLine = Obj("金边", t);
        qi.NormalMode_Show = Obj("普通", t);
        qi.LikeMode_Show = Obj("集赞", t);
        qi.PhotoFrame = Obj("相框", t).AddComponent<Image>();
        qi.Photo = Obj("照片", t).AddComponent<Image>();
        qi.PhotoFrame_Colors = new List<Color> { Color.white, new Color(0.5f, 0.5f, 0.5f, 1f) };
        qi.PhotoType = new List<Sprite> { new Sprite(), new Sprite(), new Sprite() };
        return p;
    }

    /// <summary>
    /// The tip icon has one completion mark and only two photo sprites.
    /// </summary>
    static GameObject TipPrefab()
    {
        GameObject p = Engine.Prefab("小费关卡");
        QuestData_TipModeIcon tip = p.AddComponent<QuestData_TipModeIcon>();
        tip.QuestShow = Obj("编号", p.transform).AddComponent<Text>();
        tip.Complete_Show = Obj("达成", p.transform);
        tip.PhotoFrame = Obj("相框", p.transform).AddComponent<Image>();
        tip.Photo = Obj("照片", p.transform).AddComponent<Image>();
        tip.PhotoFrame_Colors = new List<Color> { Color.white, new Color(0.5f, 0.5f, 0.5f, 1f) };
        tip.PhotoType = new List<Sprite> { new Sprite(), new Sprite() };
        return p;
    }

    /// <summary>
    /// Makes n items, passing each one its index from 0 to n - 1.
    /// </summary>
    static List<T> Many<T>(int n, Func<int, T> make)
    {
        var list = new List<T>();
        for (int i = 0; i < n; i++) list.Add(make(i));
        return list;
    }

    /// <summary>The map scene's level grid with its prefabs, scroll view, info card and scene changer.</summary>
    static QuestData_IconCreator MapGrid() => Scene<QuestData_IconCreator>(c =>
    {
        // There are two normal icon prefabs, and the character fact checks that the grid switches
        // to the _G one.
        c.QuestIcon_Prefab = IconPrefab("关卡");
        c.QuestIcon_Prefab_G = IconPrefab("关卡_G");
        c.TipQuestIcon_Prefab = TipPrefab();
        c.Empty_Prefab = Engine.Prefab("空位");
        c.BackGround_Prefab = Engine.Prefab("背景");
        c.BackGround_Door_Prefab = Engine.Prefab("门");
        c.QuestIcon_Grid = Obj("关卡网格");
        c.BackGround_Grid = Obj("背景网格");
        c.ScrollUnit = Add<ScrollRect>();
        c.ChangeSceneUnit = Add<GC_ChangeScene>();
        c.QuestInfoPanel = Obj("关卡详情");
        c.Score_1 = Add<Text>();
        c.Score_2 = Add<Text>();
        c.Score_3 = Add<Text>();
        c.Star_1 = Obj("星1");
        c.Star_2 = Obj("星2");
        c.Star_3 = Obj("星3");
        c.QuestTimeImages = Many(4, i => Add<Image>());
        c.QuestCountImages = Many(3, i => Add<Image>());
        c.WordSprites = Many(10, i => new Sprite());
    });

    /// <summary>
    /// Child 0 of the grid is the empty slot, so in normal mode the teaching level is child 1 and
    /// level n is child n + 1.
    /// </summary>
    static T Icon<T>(QuestData_IconCreator grid, int child) => grid.QuestIcon_Grid.transform.GetChild(child).GetComponent<T>();

    [Fact]
    public void KeyLevelsExpandToLerpedLevelsAndTheProgressFileComesBack()
    {
        // Locking key level 1 should lock every level expanded from its range.
        QuestData_Calculator calc = StartGame(lockFirstRange: true);
        // teaching level, levels 1-4 lerped between keys 1 and 5, key 5, the tip level
        Assert.Equal(7, calc.AllQuestData.Count);
        // Key 1's 60 and key 5's 120 are split over four levels in steps of (120 - 60) / 3 = 20,
        // which gives 60, 80, 100 and 120.
        Assert.Equal(new[] { 60f, 80f, 100f, 120f }, calc.AllQuestData.GetRange(1, 4).ConvertAll(q => q.QuestTime));
        Assert.Equal(new[] { 1, 2, 3, 4, 5 }, calc.AllQuestData.GetRange(1, 5).ConvertAll(q => q.QuestNum));
        Assert.True(calc.AllQuestData.GetRange(1, 4).TrueForAll(q => q.Locked)); // a locked key locks its range
        // Index 5 is key level 5 itself, which was not locked.
        Assert.False(calc.AllQuestData[5].Locked);
        // Index 6 is the tip level. Its TrueQuestNum of 6 matches its place after the six normal
        // entries.
        Assert.Equal(1, calc.AllQuestData[6].PlayMode);
        Assert.True(calc.AllQuestData[6].TipMode);
        Assert.Equal(6, calc.AllQuestData[6].TrueQuestNum);

        calc.Coin = 321;
        calc.Cmd_FindCurrectScore(2).Score = 4;
        calc.LvUpInfoList[0].NowLv = 9; // above its MaxLv 5
        calc.LvUpInfoList[1].NowLv = 7; // uncapped
        calc.CharacterInfoList[0].NowExp = 1600;
        // Saving and then confirming the scores reads the file back over the in-memory values.
        // Coin and score survive the round trip. Level 9 comes back clamped to MaxLv 5, while the
        // upgrade with MaxLv -1 keeps its 7.
        calc.Cmd_SaveScoreData();
        calc.Cmd_QuestScoreConfirm();
        Assert.Equal(321, calc.Coin);
        Assert.Equal(4, calc.Cmd_FindCurrectScore(2).Score);
        Assert.Equal(5, calc.LvUpInfoList[0].NowLv);
        Assert.Equal(7, calc.LvUpInfoList[1].NowLv);
        // 1600 exp covers the 500 + 1000 = 1500 needed for level 2 and leaves 100 over.
        calc.Cmd_CharacterExpConfirm();
        Assert.Equal(2, calc.GrowLvUpInfoList[0].NowLv); // 500 for level 1, 1000 for level 2
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void MapOpensTheLevelAfterAClearedOneAndStartsThePickedLevelsScene()
    {
        WriteScores(0, 2, 2); // the teaching level and level 1 cleared
        QuestData_Calculator calc = StartGame();
        QuestData_IconCreator grid = MapGrid();
        // Three frames give the grid time to build its icons from the loaded scores.
        Frames(3);
        // child 0 is the empty slot, then the teaching level and levels 1-5 of the normal mode
        Assert.Equal(7, grid.QuestIcon_Grid.transform.childCount);
        // Child 2 is level 1, whose score of 2 shows the first star.
        Assert.True(Icon<QuestData_Icon>(grid, 2).Star_1.activeSelf);
        // Level 2 (child 3) can be selected because level 1 is cleared. Level 3 (child 4) is not,
        // because level 2 has no score.
        Assert.True(Icon<QuestData_Icon>(grid, 3).AbleSelect);
        Assert.False(Icon<QuestData_Icon>(grid, 4).AbleSelect);

        // Pressing a locked icon leaves the selection null.
        Icon<QuestData_Icon>(grid, 4).Cmd_ButtonDown_SelectQuest();
        Assert.Null(calc.SelectQuestData);
        Icon<QuestData_Icon>(grid, 3).Cmd_ButtonDown_SelectQuest();
        Assert.Equal(2, calc.SelectQuestData.QuestNum);
        Assert.True(grid.QuestInfoPanel.activeSelf);
        // The scene change goes through the grid's changer and takes effect one frame later.
        grid.Cmd_ButtonDown_ChangeScene();
        Frames(1);
        Assert.Equal("MainScene_Normal", SceneManager.GetActiveScene().name);
        Assert.Empty(Engine.Errors);
    }

    static MapSelect_Manager MapSelect() => Scene<MapSelect_Manager>(m =>
    {
        // Two map buttons, each with a lock image. The car drives from map 0 to map 1 along
        // MovePoints_0_1, a distance of 100 units at speed 100.
        m.MapButtons = Many(2, i => new MapSelect_Manager.MapButtonInfo { LockMark = Add<Image>("锁" + i) });
        m.CarMove = Scene<UIEffect_MapScene_CarMove>(car =>
        {
            car.MapSelectManager = m;
            car.CarUnit = Obj("车").GetComponent<RectTransform>();
            car.CarUnit_Ani = Add<Animator>("车动画");
            car.UIMask = Obj("遮罩");
            car.CarAudio = Add<AudioSource>();
            car.MovePoints_0_1 = new List<Vector2> { new Vector2(0, 0), new Vector2(100, 0) };
            car.MovePoints_1_2 = new List<Vector2> { new Vector2(200, 0) };
            car.MoveSpeed = 100;
        });
    });

    [Fact]
    public void PlayModeIsRefusedUntilEveryLowerModeLevelHasAStarThenSwitches()
    {
        WriteScores(0, 2, 2, 2, 2, 2); // level 5 not yet cleared
        QuestData_Calculator calc = StartGame();
        QuestData_IconCreator grid = MapGrid();
        MapSelect_Manager map = MapSelect();
        // The button for play mode 1, the tip mode.
        QuestData_ChangePlayMode tip = Scene<QuestData_ChangePlayMode>(b =>
        {
            b.Manager = map;
            b.PlayMode = 1;
            b.LockMark = Add<Image>();
            b.Select_Ani = Add<Animator>();
        });
        Frames(2);
        // The lock shows while level 5 has no star. Pressing the button is then refused and
        // NowPlayMode stays 0.
        Assert.True(tip.LockMark.enabled);
        tip.Cmd_ChangePlayMode();
        Assert.Equal(0, calc.NowPlayMode);

        // The lock is only re-checked by Cmd_UnlockConfirm, so changing the score alone does not
        // open the mode.
        calc.Cmd_FindCurrectScore(5).Score = 2;
        tip.Cmd_UnlockConfirm(); // as the next entry to the map scene does
        tip.Cmd_ChangePlayMode();
        Assert.Equal(1, calc.NowPlayMode);
        // After the switch, child 1 holds a tip icon and child 0 is still the empty slot.
        Assert.NotNull(Icon<QuestData_TipModeIcon>(grid, 1)); // the grid now holds the tip level
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void MapOpensOnceThePreviousMapIsClearedAndTheCarDrivesToThePickedMap()
    {
        WriteScores(0, 2, 2, 2, 2, 2); // level 5 of map 0 not yet cleared
        QuestData_Calculator calc = StartGame();
        MapGrid();
        MapSelect_Manager map = MapSelect();
        UIEffect_MapScene_CarMove car = map.CarMove;
        // FirstEnter makes the map scene play its opening drive to map 0 during the next frames.
        EnterStatus.FirstEnter = true;
        Frames(2);
        Assert.False(car.UIMask.activeSelf); // the first entry's drive (to map 0) is over
        Assert.True(map.MapButtons[1].LockMark.enabled);
        // Map 1 stays locked while level 5 of map 0 has no score, so NowPlayMap does not change.
        map.Cmd_ButtonDown_SelectMap(1);
        Assert.Equal(0, calc.NowPlayMap);

        calc.Cmd_FindCurrectScore(5).Score = 2;
        // The map status is only re-read on refresh, which lifts map 1's lock.
        map.Cmd_RefreshMapStatus();
        Assert.False(map.MapButtons[1].LockMark.enabled);
        map.Cmd_ButtonDown_SelectMap(1);
        Assert.Equal(1, calc.NowPlayMap);
        Frames(5);
        // A few frames into the drive, the car's sound is at full volume.
        Assert.Equal(1, car.CarAudio.volume);
        Frames(20); // 100 units at 100 per second
        // The car stops on (100, 0), the end of MovePoints_0_1, and its sound is back at 0.
        Assert.Equal(new Vector2(100, 0), car.CarUnit.anchoredPosition);
        Assert.Equal(0, car.CarAudio.volume);
        Assert.Empty(Engine.Errors);
    }

    /// <summary>
    /// Each character display gets a data asset holding two animations of one second each.
    /// </summary>
    static SkeletonGraphic Spine(string name)
    {
        SkeletonGraphic s = Add<SkeletonGraphic>(name);
        s.skeletonDataAsset = new SkeletonDataAsset();
        s.skeletonDataAsset.skeletonData.Animations.Add(new Spine.Animation("待机", 1f));
        s.skeletonDataAsset.skeletonData.Animations.Add(new Spine.Animation("有铲待机", 1f));
        return s;
    }

    [Fact]
    public void CharacterSwitchIsSavedAndRebuildsTheGridWithThatCharactersLevels()
    {
        QuestData_Calculator calc = StartGame();
        QuestData_IconCreator grid = MapGrid();
        QuestData_ChangePlayerMode button = Scene<QuestData_ChangePlayerMode>(b =>
        {
            b.ButtonAnimator = Add<Animator>();
            b.CharacterSpine = Many(2, i => Obj("角色" + i));
            b.Sponge_Spine = Spine("海绵宝宝");
            b.Sponge_Spine_Shadow = Spine("海绵宝宝影子");
            b.Gold_Spine = Spine("金哥");
            b.Gold_Spine_Shadow = Spine("金哥影子");
        });
        Frames(1);
        // Switching to character 1 writes PlayerMode into SettingData.json and rebuilds the grid
        // from the _G prefab, whose clones take its name.
        button.Cmd_ChangePlayerMode();
        Assert.Equal(1, calc.PlayerMode);
        Assert.Contains("\"PlayerMode\": 1", File.ReadAllText(SavePath("SettingData.json")));
        Assert.StartsWith("关卡_G", grid.QuestIcon_Grid.transform.GetChild(1).name);

        // After one more frame, picking the teaching level opens that character's teaching scene.
        Frames(1);
        Icon<QuestData_Icon>(grid, 1).Cmd_ButtonDown_SelectQuest(); // the teaching level
        grid.Cmd_ButtonDown_ChangeScene();
        Frames(1);
        Assert.Equal("TeachScene_G", SceneManager.GetActiveScene().name);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void EndlessModeLoadsTheSceneOfTheRangeHoldingTheStoredLayer()
    {
        QuestData_Calculator calc = StartGame();
        QuestData_RogueCalculator rogue = QuestData_RogueCalculator.Instance;
        // Layer 7 falls in the range 6 to 10, so endless mode has to load Rogue_B and not Rogue_A.
        rogue.RogueTypeData.Add(new RogueType { LayerRange = new Vector2Int(1, 5), SceneID = "Rogue_A" });
        rogue.RogueTypeData.Add(new RogueType { LayerRange = new Vector2Int(6, 10), SceneID = "Rogue_B" });
        rogue.infinityScore.Layer = 7;
        // A grid with no fields set is enough here, because the endless icon only needs it as its
        // creator.
        QuestData_IconCreator grid = Scene<QuestData_IconCreator>();
        QuestData_InfinityIcon icon = Scene<QuestData_InfinityIcon>(i =>
        {
            i.IconCreator = grid;
            i.AbleSelect = true;
            i.Photo = Add<Image>();
            i.PhotoType = Many(2, n => new Sprite());
        });
        Frames(1);
        icon.Cmd_ButtonDown_SelectQuest();
        // Selecting the endless icon hands the calculator the rogue calculator's own level object,
        // not a copy of it.
        Assert.Same(rogue.InfinityQuestData, calc.SelectQuestData);
        Frames(1);
        Assert.Equal("Rogue_B", SceneManager.GetActiveScene().name);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ResetPutsProgressBackToItsStartAlsoForTheNextLoad()
    {
        // Coin 500, the teaching level at 2 and level 1 at 6, all of which the reset should clear.
        WriteScores(500, 2, 6);
        QuestData_Calculator calc = StartGame();
        calc.LvUpInfoList[0].NowLv = 3;
        calc.Cmd_SaveScoreData();
        // ResetSceneID names the scene that is loaded after the reset.
        QuestData_IconCreator grid = Scene<QuestData_IconCreator>(c => c.ResetSceneID = "MapScene");
        QuestData_Reset reset = Scene<QuestData_Reset>(r => r.SecondPanel = Obj("确认"));
        Frames(1);
        // The first press only opens the confirm panel. The reset itself comes from the grid.
        reset.Cmd_ButtonDown();
        Assert.True(reset.SecondPanel.activeSelf);

        grid.Cmd_ResetScoreData();
        Frames(1);
        Assert.Equal("MapScene", SceneManager.GetActiveScene().name);
        calc.Cmd_LoadData(); // the next load reads what the reset left
        // Coin, scores and upgrade level all read back as 0.
        Assert.Equal(0, calc.Coin);
        Assert.Equal(0, calc.Cmd_FindCurrectScore(1).Score);
        Assert.Equal(0, calc.LvUpInfoList[0].NowLv);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void SaveCodeBringsProgressBackAndABrokenCodeIsRefusedWithoutWriting()
    {
        // Coin 1234 and scores for the teaching level and levels 1 to 3. Together with the lines
        // below, this puts progress in four managers, all of which the code must carry.
        WriteScores(1234, 2, 4, 6, 0);
        QuestData_Calculator calc = StartGame();
        calc.LvUpInfoList[0].NowLv = 3;
        calc.CharacterInfoList[0].NowExp = 700;
        QuestData_GuestInfo.Instance.GuestDataList[0].TotalExp = 7;
        LootManager.Instance.CandyCount = 9;
        SaveData_Serializable code = Scene<SaveData_Serializable>(s =>
        {
            s.Result = Add<InputField>();
            s.ChangeSceneUnit = Add<GC_ChangeScene>();
            s.SerializablePanel = Obj("导出");
            s.SecondConfirmPanel = Obj("导入确认");
            s.UnCompleteTip = Scene<UI_Unlock>(u => u.Unit = Obj("错误提示"));
        });
        Frames(1);
        // The export writes the save code into the input field.
        code.Cmd_OpenSerializableWindow();
        code.Cmd_SerializableSaveData();
        string exported = code.Result.text;

        // a code whose meal section is broken is refused after every other section parsed
        string[] parts = exported.Replace("Z", "a").Split('a');
        // The split treats Z and a alike, and the join puts back only a. The score file is read
        // before the import so the refusal can be shown to leave it untouched.
        parts[7] = "Q";
        string scores = File.ReadAllText(SavePath("ScoreInfo_F.json"));
        code.Result.text = string.Join("a", parts);
        code.Cmd_Serialization();
        // A refused code shows the error tip. It leaves the score file as it was and the guest
        // file still in place.
        Assert.True(code.UnCompleteTip.Unit.activeSelf);
        Assert.Equal(scores, File.ReadAllText(SavePath("ScoreInfo_F.json")));
        Assert.True(File.Exists(SavePath("GuestData.json")));

        // Progress is zeroed and saved so the restore from the code can be seen.
        calc.Coin = 0;
        calc.Cmd_FindCurrectScore(2).Score = 0;
        calc.LvUpInfoList[0].NowLv = 0;
        calc.Cmd_SaveScoreData();
        code.Result.text = exported;
        // The import needs its second confirm before Cmd_Serialization writes anything.
        code.Cmd_LoadData_SecondConfirm();
        code.Cmd_Serialization();
        Frames(1); // the scene reloads; the managers live on
        // The managers are reloaded from the files the import wrote.
        calc.Cmd_LoadData();
        Assert.Equal(1234, calc.Coin);
        Assert.Equal(new[] { 2, 4, 6, 0 }, calc.AllScoreInfo.GetRange(0, 4).ConvertAll(s => s.Score));
        Assert.Equal(3, calc.LvUpInfoList[0].NowLv);
        Assert.Equal(700, calc.CharacterInfoList[0].NowExp);
        QuestData_GuestInfo.Instance.Cmd_LoadGuestInfo();
        // The 7 exp pay 1 + 2 + 3 = 6 for three levels and leave 1 over.
        Assert.Equal(3, QuestData_GuestInfo.Instance.GuestDataList[0].NowLv); // 7 exp: levels cost 1, 2, 3
        Assert.Equal(9, LootManager.Instance.CandyCount);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void StartUpLoadsTheSavesOnceAndTheManagersLiveOnAcrossScenes()
    {
        // Coin 120, and level 2 with score 4.
        WriteScores(120, 2, 2, 4);
        File.WriteAllText(SavePath("LootData.json"), "{\"CandyCount\": 7, \"ChinaCoinCount\": 3}");
        File.WriteAllText(SavePath("GuestData.json"), "{\"GuestExpList\": [{\"ID\": 1, \"TotalExp\": 3}]}");
        // The managers are built without a frame, so the start-up load has not run yet.
        Managers();
        Text coin = Scene<QuestData_Coin_Show>(s => s.Coin_Show = Add<Text>()).Coin_Show;
        Text candy = Scene<QuestData_Candy_Show>(s => s.Candy_Show = Add<Text>()).Candy_Show;
        Text copper = Scene<QuestData_ChinaCoin_Show>(s => s.ChinaCoin_Show = Add<Text>()).ChinaCoin_Show;
        GC_ChangeScene change = Scene<GC_ChangeScene>(c => c.SceneID = "MapScene");
        QuestData_Calculator calc = QuestData_Calculator.Instance;
        // The load bar reports loading before the first frame.
        Assert.True(LoadBar_Manager.Instance.NowLoading);
        Frames(2);
        Assert.False(LoadBar_Manager.Instance.NowLoading);
        // The counter texts show the coin from the score save and the two loot counts.
        Assert.Equal(new[] { "120", "7", "3" }, new[] { coin.text, candy.text, copper.text });
        Assert.Equal(4, calc.Cmd_FindCurrectScore(2).Score);
        // 3 guest exp pass the levels that cost 1 and 2, which gives level 2.
        Assert.Equal(2, QuestData_GuestInfo.Instance.GuestDataList[0].NowLv);

        calc.Coin = 121; // held in memory only: a second load would undo it
        MonoBehaviour[] first = Instances();
        List<GameObject> copies = null;
        // While the handler is subscribed, each loaded scene builds a second set of managers, as a
        // scene holding its own copies would.
        Action<Scene, LoadSceneMode> build = (s, m) => copies = Managers();
        SceneManager.sceneLoaded += build;
        try
        {
            change.Cmd_ChangeScene();
            Frames(2);
        }
        finally { SceneManager.sceneLoaded -= build; }
        Assert.Equal("MapScene", SceneManager.GetActiveScene().name);
        Assert.True(coin == null); // the first scene's own objects are gone
        // Every Instance still points to the first scene's managers, and they are still alive.
        Assert.Equal(first, Instances());
        Assert.All(first, m => Assert.True(m != null));
        // Coin keeps its in-memory 121, which shows the start-up load did not run again.
        Assert.Equal(121, calc.Coin);
        Assert.False(LoadBar_Manager.Instance.NowLoading);
        // The copies' objects remain, but none of them keeps a manager component.
        Assert.All(copies, g => Assert.True(g != null && g.GetComponent<MonoBehaviour>() == null));
        Assert.Empty(Engine.Errors);
    }
}
